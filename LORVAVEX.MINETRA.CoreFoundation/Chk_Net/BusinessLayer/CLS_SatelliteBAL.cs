using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    /// <summary>
    /// The satellites installed in a project's eBook database (DBSATELLITES).
    /// </summary>
    public class CLS_SatelliteBAL
    {
        public string ConnectionString { get; set; }

        public CLS_SatelliteBAL()
        {
            // Only a non-empty system connection string is taken. Otherwise ConnectionString stays
            // null until the caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The satellite of that name; null when it is not installed.
        /// </summary>
        public CLS_SatelliteInfo GetSatellite(string Name)
        {
            // A null Name is sent as an empty string, so the parameter always carries a value.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT NAME, VERSION, SERIALKEY FROM DBSATELLITES WHERE NAME = @Name", ConnectionString, new SqlParameter("@Name", Name ?? ""));
            if (table.Rows.Count == 0)
            {
                return null;
            }
            // Only the first row is read when several share the name. The query has no ORDER BY,
            // so which row that is is not fixed.
            DataRow row = table.Rows[0];
            return new CLS_SatelliteInfo { Name = Convert.ToString(row["NAME"]), Version = Convert.ToString(row["VERSION"]), SerialKey = Convert.ToString(row["SERIALKEY"]) };
        }
    }
}
