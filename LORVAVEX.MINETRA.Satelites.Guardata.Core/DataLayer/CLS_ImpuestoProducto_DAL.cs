using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The taxes of each line of the invoices (book gImpuestoProducto, IdComprobante the invoice).
    /// </summary>
    public class CLS_ImpuestoProducto_DAL : CLS_BookDataObject
    {
        public const string m_BookName = "gImpuestoProducto";

        public override string BookName
        {
            get { return m_BookName; }
        }

        /// <summary>
        /// Writes one tax row tied to the invoice IdComprobante. Info must not be null, since each
        /// of its members is read without a check.
        /// </summary>
        public int Insert(int IdComprobante, CLS_ImpuestoProducto_Info Info)
        {
            return Insert(new List<CLS_FieldValues>
            {
                Number("IdComprobante", IdComprobante), Text("Tipo", Info.Tipo), Text("Impuesto", Info.Impuesto), Text("TipoFactor", Info.TipoFactor),
                Number("Base", Info.Base), Number("TasaOCuota", Info.TasaOCuota), Number("Importe", Info.Importe)
            });
        }
    }
}
