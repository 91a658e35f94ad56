using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Downloader
{
    /// <summary>
    /// SignedInfo of the signature: algorithms and the one reference.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class SignedInfoType
    {
        public CanonicalizationMethodType CanonicalizationMethod { get; set; }
        public SignatureMethodType SignatureMethod { get; set; }
        public ReferenceType Reference { get; set; }
    }
}
