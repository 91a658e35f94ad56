using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess
{
    /// <summary>
    /// The results of the processes of the SAT portal (table SAT_ResultProcess), one row per
    /// process (SessionId); its Id is the folio shown in the download log.
    /// </summary>
    public class CLS_ResultSATProcess_DAL
    {
        /// <summary>
        /// Name used inside brackets in every statement of this class.
        /// </summary>
        public const string ResultTable = "SAT_ResultProcess";

        public string ConnectionString { get; set; }

        public CLS_ResultSATProcess_DAL()
        {
            // When CONFIG is null, ConnectionString stays null and must be set before any call.
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        public CLS_ResultSATProcess_Info GetEntityObject(int Id)
        {
            // Null when no row has that Id.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT * FROM [" + ResultTable + "] WHERE Id = @Id", ConnectionString, new SqlParameter("@Id", Id));
            return dt.Rows.Count == 0 ? null : GetEntityObject(dt.Rows[0]);
        }

        public CLS_ResultSATProcess_Info GetEntityObjectBySessionId(int SessionId)
        {
            // When several rows share the SessionId, the one with the highest Id is returned.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 * FROM [" + ResultTable + "] WHERE SessionId = @SessionId ORDER BY Id DESC", ConnectionString, new SqlParameter("@SessionId", SessionId));
            return dt.Rows.Count == 0 ? null : GetEntityObject(dt.Rows[0]);
        }

        /// <summary>
        /// Adds the result (Id 0) or updates it; returns its Id.
        /// </summary>
        public int Save(CLS_ResultSATProcess_Info Info)
        {
            // An Id above 0 updates that row; 0 or a negative Id inserts a new one. The update
            // branch echoes the Id passed back through SELECT @Id, whether or not a row matched.
            string Sql = Info.Id > 0
                ? "UPDATE [" + ResultTable + "] SET SessionId = @SessionId, ProcessUser = @ProcessUser, InitialDate = @InitialDate, FinalDate = @FinalDate, SaveInvoice = @SaveInvoice, SaveReceived = @SaveReceived, " +
                  "Complement = @Complement, StartOn = @StartOn, EndOn = @EndOn, SearchFinished = @SearchFinished, DownloadFinished = @DownloadFinished, ImportFinished = @ImportFinished, ImportFinished2 = @ImportFinished2, " +
                  "AmountFind = @AmountFind, AmountDownload = @AmountDownload, AmountImport = @AmountImport, CancIssued = @CancIssued, CancReceived = @CancReceived, Overwrite = @Overwrite, KeepFiles = @KeepFiles, " +
                  "ImportClients = @ImportClients, ImportSuppliers = @ImportSuppliers, ImportEmployes = @ImportEmployes, ImportProducts = @ImportProducts, ImportSuplierProduct = @ImportSuplierProduct, " +
                  "ImportEmployesProduct = @ImportEmployesProduct, Cookie = @Cookie, Comments = @Comments, Duracion = @Duracion, AproxD = @AproxD, AproxH = @AproxH, AproxM = @AproxM, " +
                  "RetryImport = @RetryImport, RetryImportReceived = @RetryImportReceived WHERE Id = @Id; SELECT @Id"
                : "INSERT INTO [" + ResultTable + "] (SessionId, ProcessUser, InitialDate, FinalDate, SaveInvoice, SaveReceived, Complement, StartOn, EndOn, SearchFinished, DownloadFinished, ImportFinished, ImportFinished2, " +
                  "AmountFind, AmountDownload, AmountImport, CancIssued, CancReceived, Overwrite, KeepFiles, ImportClients, ImportSuppliers, ImportEmployes, ImportProducts, ImportSuplierProduct, ImportEmployesProduct, " +
                  "Cookie, Comments, Duracion, AproxD, AproxH, AproxM, RetryImport, RetryImportReceived) VALUES (@SessionId, @ProcessUser, @InitialDate, @FinalDate, @SaveInvoice, @SaveReceived, @Complement, " +
                  "@StartOn, @EndOn, @SearchFinished, @DownloadFinished, @ImportFinished, @ImportFinished2, @AmountFind, @AmountDownload, @AmountImport, @CancIssued, @CancReceived, @Overwrite, @KeepFiles, " +
                  "@ImportClients, @ImportSuppliers, @ImportEmployes, @ImportProducts, @ImportSuplierProduct, @ImportEmployesProduct, @Cookie, @Comments, @Duracion, @AproxD, @AproxH, @AproxM, " +
                  "@RetryImport, @RetryImportReceived); SELECT CAST(SCOPE_IDENTITY() AS INT)";
            // @Id is sent on both branches; the insert does not use it.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString,
                new SqlParameter("@Id", Info.Id), new SqlParameter("@SessionId", Info.SessionId), Text("@ProcessUser", Info.ProcessUser),
                Date("@InitialDate", Info.InitialDate), Date("@FinalDate", Info.FinalDate), new SqlParameter("@SaveInvoice", Info.SaveInvoice), new SqlParameter("@SaveReceived", Info.SaveReceived),
                Text("@Complement", Info.Complement), Date("@StartOn", Info.StartOn), Date("@EndOn", Info.EndOn), new SqlParameter("@SearchFinished", Info.SearchFinished),
                new SqlParameter("@DownloadFinished", Info.DownloadFinished), new SqlParameter("@ImportFinished", Info.ImportFinished), new SqlParameter("@ImportFinished2", Info.ImportFinished2),
                new SqlParameter("@AmountFind", Info.AmountFind), new SqlParameter("@AmountDownload", Info.AmountDownload), new SqlParameter("@AmountImport", Info.AmountImport),
                new SqlParameter("@CancIssued", Info.CancIssued), new SqlParameter("@CancReceived", Info.CancReceived), new SqlParameter("@Overwrite", Info.Overwrite), new SqlParameter("@KeepFiles", Info.KeepFiles),
                new SqlParameter("@ImportClients", Info.ImportClients), new SqlParameter("@ImportSuppliers", Info.ImportSuppliers), new SqlParameter("@ImportEmployes", Info.ImportEmployes),
                new SqlParameter("@ImportProducts", Info.ImportProducts), new SqlParameter("@ImportSuplierProduct", Info.ImportSuplierProduct), new SqlParameter("@ImportEmployesProduct", Info.ImportEmployesProduct),
                Text("@Cookie", Info.Cookie), Text("@Comments", Info.Comments), Text("@Duracion", Info.Duracion), Text("@AproxD", Info.AproxD), Text("@AproxH", Info.AproxH), Text("@AproxM", Info.AproxM),
                new SqlParameter("@RetryImport", Info.RetryImport), new SqlParameter("@RetryImportReceived", Info.RetryImportReceived));
            // Returns 0 when the statement brings back no row or a NULL identity.
            return dt.Rows.Count > 0 && dt.Rows[0][0] != DBNull.Value ? Convert.ToInt32(dt.Rows[0][0]) : 0;
        }

        /// <summary>
        /// Brings the result of the process up to date: its state and comments from SAT_Process
        /// and the amounts of CFDIs found, cancelled, downloaded and imported from
        /// SAT_ProcessCFDISAT (the rows with no type are UUIDs that were not valid).
        /// </summary>
        public void UpdateAmounts(int SessionId)
        {
            // Every amount is recounted from scratch, so calling this again gives the same result.
            // The join on P.Id = R.SessionId means nothing changes when the process row is
            // missing. AmountFind skips rows whose CFDIType is NULL; CancIssued counts type 0 and
            // CancReceived type 1, each only when Cancelled = 1.
            SqlHelper.ExecuteDatatableWithParameters("UPDATE R SET SearchFinished = P.SearchFinished, DownloadFinished = P.DownloadFinished, ImportFinished = P.ImportFinished, ImportFinished2 = P.ImportFinished2, " +
                "Comments = P.Comments, EndOn = P.FhaFinP, RetryImport = P.RetryImport, RetryImportReceived = P.RetryImportReceived, " +
                "AmountFind = (SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.CFDIType IS NOT NULL), " +
                "AmountDownload = (SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.Downloaded = 1), " +
                "AmountImport = (SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.Imported = 1), " +
                "CancIssued = (SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.CFDIType = 0 AND C.Cancelled = 1), " +
                "CancReceived = (SELECT COUNT(*) FROM [" + CLS_SATProcess_DAL.CFDITable + "] C WHERE C.SessionId = P.Id AND C.CFDIType = 1 AND C.Cancelled = 1) " +
                "FROM [" + ResultTable + "] R INNER JOIN [" + CLS_SATProcess_DAL.ProcessTable + "] P ON P.Id = R.SessionId WHERE R.SessionId = @SessionId",
                ConnectionString, new SqlParameter("@SessionId", SessionId));
        }

        /// <summary>
        /// NULL text reads as empty, a NULL bit as false and a NULL date as DateTime.MinValue. The
        /// columns read with Convert.ToInt32 must not be NULL, since converting DBNull throws
        /// InvalidCastException.
        /// </summary>
        private static CLS_ResultSATProcess_Info GetEntityObject(DataRow Row)
        {
            return new CLS_ResultSATProcess_Info
            {
                Id = Convert.ToInt32(Row["Id"]),
                SessionId = Convert.ToInt32(Row["SessionId"]),
                ProcessUser = GetText(Row, "ProcessUser"),
                InitialDate = GetDate(Row, "InitialDate"),
                FinalDate = GetDate(Row, "FinalDate"),
                SaveInvoice = GetBool(Row, "SaveInvoice"),
                SaveReceived = GetBool(Row, "SaveReceived"),
                Complement = GetText(Row, "Complement"),
                StartOn = GetDate(Row, "StartOn"),
                EndOn = GetDate(Row, "EndOn"),
                SearchFinished = GetBool(Row, "SearchFinished"),
                DownloadFinished = GetBool(Row, "DownloadFinished"),
                ImportFinished = GetBool(Row, "ImportFinished"),
                ImportFinished2 = GetBool(Row, "ImportFinished2"),
                AmountFind = Convert.ToInt32(Row["AmountFind"]),
                AmountDownload = Convert.ToInt32(Row["AmountDownload"]),
                AmountImport = Convert.ToInt32(Row["AmountImport"]),
                CancIssued = Convert.ToInt32(Row["CancIssued"]),
                CancReceived = Convert.ToInt32(Row["CancReceived"]),
                Overwrite = GetBool(Row, "Overwrite"),
                KeepFiles = GetBool(Row, "KeepFiles"),
                ImportClients = GetBool(Row, "ImportClients"),
                ImportSuppliers = GetBool(Row, "ImportSuppliers"),
                ImportEmployes = GetBool(Row, "ImportEmployes"),
                ImportProducts = GetBool(Row, "ImportProducts"),
                ImportSuplierProduct = GetBool(Row, "ImportSuplierProduct"),
                ImportEmployesProduct = GetBool(Row, "ImportEmployesProduct"),
                Cookie = GetText(Row, "Cookie"),
                Comments = GetText(Row, "Comments"),
                Duracion = GetText(Row, "Duracion"),
                AproxD = GetText(Row, "AproxD"),
                AproxH = GetText(Row, "AproxH"),
                AproxM = GetText(Row, "AproxM"),
                RetryImport = Convert.ToInt32(Row["RetryImport"]),
                RetryImportReceived = Convert.ToInt32(Row["RetryImportReceived"])
            };
        }

        /// <summary>
        /// A null string is written as NULL rather than as empty text.
        /// </summary>
        private static SqlParameter Text(string Name, string Value)
        {
            return new SqlParameter(Name, SqlDbType.VarChar) { Value = (object)Value ?? DBNull.Value };
        }

        private static SqlParameter Date(string Name, DateTime Value)
        {
            // DateTime.MinValue means no date and is written as NULL. It is also below the
            // earliest value SQL Server datetime accepts, so sending it as is would fail. GetDate
            // maps NULL back to MinValue, so an unset date survives a round trip.
            return new SqlParameter(Name, SqlDbType.DateTime) { Value = Value == DateTime.MinValue ? (object)DBNull.Value : Value };
        }

        private static string GetText(DataRow Row, string Column)
        {
            return Row[Column] == DBNull.Value ? string.Empty : Row[Column].ToString();
        }

        private static bool GetBool(DataRow Row, string Column)
        {
            // NULL reads as false.
            return Row[Column] != DBNull.Value && Convert.ToBoolean(Row[Column]);
        }

        private static DateTime GetDate(DataRow Row, string Column)
        {
            return Row[Column] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(Row[Column]);
        }
    }
}
