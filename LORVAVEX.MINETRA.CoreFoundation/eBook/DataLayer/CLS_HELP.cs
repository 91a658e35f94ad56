using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    /// <summary>
    /// The helps (lists of values) that report filters offer, kept in dbtab_est.
    /// </summary>
    public class CLS_HELP
    {
        public string ConnectionString { get; set; }

        public CLS_HELP()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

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
