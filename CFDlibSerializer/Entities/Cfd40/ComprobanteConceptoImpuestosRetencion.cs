using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd40
{
    public class ComprobanteConceptoImpuestosRetencion
    {
        /// <summary>
        /// All three amounts are decimals, so Base, TasaOCuota and Importe are always written.
        /// </summary>
        [XmlAttribute]
        public decimal Base { get; set; }
        [XmlAttribute]
        public string Impuesto { get; set; }
        [XmlAttribute]
        public c_TipoFactor TipoFactor { get; set; }
        [XmlAttribute]
        public decimal TasaOCuota { get; set; }
        [XmlAttribute]
        public decimal Importe { get; set; }
    }
}
