/*
 * Runs the service's background scheduler. Start sets process-wide options, prepares resource
 * verification and project loading, then launches a long-running loop. On each pass the task
 * configuration allows, the loop reloads the configuration files and asks every job wrapper to
 * launch its work. Each wrapper checks its own schedule, then a busy flag that stops a second copy
 * from starting while one runs. When _StopProcess (or, for core jobs, _bStopServiceCoreTasks) is
 * on, the wrapper sets the busy flag together with its stop flag, so the job is not launched
 * again. All job tasks share MonitoringTokenSource, which Stop cancels to end the loop.
 */
#region Directivas
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Configuration.Blobs;
using SATProcessCore.BusinessLayer.Configuration.Historics;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.Historics;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.SystemResources;
using SATProcessCore.EntityObjects.Configuration.Blobs;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using static LORVAVEX.PROCNASA.GLOBAL;
using static SATProcessCore.BusinessLayer.SystemResources.CLS_VerifyResources;
using static SATProcessCore.Global.Funciones;
using Directory = System.IO.Directory;
#endregion

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        /// <summary>
        /// Gate for the monitoring loop: while false every pass is skipped. Start sets it true only
        /// when verification of all resources is disabled, so with verification enabled the loop
        /// idles until the flag is set elsewhere.
        /// </summary>
        private bool _bCheckAllTasks;

        /// <summary>
        /// Global stop request. When true, every wrapper that sees it latches its busy and stop
        /// flags, so that job is not launched again.
        /// </summary>
        private bool _StopProcess;
        /// <summary>
        /// Recreated by each Start. Its token goes to the loop and to every job task, and Stop
        /// cancels, disposes and clears it.
        /// </summary>
        private CancellationTokenSource MonitoringTokenSource;

        private CLS_Configuration_BAL ConfigurationBAL;
        /// <summary>
        /// Reloaded from file on every monitoring pass, so a changed configuration takes effect on
        /// the next pass; the monthly-closing job reads its task list from here.
        /// </summary>
        private CLS_Configuration_Info ConfigurationInfo;

        private CLS_BlobConfiguration_BAL BlobConfigurationBAL;
        private CLS_BlobConfiguration_Info BlobConfigurationInfo;
        private CLS_TaskConfiguration_BAL TaskConfigurationBAL;

        /// <summary>
        /// Created in Start. When verification of all resources is enabled its events are wired and
        /// it is started, and VerifyProjects hands it database connection strings.
        /// </summary>
        private CLS_CustomVerifyResources Verify = null;
        public CLS_Initializer_BAL Initializer { get; set; }
        private bool _bCheckCoreProcesses;
        private bool _bCheckCoreProcessesStop;
        /// <summary>
        /// Core-task stop. Only the eleven wrappers that also test this flag latch on it: metadata,
        /// counts, progress, requests, downloads, extractions, importations, integrity, scheduled
        /// documents, download center and cancellations. The rest keep launching.
        /// </summary>
        private bool _bStopServiceCoreTasks;
        private bool _CheckProjects;
        /// <summary>
        /// Busy flags, one per job. A wrapper sets its flag before starting its task and skips
        /// while it is true; it also stays true once a stop has latched it.
        /// </summary>
        private bool _bCheckingServer = false;
        private bool _bCheckingRequests = false;
        private bool _bCheckingDownloads = false;
        private bool _bCheckingExtractions = false;
        private bool _bCheckingImportations = false;
        private bool _bCheckingMetadatos = false;
        private bool _bCheckingTray = false;
        private bool _bCheckingConteoXML = false;
        private bool _bCheckingPorcentajeDescarga = false;
        private bool _bCheckingSendingCuadresGlobales = false;
        private bool _bCheckingStatistics = false;
        private bool _bCheckingTask = false;
        private bool _bCheckingTaskNotification = false;
        private bool _bCheckingCierresMensuales = false;
        private bool _bCheckingCancelados = false;
        private bool _bCheckIntegrity = false;
        private bool _bCheckHistoricals = false;
        private bool _bCheckDownloadCenter = false;
        private bool _bCheckRequestsByScheduledDocument = false;
        private bool _bCheckMetadataRequests = false;
        private bool _bCheckUserRequestsFlags = false;
        private bool _bCheckExportFilesToCloud = false;

        /// <summary>
        /// Stop flags, one per job. They are set only together with the matching busy flag, when a
        /// stop is requested, and mark that the job was latched rather than merely running.
        /// </summary>
        private bool _CheckProjectsStop = false;
        private bool _bCheckingServerStop = false;
        private bool _bCheckingRequestsStop = false;
        private bool _bCheckingDownloadsStop = false;
        private bool _bCheckingExtractionsStop = false;
        private bool _bCheckingImportationsStop = false;
        private bool _bCheckingMetadatosStop = false;
        private bool _bCheckingTrayStop = false;
        private bool _bCheckingConteoXMLStop = false;
        private bool _bCheckingPorcentajeDescargaStop = false;
        private bool _bCheckingSendingCuadresGlobalesStop = false;
        private bool _bCheckingStatisticsStop = false;
        private bool _bCheckingTaskStop = false;
        private bool _bCheckingTaskNotificationStop = false;
        private bool _bCheckingCierresMensualesStop = false;
        private bool _bCheckingCanceladosStop = false;
        private bool _bCheckIntegrityStop = false;
        private bool _bCheckHistoricalsStop = false;
        private bool _bCheckDownloadCenterStop = false;
        private bool _bCheckRequestsByScheduledDocumentStop = false;
        private bool _bCheckMetadataRequestsStop = false;
        private bool _bCheckUserRequestsFlagsStop = false;
        private bool _bCheckExportFilesToCloudStop = false;

        /// <summary>
        /// Created on the first monthly-closing run and reused on later runs.
        /// </summary>
        CLS_CierreMensual CierresMensuales = null;

        private bool LastVerificationLoaded = false;
        private DateTime LastVerifyDate = DateTime.MinValue;

        private DateTime LastStatSendErrors = DateTime.MinValue;

        private CLS_HistoricsConfiguration_BAL HistoricsConfigurationBAL = null;
        private CLS_HistoricsConfiguration_Info HistoricsConfiguration = null;

        private const int ParallelDownloads = 8;
        private const int MaxHighPriority = 4;
        private const int MaxMediumPriority = 2;
        private const int MaxLowPriority = 2;

        /// <summary>
        /// Prepares and launches monitoring; any failure is logged and followed by Stop, which acts
        /// only if a token source already exists.
        /// </summary>
        public void Start()
        {
            try
            {
                Funciones.Log("Start2... ", "inicio de servicio");
                // Sets the culture of the thread that calls Start.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("es-MX");
                // Replaces, rather than adds to, the set of TLS versions that ServicePointManager
                // allows for outgoing connections in the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                SateliteProductName = "SatProcess";
                SateliteProductVersion = GetVersion();

                Initializer.Verify();

                ResetExecutionStatus();

                // A repeated Start disposes the previous source before creating a new one, so an
                // old token is no longer handed to new tasks.
                if (MonitoringTokenSource != null)
                {
                    MonitoringTokenSource.Dispose();
                }
                MonitoringTokenSource = new CancellationTokenSource();

                Verify = new CLS_CustomVerifyResources();
                // Event handlers are attached before ProjectsTask and Verify.Start run, so no
                // verification result is raised before they are subscribed.
                if (Verify.IsResourceEnabledToBeVerified(CLS_VerifyResources.eResources.ALL_RESOURCES))
                {
                    Verify.OnResourcesVerificationSuccess += Verify_OnResourcesVerificationSuccess;
                    Verify.OnResourcesVerificationError += Verify_OnResourcesVerificationError;
                    Verify.OnResourcesVerificationStatus += Verify_OnResourcesVerificationStatus;
                }

                ProjectsTask(true);

                if (Verify.IsResourceEnabledToBeVerified(CLS_VerifyResources.eResources.ALL_RESOURCES))
                {
                    Verify.Start();
                }

                // With verification enabled this starts false, and the loop skips its work until
                // the flag is turned on elsewhere.
                _bCheckAllTasks = !Verify.IsResourceEnabledToBeVerified(CLS_VerifyResources.eResources.ALL_RESOURCES);

                // These objects must exist before the monitoring task starts, because Monitoring
                // calls TaskConfigurationBAL at the top of every pass.
                ConfigurationBAL = new CLS_Configuration_BAL();

                BlobConfigurationBAL = new CLS_BlobConfiguration_BAL();

                HistoricsConfigurationBAL = new CLS_HistoricsConfiguration_BAL();

                TaskConfigurationBAL = new CLS_TaskConfiguration_BAL();

                // LongRunning asks the scheduler for a dedicated thread, since this loop occupies
                // its thread for the life of the service.
                Task.Factory.StartNew(() =>
                {
                    Monitoring();
                }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                Funciones.Log("Start: " + ex.Message + " | " + ex.StackTrace, EventLogEntryType.Error);
                Stop();
            }
        }

        /// <summary>
        /// Stops the verifier, then cancels and releases the token source. A second call does
        /// nothing because the source is null by then.
        /// </summary>
        public void Stop()
        {
            if (MonitoringTokenSource != null)
            {
                Verify.Stop();

                // Cancel comes before Dispose, so tokens already handed out still report
                // cancellation after the source is released.
                MonitoringTokenSource.Cancel();
                MonitoringTokenSource.Dispose();
                MonitoringTokenSource = null;
                Funciones.Log("Monitor de solicitudes detenido", EventLogEntryType.Information);
            }
        }

        #region Monitoring

        /// <summary>
        /// Dispatcher loop: each pass launches the jobs whose schedule and gates allow it, then
        /// sleeps for the Monitor interval. The wrappers return right after starting their tasks,
        /// so the order below is the launch order, not the completion order.
        /// </summary>
        private void Monitoring()
        {
            Funciones.Log("Monitoring... ", "inicio de servicio");
            // The token is captured once. If the source is already null, a cancelled token makes
            // the loop end before its first pass.
            CancellationToken monitoringToken = MonitoringTokenSource?.Token ?? new CancellationToken(true);
            while (!monitoringToken.IsCancellationRequested)
            {
                try
                {
                    // A continue inside the try still runs the finally block, so a skipped pass
                    // also sleeps and the loop never spins.
                    if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Monitor)) continue;

                    if (!_bCheckAllTasks) continue;
                    // Initializer.Verify must succeed on each pass before any job is launched.
                    if (!Initializer.Verify()) continue;

                    ConfigurationInfo = ConfigurationBAL.LoadFromFile(); //CARGA LA CONFIGURACION
                    BlobConfigurationInfo = BlobConfigurationBAL.LoadFromFile();


                    // Core processes and project loading are requested first; both run before the
                    // job wrappers in each pass.
                    CoreProcessesTask();   // > Procesos Core

                    //Verificaciones
                    ProjectsTask(false);  // > Carga todos los proyectos disponibles  

                    IntegrityTask();

                    DownloadMetadataUserRequestsTask();

                    VerifyUserRequestsFlagsTask();

                    DownloadMetadataThread();

                    ScheduledUserRequestTask();

                    CountComprobantesThread(); // > Cuenta los comprobantes cargados e la solicitud actual y el avance de la descarga*

                    AvanceDescargaThread();

                    RequestsThread();  // > Ejecuta los procesos EM ó EC

                    DownloadsThread(); // > Ejecuta todos los procesos de descarga que depende de láS solicitudes

                    ExtractionsThread(); // > Ejecuta todos los procesos de extracción de los archivos descargados

                    ImportationsThread(); // > Ejecuta todos los procesos de importación de los archivos extraidos                        

                    SendCuadresGlobalesThread();//> Ejecuta el proceso de cuadre global para enviar uno o varios archivos

                    SendStatisticsThread();

                    TaskThread();

                    CierresMensualesAutomáticos();

                    VerificationCancellationsTask();

                    TaskNotification();

                    DownloadCenterTask();

                    ExportFilesToCloudTask();

                }
                catch (Exception ex)
                {
                    // Errors are logged and the loop goes on to the next pass instead of ending.
                    Funciones.Log(string.Format("Monitoring: {0}", ex.Message), "inicio de servicio");
                }
                finally
                {
                    Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Monitor));
                }

            }

        }
        #endregion

        #region Bases de datos

        /// <summary>
        /// Brings the shared ProjectsMonitored collection in line with the projects the service
        /// user is permitted to see. It adds new ones, drops revoked ones, and refreshes the
        /// connection strings the verifier checks.
        /// </summary>
        private void VerifyProjects(bool wait)
        {
            try
            {
                // Permissions are looked up by the service user's initials from the configured
                // permission source.
                ProjectPermission projectsPermission = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(CLS_ServiceSettings.SourcePermissions).GetByUserInitials(CLS_ServiceSettings.ServiceUserInitials, "");

                // New entries are collected first and added after the loop.
                List<KeyValuePair<int, ProjectSettings>> listPSTemp = new List<KeyValuePair<int, ProjectSettings>>();

                foreach (var pro in projectsPermission.Projects)
                {
                    // Projects already monitored keep their existing settings; only unseen ids get
                    // a new ProjectSettings.
                    if (!CLS_ServiceSettings.ProjectsMonitored.ContainsKey(pro.Id))
                    {
                        var projectSettings = new ProjectSettings(pro.Id, CLS_ServiceSettings.PathExecute, pro.EbookConnectionString, CLS_ServiceSettings.CentralConnectionString);
                        var csBAL = new CLS_StorageFileConfigurations_BAL(pro.EbookConnectionString);
                        projectSettings.IsThereConnectionAzureBlob = csBAL.IsThereConnectionAzureBlobGMaestraSAT();
                        // Request expiry hours come from the project's download parameters when
                        // they exist, otherwise from ExpirationHours in the service configuration.
                        projectSettings.SmartEngine.HorasVencimiento = CLS_ServiceSettings.DownloadParametersByProjectId(projectSettings.ProjectId)?.LimiteSolicitud ?? CLS_ServiceSettings.ConfigurationInfo.ExpirationHours;
                        listPSTemp.Add(new KeyValuePair<int, ProjectSettings>(pro.Id, projectSettings));
                    }
                }

                listPSTemp.ForEach((x => CLS_ServiceSettings.ProjectsMonitored.Add(x.Key, x.Value)));

                // Ids to remove are gathered first, because the collection cannot be changed while
                // its keys are being enumerated.
                List<int> removeProjectsMonitored = new List<int>();
                foreach (var mon in CLS_ServiceSettings.ProjectsMonitored.Keys)
                {
                    // Example: monitored {1,2,3} and permitted {2,3,4} gives 4 added above, 1
                    // removed here, and 2 and 3 left untouched.
                    if (projectsPermission.Projects.Find(x => x.Id == (int)mon) == null)
                        removeProjectsMonitored.Add((int)mon);
                }
                removeProjectsMonitored.ForEach((x => CLS_ServiceSettings.ProjectsMonitored.Remove(x)));

                if (Verify.IsResourceEnabledToBeVerified(
                    CLS_VerifyResources.eResources.DATABASE))
                {
                    // The verifier's list is replaced with the connection strings of every project
                    // monitored after this update.
                    var connectionStrings = new List<string>();
                    foreach (ProjectSettings settings in CLS_ServiceSettings.ProjectsMonitored.Values)
                    {
                        connectionStrings.Add(settings.EbookConnectionString);
                    }
                    Verify.ConnectionStrings = connectionStrings;
                }

            }
            catch (Exception ex)
            {
                // On failure only the log entry is written. The collection may be left
                // part-updated, and the finally still sleeps and clears the flag.
                Funciones.Log("VerifyProjects: " + ex.Message, "VerifyProjects");
            }
            finally
            {
                // With wait true the pause is a fixed 5000 ms and TaskConfigurationBAL is not
                // read. _CheckProjects is cleared only after the pause, which spaces out
                // successive runs.
                Thread.Sleep(wait ? 5000 : TaskConfigurationBAL.GetSleepTime(TaskCode.Projects));
                _CheckProjects = false;
            }
        }

        #endregion

        #region Procesos de revisión

        /// <summary>
        /// Unlike the other wrappers it has no schedule check and tests only _StopProcess.
        /// </summary>
        private void ServerThread()
        {
            // Setting the busy flag here makes the next check return, so once a stop is requested
            // the job is never launched again.
            if (_StopProcess)
            {
                _bCheckingServer = true;
                _bCheckingServerStop = true;
            }
            // This wrapper does not clear the busy flag, so a further launch depends on the called
            // work resetting it.
            if (_bCheckingServer) return;
            _bCheckingServer = true;
            // If the token is already cancelled, StartNew never runs the delegate and the busy
            // flag stays set.
            Task.Factory.StartNew(() =>
            {
                CheckingServer();
                // The stop is checked again after the work returns, so a stop requested mid-run
                // latches the flag even if the work cleared it.
                if (_StopProcess)
                {
                    _bCheckingServer = true;
                    _bCheckingServerStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the CFDIRequests schedule and latches on either the global or the core-task
        /// stop.
        /// </summary>
        private void DownloadMetadataThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.CFDIRequests)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingMetadatos = true;
                _bCheckingMetadatosStop = true;
            }
            if (_bCheckingMetadatos) return;
            _bCheckingMetadatos = true;
            Task.Factory.StartNew(() =>
            {
                CheckMetadataDownloadsToCfdiUserRequests();
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingMetadatos = true;
                    _bCheckingMetadatosStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the RequestCount schedule and latches on either stop flag; it uses a default
        /// pool task rather than a dedicated thread.
        /// </summary>
        private void CountComprobantesThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.RequestCount)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingConteoXML = true;
                _bCheckingConteoXMLStop = true;
            }
            if (_bCheckingConteoXML) return;
            _bCheckingConteoXML = true;
            Task.Factory.StartNew(() =>
            {
                CheckingConteoComprobantes();
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingConteoXML = true;
                    _bCheckingConteoXMLStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the Progress schedule; same latch rules as the counting job.
        /// </summary>
        private void AvanceDescargaThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Progress)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingPorcentajeDescarga = true;
                _bCheckingPorcentajeDescargaStop = true;
            }
            if (_bCheckingPorcentajeDescarga) return;
            _bCheckingPorcentajeDescarga = true;
            Task.Factory.StartNew(() =>
            {
                CheckingAvanceDescarga();
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingPorcentajeDescarga = true;
                    _bCheckingPorcentajeDescargaStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the SATRequests schedule, on a long-running task, and passes CONFIG to the
        /// request work.
        /// </summary>
        private void RequestsThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.SATRequests)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingRequests = true;
                _bCheckingRequestsStop = true;
            }
            if (_bCheckingRequests) return;
            _bCheckingRequests = true;
            Task.Factory.StartNew(() =>
            {
                CheckingRequests(CONFIG);
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingRequests = true;
                    _bCheckingRequestsStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the Downloads schedule; latches on either stop flag and passes CONFIG to the
        /// download work.
        /// </summary>
        private void DownloadsThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Downloads)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingDownloads = true;
                _bCheckingDownloadsStop = true;
            }
            if (_bCheckingDownloads) return;
            _bCheckingDownloads = true;
            Task.Factory.StartNew(() =>
            {
                CheckingDownloads(CONFIG);
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingDownloads = true;
                    _bCheckingDownloadsStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the Extractions schedule; latches on either stop flag and passes CONFIG to the
        /// extraction work.
        /// </summary>
        private void ExtractionsThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Extractions)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingExtractions = true;
                _bCheckingExtractionsStop = true;
            }
            if (_bCheckingExtractions) return;
            _bCheckingExtractions = true;
            Task.Factory.StartNew(() =>
            {
                CheckingExtractions(CONFIG);
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingExtractions = true;
                    _bCheckingExtractionsStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the Importations schedule; latches on either stop flag and passes CONFIG to the
        /// importation work.
        /// </summary>
        private void ImportationsThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Importations)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingImportations = true;
                _bCheckingImportationsStop = true;
            }
            if (_bCheckingImportations) return;
            _bCheckingImportations = true;
            Task.Factory.StartNew(() =>
            {
                CheckingImportations(CONFIG);
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingImportations = true;
                    _bCheckingImportationsStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the GlobalSquares schedule and latches only on the global stop, so a core-task
        /// stop leaves it running.
        /// </summary>
        private void SendCuadresGlobalesThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.GlobalSquares)) return;
            if (_StopProcess)
            {
                _bCheckingSendingCuadresGlobales = true;
                _bCheckingSendingCuadresGlobalesStop = true;
            }
            if (_bCheckingSendingCuadresGlobales) return;
            _bCheckingSendingCuadresGlobales = true;
            Task.Factory.StartNew(() =>
            {
                CheckingSendingCuadresGlobales();
                if (_StopProcess)
                {
                    _bCheckingSendingCuadresGlobales = true;
                    _bCheckingSendingCuadresGlobalesStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the Statistics schedule on a long-running task; latches only on the global stop.
        /// </summary>
        private void SendStatisticsThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Statistics)) return;
            if (_StopProcess)
            {
                _bCheckingStatistics = true;
                _bCheckingStatisticsStop = true;
            }
            if (_bCheckingStatistics) return;
            _bCheckingStatistics = true;
            Task.Factory.StartNew(() =>
            {
                CheckStatistics();
                if (_StopProcess)
                {
                    _bCheckingStatistics = true;
                    _bCheckingStatisticsStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the Tray schedule; latches only on the global stop.
        /// </summary>
        private void TrayThread()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Tray)) return;
            if (_StopProcess)
            {
                _bCheckingTray = true;
                _bCheckingTrayStop = true;
            }
            if (_bCheckingTray) return;
            _bCheckingTray = true;
            Task.Factory.StartNew(() =>
            {
                CheckingTray();
                if (_StopProcess)
                {
                    _bCheckingTray = true;
                    _bCheckingTrayStop = true;
                }
            }, MonitoringTokenSource.Token);
        }


        /// <summary>
        /// Runs on the AutomaticTasks schedule; latches only on the global stop.
        /// </summary>
        private void TaskThread()
        {

            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.AutomaticTasks)) return;
            if (_StopProcess)
            {
                _bCheckingTask = true;
                _bCheckingTaskStop = true;
            }
            if (_bCheckingTask) return;
            _bCheckingTask = true;
            Task.Factory.StartNew(() =>
            {
                CheckingTask();
                if (_StopProcess)
                {
                    _bCheckingTask = true;
                    _bCheckingTaskStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the Notifications schedule on a long-running task; latches only on the global
        /// stop.
        /// </summary>
        private void TaskNotification()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Notifications)) return;
            if (_StopProcess)
            {
                _bCheckingTaskNotification = true;
                _bCheckingTaskNotificationStop = true;
            }
            if (_bCheckingTaskNotification) return;
            _bCheckingTaskNotification = true;
            Task.Factory.StartNew(() =>
            {
                CheckingTaskNotification();
                if (_StopProcess)
                {
                    _bCheckingTaskNotification = true;
                    _bCheckingTaskNotificationStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Monthly-closing job on the GlobalClosings schedule. Unlike the other wrappers, it clears
        /// its own busy flag.
        /// </summary>
        private void CierresMensualesAutomáticos()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.GlobalClosings)) return;
            if (_StopProcess)
            {
                _bCheckingCierresMensuales = true;
                _bCheckingCierresMensualesStop = true;
            }
            // Returns before setting the busy flag when no configuration or task list is loaded,
            // so the check is simply retried on the next pass.
            if (_bCheckingCierresMensuales || ConfigurationInfo == null || ConfigurationInfo.Tasks == null || ConfigurationInfo.Tasks.Count <= 0) return;

            _bCheckingCierresMensuales = true;


            Task.Factory.StartNew(() =>
            {
                try
                {
                    // Picks the task entry stored under a fixed key. With no match the run ends
                    // early, but the finally still sleeps and clears the busy flag.
                    var task = ConfigurationInfo.Tasks.Find(x => x.Key == "d900bd82-811d-49dc-8684-5a23b4abcaae");
                    if (task == null) return;

                    if (CierresMensuales == null)
                        CierresMensuales = new CLS_CierreMensual(CLS_ServiceSettings.CentralConnectionString);

                    // The first configured day of the month is used, or 5 when none is set.
                    // Example: DaysOfMonth [10, 20] gives 10, and [] gives 5.
                    CierresMensuales.DiaVerificacion = task.DaysOfMonth.Length == 0 ? 5 : task.DaysOfMonth[0];

                    CierresMensuales.VerificarCierresMensuales();
                }
                catch (Exception ex)
                {
                    Funciones.Log("CierresMensualesAutomáticos: " + ex.Message, EventLogEntryType.Error);
                }
                finally
                {
                    // Sleeping before the flag is cleared holds off the next launch for at least
                    // the GlobalClosings sleep time, even though the loop calls this method every
                    // pass.
                    Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.GlobalClosings));
                    _bCheckingCierresMensuales = false;
                }
                // Runs after the finally has cleared the flag, so a pending stop sets it again and
                // no further closing run is launched.
                if (_StopProcess)
                {
                    _bCheckingCierresMensuales = true;
                    _bCheckingCierresMensualesStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the Integrity schedule on a long-running task and latches on either stop flag.
        /// </summary>
        private void IntegrityTask()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.Integrity)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckIntegrity = true;
                _bCheckIntegrityStop = true;
            }
            if (_bCheckIntegrity) return;
            _bCheckIntegrity = true;
            Task.Factory.StartNew(() =>
            {
                CheckIntegrityOfUserRequests();
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckIntegrity = true;
                    _bCheckIntegrityStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Has no schedule check and latches only on the global stop.
        /// </summary>
        private void HistoricalTask()
        {
            if (_StopProcess)
            {
                _bCheckHistoricals = true;
                _bCheckHistoricalsStop = true;
            }
            if (_bCheckHistoricals) return;
            _bCheckHistoricals = true;
            Task.Factory.StartNew(() =>
            {
                VerifyPendingHistoricalProcesses();
                if (_StopProcess)
                {
                    _bCheckHistoricals = true;
                    _bCheckHistoricalsStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the DownloadCenter schedule on a long-running task and latches on either stop
        /// flag.
        /// </summary>
        private void DownloadCenterTask()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.DownloadCenter)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckDownloadCenter = true;
                _bCheckDownloadCenterStop = true;
            }
            if (_bCheckDownloadCenter) return;
            _bCheckDownloadCenter = true;
            Task.Factory.StartNew(() =>
            {
                ExecuteDownloadCenterTask();
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckDownloadCenter = true;
                    _bCheckDownloadCenterStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the CanceledVerification schedule on a long-running task and latches on either
        /// stop flag.
        /// </summary>
        private void VerificationCancellationsTask()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.CanceledVerification)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckingCancelados = true;
                _bCheckingCanceladosStop = true;
            }
            if (_bCheckingCancelados) return;
            _bCheckingCancelados = true;
            Task.Factory.StartNew(() =>
            {
                ExecuteVerificationCancellationsTask();
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckingCancelados = true;
                    _bCheckingCanceladosStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Runs on the BlobsImportation schedule on a default pool task and latches only on the
        /// global stop.
        /// </summary>
        private void ExportFilesToCloudTask()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.BlobsImportation)) return;
            if (_StopProcess)
            {
                _bCheckExportFilesToCloud = true;
                _bCheckExportFilesToCloudStop = true;
            }
            if (_bCheckExportFilesToCloud) return;
            _bCheckExportFilesToCloud = true;
            Task.Factory.StartNew(() =>
            {
                ExecuteExportFilesToCloudTask();
                if (_StopProcess)
                {
                    _bCheckExportFilesToCloud = true;
                    _bCheckExportFilesToCloudStop = true;
                }
            }, MonitoringTokenSource.Token);
        }

        /// <summary>
        /// Runs on the ScheduledDocumentStatus schedule on a long-running task and latches on
        /// either stop flag.
        /// </summary>
        private void ScheduledUserRequestTask()
        {
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.ScheduledDocumentStatus)) return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckRequestsByScheduledDocument = true;
                _bCheckRequestsByScheduledDocumentStop = true;
            }
            if (_bCheckRequestsByScheduledDocument) return;
            _bCheckRequestsByScheduledDocument = true;
            Task.Factory.StartNew(() =>
            {
                VerifyScheduledUserRequests();
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckRequestsByScheduledDocument = true;
                    _bCheckRequestsByScheduledDocumentStop = true;
                }
            }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }


        #endregion

    }
}
