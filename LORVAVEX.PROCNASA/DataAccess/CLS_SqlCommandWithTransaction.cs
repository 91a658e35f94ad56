using System.Data.SqlClient;

namespace LORVAVEX.PROCNASA.DataAccess
{
    /// <summary>
    /// An open connection with a transaction begun on it, so that several saves run as one unit:
    /// each command it creates joins the transaction, and the caller commits or rolls back.
    /// </summary>
    public class CLS_SqlCommandWithTransaction
    {
        public SqlConnection Connection { get; private set; }
        public SqlTransaction Transaction { get; private set; }

        public CLS_SqlCommandWithTransaction(string ConnectionString)
        {
            Connection = new SqlConnection(ConnectionString);
            Connection.Open();
            Transaction = Connection.BeginTransaction();
        }

        public SqlCommand CreateCommand(string Sql)
        {
            return new SqlCommand(Sql, Connection, Transaction);
        }

        public void Commit()
        {
            Transaction.Commit();
            Connection.Close();
        }

        public void Rollback()
        {
            Transaction.Rollback();
            Connection.Close();
        }
    }
}
