using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd32
{
    public class ComprobanteImpuestos
    {
        [XmlAttribute]
        public decimal totalImpuestosRetenidos { get; set; }
        [XmlAttribute]
        public decimal totalImpuestosTrasladados { get; set; }
        /// <summary>
        /// XmlArrayItem alone leaves the wrapper named after the property, Retenciones, around each
        /// Retencion.
        /// </summary>
        [XmlArrayItem("Retencion")]
        public List<ComprobanteImpuestosRetencion> Retenciones { get; set; }
        [XmlArrayItem("Traslado")]
        public List<ComprobanteImpuestosTraslado> Traslados { get; set; }
    }
}
