using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.Clases;

namespace LORVAVEX.PROCNASA.DataAccess
{
    /// <summary>
    /// Runs SQL Server commands on a connection string and hands back tables, scalars and row
    /// counts. Every call opens and closes its own connection, but while CHKConnections is set a
    /// call on one of its databases runs on its open connection, inside its transaction.
    /// </summary>
    public class SqlHelper
    {
        public const int DefaultTimeout = 30;

        /// <summary>
        /// The connections a module's structure check (CHK) opened: every step then commits or rolls
        /// back together.
        /// </summary>
        public static CLS_CHKConnections CHKConnections { get; set; }

        public static DataTable ExecuteDatatable(string Sql, string ConnectionString, int Timeout = DefaultTimeout)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = new SqlCommand(Sql, connection, transaction) { CommandTimeout = Timeout })
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                {
                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
            });
        }

        /// <summary>
        /// Same as ExecuteDatatable, on a connection the caller opened and keeps (its #temp tables
        /// live as long as it does).
        /// </summary>
        public static DataTable ExecuteDatatable(string Sql, SqlConnection Connection, int Timeout = DefaultTimeout)
        {
            using (SqlCommand command = new SqlCommand(Sql, Connection) { CommandTimeout = Timeout })
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                DataTable table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Same as ExecuteDatatable, with the values of the hashtable (name, value) passed as SQL
        /// parameters.
        /// </summary>
        public static DataTable ExecuteDatatable(string Sql, Hashtable Parameters, string ConnectionString, int Timeout = DefaultTimeout)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = new SqlCommand(Sql, connection, transaction) { CommandTimeout = Timeout })
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                {
                    foreach (DictionaryEntry entry in Parameters)
                    {
                        command.Parameters.AddWithValue(entry.Key.ToString(), entry.Value ?? DBNull.Value);
                    }
                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
            });
        }

        /// <summary>
        /// Same as ExecuteDatatable, with the values passed as SQL parameters.
        /// </summary>
        public static DataTable ExecuteDatatableWithParameters(string Sql, string ConnectionString, params SqlParameter[] Parameters)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = new SqlCommand(Sql, connection, transaction) { CommandTimeout = DefaultTimeout })
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                {
                    command.Parameters.AddRange(Parameters);
                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
            });
        }

        public static int ExecuteNonQuery(string Sql, string ConnectionString, int Timeout = DefaultTimeout)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = new SqlCommand(Sql, connection, transaction) { CommandTimeout = Timeout })
                {
                    return command.ExecuteNonQuery();
                }
            });
        }

        /// <summary>
        /// Runs the statement on a connection the caller keeps open (its session's temporary
        /// tables live as long as it does); returns the rows affected.
        /// </summary>
        public static int ExecuteNonQuery(string Sql, SqlConnection Connection, int Timeout = DefaultTimeout)
        {
            using (SqlCommand command = new SqlCommand(Sql, Connection) { CommandTimeout = Timeout })
            {
                return command.ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string Sql, string ConnectionString, int Timeout = DefaultTimeout)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = new SqlCommand(Sql, connection, transaction) { CommandTimeout = Timeout })
                {
                    return command.ExecuteScalar();
                }
            });
        }

        /// <summary>
        /// Runs a stored procedure whose parameters come as name/value pairs ("@Name" keys).
        /// </summary>
        public static DataTable GetTableFromStoredProcedure(string ProcedureName, Hashtable Parameters, string ConnectionString, int Timeout = DefaultTimeout)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = CreateProcedureCommand(ProcedureName, Parameters, connection, Timeout))
                using (SqlDataAdapter adapter = new SqlDataAdapter(command))
                {
                    command.Transaction = transaction;
                    DataTable table = new DataTable();
                    adapter.Fill(table);
                    return table;
                }
            });
        }

        public static int ExecuteStoredProcedure(string ProcedureName, Hashtable Parameters, string ConnectionString, int Timeout = DefaultTimeout)
        {
            return Run(ConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = CreateProcedureCommand(ProcedureName, Parameters, connection, Timeout))
                {
                    command.Transaction = transaction;
                    return command.ExecuteNonQuery();
                }
            });
        }

        /// <summary>
        /// True when a routine of that name exists in the current project's database.
        /// </summary>
        public static bool StoreProcedureExists(string ProcedureName, string ConnectionString = null)
        {
            return Run(ConnectionString ?? GLOBAL.CONFIG.SystemConnectionString, (connection, transaction) =>
            {
                using (SqlCommand command = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.ROUTINES WHERE SPECIFIC_NAME = @Name", connection, transaction))
                {
                    command.Parameters.AddWithValue("@Name", ProcedureName);
                    return Convert.ToInt32(command.ExecuteScalar()) > 0;
                }
            });
        }

        /// <summary>
        /// SQL login when a user is given, Windows integrated security otherwise.
        /// </summary>
        public static string BuildSQLConnectionString(string Server, string User, string Password, string DataBase)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder { DataSource = Server ?? "", InitialCatalog = DataBase ?? "" };
            if (string.IsNullOrEmpty(User))
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = User;
                builder.Password = Password ?? "";
            }
            return builder.ConnectionString;
        }

        public static bool VerifyDatabaseConnection(string ConnectionString, int Timeout = 15)
        {
            try
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConnectionString) { ConnectTimeout = Timeout };
                using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
                {
                    connection.Open();
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool VerifyDatabaseConnection(string Server, string User, string Password, string DataBase)
        {
            return VerifyDatabaseConnection(BuildSQLConnectionString(Server, User, Password, DataBase));
        }

        public static bool VerifyDatabaseConnectionWithWindowsAuth(string Server, string DataBase)
        {
            return VerifyDatabaseConnection(BuildSQLConnectionString(Server, null, null, DataBase));
        }

        /// <summary>
        /// Runs the work on the CHK transaction of that database when there is one, else on a
        /// connection of its own, opened and closed here.
        /// </summary>
        private static T Run<T>(string ConnectionString, Func<SqlConnection, SqlTransaction, T> Work)
        {
            SqlTransaction transaction = CHKConnections?.GetTransaction(ConnectionString);
            if (transaction != null)
            {
                return Work(transaction.Connection, transaction);
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                return Work(connection, null);
            }
        }

        private static SqlCommand CreateProcedureCommand(string ProcedureName, Hashtable Parameters, SqlConnection Connection, int Timeout)
        {
            SqlCommand command = new SqlCommand(ProcedureName, Connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = Timeout };
            if (Parameters != null)
            {
                foreach (DictionaryEntry entry in Parameters)
                {
                    string name = entry.Key.ToString();
                    command.Parameters.AddWithValue(name.StartsWith("@") ? name : "@" + name, entry.Value ?? DBNull.Value);
                }
            }
            return command;
        }
    }
}
