using System.Collections;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The status of the projects of the configuration (EmpresasProyectosConfig.xml): each
    /// project's summaries come from the stored procedures of the system database, which read the
    /// project's databases; the consolidated tables of all projects are kept in the system database.
    /// </summary>
    public class CLS_EstatusProyectos_DAL
    {
        public string ConnectionString { get; set; }

        public CLS_EstatusProyectos_DAL()
        {
            if (CONFIG != null) ConnectionString = CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// A summary of one project, by the stored procedure named.
        /// </summary>
        public DataTable GetResumen(string ProcedureName, string EbookDatabase, string EstuderDatabase = null)
        {
            Hashtable Parameters = new Hashtable();
            Parameters.Add("@EbookDatabase", EbookDatabase);
            if (EstuderDatabase != null)
                Parameters.Add("@EstuderDatabase", EstuderDatabase);
            return SqlHelper.GetTableFromStoredProcedure(ProcedureName, Parameters, ConnectionString, 900);
        }

        /// <summary>
        /// True when the system database holds the consolidated tables (ESTATUSPROYECTOSGENERAL).
        /// </summary>
        public bool ExistConsolidado()
        {
            return SqlHelper.ExecuteDatatableWithParameters("SELECT OBJECT_ID(@Tabla, 'U') AS Id", ConnectionString, new SqlParameter("@Tabla", "ESTATUSPROYECTOSGENERAL")).Rows[0]["Id"] != System.DBNull.Value;
        }

        /// <summary>
        /// Replaces the rows of a consolidated table with the table given (its columns by name).
        /// </summary>
        public void InsertBulk(DataTable Table, string TableName)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    using (SqlCommand delete = new SqlCommand("DELETE FROM [" + TableName + "]", connection, transaction))
                        delete.ExecuteNonQuery();
                    using (SqlBulkCopy bulk = new SqlBulkCopy(connection, SqlBulkCopyOptions.Default, transaction) { DestinationTableName = "[" + TableName + "]", BulkCopyTimeout = 900 })
                    {
                        foreach (DataColumn column in Table.Columns)
                            bulk.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                        bulk.WriteToServer(Table);
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// The rows of a consolidated table.
        /// </summary>
        public DataTable GetConsolidado(string TableName)
        {
            return SqlHelper.ExecuteDatatable("SELECT * FROM [" + TableName + "]", ConnectionString, 900);
        }
    }
}
