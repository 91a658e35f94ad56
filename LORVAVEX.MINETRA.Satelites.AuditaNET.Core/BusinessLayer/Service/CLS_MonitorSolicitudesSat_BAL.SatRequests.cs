/*
 * Runs one part of a background monitor for SAT download requests: it starts periodic checks in
 * the background and runs the main pass that routes requests into work queues. The task starters
 * share one pattern: check the schedule, raise both the busy and stop flags when a stop is
 * requested, return if the busy flag is set, otherwise set it and start the work. CheckingRequests
 * rebuilds the request list from every monitored project and reconciles it with the pending list.
 * It then moves each pending request into the download, extraction or import queue, each capped
 * per project, or drops it when it has reached an end state. CheckingServer and CheckingRequests
 * clear their own busy flags in finally blocks; the task starters here only ever set theirs to
 * true.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SolicitudSAT = SATProcessCore.EntityObjects.Enums.SolicitudSAT;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Global = SATProcessCore.Global;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region ///* METADATA METHODS *///
        /// <summary>
        /// Download the user requests when a metadata solicitud has finished
        /// </summary>
        private void DownloadMetadataUserRequestsTask()
        {
            // Returns without touching any flag unless the task configuration says the
            // metadata-requests slot is due.
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.MetadataRequests))
                return;
            // On a stop of the process or of the core tasks, both flags are raised; the busy check
            // below then returns, so no new run is started, and the stop flag marks the task as
            // halted.
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckMetadataRequests = true;
                _bCheckMetadataRequestsStop = true;
            }
            // A true flag means a run is still active or the task is stopping, so this method
            // never starts a second metadata check alongside the first.
            if (_bCheckMetadataRequests)
                return;
            // Set before StartNew so that a call arriving while the task is being scheduled
            // already sees the task as busy.
            _bCheckMetadataRequests = true;
            // Fire-and-forget: the caller does not wait, and the token only keeps the task from
            // starting if it is cancelled before the delegate runs.
            Task.Factory.StartNew(() =>
            {
                CheckMetadataDownloadsToMetadataUserRequests();
                // Re-checks the stop conditions after the work, so a stop requested during the run
                // leaves both flags raised.
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckMetadataRequests = true;
                    _bCheckMetadataRequestsStop = true;
                }
            }, MonitoringTokenSource.Token);
        }
        #endregion ///* FIN METADATA METHODS *///

        /// <summary>
        /// Downloads the projects from the central server and updates the local one with the new projects
        /// </summary>
        private void ProjectsTask(bool wait)
        {
            // With wait set to true the schedule is bypassed, so a forced refresh runs at once
            // whatever the configured time.
            if (!wait && !TaskConfigurationBAL.IsTimeToExecute(TaskCode.Projects))
                return;
            // Unlike the metadata and flag tasks, only _StopProcess is tested here; a core-task
            // stop does not halt project refreshes.
            if (_StopProcess)
            {
                _CheckProjects = true;
                _CheckProjectsStop = true;
            }
            // Keeps at most one project refresh started by this method.
            if (_CheckProjects)
                return;
            _CheckProjects = true;
            // With wait true the caller blocks until VerifyProjects returns. A failure or an early
            // cancellation then surfaces from Wait as an exception in the caller. With wait false
            // the method returns at once.
            if (wait)
                Task.Factory.StartNew(() =>
                {
                    // Passes wait on, so VerifyProjects knows whether it runs in the blocking
                    // mode.
                    VerifyProjects(wait);
                    if (_StopProcess)
                    {
                        _CheckProjects = true;
                        _CheckProjectsStop = true;
                    }
                }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Wait();
            else
                Task.Factory.StartNew(() =>
                {
                    // Same body as the blocking branch; only the caller's waiting differs.
                    VerifyProjects(wait);
                    if (_StopProcess)
                    {
                        _CheckProjects = true;
                        _CheckProjectsStop = true;
                    }
                }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
        /// <summary>
        /// Checks if some solicitud has flags in Audita.net central for handling it localy
        /// </summary>
        private void VerifyUserRequestsFlagsTask()
        {
            // Same schedule, stop and busy gating as the metadata task, using the request-flags
            // slot and its own flag pair.
            if (!TaskConfigurationBAL.IsTimeToExecute(TaskCode.RequestFlags))
                return;
            if (_StopProcess || _bStopServiceCoreTasks)
            {
                _bCheckUserRequestsFlags = true;
                _bCheckUserRequestsFlagsStop = true;
            }
            if (_bCheckUserRequestsFlags)
                return;
            // Claims the busy flag before scheduling, so overlapping calls return early.
            _bCheckUserRequestsFlags = true;
            Task.Factory.StartNew(() =>
            {
                VerifyUserRequestsFlags();
                // A stop seen after the flag check leaves the task marked busy and stopped.
                if (_StopProcess || _bStopServiceCoreTasks)
                {
                    _bCheckUserRequestsFlags = true;
                    _bCheckUserRequestsFlagsStop = true;
                }
            }, MonitoringTokenSource.Token);
        }
        /// <summary>
        /// Starts the monitoring of the service core tasks
        /// </summary>
        private void CoreProcessesTask()
        {
            // No schedule check: core-process monitoring is gated only by the stop and busy flags.
            if (_StopProcess)
            {
                _bCheckCoreProcesses = true;
                _bCheckCoreProcessesStop = true;
            }
            if (_bCheckCoreProcesses)
                return;
            _bCheckCoreProcesses = true;
            // The first execution blocks the caller on Wait until MonitorServiceCoreTasks returns;
            // every later call starts the same work in the background and returns at once.
            if (_bFirstExecution)
                Task.Factory.StartNew(() =>
                {
                    MonitorServiceCoreTasks();
                    // Clearing the flag after the first run sends later calls down the
                    // non-blocking branch.
                    if (_bFirstExecution)
                        _bFirstExecution = false;
                    if (_StopProcess)
                    {
                        _bCheckCoreProcesses = true;
                        _bCheckCoreProcessesStop = true;
                    }
                }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Wait();
            else
                Task.Factory.StartNew(() =>
                {
                    MonitorServiceCoreTasks();
                    // Same clearing as in the blocking branch, so whichever run finishes first
                    // turns off the first-execution path.
                    if (_bFirstExecution)
                        _bFirstExecution = false;
                    if (_StopProcess)
                    {
                        _bCheckCoreProcesses = true;
                        _bCheckCoreProcessesStop = true;
                    }
                }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }
        /// <summary>
        /// Verifies if the server is running or if the connection settings has changed
        /// </summary>
        private void CheckingServer()
        {
            try
            {
                // Starts from the port already in memory and replaces it with the file value when
                // the file loads.
                int Port = Global.CLS_ServiceSettings.ConfigurationInfo.Port;
                try
                {
                    // Any failure to load the file is swallowed by the empty inner catch, leaving
                    // ExpirationHours as it was. The outer catch logs only errors outside that
                    // block, such as reading the in-memory settings.
                    CLS_Configuration_BAL Configuration_BAL = new CLS_Configuration_BAL();
                    CLS_Configuration_Info ConfigurationInfo = Configuration_BAL.LoadFromFile();
                    Port = ConfigurationInfo.Port;
                    // Of the reloaded values, only ExpirationHours is copied back into the shared
                    // service settings.
                    Global.CLS_ServiceSettings.ConfigurationInfo.ExpirationHours = ConfigurationInfo.ExpirationHours;
                }
                catch { }
            }
            catch (Exception ex)
            {
                Global.Funciones.Log("CheckingServer: " + ex.Message, EventLogEntryType.Error, 0);
            }
            finally
            {
                // Runs even after an error: it waits one second, then clears the busy flag so the
                // next poll can call this method again.
                Thread.Sleep(1000);
                _bCheckingServer = false;
            }
        }
        /// <summary>
        /// Método con las instrucciones para verificar las solicitudes
        /// </summary>
        private void CheckingRequests(CLS_Config99 _Config99)
        {
            try
            {
                // Each pass waits TiempoEspera before reading any request.
                Thread.Sleep(TiempoEspera);
                // Puts the passed configuration into the shared global slot before any database
                // call of this pass.
                LORVAVEX.PROCNASA.GLOBAL.CONFIG = _Config99;
                string SYSTEMCONNSTRING = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                // Both working lists are emptied so each pass starts from what the databases hold
                // now and not from the previous pass.
                if (TempSolicitudes.Count > 0)
                {
                    TempSolicitudes.Clear();
                }
                if (SolicitudesSat.Count > 0)
                {
                    SolicitudesSat.Clear();
                }

                // Gathers the requests of each monitored project through the central connection
                // and stamps each with its ProjectId. Lookups below use the pair of Id and
                // ProjectId, so Id 7 in project A and Id 7 in project B stay distinct entries.
                foreach (var projectSettings in Global.CLS_ServiceSettings.ProjectsMonitored.Values)
                {
                    List<CLS_SolicitudInfo> solicitudesProyecto = projectSettings.Solicitud_BAL.GetSolicitudes(projectSettings.ProjectId, Global.CLS_ServiceSettings.CentralConnectionString);
                    solicitudesProyecto.ForEach(x => x.ProjectId = projectSettings.ProjectId);
                    if (solicitudesProyecto.Count > 0)
                    {
                        SolicitudesSat.AddRange(solicitudesProyecto);
                    }
                }

                // Reconciles the fresh list with the pending list: unknown requests are filtered
                // or added, and known ones are updated or dropped.
                foreach (var iSolicitudSat in SolicitudesSat)
                {
                    // Matches on both Id and ProjectId, which is why ProjectId was stamped above.
                    var iRequest = _SolicitudesPendientes.FindByIdAndIdProject(iSolicitudSat.Id, iSolicitudSat.ProjectId);
                    if (iRequest == null)
                    {
                        // Untracked requests in end states are ignored. Untracked requests in an
                        // in-progress state are checked for interrupted work. Any status not
                        // listed here is added to the pending list.
                        switch (iSolicitudSat.EstatusAuditaNET)
                        {
                            case SolicitudSAT.Status.Finalizado:
                                continue;
                            case SolicitudSAT.Status.Dividida:
                            case SolicitudSAT.Status.Expirada:
                                continue;
                            case SolicitudSAT.Status.Descartada:
                            case SolicitudSAT.Status.TerminadaSinVerificar:
                                continue;
                            case SolicitudSAT.Status.Descargando:
                            case SolicitudSAT.Status.Extrayendo:
                            case SolicitudSAT.Status.Importando:
                                // First throws when the project is missing from the monitored
                                // projects; the outer catch then ends the whole pass.
                                var settings = Global.CLS_ServiceSettings.ProjectsMonitored.First(x => x.Key == iSolicitudSat.ProjectId);
                                if (settings.Value == null)
                                    continue;
                                var iControlSolicitudInfo = settings.Value.ControlSolicitud_BAL.GetLastControlSolicitudInfo(iSolicitudSat.IdSolicitudUsuario, iSolicitudSat.IdSolicitud);
                                // Only work begun before this service started counts as
                                // interrupted. With a service start of 10:00, control info
                                // inserted at 09:30 passes (10:00 > 09:30) and the request is
                                // stopped; an insert at 10:15, or no control info, skips it.
                                if (iControlSolicitudInfo == null || !(Global.CLS_ServiceSettings.ServiceStartDate > iControlSolicitudInfo.InsertDate))
                                    continue;
                                // The interrupted request is saved as Detenido locally, and its
                                // central user request is marked Detenido with an internal error.
                                iSolicitudSat.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                                settings.Value.Solicitud_BAL.Save(iSolicitudSat);
                                // If no central user request is found, the status assignment below
                                // throws and the outer catch ends the pass.
                                CLS_SolicitudUsuario_Info iSolicitudUsuario = settings.Value.CentralSolicitudUsuario_BAL.GetEntityObjectByIdInterno(iSolicitudSat.IdSolicitudUsuario);
                                iSolicitudUsuario.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                                iSolicitudUsuario.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                                settings.Value.CentralSolicitudUsuario_BAL.Save(iSolicitudUsuario);
                                continue;
                            default:
                                _SolicitudesPendientes.Add(iSolicitudSat);
                                continue;
                        }
                    }
                    else
                    {
                        if (iSolicitudSat.EstatusAuditaNET != SolicitudSAT.Status.Finalizado)
                        {
                            // Already tracked and not finished: status and description are copied
                            // onto the tracked object, so fields such as Procesando kept on that
                            // object survive across passes.
                            iRequest.EstatusAuditaNET = iSolicitudSat.EstatusAuditaNET;
                            iRequest.DescEstatusAuditaNET = iSolicitudSat.DescEstatusAuditaNET;
                        }
                        else
                            _SolicitudesPendientes.Remove(iRequest.Id, iRequest.ProjectId);
                        continue;
                    }
                }
                // When ListasVacias returns true, the pass sleeps the SATRequests interval and
                // returns. The finally block then sleeps that interval a second time before
                // clearing the busy flag.
                if (ListasVacias())
                {
                    Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.SATRequests));
                    return;
                }
                CheckPendientRequestsBeforeProcess();
                // Snapshots the pending list into TempSolicitudes with no duplicate Id and
                // ProjectId pairs. The loop below can then remove entries from the pending list
                // through the Add methods without changing the list it iterates.
                foreach (CLS_SolicitudInfo iRequest in _SolicitudesPendientes.GetAll(false))
                {
                    if (TempSolicitudes.Find(x => x.Id == iRequest.Id && x.ProjectId == iRequest.ProjectId) == null)
                    {
                        TempSolicitudes.Add(iRequest);
                    }
                }
                // Each request has its own try block, so one failure is logged to that project's
                // log and the rest of the snapshot is still handled.
                foreach (CLS_SolicitudInfo iSolicitud in TempSolicitudes)
                {
                    try
                    {
                        Global.Funciones.Log($"Solicitud: {iSolicitud.IdSolicitud} | {iSolicitud.InvoiceType} | {iSolicitud.EstatusAuditaNET} | {iSolicitud.FechaInicial} - {iSolicitud.FechaFinal}", "General-Monitor");
                        // Re-reads the request from the pending list by IdSolicitud and skips it
                        // if it is no longer pending.
                        CLS_SolicitudInfo request = _SolicitudesPendientes.Find(iSolicitud.IdSolicitud);
                        if (request == null)
                            continue;
                        // The indexer throws if the project is no longer monitored; the
                        // per-request catch logs it.
                        var settings = Global.CLS_ServiceSettings.ProjectsMonitored[iSolicitud.ProjectId];
                        // Web-scraping requests are first offered to the download queue and then
                        // still go through the status switch.
                        if (request.ByWebScraping)
                        {
                            Global.Funciones.Log("AddWebScrapingDownload", "Solicitud_" + iSolicitud.IdSolicitud);
                            AddWebScrapingDownload(request);
                        }
                        switch (request.EstatusAuditaNET)
                        {
                            case SolicitudSAT.Status.Descargando:
                                // Queues the download when the project has room; when the queue is
                                // full, the request stays pending and a later pass tries again.
                                AddDescarga(request);
                                Global.Funciones.Log("AddDescarga", "Solicitud_" + iSolicitud.IdSolicitud);
                                break;
                            case SolicitudSAT.Status.Extrayendo:
                                AddExtraccion(request);
                                Global.Funciones.Log("AddExtraction", "Solicitud_" + iSolicitud.IdSolicitud);
                                break;
                            case SolicitudSAT.Status.Importando:
                                AddImportacion(request);
                                Global.Funciones.Log("AddImportation", "Solicitud_" + iSolicitud.IdSolicitud);
                                break;
                            // Finished requests leave the pending list before SmartEngine
                            // validates them.
                            case SolicitudSAT.Status.Finalizado:
                            case SolicitudSAT.Status.TerminadaSinVerificar:
                                _SolicitudesPendientes.Remove(request.Id, request.ProjectId);
                                Global.Funciones.Log("RemoveInList", "Solicitud_" + iSolicitud.IdSolicitud);
                                settings.SmartEngine.ValidateFinishedRequest(request);
                                break;
                            case SolicitudSAT.Status.Detenido:
                            case SolicitudSAT.Status.Dividida:
                            case SolicitudSAT.Status.Expirada:
                            case SolicitudSAT.Status.Descartada:
                                _SolicitudesPendientes.Remove(request.Id, request.ProjectId);
                                Global.Funciones.Log("RemoveInList", "Solicitud_" + iSolicitud.IdSolicitud);
                                // Only discarded requests not already fetched by web scraping are
                                // handed back to SmartEngine for a web-scraping download.
                                if (request.EstatusAuditaNET == SolicitudSAT.Status.Descartada && !request.ByWebScraping)
                                {
                                    settings.SmartEngine.DownloadSATRequestByWebScraping(request);
                                }
                                break;
                            default:
                                // Procesando is set on the tracked object before Processing is
                                // called, so each request is handed to SmartEngine once while it
                                // stays in the pending list; web-scraping requests are left out of
                                // this path.
                                if (!request.Procesando && !request.ByWebScraping)
                                {
                                    request.Procesando = true;
                                    settings.SmartEngine.Processing(request);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Global.Funciones.Log($"Solicitud: {iSolicitud.IdSolicitud} | {iSolicitud.InvoiceType} | {iSolicitud.EstatusAuditaNET} | {iSolicitud.FechaInicial} - {iSolicitud.FechaFinal} | Error: {ex.Message}"
                            , $"SATRequests-{iSolicitud.ProjectId}");
                    }
                }
            }
            catch (Exception ex)
            {
                //En caso de error se registra un mensaje
                Global.Funciones.Log("CheckingRequests: " + ex.Message, EventLogEntryType.Error, 0);
            }
            finally
            {
                // Runs on every exit, including errors and the early return: it sleeps the
                // SATRequests interval, then clears the busy flag so the next pass can start.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.SATRequests));
                _bCheckingRequests = false;
            }
        }
        /// <summary>
        /// Agregar una solicitud a la lista de descargas pendientes y remover de la lista del proceso SmartEngine
        /// </summary>
        private void AddDescarga(CLS_SolicitudInfo solicitud)
        {
            // Per-project cap: with ParallelDownloads at 3 and three downloads of this project
            // already queued, the full list is logged and the request stays pending for a later
            // pass.
            if (_DescargasPendientes.Count(solicitud.ProjectId) >= ConfigurationInfo.ParallelDownloads)
            {
                Global.Funciones.Log($"DownloadList [{solicitud.ProjectId}]: Full list ({_DescargasPendientes.Count(solicitud.ProjectId)}/{ConfigurationInfo.ParallelDownloads})", "InternalLists");
                return;
            }

            //Valida si la solicitud existe en la lista de descarga pendiente
            if (_DescargasPendientes.FindByIdAndIdProject(solicitud.Id, solicitud.ProjectId) == null)
            {
                // After it is queued, the request leaves the pending list by IdSolicitud, so the
                // next pass finds it untracked.
                _DescargasPendientes.Add(solicitud);
                Global.Funciones.Log($"DownloadList [{solicitud.ProjectId}]: {_DescargasPendientes.Count(solicitud.ProjectId)} of {ConfigurationInfo.ParallelDownloads} requests in the list", "InternalLists");
                _SolicitudesPendientes.Remove(solicitud.IdSolicitud);
            }
            else
            {
                //Esto se realiza para solicitudes descartadas y volver a descargarlas por Web Scraping
                CLS_Solicitud_BAL Solicitud_BAL = Global.CLS_ServiceSettings.ProjectsMonitored[solicitud.ProjectId].Solicitud_BAL;
                // When the request is already queued, the stored status is re-read. If it is neither
                // EnColaDescarga nor Descargando, the entry is taken off the queue so it can be
                // re-added, for example as a web-scraping download.
                if (Solicitud_BAL != null)
                {
                    CLS_SolicitudInfo s = Solicitud_BAL.GetEntityObjectId(solicitud.IdSolicitud);
                    if (s != null && s.EstatusAuditaNET != SolicitudSAT.Status.EnColaDescarga && s.EstatusAuditaNET != SolicitudSAT.Status.Descargando)
                    {
                        // Removal is by IdSolicitud only; the request can be queued again on a
                        // later pass.
                        _DescargasPendientes.Remove(solicitud.IdSolicitud);
                        Global.Funciones.Log($"DownloadList [{solicitud.ProjectId}]: {_DescargasPendientes.Count(solicitud.ProjectId)} of {ConfigurationInfo.ParallelDownloads} requests in the list", "InternalLists");
                    }
                }
            }
        }
        /// <summary>
        /// Agrega una solicitud recuperada por Web Scraping a la lista de descargas pendientes
        /// </summary>
        private void AddWebScrapingDownload(CLS_SolicitudInfo satRequest)
        {
            // Same per-project download cap as AddDescarga; a full queue leaves the request
            // untouched.
            if (_DescargasPendientes.Count(satRequest.ProjectId) >= ConfigurationInfo.ParallelDownloads)
            {
                Global.Funciones.Log($"DownloadList [{satRequest.ProjectId}]: Full list ({_DescargasPendientes.Count(satRequest.ProjectId)}/{ConfigurationInfo.ParallelDownloads})", "InternalLists");
                return;
            }

            // A new entry is queued only when it is not yet queued for this project and its status
            // is Descargando. Unlike AddDescarga, the pending list is left unchanged.
            if (_DescargasPendientes.FindByIdAndIdProject(satRequest.Id, satRequest.ProjectId) == null && satRequest.EstatusAuditaNET == SolicitudSAT.Status.Descargando)
            {
                _DescargasPendientes.Add(satRequest);
                Global.Funciones.Log($"DownloadList [{satRequest.ProjectId}]: {_DescargasPendientes.Count(satRequest.ProjectId)} of {ConfigurationInfo.ParallelDownloads} requests in the list", "InternalLists");
                return;
            }

            // For a request that is already queued or has another status, the stored copy is read
            // back to decide whether it should leave the download queue.
            CLS_Solicitud_BAL Solicitud_BAL = Global.CLS_ServiceSettings.ProjectsMonitored[satRequest.ProjectId].Solicitud_BAL;
            if (Solicitud_BAL == null)
                return;

            CLS_SolicitudInfo Solicitud = Solicitud_BAL.GetEntityObjectId(satRequest.IdSolicitud);
            if (Solicitud == null)
                return;

            // Stamped with the project id, as CheckingRequests does for requests read from the
            // database.
            Solicitud.ProjectId = satRequest.ProjectId;
            // A stored status in this set takes the request off the download queue; any other
            // status leaves it queued.
            var list = new List<SolicitudSAT.Status>() { SolicitudSAT.Status.Finalizado, SolicitudSAT.Status.ErrorInterno, SolicitudSAT.Status.Detenido, SolicitudSAT.Status.Descartada, SolicitudSAT.Status.TerminadaSinVerificar };
            if (list.Contains(Solicitud.EstatusAuditaNET))
            {
                _DescargasPendientes.Remove(satRequest.IdSolicitud);
                Global.Funciones.Log($"DownloadList [{satRequest.ProjectId}]: {_DescargasPendientes.Count(satRequest.ProjectId)} of {ConfigurationInfo.ParallelDownloads} requests in the list", "InternalLists");
            }
        }
        /// <summary>
        /// Agregar una solicitud a la lista de extracciones pendientes y remover de la lista del proceso SmartEngine
        /// </summary>
        private void AddExtraccion(CLS_SolicitudInfo solicitud)
        {
            // Per-project cap on extractions, from ParallelExtractions; a full queue leaves the
            // request pending.
            if (_ExtraccionesPendientes.Count(solicitud.ProjectId) >= ConfigurationInfo.ParallelExtractions)
            {
                Global.Funciones.Log($"ExtractionList [{solicitud.ProjectId}]: Full list ({_ExtraccionesPendientes.Count(solicitud.ProjectId)}/{ConfigurationInfo.ParallelExtractions})", "InternalLists");
                return;
            }

            //Valida si la solicitud existe en la lista de extracción pendiente
            if (_ExtraccionesPendientes.FindByIdAndIdProject(solicitud.Id, solicitud.ProjectId) == null)
            {
                // Queued, then removed from the pending list by IdSolicitud, as in the download
                // path.
                _ExtraccionesPendientes.Add(solicitud);
                Global.Funciones.Log($"ExtractionList [{solicitud.ProjectId}]: {_ExtraccionesPendientes.Count(solicitud.ProjectId)} of {ConfigurationInfo.ParallelExtractions} requests in the list", "InternalLists");
                _SolicitudesPendientes.Remove(solicitud.IdSolicitud);
            }
            else
            {
                //Validar si el status de la solicitu cambio desde afuera para removerla de la lista de extracciones pendientes
                CLS_Solicitud_BAL Solicitud_BAL = Global.CLS_ServiceSettings.ProjectsMonitored[solicitud.ProjectId].Solicitud_BAL;
                if (Solicitud_BAL != null)
                {
                    CLS_SolicitudInfo s = Solicitud_BAL.GetEntityObjectId(solicitud.IdSolicitud);
                    // Any stored status other than Extrayendo means the status changed elsewhere,
                    // so the entry leaves the extraction queue.
                    if (s != null && s.EstatusAuditaNET != SolicitudSAT.Status.Extrayendo)
                    {
                        _ExtraccionesPendientes.Remove(solicitud.IdSolicitud);
                        Global.Funciones.Log($"ExtractionList [{solicitud.ProjectId}]: {_ExtraccionesPendientes.Count(solicitud.ProjectId)} of {ConfigurationInfo.ParallelExtractions} requests in the list", "InternalLists");
                    }
                }
            }
        }
        /// <summary>
        /// Agregar una solicitud a la lista de importaciones pendientes y remover de la lista del proceso SmartEngine
        /// </summary>
        private void AddImportacion(CLS_SolicitudInfo solicitud)
        {
            // Per-project cap on imports, from ParallelImportations; a full queue leaves the
            // request pending.
            if (_ImportacionesPendientes.Count(solicitud.ProjectId) >= ConfigurationInfo.ParallelImportations)
            {
                Global.Funciones.Log($"ImportationList [{solicitud.ProjectId}]: Full list ({_ImportacionesPendientes.Count(solicitud.ProjectId)}/{ConfigurationInfo.ParallelImportations})", "InternalLists");
                return;
            }

            //Valida si la solicitud existe en la lista de importación pendiente
            if (_ImportacionesPendientes.FindByIdAndIdProject(solicitud.Id, solicitud.ProjectId) == null)
            {
                // Queued, then removed from the pending list, so later passes see it only when it
                // is reloaded.
                _ImportacionesPendientes.Add(solicitud);
                Global.Funciones.Log($"ImportationList [{solicitud.ProjectId}]: {_ImportacionesPendientes.Count(solicitud.ProjectId)} of {ConfigurationInfo.ParallelImportations} requests in the list", "InternalLists");
                _SolicitudesPendientes.Remove(solicitud.IdSolicitud);
            }
            else
            {
                //Validar si el status de la solicitu cambio desde afuera para removerla de la lista de importaciones pendientes
                CLS_Solicitud_BAL Solicitud_BAL = Global.CLS_ServiceSettings.ProjectsMonitored[solicitud.ProjectId].Solicitud_BAL;
                if (Solicitud_BAL != null)
                {
                    CLS_SolicitudInfo s = Solicitud_BAL.GetEntityObjectId(solicitud.IdSolicitud);
                    // Any stored status other than Importando takes the entry off the import
                    // queue; a missing record or project settings leaves it queued.
                    if (s != null && s.EstatusAuditaNET != SolicitudSAT.Status.Importando)
                    {
                        _ImportacionesPendientes.Remove(solicitud.IdSolicitud);
                        Global.Funciones.Log($"ImportationList [{solicitud.ProjectId}]: {_ImportacionesPendientes.Count(solicitud.ProjectId)} of {ConfigurationInfo.ParallelImportations} requests in the list", "InternalLists");
                    }
                }
            }
        }
    }
}
