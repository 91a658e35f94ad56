using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Downloader
{
    /// <summary>
    /// The peticionDescarga element: the package id, the requesting RFC and the signature.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://DescargaMasivaTerceros.sat.gob.mx")]
    public class PeticionDescargaMasivaTerceros
    {
        [XmlElement(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        [XmlAttribute]
        public string IdPaquete { get; set; }
        [XmlAttribute]
        public string RfcSolicitante { get; set; }
    }
}
