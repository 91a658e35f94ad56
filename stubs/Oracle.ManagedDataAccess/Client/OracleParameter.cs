// Stands for Oracle.ManagedDataAccess.Client.OracleParameter of the Oracle managed client: a
// named, typed value bound to a command.
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleParameter
    {
        public string ParameterName { get; set; }
        public OracleDbType OracleDbType { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public object Value { get; set; }

        public OracleParameter(string ParameterName, OracleDbType Type)
        {
            this.ParameterName = ParameterName;
            this.OracleDbType = Type;
        }
    }
}
