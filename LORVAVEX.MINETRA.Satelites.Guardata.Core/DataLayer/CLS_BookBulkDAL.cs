using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// Books refilled at once: their documents replaced by the rows of a table (its columns named
    /// as the book's fields), numbered from 1, in one transaction.
    /// </summary>
    public class CLS_BookBulkDAL : CLS_BaseDataObject
    {
        /// <summary>
        /// A null or empty value leaves the base class's connection string in place.
        /// </summary>
        public CLS_BookBulkDAL(string ConnectionString)
        {
            if (!string.IsNullOrEmpty(ConnectionString))
                this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Returns the documents written.
        /// </summary>
        public int ReplaceBookRows(string BookName, DataTable Rows)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            string table = maestra.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            // Works on a copy, so the caller's table doesn't get the added columns. Rows must not
            // already have any of them, or Add throws.
            DataTable documents = Rows.Copy();
            // The rows already exist when the columns are added, so they hold DBNull there. The
            // loop below copies each DefaultValue into them.
            documents.Columns.Add("CVE_BLOQ", typeof(int)).DefaultValue = maestra.GetBookIdbyTableName(table);
            documents.Columns.Add("NUM_DOC", typeof(int));
            // One timestamp is taken for every row of the refill.
            documents.Columns.Add("FHA_ALTA", typeof(DateTime)).DefaultValue = DateTime.Now;
            documents.Columns.Add("USUARIO", typeof(string)).DefaultValue = PROCNASA.GLOBAL.gUsuario == null ? "" : PROCNASA.GLOBAL.gUsuario.Iniciales;
            for (int i = 0; i < documents.Rows.Count; i++)
            {
                documents.Rows[i]["CVE_BLOQ"] = documents.Columns["CVE_BLOQ"].DefaultValue;
                // Numbers run 1..n in the order of Rows, replacing whatever numbers the book had
                // before.
                documents.Rows[i]["NUM_DOC"] = i + 1;
                documents.Rows[i]["FHA_ALTA"] = documents.Columns["FHA_ALTA"].DefaultValue;
                documents.Rows[i]["USUARIO"] = documents.Columns["USUARIO"].DefaultValue;
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    // The delete and the bulk copy share the transaction. A failure before Commit
                    // leaves the old documents in place.
                    new SqlCommand(string.Format("DELETE FROM [{0}]", table), connection, transaction).ExecuteNonQuery();
                    // A timeout of 0 means no time limit.
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction) { DestinationTableName = string.Format("[{0}]", table), BulkCopyTimeout = 0 })
                    {
                        // Maps columns by name, so their order doesn't matter, but every column
                        // must exist in the table.
                        foreach (DataColumn column in documents.Columns)
                            bulkCopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                        bulkCopy.WriteToServer(documents);
                    }
                    transaction.Commit();
                }
            }
            // An empty Rows empties the book and returns 0.
            return documents.Rows.Count;
        }
    }
}
