using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Requester
{
    /// <summary>
    /// Reference of the signature: its digest algorithm and value.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class ReferenceType
    {
        public DigestMethodType DigestMethod { get; set; }
        public byte[] DigestValue { get; set; }
    }
}
