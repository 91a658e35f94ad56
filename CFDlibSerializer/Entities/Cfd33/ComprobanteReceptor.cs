using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd33
{
    public class ComprobanteReceptor
    {
        [XmlAttribute]
        public string Rfc { get; set; }
        [XmlAttribute]
        public string Nombre { get; set; }
        [XmlAttribute]
        public string ResidenciaFiscal { get; set; }
        [XmlAttribute]
        public string NumRegIdTrib { get; set; }
        /// <summary>
        /// UsoCFDI keeps its exact capitals as the attribute name, because XML names are
        /// case-sensitive.
        /// </summary>
        [XmlAttribute]
        public string UsoCFDI { get; set; }
    }
}
