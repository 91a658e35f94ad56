/*
 * Reads log rows filtered by module and form into a DataTable, renaming the columns through SQL
 * aliases.
 */
using System;
using System.Data;
using System.Text;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.DataLayer.SATProcess
{
    public class CLS_SATCanceledLog_DAL
    {
        public const string BookName = "dbBITACORA";

        public string ConnectionString { get; set; }
        public CLS_SATCanceledLog_DAL(string connectionString = "")
        {
            ConnectionString = (string.IsNullOrWhiteSpace(connectionString)) ? CONFIG.EstuderConnectionString : connectionString;
        }

        public DataTable GetCanceledLog()
        {
            try
            {
                StringBuilder query = new StringBuilder();

                query.AppendLine("SELECT FHABITA AS [FECHA_VERIFACION], DESCBITA AS [DESCRIPTION], USRNAMEBITA AS [USUARIO]");
                // The table name comes from the constant and both filter values are fixed
                // literals, so the query text never depends on input.
                query.AppendLine("FROM " + BookName);
                query.AppendLine("WHERE MODUBITA = 'SATPROCESS' AND FORMBITA = 'VERIFICACIONCANCELADOSAUTO'");

                return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString);
            }
            catch (Exception ex)
            {
                // Rethrows with the method name prefixed to the message; the original exception
                // and its stack trace are not kept as an inner exception.
                throw new Exception("GetCanceledLog: " + ex.Message);
            }
        }

    }
}
