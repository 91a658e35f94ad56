using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Downloader
{
    /// <summary>
    /// Digest algorithm of the reference.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class DigestMethodType
    {
        [XmlAttribute(DataType = "anyURI")]
        public string Algorithm { get; set; }
    }
}
