using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Requester
{
    /// <summary>
    /// Issuer name and serial number of the signer's certificate.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class X509IssuerSerialType
    {
        public string X509IssuerName { get; set; }
        public string X509SerialNumber { get; set; }
    }
}
