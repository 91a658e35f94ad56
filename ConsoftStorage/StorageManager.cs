using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using AZCopyStorage.ConfigBlob.Common;
using DocumentConnection = AZCopyStorage.ConfigBlob.Entities.DocumentConnection;
using ConnectionType = AZCopyStorage.ConfigBlob.Entities.ConnectionType;
using Azure.Storage.Blobs;
using ConsoftStorage.Entities;

namespace ConsoftStorage
{
    /// <summary>
    /// Saves, finds and deletes the files of one book field. Every file is recorded in the field's
    /// log table (one row: book, field, document, section, name, size, where it is kept); its
    /// content goes to the Azure blob container of the project (folder = the configuration's
    /// container) or, for a field kept in the database, to the log row itself.
    /// </summary>
    public class StorageManager
    {
        public string ConnectionString { get; private set; }
        public FilterConnection Connection { get; private set; }
        public DocumentConnection Storage { get; private set; }

        public StorageManager(string ConnectionString, FilterConnection Connection)
        {
            this.ConnectionString = ConnectionString;
            this.Connection = Connection;
            // The configuration is read once, here. Its Type decides, for every later call on this
            // instance, whether content goes to a blob or to the log row.
            this.Storage = new ConfigHelper(ConnectionString).GetOrDefaultConfiguration(new AZCopyStorage.ConfigBlob.Entities.FilterConnection
            {
                BookId = Connection.BookId,
                FieldName = Connection.FieldName,
                UserName = Connection.UserName
            });
        }

        /// <summary>
        /// The file with its content; null when it is not recorded.
        /// </summary>
        public Document GetDocument(Filter filter)
        {
            DataRow Row = FindLogRow(filter);
            if (Row == null) return null;
            Document document = new Document
            {
                ProjectId = filter.ProjectId,
                BookId = Convert.ToInt32(Row["BookId"]),
                FieldName = Row["FieldName"].ToString(),
                DocumentId = Convert.ToInt32(Row["DocumentId"]),
                BookSection = Row["Section"].ToString(),
                FileName = Row["FileName"].ToString(),
                LogTableName = LogTable(filter.LogTableName)
            };
            // The stream stays empty when the field is kept in the database but the row has no
            // FileData. The caller owns the returned stream.
            MemoryStream Content = new MemoryStream();
            if (Storage.Type == ConnectionType.AzureBlob)
            {
                // The container is the project id and the blob path uses the recorded name, so
                // filter.ProjectId must be the one the file was saved under.
                Blob(filter.ProjectId, document.FileName).DownloadTo(Content);
            }
            else if (Row.Table.Columns.Contains("FileData") && Row["FileData"] != DBNull.Value)
            {
                byte[] Data = (byte[])Row["FileData"];
                Content.Write(Data, 0, Data.Length);
            }
            // Rewound so the caller reads from the start.
            Content.Position = 0;
            document.FileData = Content;
            return document;
        }

        public bool FileExists(Filter filter)
        {
            return FindLogRow(filter) != null;
        }

        public float GetFileSize(Filter filter)
        {
            DataRow Row = FindLogRow(filter);
            // A missing row and a null FileSize both give 0, so 0 cannot tell an unrecorded file
            // from an empty one.
            return Row == null || Row["FileSize"] == DBNull.Value ? 0f : Convert.ToSingle(Row["FileSize"]);
        }

