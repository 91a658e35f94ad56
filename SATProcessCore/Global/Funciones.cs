using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using ServerZeroCore.BusinessLayer;
using ServerZeroCore.EntityObjects;
using SATProcessCore.BusinessLayer.Management;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using SATProcessCore.EntityObjects.Permissions;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using ProjectPermission = SATProcessCore.EntityObjects.Permissions.ProjectPermission;
using ProductoInfo = SATProcessCore.ProductsService.CLS_ProductoInfo;
using SATProcessCore.BusinessLayer.Service;

namespace SATProcessCore.Global
{
    /// <summary>
    /// Shared static helpers used across the service for logging, version checks, resource checks
    /// and day-aligned date ranges.
    /// </summary>
    public static class Funciones
    {
        private static readonly string LogsFile = "logs.txt";
        public static string ExecPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        #region Metodos Lorvavex
        public static string GenerateId()
        {
            return System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Writes the entry to a daily file without the control-file check, then always to Trace
        /// and the Windows event log, even when the file write throws.
        /// </summary>
        public static void Log(string msg, EventLogEntryType EntryType, int EventId = 0)
        {
            try
            {
                // The file name comes from the same timestamp as the line, so entries written just
                // after midnight land in the new day's file.
                DateTime now = GetDateTimeNow();
                //Control Logs, se escribe en un archivo especifico del dia sin verificar el archivo de control
                Log(String.Format("{0} - {1}({2}): {3}", now.ToString("yyyy-MM-dd HH:mm:ss"), Enum.GetName(EntryType.GetType(), EntryType), EventId, msg.Trim()), now.ToString("yyyyMMdd"), false);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("Log: {0}", ex.Message));
            }
            finally
            {
                System.Diagnostics.Trace.WriteLine(String.Format("Log: {0}. {1}", EntryType.ToString(), msg));
                EventLogWriteEntry(msg, EntryType, EventId);
            }
        }

        /// <summary>
        /// Returns false instead of throwing; on failure the error goes to the file log only, never
        /// back to the event log.
        /// </summary>
        public static bool EventLogWriteEntry(string msg, EventLogEntryType EntryType, int EventId = 0)
        {
            try
            {
                // Creating an event source needs administrative rights, so this step can throw
                // when the service runs as a limited account.
                if (!EventLog.SourceExists(Properties.Resources.EventSource))
                {
                    EventLog.CreateEventSource(Properties.Resources.EventSource, Properties.Resources.EventRegisterName);
                }

                EventLog oLog = new EventLog(Properties.Resources.EventRegisterName) { Source = Properties.Resources.EventSource, Log = Properties.Resources.EventRegisterName };

                string message = string.Empty;
                string satefteexpath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SATProcessService.exe");

                // The header names the project only when name or code is set; otherwise it shows
                // the executable path alone.
                if (string.IsNullOrWhiteSpace(LORVAVEX.PROCNASA.GLOBAL.CONFIG?.ProjectName ?? string.Empty) && string.IsNullOrWhiteSpace(LORVAVEX.PROCNASA.GLOBAL.CONFIG?.ProjectCode ?? string.Empty))
                {
                    message = "[" + satefteexpath + "]" + Environment.NewLine + msg;
                }
                else
                {
                    message = "[" + LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectName + " - " + LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode + "](" + satefteexpath + ")" + Environment.NewLine + msg;
                }
                oLog.WriteEntry(message, EntryType, EventId);
                return true;
            }
            catch (Exception ex)
            {
                // This overload skips the control-file check so event-log failures are always
                // recorded.
                Log(string.Format("Error al escribir en registro de eventos de windows. {0}", ex.Message), "EventLogWriteEntry", false);
                return false;
            }
        }

        public static string GetWindowsCurrentUserName()
        {
            return ServerZeroCore.Global.Funciones.GetWindowsCurrentUserName();
        }

        public static List<string> GetWindowsUsersNames()
        {
            return ServerZeroCore.Global.Funciones.GetWindowsUsersNames();
        }

