using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// Reads and attaches the file of a field of a book document.
    /// </summary>
    public class CLS_FileFieldAttachmentBAL
    {
        private readonly CLS_FileFieldAttachmentDAL FileFieldAttachmentDAL = new CLS_FileFieldAttachmentDAL();

        public string ConnectionString
        {
            get { return FileFieldAttachmentDAL.ConnectionString; }
            set { FileFieldAttachmentDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The file's content; null when the field has no file.
        /// </summary>
        public byte[] GetFileData(int BookId, string Section, int DocumentId, string FieldName)
        {
            DataRow Row = FileFieldAttachmentDAL.GetAttachment(BookId, Section, DocumentId, FieldName);
            return Row == null || Row["FileData"] == DBNull.Value ? null : (byte[])Row["FileData"];
        }

        /// <summary>
        /// The file's name; empty when the field has no file.
        /// </summary>
        public string GetFileName(int BookId, string Section, int DocumentId, string FieldName)
        {
            DataRow Row = FileFieldAttachmentDAL.GetAttachment(BookId, Section, DocumentId, FieldName);
            return Row == null || Row["FileName"] == DBNull.Value ? String.Empty : Row["FileName"].ToString();
        }

        /// <summary>
        /// Attaches the file (its name and content) to the field of the document.
        /// </summary>
        public void SaveFile(int BookId, string Section, int DocumentId, string FieldName, string FileName, byte[] FileData)
        {
            FileFieldAttachmentDAL.SaveAttachment(BookId, Section, DocumentId, FieldName, FileName, FileData);
        }
    }
}
