using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Solicitud
{
    /// <summary>
    /// Canonicalization algorithm of the SignedInfo.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class CanonicalizationMethodType
    {
        /// <summary>
        /// The algorithm URI, serialized as an anyURI attribute of this element.
        /// </summary>
        [XmlAttribute(DataType = "anyURI")]
        public string Algorithm { get; set; }
    }
}
