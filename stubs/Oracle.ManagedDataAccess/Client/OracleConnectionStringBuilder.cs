// Stands for Oracle.ManagedDataAccess.Client.OracleConnectionStringBuilder of the Oracle managed
// client: builds the "Data Source=...;User Id=...;Password=...;Connection Timeout=..." string.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource
        {
            get { return Get("Data Source"); }
            set { this["Data Source"] = value; }
        }

        public string UserID
        {
            get { return Get("User Id"); }
            set { this["User Id"] = value; }
        }

        public string Password
        {
            get { return Get("Password"); }
            set { this["Password"] = value; }
        }

        public int ConnectionTimeout
        {
            get { return ContainsKey("Connection Timeout") ? System.Convert.ToInt32(this["Connection Timeout"]) : 15; }
            set { this["Connection Timeout"] = value; }
        }

        public OracleConnectionStringBuilder() { }

        public OracleConnectionStringBuilder(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        private string Get(string Key)
        {
            return ContainsKey(Key) ? System.Convert.ToString(this[Key]) : string.Empty;
        }
    }
}
