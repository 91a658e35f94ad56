using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace SATProcessCore.DataLayer
{
    /// <summary>
    /// Reads from the database what the service's helpers (Global.Funciones) compare.
    /// </summary>
    public class CLS_Funciones_DAL
    {
        /// <summary>
        /// The version a stored procedure carries in its text ([VERSION=a.b.c.d]); empty when the
        /// procedure does not exist or carries none.
        /// </summary>
        public string GetSPVersion(string sp_name, string connection_string)
        {
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT OBJECT_DEFINITION(OBJECT_ID(@Name)) AS DEFINITION", connection_string, new SqlParameter("@Name", sp_name ?? ""));
            if (table.Rows.Count == 0)
            {
                return string.Empty;
            }
            return Global.Funciones.GetVersionFromText(table.Rows[0]["DEFINITION"] as string);
        }
    }
}
