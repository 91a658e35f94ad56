// Stands for Oracle.ManagedDataAccess.Client.OracleDataAdapter of the Oracle managed client:
// fills a table from its command, which needs an open connection.
using System;
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleDataAdapter
    {
        public OracleCommand SelectCommand { get; set; }

        public OracleDataAdapter(OracleCommand SelectCommand)
        {
            this.SelectCommand = SelectCommand;
        }

        public int Fill(DataSet DataSet, string SrcTable)
        {
            if (SelectCommand.Connection == null || SelectCommand.Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Connection must be open for this operation");
            }
            // An open connection needs a reachable server, which Open never gives in this build.
            SelectCommand.Connection.Open();
            return 0;
        }
    }
}
