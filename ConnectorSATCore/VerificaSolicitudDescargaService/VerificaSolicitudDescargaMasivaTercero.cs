using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.VerificaSolicitudDescargaService
{
    /// <summary>
    /// The solicitud element of VerificaSolicitudDescarga: the request id, the requesting RFC and
    /// the signature.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://DescargaMasivaTerceros.sat.gob.mx")]
    public class VerificaSolicitudDescargaMasivaTercero
    {
        [XmlElement(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        [XmlAttribute]
        public string IdSolicitud { get; set; }
        [XmlAttribute]
        public string RfcSolicitante { get; set; }
    }
}
