using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Lookups and updates of single CFDI of gMaestraSAT (by UUID or NUM_DOC), its SAT status and
    /// metadata, related documents, payments, products and the removal of CFDI by UUID.
    /// </summary>
    public partial class CLS_gMaestraSAT_DAL
    {
        public const string ProcedureComprobantesSAT = "usp_AuditaNet_ObtenerComprobantesSAT";
        public const string ProcedureComplementosPagoSAT = "usp_AuditaNet_ObtenerComplementosPagoSAT";

        /// <summary>
        /// NUM_DOC of the live CFDI with that UUID; 0 when there is none.
        /// </summary>
        public int GetIDByUUID(string uuid)
        {
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 NUM_DOC FROM [{0}] WHERE NUM_DOC > 0 AND [{1}] = @UUID ORDER BY NUM_DOC",
                GetHeaderTable(), FieldName.uuid), ConnectionString, new SqlParameter("@UUID", (uuid ?? string.Empty).Trim()));
            return Table.Rows.Count == 0 ? 0 : Convert.ToInt32(Table.Rows[0]["NUM_DOC"]);
        }

        /// <summary>
        /// Adds a CFDI known from the SAT's metadata (no XML yet); returns its NUM_DOC.
        /// </summary>
        public int InsertMetadata(CLS_gMaestraInfo gMaestraInfo)
        {
            return Insert(gMaestraInfo, FieldName);
        }

        /// <summary>
        /// Writes on document ID the values the SAT's metadata gives: parties, dates, total, type
        /// and status.
        /// </summary>
        public void UpdataMetadata(CLS_gMaestraInfo gMaestraInfo)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET [{1}] = @RFCEmisor, [{2}] = @RazonSocialEmisor, [{3}] = @RFCReceptor, [{4}] = @RazonSocialReceptor, " +
                "[{5}] = @FechaFacturacion, [{6}] = @FechaTimbrado, [{7}] = @Total, [{8}] = @TipoComprobante, [{9}] = @Cancelado, [{10}] = @EstatusSAT, FHA_CAMBIO = GETDATE() WHERE NUM_DOC = @Id",
                GetHeaderTable(), F.RFCEmisor, F.RazonSocialEmisor, F.RFCReceptor, F.RazonSocialReceptor, F.FechaFacturacion, F.FechaTimbrado, F.Total, F.TipoComprobante, F.Cancelado, F.EstatusSAT),
                ConnectionString,
                new SqlParameter("@RFCEmisor", (object)gMaestraInfo.RFCEmisor ?? DBNull.Value), new SqlParameter("@RazonSocialEmisor", (object)gMaestraInfo.RazonSocialEmisor ?? DBNull.Value),
                new SqlParameter("@RFCReceptor", (object)gMaestraInfo.RFCReceptor ?? DBNull.Value), new SqlParameter("@RazonSocialReceptor", (object)gMaestraInfo.RazonSocialReceptor ?? DBNull.Value),
                new SqlParameter("@FechaFacturacion", SqlDate(gMaestraInfo.FechaFacturacion)), new SqlParameter("@FechaTimbrado", SqlDate(gMaestraInfo.FechaTimbrado)),
                new SqlParameter("@Total", gMaestraInfo.Total), new SqlParameter("@TipoComprobante", (object)gMaestraInfo.TipoComprobante ?? DBNull.Value),
                new SqlParameter("@Cancelado", gMaestraInfo.Cancelado), new SqlParameter("@EstatusSAT", (object)gMaestraInfo.EstatusSAT ?? DBNull.Value),
                new SqlParameter("@Id", gMaestraInfo.ID));
        }

        private static object SqlDate(DateTime Fecha)
        {
            return Fecha.Year > 1900 ? (object)Fecha : DBNull.Value;
        }

        /// <summary>
        /// The live CFDI with that UUID without its XML (on Conn, or this object's database when
        /// empty); null when there is none.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectsByUUID(string UUID, string Conn)
        {
            return GetByUUID(UUID, Conn, "*", true);
        }

        /// <summary>
        /// The SAT status of the live CFDI with that UUID (status, dates, acknowledgement, cancelled).
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectsByUUID_Estatus(string UUID, string Conn)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            return GetByUUID(UUID, Conn, string.Join(", ", new[] { "NUM_DOC", F.uuid, F.EstatusSAT, F.FechaIniSAT, F.FechaUltSAT, F.AcuseCancelado, F.Cancelado }.Select(c => "[" + c + "]")), false);
        }

        /// <summary>
        /// The whole CFDI (with its XML) of that UUID; null when there is none.
        /// </summary>
        public CLS_gMaestraInfo GetCFDIByUUID(string UUID)
        {
            return GetByUUID(UUID, null, "*", false);
        }

        private CLS_gMaestraInfo GetByUUID(string UUID, string Conn, string Columns, bool SinXml)
        {
            string Connection = string.IsNullOrWhiteSpace(Conn) ? ConnectionString : Conn;
            CLS_gMaestraInfo.FieldNames F = FieldName;
            string Table = new CLS_MAESTRA { ConnectionString = Connection }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(Table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 {0} FROM [{1}] WHERE NUM_DOC > 0 AND UPPER([{2}]) = UPPER(@UUID) ORDER BY NUM_DOC",
                Columns, Table, F.uuid), Connection, new SqlParameter("@UUID", (UUID ?? string.Empty).Trim()));
            if (Result.Rows.Count == 0)
                return null;
            if (SinXml && Result.Columns.Contains(F.XML))
                Result.Columns.Remove(F.XML);
            return GetEntityObjects(Result.Rows[0], F);
        }

        /// <summary>
        /// CFDI issued by the company to itself (issuer and receiver RFC alike).
        /// </summary>
        public DataTable GetDTComprobantesAutotimbrados()
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            return SqlHelper.ExecuteDatatable(string.Format("SELECT NUM_DOC, [{1}] AS UUID, [{2}] AS RFC, [{3}] AS RazonSocial, [{4}] AS TipoComprobante, [{5}] AS FechaFacturacion, [{6}] AS Total, [{7}] AS Cancelado " +
                "FROM [{0}] WHERE NUM_DOC > 0 AND UPPER([{2}]) = UPPER([{8}]) ORDER BY [{5}]", GetHeaderTable(), F.uuid, F.RFCEmisor, F.RazonSocialEmisor, F.TipoComprobante, F.FechaFacturacion, F.Total, F.Cancelado, F.RFCReceptor),
                ConnectionString, 900);
        }

        /// <summary>
        /// Records on document ID when its SAT status changed, with its status and cancelled mark.
        /// </summary>
        public void ActualizarFechaEstatusSAT(CLS_gMaestraInfo gMaestraInfo)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET [{1}] = GETDATE(), [{2}] = ISNULL(@EstatusSAT, [{2}]), [{3}] = @Cancelado, FHA_CAMBIO = GETDATE() WHERE NUM_DOC = @Id",
                GetHeaderTable(), F.FechaCambioEstatus, F.EstatusSAT, F.Cancelado), ConnectionString,
                new SqlParameter("@EstatusSAT", (object)gMaestraInfo.EstatusSAT ?? DBNull.Value), new SqlParameter("@Cancelado", gMaestraInfo.Cancelado), new SqlParameter("@Id", gMaestraInfo.ID));
        }

        /// <summary>
        /// The row of document ID with all its columns.
        /// </summary>
        public DataTable GetEntityObject(int ID)
        {
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC = @Id", GetHeaderTable()), ConnectionString, new SqlParameter("@Id", ID));
        }

        /// <summary>
        /// CFDI rejected when read (not valid) of the year and month (MES 0: the whole year), by
        /// billing date (FILTROFECHA 0) or stamp date (1), of that origin (all when empty).
        /// </summary>
        public DataTable GetComprobantesRechazados(int ANIO, int MES, int FILTROFECHA, string ORIGEN)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            string Fecha = FILTROFECHA == 1 ? F.FechaTimbrado : F.FechaFacturacion;
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT NUM_DOC, [{1}] AS UUID, [{2}] AS Origen, [{3}] AS TipoComprobante, [{4}] AS Serie, [{5}] AS Folio, [{6}] AS Fecha, " +
                "[{7}] AS RFCEmisor, [{8}] AS RFCReceptor, [{9}] AS Total, [{10}] AS Informacion FROM [{0}] WHERE NUM_DOC > 0 AND ISNULL([{11}], 0) = 0 " +
                "AND YEAR([{6}]) = @Anio AND (@Mes = 0 OR MONTH([{6}]) = @Mes) AND (@Origen = '' OR [{2}] = @Origen) ORDER BY [{6}]",
                GetHeaderTable(), F.uuid, F.Origen, F.TipoComprobante, F.Serie, F.Folio, Fecha, F.RFCEmisor, F.RFCReceptor, F.Total, F.Informacion, F.IsValid),
                ConnectionString, new SqlParameter("@Anio", ANIO), new SqlParameter("@Mes", MES), new SqlParameter("@Origen", ORIGEN ?? string.Empty));
        }

        /// <summary>
        /// Writes the payment date and amount (the payment calendar) on document ID, on Conn.
        /// </summary>
        public void UpdateCalendarioPago(CLS_gMaestraInfo gMaestraInfo, string Conn)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            string Connection = string.IsNullOrWhiteSpace(Conn) ? ConnectionString : Conn;
            string Table = new CLS_MAESTRA { ConnectionString = Connection }.GetHeaderTableName(BookName);
            SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET [{1}] = @FechaPago, [{2}] = @MontoPago, FHA_CAMBIO = GETDATE() WHERE NUM_DOC = @Id", Table, F.FechaPago, F.MontoPago),
                Connection, new SqlParameter("@FechaPago", SqlDate(gMaestraInfo.FechaPago)), new SqlParameter("@MontoPago", gMaestraInfo.MontoPago), new SqlParameter("@Id", gMaestraInfo.ID));
        }

        /// <summary>
        /// The live CFDI whose invoice relates (CfdiRelacionadoUUIDSAT) the UUID given.
        /// </summary>
        public List<CLS_gMaestraInfo> GetRelatedDocumentsFromAUUID(string UUID)
        {
            string Comprobantes = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(CLS_gComprobanteSAT_DAL.m_BookName);
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT m.* FROM [{0}] m INNER JOIN [{1}] c ON c.IdgMaestraSAT = m.NUM_DOC AND c.NUM_DOC > 0 " +
                "WHERE m.NUM_DOC > 0 AND ',' + REPLACE(UPPER(c.CfdiRelacionadoUUIDSAT), ' ', '') + ',' LIKE '%,' + UPPER(@UUID) + ',%' ORDER BY m.NUM_DOC", GetHeaderTable(), Comprobantes),
                ConnectionString, new SqlParameter("@UUID", (UUID ?? string.Empty).Trim()));
            CLS_gMaestraInfo.FieldNames F = FieldName;
            return Table.Rows.Cast<DataRow>().Select(r => GetEntityObjects(r, F)).ToList();
        }

        /// <summary>
        /// Records the cancellation request status and its acknowledgement on the CFDI of that UUID.
        /// </summary>
        public void ActualizarAcuseSolicitudCancelacion(CLS_gMaestraInfo gMaestraInfo)
        {
            CLS_gMaestraInfo.FieldNames F = FieldName;
            SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET [{1}] = @EstatusSAT, [{2}] = @Acuse, FHA_CAMBIO = GETDATE() WHERE NUM_DOC > 0 AND [{3}] = @UUID",
                GetHeaderTable(), F.EstatusSAT, F.AcuseCancelado, F.uuid), ConnectionString,
                new SqlParameter("@EstatusSAT", (object)gMaestraInfo.EstatusSAT ?? DBNull.Value), new SqlParameter("@Acuse", (object)gMaestraInfo.AcuseCancelado ?? DBNull.Value),
                new SqlParameter("@UUID", gMaestraInfo.uuid ?? string.Empty));
        }

        /// <summary>
        /// Relationship type (c_TipoRelacion) of the related CFDI of the invoice with that UUID;
        /// empty when it has none.
        /// </summary>
        public string GetRelationshipTypeRelatedDocument(string UUID)
        {
            string Comprobantes = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(CLS_gComprobanteSAT_DAL.m_BookName);
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT TOP 1 CfdiRelacionadoTipoRelacionSAT FROM [{0}] WHERE NUM_DOC > 0 AND UPPER(UUIDSAT) = UPPER(@UUID)", Comprobantes),
                ConnectionString, new SqlParameter("@UUID", (UUID ?? string.Empty).Trim()));
            return Table.Rows.Count == 0 ? string.Empty : Convert.ToString(Table.Rows[0][0]);
        }

        /// <summary>
        /// Gives an automatic key (AUT-n) to each description of the invoices' concepts without key,
        /// adds it to the products (eProduct) and writes it on those concepts, in one transaction.
        /// False when it fails.
        /// </summary>
        public bool SetCodeToProduct()
        {
            try
            {
                CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string Conceptos = Maestra.GetDetailTableName(CLS_gComprobanteSAT_DAL.m_BookName);
                string Productos = Maestra.GetHeaderTableName("eProduct");
                int IdProductos = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook("eProduct").Id;
                string Sql = string.Format("SET XACT_ABORT ON; BEGIN TRAN; " +
                    "DECLARE @Ultimo INT = (SELECT ISNULL(MAX(ABS(NUM_DOC)), 0) FROM [{1}] WITH (UPDLOCK, HOLDLOCK)); " +
                    "SELECT LTRIM(RTRIM(DescripcionSAT)) AS Descripcion, 'AUT-' + CAST(@Ultimo + ROW_NUMBER() OVER (ORDER BY LTRIM(RTRIM(DescripcionSAT))) AS NVARCHAR(20)) AS Clave, " +
                    "@Ultimo + ROW_NUMBER() OVER (ORDER BY LTRIM(RTRIM(DescripcionSAT))) AS NumDoc INTO #Claves " +
                    "FROM [{0}] WHERE NUM_DOC > 0 AND ISNULL(LTRIM(NoIdentificacionSAT), '') IN ('', 'Sin clasificar') AND ISNULL(DescripcionSAT, '') <> '' GROUP BY LTRIM(RTRIM(DescripcionSAT)); " +
                    "INSERT INTO [{1}] (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, Clave, Descripcion) SELECT @CveBloq, NumDoc, GETDATE(), @Usuario, Clave, Descripcion FROM #Claves; " +
                    "UPDATE d SET NoIdentificacionSAT = k.Clave FROM [{0}] d INNER JOIN #Claves k ON k.Descripcion = LTRIM(RTRIM(d.DescripcionSAT)) " +
                    "WHERE d.NUM_DOC > 0 AND ISNULL(LTRIM(d.NoIdentificacionSAT), '') IN ('', 'Sin clasificar'); " +
                    "DROP TABLE #Claves; COMMIT;", Conceptos, Productos);
                SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, new SqlParameter("@CveBloq", IdProductos),
                    new SqlParameter("@Usuario", PROCNASA.GLOBAL.gUsuario == null ? string.Empty : PROCNASA.GLOBAL.gUsuario.Iniciales));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The payments of the invoice with that UUID: each payment CFDI with its date, amount and what
        /// it paid of the invoice, from AuditaNET's books (satellite 1) or Guardata's (0), read under
        /// the columns given.
        /// </summary>
        public DataTable GetFacturasPagosGeneric(int satellite, string UUID, CLS_Pago.FieldNames FieldsPagosPago, CLS_DoctoRelacionado.FieldNames FieldsDocRel, CLS_gMaestraInfo.FieldNames FieldsMaestra)
        {
            CLS_ComplementosPagosDAL PagosDAL = satellite == 1 ? new CLS_ComplementosPagosSATDAL() : new CLS_ComplementosPagosDAL();
            string BookMaestra = satellite == 1 ? BookName : CLS_gMaestraDAL.m_BookName;
            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            string[] Tables = { Maestra.GetHeaderTableName(BookMaestra), Maestra.GetHeaderTableName(PagosDAL.BookName2), Maestra.GetHeaderTableName(PagosDAL.BookName3) };
            if (Tables.Any(string.IsNullOrWhiteSpace))
                throw new Exception(string.Format("No existen los libros {0}, {1} y {2}.", BookMaestra, PagosDAL.BookName2, PagosDAL.BookName3));
            CLS_gMaestraInfo.FieldNames M = FieldsMaestra;
            CLS_Pago.FieldNames P = FieldsPagosPago;
            CLS_DoctoRelacionado.FieldNames D = FieldsDocRel;
            string Sql = string.Format("SELECT m.[{3}] AS UUIDPago, m.[{4}] AS Serie, m.[{5}] AS Folio, m.[{6}] AS Cancelado, p.[{7}] AS FechaPago, p.[{8}] AS FormaDePago, p.[{9}] AS Moneda, " +
                "p.[{10}] AS Monto, d.[{11}] AS UUIDFactura, d.[{12}] AS NumParcialidad, d.[{13}] AS ImpSaldoAnt, d.[{14}] AS ImpPagado, d.[{15}] AS ImpSaldoInsoluto " +
                "FROM [{2}] d INNER JOIN [{1}] p ON p.NUM_DOC = d.[{16}] AND p.NUM_DOC > 0 INNER JOIN [{0}] m ON m.NUM_DOC = p.[{17}] AND m.NUM_DOC > 0 " +
                "WHERE d.NUM_DOC > 0 AND UPPER(d.[{11}]) = UPPER(@UUID) ORDER BY p.[{7}], d.[{12}]",
                Tables[0], Tables[1], Tables[2], M.uuid, M.Serie, M.Folio, M.Cancelado, P.FechaPago, P.FormaDePagoP, P.MonedaP, P.Monto,
                D.IdDocumento, D.NumParcialidad, D.ImpSaldoAnt, D.ImpPagado, D.ImpSaldoInsoluto, D.OperacionId, P.OperacionId);
            return SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, new SqlParameter("@UUID", (UUID ?? string.Empty).Trim()));
        }

        /// <summary>
        /// Creates, where missing, the stored procedures that hand the CFDI and the payments of a
        /// period to other systems.
        /// </summary>
        public void VerifyStoredProcedureComprobantesSAT()
        {
            if (!SqlHelper.StoreProcedureExists(ProcedureComprobantesSAT, ConnectionString))
                SqlHelper.ExecuteNonQuery(Resources.usp_AuditaNet_ObtenerComprobantesSAT, ConnectionString);
            if (!SqlHelper.StoreProcedureExists(ProcedureComplementosPagoSAT, ConnectionString))
                SqlHelper.ExecuteNonQuery(Resources.usp_AuditaNet_ObtenerComplementosPagoSAT, ConnectionString);
        }

        /// <summary>
        /// The CFDI of the period (by stamp date when TipoFecha is Fecha de Timbrado, else billing
        /// date) with their concepts, of that origin and among the UUIDs and RFCs given (comma lists;
        /// empty: all).
        /// </summary>
        public DataSet ObtenerComprobantesSAT(DateTime fechaInicio, DateTime fechafin, string Origen, string TipoFecha, string UUIDs, string RFCs)
        {
            return ExecuteProcedure(ProcedureComprobantesSAT, fechaInicio, fechafin, Origen, TipoFecha, UUIDs, RFCs);
        }

        /// <summary>
        /// The payment CFDI of the period with their payments and paid documents, filtered as
        /// ObtenerComprobantesSAT.
        /// </summary>
        public DataSet ObtenerComplementosPagoSAT(DateTime fechaInicio, DateTime fechafin, string Origen, string TipoFecha, string UUIDs, string RFCs)
        {
            return ExecuteProcedure(ProcedureComplementosPagoSAT, fechaInicio, fechafin, Origen, TipoFecha, UUIDs, RFCs);
        }

        private DataSet ExecuteProcedure(string Procedure, DateTime fechaInicio, DateTime fechafin, string Origen, string TipoFecha, string UUIDs, string RFCs)
        {
            using (SqlConnection Connection = new SqlConnection(ConnectionString))
            using (SqlCommand Command = new SqlCommand(Procedure, Connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = 900 })
            {
                Command.Parameters.AddWithValue("@FechaInicio", fechaInicio.Date);
                Command.Parameters.AddWithValue("@FechaFin", fechafin.Date);
                Command.Parameters.AddWithValue("@Origen", Origen ?? string.Empty);
                Command.Parameters.AddWithValue("@PorFechaTimbrado", TipoFecha == "Fecha de Timbrado");
                Command.Parameters.AddWithValue("@UUIDs", UUIDs ?? string.Empty);
                Command.Parameters.AddWithValue("@RFCs", RFCs ?? string.Empty);
                DataSet Result = new DataSet();
                new SqlDataAdapter(Command).Fill(Result);
                return Result;
            }
        }

        /// <summary>
        /// Creates, in the caller's transaction, the session table #UUIDS_TMP (UUID) of the CFDI to
        /// remove.
        /// </summary>
        public void CreateTableUUIDS_TMP(ref SqlTransaction transacConnection)
        {
            new SqlCommand("IF OBJECT_ID('tempdb..#UUIDS_TMP') IS NULL CREATE TABLE #UUIDS_TMP (UUID NVARCHAR(50) NOT NULL PRIMARY KEY)",
                transacConnection.Connection, transacConnection).ExecuteNonQuery();
        }

        public void DROPTableUUIDS_TMP(ref SqlTransaction transacConnection)
        {
            new SqlCommand("IF OBJECT_ID('tempdb..#UUIDS_TMP') IS NOT NULL DROP TABLE #UUIDS_TMP", transacConnection.Connection, transacConnection).ExecuteNonQuery();
        }

        /// <summary>
        /// Removes, in the caller's transaction, the CFDI of gMaestraSAT whose UUID is in #UUIDS_TMP,
        /// with their invoice and concepts, taxes, payments (their documents and taxes) and payroll
        /// receipts.
        /// </summary>
        public void ExecDeleteUUIDs(ref SqlTransaction transacConnection)
        {
            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            CLS_ComplementosPagosSATDAL PagosDAL = new CLS_ComplementosPagosSATDAL();
            Func<string, string> H = Book => Maestra.GetHeaderTableName(Book);
            string Master = GetHeaderTable();
            string Selected = string.Format("SELECT m.NUM_DOC FROM [{0}] m INNER JOIN #UUIDS_TMP u ON UPPER(u.UUID) = UPPER(m.[{1}]) WHERE m.NUM_DOC > 0", Master, FieldName.uuid);
            List<string> Statements = new List<string>();
            string Pagos = H(PagosDAL.BookName2), Impuestos = H(BookPagosImpuestos);
            if (Pagos != null && Impuestos != null)
            {
                string PagosSel = string.Format("SELECT NUM_DOC FROM [{0}] WHERE OperacionIdSAT IN ({1})", Pagos, Selected);
                string ImpuestosSel = string.Format("SELECT NUM_DOC FROM [{0}] WHERE OperacionIdSAT IN ({1})", Impuestos, PagosSel);
                foreach (string Book in new[] { BookPagosTraslados, BookPagosRetenciones })
                    if (H(Book) != null) Statements.Add(string.Format("DELETE FROM [{0}] WHERE OperacionIdSAT IN ({1});", H(Book), ImpuestosSel));
                Statements.Add(string.Format("DELETE FROM [{0}] WHERE OperacionIdSAT IN ({1});", Impuestos, PagosSel));
                if (H(PagosDAL.BookName3) != null) Statements.Add(string.Format("DELETE FROM [{0}] WHERE OperacionIdSAT IN ({1});", H(PagosDAL.BookName3), PagosSel));
                Statements.Add(string.Format("DELETE FROM [{0}] WHERE OperacionIdSAT IN ({1});", Pagos, Selected));
            }
            foreach (string Book in new[] { BookImpuestosTraslados, BookImpuestosRetenciones })
                if (H(Book) != null) Statements.Add(string.Format("DELETE FROM [{0}] WHERE IdComprobante IN ({1});", H(Book), Selected));
            string Comprobantes = H(CLS_gComprobanteSAT_DAL.m_BookName), Conceptos = Maestra.GetDetailTableName(CLS_gComprobanteSAT_DAL.m_BookName);
            if (Comprobantes != null)
            {
                string ComprobantesSel = string.Format("SELECT NUM_DOC FROM [{0}] WHERE IdgMaestraSAT IN ({1})", Comprobantes, Selected);
                if (H(CLS_ReciboSAT_DAL.m_BookName) != null) Statements.Add(string.Format("DELETE FROM [{0}] WHERE ComprobanteIdSAT IN ({1});", H(CLS_ReciboSAT_DAL.m_BookName), ComprobantesSel));
                if (!string.IsNullOrWhiteSpace(Conceptos)) Statements.Add(string.Format("DELETE FROM [{0}] WHERE NUM_DOC IN ({1});", Conceptos, ComprobantesSel));
                Statements.Add(string.Format("DELETE FROM [{0}] WHERE IdgMaestraSAT IN ({1});", Comprobantes, Selected));
            }
            Statements.Add(string.Format("DELETE m FROM [{0}] m INNER JOIN #UUIDS_TMP u ON UPPER(u.UUID) = UPPER(m.[{1}]) WHERE m.NUM_DOC > 0;", Master, FieldName.uuid));
            new SqlCommand(string.Join(Environment.NewLine, Statements), transacConnection.Connection, transacConnection) { CommandTimeout = 900 }.ExecuteNonQuery();
        }
    }
}
