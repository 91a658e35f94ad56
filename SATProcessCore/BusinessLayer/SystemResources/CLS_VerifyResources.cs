/*
 * Periodically checks a set of machine and service resources and reports their pass/fail state
 * through four events. These resources are network endpoints, disk space, write access and memory,
 * plus database helpers for derived classes. The constructor writes a default enable/disable file
 * if needed, builds the resource list, then removes each resource whose line in that file does not
 * contain "true", so construction must finish before Start. Start launches a long-running loop
 * that keeps triggering two gated passes: one runs each resource's check on its own task with
 * retries, the other snapshots the shared ResourceInfo objects, diffs them against the previous
 * snapshot and posts events through the captured SynchronizationContext. Every wait goes through
 * Sleep, so TimersMultiplier scales the whole schedule.
 */
namespace SATProcessCore.BusinessLayer.SystemResources
{
using SATProcessCore.BusinessLayer.Monitoring.WebServices;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Derived classes can override any protected virtual check. A check passes by returning and
    /// fails by throwing, and the thrown message becomes the resource's ErrorMessage once its last
    /// attempt fails.
    /// </summary>
    public class CLS_VerifyResources
    {
        #region Const

        /// <summary>
        /// Minimum gap between OnResourcesVerificationStatus posts when nothing changed. The status
        /// pass runs about once per scaled second, so with a multiplier of 1 posts arrive roughly
        /// every three seconds; this constant itself is not scaled.
        /// </summary>
        public const int StatusTimerInterval = 3; // En segundos

        #endregion

        #region Enum

        /// <summary>
        /// Read by the loop in Verify on every iteration. Switching to STOPPED ends that loop but
        /// lets checks and passes already started finish.
        /// </summary>
        public enum eProcessStatus
        {
            STOPPED = 0,
            RUNNING = 1
        }

        /// <summary>
        /// Values are not contiguous. SERVICE and ALL_RESOURCES have no case in the dispatch
        /// switch, and ALL_RESOURCES is the default argument of IsResourceEnabledToBeVerified. The
        /// names are what the configuration file lines carry, and they are parsed
        /// case-insensitively.
        /// </summary>
        public enum eResources
        {
            /// <summary>
            /// Recurso: Servicio.
            /// </summary>
            [Description("Servicio")]
            SERVICE = -1,

            /// <summary>
            /// Recurso: Internet
            /// </summary>
            [Description("Internet")]
            INTERNET = 0,

            /// <summary>
            /// Recurso: Base de datos
            /// </summary>
            [Description("Base de datos")]
            DATABASE = 1,

            /// <summary>
            /// Recurso: Disco duro.
            /// </summary>
            [Description("Espacio en disco")]
            DISKSPACE = 4,

            /// <summary>
            /// Recurso: Carpetas y archivos.
            /// </summary>
            [Description("Permiso de carpetas")]
            FOLDER_PERMISSIONS = 5,

            /// <summary>
            /// Recurso: Servicios web LORVAVEX.
            /// </summary>
            [Description("WS LORVAVEX")]
            WEB_SERVICES = 6,

            /// <summary>
            /// Recurso: RAM.
            /// </summary>
            [Description("Uso de memoria RAM")]
            RAM_USAGE = 7,

            /// <summary>
            /// Recurso: CPU.
            /// </summary>
            [Description("Uso de CPU")]
            CPU_USAGE = 8,

            /// <summary>
            /// Recurso: Servicios web d descarga del SAT.
            /// </summary>
            [Description("WS SAT")]
            WEB_SERVICES_SAT = 9,

            /// <summary>
            /// Recurso: Portal del SAT.
            /// </summary>
            [Description("Portal SAT")]
            PORTAL_SAT = 10,

            /// <summary>
            /// Recurso: Todos.
            /// </summary>
            [Description("Todos los recursos")]
            ALL_RESOURCES = 99
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with the whole cloned snapshot, including resources whose Success is still null.
        /// It fires on the first status pass and afterwards whenever StatusTimerInterval has
        /// elapsed or a resource changed.
        /// </summary>
        public event EventHandler<List<ResourceInfo>> OnResourcesVerificationStatus;

        /// <summary>
        /// Carries only resources whose Success differs from the previous snapshot. A move from
        /// null to a result counts as a change.
        /// </summary>
        public event EventHandler<List<ResourceInfo>> OnResourcesVerificationStatusChange;

        /// <summary>
        /// Posted only in a pass that has changes, when no resource has Success false and every
        /// resource has Success true. A single resource still at null blocks it.
        /// </summary>
        public event EventHandler<List<ResourceInfo>> OnResourcesVerificationSuccess;

        /// <summary>
        /// Posted only in a pass with at least one change, and lists every resource currently
        /// failing, not only the changed ones. A resource that stays failing while nothing else
        /// changes does not repost it.
        /// </summary>
        public event EventHandler<List<ResourceInfo>> OnResourcesVerificationError;

        #endregion

        #region Attributes

        /// <summary>
        /// Captured in the constructor. If the object is built on a thread with a context, such as
        /// a UI thread, handlers run there; otherwise AsyncOperationManager supplies a default
        /// context whose Post queues the handler on the thread pool.
        /// </summary>
        private System.Threading.SynchronizationContext Context;

