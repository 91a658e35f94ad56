using System;
using System.Xml.Serialization;

namespace ConnectorSATCore.Downloader
{
    /// <summary>
    /// Status of a package download (the respuesta SOAP header): code and message.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://DescargaMasivaTerceros.sat.gob.mx")]
    public class RespuestaDescargaMasivaTerceros
    {
        [XmlAttribute]
        public string CodEstatus { get; set; }
        [XmlAttribute]
        public string Mensaje { get; set; }
    }
}
