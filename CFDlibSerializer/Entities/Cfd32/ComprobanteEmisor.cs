using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd32
{
    public class ComprobanteEmisor
    {
        [XmlAttribute]
        public string rfc { get; set; }
        [XmlAttribute]
        public string nombre { get; set; }
        /// <summary>
        /// The element is named DomicilioFiscal. It is null when absent and is then not written.
        /// </summary>
        public t_UbicacionFiscal DomicilioFiscal { get; set; }
    }
}