        /// <summary>
        /// When true, every check is replaced by DebugMode's marker-file test.
        /// </summary>
        private bool DebugModeEnabled;

        /// <summary>
        /// Scales every wait made through Sleep. For example, 0.01 turns the 15-minute resource
        /// cycle into 9 seconds and a 60-second retry into 600 ms. The Thread.Sleep(1) pauses in
        /// Verify and in the retry loop are not scaled.
        /// </summary>
        private decimal TimersMultiplier = 1.0M;

        /// <summary>
        /// VerifyingResources and VerifyingStatus gate their passes, so the tight outer loop starts
        /// at most one of each at a time. Each flag stays true through its pass's trailing sleep,
        /// and that sleep is what sets the cycle length.
        /// </summary>
        private bool VerifyingResources;
        private bool VerifyingStatus;
        
        /// <summary>
        /// Written by Start and Stop on the caller's thread and read by the background loop.
        /// </summary>
        private eProcessStatus ProcessStatus;

        /// <summary>
        /// Enabled resources. The list is filled once in the constructor and then shared by
        /// reference with the check tasks, which update Success, ErrorMessage and Verifying in
        /// place.
        /// </summary>
        private List<ResourceInfo> Resources = new List<ResourceInfo>();

        /// <summary>
        /// Snapshot from the last status pass, compared against the next one to find changes. It is
        /// empty before the first pass, so that pass never reports a change.
        /// </summary>
        private List<ResourceInfo> PreviousResourcesStatus = new List<ResourceInfo>();

