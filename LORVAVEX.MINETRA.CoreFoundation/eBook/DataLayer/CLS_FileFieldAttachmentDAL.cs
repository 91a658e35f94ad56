using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    /// <summary>
    /// Files attached to a field of a book document (dbfile_field_attach): one per book, section
    /// (E header, D detail), document and field.
    /// </summary>
    public class CLS_FileFieldAttachmentDAL
    {
        public const string TableName = "dbfile_field_attach";

        public string ConnectionString { get; set; }

        public CLS_FileFieldAttachmentDAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The attachment's FileName and FileData; null when the field has none.
        /// </summary>
        public DataRow GetAttachment(int BookId, string Section, int DocumentId, string FieldName)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(
                "SELECT TOP 1 FileName, FileData FROM " + TableName + " WHERE BookId = @BookId AND Section = @Section AND DocumentId = @DocumentId AND FieldName = @FieldName ORDER BY Id DESC",
                ConnectionString, new SqlParameter("@BookId", BookId), new SqlParameter("@Section", Section ?? "E"),
                new SqlParameter("@DocumentId", DocumentId), new SqlParameter("@FieldName", FieldName ?? String.Empty));
            return table.Rows.Count == 0 ? null : table.Rows[0];
        }

        /// <summary>
        /// Attaches the file to the field of the document; the latest attachment is the one read.
        /// </summary>
        public void SaveAttachment(int BookId, string Section, int DocumentId, string FieldName, string FileName, byte[] FileData)
        {
            SqlHelper.ExecuteDatatableWithParameters(
                "INSERT INTO " + TableName + " (BookId, Section, DocumentId, FieldName, FileName, FileData) VALUES (@BookId, @Section, @DocumentId, @FieldName, @FileName, @FileData)",
                ConnectionString, new SqlParameter("@BookId", BookId), new SqlParameter("@Section", Section ?? "E"), new SqlParameter("@DocumentId", DocumentId),
                new SqlParameter("@FieldName", FieldName ?? String.Empty), new SqlParameter("@FileName", (object)FileName ?? DBNull.Value),
                new SqlParameter("@FileData", SqlDbType.VarBinary, -1) { Value = (object)FileData ?? DBNull.Value });
        }
    }
}
