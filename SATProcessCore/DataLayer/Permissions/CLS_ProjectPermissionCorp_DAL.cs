/*
 * Builds a user's project permissions from the corporate SQL database. It looks up the user record
 * and runs one T-SQL batch that merges projects granted directly with projects granted through the
 * user's groups. Each project's three connection strings are then built from its decrypted
 * DBPROJECTS row, and only projects whose ebook connection verifies are kept. The constructor
 * requires the ConsoftCorp.sys file and loads CONFIG_CORP once. All database work runs under one
 * static lock shared by every instance; C# locks are re-entrant per thread, so the nested calls
 * below can take it again without deadlocking.
 */
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Corp.BusinessLayer;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.EntityObjects.Permissions;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace SATProcessCore.DataLayer.Permissions
{
    public class CLS_ProjectPermissionCorp_DAL : IPermissions
    {
        /// <summary>
        /// Checked for existence relative to the application base directory, not the current
        /// working directory.
        /// </summary>
        private String ConsoftCorpConnectionFile = "ConsoftCorp.sys";

        /// <summary>
        /// Throws FileNotFoundException when the file is missing. CONFIG_CORP is read only while
        /// its Server is empty, so instances created later reuse the loaded settings.
        /// </summary>
        public CLS_ProjectPermissionCorp_DAL()
        {         
            if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConsoftCorpConnectionFile)))
            {
                throw new FileNotFoundException("No se encontro el archivo ConsoftCorp.sys");
            }
            if (string.IsNullOrEmpty(CONFIG_CORP.Server))
            {
                CONFIG_CORP.Read();
            }           
        }
        /// <summary>
        /// Returns an empty permission; fileName is ignored by this source.
        /// </summary>
        public ProjectPermission GetDefault(String fileName = "")
        {
          return new ProjectPermission();
        }
        /// <summary>
        /// Static, so calls from every instance of this class are serialized through it.
        /// </summary>
        public static Object LockObject = new Object();
        /// <summary>
        /// The user fields stay null when the lookup returns nothing or an object that is not a
        /// CLS_USUARIO, because of the 'as' cast. fileName is ignored.
        /// </summary>
        public ProjectPermission GetByUserInitials(String userInitials, String fileName = "")
        {
            try
            {
                lock (LockObject)
                {
                    var toReturn = new ProjectPermission();
                    var userInSys = CLS_User_BAL.GetUserByInitials(userInitials) as CLS_USUARIO;
                    toReturn.UserInitials = userInSys?.Iniciales;
                    toReturn.UserLogin = userInSys?.Login;
                    toReturn.UserPassword = userInSys?.Password;

                    // Called with one string argument, C# picks the private DataTable overload,
                    // since it needs no optional parameter filled in. This overload is not called
                    // again.
                    foreach (DataRow dr in GetByUserInitials(userInitials).Rows)
                    {
                        // Convert.ToInt32 throws if the PROJECTID text is not an integer; the
                        // exception is rethrown to the caller.
                        var toAdd = new Project()
                        {
                            Id = Convert.ToInt32(dr["PROJECTID"].ToString()),
                            Name = dr["PROJECTNAME"].ToString(),
                            Key = dr["PROJECTKEY"].ToString(),
                        };
                        // Runs one more query for each project to fill its connection strings.
                        SetConnectionsString(toAdd);
                        toReturn.Projects.Add(toAdd);                       
                    }
                    return RemoveProjectsWithOutConnection(toReturn);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// sourceData is passed on as fileName, which this class ignores. Values are added by
        /// position, so their order must match the columns of ProjectTable.GetStructure().
        /// </summary>
        public DataTable GetTableProjects(String userInitials, String sourceData)
        {
            try
            {
                DataTable toReturn = ProjectTable.GetStructure();
                foreach (Project project in GetByUserInitials(userInitials, sourceData).Projects)
                {
                    toReturn.Rows.Add(project.Id, project.Name, project.EbookConnectionString);
                }
                return toReturn;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Builds a new list and swaps it in. A project is dropped when its ebook connection string
        /// fails verification, so the returned object is the same instance the caller passed, with
        /// fewer projects.
        /// </summary>
        private ProjectPermission RemoveProjectsWithOutConnection(ProjectPermission permission)
        {
            List<Project> projects = new List<Project>();
            foreach (Project p in permission.Projects)
            {
                if (LORVAVEX.PROCNASA.DataAccess.SqlHelper.VerifyDatabaseConnection(p.EbookConnectionString))
                {
                    projects.Add(p);
                }
            }          
            permission.Projects = projects;
            return permission;
        }
        /// <summary>
        /// Doubles single quotes so the value stays inside a T-SQL string literal, e.g. O'Neil
        /// becomes O''Neil. Convert.ToString turns a null object into an empty string.
        /// </summary>
        private static String EscapeSqlLiteral(Object value)
        {
            return Convert.ToString(value)?.Replace("'", "''");
        }
        /// <summary>
        /// Returns the projects the user may open, excluding the current CONFIG.ProjectCode, as raw
        /// rows with PROJECTNAME, PROJECTID and PROJECTKEY.
        /// </summary>
        private DataTable GetByUserInitials(String userInitials)
        {
            try
            {
                lock (LockObject)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine($"DECLARE @USUARIO NVARCHAR(50); SET @USUARIO='{EscapeSqlLiteral(userInitials)}';");
                    // Direct grants: permission rows for these initials with PERMIT=1 hold project
                    // keys.
                    sb.AppendLine("SELECT PROJECTKEY AS PROJECTID INTO #UP FROM DBPROJECTPERMIT WHERE INICIALES=@USUARIO AND PERMIT=1");
                    sb.AppendLine("SELECT GROUP_NAME INTO #USERGROUPS FROM DBREL_GROUP_USER WHERE INICPW=@USUARIO");
                    // Group grants: projects permitted to any group the user belongs to.
                    sb.AppendLine("SELECT PROJECT_CODE AS PROJECTID INTO #GP FROM DBPROJECT_PERMIT_GROUPS INNER JOIN #USERGROUPS ON PERMIT=1 AND GROUP_CODE=GROUP_NAME");
                    // UNION removes duplicates, so a project granted both directly and through a
                    // group appears once.
                    sb.AppendLine("SELECT PROJECTID INTO #P FROM #UP UNION SELECT PROJECTID FROM #GP");
                    // The temp table takes tempdb's collation, so the comparison is forced to the
                    // database default to avoid a collation conflict with DBPROJECTS.PROJECTKEY.
                    sb.AppendLine("SELECT DBPROJECTS.PROJECTNAME, DBPROJECTS.PROJECTID, DBPROJECTS.PROJECTKEY  INTO #PROJECTS FROM #P INNER JOIN DBPROJECTS ON #P.PROJECTID COLLATE DATABASE_DEFAULT=DBPROJECTS.PROJECTKEY");
                    sb.AppendLine($"SELECT * FROM #PROJECTS WHERE PROJECTID<>'{EscapeSqlLiteral(CONFIG.ProjectCode)}'");
                    // The temp tables are dropped in the same batch, after the final SELECT has
                    // produced the result set.
                    sb.AppendLine("DROP TABLE #UP");
                    sb.AppendLine("DROP TABLE #USERGROUPS");
                    sb.AppendLine("DROP TABLE #GP");
                    sb.AppendLine("DROP TABLE #P");
                    sb.AppendLine("DROP TABLE #PROJECTS");

                    return SqlHelper.ExecuteDatatable(sb.ToString(), CONFIG_CORP.DbConsoftConnectionString, 999);
                }
            }
            catch (Exception E)
            {
                // Only the original message is carried over, prefixed with this label; the inner
                // exception is not attached.
                throw new Exception($"GetProjectsWithModuleByUser: {E.Message}");
            }
        }
        /// <summary>
        /// The module-filtered overload returns an empty permission no matter what its arguments
        /// are.
        /// </summary>
        public ProjectPermission GetByUserInitials(String userInitials, String moduleName, String fileName = "")
        {
            try
            {
                return new ProjectPermission();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true without storing anything.
        /// </summary>
        public Boolean Save(ProjectPermission permission)
        {
            try
            {
                return true;
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// When no row matches projectId, dt.Rows[0] throws and the exception is rethrown.
        /// SetConnectionsString then reads the same row a second time.
        /// </summary>
        public Project GetProjectById(Int32 projectId, String sourceData = "")
        {
            try
            {
                lock (LockObject)
                {
                    DataTable dt = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable($"SELECT * FROM DBPROJECTS WHERE PROJECTID={ projectId }", CONFIG_CORP.DbConsoftConnectionString, 999);
                    CLS_ProjectInfo projectDecrypt = new CLS_Project().GetEntityObjectDecrypt(dt.Rows[0]);
                    Project result = new Project { Id = projectDecrypt.Id, Name = projectDecrypt.ConfigurationName, Key = projectDecrypt.ProjectKey };
                    SetConnectionsString(result);
                    return result;                    
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Fills the ebook, estuder and password connection strings from the decrypted project row.
        /// When no row is found the project is left unchanged. Any failure is rethrown with the
        /// full exception text, stack trace included.
        /// </summary>
        private void SetConnectionsString(Project project)
        {
            try
            {
                lock (LockObject)
                {
                    DataTable dt = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable($"SELECT * FROM DBPROJECTS WHERE PROJECTID={ project.Id }", CONFIG_CORP.DbConsoftConnectionString, 999);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        CLS_ProjectInfo projectDecrypt = new CLS_Project().GetEntityObjectDecrypt(dt.Rows[0]);
                        project.EbookConnectionString = LORVAVEX.PROCNASA.DataAccess.SqlHelper.BuildSQLConnectionString(projectDecrypt.EbookServer, projectDecrypt.EbookUser, projectDecrypt.EbookPassword, projectDecrypt.EbookDatabase);
                        project.EstuderConnectionString = LORVAVEX.PROCNASA.DataAccess.SqlHelper.BuildSQLConnectionString(projectDecrypt.EstuderServer, projectDecrypt.EstuderUser, projectDecrypt.EstuderPassword, projectDecrypt.EstuderDatabase);
                        project.PasswordConnectionString = LORVAVEX.PROCNASA.DataAccess.SqlHelper.BuildSQLConnectionString(projectDecrypt.PasswordServer, projectDecrypt.PasswordUser, projectDecrypt.PasswordPassword, projectDecrypt.PasswordDatabase);
                    }
                }
            }
            catch (Exception E)
            {
                throw new Exception($"SetConnectionsString: { E.ToString() }");
            }
        }

        /// <summary>
        /// Returns null when the business layer yields something other than a CLS_USUARIO.
        /// </summary>
        public CLS_USUARIO GetUserByInitials(String Initials)
        {
            try
            {
                return CLS_User_BAL.GetUserByInitials(Initials) as CLS_USUARIO;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
