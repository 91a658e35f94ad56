using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd32
{
    public class ComprobanteImpuestosTraslado
    {
        [XmlAttribute]
        public string impuesto { get; set; }
        /// <summary>
        /// tasa is parsed as a decimal; a missing one reads as 0.
        /// </summary>
        [XmlAttribute]
        public decimal tasa { get; set; }
        [XmlAttribute]
        public decimal importe { get; set; }
    }
}