        /// <summary>
        /// Stores the file and records it. Without ReplaceFile a file already recorded under the
        /// same name is refused.
        /// </summary>
        public void SaveDocument(Document document)
        {
            // Without KeepFileName the stored name gets the document id as prefix, e.g. 42 and
            // "a.pdf" give "42_a.pdf". This name is used for the duplicate check, the blob and the
            // row.
            string FileName = document.KeepFileName ? document.FileName : string.Format("{0}_{1}", document.DocumentId, document.FileName);
            Filter filter = new Filter
            {
                ProjectId = document.ProjectId,
                BookId = document.BookId,
                FieldName = document.FieldName,
                DocumentId = document.DocumentId,
                BookSection = document.BookSection,
                FileName = FileName,
                LogTableName = document.LogTableName
            };
            // The old file is deleted before the new one is stored. If the upload or insert below
            // fails, the old file is already gone.
            if (FindLogRow(filter) != null)
            {
                if (!document.ReplaceFile) throw new Exception(string.Format("El archivo {0} ya existe.", FileName));
                DeleteDocument(filter);
            }

            byte[] Data;
            using (MemoryStream Copy = new MemoryStream())
            {
                // Rewinding means a stream already read is still stored whole. A non-seekable
                // stream is copied from its current position, and the whole content is held in
                // memory.
                if (document.FileData.CanSeek) document.FileData.Position = 0;
                document.FileData.CopyTo(Copy);
                Data = Copy.ToArray();
            }
            if (Storage.Type == ConnectionType.AzureBlob)
            {
                // One container per project, created on first save. The upload overwrites a blob
                // of the same name.
                BlobContainerClient Container = new BlobContainerClient(Storage.ConnectionString, document.ProjectId.ToString());
                Container.CreateIfNotExists();
                Container.GetBlobClient(BlobName(FileName)).Upload(new MemoryStream(Data), true);
            }

            string Table = LogTable(document.LogTableName);
            // NUM_DOC is one above the largest absolute value, so deleted (negated) rows keep
            // their number reserved: with rows 3 and -5 the new row gets 6. UPDLOCK, HOLDLOCK keep
            // the table locked until COMMIT, so two saves cannot take the same number. XACT_ABORT
            // rolls the whole batch back on any error. FileData is inserted only when content is
            // not kept in a blob.
            string Sql = string.Format("SET XACT_ABORT ON; BEGIN TRAN; " +
                "DECLARE @NUM_DOC INT; SELECT @NUM_DOC = ISNULL(MAX(ABS(NUM_DOC)), 0) + 1 FROM [{0}] WITH (UPDLOCK, HOLDLOCK); " +
                "INSERT INTO [{0}] (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, [FileName], BookId, FieldName, DocumentId, FileSize, UploadDate, ContentType, ConnectionType, ConnectionString, UserName, Section, ContainerName, NumericId, StringId{1}) " +
                "VALUES ((SELECT TOP 1 CVE_BLOQ FROM dbMAESTRA WHERE TAB_ENC = @Table), @NUM_DOC, GETDATE(), @User, @FileName, @BookId, @FieldName, @DocumentId, @FileSize, GETDATE(), @ContentType, @ConnectionType, @ConnectionString, @User, @Section, @Container, 0, @StringId{2}); COMMIT;",
                Table, Storage.Type == ConnectionType.AzureBlob ? "" : ", FileData", Storage.Type == ConnectionType.AzureBlob ? "" : ", @FileData");
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(Sql, connection))
            {
                command.Parameters.AddWithValue("@Table", Table);
                // The document's user first, then the connection's, then empty.
                command.Parameters.AddWithValue("@User", document.UserName ?? Connection.UserName ?? string.Empty);
                command.Parameters.AddWithValue("@FileName", FileName);
                command.Parameters.AddWithValue("@BookId", document.BookId);
                command.Parameters.AddWithValue("@FieldName", document.FieldName ?? string.Empty);
                command.Parameters.AddWithValue("@DocumentId", document.DocumentId);
                // Size in bytes, stored as a float.
                command.Parameters.AddWithValue("@FileSize", (float)Data.Length);
                // This is the extension, e.g. ".pdf", not a MIME type.
                command.Parameters.AddWithValue("@ContentType", Path.GetExtension(FileName));
                command.Parameters.AddWithValue("@ConnectionType", Storage.Type.ToString());
                // Each row keeps the storage connection string, encrypted.
                command.Parameters.AddWithValue("@ConnectionString", AESHelper.Encrypt(Storage.ConnectionString ?? string.Empty) ?? string.Empty);
                command.Parameters.AddWithValue("@Section", document.BookSection ?? string.Empty);
                command.Parameters.AddWithValue("@Container", Storage.Container ?? string.Empty);
                command.Parameters.AddWithValue("@StringId", Guid.NewGuid().ToString());
                if (Storage.Type != ConnectionType.AzureBlob) command.Parameters.AddWithValue("@FileData", Data);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Removes the file from the blob container and takes its log row out (NUM_DOC negated).
        /// </summary>
        public void DeleteDocument(Filter filter)
        {
            // A delete negates NUM_DOC instead of removing the row. FindLogRow only sees positive
            // NUM_DOC, so the row drops out while its number stays reserved.
            DataRow Row = FindLogRow(filter);
            if (Row == null) return;
            if (Storage.Type == ConnectionType.AzureBlob)
            {
                // DeleteIfExists lets a missing blob through to the row update. The blob goes
                // first, so a failed update leaves a row without content.
                Blob(filter.ProjectId, Row["FileName"].ToString()).DeleteIfExists();
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(string.Format("UPDATE [{0}] SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = @NUM_DOC", LogTable(filter.LogTableName)), connection))
            {
                command.Parameters.AddWithValue("@NUM_DOC", Row["NUM_DOC"]);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private DataRow FindLogRow(Filter filter)
        {
            // Only rows not deleted (positive NUM_DOC) are searched.
            string Sql = string.Format("SELECT TOP 1 * FROM [{0}] WHERE NUM_DOC > 0 AND BookId = @BookId AND FieldName = @FieldName", LogTable(filter.LogTableName));
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand { Connection = connection })
            {
                command.Parameters.AddWithValue("@BookId", filter.BookId);
                // The filter's field name first, then the connection's, then empty.
                command.Parameters.AddWithValue("@FieldName", filter.FieldName ?? Connection.FieldName ?? string.Empty);
                // Each criterion applies only when given: DocumentId of 0 or less, or an empty
                // section or name, matches any.
                if (filter.DocumentId > 0)
                {
                    Sql += " AND DocumentId = @DocumentId";
                    command.Parameters.AddWithValue("@DocumentId", filter.DocumentId);
                }
                if (!string.IsNullOrEmpty(filter.BookSection))
                {
                    Sql += " AND Section = @Section";
                    command.Parameters.AddWithValue("@Section", filter.BookSection);
                }
                if (!string.IsNullOrEmpty(filter.FileName))
                {
                    Sql += " AND [FileName] = @FileName";
                    command.Parameters.AddWithValue("@FileName", filter.FileName);
                }
                // With several matches, the highest NUM_DOC, i.e. the latest saved, is returned.
                command.CommandText = Sql + " ORDER BY NUM_DOC DESC";
                DataTable Rows = new DataTable();
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                {
                    adapter.Fill(Rows);
                }
                return Rows.Rows.Count == 0 ? null : Rows.Rows[0];
            }
        }

        private string LogTable(string LogTableName)
        {
            // A blank name falls back to the configured log table.
            return string.IsNullOrWhiteSpace(LogTableName) ? Storage.LogTableName : LogTableName;
        }

        private string BlobName(string FileName)
        {
            // The folder is the configured container trimmed, with spaces turned into hyphens and
            // lowercased, e.g. " Scan Files " and "a.pdf" give "scan-files/a.pdf"; with no
            // container the name stands alone.
            string Folder = (Storage.Container ?? string.Empty).Trim().Replace(" ", "-").ToLower();
            return string.IsNullOrEmpty(Folder) ? FileName : Folder + "/" + FileName;
        }

        private Azure.Storage.Blobs.BlobClient Blob(int ProjectId, string FileName)
        {
            // The container is not created here; only SaveDocument creates it.
            return new BlobContainerClient(Storage.ConnectionString, ProjectId.ToString()).GetBlobClient(BlobName(FileName));
        }
    }
}
