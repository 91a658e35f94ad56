using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDlibSerializer.Entities.Cfd33
{
    public class ComprobanteConceptoImpuestos
    {
        /// <summary>
        /// The wrapper elements take the property names, Traslados and Retenciones.
        /// </summary>
        [XmlArrayItem("Traslado")]
        public List<ComprobanteConceptoImpuestosTraslado> Traslados { get; set; }
        [XmlArrayItem("Retencion")]
        public List<ComprobanteConceptoImpuestosRetencion> Retenciones { get; set; }
    }
}
