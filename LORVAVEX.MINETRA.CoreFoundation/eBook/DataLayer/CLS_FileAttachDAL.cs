using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    /// <summary>
    /// The attached files of the eBook database (dbfile_attach).
    /// </summary>
    public class CLS_FileAttachDAL
    {
        public string ConnectionString { get; set; }

        public CLS_FileAttachDAL()
        {
            // Only a non-empty system connection string is taken; otherwise ConnectionString stays
            // null.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Adds the file (Id 0) or replaces it; returns its Id.
        /// </summary>
        public int Save(CLS_FileAttachInfo Info)
        {
            // An Id above 0 overwrites every column, FileData included. Both branches return the
            // Id as one row, and an update of an Id no row has still returns that Id.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(Info.Id > 0
                    ? "UPDATE dbfile_attach SET ProgramSec = @ProgramSec, IdSec = @IdSec, AttachDate = @AttachDate, FileName = @FileName, ContentType = @ContentType, FileData = @FileData WHERE Id = @Id; SELECT @Id AS Id;"
                    : "INSERT INTO dbfile_attach (ProgramSec, IdSec, AttachDate, FileName, ContentType, FileData) VALUES (@ProgramSec, @IdSec, @AttachDate, @FileName, @ContentType, @FileData); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString,
                new SqlParameter("@Id", Info.Id),
                new SqlParameter("@ProgramSec", (object)Info.ProgramSec ?? DBNull.Value),
                new SqlParameter("@IdSec", Info.IdSec),
                new SqlParameter("@AttachDate", Info.AttachDate < new DateTime(1753, 1, 1) ? DateTime.Now : Info.AttachDate),
                new SqlParameter("@FileName", (object)Info.FileName ?? DBNull.Value),
                new SqlParameter("@ContentType", (object)Info.ContentType ?? DBNull.Value),
                new SqlParameter("@FileData", SqlDbType.VarBinary, -1) { Value = (object)Info.FileData ?? DBNull.Value });
            // The Id is also written back into Info.
            Info.Id = Convert.ToInt32(table.Rows[0]["Id"]);
            return Info.Id;
        }

        /// <summary>
        /// The file with that Id, with its data only when WithData; null when there is none.
        /// </summary>
        public CLS_FileAttachInfo GetFileAttach(int Id, bool WithData)
        {
            // Without WithData, FileData is left out of the SELECT so the file is not read, and
            // GetFirst checks for the column.
            return GetFirst(string.Format("SELECT TOP 1 Id, ProgramSec, IdSec, AttachDate, FileName, ContentType{0} FROM dbfile_attach WHERE Id = @Id", WithData ? ", FileData" : ""),
                new SqlParameter("@Id", Id));
        }

        /// <summary>
        /// The latest file attached to document IdSec of ProgramSec, with its data only when
        /// WithData; null when there is none.
        /// </summary>
        public CLS_FileAttachInfo GetFileAttach(string ProgramSec, int IdSec, bool WithData)
        {
            // When a document has several files, the highest Id, the one inserted last, is
            // returned.
            return GetFirst(string.Format("SELECT TOP 1 Id, ProgramSec, IdSec, AttachDate, FileName, ContentType{0} FROM dbfile_attach WHERE ProgramSec = @ProgramSec AND IdSec = @IdSec ORDER BY Id DESC", WithData ? ", FileData" : ""),
                new SqlParameter("@ProgramSec", (object)ProgramSec ?? DBNull.Value), new SqlParameter("@IdSec", IdSec));
        }

        private CLS_FileAttachInfo GetFirst(string Sql, params SqlParameter[] Parameters)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, Parameters);
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            // A NULL IdSec gives 0, a NULL AttachDate gives DateTime.MinValue, and NULL texts give
            // "". FileData is null when the column was not selected or is NULL.
            return new CLS_FileAttachInfo
            {
                Id = Convert.ToInt32(row["Id"]),
                ProgramSec = Convert.ToString(row["ProgramSec"]),
                IdSec = row["IdSec"] is DBNull ? 0 : Convert.ToInt32(row["IdSec"]),
                AttachDate = row["AttachDate"] is DBNull ? DateTime.MinValue : Convert.ToDateTime(row["AttachDate"]),
                FileName = Convert.ToString(row["FileName"]),
                ContentType = Convert.ToString(row["ContentType"]),
                FileData = table.Columns.Contains("FileData") && !(row["FileData"] is DBNull) ? (byte[])row["FileData"] : null
            };
        }
    }
}
