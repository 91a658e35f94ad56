using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv2_2
{
    /// <summary>
    /// The taxes of a CFD 2.2: each withheld or transferred tax with its amount.
    /// </summary>
    public class ComprobanteImpuestos
    {
        [XmlArrayItem("Retencion")]
        public List<ComprobanteImpuesto> Retenciones { get; set; } = new List<ComprobanteImpuesto>();
        [XmlArrayItem("Traslado")]
        public List<ComprobanteImpuesto> Traslados { get; set; } = new List<ComprobanteImpuesto>();
    }
}
