using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.VerificaSolicitudDescargaService
{
    /// <summary>
    /// Answer to a verification: the status of the call (CodEstatus, Mensaje), the state of the
    /// request (EstadoSolicitud 1 accepted, 2 in process, 3 finished, 4 error, 5 rejected,
    /// 6 expired, with its code), how many CFDIs it holds and the ids of its packages.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://DescargaMasivaTerceros.sat.gob.mx")]
    public class RespuestaVerificaSolicitudDescMasTercero
    {
        [XmlElement("IdsPaquetes")]
        public string[] IdsPaquetes { get; set; }
        [XmlAttribute]
        public string CodEstatus { get; set; }
        [XmlAttribute]
        public int EstadoSolicitud { get; set; }
        [XmlAttribute]
        public string CodigoEstadoSolicitud { get; set; }
        [XmlAttribute]
        public int NumeroCFDIs { get; set; }
        [XmlAttribute]
        public string Mensaje { get; set; }
    }
}
