using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.SolicitaDescargaService
{
    /// <summary>
    /// The signer's certificate: issuer and serial, and the certificate itself (DER).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class X509DataType
    {
        public X509IssuerSerialType X509IssuerSerial { get; set; }
        public byte[] X509Certificate { get; set; }
    }
}
