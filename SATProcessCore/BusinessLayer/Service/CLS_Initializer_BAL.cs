/*
 * Brings the service to a ready state in two stages. LoadSettings reads the configuration into the
 * shared Global.CLS_ServiceSettings. Login then looks up the configured user's permissions and
 * signs in through CLS_Execute. Verify is the method meant to be polled: it reruns these stages
 * when the file watcher has flagged a change or ten minutes have passed, and it reports whether
 * both stages last succeeded. The watcher started by the constructor only sets a flag, so the
 * watcher never reloads anything itself; the reload happens in the next Verify.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SATProcessCore.BusinessLayer.Service
{
    public class CLS_Initializer_BAL
    {
        public string SERVICE_DEFAULT_NAME { get; set; }
        public string ConfigMonitorSatFileName { get; set; }
        public string ServiceAlias { get; set; }

        /// <summary>
        /// Both flags are nullable: null means the stage has not run yet. These properties report
        /// false for null and for a failed attempt alike.
        /// </summary>
        public bool LoggedIn => m_LoggedIn == true;
        public bool SettingsLoaded => m_SettingsLoaded == true;

        /// <summary>
        /// Raised by LoadSettings with the Port from the loaded configuration. It is invoked
        /// without a null check, so a handler must be attached before the first load, or the load
        /// lands in the catch and counts as failed.
        /// </summary>
        public event EventHandler<int> OnSATProcessPortChange;

        private bool? m_SettingsLoaded;
        private bool? m_LoggedIn;
        private DateTime LastSettingsLoad;
        /// <summary>
        /// Set by the watcher callback and cleared by Verify. Starting true forces the first Verify
        /// to load settings.
        /// </summary>
        public bool m_LoadSettings = true;

        public CLS_Initializer_BAL(string ConfigMonitorSatFileName)
        {
            // Assigned before SetupWatcher because the watcher uses this name as its filter.
            this.ConfigMonitorSatFileName = ConfigMonitorSatFileName;
            SetupWatcher();
        }

        public bool Verify()
        {
            TimeSpan LastSettingsLoadSpan = DateTime.Now - LastSettingsLoad;

            // LastSettingsLoad starts at DateTime.MinValue, so the first call always passes this
            // test. Example: settings are loaded and logged in, there was no file change, and the
            // last run was 12 minutes ago. The span is 12 ≥ 10, so LoadSettings is skipped, Login
            // runs again, and the timer restarts.
            if (m_LoadSettings || LastSettingsLoadSpan.TotalMinutes >= 10)
            {
                // Settings are read when not yet loaded, and reread when the watcher flags a
                // change to the file.
                if (!SettingsLoaded || m_LoadSettings)
                {
                    LoadSettings();
                }

                if (SettingsLoaded)
                {
                    Login();
                }

                // Cleared and reset even after a failure. A failed load is retried only once ten
                // more minutes pass, unless another file change arrives first.
                m_LoadSettings = false;
                LastSettingsLoad = DateTime.Now;
            }

            return SettingsLoaded && LoggedIn;
        }

        public void LoadSettings()
        {
            try
            {
                string PathExecute = AppDomain.CurrentDomain.BaseDirectory;
                // The file must sit next to the executable. The path is only tested for existence
                // here; LoadFromFile is called without it.
                string PathFileConfig = Path.Combine(PathExecute, ConfigMonitorSatFileName);

                Global.Funciones.Log("PathFileConfig... " + PathFileConfig + " ", "inicio de servicio");

                if (!File.Exists(PathFileConfig))
                {
                    throw new Exception("No se encontró el archivo de configuración del servicio [" + ConfigMonitorSatFileName + "]");
                }

                Configuration.Service.CLS_Configuration_BAL cls_Configuration_BAL = new Configuration.Service.CLS_Configuration_BAL();

                Global.CLS_ServiceSettings.ConfigurationInfo = cls_Configuration_BAL.LoadFromFile();

                // A blank user name stops the load after ConfigurationInfo has already been
                // replaced but before any other shared setting changes.
                if (string.IsNullOrWhiteSpace(Global.CLS_ServiceSettings.ConfigurationInfo.ConsoftUserName))
                {
                    throw new Exception("No se encontró el usuario en la configuración del servicio.");
                }

                Global.CLS_ServiceSettings.ServicePort = Global.CLS_ServiceSettings.ConfigurationInfo.Port;
                Global.CLS_ServiceSettings.PathInstallation = Global.CLS_ServiceSettings.ConfigurationInfo.InstallationPath;
                // An unset or blank ServiceAlias falls back to SERVICE_DEFAULT_NAME.
                Global.CLS_ServiceSettings.ServiceAlias = string.IsNullOrWhiteSpace(ServiceAlias) ? SERVICE_DEFAULT_NAME : ServiceAlias;
                Global.CLS_ServiceSettings.ServiceHostName = Properties.Settings.Default.ServerZeroHostName;
                // ServicePort ends up holding ServerZeroPort, because this assignment follows the
                // one from the configuration. The configured Port still reaches subscribers
                // through the event below.
                Global.CLS_ServiceSettings.ServicePort = Properties.Settings.Default.ServerZeroPort;
                Global.CLS_ServiceSettings.SourcePermissions = (BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.eSourceData)Global.CLS_ServiceSettings.ConfigurationInfo.SourceData;

                Global.CLS_ServiceSettings.PathExecute = PathExecute;

                Global.CLS_ServiceSettings.ServiceStartDate = Global.Funciones.GetDateTimeNow();
                Global.Funciones.Log("Inicia servicio de SATProcess", EventLogEntryType.Information);

                OnSATProcessPortChange.Invoke(this, Global.CLS_ServiceSettings.ConfigurationInfo.Port);

                // Reached only when every step, including the event handlers, returned without
                // throwing.
                m_SettingsLoaded = true;
            }
            catch (Exception ex)
            {
                // The first failure after start or after a success is logged. Repeated failures
                // stay silent until a load succeeds again.
                if (m_SettingsLoaded != false)
                {
                    Global.Funciones.Log("LoadSettings: " + ex.Message, EventLogEntryType.Error);
                }

                m_SettingsLoaded = false;
            }
        }

        public void Login()
        {
            try
            {
                EntityObjects.Permissions.ProjectPermission permissionInfo = BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(Global.CLS_ServiceSettings.ConfigurationInfo.ConsoftUserInitials);
                // Requires ConfigurationInfo from LoadSettings. The user is found by
                // ConsoftUserInitials, and a result with blank initials counts as not found.
                if (string.IsNullOrWhiteSpace(permissionInfo.UserInitials))
                {
                    throw new Exception("No se encontró el usuario configurado");
                }

                // Stored before the remaining checks, so these credentials stay set even if the
                // Projects.sys check or the login below fails.
                Global.CLS_ServiceSettings.ServiceUser = permissionInfo.UserLogin;
                Global.CLS_ServiceSettings.ServiceUserPassword = permissionInfo.UserPassword;
                Global.CLS_ServiceSettings.ServiceUserInitials = permissionInfo.UserInitials;

                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Classes.CLS_Execute cls_Execute = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Classes.CLS_Execute();
                string[] parameters = new string[3] { permissionInfo.UserLogin, permissionInfo.UserPassword, "." };
                string PathProjects = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projects.sys");

                if (!File.Exists(PathProjects))
                {
                    throw new Exception("No se encontró el archivo [Projects.sys]. Corrija y reinicie el servicio.");
                }

                string mensajeError = cls_Execute.Login(parameters, AppDomain.CurrentDomain.BaseDirectory);

                // Copied before the login's error message is examined, so it is updated whether or
                // not the login reported an error.
                Global.CLS_ServiceSettings.CentralConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

                if (!string.IsNullOrWhiteSpace(mensajeError))
                {
                    throw new Exception("Error al tratar de cargar la configuración del proyecto. Corrija y renicie el servicio: " + mensajeError);
                }

                m_LoggedIn = true;
            }
            catch (Exception ex)
            {
                // Same once-per-failure-streak logging as in LoadSettings.
                if (m_LoggedIn != false)
                {
                    Global.Funciones.Log("Login: " + ex.Message, EventLogEntryType.Error);
                }

                m_LoggedIn = false;
            }
        }

        private void SetupWatcher()
        {
            try
            {
                string PathExecute = AppDomain.CurrentDomain.BaseDirectory;
                string PathFileConfig = Path.Combine(PathExecute, ConfigMonitorSatFileName);
                // Watches last-write and creation-time changes of that one file in the
                // executable's directory. An exception here is swallowed. Changes are then only
                // picked up on the ten-minute path, which rereads settings only while they are not
                // loaded.
                FileSystemWatcher watcher = new FileSystemWatcher
                {
                    Path = PathExecute,
                    Filter = ConfigMonitorSatFileName,
                    NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime
                };
                watcher.Changed += LicenseWatcher_Changed;
                watcher.EnableRaisingEvents = true;
            }
            catch (Exception)
            {
            }
        }

        private void LicenseWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Runs on a watcher thread and only flags the change for the next Verify.
            m_LoadSettings = true;
        }
    }
}
