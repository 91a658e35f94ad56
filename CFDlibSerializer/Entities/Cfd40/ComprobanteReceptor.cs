using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd40
{
    /// <summary>
    /// Every property maps to an XML attribute of the same name; a null string is left out when
    /// serialized.
    /// </summary>
    public class ComprobanteReceptor
    {
        [XmlAttribute]
        public string Rfc { get; set; }
        [XmlAttribute]
        public string Nombre { get; set; }
        [XmlAttribute]
        public string DomicilioFiscalReceptor { get; set; }
        [XmlAttribute]
        public string ResidenciaFiscal { get; set; }
        [XmlAttribute]
        public string NumRegIdTrib { get; set; }
        [XmlAttribute]
        public string RegimenFiscalReceptor { get; set; }
        [XmlAttribute]
        public string UsoCFDI { get; set; }
    }
}
