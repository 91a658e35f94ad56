using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Verifier
{
    /// <summary>
    /// KeyInfo of the signature: the signer's certificate data.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class KeyInfoType
    {
        public X509DataType X509Data { get; set; }
    }
}
