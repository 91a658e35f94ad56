using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// The taxes of a Pago: totals and their withholdings and transfers, values as text.
    /// </summary>
    public class CLS_Impuestos
    {
        /// <summary>
        /// The record this one belongs to, once saved (the CFDI, the payment, the taxes...).
        /// </summary>
        public int OperacionId { get; set; }

        public string TotalImpuestosRetenidos { get; set; }
        public string TotalImpuestosTrasladados { get; set; }
        // Empty until read: the import walks them without checking.
        public List<CLS_Retencion> Retenciones { get; set; } = new List<CLS_Retencion>();
        public List<CLS_Traslado> Traslados { get; set; } = new List<CLS_Traslado>();
    }
}
