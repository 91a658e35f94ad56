using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.Properties;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace SATProcessCore.DataLayer.Historico
{
    /// <summary>
    /// Book MetadatosHistoricos (base del proyecto): los metadatos que el SAT entregó para los
    /// meses de un repaso histórico, aparte de gMetadatosSAT hasta que el mes queda resuelto.
    /// </summary>
    public class CLS_MetadatosHistoricos_DAL
    {
        public const string BookName = "MetadatosHistoricos";
        private const string MetadataBookName = "gMetadatosSAT";
        private const string StoredProcedureName = "SP_BulkInsertHistoricMetadata";
        private const int CommandTimeOut = 900;

        public string ConnectionString { get; set; }

        public CLS_MetadatosHistoricos_DAL(string connectionString = "")
        {
            // An empty or whitespace argument falls back to the system connection string from the
            // global config.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// The table is looked up again on every read. It throws rather than let a query run
        /// against an empty table name.
        /// </summary>
        private string HeaderTableName
        {
            get
            {
                string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
                if (string.IsNullOrWhiteSpace(table))
                    throw new Exception("No se encontro el book de encabezado " + BookName);
                return table;
            }
        }

        /// <summary>
        /// The '#' prefix makes this a session temp table, one per project. For example, project 7
        /// gives #TEMP_MetadatosHistoricos_7. The procedure text is built with the same name, so
        /// the two must agree.
        /// </summary>
        private static string TempTableName(int ProjectID)
        {
            return $"#TEMP_{BookName}_{ProjectID}";
        }

        /// <summary>
        /// Crea (o reescribe) SP_BulkInsertHistoricMetadata: el mismo paso que SP_BulkInsertMetadata
        /// hace con gMetadatosSAT, sobre este book y la tabla temporal del proyecto.
        /// </summary>
        public void CreateSPToBulkHistoricMetadata(int ProjectID)
        {
            // These are plain text replacements, so every occurrence in the script changes. The
            // new procedure name does not contain the old one, so it is not replaced a second
            // time.
            string spQuery = Resources.SP_BulkInsertMetadata
                .Replace("SP_BulkInsertMetadata", StoredProcedureName)
                .Replace("@HEADERTABLE", HeaderTableName)
                .Replace("@TEMPTABLENAME", TempTableName(ProjectID));

            // An existing procedure is always redefined, so it picks up the current header table.
            // The match is case-sensitive and needs "CREATE PROCEDURE" exactly as written in the
            // script.
            if (SqlHelper.StoreProcedureExists(StoredProcedureName, ConnectionString))
                spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");

            SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
        }

        /// <summary>
        /// Copia los metadatos (columnas de CLS_EnvioSolicitudUsuario.CargarEstructuraTabla) a la
        /// tabla temporal de la sesión y corre SP_BulkInsertHistoricMetadata en la misma conexión.
        /// Las fechas vacías van como NULL.
        /// </summary>
        public void ImportHistoricMetadata(DataTable data, int ProjectID)
        {
            // DATETIME cannot hold values earlier than SqlDateTime.MinValue, and such a value
            // would make the bulk copy fail. Those dates are set to NULL in the caller's DataTable
            // itself.
            foreach (DataRow row in data.Rows)
            {
                foreach (string column in new[] { "FechaEmision", "FechaCertificacionSat", "FechaCancelacion" })
                {
                    if (data.Columns.Contains(column) && row[column] is DateTime date && date < System.Data.SqlTypes.SqlDateTime.MinValue.Value)
                        row[column] = DBNull.Value;
                }
            }

            string tableName = TempTableName(ProjectID);
            // The temp table lives only as long as this connection. Creating it, the bulk copy and
            // the procedure call must all share the connection, because another connection would
            // not see the table.
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                // These column types must match what the procedure reads from the temp table.
                SqlHelper.ExecuteDatatable("CREATE TABLE [dbo].[" + tableName + "](UUID NVARCHAR(50), RFCEmisor NVARCHAR(50), NombreEmisor NVARCHAR(300), RfcReceptor NVARCHAR(50), " +
                    "NombreReceptor NVARCHAR(300), RfcPac NVARCHAR(50), FechaCertificacionSat DATETIME, FechaEmision DATETIME, Monto FLOAT, EfectoComprobante NVARCHAR(50), " +
                    "Estatus NVARCHAR(50), FechaCancelacion DATETIME)", connection);
                using (SqlBulkCopy bulkInsert = new SqlBulkCopy(connection) { DestinationTableName = tableName, BulkCopyTimeout = 1000 })
                {
                    // Columns are mapped by name, so every listed column must exist in the data or
                    // WriteToServer throws. Extra columns in the data are not copied.
                    foreach (string column in new[] { "UUID", "RFCEmisor", "NombreEmisor", "RfcReceptor", "NombreReceptor", "RfcPac", "FechaCertificacionSat", "FechaEmision", "Monto", "EfectoComprobante", "Estatus", "FechaCancelacion" })
                        bulkInsert.ColumnMappings.Add(column, column);
                    bulkInsert.WriteToServer(data);
                }
                // The procedure runs on the same connection so it can read the session temp table.
                using (SqlCommand command = new SqlCommand(StoredProcedureName, connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = CommandTimeOut })
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Conteo por día de los metadatos históricos emitidos por la empresa.
        /// </summary>
        public DataTable GetTableEmitidos(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC)
        {
            return GetDailyCount(FechaInicial, FechaFinal, CompanyRFC, "LTRIM(RTRIM(RFCEmisor)) = @Rfc");
        }

        /// <summary>
        /// Conteo por día de los metadatos históricos recibidos de otros emisores.
        /// </summary>
        public DataTable GetTableRecibidos(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC)
        {
            // A self-issued document, where the company is both issuer and receiver, is left out
            // here so that it counts only as emitido.
            return GetDailyCount(FechaInicial, FechaFinal, CompanyRFC, "LTRIM(RTRIM(RfcReceptor)) = @Rfc AND LTRIM(RTRIM(RFCEmisor)) <> @Rfc");
        }

        private DataTable GetDailyCount(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC, string RfcFilter)
        {
            try
            {
                var sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT CONVERT(date, FechaEmision) AS Fecha, COUNT(NUM_DOC) AS Cantidad");
                sqlQuery.AppendLine("FROM " + HeaderTableName);
                sqlQuery.AppendLine("WHERE NUM_DOC > 0 AND " + RfcFilter);
                // Dates are compared as whole days with both ends inclusive. An end of 10:00 on a
                // day still counts all of that day.
                sqlQuery.AppendLine("AND CONVERT(date, FechaEmision) BETWEEN CONVERT(date, @Start) AND CONVERT(date, @End)");
                // Only UUIDs of exactly 36 characters are counted.
                sqlQuery.AppendLine("AND LEN(UUID) = 36");
                sqlQuery.AppendLine("GROUP BY CONVERT(date, FechaEmision)");
                sqlQuery.AppendLine("ORDER BY Fecha");
                return SqlHelper.ExecuteDatatableWithParameters(sqlQuery.ToString(), ConnectionString,
                    new SqlParameter("@Rfc", (CompanyRFC ?? string.Empty).Trim()), new SqlParameter("@Start", FechaInicial), new SqlParameter("@End", FechaFinal));
            }
            catch (Exception ex)
            {
                throw new Exception("GetDailyCount: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Cuántos metadatos históricos del periodo tiene la empresa, emitidos o recibidos.
        /// </summary>
        public int GetCount(DateTime StartDate, DateTime EndDate, string CompanyRFC)
        {
            // Unlike GetDailyCount, this compares full datetimes without trimming. An end at
            // midnight leaves out the rest of that day. A document the company both issued and
            // received counts once. COUNT always returns one row.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                $"SELECT COUNT(NUM_DOC) FROM {HeaderTableName} WHERE NUM_DOC > 0 AND FechaEmision BETWEEN @Start AND @End AND (RFCEmisor = @Rfc OR RfcReceptor = @Rfc)",
                ConnectionString, new SqlParameter("@Rfc", CompanyRFC ?? string.Empty), new SqlParameter("@Start", StartDate), new SqlParameter("@End", EndDate));
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>
        /// Los metadatos históricos del periodo (emitidos o recibidos por la empresa) cuyo UUID no
        /// está en gMaestraSAT, con el origen que tendrían en gMaestraSAT (Clientes o Proveedores).
        /// </summary>
        public DataTable GetMissingInvoices(DateTime StartDate, DateTime EndDate, string CompanyRFC)
        {
            try
            {
                string masterTable = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName("gMaestraSAT");
                var sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT M.UUID, M.RFCEmisor, M.RfcReceptor, M.FechaEmision, M.FechaCertificacionSat, M.FechaCancelacion, M.Monto, M.Estatus,");
                // A self-issued document is labelled Clientes.
                sqlQuery.AppendLine("CASE WHEN M.RFCEmisor = @Rfc THEN 'Clientes' ELSE 'Proveedores' END AS Origen");
                sqlQuery.AppendLine("FROM " + HeaderTableName + " M");
                sqlQuery.AppendLine("WHERE M.NUM_DOC > 0 AND M.FechaEmision BETWEEN @Start AND @End AND (M.RFCEmisor = @Rfc OR M.RfcReceptor = @Rfc)");
                // A master invoice with the same UUID excludes the document, whatever its RFCs
                // are.
                sqlQuery.AppendLine("AND NOT EXISTS (SELECT 1 FROM " + masterTable + " G WHERE G.NUM_DOC > 0 AND G.UUIDSAT = M.UUID)");
                sqlQuery.AppendLine("ORDER BY M.FechaEmision");
                return SqlHelper.ExecuteDatatableWithParameters(sqlQuery.ToString(), ConnectionString,
                    new SqlParameter("@Rfc", CompanyRFC ?? string.Empty), new SqlParameter("@Start", StartDate), new SqlParameter("@End", EndDate));
            }
            catch (Exception ex)
            {
                throw new Exception("GetMissingInvoices: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Pasa a gMetadatosSAT los metadatos históricos del periodo: actualiza estatus y fecha de
        /// cancelación de los UUID que ya están y agrega los que faltan (como SP_BulkInsertMetadata).
        /// </summary>
        public int CopyToMetadata(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                CLS_BookInfo metadataBook = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(MetadataBookName);
                if (metadataBook == null || string.IsNullOrWhiteSpace(metadataBook.HeaderTableName))
                    throw new Exception("No se encontro el book de encabezado " + MetadataBookName);

                string metadataTable = metadataBook.HeaderTableName;
                string columns = "UUID, RFCEmisor, NombreEmisor, RfcReceptor, NombreReceptor, RfcPac, FechaCertificacionSat, FechaEmision, Monto, EfectoComprobante, Estatus, FechaCancelacion";
                var sqlQuery = new StringBuilder();
                // XACT_ABORT rolls back the whole batch on any error, so the update and the insert
                // apply together or not at all.
                sqlQuery.AppendLine("SET XACT_ABORT ON; BEGIN TRAN;");
                sqlQuery.AppendLine("UPDATE H SET H.Estatus = T.Estatus, H.FechaCancelacion = T.FechaCancelacion, H.FHA_CAMBIO = GETDATE()");
                sqlQuery.AppendLine($"FROM {metadataTable} H INNER JOIN {HeaderTableName} T ON T.UUID = H.UUID");
                sqlQuery.AppendLine("WHERE H.NUM_DOC > 0 AND T.NUM_DOC > 0 AND T.FechaEmision BETWEEN @Start AND @End");
                // ISNULL makes NULL equal to NULL. Only rows whose status or cancellation date
                // actually changed get updated and have FHA_CAMBIO touched.
                sqlQuery.AppendLine("AND (ISNULL(H.Estatus, N'') <> ISNULL(T.Estatus, N'') OR ISNULL(H.FechaCancelacion, 0) <> ISNULL(T.FechaCancelacion, 0));");
                sqlQuery.AppendLine("DECLARE @NumDoc INT;");
                // UPDLOCK and HOLDLOCK keep the table range locked until COMMIT, so a concurrent
                // copy cannot read the same maximum. ABS also counts rows with a negative NUM_DOC.
                // For example, a maximum of 120 and three new rows give 121, 122 and 123.
                sqlQuery.AppendLine($"SELECT @NumDoc = ISNULL(MAX(ABS(NUM_DOC)), 0) FROM {metadataTable} WITH (UPDLOCK, HOLDLOCK);");
                sqlQuery.AppendLine($"INSERT INTO {metadataTable} (CVE_BLOQ, NUM_DOC, FHA_ALTA, {columns})");
                sqlQuery.AppendLine($"SELECT @CveBloq, @NumDoc + ROW_NUMBER() OVER (ORDER BY T.FechaEmision, T.UUID), GETDATE(), {columns}");
                // Copy = 1 keeps one row per UUID, the one with the highest NUM_DOC, so duplicates
                // in this book are inserted once.
                sqlQuery.AppendLine($"FROM (SELECT *, ROW_NUMBER() OVER (PARTITION BY UUID ORDER BY NUM_DOC DESC) AS Copy FROM {HeaderTableName} WHERE NUM_DOC > 0 AND FechaEmision BETWEEN @Start AND @End) T");
                // UUIDs already live in gMetadatosSAT were handled by the UPDATE and are skipped.
                sqlQuery.AppendLine($"WHERE T.Copy = 1 AND NOT EXISTS (SELECT 1 FROM {metadataTable} H WHERE H.UUID = T.UUID AND H.NUM_DOC > 0);");
                // @@ROWCOUNT must come directly after the INSERT. It returns the inserted rows
                // only, not the updated ones.
                sqlQuery.AppendLine("SELECT @@ROWCOUNT; COMMIT;");
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters(sqlQuery.ToString(), ConnectionString,
                    new SqlParameter("@CveBloq", metadataBook.Id), new SqlParameter("@Start", StartDate), new SqlParameter("@End", EndDate));
                return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0][0]) : 0;
            }
            catch (Exception ex)
            {
                throw new Exception("CopyToMetadata: " + ex.Message, ex);
            }
        }
    }
}
