using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The CFDI of a month with what pays them (the screen of CFDI with payments).
    /// </summary>
    public partial class CLS_gMaestraBAL
    {
        public DataTable GetDTbyMesAño(string Mes, int Anio, bool IncludeCancelled, CLS_gMaestraInfo.FieldNames FieldsMaestra, string Origen)
        {
            return gMaestraDAL.GetDTbyMesAño(Mes, Anio, IncludeCancelled, FieldsMaestra, Origen);
        }

        public DataTable GetNCDtByUUIDs2(int Anio, int Mes, string TempTable, CLS_gMaestraInfo.FieldNames FieldsMaestra, CLS_gComprobanteInfo.FieldNames FieldsComprobante, ref SqlConnection Connection)
        {
            return gMaestraDAL.GetNCDtByUUIDs2(Anio, Mes, TempTable, FieldsMaestra, FieldsComprobante, ref Connection);
        }

        /// <summary>
        /// Leaves the CFDI of the month on the open connection for the payments, credit notes and
        /// balances that follow; true when there is any.
        /// </summary>
        public bool GetDTbyMesAñoCalculado(string Mes, int Anio, bool IncludeCancelled, string Origen, CLS_gMaestraInfo.FieldNames FieldsMaestra, ref SqlConnection Connection)
        {
            return gMaestraDAL.GetDTbyMesAñoCalculado(Mes, Anio, IncludeCancelled, Origen, FieldsMaestra, ref Connection);
        }

        public DataTable GetNCDtByUUIDsCalculado(int Anio, int Mes, CLS_gMaestraInfo.FieldNames FieldsMaestra, CLS_gComprobanteInfo.FieldNames FieldsComprobante, ref SqlConnection Connection)
        {
            return gMaestraDAL.GetNCDtByUUIDsCalculado(Anio, Mes, FieldsMaestra, FieldsComprobante, ref Connection);
        }

        public DataTable GetDtTotalesCalculado(ref SqlConnection Connection)
        {
            return gMaestraDAL.GetDtTotalesCalculado(ref Connection);
        }

        /// <summary>
        /// The report of the documents paid in a month (@ANIO, @MES) with their payment and invoice;
        /// created when missing. Returns its Id.
        /// </summary>
        public int GetOrCreateReporteComprobantesConPagoLineal()
        {
            return new CLS_ReportsBAL { ConnectionString = ConnectionString }.GetOrCreateReportComprobantesConPagoLineal();
        }
    }
}
