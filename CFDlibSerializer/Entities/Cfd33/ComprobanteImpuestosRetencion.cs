using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd33
{
    public class ComprobanteImpuestosRetencion
    {
        [XmlAttribute]
        public string Impuesto { get; set; }
        /// <summary>
        /// Importe reads as 0 when it is absent.
        /// </summary>
        [XmlAttribute]
        public decimal Importe { get; set; }
    }
}
