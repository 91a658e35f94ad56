// Stands for Oracle.ManagedDataAccess.Client.OracleConnection of the Oracle managed client. This
// build has no Oracle network client, so Open fails as it does when no listener answers
// (ORA-12541); the connection stays closed.
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection
    {
        public string ConnectionString { get; set; }
        public ConnectionState State { get; private set; } = ConnectionState.Closed;

        public OracleConnection() { }

        public OracleConnection(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public void Open()
        {
            string dataSource = new OracleConnectionStringBuilder(ConnectionString).DataSource;
            throw new OracleException(12541, string.Format("TNS:no listener ({0})", dataSource));
        }

        public void Close()
        {
            State = ConnectionState.Closed;
        }
    }
}
