using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess
{
    /// <summary>
    /// The searches and downloads of CFDIs in the SAT portal (processes) and the CFDIs each one
    /// found, in the project's database: table SAT_Process holds one row per process, with its
    /// settings and how far the search, the download and the two imports (0 issued, 1 received)
    /// have gone; SAT_ProcessCFDISAT one row per CFDI found, with its download link and whether
    /// it was downloaded and imported (0 pending, 1 done, 2 failed); SAT_Complements the
    /// complements the portal offers to search by.
    /// </summary>
    public static class CLS_SATProcess_DAL
    {
        public const string ProcessTable = "SAT_Process";
        public const string CFDITable = "SAT_ProcessCFDISAT";
        public const string ComplementsTable = "SAT_Complements";

        /// <summary>
        /// The states of the download and the import of a CFDI (columns Downloaded and Imported).
        /// </summary>
        public const int Pending = 0;
        public const int Done = 1;
        public const int Failed = 2;

        private static string ConnectionString
        {
            get { return CONFIG.SystemConnectionString; }
        }

        /// <summary>
        /// Records a new process with its settings; returns its Id (0 when it could not be saved).
        /// </summary>
        public static int InsertProcess(CLS_SATProcess_Info Info)
        {
            try
            {
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters("INSERT INTO [" + ProcessTable + "] (FhaIni, FhaFin, SaveInvoice, SaveReceived, Complement, CFDIStatus, CancellationStatus, Overwrite, KeepFiles, FhaIniP, FhaFinP, ProcessUser, Comments, " +
                    "ImportClients, ImportSuppliers, ImportEmployes, ImportProducts, ImportSuplierProduct, ImportEmployesProduct, RetryImport, RetryImportReceived) " +
                    "VALUES (@FhaIni, @FhaFin, @SaveInvoice, @SaveReceived, @Complement, @CFDIStatus, @CancellationStatus, @Overwrite, @KeepFiles, @FhaIniP, @FhaFinP, @ProcessUser, @Comments, " +
                    "@ImportClients, @ImportSuppliers, @ImportEmployes, @ImportProducts, @ImportSuplierProduct, @ImportEmployesProduct, @RetryImport, @RetryImportReceived); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id",
                    ConnectionString,
                    new SqlParameter("@FhaIni", Info.InitialDate), new SqlParameter("@FhaFin", Info.FinalDate),
                    new SqlParameter("@SaveInvoice", Info.SaveInvoice), new SqlParameter("@SaveReceived", Info.SaveReceived),
                    Text("@Complement", Info.Complement), Text("@CFDIStatus", Info.CFDIStatus), Text("@CancellationStatus", Info.CancellationStatus),
                    new SqlParameter("@Overwrite", Info.Overwrite), new SqlParameter("@KeepFiles", Info.KeepFiles),
                    new SqlParameter("@FhaIniP", Info.StartOn), new SqlParameter("@FhaFinP", Info.EndOn),
                    Text("@ProcessUser", Info.ProcessUser), Text("@Comments", Info.Comments),
                    new SqlParameter("@ImportClients", Info.ImportClients), new SqlParameter("@ImportSuppliers", Info.ImportSuppliers),
                    new SqlParameter("@ImportEmployes", Info.ImportEmployes), new SqlParameter("@ImportProducts", Info.ImportProducts),
                    new SqlParameter("@ImportSuplierProduct", Info.ImportSuplierProduct), new SqlParameter("@ImportEmployesProduct", Info.ImportEmployesProduct),
                    new SqlParameter("@RetryImport", Info.RetryImport), new SqlParameter("@RetryImportReceived", Info.RetryImportReceived));
                return dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value ? Convert.ToInt32(dt.Rows[0][0]) : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The settings of process Id, as InsertProcess saved them; null when it no longer exists.
        /// </summary>
        public static CLS_SATProcess_Info GetEntiyObject(int Id)
        {
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT * FROM [" + ProcessTable + "] WHERE Id = @Id", ConnectionString, new SqlParameter("@Id", Id));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow Row = dt.Rows[0];
            return new CLS_SATProcess_Info
            {
                Id = Convert.ToInt32(Row["Id"]),
                InitialDate = GetDate(Row, "FhaIni"),
                FinalDate = GetDate(Row, "FhaFin"),
                SaveInvoice = GetBool(Row, "SaveInvoice"),
                SaveReceived = GetBool(Row, "SaveReceived"),
                Complement = GetText(Row, "Complement"),
                CFDIStatus = GetText(Row, "CFDIStatus"),
                CancellationStatus = GetText(Row, "CancellationStatus"),
                Overwrite = GetBool(Row, "Overwrite"),
                KeepFiles = GetBool(Row, "KeepFiles"),
                StartOn = GetDate(Row, "FhaIniP"),
                EndOn = GetDate(Row, "FhaFinP"),
                ProcessUser = GetText(Row, "ProcessUser"),
                Comments = GetText(Row, "Comments"),
                ImportClients = GetBool(Row, "ImportClients"),
                ImportSuppliers = GetBool(Row, "ImportSuppliers"),
                ImportEmployes = GetBool(Row, "ImportEmployes"),
                ImportProducts = GetBool(Row, "ImportProducts"),
                ImportSuplierProduct = GetBool(Row, "ImportSuplierProduct"),
                ImportEmployesProduct = GetBool(Row, "ImportEmployesProduct"),
                RetryImport = Row["RetryImport"] == DBNull.Value ? 0 : Convert.ToInt32(Row["RetryImport"]),
                RetryImportReceived = Row["RetryImportReceived"] == DBNull.Value ? 0 : Convert.ToInt32(Row["RetryImportReceived"])
            };
        }

        /// <summary>
        /// Saves the portal session cookie of the process, which the download uses.
        /// </summary>
        public static void SetCookieToProcces(int Id, string Cookie)
        {
            Execute("UPDATE [" + ProcessTable + "] SET Cookie = @Cookie WHERE Id = @Id", new SqlParameter("@Id", Id), Text("@Cookie", Cookie));
        }

        public static string GetCookie(int Id)
        {
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT Cookie FROM [" + ProcessTable + "] WHERE Id = @Id", ConnectionString, new SqlParameter("@Id", Id));
            return dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value ? dt.Rows[0][0].ToString() : string.Empty;
        }

        /// <summary>
        /// Marks the search of the process as over, with how it ended (empty when it finished).
        /// </summary>
        public static void SetFinishSearchToProcces(int Id, string Comments)
        {
            Execute("UPDATE [" + ProcessTable + "] SET SearchFinished = 1, Comments = @Comments WHERE Id = @Id", new SqlParameter("@Id", Id), Text("@Comments", Comments));
        }

        public static void SetEndTimeToProcces(int Id, DateTime EndOn)
        {
            Execute("UPDATE [" + ProcessTable + "] SET FhaFinP = @FhaFinP WHERE Id = @Id", new SqlParameter("@Id", Id), new SqlParameter("@FhaFinP", EndOn));
        }

        /// <summary>
        /// Adds the message to the comments of the process.
        /// </summary>
        public static void AddMssgToProcess(int Id, string Message)
        {
            Execute("UPDATE [" + ProcessTable + "] SET Comments = LTRIM(ISNULL(Comments, '') + ' ' + @Message) WHERE Id = @Id", new SqlParameter("@Id", Id), Text("@Message", Message));
        }

        public static void SetDownloadFinished(int Id)
        {
            Execute("UPDATE [" + ProcessTable + "] SET DownloadFinished = 1 WHERE Id = @Id", new SqlParameter("@Id", Id));
        }

        /// <summary>
        /// Sets the import of the CFDI type (0 issued, 1 received) of the process as finished or
        /// not; when not, its failed CFDIs go back to pending so that the import takes them again.
        /// </summary>
        public static void SetStatusImport(int CFDIType, int Id, bool Finished)
        {
            string Column = CFDIType == 0 ? "ImportFinished" : "ImportFinished2";
            Execute("UPDATE [" + ProcessTable + "] SET " + Column + " = @Finished WHERE Id = @Id", new SqlParameter("@Id", Id), new SqlParameter("@Finished", Finished));
            if (!Finished)
            {
                Execute("UPDATE [" + CFDITable + "] SET Imported = @Pending, Message = NULL WHERE SessionId = @Id AND CFDIType = @CFDIType AND Imported = @Failed",
                    new SqlParameter("@Id", Id), new SqlParameter("@CFDIType", CFDIType), new SqlParameter("@Pending", Pending), new SqlParameter("@Failed", Failed));
            }
        }

        /// <summary>
        /// Clears the retry counter of the CFDI type of the process: its import ended with nothing
        /// left to retry.
        /// </summary>
        public static void SetRetryDone(int CFDIType, int Id)
        {
            string Column = CFDIType == 0 ? "RetryImport" : "RetryImportReceived";
            Execute("UPDATE [" + ProcessTable + "] SET " + Column + " = 0 WHERE Id = @Id", new SqlParameter("@Id", Id));
        }

        public static bool IsSearchFinished(int Id)
        {
            return GetFlag(Id, "SearchFinished");
        }

        public static bool IsDownloadFinished(int Id)
        {
            return GetFlag(Id, "DownloadFinished");
        }

        public static bool IsImportFinished(int Id)
        {
            return GetFlag(Id, "ImportFinished");
        }

        public static bool IsImportReceivedFinished(int Id)
        {
            return GetFlag(Id, "ImportFinished2");
        }

        /// <summary>
        /// A process can be retried while one of its saved types still has a retry counter: its
        /// import left CFDIs that failed, and their files must be kept.
        /// </summary>
        public static bool CanRetryProcess(int Id)
        {
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT COUNT(*) FROM [" + ProcessTable + "] WHERE Id = @Id AND " +
                "((SaveInvoice = 1 AND ISNULL(RetryImport, 0) > 0) OR (SaveReceived = 1 AND ISNULL(RetryImportReceived, 0) > 0))",
                ConnectionString, new SqlParameter("@Id", Id));
            return Convert.ToInt32(dt.Rows[0][0]) > 0;
        }

        /// <summary>
        /// Saves the CFDIs found (rows of CLS_SATProcess.SATProcessCFDI) in SAT_ProcessCFDISAT.
        /// </summary>
        public static void InsertCFDI(DataTable CFDIs)
        {
            SqlConnection Connection = new SqlConnection(ConnectionString);
            try
            {
                Connection.Open();
                string Message = InsertTable(CFDIs, CFDITable, ref Connection);
                if (!string.IsNullOrEmpty(Message))
                {
                    throw new Exception("InsertCFDI: " + Message);
                }
            }
            finally
            {
                Connection.Dispose();
            }
        }

        /// <summary>
        /// Copies the rows of the table into the database table of that name on the open
        /// connection, column by column by name; returns the error, empty when all went in.
        /// </summary>
        public static string InsertTable(DataTable Table, string TableName, ref SqlConnection Connection)
        {
            try
            {
                if (Table == null || Table.Rows.Count == 0)
                {
                    return string.Empty;
                }
                using (SqlBulkCopy BulkCopy = new SqlBulkCopy(Connection))
                {
                    BulkCopy.DestinationTableName = "[" + TableName + "]";
                    BulkCopy.BulkCopyTimeout = 1800;
                    foreach (DataColumn Column in Table.Columns)
                    {
                        BulkCopy.ColumnMappings.Add(Column.ColumnName, Column.ColumnName);
                    }
                    BulkCopy.WriteToServer(Table);
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The CFDIs of the process still to download: those with a link to the portal.
        /// </summary>
        public static DataTable GetCFDIsToDownload(int Id)
        {
            return SqlHelper.ExecuteDatatableWithParameters("SELECT Id, UUID, URL, CFDIType FROM [" + CFDITable + "] WHERE SessionId = @Id AND Downloaded = @Pending AND URL LIKE 'http%' ORDER BY Id",
                ConnectionString, new SqlParameter("@Id", Id), new SqlParameter("@Pending", Pending));
        }

        /// <summary>
        /// The downloaded CFDIs of the type still to import.
        /// </summary>
        public static DataTable GetCFDIsToImport(int Id, int CFDIType)
        {
            return SqlHelper.ExecuteDatatableWithParameters("SELECT * FROM [" + CFDITable + "] WHERE SessionId = @Id AND CFDIType = @CFDIType AND Downloaded = @Done AND Imported = @Pending ORDER BY Id",
                ConnectionString, new SqlParameter("@Id", Id), new SqlParameter("@CFDIType", CFDIType), new SqlParameter("@Done", Done), new SqlParameter("@Pending", Pending));
        }

        /// <summary>
        /// How many CFDIs of the type are still to download (those the import waits for).
        /// </summary>
        public static int CountCFDIsNotDownloaded(int Id, int CFDIType)
        {
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT COUNT(*) FROM [" + CFDITable + "] WHERE SessionId = @Id AND CFDIType = @CFDIType AND Downloaded = @Pending AND URL LIKE 'http%'",
                ConnectionString, new SqlParameter("@Id", Id), new SqlParameter("@CFDIType", CFDIType), new SqlParameter("@Pending", Pending));
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        public static int CountCFDIsImportFailed(int Id, int CFDIType)
        {
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT COUNT(*) FROM [" + CFDITable + "] WHERE SessionId = @Id AND CFDIType = @CFDIType AND Imported = @Failed",
                ConnectionString, new SqlParameter("@Id", Id), new SqlParameter("@CFDIType", CFDIType), new SqlParameter("@Failed", Failed));
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        public static void SetDownloaded(int IdCFDI, int Status, string Message)
        {
            Execute("UPDATE [" + CFDITable + "] SET Downloaded = @Status, Message = @Message WHERE Id = @Id", new SqlParameter("@Id", IdCFDI), new SqlParameter("@Status", Status), Text("@Message", Message));
        }

        public static void SetImported(int IdCFDI, int Status, string Message)
        {
            Execute("UPDATE [" + CFDITable + "] SET Imported = @Status, Message = @Message WHERE Id = @Id", new SqlParameter("@Id", IdCFDI), new SqlParameter("@Status", Status), Text("@Message", Message));
        }

        /// <summary>
        /// Marks the CFDIs cancelled in the SAT (UUID and cancellation date) as cancelled in
        /// gMaestraSAT; returns how many were not marked yet.
        /// </summary>
        public static int SetCancelledByUUIDs(DataTable Cancelled)
        {
            int Amount = 0;
            foreach (DataRow Row in Cancelled.Rows)
            {
                DataTable dt = SqlHelper.ExecuteDatatableWithParameters("UPDATE gMaestraSAT SET CanceladoSAT = 1, EstatusSAT = 'Cancelado', FechaCancelacionSAT = @Fecha, FechaCambioEstatusSAT = GETDATE(), FHA_CAMBIO = GETDATE() " +
                    "WHERE NUM_DOC > 0 AND UPPER(UUIDSAT) = UPPER(@UUID) AND ISNULL(CanceladoSAT, 0) = 0; SELECT @@ROWCOUNT",
                    ConnectionString, Text("@UUID", Row["UUID"].ToString()), new SqlParameter("@Fecha", Row["DateCancellation"] == DBNull.Value ? (object)DBNull.Value : Row["DateCancellation"]));
                Amount += Convert.ToInt32(dt.Rows[0][0]);
            }
            return Amount;
        }

        /// <summary>
        /// Writes the SAT status (second item) of each UUID (first item) on gMaestraSAT, with the
        /// message as its observation; a CANCELADO status marks it cancelled.
        /// </summary>
        public static void SetStatusByUUIDs(List<string[]> UUIDList, string Message)
        {
            foreach (string[] Item in UUIDList)
            {
                Execute("UPDATE gMaestraSAT SET EstatusSAT = @Estatus, CanceladoSAT = CASE WHEN UPPER(@Estatus) = 'CANCELADO' THEN 1 ELSE CanceladoSAT END, " +
                    "ObservacionesSAT1 = @Message, FechaCambioEstatusSAT = GETDATE(), FHA_CAMBIO = GETDATE() WHERE NUM_DOC > 0 AND UPPER(UUIDSAT) = UPPER(@UUID)",
                    Text("@UUID", Item[0]), Text("@Estatus", Item.Length > 1 ? Item[1] : string.Empty), Text("@Message", Message));
            }
        }

        /// <summary>
        /// The complements the portal offered the last time its query page was read (Value,
        /// Text); none when it has not been read yet.
        /// </summary>
        public static DataTable GetComplements()
        {
            return SqlHelper.ExecuteDatatable("IF OBJECT_ID('" + ComplementsTable + "', 'U') IS NOT NULL SELECT Value, Text FROM [" + ComplementsTable + "] ORDER BY Text " +
                "ELSE SELECT CAST(NULL AS VARCHAR(30)) AS Value, CAST(NULL AS VARCHAR(300)) AS Text WHERE 1 = 0", ConnectionString);
        }

        /// <summary>
        /// Keeps the complements the portal offers (Value, Text) in place of the ones kept before.
        /// </summary>
        public static void SaveComplements(DataTable Complements)
        {
            Execute("IF OBJECT_ID('" + ComplementsTable + "', 'U') IS NULL CREATE TABLE [" + ComplementsTable + "] (Value VARCHAR(30) NOT NULL PRIMARY KEY, Text VARCHAR(300) NULL); " +
                "DELETE FROM [" + ComplementsTable + "]");
            foreach (DataRow Row in Complements.Rows)
            {
                Execute("INSERT INTO [" + ComplementsTable + "] (Value, Text) VALUES (@Value, @Text)", Text("@Value", Row["Value"].ToString()), Text("@Text", Row["Text"].ToString()));
            }
        }

        private static bool GetFlag(int Id, string Column)
        {
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT ISNULL(" + Column + ", 0) FROM [" + ProcessTable + "] WHERE Id = @Id", ConnectionString, new SqlParameter("@Id", Id));
            return dt.Rows.Count > 0 && Convert.ToBoolean(dt.Rows[0][0]);
        }

        private static void Execute(string Sql, params SqlParameter[] Parameters)
        {
            SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, Parameters);
        }

        private static SqlParameter Text(string Name, string Value)
        {
            return new SqlParameter(Name, SqlDbType.VarChar) { Value = (object)Value ?? DBNull.Value };
        }

        private static string GetText(DataRow Row, string Column)
        {
            return Row[Column] == DBNull.Value ? string.Empty : Row[Column].ToString();
        }

        private static bool GetBool(DataRow Row, string Column)
        {
            return Row[Column] != DBNull.Value && Convert.ToBoolean(Row[Column]);
        }

        private static DateTime GetDate(DataRow Row, string Column)
        {
            return Row[Column] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(Row[Column]);
        }
    }
}
