using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd33
{
    public class ComprobanteEmisor
    {
        [XmlAttribute]
        public string Rfc { get; set; }
        [XmlAttribute]
        public string Nombre { get; set; }
        /// <summary>
        /// RegimenFiscal is text, and its code is not checked here.
        /// </summary>
        [XmlAttribute]
        public string RegimenFiscal { get; set; }
    }
}
