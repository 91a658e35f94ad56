/*
 * Turns rows of the master book into CLS_gMaestraInfo objects and supplies the book name and
 * column-name set that queries and the SAT status update use. A subclass can override BookName and
 * FieldName to point the same code at its own master book. Mapping is column-by-column: a field is
 * copied only when the row's table has that column and the value is not NULL. This lets a query
 * that selects a few columns still be mapped, leaving the other fields untouched.
 */
using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The master book of Guardata (gMaestra): one row per CFDI. A satellite with its own master
    /// book overrides BookName and FieldName.
    /// </summary>
    public partial class CLS_gMaestraDAL : CLS_BaseDataObject
    {
        /// <summary>
        /// Default returned by BookName. As a const, its value is compiled into any caller in
        /// another assembly that reads it directly rather than through BookName.
        /// </summary>
        public const string m_BookName = "gMaestra";

        /// <summary>
        /// Header table of the book, looked up by each query before it runs.
        /// </summary>
        protected string HeaderTableName;

        /// <summary>
        /// A book of the Guardata module, by name.
        /// </summary>
        public class GuardataBooks
        {
            public string BookName { get; set; }
        }

        /// <summary>
        /// UpdateCfdiStatus passes this to GetHeaderTableName, so an override changes which header
        /// table is read and updated there.
        /// </summary>
        public virtual string BookName
        {
            get
            {
                return m_BookName;
            }
        }

        /// <summary>
        /// Builds a new FieldNames on every read, so changes a caller makes to the returned object
        /// do not persist to the next read.
        /// </summary>
        public virtual CLS_gMaestraInfo.FieldNames FieldName
        {
            get
            {
                return new CLS_gMaestraInfo.FieldNames();
            }
        }

        /// <summary>
        /// A row selected with the book's own column names.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjects(DataRow Row)
        {
            // Passes a freshly built FieldNames rather than the virtual FieldName property, so a
            // subclass override of FieldName is not used through this overload. A caller that
            // needs the subclass's names calls the two-argument overload with FieldName.
            return GetEntityObjects(Row, new CLS_gMaestraInfo.FieldNames());
        }

        /// <summary>
        /// A row selected with the columns named in FieldName; a column the query did not select,
        /// or a NULL, leaves the value at its default.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjects(DataRow Row, CLS_gMaestraInfo.FieldNames FieldName)
        {
            // Fields that no line below sets keep whatever CLS_gMaestraInfo starts them at.
            CLS_gMaestraInfo EntityObject = new CLS_gMaestraInfo();
            // HasValue only guards against a missing column or NULL. A value the conversion cannot
            // handle, such as the text "abc" in this column, still throws from Convert.ToInt32 and
            // aborts the whole mapping.
            if (HasValue(Row, FieldName.ID)) EntityObject.ID = Convert.ToInt32(Row[FieldName.ID]);
            if (HasValue(Row, FieldName.AgrupacionId)) EntityObject.AgrupacionId = Convert.ToInt32(Row[FieldName.AgrupacionId]);
            if (HasValue(Row, FieldName.Año)) EntityObject.Año = Convert.ToInt32(Row[FieldName.Año]);
            if (HasValue(Row, FieldName.Mes)) EntityObject.Mes = Convert.ToString(Row[FieldName.Mes]);
            // For a bit or numeric column, 1 becomes true and 0 false. A text value must read
            // "True" or "False"; text such as "1" throws FormatException.
            if (HasValue(Row, FieldName.Cancelado)) EntityObject.Cancelado = Convert.ToBoolean(Row[FieldName.Cancelado]);
            if (HasValue(Row, FieldName.CanceladoContabilizado)) EntityObject.CanceladoContabilizado = Convert.ToBoolean(Row[FieldName.CanceladoContabilizado]);
            if (HasValue(Row, FieldName.ClaveNomina)) EntityObject.ClaveNomina = Convert.ToString(Row[FieldName.ClaveNomina]);
            if (HasValue(Row, FieldName.TipoNomina)) EntityObject.TipoNomina = Convert.ToString(Row[FieldName.TipoNomina]);
            if (HasValue(Row, FieldName.PeriodicidadPago)) EntityObject.PeriodicidadPago = Convert.ToString(Row[FieldName.PeriodicidadPago]);
            // A date stored as text is parsed with the current culture, so "03/04/2023" can become
            // 3 April or 4 March depending on the machine.
            if (HasValue(Row, FieldName.FechaFacturacion)) EntityObject.FechaFacturacion = Convert.ToDateTime(Row[FieldName.FechaFacturacion]);
            if (HasValue(Row, FieldName.FechaGeneracionPoliza)) EntityObject.FechaGeneracionPoliza = Convert.ToDateTime(Row[FieldName.FechaGeneracionPoliza]);
            if (HasValue(Row, FieldName.FechaPago)) EntityObject.FechaPago = Convert.ToDateTime(Row[FieldName.FechaPago]);
            if (HasValue(Row, FieldName.FechaTimbrado)) EntityObject.FechaTimbrado = Convert.ToDateTime(Row[FieldName.FechaTimbrado]);
            if (HasValue(Row, FieldName.Folio)) EntityObject.Folio = Convert.ToString(Row[FieldName.Folio]);
            if (HasValue(Row, FieldName.Serie)) EntityObject.Serie = Convert.ToString(Row[FieldName.Serie]);
            if (HasValue(Row, FieldName.IdPDF)) EntityObject.IdPDF = Convert.ToInt32(Row[FieldName.IdPDF]);
            if (HasValue(Row, FieldName.Informacion)) EntityObject.Informacion = Convert.ToString(Row[FieldName.Informacion]);
            if (HasValue(Row, FieldName.IsValid)) EntityObject.IsValid = Convert.ToBoolean(Row[FieldName.IsValid]);
            // Amounts here are doubles, while MontoPago below is read as decimal, so the two can
            // differ in rounding for the same stored value.
            if (HasValue(Row, FieldName.Iva)) EntityObject.Iva = Convert.ToDouble(Row[FieldName.Iva]);
            if (HasValue(Row, FieldName.Moneda)) EntityObject.Moneda = Convert.ToString(Row[FieldName.Moneda]);
            if (HasValue(Row, FieldName.TipoDeCambio)) EntityObject.TipoDeCambio = Convert.ToDouble(Row[FieldName.TipoDeCambio]);
            if (HasValue(Row, FieldName.Origen)) EntityObject.Origen = Convert.ToString(Row[FieldName.Origen]);
            if (HasValue(Row, FieldName.PolizaGenerada)) EntityObject.PolizaGenerada = Convert.ToBoolean(Row[FieldName.PolizaGenerada]);
            if (HasValue(Row, FieldName.RazonSocialEmisor)) EntityObject.RazonSocialEmisor = Convert.ToString(Row[FieldName.RazonSocialEmisor]);
            if (HasValue(Row, FieldName.RazonSocialReceptor)) EntityObject.RazonSocialReceptor = Convert.ToString(Row[FieldName.RazonSocialReceptor]);
            if (HasValue(Row, FieldName.RFCEmisor)) EntityObject.RFCEmisor = Convert.ToString(Row[FieldName.RFCEmisor]);
            if (HasValue(Row, FieldName.RFCReceptor)) EntityObject.RFCReceptor = Convert.ToString(Row[FieldName.RFCReceptor]);
            if (HasValue(Row, FieldName.Subtotal)) EntityObject.Subtotal = Convert.ToDouble(Row[FieldName.Subtotal]);
            if (HasValue(Row, FieldName.Descuento)) EntityObject.Descuento = Convert.ToDouble(Row[FieldName.Descuento]);
            if (HasValue(Row, FieldName.Total)) EntityObject.Total = Convert.ToDouble(Row[FieldName.Total]);
            if (HasValue(Row, FieldName.TipoComprobante)) EntityObject.TipoComprobante = Convert.ToString(Row[FieldName.TipoComprobante]);
            if (HasValue(Row, FieldName.uuid)) EntityObject.uuid = Convert.ToString(Row[FieldName.uuid]);
            if (HasValue(Row, FieldName.XML)) EntityObject.XML = Convert.ToString(Row[FieldName.XML]);
            if (HasValue(Row, FieldName.AcuseCancelado)) EntityObject.AcuseCancelado = Convert.ToString(Row[FieldName.AcuseCancelado]);
            if (HasValue(Row, FieldName.ISHPorcentaje)) EntityObject.ISHPorcentaje = Convert.ToDouble(Row[FieldName.ISHPorcentaje]);
            if (HasValue(Row, FieldName.ISHImporte)) EntityObject.ISHImporte = Convert.ToDouble(Row[FieldName.ISHImporte]);
            if (HasValue(Row, FieldName.VersionCFDI)) EntityObject.VersionCFDI = Convert.ToString(Row[FieldName.VersionCFDI]);
            if (HasValue(Row, FieldName.FormaDePago)) EntityObject.FormaDePago = Convert.ToString(Row[FieldName.FormaDePago]);
            if (HasValue(Row, FieldName.MetodoDePago)) EntityObject.MetodoDePago = Convert.ToString(Row[FieldName.MetodoDePago]);
            if (HasValue(Row, FieldName.MontoPago)) EntityObject.MontoPago = Convert.ToDecimal(Row[FieldName.MontoPago]);
            if (HasValue(Row, FieldName.EstatusSAT)) EntityObject.EstatusSAT = Convert.ToString(Row[FieldName.EstatusSAT]);
            // Read as text, so a datetime column here comes back formatted in the current culture
            // rather than as a DateTime.
            if (HasValue(Row, FieldName.FechaIniSAT)) EntityObject.FechaIniSAT = Convert.ToString(Row[FieldName.FechaIniSAT]);
            if (HasValue(Row, FieldName.FechaUltSAT)) EntityObject.FechaUltSAT = Convert.ToString(Row[FieldName.FechaUltSAT]);
            if (HasValue(Row, FieldName.LugarExpedicion)) EntityObject.LugarExpedicion = Convert.ToString(Row[FieldName.LugarExpedicion]);
            return EntityObject;
        }

        /// <summary>
        /// The checks run in order and short-circuit. An empty name skips the lookup, and Contains
        /// is tested before the indexer because Row[Column] throws ArgumentException for a column
        /// the table does not have.
        /// </summary>
        private static bool HasValue(DataRow Row, string Column)
        {
            return !string.IsNullOrEmpty(Column) && Row.Table.Columns.Contains(Column) && !(Row[Column] is DBNull);
        }
    }
}
