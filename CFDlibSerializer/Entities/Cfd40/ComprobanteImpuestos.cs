using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd40
{
    public class ComprobanteImpuestos
    {
        [XmlAttribute]
        public decimal TotalImpuestosRetenidos { get; set; }
        [XmlAttribute]
        public decimal TotalImpuestosTrasladados { get; set; }
        /// <summary>
        /// The wrapper is named after the property, Retenciones, around each Retencion.
        /// </summary>
        [XmlArrayItem("Retencion")]
        public List<ComprobanteImpuestosRetencion> Retenciones { get; set; }
        [XmlArrayItem("Traslado")]
        public List<ComprobanteImpuestosTraslado> Traslados { get; set; }
    }
}
