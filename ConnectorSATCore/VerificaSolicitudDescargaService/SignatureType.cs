using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.VerificaSolicitudDescargaService
{
    /// <summary>
    /// XML-DSig Signature element sent with each request (http://www.w3.org/2000/09/xmldsig#).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class SignatureType
    {
        public SignedInfoType SignedInfo { get; set; }
        public byte[] SignatureValue { get; set; }
        public KeyInfoType KeyInfo { get; set; }
    }
}
