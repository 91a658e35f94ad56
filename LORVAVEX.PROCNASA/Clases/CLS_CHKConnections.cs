using System;
using System.Data.SqlClient;

namespace LORVAVEX.PROCNASA.Clases
{
    /// <summary>
    /// The connections a module's structure check (CHK) works on: the eBook (system), password and
    /// Estuder databases, each opened with a transaction of its own, committed or rolled back
    /// together at the end. The connection strings default to the current project's.
    /// </summary>
    public class CLS_CHKConnections
    {
        public string SystemConnectionString;
        public string PassConnectionString;
        public string EstuderConnectionString;

        /// <summary>
        /// Null while the database has no connection string (or the transactions are not started).
        /// </summary>
        public SqlTransaction SystemTransaction { get; private set; }
        public SqlTransaction PassTransaction { get; private set; }
        public SqlTransaction EstuderTransaction { get; private set; }

        public CLS_CHKConnections()
        {
            SystemConnectionString = GLOBAL.CONFIG?.SystemConnectionString;
            PassConnectionString = GLOBAL.CONFIG?.PassConnectionString;
            EstuderConnectionString = GLOBAL.CONFIG?.EstuderConnectionString;
        }

        /// <summary>
        /// Opens each database that has a connection string and begins its transaction; on a
        /// failure the ones already open are rolled back and closed.
        /// </summary>
        public void StartConnectionsAndTransactions()
        {
            try
            {
                SystemTransaction = Begin(SystemConnectionString);
                PassTransaction = Begin(PassConnectionString);
                EstuderTransaction = Begin(EstuderConnectionString);
            }
            catch (Exception)
            {
                CloseWithRollBack();
                throw;
            }
        }

        /// <summary>
        /// The open transaction on that connection string; null when none of the three is.
        /// </summary>
        public SqlTransaction GetTransaction(string ConnectionString)
        {
            if (string.IsNullOrEmpty(ConnectionString)) return null;
            if (SystemTransaction != null && ConnectionString == SystemConnectionString) return SystemTransaction;
            if (PassTransaction != null && ConnectionString == PassConnectionString) return PassTransaction;
            if (EstuderTransaction != null && ConnectionString == EstuderConnectionString) return EstuderTransaction;
            return null;
        }

        public void CloseWithCommit()
        {
            Close(true);
        }

        public void CloseWithRollBack()
        {
            Close(false);
        }

        /// <summary>
        /// Ends every transaction, closes the connections and lets go of the shared helper's
        /// reference, so later commands open connections of their own again.
        /// </summary>
        private void Close(bool Commit)
        {
            try
            {
                SystemTransaction = End(SystemTransaction, Commit);
                PassTransaction = End(PassTransaction, Commit);
                EstuderTransaction = End(EstuderTransaction, Commit);
            }
            finally
            {
                if (ReferenceEquals(DataAccess.SqlHelper.CHKConnections, this))
                {
                    DataAccess.SqlHelper.CHKConnections = null;
                }
            }
        }

        private static SqlTransaction Begin(string ConnectionString)
        {
            if (string.IsNullOrEmpty(ConnectionString)) return null;
            SqlConnection connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection.BeginTransaction();
        }

        private static SqlTransaction End(SqlTransaction Transaction, bool Commit)
        {
            if (Transaction == null) return null;
            SqlConnection connection = Transaction.Connection;
            try
            {
                if (Commit) Transaction.Commit(); else Transaction.Rollback();
            }
            finally
            {
                connection?.Dispose();
            }
            return null;
        }
    }
}
