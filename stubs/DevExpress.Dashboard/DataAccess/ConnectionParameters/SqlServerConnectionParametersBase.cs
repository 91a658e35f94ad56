// Stands in for DevExpress (DevExpress.DataAccess.ConnectionParameters.SqlServerConnectionParametersBase):
// the server, database and SQL Server login a data source connects with.
using System.Data.SqlClient;

namespace DevExpress.DataAccess.ConnectionParameters
{
    public abstract class SqlServerConnectionParametersBase : DataConnectionParametersBase
    {
        public string ServerName { get; set; } = "";
        public string DatabaseName { get; set; } = "";
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";

        /// <summary>
        /// The connection string for these parameters.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return new SqlConnectionStringBuilder { DataSource = ServerName, InitialCatalog = DatabaseName, UserID = UserName, Password = Password }.ConnectionString;
            }
        }
    }
}
