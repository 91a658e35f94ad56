using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The CFDI of a month as the SAT has them (AuditaNET's books) and as the company's books have
    /// them (Guardata's), side by side in session tables of the caller's open connection, to find the
    /// payments and credit notes that the SAT cancelled and the books still hold. Amounts are in
    /// pesos: times the exchange rate when there is one.
    /// </summary>
    public partial class CLS_gMaestraSAT_DAL
    {
        public const string BookComprobantesGuardata = m_BookNameComprobante;

        public override string BookNameComprobante
        {
            get { return CLS_gComprobanteSAT_DAL.m_BookName; }
        }

        private string Header(string Book)
        {
            string Table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(Table))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            return "[" + Table + "]";
        }

        private static SqlCommand Command(SqlConnection Connection, string Sql, params SqlParameter[] Parameters)
        {
            SqlCommand Result = new SqlCommand(Sql, Connection) { CommandTimeout = 900 };
            Result.Parameters.AddRange(Parameters);
            return Result;
        }

        private static string Pesos(string Alias, CLS_gMaestraInfo.FieldNames F, string Amount)
        {
            return string.Format("{0}.[{1}] * CASE WHEN ISNULL({0}.[{2}], 0) > 0 THEN {0}.[{2}] ELSE 1 END", Alias, Amount, F.TipoDeCambio);
        }

        /// <summary>
        /// Puts in #Comprobantes the CFDI of a master book of that month (name) and year, of the
        /// origins listed ('Clientes','Proveedores'...; all when empty), without the cancelled ones
        /// unless asked. True when there is any.
        /// </summary>
        private bool FillComprobantes(string Book, CLS_gMaestraInfo.FieldNames F, string TempTable, string Mes, int Anio, bool IncludeCancelled, string Origen, SqlConnection Connection)
        {
            string[] Origenes = (string.IsNullOrEmpty(Origen) ? "'Clientes','Proveedores','Recibos de Nómina'" : Origen).Split(',').Select(o => o.Trim().Trim('\'')).ToArray();
            List<SqlParameter> Parameters = Origenes.Select((o, i) => new SqlParameter("@Origen" + i, o)).ToList();
            Parameters.Add(new SqlParameter("@Mes", Mes ?? string.Empty));
            Parameters.Add(new SqlParameter("@Anio", Anio));
            string Sql = string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}; " +
                "SELECT UPPER(m.[{2}]) AS UUID, m.[{3}] AS Origen, m.[{4}] AS TipoComprobante, m.[{5}] AS Serie, m.[{6}] AS Folio, m.[{7}] AS FechaFacturacion, " +
                "m.[{8}] AS RFCEmisor, m.[{9}] AS RFCReceptor, m.[{10}] AS Moneda, m.[{11}] AS TipoCambio, {12} AS Subtotal, {13} AS Iva, {14} AS Total, ISNULL(m.[{15}], 0) AS Cancelado " +
                "INTO {0} FROM {1} m WHERE m.NUM_DOC > 0 AND m.[{16}] = @Mes AND m.[{17}] = @Anio AND m.[{3}] IN ({18}){19}; SELECT COUNT(*) FROM {0};",
                TempTable, Header(Book), F.uuid, F.Origen, F.TipoComprobante, F.Serie, F.Folio, F.FechaFacturacion, F.RFCEmisor, F.RFCReceptor, F.Moneda, F.TipoDeCambio,
                Pesos("m", F, F.Subtotal), Pesos("m", F, F.Iva), Pesos("m", F, F.Total), F.Cancelado, F.Mes, F.Año,
                string.Join(", ", Origenes.Select((o, i) => "@Origen" + i)), IncludeCancelled ? "" : string.Format(" AND ISNULL(m.[{0}], 0) = 0", F.Cancelado));
            return Convert.ToInt32(Command(Connection, Sql, Parameters.ToArray()).ExecuteScalar()) > 0;
        }

        /// <summary>
        /// AuditaNET's CFDI of the month into #ComprobantesAuditaNet.
        /// </summary>
        public bool GetDTbyMesAñoCalculado2(string Mes, int Anio, bool IncludeCancelled, string Origen, ref SqlConnection Connection)
        {
            return FillComprobantes(BookName, FieldName, "#ComprobantesAuditaNet", Mes, Anio, IncludeCancelled, Origen, Connection);
        }

        /// <summary>
        /// The company books' (Guardata) CFDI of the month into #ComprobantesGuardata.
        /// </summary>
        public bool GetComprobantesGuardata(string Mes, int Anio, bool IncludeCancelled, string Origen, ref SqlConnection Connection)
        {
            return FillComprobantes(CLS_gMaestraDAL.m_BookName, new CLS_gMaestraInfo.FieldNames(), "#ComprobantesGuardata", Mes, Anio, IncludeCancelled, Origen, Connection);
        }

        /// <summary>
        /// Puts in the session table the payments of the invoices of #Comprobantes: the payment CFDI,
        /// the invoice, date, amount paid in pesos and whether the payment CFDI is cancelled.
        /// </summary>
        private void FillPagos(string BookMaestra, CLS_gMaestraInfo.FieldNames F, CLS_ComplementosPagosDAL PagosDAL, CLS_Pago.FieldNames P, CLS_DoctoRelacionado.FieldNames D,
            string Comprobantes, string TempTable, SqlConnection Connection)
        {
            string Sql = string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}; " +
                "SELECT UPPER(m.[{5}]) AS UUIDPago, UPPER(d.[{6}]) AS UUIDFactura, p.[{7}] AS FechaPago, d.[{8}] * CASE WHEN ISNULL(c.TipoCambio, 0) > 0 THEN c.TipoCambio ELSE 1 END AS ImpPagado, " +
                "ISNULL(m.[{9}], 0) AS CanceladoPago INTO {0} FROM {3} d INNER JOIN {2} p ON p.NUM_DOC = d.[{10}] AND p.NUM_DOC > 0 INNER JOIN {1} m ON m.NUM_DOC = p.[{11}] AND m.NUM_DOC > 0 " +
                "INNER JOIN {4} c ON c.UUID = UPPER(d.[{6}]) WHERE d.NUM_DOC > 0;",
                TempTable, Header(BookMaestra), Header(PagosDAL.BookName2), Header(PagosDAL.BookName3), Comprobantes, F.uuid, D.IdDocumento, P.FechaPago, D.ImpPagado, F.Cancelado, D.OperacionId, P.OperacionId);
            Command(Connection, Sql).ExecuteNonQuery();
        }

        /// <summary>
        /// Payments in AuditaNET's books of the invoices of #ComprobantesAuditaNet, into #PagosAuditaNet.
        /// </summary>
        public void GetPagosAuditaNet(ref SqlConnection Connection)
        {
            FillPagos(BookName, FieldName, new CLS_ComplementosPagosSATDAL(), SATPago(), SATDocto(), "#ComprobantesAuditaNet", "#PagosAuditaNet", Connection);
        }

        /// <summary>
        /// Payments in Guardata's books of the invoices of #ComprobantesGuardata, into #PagosGuardata.
        /// </summary>
        public void GetPagosGuardata(ref SqlConnection Connection)
        {
            FillPagos(CLS_gMaestraDAL.m_BookName, new CLS_gMaestraInfo.FieldNames(), new CLS_ComplementosPagosDAL(), new CLS_Pago.FieldNames(), new CLS_DoctoRelacionado.FieldNames(),
                "#ComprobantesGuardata", "#PagosGuardata", Connection);
        }

        private static CLS_Pago.FieldNames SATPago()
        {
            return new CLS_PagoSATFieldsName();
        }

        private static CLS_DoctoRelacionado.FieldNames SATDocto()
        {
            return new CLS_DoctoRelacionadoSATFieldsName();
        }

        /// <summary>
        /// Payments the company's books hold as valid whose payment CFDI the SAT has cancelled.
        /// </summary>
        public DataTable GetPagosCancelaciones(ref SqlConnection Connection)
        {
            DataTable Result = new DataTable("PagosCancelados");
            new SqlDataAdapter(Command(Connection, "SELECT g.UUIDPago, g.UUIDFactura, g.FechaPago, g.ImpPagado FROM #PagosGuardata g INNER JOIN #PagosAuditaNet a " +
                "ON a.UUIDPago = g.UUIDPago AND a.UUIDFactura = g.UUIDFactura WHERE a.CanceladoPago = 1 AND g.CanceladoPago = 0 ORDER BY g.FechaPago")).Fill(Result);
            return Result;
        }

        /// <summary>
        /// Puts in the session table the credit notes (egreso) of the month and year of a master book
        /// with the CFDI they relate, their total in pesos and whether they are cancelled.
        /// </summary>
        private void FillNotasCredito(string BookMaestra, CLS_gMaestraInfo.FieldNames F, string BookComprobantes, CLS_gComprobanteInfo.FieldNames C, int Anio, int Mes,
            string TempTable, string Where, SqlConnection Connection)
        {
            string Sql = string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}; " +
                "SELECT UPPER(m.[{3}]) AS UUID, UPPER(c.[{4}]) AS UUIDRelacionado, c.[{5}] AS TipoRelacion, m.[{6}] AS FechaFacturacion, m.[{7}] AS RFCEmisor, m.[{8}] AS RFCReceptor, " +
                "{9} AS Total, ISNULL(m.[{10}], 0) AS Cancelado INTO {0} FROM {1} m INNER JOIN {2} c ON c.[{11}] = m.NUM_DOC AND c.NUM_DOC > 0 " +
                "WHERE m.NUM_DOC > 0 AND LOWER(m.[{12}]) = 'egreso' AND YEAR(m.[{6}]) = @Anio AND MONTH(m.[{6}]) = @Mes{13};",
                TempTable, Header(BookMaestra), Header(BookComprobantes), F.uuid, C.CfdiRelacionadoUUID, C.CfdiRelacionadoTipoRelacion, F.FechaFacturacion, F.RFCEmisor, F.RFCReceptor,
                Pesos("m", F, F.Total), F.Cancelado, C.IdgMaestra, F.TipoComprobante, Where);
            Command(Connection, Sql, new SqlParameter("@Anio", Anio), new SqlParameter("@Mes", Mes)).ExecuteNonQuery();
        }

        private static CLS_gComprobanteInfo.FieldNames SATComprobante()
        {
            return new CLS_gComprobanteSATFieldNames();
        }

        /// <summary>
        /// AuditaNET's credit notes of the month into #NotasCreditoAuditaNet.
        /// </summary>
        public void GetNotasCreditoAuditaNet(int Anio, int Mes, ref SqlConnection Connection)
        {
            FillNotasCredito(BookName, FieldName, CLS_gComprobanteSAT_DAL.m_BookName, SATComprobante(), Anio, Mes, "#NotasCreditoAuditaNet", string.Empty, Connection);
        }

        /// <summary>
        /// The company books' credit notes of the month into #NotasCreditoGuardata.
        /// </summary>
        public void GetNotasCreditoGuardata(int Anio, int Mes, ref SqlConnection Connection)
        {
            FillNotasCredito(CLS_gMaestraDAL.m_BookName, new CLS_gMaestraInfo.FieldNames(), BookComprobantesGuardata, new CLS_gComprobanteInfo.FieldNames(), Anio, Mes, "#NotasCreditoGuardata", string.Empty, Connection);
        }

        /// <summary>
        /// Credit notes the company's books hold as valid that the SAT has cancelled.
        /// </summary>
        public DataTable GetNotasCreditoCancelaciones(ref SqlConnection Connection)
        {
            DataTable Result = new DataTable("NotasCreditoCanceladas");
            new SqlDataAdapter(Command(Connection, "SELECT g.UUID, g.UUIDRelacionado, g.TipoRelacion, g.FechaFacturacion, g.RFCEmisor, g.RFCReceptor, g.Total FROM #NotasCreditoGuardata g " +
                "INNER JOIN #NotasCreditoAuditaNet a ON a.UUID = g.UUID WHERE a.Cancelado = 1 AND g.Cancelado = 0 ORDER BY g.FechaFacturacion")).Fill(Result);
            return Result;
        }

        /// <summary>
        /// AuditaNET's valid credit notes of the month that relate a CFDI of #UUIDS_TMP, read under the
        /// columns given, with their total in pesos.
        /// </summary>
        public DataTable GetNCDtByUUIDsCalculadoPaper(int Anio, int Mes, CLS_gMaestraInfo.FieldNames FieldsMaestra, CLS_gComprobanteInfo.FieldNames FieldsComprobante, ref SqlConnection Connection)
        {
            FillNotasCredito(BookName, FieldsMaestra, CLS_gComprobanteSAT_DAL.m_BookName, FieldsComprobante, Anio, Mes, "#NotasCreditoUUIDs",
                string.Format(" AND ISNULL(m.[{0}], 0) = 0", FieldsMaestra.Cancelado), Connection);
            DataTable Result = new DataTable("NotasCredito");
            new SqlDataAdapter(Command(Connection, "SELECT n.* FROM #NotasCreditoUUIDs n WHERE EXISTS (SELECT 1 FROM #UUIDS_TMP u " +
                "WHERE ',' + REPLACE(n.UUIDRelacionado, ' ', '') + ',' LIKE '%,' + UPPER(u.UUID) + ',%') ORDER BY n.FechaFacturacion")).Fill(Result);
            return Result;
        }
    }
}
