using System;
using System.Data;
using System.Data.SqlClient;
using AZCopyStorage.ConfigBlob.Entities;
using LORVAVEX.PROCNASA.DataAccess;

namespace AZCopyStorage.ConfigBlob.Common
{
    /// <summary>
    /// Reads the storage configuration of a book field from StorageFileConfigurations of a
    /// project's eBook database.
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// Rows live in the project's eBook database; a general row has BookId 0 and applies to
        /// every field without a row of its own.
        /// </summary>
        public const string TableName = "StorageFileConfigurations";
        public const string DefaultLogTableName = "StorageFiles";

        public string ConnectionString { get; set; }

        public ConfigHelper(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// The configuration of the book field; without one, the general configuration (BookId
        /// 0); without that either, the database's own file log. The connection string comes back
        /// decrypted.
        /// </summary>
        public DocumentConnection GetOrDefaultConfiguration(FilterConnection Filter)
        {
            // The field's own row and the general row both match. With ORDER BY BookId DESC and
            // TOP 1, the field's row wins whenever its BookId is above 0. A null FieldName is sent
            // as empty text, so it matches only rows whose FieldName is empty.
            DataTable dt = SqlHelper.ExecuteDatatableWithParameters(
                "SELECT TOP 1 BookId, FieldName, ConnectionType, ConnectionString, ContainerName, LogTableName FROM " + TableName +
                " WHERE (BookId = @BookId AND FieldName = @FieldName) OR BookId = 0 ORDER BY BookId DESC",
                ConnectionString, new SqlParameter("@BookId", Filter.BookId), new SqlParameter("@FieldName", Filter.FieldName ?? string.Empty));
            // With no row at all, files stay in the project database and are logged in
            // StorageFiles.
            if (dt.Rows.Count == 0)
            {
                return new DocumentConnection { BookId = Filter.BookId, FieldName = Filter.FieldName, Type = ConnectionType.DataBase, LogTableName = DefaultLogTableName };
            }
            DataRow Row = dt.Rows[0];
            // A null or blank LogTableName falls back to StorageFiles, the same as a missing row.
            string LogTableName = Row["LogTableName"] == DBNull.Value ? string.Empty : Row["LogTableName"].ToString().Trim();
            // BookId and FieldName always come from the filter, so a result built from the general
            // row still names the field that was asked for.
            return new DocumentConnection
            {
                BookId = Filter.BookId,
                FieldName = Filter.FieldName,
                Type = Row["ConnectionType"] == DBNull.Value ? ConnectionType.DataBase : (ConnectionType)Convert.ToInt32(Row["ConnectionType"]),
                ConnectionString = Row["ConnectionString"] == DBNull.Value ? string.Empty : AESHelper.Decrypt(Row["ConnectionString"].ToString().Trim()),
                Container = Row["ContainerName"] == DBNull.Value ? string.Empty : Row["ContainerName"].ToString().Trim(),
                LogTableName = string.IsNullOrWhiteSpace(LogTableName) ? DefaultLogTableName : LogTableName
            };
        }
    }
}
