using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The payments of the payments complement flat: one row per document paid (or per payment
    /// that names none), with its payment and the CFDI that carries it. Satellite 0 reads
    /// Guardata's books, 1 AuditaNET's.
    /// </summary>
    public class CLS_RecepcionPagosDAL : CLS_BaseDataObject
    {
        /// <summary>
        /// The query of the payments of the CFDI of that origin (Clientes, Proveedores).
        /// </summary>
        public string GetSelectStatement(int Satellite, string Origen)
        {
            return GetSelect(Satellite, string.Format("m.Origen{0} = '{1}'", Satellite == 1 ? "SAT" : "", (Origen ?? "").Replace("'", "''")));
        }

        /// <summary>
        /// The payments of Guardata's CFDI of that issuer registered on that day.
        /// </summary>
        public DataTable GetPagosLineal(DateTime FechaAlta, string RFCEmisor)
        {
            return ExecuteDatatable(GetSelect(0, "m.RFCEmisor = @RFCEmisor AND CAST(m.FHA_ALTA AS DATE) = CAST(@FechaAlta AS DATE)"),
                new[] { new SqlParameter("@RFCEmisor", RFCEmisor ?? ""), new SqlParameter("@FechaAlta", FechaAlta) }, null);
        }

        /// <summary>
        /// The payments of AuditaNET's CFDI (gMaestraSAT) registered on that day, of that series
        /// (all when empty).
        /// </summary>
        public DataTable GetPagosLinealSAT(DateTime FechaAlta, string Serie)
        {
            return ExecuteDatatable(GetSelect(1, "CAST(m.FHA_ALTA AS DATE) = CAST(@FechaAlta AS DATE) AND (@Serie = '' OR m.SerieSAT = @Serie)"),
                new[] { new SqlParameter("@FechaAlta", FechaAlta), new SqlParameter("@Serie", Serie ?? "") }, null);
        }

        private string GetSelect(int Satellite, string Where)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            bool auditaNet = Satellite == 1;
            string operacion = auditaNet ? "OperacionIdSAT" : "OperacionId";
            // AuditaNET's master book names its columns with the suffix SAT (UUIDSAT, SerieSAT...).
            return string.Format("SELECT m.NUM_DOC AS IdgMaestra, m.UUID{5} AS UUID, m.Serie{5} AS Serie, m.Folio{5} AS Folio, m.FechaFacturacion{5} AS FechaFacturacion, m.RFCEmisor{5} AS RFCEmisor, "
                + "m.RazonSocialEmisor{5} AS RazonSocialEmisor, m.RFCReceptor{5} AS RFCReceptor, m.RazonSocialReceptor{5} AS RazonSocialReceptor, "
                + "p.FechaPago, p.FormaDePagoP, p.MonedaP, p.Monto, p.NumOperacion, d.IdDocumento, d.Serie AS SerieDR, d.Folio AS FolioDR, d.MonedaDR, d.MetodoDePagoDR, "
                + "d.NumParcialidad, d.ImpSaldoAnt, d.ImpPagado, d.ImpSaldoInsoluto "
                + "FROM [{0}] m INNER JOIN [{1}] p ON p.NUM_DOC > 0 AND p.{3} = m.NUM_DOC LEFT JOIN [{2}] d ON d.NUM_DOC > 0 AND d.{3} = p.NUM_DOC "
                + "WHERE m.NUM_DOC > 0 AND {4} ORDER BY m.NUM_DOC, p.NUM_DOC, d.NUM_DOC",
                maestra.GetHeaderTableName(auditaNet ? "gMaestraSAT" : CLS_gMaestraDAL.m_BookName),
                maestra.GetHeaderTableName(auditaNet ? "ComplementosPagosPagoSAT" : CLS_ComplementosPagosDAL.m_BookName2),
                maestra.GetHeaderTableName(auditaNet ? "ComplementosPagosDoctoRelacionadoSAT" : CLS_ComplementosPagosDAL.m_BookName3),
                operacion, Where, auditaNet ? "SAT" : "");
        }

        /// <summary>
        /// The query of the payments of every CFDI.
        /// </summary>
        public string GetSelectStatementOperacion(int Satellite)
        {
            return GetSelect(Satellite, "1 = 1");
        }
    }
}
