/*
 * Reads and saves per-user project permissions in dbProjectPermit, filtered on the iniciales
 * column, through SqlHelper with the instance's connection string. Three readers run the same
 * select and differ only in the shape they return. One gives a Hashtable of ProjectId to Permit,
 * one a list of (ProjectKey, Permit, Nivel) tuples with defaults for nulls, and one a list of
 * CLS_ProjectPermission_Info objects that GetProjectPermission builds row by row.
 * SaveProjectPermitions writes a Hashtable of ProjectId to flag back as a single batch of
 * update-or-insert statements. Text values are passed through EscapeSql before they are formatted
 * into the SQL.
 */
using System;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.CORP.EntityObjects;
using System.Collections.Generic;
using System.Diagnostics;
using System.Collections;
using Microsoft.VisualBasic;

namespace LORVAVEX.MINETRA.CoreFoundation.ABCP.DataLayer {

    public class CLS_ProjectPermit {

        /// <summary>
        /// Left null when the default constructor finds no CONFIG or an empty PassConnectionString.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ConnectionString;
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }

        public CLS_ProjectPermit() {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.PassConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.PassConnectionString;
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a '...' literal; null becomes empty, so a null
        /// Iniciales matches rows whose iniciales is ''.
        /// </summary>
        private static string EscapeSql(string Value)
        {
            return (Value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Public entry point that returns the ProjectId-keyed Hashtable form.
        /// </summary>
        public Hashtable GetProjectPermitions(string Iniciales)
        {
            return GetProjectPermitionsDbPass(Iniciales);
        }

        private Hashtable GetProjectPermitionsDbPass(string Iniciales)
        {

            Hashtable ProjectPermitions = new Hashtable();

            string strSql = string.Format("select * from dbProjectPermit where iniciales = '{0}'", EscapeSql(Iniciales));

            var result = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
            if (result != null && result.Rows.Count > 0)
            {

                foreach (DataRow row in result.Rows)
                {

                    // Keys are the raw ProjectId values, and a DBNull Permit becomes false.
                    // Hashtable.Add throws if the same ProjectId appears twice for these initials.
                    // There is no try block here, so query errors reach the caller unwrapped.
                    ProjectPermitions.Add(row["ProjectId"], (Information.IsDBNull(row["Permit"]) ? (object)false : row["Permit"]));

                }

            }

            return ProjectPermitions;
        }

        public List<(string projectKey, bool permit, int Level)> GetProjectPermitionsDbMinetra(string Iniciales)
        {

            List<(string projectKey, bool permit, int Level)> ProjectPermitions = new List<(string projectKey, bool permit, int Level)>();

            string strSql = string.Format("select * from dbProjectPermit where iniciales = '{0}'", EscapeSql(Iniciales));

            var result = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
            if (result != null && result.Rows.Count > 0)
            {

                foreach (DataRow row in result.Rows)
                {

                    // A DBNull Permit maps to false and a DBNull Nivel to 99; a DBNull ProjectKey
                    // becomes an empty string through Convert.ToString.
                    ProjectPermitions.Add(
                                    (Convert.ToString(row["ProjectKey"]),
                                     Convert.ToBoolean(row["Permit"] is DBNull ? (object)false : row["Permit"]),
                                     Convert.ToInt32(row["Nivel"] is DBNull ? (object)99 : row["Nivel"]))
                                         );

                }

            }

            return ProjectPermitions;
        }

        /// <summary>
        /// Returns an empty list without querying when the Minetra connection flag is not Yes or
        /// Iniciales is blank.
        /// </summary>
        public List<CLS_ProjectPermission_Info> GetProjectPermissions(string Iniciales)
        {

            try
            {

                List<CLS_ProjectPermission_Info> Permissions = new List<CLS_ProjectPermission_Info>();

                if (PROCNASA.GLOBAL.ConnectionExistsDbMinetra == CLS_ENUMERATORS.eBoolean.Yes && !string.IsNullOrWhiteSpace(Iniciales))
                {

                    string strSql = string.Format("select * from dbProjectPermit where iniciales = '{0}'", EscapeSql(Iniciales));

                    DataTable rsPermissions = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    if (rsPermissions != null && rsPermissions.Rows.Count > 0)
                    {
                        // Each row goes through GetProjectPermission, so a mapping failure
                        // surfaces as GetProjectPermissions: GetProjectPermission: followed by the
                        // original message.
                        foreach (DataRow rowPermission in rsPermissions.Rows)
                        {
                            CLS_ProjectPermission_Info permission = GetProjectPermission(rowPermission);
                            Permissions.Add(permission);
                        }

                    }

                }

                return Permissions;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetProjectPermissions: {0}", ex.Message));
            }

        }

        /// <summary>
        /// Returns true whenever it returns at all; batch errors are not caught here and propagate
        /// as SqlHelper throws them. An empty Hashtable passes an empty string to ExecuteNonQuery,
        /// and a null one throws before any SQL is built.
        /// </summary>
        public bool SaveProjectPermitions(string Iniciales, Hashtable ProjectPermitions)
        {

            // StringBuilder utilizado para almacenar las instrucciones SQL y ejecutarlas de la sola vez

            StringBuilder strSql = new StringBuilder();
            string SafeIniciales = EscapeSql(Iniciales);

            // Proceso los proyectos dentro del Hashtable

            foreach (object ProjectKey in ProjectPermitions.Keys)
            {
                // Keys must convert to int; a non-numeric key makes Convert.ToInt32 throw.
                int ProjectId = Convert.ToInt32(ProjectKey);

                // Insertar o actualizar dependiendo de la existencia del proyecto en la BD

                strSql.AppendLine(string.Format("IF EXISTS (SELECT 1 FROM dbProjectPermit WHERE Iniciales='{0}' AND PROJECTID={1})", SafeIniciales, ProjectId));
                // Each key produces an IF EXISTS ... UPDATE ELSE INSERT group that writes 1 or 0
                // for the flag. For example, Iniciales O'N with {12: true} yields UPDATE ... SET
                // Permit=1 WHERE Iniciales='O''N' AND PROJECTID=12, or else an INSERT of
                // ('O''N',12,1).
                strSql.AppendLine(string.Format("UPDATE dbProjectPermit SET Permit={0} WHERE Iniciales='{1}' AND PROJECTID={2}", Interaction.IIf(Convert.ToBoolean(ProjectPermitions[ProjectId]), 1, 0), SafeIniciales, ProjectId));
                // A format string with no placeholders comes back unchanged, so this line is just
                // ELSE.
                strSql.AppendLine(string.Format("ELSE", new object[] { }));
                strSql.AppendLine(string.Format("INSERT INTO dbProjectPermit (Iniciales, PROJECTID, Permit) Values ('{0}',{1},{2});", SafeIniciales, ProjectId, Interaction.IIf(Convert.ToBoolean(ProjectPermitions[ProjectId]), 1, 0)));

            }

            // Ejecución de las instrucciones

            SqlHelper.ExecuteNonQuery(strSql.ToString(), ConnectionString);

            return true;
        }

        /// <summary>
        /// Each column is optional: a DBNull leaves the matching property at its default. The row
        /// must still contain all seven columns, because reading a column the table lacks throws,
        /// and that error is rewrapped with the GetProjectPermission: prefix.
        /// </summary>
        public CLS_ProjectPermission_Info GetProjectPermission(DataRow RowPermission)
        {

            try
            {

                CLS_ProjectPermission_Info permission = new CLS_ProjectPermission_Info();

                if (!Information.IsDBNull(RowPermission["NUM_DOC"]))
                    permission.Id = Convert.ToInt32(RowPermission["NUM_DOC"]);
                if (!Information.IsDBNull(RowPermission["INICIALES"]))
                    permission.Iniciales = Convert.ToString(RowPermission["INICIALES"]);
                if (!Information.IsDBNull(RowPermission["LICENSE"]))
                    permission.License = Convert.ToString(RowPermission["LICENSE"]);
                if (!Information.IsDBNull(RowPermission["NIVEL"]))
                    permission.Nivel = Convert.ToInt32(RowPermission["NIVEL"]);
                if (!Information.IsDBNull(RowPermission["PERMIT"]))
                    permission.Permit = Convert.ToBoolean(RowPermission["PERMIT"]);
                if (!Information.IsDBNull(RowPermission["PROJECTKEY"]))
                    permission.ProjectKey = Convert.ToString(RowPermission["PROJECTKEY"]);
                if (!Information.IsDBNull(RowPermission["REPLICATED"]))
                    permission.Replicated = Convert.ToBoolean(RowPermission["REPLICATED"]);

                return permission;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetProjectPermission: {0}", ex.Message));
            }

        }

    }

}
