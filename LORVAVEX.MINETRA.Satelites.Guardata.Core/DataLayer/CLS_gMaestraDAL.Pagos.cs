using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The CFDI of a month with what pays them (the screen of CFDI with payments): the month's CFDI
    /// under the screen's column names, the credit notes that relate them and their balances. The
    /// "Calculado" queries keep each step in a session table (#ComprobantesConPagos,
    /// #PagosConPagos, #NotasConPagos) of the caller's open connection, where the balances are
    /// worked out.
    /// </summary>
    public partial class CLS_gMaestraDAL
    {
        public const string m_BookNameComprobante = "gComprobante";
        public const string TempComprobantes = "#ComprobantesConPagos";
        public const string TempPagos = "#PagosConPagos";
        public const string TempNotas = "#NotasConPagos";

        /// <summary>
        /// The invoice book whose header relates a CFDI to the ones it applies to.
        /// </summary>
        public virtual string BookNameComprobante
        {
            get { return m_BookNameComprobante; }
        }

        internal static string Header(string Book, string ConnectionString)
        {
            string Table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(Table))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            return "[" + Table + "]";
        }

        /// <summary>
        /// The origins of a list like 'Clientes','Proveedores' (all three when empty) as
        /// parameters @Origen0, @Origen1...
        /// </summary>
        internal static List<SqlParameter> Origenes(string Origen)
        {
            return (string.IsNullOrWhiteSpace(Origen) ? "'Clientes','Proveedores','Recibos de Nómina'" : Origen).Split(',')
                .Select((o, i) => new SqlParameter("@Origen" + i, o.Trim().Trim('\''))).ToList();
        }

        /// <summary>
        /// The CFDI of the month (name) and year of the origins listed, without the cancelled ones
        /// unless asked, under the names the screen's columns read.
        /// </summary>
        private string SelectComprobantes(CLS_gMaestraInfo.FieldNames F, string Into, bool IncludeCancelled, List<SqlParameter> Parameters)
        {
            return string.Format("SELECT m.NUM_DOC AS ID, m.[{0}] AS uuid, m.[{1}] AS Origen, m.[{2}] AS Serie, m.[{3}] AS Folio, m.[{4}] AS FechaFacturacion, m.[{5}] AS FechaTimbrado, " +
                "m.[{6}] AS RFCEmisor, m.[{7}] AS RazonSocialEmisor, m.[{8}] AS RFCReceptor, m.[{9}] AS RazonSocialReceptor, m.[{10}] AS TipoComprobante, m.[{11}] AS Version, " +
                "m.[{12}] AS FormaDePago, m.[{13}] AS MetodoDePago, m.[{14}] AS Moneda, m.[{15}] AS TipoCambio, m.[{16}] AS Subtotal, m.[{17}] AS Descuento, m.[{18}] AS Iva, m.[{19}] AS Total, " +
                "m.[{20}] AS ISHPorcentaje, m.[{21}] AS ISHImporte, m.[{22}] AS AgrupacionId, m.[{23}] AS Anio, m.[{24}] AS Mes, m.[{25}] AS FechaPago, m.[{26}] AS ClaveNomina, " +
                "m.[{27}] AS TipoNomina, m.[{28}] AS PeriodicidadPago, CAST(ISNULL(m.[{29}], 0) AS INT) AS Cancelado, CAST(ISNULL(m.[{30}], 0) AS INT) AS IsValid, " +
                "m.[{31}] AS PolizaGenerada, m.[{32}] AS Informacion, m.[{33}] AS IdPDF{34} FROM {35} m " +
                "WHERE m.NUM_DOC > 0 AND m.[{24}] = @Mes AND m.[{23}] = @Anio AND m.[{1}] IN ({36}){37}",
                F.uuid, F.Origen, F.Serie, F.Folio, F.FechaFacturacion, F.FechaTimbrado, F.RFCEmisor, F.RazonSocialEmisor, F.RFCReceptor, F.RazonSocialReceptor,
                F.TipoComprobante, F.VersionCFDI, F.FormaDePago, F.MetodoDePago, F.Moneda, F.TipoDeCambio, F.Subtotal, F.Descuento, F.Iva, F.Total,
                F.ISHPorcentaje, F.ISHImporte, F.AgrupacionId, F.Año, F.Mes, F.FechaPago, F.ClaveNomina, F.TipoNomina, F.PeriodicidadPago, F.Cancelado, F.IsValid,
                F.PolizaGenerada, F.Informacion, F.IdPDF, Into == null ? "" : " INTO " + Into, Header(BookName, ConnectionString),
                string.Join(", ", Parameters.Select(p => p.ParameterName)), IncludeCancelled ? "" : string.Format(" AND ISNULL(m.[{0}], 0) = 0", F.Cancelado));
        }

        public DataTable GetDTbyMesAño(string Mes, int Anio, bool IncludeCancelled, CLS_gMaestraInfo.FieldNames F, string Origen)
        {
            List<SqlParameter> Parameters = Origenes(Origen);
            string Sql = SelectComprobantes(F, null, IncludeCancelled, Parameters) + string.Format(" ORDER BY m.[{0}], m.NUM_DOC", F.FechaFacturacion);
            Parameters.Add(new SqlParameter("@Mes", Mes ?? string.Empty));
            Parameters.Add(new SqlParameter("@Anio", Anio));
            return SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, Parameters.ToArray());
        }

        /// <summary>
        /// The CFDI of the month into #ComprobantesConPagos; true when there is any.
        /// </summary>
        public bool GetDTbyMesAñoCalculado(string Mes, int Anio, bool IncludeCancelled, string Origen, CLS_gMaestraInfo.FieldNames F, ref SqlConnection Connection)
        {
            List<SqlParameter> Parameters = Origenes(Origen);
            string Sql = SelectComprobantes(F, TempComprobantes, IncludeCancelled, Parameters);
            Parameters.Add(new SqlParameter("@Mes", Mes ?? string.Empty));
            Parameters.Add(new SqlParameter("@Anio", Anio));
            SessionTable(TempComprobantes, Sql, Connection, Parameters.ToArray());
            return Convert.ToInt32(Fill("SELECT COUNT(*) FROM " + TempComprobantes, Connection).Rows[0][0]) > 0;
        }

        /// <summary>
        /// Makes the session table Table of the rows of SelectInto (SELECT ... INTO Table ...) for
        /// the values given, on the open connection. A statement with values runs in a scope of its
        /// own (sp_executesql), whose temporary tables end with it: the table is made by the
        /// statement without them (each one NULL, which no row matches), then filled with them.
        /// </summary>
        internal static void SessionTable(string Table, string SelectInto, SqlConnection Connection, params SqlParameter[] Parameters)
        {
            Fill(string.Format("IF OBJECT_ID('tempdb..{0}') IS NOT NULL DROP TABLE {0}; ", Table) + Parameters.OrderByDescending(p => p.ParameterName.Length).Aggregate(SelectInto, (s, p) => s.Replace(p.ParameterName, "NULL")), Connection);
            Fill("INSERT INTO " + Table + " " + SelectInto.Replace(" INTO " + Table, ""), Connection, Parameters);
        }

        /// <summary>
        /// The credit notes (egreso) issued from the month on that relate a CFDI of the list
        /// (Source, one column UUID), one row per note and CFDI, under the names the screen reads.
        /// </summary>
        private string SelectNotasCredito(CLS_gMaestraInfo.FieldNames F, CLS_gComprobanteInfo.FieldNames C, string Source, string Into)
        {
            return string.Format("SELECT m.[{0}] AS FechaPagoNC, m.[{1}] AS UUIDNC, m.[{2}] AS SerieNC, m.[{3}] AS FolioNC, m.[{4}] AS MonedaNC, m.[{5}] AS TipoCambioNC, " +
                "CAST(m.[{6}] AS DECIMAL(18, 6)) AS ImporteNC, CAST(m.[{6}] AS DECIMAL(18, 6)) AS ImporteNCPagado, CAST(ISNULL(m.[{7}], 0) AS INT) AS CanceladoNC, u.UUID AS UUIDDoctoRelNC{8} " +
                "FROM {9} m INNER JOIN {10} c ON c.[{11}] = m.NUM_DOC AND c.NUM_DOC > 0 INNER JOIN {12} ON ',' + REPLACE(UPPER(c.[{13}]), ' ', '') + ',' LIKE '%,' + UPPER(u.UUID) + ',%' " +
                "WHERE m.NUM_DOC > 0 AND LOWER(m.[{14}]) = 'egreso' AND m.[{0}] >= @Desde",
                F.FechaFacturacion, F.uuid, F.Serie, F.Folio, F.Moneda, F.TipoDeCambio, F.Total, F.Cancelado, Into == null ? "" : " INTO " + Into,
                Header(BookName, ConnectionString), Header(BookNameComprobante, ConnectionString), C.IdgMaestra, Source, C.CfdiRelacionadoUUID, F.TipoComprobante);
        }

        /// <summary>
        /// The credit notes that relate the CFDI of the session table TempTable (one column); none
        /// when it is not given.
        /// </summary>
        public DataTable GetNCDtByUUIDs2(int Anio, int Mes, string TempTable, CLS_gMaestraInfo.FieldNames F, CLS_gComprobanteInfo.FieldNames C, ref SqlConnection Connection)
        {
            string Source = string.IsNullOrEmpty(TempTable) ? "(SELECT CAST(NULL AS NVARCHAR(50)) WHERE 1 = 0)" : string.Format("(SELECT * FROM {0})", TempTable);
            return Fill(SelectNotasCredito(F, C, Source + " AS u (UUID)", null), Connection, new SqlParameter("@Desde", new DateTime(Anio, Mes, 1)));
        }

        /// <summary>
        /// The credit notes of the invoices of #ComprobantesConPagos, kept in #NotasConPagos.
        /// </summary>
        public DataTable GetNCDtByUUIDsCalculado(int Anio, int Mes, CLS_gMaestraInfo.FieldNames F, CLS_gComprobanteInfo.FieldNames C, ref SqlConnection Connection)
        {
            string Source = string.Format("(SELECT uuid AS UUID FROM {0} WHERE LOWER(TipoComprobante) NOT IN ('pago', 'egreso')) AS u", TempComprobantes);
            SessionTable(TempNotas, SelectNotasCredito(F, C, Source, TempNotas), Connection, new SqlParameter("@Desde", new DateTime(Anio, Mes, 1)));
            return Fill("SELECT * FROM " + TempNotas, Connection);
        }

        /// <summary>
        /// The CFDI of #ComprobantesConPagos with what pays them: a PUE one is paid by itself; of a
        /// PPD one the valid payments (#PagosConPagos) and credit notes (#NotasConPagos) add up,
        /// and it is paid in full when the notes cover at least the payments; the balance is what
        /// the total lacks.
        /// </summary>
        public DataTable GetDtTotalesCalculado(ref SqlConnection Connection)
        {
            return Fill(string.Format("SELECT c.*, CAST(0 AS DECIMAL(18, 6)) AS TotalDePagosGenericos, t.TotalDePagos, t.TotalDeNotas, t.TotalPagado, " +
                "CASE WHEN t.PPD = 1 AND t.TotalPagado <= t.Total THEN t.Total - t.TotalPagado ELSE CAST(0 AS DECIMAL(18, 6)) END AS Saldo, " +
                "CAST(CASE WHEN t.PUE = 1 OR (t.PPD = 1 AND t.Total <= t.TotalPagado) THEN 1 ELSE 0 END AS BIT) AS Pagado " +
                "FROM {0} c CROSS APPLY (SELECT m.PUE, m.PPD, m.Total, m.TotalDePagos, m.TotalDeNotas, " +
                "CASE WHEN m.PUE = 1 THEN m.Total WHEN m.PPD = 1 THEN CASE WHEN m.TotalDeNotas >= m.TotalDePagos THEN m.Total ELSE m.TotalDePagos + m.TotalDeNotas END ELSE CAST(0 AS DECIMAL(18, 6)) END AS TotalPagado " +
                "FROM (SELECT CASE WHEN LTRIM(c.MetodoDePago) LIKE 'PUE%' THEN 1 ELSE 0 END AS PUE, CASE WHEN LTRIM(c.MetodoDePago) LIKE 'PPD%' THEN 1 ELSE 0 END AS PPD, " +
                "CAST(ISNULL(c.Total, 0) AS DECIMAL(18, 6)) AS Total, " +
                "CASE WHEN LTRIM(c.MetodoDePago) LIKE 'PPD%' THEN ISNULL((SELECT SUM(p.ImportePagado) FROM {1} p WHERE p.UUIDDoctoRel = c.uuid AND p.CanceladoPago = 0), 0) ELSE 0 END AS TotalDePagos, " +
                "CASE WHEN LTRIM(c.MetodoDePago) LIKE 'PPD%' THEN ISNULL((SELECT SUM(n.ImporteNCPagado) FROM {2} n WHERE n.UUIDDoctoRelNC = c.uuid AND n.CanceladoNC = 0), 0) ELSE 0 END AS TotalDeNotas) m) t " +
                "ORDER BY c.FechaFacturacion, c.ID;", TempComprobantes, TempPagos, TempNotas), Connection);
        }

        internal static DataTable Fill(string Sql, SqlConnection Connection, params SqlParameter[] Parameters)
        {
            using (SqlCommand Command = new SqlCommand(Sql, Connection) { CommandTimeout = 900 })
            {
                Command.Parameters.AddRange(Parameters);
                DataTable Result = new DataTable();
                new SqlDataAdapter(Command).Fill(Result);
                return Result;
            }
        }
    }
}