        /// <summary>
        /// Starts at DateTime.MinValue, so the first status pass always posts
        /// OnResourcesVerificationStatus.
        /// </summary>
        private DateTime LastVerificationStatus;

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: the file must exist before it is read, and the list must be filled before
        /// disabled entries are removed from it. An unknown resource name in the file makes
        /// Enum.Parse throw out of this constructor.
        /// </summary>
        public CLS_VerifyResources()
        {
            this.Context = AsyncOperationManager.SynchronizationContext;

            this.CreateOrWriteResourcesConfigurationFile();
            this.FillResourcesList();
            this.VerifyResourcesToCheck();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the status before launching the loop, because the loop tests it on entry. Returns
        /// immediately; all checking happens on background tasks.
        /// </summary>
        public void Start()
        {
            this.ProcessStatus = eProcessStatus.RUNNING;
            this.Verify();
        }

        /// <summary>
        /// Only changes the flag, and the loop ends on its next iteration. A resource pass or
        /// status pass already sleeping, and any retry sequence in progress, runs to completion and
        /// may still post events.
        /// </summary>
        public void Stop()
        {
            this.ProcessStatus = eProcessStatus.STOPPED;
        }

        /// <summary>
        /// Spins with a 1 ms pause, calling both pass starters. The gating flags turn most
        /// iterations into no-ops, so the real cadence comes from the sleeps inside the passes.
        /// LongRunning asks the scheduler for a dedicated thread instead of holding a pool thread.
        /// </summary>
        private void Verify()
        {
            Task.Factory.StartNew(() =>
            {
                while (this.ProcessStatus == eProcessStatus.RUNNING)
                {
                    VerifyResources();
                    VerifyStatus();

                    Thread.Sleep(1);
                }
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Starts one round. Each resource's check is launched on its own task, so the foreach
        /// returns quickly, and the 15-minute (scaled) sleep afterwards keeps the flag set, spacing
        /// rounds at least that far apart.
        /// </summary>
        private void VerifyResources()
        {
            if (!this.VerifyingResources)
            {
                this.VerifyingResources = true;

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        foreach (ResourceInfo iresource in Resources)
                        {
                            this.VerifyResource(iresource);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures of the checks themselves never reach here; they are caught
                        // inside each resource's task and stored on its ResourceInfo.
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        // The flag is cleared only after the sleep, which is what spaces the
                        // rounds. A resource still retrying from the last round is skipped by its
                        // own Verifying flag.
                        this.Sleep(900000);  // 15 minutos
                        this.VerifyingResources = false;
                    }
                });
            }
        }

        /// <summary>
        /// Compares the current state of all resources with the last pass and posts the resulting
        /// events, then sleeps one scaled second before allowing the next pass.
        /// </summary>
        private void VerifyStatus()
        {
            if (!VerifyingStatus)
            {
                VerifyingStatus = true;

                Task.Factory.StartNew(() =>
                {
                    List<CLS_VerifyResources.ResourceInfo> CurrentResourcesStatus = null;

                    try
                    {
                        // Clones keep the comparison and the posted lists stable while check tasks
                        // keep writing to the live objects. MemberwiseClone is enough because
                        // every field is a value type or a string.
                        CurrentResourcesStatus = (from iresource in this.Resources
                                                  select iresource.Clone() as ResourceInfo).ToList();
                        List<ResourceInfo> changed_resources = new List<ResourceInfo>();

                        foreach (ResourceInfo icurrent_resource in CurrentResourcesStatus)
                        {
                            // A resource counts as changed only if the previous snapshot has it
                            // and its Success differs, for example null to false, true to false or
                            // false to true.
                            if (PreviousResourcesStatus.Exists(ilast_resouce => ilast_resouce.Resource == icurrent_resource.Resource && ilast_resouce.Success != icurrent_resource.Success))
                            {
                                changed_resources.Add(icurrent_resource);
                            }
                        }

                        // Error and success events are evaluated only inside this branch, so they
                        // fire on transitions, not on every pass.
                        if (changed_resources.Count > 0)
                        {
                            if (this.OnResourcesVerificationStatusChange != null)
                            {
                                // Events are posted rather than invoked, so handlers run on the
                                // captured context and never block this task. Each pass builds its
                                // own lists, so handlers from an earlier pass keep their data.
                                this.Context.Post(x =>
                                {
                                    OnResourcesVerificationStatusChange(this, changed_resources);
                                }, null);
                            }

                            // Error and success are exclusive. Any false result sends the full
                            // failure list; otherwise success needs every live resource to be
                            // true.
                            if (CurrentResourcesStatus.Exists(iresource => iresource.Success == false))
                            {
                                var all_resources_errors = CurrentResourcesStatus.FindAll(iresource => iresource.Success == false);

                                if (all_resources_errors.Count > 0 && this.OnResourcesVerificationError != null)
                                {
                                    this.Context.Post(x =>
                                    {
                                        OnResourcesVerificationError(this, all_resources_errors);
                                    }, null);
                                }
                            }
                            else
                            {
                                List<ResourceInfo> all_resources_success = CurrentResourcesStatus.FindAll(iresource => iresource.Success == true);

                                if (all_resources_success.Count == this.Resources.Count && this.OnResourcesVerificationSuccess != null)
                                {
                                    this.Context.Post(x =>
                                    {
                                        OnResourcesVerificationSuccess(this, all_resources_success);
                                    }, null);
                                }
                            }
                        }

                        // Example: if the last post was 2 seconds ago and nothing changed, nothing
                        // is posted; a pass 3 seconds after the last post posts again.
                        DateTime now = DateTime.Now;

                        // Valida tiempo o bien que exista un cambio en la información.
                        if ((now - this.LastVerificationStatus).TotalSeconds >= StatusTimerInterval || changed_resources.Count > 0)
                        {
                            this.LastVerificationStatus = now;

                            if (this.OnResourcesVerificationStatus != null)
                            {
                                this.Context.Post(x =>
                                {
                                    OnResourcesVerificationStatus(this, CurrentResourcesStatus);
                                }, null);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    finally
                    {
                        // Assigned in finally so the next pass compares against this snapshot. The
                        // scaled 1-second sleep before clearing the flag sets the status cadence.
                        this.PreviousResourcesStatus = CurrentResourcesStatus;
                        this.Sleep(1000);
                        this.VerifyingStatus = false;
                    }
                });
            }
        }

        /// <summary>
        /// Runs one check with retries on its own task. Verifying stays true for the whole
        /// sequence, so a new round skips a resource still retrying, and Success keeps its previous
        /// value until the sequence ends.
        /// </summary>
        private void VerifyResource(ResourceInfo resource)
        {
            if (!resource.Verifying)
            {
                resource.Verifying = true;

                #region Task.Run

                Task.Run(() =>
                {
                    try
                    {
                        // Example with the defaults for INTERNET (3 attempts, 900 s apart): two
                        // failures wait 900 s each (scaled), and only the third failure sets
                        // Success false with that attempt's message. Success on any attempt sets
                        // Success true and stops.
                        int attempts = resource.Attempts;

                        while (attempts > 0)
                        {
                            try
                            {
                                VerifyResource(resource.Resource);

                                resource.ErrorMessage = string.Empty;
                                resource.Success = true;
                                break;
                            }
                            catch (Exception ex)
                            {
                                attempts--;

                                if (attempts > 0)
                                {
                                    Sleep(resource.RetryTimeSeconds * 1000);
                                }
                                else
                                {
                                    resource.ErrorMessage = ex.Message;
                                    resource.Success = false;
                                }
                            }

                            Thread.Sleep(1);
                        }
                    }
                    finally
                    {
                        // Cleared in finally, so the resource is eligible again in the next round
                        // however the attempts end.
                        resource.Verifying = false;
                    }
                });

                #endregion
            }
        }

        /// <summary>
        /// A check passes by returning. Resources with no case here (SERVICE, ALL_RESOURCES) return
        /// at once and therefore pass. Debug mode bypasses the switch and uses the enum name, for
        /// example DISKSPACE, as the marker-file prefix.
        /// </summary>
        private void VerifyResource(eResources resource)
        {
            if (this.DebugModeEnabled)
            {
                this.DebugMode(resource.ToString());
            }
            else
            {
                switch (resource)
                {
                    case eResources.INTERNET:
                        this.VerifyInternet();
                        break;
                    case eResources.DATABASE:
                        this.VerifyDataBase();
                        break;
                    case eResources.DISKSPACE:
                        this.VerifyDiskSpace();
                        break;
                    case eResources.FOLDER_PERMISSIONS:
                        this.VerifyFolderPermissions();
                        break;
                    case eResources.WEB_SERVICES:
                        this.VerifyWebServicesLorvavex();
                        break;
                    case eResources.RAM_USAGE:
                        this.VerifyRamUsage();
                        break;
                    case eResources.CPU_USAGE:
                        this.VerifyCpuUsage();
                        break;
                    case eResources.WEB_SERVICES_SAT:
                        this.VerifyWebServicesSat();
                        break;
                    case eResources.PORTAL_SAT:
                        this.VerifyPortalSAT();
                        break;
                }
            }
        }

        /// <summary>
        /// Passes when a request to a fixed endpoint gets a response. HttpWebRequest.GetResponse
        /// throws WebException for error status codes as well as for connection failures, so both
        /// count as failures, and the exception is rewrapped with the original text. The response
        /// is closed in finally to release the connection.
        /// </summary>
        protected virtual void VerifyInternet()
        {
            string url_to_check = "https://status-check.example/monitorservice.svc";

            WebResponse myResp = null;

            try
            {
                var myReq = (HttpWebRequest)WebRequest.Create(new Uri(url_to_check));
                myResp = myReq.GetResponse();
            }
            catch (Exception ex)
            {
                throw new Exception($"No se pudo evaluar la conexión: {ex.Message}");
            }
            finally
            {
                if (myResp != null)
                {
                    myResp.Close();
                }
            }
        }

        protected virtual void VerifyDataBase()
        {
            throw new NotImplementedException("Verificar base de datos");
        }

        /// <summary>
        /// Checks the drive holding the application's base directory by matching root names such as
        /// C:\. If no drive matches, the check passes. Example: 104,857,600 free bytes is exactly
        /// 100 MB and fails; 200 MB passes.
        /// </summary>
        protected virtual void VerifyDiskSpace()
        {
            DirectoryInfo current_directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

            DriveInfo disk = DriveInfo
                .GetDrives()
                .ToList()
                .Find(drive => drive.RootDirectory.Name == current_directory.Root.Name);

            if (disk != null)
            {
                double total_free_space_megabytes = (disk.TotalFreeSpace / 1024.0 / 1024.0);

                if (total_free_space_megabytes <= 100)
                {
                    throw new Exception("Sin espacio en disco suficiente.");
                }
            }
        }

        /// <summary>
        /// Proves create and delete rights by creating an empty file in the base directory and
        /// removing it; a leftover file from an earlier run is deleted first. Any failure is
        /// replaced by one generic message, so the original exception text is not kept.
        /// </summary>
        protected virtual void VerifyFolderPermissions()
        {
            try
            {
                var file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "0db38839c7"));
                if (file.Exists) file.Delete();
                file.Create().Close();
                file.Delete();
            }
            catch
            {
                throw new Exception("No es posible escribir archivos en la ubicación actual.");
            }
        }

        /// <summary>
        /// Passes only if every listed key yields a 2xx code from
        /// MonitoringWebServices.VerifyServiceStatus. The first failing key throws, and the
        /// remaining keys are not checked. A code of 0 is reported as blocked; anything else
        /// outside 200–299, such as 503, is reported as unavailable.
        /// </summary>
        protected virtual void VerifyWebServicesLorvavex()
        {
            try
            {
                List<string> web_services_to_check = new List<string>() { "URL_WS_CONSOFT", "URL_WS_AUDITANET" };

                MonitoringWebServices monitoring = new MonitoringWebServices();

                foreach (string web_service in web_services_to_check)
                {
                    int status_code = monitoring.VerifyServiceStatus(web_service);

                    if (status_code == 0) // Http BLOCKED
                    {
                        throw new Exception($"El servicio web: { web_service}, está bloqueado");
                    }
                    else if (status_code < 200 || status_code >= 300) // Http ERROR
                    {
                        throw new Exception($"El servicio web: { web_service}, no está disponible");
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same request pattern as VerifyInternet, against the URL held in the application
        /// settings. A missing or malformed URL makes the Uri constructor throw, and that is
        /// reported as a failed connection.
        /// </summary>
        protected virtual void VerifyWebServicesSat()
        {
            string url_to_check = Properties.Settings.Default.SolicitaDescargaServiceUrl;

            WebResponse myResp = null;

            try
            {
                var myReq = (HttpWebRequest)WebRequest.Create(new Uri(url_to_check));
                myResp = myReq.GetResponse();
            }
            catch (Exception ex)
            {
                throw new Exception($"No se pudo evaluar la conexión: {ex.Message}");
            }
            finally
            {
                if (myResp != null)
                {
                    myResp.Close();
                }
            }
        }

        /// <summary>
        /// ServicePointManager.SecurityProtocol is process-wide. Setting it to TLS 1.1 or 1.2
        /// before each request means every later HttpWebRequest in the process, including the other
        /// URL checks, uses that setting too.
        /// </summary>
        protected virtual void VerifyPortalSAT()
        {
            string url_to_check = Properties.Settings.Default.PortalSATUrl;
            WebResponse myResp = null;

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                var myReq = (HttpWebRequest)WebRequest.Create(new Uri(url_to_check));
                myResp = myReq.GetResponse();
            }
            catch (Exception ex)
            {
                throw new Exception($"No se pudo evaluar la conexión: {ex.Message}");
            }
            finally
            {
                if (myResp != null)
                {
                    myResp.Close();
                }
            }
        }

        /// <summary>
        /// Win32_OperatingSystem reports FreePhysicalMemory and FreeVirtualMemory in kilobytes, so
        /// dividing by 1024 gives megabytes. The check fails only when both are low: 80 MB physical
        /// with 50 MB virtual throws InsufficientMemoryException, while 80 MB physical with 2,048
        /// MB virtual passes.
        /// </summary>
        protected virtual void VerifyRamUsage()
        {
            using (var result = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem").Get().GetEnumerator())
            {
                while (result.MoveNext())
                {
                    ManagementObject queryObj = (ManagementObject)result.Current;
                    var libres = Convert.ToDouble(queryObj["FreePhysicalMemory"]) / 1024;
                    var libresSwap = Convert.ToDouble(queryObj["FreeVirtualMemory"]) / 1024;

                    if (libres <= 100 && libresSwap < 100)
                    {
                        throw new InsufficientMemoryException();
                    }
                }
            }
        }

        protected virtual void VerifyCpuUsage()
        {
            throw new NotImplementedException("Verificar uso de CPU");
        }

        /// <summary>
        /// Scales by TimersMultiplier, truncates toward zero and clamps negatives to 0. For
        /// example, 900000 × 0.5 sleeps 450,000 ms, 1000 × 0.0015 sleeps 1 ms, and a negative
        /// multiplier sleeps 0. The decimal-to-int cast throws OverflowException when the product
        /// exceeds int range, for example 900000 × 3000.
        /// </summary>
        private void Sleep(int millisecondsTimeout)
        {
            Thread.Sleep(Math.Max(0, (int)(millisecondsTimeout * this.TimersMultiplier)));
        }

        /// <summary>
        /// Lets a tester switch each resource on and off with files in RESOURCES_DEBUGGER under the
        /// base directory. If no file starts with the resource name and ends in .test, NAME_1.test
        /// is created, so the resource starts enabled. After that the check passes only while a
        /// file named exactly NAME_1.test (case-insensitive) exists; renaming INTERNET_1.test to
        /// INTERNET_0.test makes INTERNET fail on its next attempt.
        /// </summary>
        private void DebugMode(string resource_name)
        {
            this.Sleep(500);

            string test_file = resource_name + "_1.test";
            string test_folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RESOURCES_DEBUGGER");

            if (!Directory.Exists(test_folder))
            {
                Directory.CreateDirectory(test_folder);
            }

            string[] request_files = Directory.GetFiles(test_folder, $"{resource_name}*.test");

            if (request_files.Length == 0)
            {
                string new_test_file = Path.Combine(test_folder, test_folder, test_file);

                File.AppendAllText(new_test_file, "");

                request_files = new string[] { new_test_file };
            }

            bool resource_is_enabled = false;

            foreach (var request_file in request_files)
            {
                if (Path.GetFileName(request_file).ToUpper().Trim() == test_file.ToUpper())
                {
                    resource_is_enabled = true;
                }
            }

            if (!resource_is_enabled)
            {
                throw new Exception("El recurso no está disponible");
            }
        }

        /// <summary>
        /// Uses Windows authentication when the password is null, empty or whitespace, and SQL
        /// authentication with the given credentials otherwise. A false result from the helper
        /// becomes an exception so it fits the pass-by-returning contract.
        /// </summary>
        protected void VerifyDataBaseConnection(string server, string username, string password, string database)
        {
            bool database_connection_is_ok = false;

            if (string.IsNullOrWhiteSpace(password))
            {
                database_connection_is_ok = LORVAVEX.PROCNASA.DataAccess.SqlHelper.VerifyDatabaseConnectionWithWindowsAuth(server, database);
            }
            else
            {
                database_connection_is_ok = LORVAVEX.PROCNASA.DataAccess.SqlHelper.VerifyDatabaseConnection(server, username, password, database);
            }

            if (!database_connection_is_ok)
            {
                throw new Exception($"Failed To Connect To The Database: {database}");
            }
        }

        /// <summary>
        /// Parses the string only to choose the mode. A blank or missing password selects Windows
        /// authentication with just the parsed server and database, dropping every other keyword;
        /// otherwise the whole string is passed through unchanged.
        /// </summary>
        protected void VerifyDataBaseConnection(string connection_string)
        {
            bool database_connection_is_ok = false;

            if (string.IsNullOrWhiteSpace(connection_string))
            {
                throw new Exception($"Failed To Verify Database: Connection String Not Received");
            }

            var database_connection = GetDataBaseConnectionObject(connection_string);

            if (string.IsNullOrWhiteSpace(database_connection.Password))
            {
                database_connection_is_ok = LORVAVEX.PROCNASA.DataAccess.SqlHelper.VerifyDatabaseConnectionWithWindowsAuth(database_connection.Server, database_connection.DataBase);
            }
            else
            {
                database_connection_is_ok = LORVAVEX.PROCNASA.DataAccess.SqlHelper.VerifyDatabaseConnection(connection_string);
            }

            if (!database_connection_is_ok)
            {
                throw new Exception($"Failed To Connect To The Database: {database_connection.DataBase}");
            }
        }

        /// <summary>
        /// Measures free space on the server's volume that holds the database's files, rather than
        /// a local drive. The batch looks up database and file ids by name in sys.master_files,
        /// using one of the matching files when there are several, then reads
        /// sys.dm_os_volume_stats for that file. Single quotes in the name are doubled so it stays
        /// inside the string literal.
        /// </summary>
        protected void VerifySizeOfDatabaseDriveUnit(string ConnectionString, double CriticSizeInMegabytes)
        {
            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new Exception($"Failed To Verify Database: Connection String Not Received");
            }

            var database_connection = GetDataBaseConnectionObject(ConnectionString);

            StringBuilder available_space_query = new StringBuilder();

            available_space_query.AppendLine($"DECLARE @DATABASE_ID INT");
            available_space_query.AppendLine($"DECLARE @FILE_ID INT");
            available_space_query.AppendLine($"");
            available_space_query.AppendLine($"SELECT");
            available_space_query.AppendLine($"   @DATABASE_ID = D.DATABASE_ID,");
            available_space_query.AppendLine($"   @FILE_ID = MF.FILE_ID");
            available_space_query.AppendLine($"FROM SYS.MASTER_FILES MF");
            available_space_query.AppendLine($"INNER JOIN SYS.DATABASES D");
            available_space_query.AppendLine($"ON MF.DATABASE_ID = D.DATABASE_ID ");
            available_space_query.AppendLine($"WHERE D.NAME = '{database_connection.DataBase?.Replace("'", "''")}'");
            available_space_query.AppendLine($"SELECT * FROM SYS.DM_OS_VOLUME_STATS(@DATABASE_ID, @FILE_ID)");

            DataTable table_result = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(available_space_query.ToString(), ConnectionString);

            // Rows[0] assumes the query returned a row; an empty result throws here. Example:
            // 524,288,000 available bytes is 500 MB, so with CriticSizeInMegabytes 1024 it throws
            // and reports "500 megabytes". The drive letter is taken from the first character of
            // the mount point.
            long total_available_bytes_on_disk_unit = Convert.ToInt64(table_result.Rows[0]["available_bytes"]);

            string drive_letter = Convert.ToString(table_result.Rows[0]["volume_mount_point"]).Substring(0, 1);

            if ((Convert.ToDouble(total_available_bytes_on_disk_unit) / 1024 / 1024) <= CriticSizeInMegabytes)
            {
                throw new Exception($"No Space Available On Drive: {drive_letter} => {GetBytesSizeAsString(total_available_bytes_on_disk_unit)} For Database {database_connection.DataBase}");
            }
        }

        /// <summary>
        /// Only SQL Server Express is checked. A null or blank edition, or any other edition,
        /// returns without error.
        /// </summary>
        protected void VerifySizeOfPrimaryDatabaseFile(string ConnectionString, double CriticPercent)
        {
            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                throw new Exception($"Failed To Verify Database: Connection String Not Received");
            }

            var database_connection = GetDataBaseConnectionObject(ConnectionString);

            string edition = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteScalar($"SELECT SERVERPROPERTY ('edition')", ConnectionString)?.ToString();

            if (string.IsNullOrWhiteSpace(edition))
            {
                return;
            }

            if (edition.ToUpper().Contains("EXPRESS"))
            {
                DataTable table_result = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable($"SELECT * FROM SYS.DATABASE_FILES WHERE NAME = '{database_connection.DataBase?.Replace("'", "''")}'", ConnectionString);

                long total_megabytes_in_primary_file = Convert.ToInt64(table_result.Rows[0]["size"]);

                // The size column of sys.database_files counts 8-KB pages, so size × 8 is
                // kilobytes and two divisions by 1024 give gigabytes; × 100 / 10 expresses that as
                // a percentage of 10 GB. Example: 655,360 pages gives 5,242,880 KB, which is 5 GB,
                // which is 50 percent.
                double current_usage_percentaje = (Convert.ToDouble(total_megabytes_in_primary_file) * 8) / 1024 / 1024 * 100 / 10;

                if (current_usage_percentaje >= CriticPercent)
                {
                    throw new Exception($"SQL Primary File (SQL Server Express Edition), Available Space: {GetBytesSizeAsString(total_megabytes_in_primary_file * 8)} For Database {database_connection.DataBase}");
                }
            }
        }

        /// <summary>
        /// Reads sys.dm_db_log_space_usage, which describes the log of the connection's current
        /// database. used_log_space_in_percent goes through Convert.ToInt64, which rounds, so 79.6
        /// becomes 80 and triggers an alert at 80. The reported free space is total minus used log
        /// bytes.
        /// </summary>
        protected void VerifyDataBaseTransactionLog(string connection_string, float percent_alert)
        {
            if (string.IsNullOrWhiteSpace(connection_string))
            {
                throw new Exception($"Failed To Verify Database: Connection String Not Received");
            }

            DataTable table_result = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable($"select * FROM sys. Dm_db_log_space_usage", connection_string);

            long total_log_size_in_bytes = Convert.ToInt64(table_result.Rows[0]["total_log_size_in_bytes"]);

            long total_used_log_space_in_bytes = Convert.ToInt64(table_result.Rows[0]["used_log_space_in_bytes"]);

            long total_used_log_space_in_percent = Convert.ToInt64(table_result.Rows[0]["used_log_space_in_percent"]);

            long total_available_bytes_on_log_file = total_log_size_in_bytes - total_used_log_space_in_bytes;

            if (total_used_log_space_in_percent >= percent_alert)
            {
                throw new Exception($"SQL Transaction Log, Available Space: {GetBytesSizeAsString(total_available_bytes_on_log_file)} For Database {GetDataBaseConnectionObject(connection_string).DataBase}");
            }
        }

        /// <summary>
        /// Takes effect at the next check dispatch; checks already running finish in their current
        /// mode.
        /// </summary>
        public void SetAsDebugMode(bool enable_debug_mode)
        {
            this.DebugModeEnabled = enable_debug_mode;
        }

        /// <summary>
        /// Read at each Sleep call, so a change applies to waits that start afterwards, not to one
        /// already in progress.
        /// </summary>
        public void SetTimersMultiplier(decimal multiplier)
        {
            TimersMultiplier = multiplier;
        }

        /// <summary>
        /// Picks the largest unit whose value stays at or above 1 and rounds it to two decimals;
        /// the terabyte branch is not rounded. Because bytes / 1024 is integer division, kilobytes
        /// is whole. For example, 1,536 bytes gives "1 kilobytes", 1,023 gives "1023 bytes", and
        /// 1,610,612,736 gives "1.5 gigabytes".
        /// </summary>
        private string GetBytesSizeAsString(long bytes)
        {
            double kilobytes = (bytes / 1024);
            if (kilobytes < 1)
                return bytes.ToString() + " bytes";

            var megabytes = (kilobytes / 1024.0);
            if (megabytes < 1)
                return Math.Round(kilobytes, 2) + " kilobytes";

            var gigabytes = (megabytes / 1024.0);
            if (gigabytes < 1)
                return Math.Round(megabytes, 2) + " megabytes";

            var terabytes = (gigabytes / 1024.0);
            if (terabytes < 1)
                return Math.Round(gigabytes, 2) + " gigabytes";

            return terabytes.ToString() + " tb";
        }

        /// <summary>
        /// Splits on ';' and then '=', lowercases and trims each key, and maps the common aliases;
        /// other keys and parts without '=' are ignored. A later duplicate key overwrites an
        /// earlier one, and only the text between the first and second '=' is kept as the value.
        /// Returns null for a blank string, and every caller in this class rejects blank strings
        /// first. IntegratedSecurity comes from a blank password, not from any Integrated Security
        /// keyword.
        /// </summary>
        protected DataBaseConnection GetDataBaseConnectionObject(string connection_string)
        {
            if (!string.IsNullOrWhiteSpace(connection_string))
            {
                string[] connection_parts = connection_string.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                DataBaseConnection database_connection = new DataBaseConnection();

                foreach (var connection_part in connection_parts)
                {
                    var connection_value = connection_part.Split(new char[] { '=' });

                    if (connection_value.Length > 1)
                    {
                        string part_key = connection_value[0].ToLower().Trim();

                        string part_value = connection_value[1].Trim();

                        switch (part_key)
                        {
                            case "server":
                            case "data source":
                                {
                                    database_connection.Server = part_value;
                                    break;
                                }

                            case "uid":
                            case "username":
                                {
                                    database_connection.Username = part_value;
                                    break;
                                }

                            case "pwd":
                            case "password":
                                {
                                    database_connection.Password = part_value;
                                    break;
                                }

                            case "database":
                            case "initial catalog":
                                {
                                    database_connection.DataBase = part_value;
                                    break;
                                }
                        }
                    }
                }

                database_connection.IntegratedSecurity = string.IsNullOrWhiteSpace(database_connection.Password);

                return database_connection;
            }

            return null;
        }

        /// <summary>
        /// Writes the default file, one [NAME=False] line per checkable resource, only when the
        /// file is missing or holds nothing but whitespace; existing content is left alone. Because
        /// every default is False, a freshly written file disables all resources until lines are
        /// edited to True.
        /// </summary>
        private void CreateOrWriteResourcesConfigurationFile()
        {
            string temp_folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP");
            string resources_file_name = "ResourcesConfiguration.txt";
            string resources_file_path = Path.Combine(temp_folder, resources_file_name);

            if (!Directory.Exists(temp_folder))
            {
                Directory.CreateDirectory(temp_folder);
            }

            StringBuilder resources_file_content = new StringBuilder();

            resources_file_content.AppendLine($"[{eResources.INTERNET}=False]");
            resources_file_content.AppendLine($"[{eResources.DATABASE}=False]");
            resources_file_content.AppendLine($"[{eResources.DISKSPACE}=False]");
            resources_file_content.AppendLine($"[{eResources.FOLDER_PERMISSIONS}=False]");
            resources_file_content.AppendLine($"[{eResources.WEB_SERVICES}=False]");
            resources_file_content.AppendLine($"[{eResources.RAM_USAGE}=False]");
            resources_file_content.AppendLine($"[{eResources.CPU_USAGE}=False]");
            resources_file_content.AppendLine($"[{eResources.WEB_SERVICES_SAT}=False]");
            resources_file_content.AppendLine($"[{eResources.PORTAL_SAT}=False]");

            if (File.Exists(resources_file_path))
            {
                string resource_file_lines = File.ReadAllText(resources_file_path)?.Trim()?.Replace("\r\n", string.Empty);

                if (!string.IsNullOrWhiteSpace(resource_file_lines))
                {
                    return;
                }
            }

            File.WriteAllText(resources_file_path, resources_file_content.ToString());
        }

        /// <summary>
        /// The second argument is RetryTimeSeconds, and attempts keep the default of 3. Example:
        /// DATABASE waits 300 s (scaled) between attempts, so a persistent failure is reported
        /// after about 600 s plus the time the attempts take.
        /// </summary>
        private void FillResourcesList()
        {
            this.Resources.Add(new ResourceInfo(eResources.INTERNET, 900));
            this.Resources.Add(new ResourceInfo(eResources.DATABASE, 300));
            this.Resources.Add(new ResourceInfo(eResources.DISKSPACE, 300));
            this.Resources.Add(new ResourceInfo(eResources.FOLDER_PERMISSIONS, 1800));
            this.Resources.Add(new ResourceInfo(eResources.WEB_SERVICES, 1800));
            this.Resources.Add(new ResourceInfo(eResources.RAM_USAGE, 1800));
            this.Resources.Add(new ResourceInfo(eResources.CPU_USAGE, 1800));

            this.Resources.Add(new ResourceInfo(eResources.WEB_SERVICES_SAT, 300));
            this.Resources.Add(new ResourceInfo(eResources.PORTAL_SAT, 300));
        }

        /// <summary>
        /// A line containing "true" anywhere, in any case, keeps its resource. Any other non-blank
        /// line with '=' after its first character removes the named resource. The name is taken
        /// between the first character and '=': in "[DISKSPACE=False]" the '=' is at index 10, so
        /// Substring(1, 9) yields DISKSPACE. Resources with no line stay enabled, and a name
        /// Enum.Parse does not know throws.
        /// </summary>
        private void VerifyResourcesToCheck()
        {
            string temp_folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP");
            string resources_file_name = "ResourcesConfiguration.txt";
            string resources_file_path = Path.Combine(temp_folder, resources_file_name);

            if (!File.Exists(resources_file_path))
            {
                return;
            }

            string[] resource_file_lines = File.ReadAllLines(resources_file_path);

            if (resource_file_lines.Length == 0)
            {
                return;
            }

            foreach (var resource_file_line in resource_file_lines)
            {
                if (!string.IsNullOrWhiteSpace(resource_file_line))
                {
                    if (resource_file_line.ToLower().Contains("true"))
                    {
                        continue;
                    }

                    int separator_index = resource_file_line.IndexOf("=");

                    if (separator_index > 0)
                    {
                        string resource_string = resource_file_line.Substring(1, separator_index - 1)?.Trim() ?? string.Empty;

                        if (!string.IsNullOrWhiteSpace(resource_string))
                        {
                            eResources resource = (eResources)Enum.Parse(typeof(eResources), resource_string, true);

                            Resources.RemoveAll(x => x.Resource == resource);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With the default argument, reports whether any resource survived the configuration
        /// filter; with a specific value, reports whether that resource is in the list.
        /// </summary>
        public virtual bool IsResourceEnabledToBeVerified(eResources resourceToCheck = eResources.ALL_RESOURCES)
        {
            if (Resources != null && resourceToCheck == eResources.ALL_RESOURCES)
            {
                return Resources.Any();
            }
            else
            {
                return Resources.Exists(x => x.Resource == resourceToCheck);
            }
        }

        #endregion

        #region Classes, Structures

        /// <summary>
        /// Live state of one check, shared between the check task that writes it and the status
        /// pass that clones it. Success is null until a check sequence has finished, and Verifying
        /// is true while one runs. Attempts defaults to 3 and RetryTimeSeconds to 60 unless a
        /// constructor sets them.
        /// </summary>
        public class ResourceInfo : ICloneable
        {
            public bool? Success { get; set; }

            public bool Verifying { get; set; }

            public string ErrorMessage { get; set; }

            public eResources Resource
            {
                get
                {
                    return this.m_Resource;
                }
            }

            public int RetryTimeSeconds
            {
                get
                {
                    return this.m_RetryTimeSeconds;
                }
            }

            public int Attempts
            {
                get
                {
                    return this.m_Attempts;
                }
            }

            private eResources m_Resource;

            private int m_Attempts = 3;

            private int m_RetryTimeSeconds = 60;

            public ResourceInfo(eResources resource)
            {
                this.m_Resource = resource;
            }

            public ResourceInfo(eResources resource, int retry_time_seconds)
            {
                this.m_Resource = resource;
                this.m_RetryTimeSeconds = retry_time_seconds;
            }

            public ResourceInfo(eResources resource, int attempts, int retry_time_seconds)
            {
                this.m_Resource = resource;
                this.m_Attempts = attempts;
                this.m_RetryTimeSeconds = retry_time_seconds;
            }

            #region ICloneable

            /// <summary>
            /// Shallow copy. Every field is a value type or a string, so the copy is unaffected by
            /// later writes to the original.
            /// </summary>
            public object Clone()
            {
                return this.MemberwiseClone();
            }

            #endregion
        }

        /// <summary>
        /// Filled by GetDataBaseConnectionObject; properties whose keys are absent from the string
        /// stay null, and IntegratedSecurity is true when Password is blank.
        /// </summary>
        protected class DataBaseConnection
        {
            public string Server { get; set; }

            public string Username { get; set; }

            public string Password { get; set; }

            public string DataBase { get; set; }

            public bool IntegratedSecurity { get; set; }
        }

        #endregion
    }
}
