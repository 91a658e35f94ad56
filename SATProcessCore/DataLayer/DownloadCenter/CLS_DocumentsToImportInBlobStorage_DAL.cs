/*
 * Keeps a SQL Server queue table of document XML copied from gMaestraSAT, hands it out in claimed
 * batches for upload, records each attempt's result, and writes rows to a per-book log table. The
 * schema methods run first, and CopyDocumentsToImportInBlobStorage then fills the queue by UUID;
 * GetExistingDocumentsToImportInBlobStorage lets a caller drop UUIDs that are already queued.
 * GetDocumentsByBlocks claims rows by setting Processing and StartDate, and UpdateSentAttempt
 * releases them, counts the attempt and, on success, empties the stored XML in both tables.
 * InsertLogBulk numbers its log rows from the dbCONF_BLOQ counter inside one transaction. MaxHours
 * and MaxRetries must be set before claiming: with MaxRetries left at 0, the test ISNULL(Attempts,
 * 0) < 0 fails for every row and nothing is claimed.
 */
using AZCopyStorage.ConfigBlob.Common;
using AZCopyStorage.ConfigBlob.Entities;
using ConsoftStorage.Entities;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Global;
using Funciones = SATProcessCore.Global.Funciones;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace SATProcessCore.DataLayer.DownloadCenter
{
    public class CLS_DocumentsToImportInBlobStorage_DAL
    {
        /// <summary>
        /// Several queries below write DocumentsToImportInBlobStorage out literally instead of
        /// using this constant, so renaming the table means changing those strings as well.
        /// </summary>
        public const string HeaderTableName = "DocumentsToImportInBlobStorage";

        private const string _logColumnName = "LogTableName";
        /// <summary>
        /// GetLogTableName returns this name when StorageFileConfigurations has no usable entry for
        /// the book and field.
        /// </summary>
        private const string _defaultFilesLogTable = "StorageFiles";

        /// <summary>
        /// The field is static, so every instance shares this one lock; it serializes
        /// GetDocumentsByBlocks and UpdateSentAttempt only among threads of this process.
        /// </summary>
        private static readonly object LockObject = new object();
        /// <summary>
        /// Command timeout in seconds, passed to SqlHelper and set on the commands built here.
        /// </summary>
        private const int timeOut = 999;
        public string ConnectionString { get; set; }
        /// <summary>
        /// Claim limit used by GetDocumentsByBlocks: rows whose Attempts has reached this value are
        /// neither claimed again nor released from a stuck claim.
        /// </summary>
        public int MaxRetries { get; set; }
        /// <summary>
        /// Number of hours after which GetDocumentsByBlocks treats a Processing row as stuck and
        /// releases it.
        /// </summary>
        public int MaxHours { get; set; }

        /// <summary>
        /// A null or empty argument falls back to the global system connection string.
        /// </summary>
        public CLS_DocumentsToImportInBlobStorage_DAL(string ConnectionString = "")
        {
            if (!string.IsNullOrEmpty(ConnectionString))
                this.ConnectionString = ConnectionString;
            else
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Creates the queue table only when it does not already exist, so repeated calls leave it
        /// untouched; returns true or throws with the method name prefixed to the message.
        /// </summary>
        public bool CreateTableDocumentsToImportInBlobStorage()
        {
            try
            {
                StringBuilder sqlSentence = new StringBuilder();
                // The existence check looks only in the dbo schema, while CREATE TABLE uses the
                // connection's default schema.
                sqlSentence.Append("if not exists (select * from dbo.sysobjects where id = object_id(N'[dbo].[DocumentsToImportInBlobStorage]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) BEGIN ");
                sqlSentence.AppendFormat("CREATE TABLE {0} ( ", HeaderTableName);
                sqlSentence.Append("[DocumentId] [INT] IDENTITY(1,1) PRIMARY KEY,");
                sqlSentence.Append("[MasterId] NUMERIC(18, 0),");
                sqlSentence.Append("[UUID] [NVARCHAR](100),");
                sqlSentence.Append("[Xml] NVARCHAR(MAX),");
                sqlSentence.Append("[ImportedInCloud] [BIT] NULL,");
                sqlSentence.Append("[Processing] [BIT] NULL,");
                sqlSentence.Append("[StartDate] [datetime] NULL,");
                // The flag and counter columns are nullable, which is why the queries read them
                // through ISNULL(..., 0).
                sqlSentence.Append("[Attempts] [INT] NULL ");
                sqlSentence.Append(") END");

                SqlHelper.ExecuteNonQuery(sqlSentence.ToString(), ConnectionString, timeOut);

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("CreateTableDocumentsToImportInBlobStorage: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds MasterId to a queue table that lacks it; once the column exists the statement does
        /// nothing.
        /// </summary>
        public bool AlterTableDocumentsToImportInBlobStorage()
        {
            try
            {
                StringBuilder sqlSentence = new StringBuilder();
                sqlSentence.AppendLine("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'DocumentsToImportInBlobStorage' AND COLUMN_NAME = 'MasterId') BEGIN");
                sqlSentence.AppendLine("		ALTER TABLE DocumentsToImportInBlobStorage");
                sqlSentence.AppendLine("		ADD MasterId NUMERIC(18, 0)");
                sqlSentence.AppendLine("END");

                SqlHelper.ExecuteNonQuery(sqlSentence.ToString(), ConnectionString, timeOut);

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("AlterTableDocumentsToImportInBlobStorage: " + ex.Message);
            }
        }

        #region Client Calls

        /// <summary>
        /// Writes one log row per dictionary entry, using the key's fields and the float value as
        /// FileSize, all in a single transaction with the counter update. Returns false for null or
        /// empty input and true after commit; any failure rolls back every batch.
        /// </summary>
        public bool InsertLogBulk(Dictionary<Document, float> listDocument, string LogTableName, DocumentConnection DocumentConnection)
        {
            if (listDocument == null || listDocument.Count == 0)
                return false;

            // SQL Server accepts at most 1000 row value expressions in one INSERT ... VALUES,
            // which sets this batch size.
            int batchSize = 1000; // Número máximo de filas por INSERT
            // For example, 2500 entries give Ceiling(2.5) = 3 batches of 1000, 1000 and 500 rows.
            int batchCount = (int)Math.Ceiling((double)listDocument.Count / batchSize);

            // CVE_BLOQ is the block key, and FOL_ACT is the counter that supplies each row's
            // NUM_DOC.
            int CVE_BLOQ = 0;
            int FOL_ACT = 0;

            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                con.Open();

                using (SqlTransaction transaction = con.BeginTransaction())
                {
                    try
                    {
                        // Obtener datos de CVE_BLOQ y FOL_ACT
                        using (SqlCommand cmd = new SqlCommand("SELECT CVE_BLOQ, FOL_ACT from dbCONF_BLOQ WITH (UPDLOCK, HOLDLOCK) where CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM dbMAESTRA where TAB_ENC = @LogTableName)", con, transaction))
                        {
                            // UPDLOCK with HOLDLOCK keeps the counter row locked until commit or
                            // rollback, so two concurrent calls cannot read the same FOL_ACT and
                            // issue duplicate NUM_DOC values.
                            cmd.Parameters.AddWithValue("@LogTableName", LogTableName ?? string.Empty);
                            using (SqlDataReader rdr = cmd.ExecuteReader())
                            {
                                if (rdr.HasRows == true && rdr.Read() == true)
                                {
                                    CVE_BLOQ = Convert.ToInt32(rdr["CVE_BLOQ"].ToString());
                                    FOL_ACT = Convert.ToInt32(rdr["FOL_ACT"].ToString());
                                }
                                else
                                {
                                    // Throwing here sends control to the catch block, which rolls
                                    // back before anything has been written.
                                    throw new Exception($"No se encontraron registros en dbCONF_BLOQ para book = '{LogTableName}'");
                                }
                            }
                        }

                        // Resolves the name inside the same transaction; an unknown table throws
                        // before any insert runs.
                        string logTable = GetQuotedTableName(LogTableName, con, transaction);
                        string usuario = GLOBAL.gUsuario?.Iniciales ?? "LORVAVEX";
                        string connectionType = Convert.ToString(DocumentConnection.Type);
                        // The connection string is encrypted once and bound as a parameter, so
                        // every row stores the same encrypted value.
                        string encryptedConnectionString = Convert.ToString(AESHelper.Encrypt(DocumentConnection.ConnectionString));
                        string containerName = Convert.ToString(DocumentConnection.Container);

                        for (int batch = 0; batch < batchCount; batch++)
                        {
                            // Tomar el lote actual
                            var currentBatch = listDocument.Skip(batch * batchSize).Take(batchSize).ToList();

                            StringBuilder sb = new StringBuilder();
                            // CVE_BLOQ, NUM_DOC and the numeric ids are written into the SQL text
                            // directly, while text fields are quote-escaped and the values that
                            // repeat on every row are bound as parameters.
                            sb.Append($"INSERT INTO {logTable} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, [FileName], BookId, FieldName, DocumentId, FileSize, UploadDate, ContentType, ConnectionType, ConnectionString, UserName, Section, ContainerName, NumericId, StringId) VALUES ");

                            List<string> valuePlaceholders = new List<string>();

                            foreach (var item in currentBatch)
                            {
                                var key = item.Key;
                                // The value is formatted with the invariant culture so the decimal
                                // separator is always a dot; for example, 12.5 becomes 12.5 rather
                                // than 12,5, which SQL would read as two values.
                                var value = item.Value;

                                // Crear el placeholder de valores para la fila actual
                                valuePlaceholders.Add(
                                    $"({CVE_BLOQ}, " + FOL_ACT + ", GETDATE(), @Usuario, " +
                                    $"'{EscapeSql(key.FileName)}', {key.BookId}, '{EscapeSql(key.FieldName)}', {key.DocumentId}, {value.ToString(System.Globalization.CultureInfo.InvariantCulture)}, GETDATE(), '.xml', @ConnectionType," +
                                    $"@ConnectionString, '{EscapeSql(key.UserName)}', '{EscapeSql(key.BookSection)}', @ContainerName, 0, '{Guid.NewGuid()}')"
                                );

                                // The counter advances once per row: starting at FOL_ACT 100 with
                                // three entries, the rows get NUM_DOC 100, 101 and 102, and 103 is
                                // written back.
                                FOL_ACT++;
                            }

                            // Concatenar todos los valores en un solo INSERT
                            sb.Append(string.Join(",", valuePlaceholders));
                            // Each batch becomes one statement, with one parenthesized group per
                            // entry.
                            sb.Append(";"); // Fin del INSERT

                            using (SqlCommand command = new SqlCommand(sb.ToString(), con, transaction))
                            {
                                // The four parameters are shared by every row of the batch,
                                // because each row's placeholder names them.
                                command.Parameters.AddWithValue("@Usuario", usuario);
                                command.Parameters.AddWithValue("@ConnectionType", connectionType);
                                command.Parameters.AddWithValue("@ConnectionString", encryptedConnectionString);
                                command.Parameters.AddWithValue("@ContainerName", containerName);
                                command.ExecuteNonQuery(); // Ejecutar el INSERT
                            }
                        }

                        // Actualizar FOL_ACT después de los inserts
                        using (SqlCommand command = new SqlCommand($"UPDATE dbCONF_BLOQ SET FOL_ACT = {FOL_ACT} WHERE CVE_BLOQ = {CVE_BLOQ}", con, transaction))
                        {
                            // Stores the next unused number so the next call starts after the last
                            // NUM_DOC written; it commits together with the inserts.
                            command.ExecuteNonQuery(); // Ejecutar el UPDATE
                        }

                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The rollback undoes every batch inserted so far as well as the counter
                        // lock, leaving FOL_ACT unchanged.
                        transaction.Rollback();
                        throw new Exception("Error en la inserción de documentos: " + ex.Message, ex);
                    }
                }
            }
            return true;
        }

        #region Custodia

        /// <summary>
        /// Claims up to NumberOfRows pending queue rows inside one transaction and under the shared
        /// lock, then attaches the matching log file's size. When no pending XML is left, it
        /// truncates the queue and returns an empty list.
        /// </summary>
        public List<CLS_DocumentsToImportInBlobStorage_Info> GetDocumentsByBlocks(int NumberOfRows, string LogTableName)
        {
            try
            {
                lock (LockObject)
                {
                    DataTable dtbResults = new DataTable();
                    DataTable dtbFiles = new DataTable();
                    List<CLS_DocumentsToImportInBlobStorage_Info> lstDocuments = new List<CLS_DocumentsToImportInBlobStorage_Info>();
                    using (SqlConnection connection = new SqlConnection(ConnectionString))
                    {
                        connection.Open();

                        var command = connection.CreateCommand();
                        var transaction = connection.BeginTransaction();
                        command.Connection = connection;
                        command.Transaction = transaction;
                        command.CommandTimeout = timeOut;

                        try
                        {
                            StringBuilder sqlSentence = new StringBuilder();

                            // Sets UUID to itself on one row; the only effect is the write lock
                            // this takes, which is held until the transaction commits or rolls
                            // back.
                            sqlSentence.AppendFormat(" UPDATE {0} SET UUID = UUID WHERE DocumentId = (SELECT TOP 1 DocumentId FROM {0});", HeaderTableName);
                            command.CommandText = sqlSentence.ToString();
                            command.ExecuteNonQuery();

                            sqlSentence.Clear();
                            // The format argument is not used because the table name is written
                            // literally. Since identity values start at 1, a result of 0 means no
                            // row is both not yet imported and still holding XML.
                            sqlSentence.AppendFormat("DECLARE @DocumentId AS INT = (SELECT TOP 1 DocumentId FROM DocumentsToImportInBlobStorage WHERE ISNULL(ImportedInCloud, 0) = 0 AND Xml != ''); ", HeaderTableName);
                            sqlSentence.AppendLine("SELECT ISNULL(@DocumentId, 0);");
                            command.CommandText = sqlSentence.ToString();

                            if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                            {
                                sqlSentence.Clear();
                                // TRUNCATE empties the table and also resets the IDENTITY seed, so
                                // the next copied rows start again at DocumentId 1.
                                sqlSentence.AppendFormat("IF (SELECT TOP 1 COUNT(DocumentId) AS DocumentId FROM {0} ) > 0 BEGIN", HeaderTableName);
                                sqlSentence.AppendFormat("	TRUNCATE TABLE {0} ", HeaderTableName);
                                sqlSentence.AppendFormat("END", Array.Empty<object>());
                                command.CommandText = sqlSentence.ToString();
                                command.ExecuteNonQuery();
                            }
                            else
                            {
                                sqlSentence.Clear();
                                // Releases stuck claims that still have attempts left.
                                // DATEDIFF(HOUR) counts hour boundaries crossed, so with MaxHours
                                // 2 a claim made at 10:59 is released from 12:00 onwards.
                                sqlSentence.AppendFormat("UPDATE {0} SET Processing = 0, StartDate = NULL ", HeaderTableName);
                                sqlSentence.AppendFormat("WHERE ISNULL(Processing, 0) = 1 AND ISNULL(ImportedInCloud, 0) = 0 AND  DATEDIFF(HOUR , StartDate, GETDATE())  >= {0} AND ISNULL(Attempts, 0) < {1};", this.MaxHours, this.MaxRetries);
                                command.CommandText = sqlSentence.ToString();
                                command.ExecuteNonQuery();

                                sqlSentence.Clear();
                                // The claim time comes from Funciones.GetDateTimeNow and is
                                // formatted as yyyy-MM-ddTHH:mm:ss, a form SQL Server parses the
                                // same way under any language setting.
                                sqlSentence.AppendLine($"DECLARE @StartDate AS DATETIME = '{Funciones.GetDateTimeNow().ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)}'");
                                // NumberOfRows is written straight into TOP, so it must be a
                                // positive integer. Rows without a positive MasterId are never
                                // claimed.
                                sqlSentence.AppendLine($"SELECT TOP {NumberOfRows} D.* INTO #DocumentsToBeProcessed FROM {HeaderTableName} D");
                                sqlSentence.AppendLine($"WHERE ISNULL(D.ImportedInCloud, 0) = 0 AND ISNULL(D.Processing, 0) = 0 AND ISNULL(D.Attempts, 0) < {this.MaxRetries} AND ISNULL(D.MasterId, 0) > 0;");
                                // Marks the claimed rows so that later calls skip them until
                                // UpdateSentAttempt or the stuck-claim reset clears Processing.
                                sqlSentence.AppendLine($"UPDATE DocumentsToImportInBlobStorage SET Processing = 1, StartDate = @StartDate  FROM #DocumentsToBeProcessed DP WHERE DP.DocumentId = DocumentsToImportInBlobStorage.DocumentId;");
                                // The temp table was filled before the UPDATE, so the returned
                                // rows carry their Processing and StartDate values from before the
                                // claim.
                                sqlSentence.AppendLine($"SELECT * FROM #DocumentsToBeProcessed;");

                                command.CommandText = sqlSentence.ToString();
                                var dr = command.ExecuteReader();
                                dtbResults.Load(dr);

                                sqlSentence.Clear();
                                sqlSentence.Append("SELECT D.DocumentId, CASE WHEN L.DocumentId > 0 THEN 1 ELSE 0 END AS FileExists, L.FileSize ");
                                // The INNER JOIN keeps only claimed rows whose MasterId matches a
                                // log row's DocumentId, so FileExists is 1 for each returned row
                                // that has a positive log DocumentId. Claimed rows with no match
                                // are absent here and keep the entity's default FileExists and
                                // FileSize.
                                sqlSentence.AppendFormat("FROM #DocumentsToBeProcessed D INNER JOIN {0} L ON L.DocumentId = D.MasterId WHERE ISNULL(D.MasterId, 0) > 0;", GetQuotedTableName(LogTableName, connection, transaction));
                                command.CommandText = sqlSentence.ToString();

                                dr = command.ExecuteReader();
                                dtbFiles.Load(dr);

                                sqlSentence.Clear();
                                // Dropping the temp table explicitly clears it before commit
                                // instead of waiting for the connection to close.
                                sqlSentence.Append(" DROP TABLE #DocumentsToBeProcessed;");
                                command.CommandText = sqlSentence.ToString();
                                command.ExecuteNonQuery();
                            }
                            // Commit releases the lock taken by the first UPDATE and makes the
                            // claims visible to other sessions.
                            transaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            transaction.Rollback();
                            throw ex;
                        }
                    }

                    // The merge runs after the connection is closed but still inside the lock.
                    foreach (DataRow row in dtbResults.Rows)
                    {
                        var item = GetEntityObject(row);
                        // Looks up this row's file data by DocumentId; when several log rows
                        // match, only the first is used.
                        var m = dtbFiles.Select(string.Format("DocumentId = {0}", item.DocumentId));
                        if (m.Length > 0)
                        {
                            item.FileExists = Convert.ToBoolean(m[0]["FileExists"]);
                            item.FileSize = float.Parse(m[0]["FileSize"].ToString());
                        }
                        lstDocuments.Add(item);
                    }
                    return lstDocuments;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetDocumentsByBlocks: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Records one delivery attempt for each listed document in a single SQL batch. Every row
        /// gets Processing = 0 and Attempts + 1; rows marked imported also have Xml emptied in the
        /// queue and XmlSAT emptied in gMaestraSAT where NUM_DOC equals MasterId. A null or empty
        /// list runs nothing and still returns true.
        /// </summary>
        public bool UpdateSentAttempt(List<CLS_DocumentsToImportInBlobStorage_Info> DocumentsInfo)
        {
            try
            {
                lock (LockObject)
                {
                    if (DocumentsInfo != null && DocumentsInfo.Any())
                    {
                        StringBuilder values = new StringBuilder();

                        foreach (var documentInfo in DocumentsInfo)
                        {
                            if (values.Length != 0)
                                values.AppendLine(", ");

                            // For example, document 5 with MasterId 900 that was imported adds the
                            // tuple (5, 900, 1).
                            values.AppendFormat("({0}, {1}, {2})", documentInfo.DocumentId, documentInfo.MasterId, (documentInfo.ImportedInCloud ? 1 : 0));
                        }

                        // The temp table and its INSERT are placed in front of the tuples that
                        // were already built, so the VALUES list follows directly.
                        values.Insert(0, "CREATE TABLE #DocumentsToBeProcessed(DocumentId INTEGER, Num_Doc INTEGER, ImportedInCloud BIT);" + Environment.NewLine + "INSERT INTO #DocumentsToBeProcessed(DocumentId, Num_Doc, ImportedInCloud) VALUES " + Environment.NewLine);

                        values.AppendFormat($"{Environment.NewLine}UPDATE {HeaderTableName} SET Processing = 0, ImportedInCloud = P.ImportedInCloud, Attempts = ISNULL(Attempts, 0) + 1 ");
                        values.AppendFormat($"FROM #DocumentsToBeProcessed AS P WHERE {HeaderTableName}.DocumentId = P.DocumentId ");
                        // This test reads the ImportedInCloud value just written by the previous
                        // UPDATE, so only documents imported in this call have their queue Xml
                        // cleared.
                        values.AppendFormat($"{Environment.NewLine}UPDATE {HeaderTableName} SET Xml = '' FROM #DocumentsToBeProcessed AS P WHERE {HeaderTableName}.DocumentId = P.DocumentId AND {HeaderTableName}.ImportedInCloud = 1 ");
                        // Once XmlSAT is empty, CopyDocumentsToImportInBlobStorage no longer picks
                        // up that document, because it copies only rows with XmlSAT != ''.
                        values.AppendFormat("{0}UPDATE gMaestraSAT SET XmlSAT = '' FROM #DocumentsToBeProcessed AS P WHERE gMaestraSAT.NUM_DOC = P.Num_Doc AND P.ImportedInCloud = 1; ", Environment.NewLine);

                        // Everything runs as one batch on one connection, which is what keeps the
                        // temp table visible to every statement in it.
                        SqlHelper.ExecuteNonQuery(values.ToString(), ConnectionString, timeOut);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Lists non-cancelled gMaestraSAT rows whose billing date falls within the inclusive date
        /// range, newest first, each tagged with the project values passed in. Message is 'En
        /// espera' while the queue still holds XML for the UUID, 'Sin documento' when there is no
        /// XMLSAT and no AZUREBLOB log entry, and NULL otherwise.
        /// </summary>
        public DataTable GetDocumentsGMaestraSAT(int ProjectId, string ProjectName, string LogTableName, DateTime StartDate, DateTime EndDate)
        {
            try
            {
                StringBuilder sqlSentence = new StringBuilder();

                sqlSentence.AppendFormat("SELECT G.NUM_DOC, G.UUIDSAT, G.FechaFacturacionSAT, L.ConnectionType, CASE WHEN L.ConnectionType = 'AZUREBLOB' THEN 1 ELSE 0 END AS InClound, CASE WHEN D.Xml != '' THEN 'En espera' WHEN ISNULL(G.XMLSAT, '') = '' AND ISNULL(L.ConnectionType, '') != 'AZUREBLOB' THEN 'Sin documento' END AS [Message], ProjectId = {0}, ProjectName = '{1}' FROM gMaestraSAT G ", ProjectId, EscapeSql(ProjectName));
                sqlSentence.AppendFormat("LEFT JOIN {0} L ON L.DocumentId = G.NUM_DOC ", GetQuotedTableName(LogTableName));
                sqlSentence.AppendFormat("LEFT JOIN {0} D ON D.UUID = G.UUIDSAT ", HeaderTableName);
                // Both bounds compare only the date part, so a range that starts and ends on the
                // same day returns every row from that whole day.
                sqlSentence.AppendFormat("WHERE ISNULL(G.CanceladoSAT, 0) = 0 AND CONVERT(DATE, FechaFacturacionSAT) >= '{0}' AND CONVERT(DATE, FechaFacturacionSAT) <= '{1}' ORDER BY G.FechaFacturacionSAT DESC;", StartDate.ToString("yyyy-MM-dd"), EndDate.ToString("yyyy-MM-dd"));

                return SqlHelper.ExecuteDatatable(sqlSentence.ToString(), ConnectionString, timeOut); ;
            }
            catch (Exception ex)
            {
                // The error prefix reads GetDocumentsScheduling, which is the text to search for
                // in logs.
                throw new Exception("GetDocumentsScheduling: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Convert.ToString turns a null or DBNull scalar into an empty string, so a missing
        /// document returns "" rather than null.
        /// </summary>
        public string GetXML(int DocumentId, string UUID)
        {
            try
            {
                StringBuilder sqlSentence = new StringBuilder();

                sqlSentence.AppendFormat("SELECT XmlSAT FROM gMaestraSAT WHERE NUM_DOC = {0} AND UUIDSAT = '{1}';", DocumentId, EscapeSql(UUID));

                return Convert.ToString(SqlHelper.ExecuteScalar(sqlSentence.ToString(), ConnectionString, timeOut));

            }
            catch (Exception ex)
            {
                throw new Exception("GetXML: " + ex.Message, ex);
            }
        }

        #endregion

        #region functions

        /// <summary>
        /// Columns holding DBNull leave the entity's default values. A row missing one of these
        /// columns throws, and a MasterId larger than Int32.MaxValue fails the Int32 conversion.
        /// </summary>
        public CLS_DocumentsToImportInBlobStorage_Info GetEntityObject(DataRow row)
        {
            try
            {
                if (row.ItemArray.Length == 0)
                    throw new Exception("El row no tiene elementos validos");

                CLS_DocumentsToImportInBlobStorage_Info entityObject = new CLS_DocumentsToImportInBlobStorage_Info();

                if (row["DocumentId"] != DBNull.Value)
                    entityObject.DocumentId = Convert.ToInt32(row["DocumentId"]);
                if (row["MasterId"] != DBNull.Value)
                    entityObject.MasterId = Convert.ToInt32(row["MasterId"]);
                if (row["UUID"] != DBNull.Value)
                    entityObject.UUID = row["UUID"].ToString();
                if (row["Xml"] != DBNull.Value)
                    entityObject.Xml = row["Xml"].ToString();
                if (row["ImportedInCloud"] != DBNull.Value)
                    entityObject.ImportedInCloud = Convert.ToBoolean(row["ImportedInCloud"]);
                if (row["Processing"] != DBNull.Value)
                    entityObject.Processing = Convert.ToBoolean(row["Processing"]);
                if (row["StartDate"] != DBNull.Value)
                    entityObject.StartDate = Convert.ToDateTime(row["StartDate"]);
                if (row["Attempts"] != DBNull.Value)
                    entityObject.Attempts = Convert.ToInt32(row["Attempts"]);


                return entityObject;
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObject: " + ex.Message, ex);
            }
        }

        // Metodos para validar la existencia del docCo/Xml en la tabla
        public bool FileExists(Filter filter)
        {
            try
            {
                // The NUM_DOC > 0 condition in the next line always comes before these AND
                // clauses, so the appended text is always valid SQL.
                string filtersString = GetFilterString(filter);
                string sqlSentence = "SELECT TOP 1 NUM_DOC FROM " + GetQuotedTableName(filter.LogTableName) + " where NUM_DOC>0 " + filtersString;

                int id = 0;
                // TryParse leaves id at 0 when the query returns no row, so an absent file reports
                // false.
                int.TryParse(SqlHelper.ExecuteScalar(sqlSentence, ConnectionString, timeOut)?.ToString(), out id);

                return id > 0;
            }
            catch (Exception ex)
            {
                throw new Exception("FileExists: " + ex.Message, ex);
            }
        }

        public string GetLogTableName(Filter filter)
        {
            try
            {
                // A direct cast is applied to the scalar result, and both a missing row and a
                // blank value fall back to the default log table.
                string result = (string)SqlHelper.ExecuteScalar("SELECT TOP 1 [LogTableName] FROM StorageFileConfigurations " +
                                                                string.Format("WHERE BookId={0} AND FieldName='{1}'", filter.BookId, EscapeSql(filter.FieldName))
                    , this.ConnectionString, timeOut);

                if (string.IsNullOrWhiteSpace(result)) result = _defaultFilesLogTable;

                return result;


            }
            catch (Exception ex)
            {
                throw new Exception("GetLogTableName: " + ex.Message, ex);
            }
        }

        public float GetFileSize(Filter filter)
        {
            try
            {
                string filtersString = GetFilterString(filter);
                string sqlSentence = "SELECT TOP 1 FileSize FROM " + GetQuotedTableName(filter.LogTableName) + " where NUM_DOC > 0 " + filtersString;
                float size = 0;
                // A missing row and a file of size zero both return 0.
                float.TryParse(SqlHelper.ExecuteScalar(sqlSentence, ConnectionString, timeOut)?.ToString(), out size);
                return size;
            }
            catch (Exception ex)
            {
                throw new Exception("GetFileSize: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// BookId and FieldName are always filtered, while DocumentId and FileName are added only
        /// when set. For example, BookId 3, FieldName Doc, DocumentId 0 and a null FileName give "
        /// AND BookId = 3 AND FieldName = 'Doc'". A null FieldName produces FieldName = ''.
        /// </summary>
        private string GetFilterString(Filter filter)
        {
            string cadenaFiltros = string.Empty;


            cadenaFiltros += string.Format(" AND BookId = {0}", filter.BookId);
            cadenaFiltros += " AND FieldName = '" + EscapeSql(filter.FieldName) + "'";

            if (filter.DocumentId > 0)
            {
                cadenaFiltros += string.Format(" AND DocumentId = {0}", filter.DocumentId);
            }

            if (!string.IsNullOrEmpty(filter.FileName))
            {
                cadenaFiltros += " AND [FileName] = '" + EscapeSql(filter.FileName) + "'";
            }

            return cadenaFiltros;
        }

        /// <summary>
        /// Returns null rather than an empty table when no UUIDs are given. For example, the list
        /// a, b produces the query ... WHERE UUID IN ('a', 'b').
        /// </summary>
        public DataTable GetExistingDocumentsToImportInBlobStorage(List<string> UUIDS)
        {
            try
            {
                if (UUIDS == null || !UUIDS.Any())
                    return null;

                StringBuilder values = new StringBuilder();

                foreach (var uUID in UUIDS)
                {
                    if (values.Length != 0)
                        values.AppendLine(", ");

                    values.AppendFormat("'{0}'", EscapeSql(uUID));
                }

                if (values.Length != 0)
                    values.AppendLine(");");

                values.Insert(0, "SELECT UUID FROM DocumentsToImportInBlobStorage WHERE UUID IN (");

                return SqlHelper.ExecuteDatatable(values.ToString(), ConnectionString, timeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetExistingDocumentsToImportInBlobStorage: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Queues the gMaestraSAT rows whose UUIDSAT is listed and whose XmlSAT is non-empty, with
        /// MasterId taken from NUM_DOC and the flag columns left NULL. UUIDs that are already
        /// queued are not skipped, so a caller can filter them first with
        /// GetExistingDocumentsToImportInBlobStorage.
        /// </summary>
        public void CopyDocumentsToImportInBlobStorage(List<string> UUIDS)
        {
            try
            {
                if (UUIDS != null && UUIDS.Any())
                {
                    StringBuilder values = new StringBuilder();

                    foreach (var item in UUIDS)
                    {
                        if (values.Length != 0)
                            values.AppendLine(", ");

                        values.AppendFormat("'{0}'", EscapeSql(item));
                    }

                    if (values.Length != 0)
                        values.AppendLine(");");

                    values.Insert(0, "INSERT INTO DocumentsToImportInBlobStorage (UUID, Xml, ImportedInCloud, Processing, StartDate, Attempts, MasterId) " +
                        "SELECT UUIDSAT, XmlSAT, NULL, NULL, NULL, NULL, NUM_DOC FROM gMaestraSAT WHERE XmlSAT != '' AND UUIDSAT IN (");

                    SqlHelper.ExecuteNonQuery(values.ToString(), ConnectionString, timeOut);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CopyDocumentsToImportInBlobStorage: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL literal; for example, O'Brien
        /// becomes O''Brien. A null value stays null and is then concatenated as empty text.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Opens a separate connection just for the lookup, for callers that have no transaction of
        /// their own.
        /// </summary>
        private string GetQuotedTableName(string tableName)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return GetQuotedTableName(tableName, connection, null);
            }
        }

        /// <summary>
        /// Returns the schema-qualified, bracketed name, for example [dbo].[StorageFiles]. An
        /// unknown name makes OBJECT_ID return NULL, the concatenation becomes NULL, and the method
        /// throws. The name is passed as a parameter, so the caller's text never enters the SQL
        /// directly.
        /// </summary>
        private static string GetQuotedTableName(string tableName, SqlConnection connection, SqlTransaction transaction)
        {
            using (SqlCommand command = new SqlCommand("SELECT QUOTENAME(OBJECT_SCHEMA_NAME(OBJECT_ID(@TableName))) + N'.' + QUOTENAME(OBJECT_NAME(OBJECT_ID(@TableName)));", connection, transaction))
            {
                command.CommandTimeout = timeOut;
                command.Parameters.AddWithValue("@TableName", (object)tableName ?? DBNull.Value);
                object result = command.ExecuteScalar();
                if (result == null || result == DBNull.Value)
                    throw new Exception($"No existe la tabla '{tableName}'");
                return result.ToString();
            }
        }

        #endregion
        #endregion

    }
}
