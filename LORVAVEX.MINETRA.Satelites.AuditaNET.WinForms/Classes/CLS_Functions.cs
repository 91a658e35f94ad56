using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CoreFoundation_ProcEntities =  LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// Definición de funciones específicas del módulo
    /// </summary>
    public class CLS_Functions
    {
        /// <summary>
        /// Se cambia la configuración del módulo en base a los parámetros obtenidos en la línea de comandos
        /// </summary>
        /// <param name="ProjectId">ID del proyecto obtenido en la línea de comandos</param>
        public static void ChangeConfig99Connection(int ProjectId)
        {
            // Wraps the id in the same "[ProjectId=n]" form read from the command line, so both
            // overloads share one path.
            ChangeConfig99Connection(new List<string> { String.Format("[ProjectId={0}]",ProjectId)});
        }


        /// <summary>
        /// Se cambia la configuración del módulo en base a los parámetros obtenidos en la línea de comandos
        /// </summary>
        /// <param name="paramList">Lista de parámetros obtenidos en la línea de comandos</param>
        public static void ChangeConfig99Connection(List<string> paramList)
        {
            // Every exception is written to the console and shown to the user, and the process
            // then exits instead of running with the previous configuration.
            try
            {
                //Load connection strings from Params
                if (paramList != null && paramList.Count > 0)
                {
                    //Localiza parámetro
                    String param = paramList.Find(x => x.Contains("[ProjectId="));

                    // Only the first parameter that contains "[ProjectId=" is used; the others are
                    // ignored.
                    if (!String.IsNullOrEmpty(param))
                    {
                        //Obtiene ID de proyecto
                        string ProjectId = Regex.Match(param, @"\d+").Value;

                        //Load project information
                        //Verify project configuration
                        var project = new CLS_Project().GetProjectFromSys(Convert.ToInt32(ProjectId));
                        //Verify license service
                        var LService = new CLS_LicenseServiceProxy();
                        // The license service check runs on every call, even when the local system
                        // file already supplied the project.
                        LService.LicenseServiceActive();
                        // The local system file is tried first, and the license service only when
                        // that returns null.
                        if (project == null) //if wasn't possible get configuration from sys file
                        {
                            project = LService.GetProject(Convert.ToInt32(ProjectId));
                        }

                        // A project with Id 0 or below is treated like a missing one, and the
                        // CONFIG values stay unchanged.
                        if (project != null && project.Id > 0)
                        {
                            CONFIG.ProjectName = project.ConfigurationName;
                            CONFIG.LicenseSerial = project.LicenseSerial;
                            CONFIG.LicenseObjectId = project.LicenseObjectId;
                            CONFIG.ProjectCode = project.Id.ToString();

                            //SYSTEM
                            CONFIG.SystemConnectionString = SqlHelper.BuildSQLConnectionString(
                                project.EbookServer, project.EbookUser, project.EbookPassword, project.EbookDatabase);
                            //ESTUDER
                            CONFIG.EstuderConnectionString = SqlHelper.BuildSQLConnectionString(
                                project.EstuderServer, project.EstuderUser, project.EstuderPassword, project.EstuderDatabase);
                            //PASSWORDS
                            CONFIG.PassConnectionString = SqlHelper.BuildSQLConnectionString(
                                project.PasswordServer, project.PasswordUser, project.PasswordPassword, project.PasswordDatabase);

                            // The older connection settings are kept equal to the new ones, so
                            // code that reads either name sees the same databases.
                            CONFIG.CONN_STRING_SIST = CONFIG.EstuderConnectionString;
                            CONFIG.CONN_STRING_PASS = CONFIG.PassConnectionString;
                            CONFIG.CONN_STRING_BOOK = CONFIG.SystemConnectionString;
                        }

                        //VERIFY
                        int TimesTry = 0;
                        // Up to three checks with a two-second wait after each failure, about six
                        // seconds at most. The check also runs when no project was found, against
                        // whatever system connection was already set.
                        while (TimesTry < 3 && !SqlHelper.VerifyDatabaseConnection(CONFIG.SystemConnectionString))
                        {
                            Thread.Sleep(2000);
                            TimesTry++;
                        }

                        // Reaching 3 means every check failed; the process then exits with code 0
                        // after the message.
                        if (TimesTry >= 3)
                        {
                            MessageBox.Show(String.Format("No fue posible contectarse al proyecto especificado: {0}", ProjectId));
                            Environment.Exit(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(String.Format("No fue posible cargar la configuración del proyecto especificado: {0}", ex.Message));
                Environment.Exit(0);
            }
        }

        public static DataTable GetProjectsWithAuditaNET()
        {
            try
            {
                CLS_MAESTRA oCLS_MAESTRA = new CLS_MAESTRA();
                DataTable dtProjectsPermits = GetProjectsByInitials(gUsuario.Iniciales);
                // The column is added before the null check, so a null table throws here rather
                // than raising the message below.
                dtProjectsPermits.Columns.Add(new DataColumn("EbookConnection", typeof(string)));

                if (dtProjectsPermits == null || dtProjectsPermits.Rows.Count <= 0)
                    throw new Exception("No se obtuvieron los registros de GalnoLor");

                // The loop walks backwards so that removing row i does not shift the rows still to
                // be visited.
                for (int i = dtProjectsPermits.Rows.Count - 1; i >= 0; i--)
                {
                    var ebookConnString = GetEbookConnectionString(Convert.ToInt32(dtProjectsPermits.Rows[i]["PROJECTID"]));

                    // Projects whose eBook database cannot be reached are dropped from the list.
                    if (!SqlHelper.VerifyDatabaseConnection(ebookConnString))
                    {
                        dtProjectsPermits.Rows.RemoveAt(i);
                        continue;
                    }

                    oCLS_MAESTRA.ConnectionString = ebookConnString;
                    // Projects with no name for the "gMaestraSAT" header table are dropped; those
                    // kept get their connection string stored in the new column.
                    String tableSATName = oCLS_MAESTRA.GetHeaderTableName("gMaestraSAT");
                    if (String.IsNullOrWhiteSpace(tableSATName))
                    {
                        dtProjectsPermits.Rows.RemoveAt(i);
                        continue;
                    }
                    dtProjectsPermits.Rows[i]["EbookConnection"] = ebookConnString;
                }

                return dtProjectsPermits;
            }
            catch (Exception ex)
            {
                // Only the message is kept in the rethrown exception; the inner exception and its
                // stack trace are lost.
                throw new Exception("GetProjectsWithAuditaNET: " + ex.Message);
            }
        }


        /// <summary>
        /// Adquiere la lista de proyectos disponbles para el usuario
        /// </summary>
        /// <param name="userInitials">Iniciales del usuario</param>
        /// <returns></returns>
        public static DataTable GetProjectsByInitials(String userInitials)
        {
            try
            {
                //Obtiene la configuracion y las conexiones de MinetraCorp
                if (String.IsNullOrWhiteSpace(CONFIG_CORP.DbMinetraServer))
                {
                    // Corporate settings are loaded on the first call and reused afterwards; a
                    // missing MinetraCorp.sys throws an exception with an empty message.
                    if (!File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MinetraCorp.sys")))
                        throw new Exception();

                    CONFIG_CORP = new LORVAVEX.PROCNASA.BusinessLayer.CLS_ConfigCorp("MinetraCorp", AppDomain.CurrentDomain.BaseDirectory);
                    CONFIG_CORP.Read();
                }

                StringBuilder query = new StringBuilder();
                // Single quotes are doubled so the initials stay inside the SQL string literal.
                // Null initials become an empty string.
                query.AppendLine("DECLARE @USUARIO NVARCHAR(50); SET @USUARIO='" + (userInitials ?? String.Empty).Replace("'", "''") + "';");
                query.AppendLine("SELECT PROJECTKEY AS PROJECTID INTO #UP FROM DBPROJECTPERMIT WHERE INICIALES=@USUARIO AND PERMIT=1");
                query.AppendLine("SELECT GROUP_NAME INTO #USERGROUPS FROM DBREL_GROUP_USER WHERE INICPW=@USUARIO");
                query.AppendLine("SELECT PROJECT_CODE AS PROJECTID INTO #GP FROM DBPROJECT_PERMIT_GROUPS INNER JOIN #USERGROUPS ON PERMIT=1 AND GROUP_CODE=GROUP_NAME");
                // UNION merges the projects granted to the user directly with those granted
                // through groups, and drops duplicates.
                query.AppendLine("SELECT PROJECTID INTO #P FROM #UP UNION SELECT PROJECTID FROM #GP");
                // The collation is set to the database default so the join does not fail when the
                // temporary-table column and PROJECTKEY use different collations.
                query.AppendLine("SELECT DBPROJECTS.PROJECTNAME, DBPROJECTS.PROJECTID  INTO #PROJECTS FROM #P INNER JOIN DBPROJECTS ON #P.PROJECTID COLLATE DATABASE_DEFAULT=DBPROJECTS.PROJECTKEY");
                query.AppendLine("SELECT * FROM #PROJECTS");
                query.AppendLine("DROP TABLE #UP");
                query.AppendLine("DROP TABLE #USERGROUPS");
                query.AppendLine("DROP TABLE #GP");
                query.AppendLine("DROP TABLE #P");
                query.AppendLine("DROP TABLE #PROJECTS");

                // The temporary tables are dropped in the same batch so that a reused connection
                // does not hit tables that already exist. The value 999 is passed to the helper.
                return SqlHelper.ExecuteDatatable(query.ToString(), CONFIG_CORP.DbMinetraConnectionString, 999);
            }
            catch (Exception ex)
            {
                throw new Exception("GetProjectsWithModuleByUser: " + ex.Message);
            }
        }
    
        /// <summary>
        /// Genera el cadena de conexión hacia la base de datos eBook del proyecto solicitado
        /// </summary>
        /// <param name="projectID">ProjectKey</param>
        /// <param name="ExecutionPth">Ruta esperada del archivo MinetraCorp.sys (por defecto el valor es la ruta de ejecucción actual)</param>
        /// <returns></returns>
        public static string GetEbookConnectionString(int projectID, String ExecutionPth = "")
        {
            try
            {
                // An empty path means the application's own folder.
                if (String.IsNullOrWhiteSpace(ExecutionPth)) ExecutionPth = AppDomain.CurrentDomain.BaseDirectory;

                // The corporate config is loaded once. When it is already set, ExecutionPth is not
                // used.
                if (String.IsNullOrWhiteSpace(CONFIG_CORP.DbMinetraServer))
                {
                    if (!File.Exists(Path.Combine(ExecutionPth, "MinetraCorp.sys")))
                        throw new Exception();

                    CONFIG_CORP = new LORVAVEX.PROCNASA.BusinessLayer.CLS_ConfigCorp("MinetraCorp", ExecutionPth);
                    CONFIG_CORP.Read();
                }

                DataTable proyect = SqlHelper.ExecuteDatatable(
                    String.Format("SELECT * FROM DBPROJECTS WHERE PROJECTID={0}", projectID), CONFIG_CORP.DbMinetraConnectionString, 999);
                if (proyect != null && proyect.Rows.Count > 0)
                {
                    // Only the first row is used, and its stored credentials are decrypted before
                    // the connection string is built.
                    var project = new CLS_Project().GetEntityObjectDecrypt(proyect.Rows[0]);
                    //Construye connection string a partir de datos de la BD de MinetraCorp
                    return SqlHelper.BuildSQLConnectionString(project.EbookServer, project.EbookUser, project.EbookPassword, project.EbookDatabase);
                }

                // An unknown project id gives an empty string rather than an exception.
                return String.Empty;
            }
            catch (Exception ex)
            {
                // The whole exception text, including the stack trace, is put into the new
                // message.
                throw new Exception(String.Format("getProject: {0}", ex));
            }
        }
    }
}
