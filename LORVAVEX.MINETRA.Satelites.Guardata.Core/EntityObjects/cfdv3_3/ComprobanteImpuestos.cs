using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>
    /// The document-level taxes (cfdi:Impuestos): totals, withholdings and transfers.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = Comprobante.CfdNamespace)]
    public class ComprobanteImpuestos
    {
        /// <summary>
        /// With these lists created here, a document without Retenciones or Traslados reads as
        /// empty lists.
        /// </summary>
        public ComprobanteImpuestos()
        {
            this.Retenciones = new List<ComprobanteImpuestosRetencion>();
            this.Traslados = new List<ComprobanteImpuestosTraslado>();
        }

        [XmlArrayItem("Retencion", IsNullable = false)]
        public List<ComprobanteImpuestosRetencion> Retenciones { get; set; }

        [XmlArrayItem("Traslado", IsNullable = false)]
        public List<ComprobanteImpuestosTraslado> Traslados { get; set; }

        /// <summary>
        /// An absent total reads as 0, so zero and absent look the same.
        /// </summary>
        [XmlAttribute]
        public decimal TotalImpuestosRetenidos { get; set; }
        [XmlAttribute]
        public decimal TotalImpuestosTrasladados { get; set; }
    }
}
