/*
 * Builds Hashtables from dbPROJECT_PERMIT_GROUPS in both directions. GetProjectPermissions maps
 * each PROJECT_CODE to its PERMIT flag for one group, and GetPermissionsByProject maps each
 * GROUP_CODE to its flag for one project. Both format the code into the select through EscapeSql
 * and turn a DBNull PERMIT into false.
 */
using System;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.CORP.EntityObjects;
using System.Diagnostics;
using System.Collections;
using Microsoft.VisualBasic;

namespace LORVAVEX.MINETRA.CoreFoundation.ABCP.DataLayer
{
    /// <summary>
    /// Reads which groups may access which projects in dbPROJECT_PERMIT_GROUPS, using the Minetra
    /// connection.
    /// </summary>
    public class CLS_ProjectPermitGroup {
        #region " Atributos "

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ConnectionString;
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }
        #endregion

        /// <summary>
        /// A connection string is set only when a Minetra server is configured. Otherwise it stays
        /// null.
        /// </summary>
        public CLS_ProjectPermitGroup() {
            if (PROCNASA.GLOBAL.CONFIG_CORP != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG_CORP.DbMinetraServer))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG_CORP.DbMinetraConnectionString;
            }
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a '...' literal; null becomes an empty
        /// string.
        /// </summary>
        private static string EscapeSql(string Value)
        {
            return (Value ?? "").Replace("'", "''");
        }

        public Hashtable GetProjectPermissions(string GroupCode)
        {

            Hashtable ProjectPermissions = new Hashtable();

            string strSql = string.Format("SELECT * FROM dbPROJECT_PERMIT_GROUPS WHERE GROUP_CODE = '{0}'", EscapeSql(GroupCode));

            var result = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
            if (result != null && result.Rows.Count > 0)
            {

                foreach (DataRow row in result.Rows)
                {

                    // Hashtable.Add throws on a repeated PROJECT_CODE. There is no try block here,
                    // so query errors and duplicate-key errors reach the caller unwrapped.
                    ProjectPermissions.Add(row["PROJECT_CODE"],
                                           (Information.IsDBNull(row["PERMIT"]) ? (object)false : row["PERMIT"]));

                }

            }

            return ProjectPermissions;
        }

        /// <summary>
        /// Returns the Hashtable typed as object, so callers must cast it. Errors are rewrapped
        /// with a GetPermissionsByProject: prefix, and a repeated GROUP_CODE makes Add throw into
        /// that handler.
        /// </summary>
        public object GetPermissionsByProject(string ProjectKey)
        {

            Hashtable GroupPermissions = new Hashtable();

            try
            {

                string strSql = string.Format("SELECT * FROM dbPROJECT_PERMIT_GROUPS WHERE PROJECT_CODE = '{0}'", EscapeSql(ProjectKey));

                var result = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                if (result != null && result.Rows.Count > 0)
                {

                    foreach (DataRow row in result.Rows)
                    {

                        GroupPermissions.Add(row["GROUP_CODE"],
                                             (Information.IsDBNull(row["PERMIT"]) ? (object)false : row["PERMIT"]));

                    }

                }

                return GroupPermissions;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetPermissionsByProject: {0}", ex.Message));
            }

        }

    }
}
