using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    /// <summary>
    /// The helps (lists of values) that report filters offer, kept in dbtab_est (found and added
    /// through CLS_TAB_EST).
    /// </summary>
    public class CLS_HELP : CLS_TAB_EST
    {
        /// <summary>
        /// Id of the help with that description; 0 when there is none.
        /// </summary>
        public int GetHelpId(string Description)
        {
            DataTable help = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 Id FROM dbtab_est WHERE Description = @Description ORDER BY Id", ConnectionString, new SqlParameter("@Description", Description ?? ""));
            return help.Rows.Count == 0 ? 0 : Convert.ToInt32(help.Rows[0]["Id"]);
        }
    }
}
