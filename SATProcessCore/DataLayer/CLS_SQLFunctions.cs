using System;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace SATProcessCore.DataLayer
{
    /// <summary>
    /// SQL helpers the service's data classes share on one connection string: book table names,
    /// document numbers and time-out detection.
    /// </summary>
    public class CLS_SQLFunctions
    {
        private const int TimeOut = 999;

        public string ConnectionString { get; set; }

        public CLS_SQLFunctions(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public string GetHeaderTableName(string BookName)
        {
            return new CLS_MAESTRA { ConnectionString = this.ConnectionString }.GetHeaderTableName(BookName);
        }

        /// <summary>
        /// Numbers the rows of the book that match Condition and have no document number yet (NULL
        /// or 0) with the next NUM_DOC, and returns the highest NUM_DOC the matching rows hold (0
        /// when none).
        /// </summary>
        public int UpdateNumDocByTableName(string BookName, string Condition)
        {
            string TableName = GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(TableName)) throw new Exception(string.Format("No existe el libro {0}.", BookName));
            string Sql = string.Format("SET XACT_ABORT ON; BEGIN TRAN; " +
                "DECLARE @NUM_DOC INT; SELECT @NUM_DOC = ISNULL(MAX(ABS(NUM_DOC)), 0) + 1 FROM [{0}] WITH (UPDLOCK, HOLDLOCK); " +
                "UPDATE [{0}] SET NUM_DOC = @NUM_DOC WHERE ISNULL(NUM_DOC, 0) = 0 AND ({1}); " +
                "COMMIT; SELECT ISNULL(MAX(NUM_DOC), 0) FROM [{0}] WHERE NUM_DOC > 0 AND ({1});", TableName, Condition);
            return Convert.ToInt32(SqlHelper.ExecuteScalar(Sql, this.ConnectionString, TimeOut));
        }

        /// <summary>
        /// Stamps NumDoc on the rows of the detail table that match Condition. Returns the rows
        /// changed.
        /// </summary>
        public int UpdateDetailNumDoc(string DetailTableName, string Condition, int NumDoc)
        {
            using (SqlConnection connection = new SqlConnection(this.ConnectionString))
            using (SqlCommand command = new SqlCommand(string.Format("UPDATE [{0}] SET NUM_DOC = @NUM_DOC WHERE {1}", DetailTableName, Condition), connection) { CommandTimeout = TimeOut })
            {
                command.Parameters.AddWithValue("@NUM_DOC", NumDoc);
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// True when an error message is SQL Server's (or the network's) time-out, so the caller can
        /// wait and try again.
        /// </summary>
        public bool IsATimeOut(string Message)
        {
            if (string.IsNullOrWhiteSpace(Message)) return false;
            string Text = Message.ToLowerInvariant();
            return Text.Contains("timeout") || Text.Contains("time-out") || Text.Contains("tiempo de espera");
        }
    }
}
