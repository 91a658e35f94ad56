// Stands for Oracle.ManagedDataAccess.Client.OracleCommand of the Oracle managed client: the
// text or stored function to run on a connection, with its parameters.
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleCommand
    {
        public OracleConnection Connection { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public bool BindByName { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();
    }
}
