using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Requester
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
