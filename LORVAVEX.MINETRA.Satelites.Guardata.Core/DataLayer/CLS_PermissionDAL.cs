using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The permissions granted to the users (dbtabpermit: cveuser, cvesist, permiso) in the
    /// password database.
    /// </summary>
    public class CLS_PermissionDAL : CLS_BaseDataObject
    {
        public CLS_PermissionDAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.PassConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.PassConnectionString;
        }

        /// <summary>
        /// The indexes of the permissions the user holds over the system.
        /// </summary>
        public List<int> GetUserPermissions(int UserId, int SystemId)
        {
            DataTable table = ExecuteDatatable("SELECT permiso FROM dbtabpermit WHERE cveuser = @User AND cvesist = @System",
                new[] { new SqlParameter("@User", UserId), new SqlParameter("@System", SystemId) }, null);
            return table.Rows.Cast<DataRow>().Where(Row => !(Row["permiso"] is DBNull)).Select(Row => Convert.ToInt32(Row["permiso"])).ToList();
        }
    }
}