        public static void FileAppendAllText(string FilePath, string Content, double TimeOut = 10000)
        {
            ServerZeroCore.Global.Funciones.FileAppendAllText(FilePath, Content, TimeOut);
        }

        public static void FileWriteAllText(string FilePath, string Content, double TimeOut = 10000)
        {
            ServerZeroCore.Global.Funciones.FileWriteAllText(FilePath, Content, TimeOut);
        }

        public static string FileReadAllText(string FilePath, double TimeOut = 10000)
        {
            return ServerZeroCore.Global.Funciones.FileReadAllText(FilePath, TimeOut);
        }

        /// <summary>
        /// Writes only while the control file ServiceLog\logs.txt exists under the base directory;
        /// deleting it turns this log off.
        /// </summary>
        public static void Log(string Message)
        {
            try
            {
                DateTime now = GetDateTimeNow();
                // "sss" prints seconds with a leading zero, so 5 seconds appears as "005".
                string strMessage = string.Format("{0:yyyy-MM-dd HH:mm:sss fff}", now);

                if (!System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ServiceLog"), LogsFile)))
                {
                    return;
                }
                else
                {
                    // The control file is looked up under the base directory but the folder is
                    // under ExecPath; these differ once ExecPath is reassigned.
                    string pth = System.IO.Path.Combine(ExecPath, "ServiceLog", string.Format("{0:yyyy-MM-dd}", now));
                    if (!System.IO.Directory.Exists(pth))
                    {
                        System.IO.Directory.CreateDirectory(pth);
                    }

                    string fileName = System.IO.Path.Combine(pth, string.Format("Service_Log.txt"));

                    string txt = strMessage + " - " + Message + Environment.NewLine;

                    System.IO.File.AppendAllText(fileName, txt);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("LOG: " + ex.Message);
            }
        }

        public static void Log(string Message, string FileName)
        {
            Log(Message, FileName, true);
        }

        /// <summary>
        /// Appends to ServiceLog\yyyy-MM-dd\FileName.txt; with verifyLogControlFile true, nothing
        /// is written unless logs.txt exists.
        /// </summary>
        public static void Log(string Message, string FileName, bool verifyLogControlFile)
        {
            try
            {
                DateTime now = GetDateTimeNow();
                string strMessage = string.Format("{0:yyyy-MM-dd HH:mm:sss fff}", now);

                //Control Logs, verifica que exista el archivo, de lo contrario no escribe nada
                string fileControl = System.IO.Path.Combine(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ServiceLog"), LogsFile);
                if (verifyLogControlFile && !System.IO.File.Exists(fileControl))
                {
                    return;
                }

                string pth = System.IO.Path.Combine(ExecPath, "ServiceLog", string.Format("{0:yyyy-MM-dd}", now));
                if (!System.IO.Directory.Exists(pth))
                {
                    System.IO.Directory.CreateDirectory(pth);
                }

                string fileName = System.IO.Path.Combine(pth, FileName + ".txt");

                string txt = strMessage + " - " + Message + Environment.NewLine;

                System.IO.File.AppendAllText(fileName, txt);
            }
            catch (Exception ex)
            {
                // Failures go only to Trace so logging never throws to the caller.
                Trace.WriteLine("LOG: " + ex.Message);
            }
        }

        public static string GetProcessUserName(int ProcessId)
        {
            return ServerZeroCore.Global.Funciones.GetProcessUserName(ProcessId);
        }

        /// <summary>
        /// Falls back to a fixed version string when there is no entry assembly or reading it
        /// fails.
        /// </summary>
        public static string GetVersion()
        {
            try
            {
                Assembly executable = Assembly.GetEntryAssembly();

                if (executable != null)
                    return executable.GetName().Version.ToString();
                else
                    return "5.2.6.1";
            }
            catch
            {
                return "5.2.6.1";
            }
        }

        public static string GetMonthString(int month)
        {
            return ServerZeroCore.Global.Funciones.GetMonthString(month);
        }

        /// <summary>
        ///     Resetea el estado de ejecución de las tareas
        /// </summary>
        public static void ResetExecutionStatus()
        {
            try
            {
                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(
                    System.IO.Path.Combine(
                        System.AppDomain.CurrentDomain.BaseDirectory,
                        "TEMP",
                        "TASKEXEC"));
                if (!di.Exists) return;

                System.IO.FileInfo[] Files = di.GetFiles("*.date");
                if (Files.Length == 0) return;

                ServerZeroCore.BusinessLayer.CLS_Execution_BAL client = new ServerZeroCore.BusinessLayer.CLS_Execution_BAL();
                // Each file is handled on its own so one unreadable entry does not stop the rest.
                Array.ForEach(Files, (File) =>
                {
                    try
                    {
                        String execution_key = System.IO.Path.GetFileNameWithoutExtension(File.Name);
                        ServerZeroCore.EntityObjects.CLS_Execution_Info Executor = client.LoadFile(execution_key);
                        if (!Executor.Executing) return;

                        Executor.Executing = false;
                        client.SaveFile(Executor);
                    }
                    catch { }
                });
            }
            catch { }
        }

        public static string GetStoredProcedureVersion(string sp_name, string connection_string)
        {
            //extrae la versión de un procedimiento almacenado determinado
            SATProcessCore.DataLayer.CLS_Funciones_DAL dalFunc = new DataLayer.CLS_Funciones_DAL();
            return dalFunc.GetSPVersion(sp_name, connection_string);
        }

        //extrae la versión de texto definida como comando
        public static string GetVersionFromText(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return "";
            }

            Regex reg = new Regex(@"\[VERSION=\d+\.\d+\.\d+\.\d+\]");
            Match match = reg.Match(text.Trim());
            if (match != null && match.Success)
            {
                //regresa la versión sin teclas y encabezados
                return match.Value.Replace("[VERSION=", "").Replace("]", "");
            }

            return "";
        }

        /// <summary>
        /// Returns true when new_version sorts after current_version; an empty current version
        /// counts as outdated, an empty new version never triggers an update.
        /// </summary>
        public static bool RequireVersionUpdate(string current_version, string new_version)
        {
            //si ambas vienen nulas, regresa falso
            if (string.IsNullOrWhiteSpace(current_version) && string.IsNullOrWhiteSpace(new_version))
            {
                return false;
            }

            //si la versión actual viene nula, requiere actualización
            if (string.IsNullOrWhiteSpace(current_version))
            {
                return true;
            }
            else if (string.IsNullOrWhiteSpace(new_version))
            {
                return false;
            }

            //compara ambas versiones numericamente cuando ambas son validas
            Version currentParsed, newParsed;
            if (Version.TryParse(current_version.Trim(), out currentParsed) && Version.TryParse(new_version.Trim(), out newParsed))
            {
                return newParsed > currentParsed;
            }

            //compara ambas versiones como texto
            using (var table = new System.Data.DataTable())
            {
                table.Columns.Add("new_version", typeof(String));
                table.Rows.Add(new_version.Trim());
                var selected = table.Select("[new_version] > '" + current_version.Trim().Replace("'", "''") + "'");
                return selected.Length > 0;
            }
        }

        public static bool StoredProcedureRequiresUpdate(string sp_name, string sp_text, string connection_string)
        {
            //metodo que determina si una versión de un procedimiento almacenado es mayor a 
            // la que se especifica como comando directamente del procedimiento

            // obtiene la versión mas reciente
            string current_version = GetStoredProcedureVersion(sp_name, connection_string);

            // obtiene la versión a actualizar
            string new_version = GetVersionFromText(sp_text);

            //determina si requiere actualización
            return RequireVersionUpdate(current_version, new_version);
        }

        /// <summary>
        /// Doubles single quotes for embedding the value in a SQL literal; throws on null.
        /// </summary>
        public static string SQLFormatText(string nombreReceptor)
        {
            return nombreReceptor.Replace("'", "''");
        }

        public static string GetMonthName(System.DateTime fechaEmision)
        {
            // Month names come back in lowercase Spanish, such as "enero".
            CultureInfo culture = new CultureInfo("es-MX", false);
            DateTimeFormatInfo timeFormatInfo = culture.DateTimeFormat;
            return timeFormatInfo.GetMonthName(fechaEmision.Month);
        }

        public static int GeyMonthValue(string Month)
        {
            // Parses with es-ES, not es-MX as GetMonthName does; throws FormatException on an
            // unknown name.
            DateTime dateValue = DateTime.ParseExact(Month, "MMMM", new CultureInfo("es-ES"));
            return dateValue.Month;
        }

        /// <summary>
        /// Agregar los namespaces al manejador de espacio de nombres del documento xml
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="namespaceManager"></param>
        public static void AddXmlNamespaces(XmlNode nodes, XmlNamespaceManager namespaceManager)
        {
            // Children are walked before their parent is registered, so the nodes are added
            // depth-first.
            foreach (XmlNode xn in nodes)
            {
                if (xn.HasChildNodes)
                {
                    AddXmlNamespaces(xn, namespaceManager);
                }
                // A default namespace registers with an empty prefix; a repeated prefix overwrites
                // the earlier URI.
                if (!(string.IsNullOrWhiteSpace(xn.Prefix) && string.IsNullOrWhiteSpace(xn.NamespaceURI)))
                {
                    namespaceManager.AddNamespace(xn.Prefix, xn.NamespaceURI);
                }
            }
        }

        /// <summary>
        /// Obtener el datetime now del servidor central CST(central standard time)
        /// </summary>
        /// <returns></returns>
        public static DateTime GetDateTimeNow()
        {
            TimeZoneInfo timeZone;
            try
            {
                timeZone = TimeZoneInfo.FindSystemTimeZoneById("Central Standard Time (Mexico)");
            }
            catch (TimeZoneNotFoundException)
            {
                // Outside Windows (Mono on Linux) the zone goes by its IANA name.
                timeZone = TimeZoneInfo.FindSystemTimeZoneById("America/Mexico_City");
            }
            return TimeZoneInfo.ConvertTime(DateTime.Now.ToUniversalTime(), TimeZoneInfo.Utc, timeZone);
        }

        /// <summary>
        /// Verifica los archivos necesarios para la ejecución del proceso de descargas
        /// </summary>
        /// <returns></returns>
        public static bool VerifyRequiredFiles()
        {
            string PermissionsFileName = "Permisos.cfg";
            string SettingsFileName = "DownloadServiceSettings.xml";
            string LorvavexFileName = "Lorvavex.sys";
            string ProjectFileName = "Projects.sys";

            string destinationPath = System.AppDomain.CurrentDomain.BaseDirectory;
            var sys = System.IO.File.Exists(System.IO.Path.Combine(destinationPath, LorvavexFileName));
            var projects = System.IO.File.Exists(System.IO.Path.Combine(destinationPath, ProjectFileName));
            var permit = System.IO.File.Exists(System.IO.Path.Combine(destinationPath, PermissionsFileName));
            var configuration = System.IO.File.Exists(System.IO.Path.Combine(destinationPath, SettingsFileName));
            return permit && configuration && sys && projects;
        }

        /// <summary>
        /// Verifica los recursos requeridos para la descarga de información del proyecto
        /// de lo contrario la descarga será omitida
        /// </summary>
        /// <param name="project"></param>
        public static void VerifyResources(SATProcessCore.EntityObjects.Permissions.Project project)
        {
            try
            {
                //verifica que exista la FIEL y que no haya expirado
                var client = new CLS_FielTemporal_BAL(project.EbookConnectionString);
                CLS_FielTemporalInfo fiel = null;
                fiel = client.GetFIELInfo();
                // The FIEL counts as expired from its expiry day onward, because the comparison is
                // by date and uses >=.
                if (fiel == null || DateTime.Now.Date >= fiel.ValidoHasta.Date)
                {
                    project.fiel = false;
                }
                else
                {
                    project.fiel = true;
                }

                //verifica que exista la Contraseña SAT en la configuración
                var client2 = new CLS_GeneralConfig_BAL(project.EbookConnectionString);
                CLS_GeneralConfig_Info configSAT = client2.GetGeneralConfigInfo();
                // Throws when configSAT is null; the empty catch then leaves ciec and path at
                // their previous values.
                project.ciec = !String.IsNullOrWhiteSpace(configSAT.ContrasenaSAT);

                //verifica que se encuentren los directorios especificados en la configuración
                project.path =
                    !String.IsNullOrWhiteSpace(configSAT.FolderFacturasEmitidas) &&
                    !String.IsNullOrWhiteSpace(configSAT.FolderFacturasRecibidas) &&
                    !String.IsNullOrWhiteSpace(configSAT.DownloadZipPath);
            }
            catch
            { }
        }

        /// <summary>
        /// Verifica si el proyecto tiene la conexión al proyecto central
        /// </summary>
        /// <param name="IsCentral"></param>
        /// <param name="IsMonitorable"></param>
        /// <param name="HasSatProcess"></param>
        /// <param name="CentralConnectionString"></param>
        /// <returns></returns>
        public static string VerifyConnection(bool IsCentral, bool IsMonitorable, bool HasSatProcess, string CentralConnectionString)
        {
            try
            {
                string message = string.Empty;
                if (IsCentral)
                {
                    return message;
                }
                if (!HasSatProcess)
                {
                    message = "Lo sentimos, no cuenta con el complemento “SatProcess”. Le invitamos a instalar dicho complemento en un proyecto nuevo para que puede disfrutar de las funcionalidades que este nos brinda.";
                }
                else if (!IsCentral && !IsMonitorable)
                {
                    message = "Lo sentimos este proyecto no cuenta con los permisos para poder acceder a las funcionalidades de esta ventana.";
                }
                // The connection-string check applies only when no earlier message was set.
                if (String.IsNullOrWhiteSpace(message) && String.IsNullOrWhiteSpace(CentralConnectionString))
                {
                    message = "Lo sentimos, no se encontró la conexión al proyecto centralizado.";
                }

                return message;
            }
            catch (Exception ex)
            {
                throw new Exception("VerifyConnection : " + ex.Message);
            }
        }

        //verifica la versión para la actualización
        public static string VerifyVersion(ProjectPermission ProjectPermission)
        {
            try
            {
                string message = string.Empty;
                if (ProjectPermission == null)
                {
                    return message;
                }
                if (ProjectPermission.ProjectConfig == null)
                {
                    throw new Exception("No se encontro la informacion del proyecto actual en el WS del SAT Process");
                }

                // Verifica si el proyecto es central para consumir la información del IdProduct
                // y realizar la verificación de la actualización
                CLS_SatelliteBAL client = new CLS_SatelliteBAL() { ConnectionString = ProjectPermission.ProjectConfig.CentralConnectionString };
                CLS_SatelliteInfo SatelliteInstalado = client.GetSatellite(Properties.Resources.ProgramName);

                if (SatelliteInstalado == null)
                {
                    return message;
                }

                Version versionInstalado = null;
                Version versionDisponible = null;
                ProductoInfo productoNuevo = null;
                // se obtiene el ultimo producto y su version
                SATProcessCore.BusinessLayer.CLS_ProductsProcessService wsClient = new BusinessLayer.CLS_ProductsProcessService();
                string versionMessage = string.Empty;
                // Only central projects get the instructions for updating from the products page.
                if (ProjectPermission.ProjectConfig.IsCentral)
                {
                    productoNuevo = wsClient.GetProductos(LORVAVEX.PROCNASA.GLOBAL.CONFIG.LicenseSerial, Convert.ToInt32(LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode))
                        .ToList()
                        .Find(x => x.Nombre == Properties.Resources.ProgramName);
                    versionMessage = "Diríjase al apartado de productos, localice el producto denominado SATProcess y posteriormente realice un clic en el apartado \"Actualizar\".";
                }
                else
                {
                    productoNuevo = wsClient.GetProductos(ProjectPermission.ProjectConfig.License, ProjectPermission.ProjectConfig.CentralProjectId)
                            .ToList()
                            .Find(x => x.Nombre == Properties.Resources.ProgramName);
                }

                if (productoNuevo == null)
                {
                    return string.Empty;
                }

                // Throws when either version string is not a valid System.Version; the caller sees
                // it wrapped as "VerifyVersion : ...".
                versionInstalado = new Version(SatelliteInstalado.Version);
                versionDisponible = new Version(productoNuevo.Version);
                // se realiza la compacion de la version
                if (versionDisponible > versionInstalado)
                {
                    message = "Hay una nueva actualización de SatProcess disponible. Actualiza la versión " + versionInstalado.ToString() + " a la versión " + versionDisponible.ToString() + "." + Environment.NewLine + versionMessage;
                }


                return message;
            }
            catch (Exception ex)
            {
                throw new Exception("VerifyVersion : " + ex.Message);
            }
        }

        //verifica si el proyecto actual es central
        public static bool IsCentral(string userInitials = "", int projectId = 0)
        {
            try
            {
                //obtiene la información de un archivo
                string fileName = @"CentralProject.txt";
                string appPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Temp", fileName);
                bool requiredExists = System.IO.File.Exists(appPath);

                // The local marker file decides the answer only when all required files also
                // exist; otherwise the configuration service is queried.
                if (VerifyRequiredFiles() && requiredExists)
                {
                    return true;
                }

                //si vienen nulos, obtiene la iniciales y clave del usuario del contexto global
                string iniciales = string.IsNullOrWhiteSpace(userInitials) ? LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales : userInitials;

                int projectCode = projectId <= 0 ?
                    Convert.ToInt32(LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode)
                    : projectId;

                var client = new CLS_ProjectManager_BAL();
                // The parameterless lookup is used only when both arguments are left at their
                // defaults.
                SATProcessCore.EntityObjects.Management.ProjectConfig config = string.IsNullOrWhiteSpace(userInitials) &&
                    projectId == 0 ? client.GetConfiguration() : client.GetConfiguration(iniciales, projectCode);

                if (config == null)
                {
                    throw new Exception("No se encontro la informacion del proyecto actual en el WS del SAT Process");
                }
                return config.IsCentral;
            }
            catch (Exception ex)
            {
                throw new Exception("IsCentral: " + ex.Message);
            }
        }
        /// <summary>
        /// Determina si la misma hora de la fecha define la fecha es un valor truncado
        /// </summary>
        /// <param name="startDate"></param>
        /// <returns></returns>
        public static bool IsStartDateFlat(DateTime startDate)
        {
            var flatDate = startDate.Date;
            return startDate == flatDate;
        }

        /// <summary>
        /// Determina si la fecha de es la última hora del día
        /// </summary>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static bool IsEndDateFlat(DateTime endDate)
        {
            // "Flat" end means 23:59:59 exactly; a value with milliseconds, like 23:59:59.500, is
            // not flat.
            var flatDate = endDate.Date.AddDays(1).AddSeconds(-1);

            return endDate == flatDate;
        }

        /// <summary>
        /// Determina si un Rango de fecha es truncado en intervalo de un día
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static bool AreDatesFlat(DateTime startDate, DateTime endDate)
        {
            var flatStartDate = startDate.Date;
            var flatEndDate = endDate.Date.AddDays(1).AddSeconds(-1);

            return startDate == flatStartDate && endDate == flatEndDate;
        }

        /// <summary>
        /// Convierte una fecha a una fecha truncada en el mismo día
        /// </summary>
        /// <param name="startDate"></param>
        /// <returns></returns>
        public static DateTime GetFlatStartDate(this DateTime startDate)
        {
            return IsStartDateFlat(startDate) ? startDate : startDate.Date;
        }

        /// <summary>
        /// Convierte una fecha a una fecha truncada para el mismo día
        /// </summary>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static DateTime GetFlatEndDate(this DateTime endDate)
        {
            return IsEndDateFlat(endDate) ? endDate : endDate.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// Genera un intervalo de tiempo truncado en en día
        /// </summary>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static TimeSpan GetFixedTimeSpan(DateTime startDate, DateTime endDate)
        {
            // Spans whole days: 3 Jan 10:00 to 4 Jan 08:00 gives 3 Jan 00:00 to 5 Jan 00:00, 48
            // hours.
            return GetFlatEndDate(endDate).AddSeconds(1) - GetFlatStartDate(startDate);
        }

        ///<summary>
        /// Generar un stream a partir de texto
        ///</summary>
        public static System.IO.Stream GenerateStreamFromString(string text)
        {
            byte[] byteArray = Encoding.UTF8.GetBytes(text);

            // The stream owns a fresh buffer starting at position 0; throws on null text.
            return new MemoryStream(byteArray, 0, byteArray.Length);
        }

        /// <summary>
        /// Da a conocer si un proyecto puede continuar el proceso de llenado con los resultados del metadata
        /// </summary>
        /// <returns></returns>
        public static bool SkipFillingProcess()
        {
            //get the skipfillingprocess.txt which contains the project codes which will not continue the
            //filling process
            string fileName = @"SkipFillingProcess.txt";
            string appPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Temp", fileName);
            return System.IO.File.Exists(appPath);
        }

        /// <summary>
        /// Obtiene un listado de proyectos previamente definidos para omitir el proceso de llenado de bóvedas
        /// </summary>
        /// <returns></returns>
        public static List<int> GetProjectsToSkip()
        {
            //get the skipfillingprocess.txt which contains the project codes which will not continue the
            //filling process
            string fileName = @"SkipFillingProcess.txt";

            string appPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Temp", fileName);

            // One project code per line; blank lines are skipped, duplicates dropped, and any
            // non-numeric line throws FormatException.
            if (!System.IO.File.Exists(appPath))
            {
                return new List<int>();
            }

            //lee y separa los codigos de proyecto
            var codesInText = System.IO.File.ReadAllLines(appPath)?.ToList();
            if (codesInText == null || !codesInText.Any())
            {
                return new List<int>();
            }

            var projectsCodes = new List<int>();
            foreach (var element in codesInText)
            {
                if (!String.IsNullOrWhiteSpace(element))
                {
                    var projectCode = Convert.ToInt32(element.Trim().Replace(Environment.NewLine, string.Empty));
                    if (!projectsCodes.Contains(projectCode))
                    {
                        projectsCodes.Add(projectCode);
                    }
                }
            }

            return projectsCodes;
        }

        /// <summary>
        /// Obtiene el limite de lecturas por metadata para el proceso de llenado
        /// </summary>
        /// <returns></returns>
        public static int GetMetadataLimitForFillingProcess()
        {
            //el limite por defecto es de 1000
            var limit = 1000;
            //obtiene el archivo que contiene el limite definido
            string fileName = @"MetadataLimitForFillingProcess.txt";
            string appPath = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Temp", fileName);
            if (!System.IO.File.Exists(appPath))
            {
                return limit;
            }

            //lee el limite
            var limitString = System.IO.File.ReadAllText(appPath);
            if (!String.IsNullOrWhiteSpace(limitString))
            {
                // Commas are removed so "1,500" reads as 1500; other non-numeric text throws.
                return Convert.ToInt32(limitString.Trim().Replace(",", string.Empty));
            }

            return limit;
        }

        #endregion

    }
}
