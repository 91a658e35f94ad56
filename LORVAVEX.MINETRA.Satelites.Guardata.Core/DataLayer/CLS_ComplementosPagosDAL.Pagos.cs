using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The payments of a list of CFDI (the screen of CFDI with payments): one row per document
    /// paid, with its payment CFDI of the master book, under the names the screen reads.
    /// </summary>
    public partial class CLS_ComplementosPagosDAL
    {
        /// <summary>
        /// The master book that holds the payment CFDI.
        /// </summary>
        public virtual string BookNameMaestra
        {
            get { return CLS_gMaestraDAL.m_BookName; }
        }

        private string SelectPagos(CLS_gMaestraInfo.FieldNames F, CLS_Pago.FieldNames P, CLS_DoctoRelacionado.FieldNames D, string Source, string Into)
        {
            return string.Format("SELECT 'Pago' AS TipoDocumento, p.[{0}] AS FechaPagoPago, m.[{1}] AS UUIDPago, m.[{2}] AS SeriePago, m.[{3}] AS FolioPago, p.[{4}] AS MonedaPago, " +
                "m.[{5}] AS TipoCambioPago, d.[{6}] AS ParcialidadPago, CAST(p.[{7}] AS DECIMAL(18, 6)) AS ImportePago, CAST(d.[{8}] AS DECIMAL(18, 6)) AS ImportePagado, " +
                "CAST(d.[{9}] AS DECIMAL(18, 6)) AS SaldoAnterior, CAST(d.[{10}] AS DECIMAL(18, 6)) AS SaldoActual, CAST(ISNULL(m.[{11}], 0) AS INT) AS CanceladoPago, u.UUID AS UUIDDoctoRel{12} " +
                "FROM {13} INNER JOIN {14} d ON UPPER(d.[{15}]) = UPPER(u.UUID) AND d.NUM_DOC > 0 INNER JOIN {16} p ON p.NUM_DOC = d.[{17}] AND p.NUM_DOC > 0 " +
                "INNER JOIN {18} m ON m.NUM_DOC = p.[{19}] AND m.NUM_DOC > 0",
                P.FechaPago, F.uuid, F.Serie, F.Folio, P.MonedaP, F.TipoDeCambio, D.NumParcialidad, P.Monto, D.ImpPagado, D.ImpSaldoAnt, D.ImpSaldoInsoluto, F.Cancelado,
                Into == null ? "" : " INTO " + Into, Source, CLS_gMaestraDAL.Header(BookName3, ConnectionString), D.IdDocumento, CLS_gMaestraDAL.Header(BookName2, ConnectionString),
                D.OperacionId, CLS_gMaestraDAL.Header(BookNameMaestra, ConnectionString), P.OperacionId);
        }

        /// <summary>
        /// The payments of the CFDI of the session table TempTable (one column).
        /// </summary>
        public DataTable GetPagosDtByUUIDs2(CLS_gMaestraInfo.FieldNames F, CLS_Pago.FieldNames P, CLS_DoctoRelacionado.FieldNames D, string TempTable, ref SqlConnection Connection)
        {
            return CLS_gMaestraDAL.Fill(SelectPagos(F, P, D, string.Format("(SELECT * FROM {0}) AS u (UUID)", TempTable), null), Connection);
        }

        /// <summary>
        /// The payments of the invoices of #ComprobantesConPagos, kept in #PagosConPagos.
        /// </summary>
        public DataTable GetPagosDtByUUIDsCalculado(CLS_gMaestraInfo.FieldNames F, CLS_Pago.FieldNames P, CLS_DoctoRelacionado.FieldNames D, ref SqlConnection Connection)
        {
            string Source = string.Format("(SELECT uuid AS UUID FROM {0} WHERE LOWER(TipoComprobante) NOT IN ('pago', 'egreso'))", CLS_gMaestraDAL.TempComprobantes);
            return CLS_gMaestraDAL.Fill(string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}; ", CLS_gMaestraDAL.TempPagos) +
                SelectPagos(F, P, D, Source + " AS u", CLS_gMaestraDAL.TempPagos) + string.Format("; SELECT * FROM {0};", CLS_gMaestraDAL.TempPagos), Connection);
        }
    }
}
