/*
 * Runs the service's periodic monitoring passes over pending SAT requests and user requests. The
 * download, extraction and import passes read their pending list through GetAll(true), hand each
 * eligible request to its project's smart engine on a long-running task, and, if that task faults,
 * mark the request as an internal error and save a failed-transition control record. Other passes
 * send global squares when due, send statistics and error reports on hourly and randomized
 * intervals, and fill and drain a pending metadata list by per-project and per-priority quotas.
 * Each pass ends in its finally block by sleeping the time configured for its task code and then
 * clearing its busy flag, even after an early return.
 */
using System;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using ServerZeroCore.BusinessLayer;
using ServerZeroCore.EntityObjects;
using ServerZeroCore.Global;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Global;
using Status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region Metodos Privados

        /// <summary>
        /// Dispatches pending downloads. Requests in Descargando go to the engine's Processing, and
        /// web-scraping requests still in Nueva are downloaded by scraping and then squared daily.
        /// _Config99 is published to GLOBAL.CONFIG before any request is handled, so the engine
        /// calls made below run under it.
        /// </summary>
        private void CheckingDownloads(CLS_Config99 _Config99)
        {
            try
            {
                // With nothing pending it returns at once, yet the finally block still sleeps and
                // clears _bCheckingDownloads.
                if (!_DescargasPendientes.Any())
                    return;

                GLOBAL.CONFIG = _Config99;

                foreach (var iDescarga in _DescargasPendientes.GetAll(true))
                {
                    // Each request is routed through the settings of its own project, and the
                    // engine and BAL objects used below all come from that entry.
                    ProjectSettings projectSetting = CLS_ServiceSettings.ProjectsMonitored[iDescarga.ProjectId];

                    Funciones.Log(string.Format("Solicitud_{0} | {1} | {2} | {3} - {4}",
                        iDescarga.IdSolicitud ,
                        iDescarga.InvoiceType,
                        iDescarga.EstatusAuditaNET  ,
                        iDescarga.FechaInicial  ,
                        iDescarga.FechaFinal  ),
                        "CheckingDownloads");

                    // Procesando keeps a request from being launched twice. In this branch it is
                    // set inside the task, so it becomes true only once the task has started, and
                    // nothing in this method sets it back to false.
                    if ( !iDescarga.Procesando && iDescarga.EstatusAuditaNET == Status.Descargando)
                    {
                        // Tasks are tied to MonitoringTokenSource. If the token is cancelled
                        // before a task starts, the task ends Canceled rather than Faulted, so the
                        // error continuation below does not run.
                        Task.Factory.StartNew(() =>
                        {
                            var SmartBAL = projectSetting.SmartEngine;
                            iDescarga.Procesando = true;
                            SmartBAL.Processing(iDescarga);

                        }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).ContinueWith(tsk =>
                        {
                            // Runs only when Processing threw (OnlyOnFaulted). The stored request
                            // is reloaded by IdSolicitud, set to ErrorInterno with code 1012 and
                            // the message mapped to that code, and saved. Then a control record
                            // for the Descargando to DescargaFallida transition under the
                            // Descargar action is built and saved.
                            CLS_EstatusBAL BLEstatus = projectSetting.Estatus_BAL;
                            CLS_Solicitud_BAL SolicitudSATBALActual = projectSetting.Solicitud_BAL;
                            CLS_controlsolicitudBAL controlsolicitudBAL = projectSetting.ControlSolicitud_BAL;

                            CLS_SolicitudInfo SolicitudSat = SolicitudSATBALActual.GetEntityObjectId(iDescarga.IdSolicitud);
                            if (SolicitudSat != null)
                            {
                                SolicitudSat.EstatusAuditaNET = Status.ErrorInterno;
                                SolicitudSat.CodEstatus = "1012";
                                SolicitudSat.Mensaje = BLEstatus.DiccionarioCodigos[SolicitudSat.CodEstatus];
                                SolicitudSATBALActual.Save(SolicitudSat);
                            }

                            CLS_controlsolicitudInfo InfoControlSolicitud = controlsolicitudBAL.BuildControlSolicitud(SolicitudSat, Status.Descargando, Status.DescargaFallida, Acciones.Descargar, SolicitudSat.Mensaje, true);
                            controlsolicitudBAL.Save(InfoControlSolicitud);

                        }, TaskContinuationOptions.OnlyOnFaulted);
                    }
                    else if (iDescarga.ByWebScraping && !iDescarga.Procesando && iDescarga.EstatusAuditaNET == Status.Nueva)
                    {
                        // Web-scraping requests still in Nueva take a second path. The task
                        // downloads by scraping, loads the user request by IdSolicitudUsuario and
                        // runs the daily squaring for it. Failures are logged to a per-project
                        // SATRequests log, and finally clears Procesando, so, unlike the other
                        // branch, the request can be picked up again on a later pass.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                iDescarga.Procesando = true;
                                projectSetting.SmartEngine.DownloadSATRequestByWebScraping(iDescarga);

                                var solicitud = projectSetting.CentralSolicitudUsuario_BAL.GetEntityObjectByIdInterno(iDescarga.IdSolicitudUsuario);
                                ExecuteDailySquaringByInvoiceType(solicitud, projectSetting);

                            }
                            catch (Exception e)
                            {
                                Funciones.Log(string.Format("Solicitud: {0} | {1} | {2} | {3} - {4} | Error: {5}",
                                        iDescarga.IdSolicitud,
                                        iDescarga.InvoiceType,
                                        iDescarga.EstatusAuditaNET,
                                        iDescarga.FechaInicial,
                                        iDescarga.FechaFinal,
                                        e.Message),
                                        $"SATRequests-{iDescarga.ProjectId}");
                            }
                            finally
                            {
                                iDescarga.Procesando = false;
                            }
                        },
                        MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                    }

                    // The TiempoEspera pause follows every item, launched or not. A list of N
                    // items therefore keeps this pass busy for at least N times TiempoEspera
                    // before the final sleep.
                    System.Threading.Thread.Sleep(TiempoEspera);
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingDownloads:" + ex.Message, System.Diagnostics.EventLogEntryType.Error, 0);
            }
            finally
            {
                // Runs on every exit, including the empty-list return and the catch. The busy flag
                // is cleared only after the configured sleep, so anything checking
                // _bCheckingDownloads sees it set until the sleep ends.
                System.Threading.Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Downloads));

                _bCheckingDownloads = false;
            }
        }

        /// <summary>
        /// Runs the same dispatch for requests in Extrayendo, with no scraping branch. Procesando
        /// is set on the monitor thread before the task is queued, and the TiempoEspera pause
        /// happens only after a launch, so skipped items cost no wait.
        /// </summary>
        private void CheckingExtractions(CLS_Config99 _Config99)
        {
            try
            {
                if (!_ExtraccionesPendientes.Any())
                    return;

                GLOBAL.CONFIG = _Config99;

                foreach (CLS_SolicitudInfo iExtraccion in _ExtraccionesPendientes.GetAll(true))
                {
                    if (!iExtraccion.Procesando && iExtraccion.EstatusAuditaNET == Status.Extrayendo)
                    {
                        ProjectSettings projectSetting = CLS_ServiceSettings.ProjectsMonitored[iExtraccion.ProjectId];
                        CLS_smartEngineBAL SmartBAL = projectSetting.SmartEngine;
                        CLS_EstatusBAL BLEstatus = projectSetting.Estatus_BAL;
                        CLS_controlsolicitudBAL controlsolicitudBAL = projectSetting.ControlSolicitud_BAL;

                        // Set before StartNew, so a later pass over the same item sees it as taken
                        // even if the task has not begun.
                        iExtraccion.Procesando = true;

                        Funciones.Log(string.Format("Solicitud_{0} | {1} | {2} | {3} - {4}",
                           iExtraccion.IdSolicitud,
                           iExtraccion.InvoiceType,
                           iExtraccion.EstatusAuditaNET,
                           iExtraccion.FechaInicial,
                           iExtraccion.FechaFinal),
                           "CheckingExtracctions");

                        CLS_Solicitud_BAL SolicitudSATBALActual = projectSetting.Solicitud_BAL;

                        Task.Factory.StartNew(() =>
                        {

                            SmartBAL.Processing(iExtraccion);

                        }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).ContinueWith(tsk =>
                        {
                            // On a fault the request is reloaded, marked ErrorInterno with code
                            // 1013 and saved. A control record for Extrayendo to ExtraccionFallida
                            // under Extraer is then saved, and the null check on the BAL gates
                            // both writes.
                            if (SolicitudSATBALActual != null)
                            {
                                CLS_SolicitudInfo SolicitudSat = SolicitudSATBALActual.GetEntityObjectId(iExtraccion.IdSolicitud);
                                if (SolicitudSat != null)
                                {
                                    SolicitudSat.EstatusAuditaNET = Status.ErrorInterno;
                                    SolicitudSat.CodEstatus = "1013";
                                    SolicitudSat.Mensaje = BLEstatus.DiccionarioCodigos[SolicitudSat.CodEstatus];
                                    SolicitudSATBALActual.Save(SolicitudSat);
                                }

                                var controlSolicitud = controlsolicitudBAL.BuildControlSolicitud(SolicitudSat, Status.Extrayendo, Status.ExtraccionFallida, Acciones.Extraer, SolicitudSat.Mensaje, true);
                                controlsolicitudBAL.Save(controlSolicitud);
                            }

                        }, TaskContinuationOptions.OnlyOnFaulted);

                        System.Threading.Thread.Sleep(TiempoEspera);
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingExtractions: " + ex.Message, System.Diagnostics.EventLogEntryType.Error, 0);
            }
            finally
            {
                System.Threading.Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Extractions));

                _bCheckingExtractions = false;
            }
        }

        /// <summary>
        /// Import pass for requests in Importando, built like the extraction pass. The flag is set
        /// before queueing and the pause comes only after a launch. A fault yields code 1014 and a
        /// control record for Importando to ImportacionFallida under Importar.
        /// </summary>
        private void CheckingImportations(CLS_Config99 _Config99)
        {
            try
            {
                if (!_ImportacionesPendientes.Any())
                    return;

                GLOBAL.CONFIG = _Config99;

                foreach (CLS_SolicitudInfo iImportacion in _ImportacionesPendientes.GetAll(true))
                {
                    if (!iImportacion.Procesando && iImportacion.EstatusAuditaNET == Status.Importando)
                    {
                        ProjectSettings projectSetting = CLS_ServiceSettings.ProjectsMonitored[iImportacion.ProjectId];
                        CLS_smartEngineBAL SmartBAL = projectSetting.SmartEngine;
                        CLS_EstatusBAL BLEstatus = projectSetting.Estatus_BAL;
                        CLS_controlsolicitudBAL controlsolicitudBAL = projectSetting.ControlSolicitud_BAL;
                        CLS_Solicitud_BAL SolicitudSATBALActual = projectSetting.Solicitud_BAL;

                        iImportacion.Procesando = true;

                        Funciones.Log(string.Format("Solicitud_{0} | {1} | {2} | {3} - {4}",
                            iImportacion.IdSolicitud,
                            iImportacion.InvoiceType,
                            iImportacion.EstatusAuditaNET,
                            iImportacion.FechaInicial,
                            iImportacion.FechaFinal),
                            "CheckingImportations");
                        Task.Factory.StartNew(() =>
                        {
                            SmartBAL.Processing(iImportacion);
                        }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).ContinueWith(tsk =>
                        {
                            CLS_SolicitudInfo SolicitudSat = SolicitudSATBALActual.GetEntityObjectId(iImportacion.IdSolicitud);
                            if (SolicitudSat != null)
                            {
                                SolicitudSat.EstatusAuditaNET = Status.ErrorInterno;
                                SolicitudSat.CodEstatus = "1014";
                                SolicitudSat.Mensaje = BLEstatus.DiccionarioCodigos[SolicitudSat.CodEstatus];
                                SolicitudSATBALActual.Save(SolicitudSat);
                            }

                            var controlSolicitud = controlsolicitudBAL.BuildControlSolicitud(SolicitudSat, Status.Importando, Status.ImportacionFallida, Acciones.Importar, SolicitudSat.Mensaje, true);
                            controlsolicitudBAL.Save(controlSolicitud);

                        }, TaskContinuationOptions.OnlyOnFaulted);

                        Thread.Sleep(TiempoEspera);
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingImportations: " + ex.Message, System.Diagnostics.EventLogEntryType.Error, 0);
            }
            finally
            {

                // Sleep and flag reset follow the same order as in the other passes.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Importations));
                _bCheckingImportations = false;
            }
        }
        
        /// <summary>
        /// Sends the global squares and then the light global squares when the execution tracker
        /// says the SEND_CUADRES_GLOBALES task is due.
        /// </summary>
        private void CheckingSendingCuadresGlobales()
        {
            try
            {
                // The time is captured before the due check, so the saved LastExecution reflects
                // when the check ran, not when sending ended.
                var CurrentDate = DateTime.Now;

                var executionBAL = new CLS_Execution_BAL();
                // The task is described with a minutes periodicity and a MonitorTime of 480.
                // IsTimeToExecuteTask decides from this whether it is due, and a null result is
                // treated as not due.
                var tarea = new CLS_ScheduledTask_Info { Periodicity = Enumeradores.ePeriodicidad.EnMinutos, MonitorTime = 480, Key = "SEND_CUADRES_GLOBALES" };
                var ejecucion = executionBAL.IsTimeToExecuteTask(tarea);
                if (ejecucion != null && ejecucion.IsTimeToExecute)
                {
                    // The run is recorded and saved before sending. If either send throws, the
                    // task still counts as executed and is not retried until it comes due again.
                    ejecucion.LastExecution = CurrentDate;
                    executionBAL.SaveFile(ejecucion);

                    var cuadresBAL = new CLS_CuadresGlobales_AUD_BAL("");
                    cuadresBAL.SendCuadresGlobales(0, 0, 0);

                    var cuadresLigerosBAL = new CLS_CuadresGlobalesLigeros_AUD_BAL("");
                    cuadresLigerosBAL.SendCuadresGlobalesLigeros(0, 0, 0);
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingSendingCuadresGlobales: " + ex.Message, System.Diagnostics.EventLogEntryType.Error, 0);
            }
            finally
            {
                System.Threading.Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.GlobalSquares));

                _bCheckingSendingCuadresGlobales = false;
            }
        }

        /// <summary>
        /// Sends product statistics at most once per clock hour and error statistics every 10 to 19
        /// minutes, using the satellite's serial key read from the central database.
        /// </summary>
        private void CheckStatistics()
        {
            try
            {
                CLS_SatelliteBAL satelliteBAL = null;
                var BAL = new CLS_Estadisticas_BAL();
                // The last verification time is loaded on the first call only.
                // LastVerificationLoaded is set before the load, so a missing satellite or a blank
                // key returns now and the load is never tried again.
                if (!LastVerificationLoaded)
                {
                    LastVerificationLoaded = true;

                    satelliteBAL = new CLS_SatelliteBAL { ConnectionString = CLS_ServiceSettings.CentralConnectionString };
                    CLS_SatelliteInfo satellite = satelliteBAL.GetSatellite(GLOBAL.SateliteProductName);
                    if (satellite == null || string.IsNullOrWhiteSpace(satellite.SerialKey))
                        return;

                    LastVerifyDate = BAL.GetLastProductVerification(satellite.SerialKey);
                }

                var date = Funciones.GetDateTimeNow();
                // Due when the date has changed or, on the same date, the hour is later. Example:
                // last 10:45 and now 11:02 is due (hour 11 > 10); now 10:59 is not; last 23:50 and
                // now 00:05 the next day is due by the date.
                if (date.Date > LastVerifyDate.Date || (date.Date == LastVerifyDate.Date && date.Hour > LastVerifyDate.Hour))
                {
                    if (satelliteBAL == null)
                        satelliteBAL = new CLS_SatelliteBAL { ConnectionString = CLS_ServiceSettings.CentralConnectionString };

                    CLS_SatelliteInfo satellite = satelliteBAL.GetSatellite(GLOBAL.SateliteProductName);
                    if (satellite == null || string.IsNullOrWhiteSpace(satellite.SerialKey))
                        return;
                    
                    // LastVerifyDate is moved before sending, so a failed send is not repeated
                    // until the next hour.
                    LastVerifyDate = date;
                    
                    BAL.SendStatistics(date, satellite.SerialKey);
                }

                // Example: a last error send at 09:00 with an interval of 12 makes the next one
                // due at 09:12 or later.
                if ((date - LastStatSendErrors).TotalMinutes >= StatSendErrorsInterval)
                {
                    LastStatSendErrors = date;
                    // The interval is redrawn on each send from a Random seeded with the current
                    // millisecond. Next(10, 20) excludes its upper bound, giving 10 to 19 minutes.
                    var Rd = new Random(date.Millisecond);
                    StatSendErrorsInterval = Rd.Next(10, 20);
                    BAL.StatSendErrors();
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingSendingCuadresGlobales: " + ex.Message, System.Diagnostics.EventLogEntryType.Error, 0);
            }
            finally
            {
                System.Threading.Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Statistics));

                _bCheckingStatistics = false;
            }
        }

        /// <summary>
        /// CFDI metadata pass. It waits one second, fills and drains pendingCfdiUserRequests for
        /// CFDI requests, and logs any error to its own log. It then sleeps the CFDIRequests time
        /// and clears _bCheckingMetadatos.
        /// </summary>
        private void CheckMetadataDownloadsToCfdiUserRequests()
        {
            Thread.Sleep(1000);

            try
            {
                VerifyMetadataDownloads(pendingCfdiUserRequests, CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI);
            }
            catch (Exception exception)
            {
                Funciones.Log("CheckMetadataDownloadsToCfdiUserRequests: " + exception.Message, "CheckMetadataDownloadsToCfdiUserRequests");
            }
            finally
            {
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.CFDIRequests));
                _bCheckingMetadatos = false;
            }
        }
        
        /// <summary>
        /// Works in two phases. It first tops up the pending list from each monitored project by
        /// quota, then launches one metadata task per pending entry that is neither processing nor
        /// already checked. The per-project quota is 8 (4 high, 2 medium, 2 low) and the total cap
        /// is 8 per monitored project, so three projects cap the list at 24.
        /// </summary>
        private void VerifyMetadataDownloads(IPendingUserRequests pendingUserRequests, CLS_SolicitudUsuario_Info.Tipo_Solicitud requestType)
        {
            int userProjectsCount = CLS_ServiceSettings.ProjectsMonitored.Count;

            int maxUserMetadataRequestsCount = userProjectsCount * 8;
            foreach (var userProject in CLS_ServiceSettings.ProjectsMonitored.Values)
            {
                int idProject = userProject.ProjectId;

                // Refilling stops only when the list holds exactly the total cap, since the test
                // is for equality.
                if (pendingUserRequests.Count() == maxUserMetadataRequestsCount)
                {
                    break;
                }

                // A project already holding exactly 8 entries is not queried again.
                if (pendingUserRequests.Count(idProject) != 8)
                {
                    //Para evitar insertar mas solicitudes al monitor del Servicio se insertará solo la cantidad de soliticudes de acuerdo a su prioridad y tipo de solicitud
                    List<CLS_SolicitudUsuario_Info> userMetadataRequests = userProject.
                    CentralSolicitudUsuario_BAL.GetSolicitudUsuarioMetadata(idProject, requestType);

                    if (userMetadataRequests != null && userMetadataRequests.Any())
                    {
                        List<CLS_SolicitudUsuario_Info> hightRequests = userMetadataRequests.FindAll(x => x.Priority == CLS_SolicitudUsuario_Info.RequestPriority.High);
                        List<CLS_SolicitudUsuario_Info> mediumRequests = userMetadataRequests.FindAll(x => x.Priority == CLS_SolicitudUsuario_Info.RequestPriority.Medium);
                        List<CLS_SolicitudUsuario_Info> lowRequests = userMetadataRequests.FindAll(x => x.Priority == CLS_SolicitudUsuario_Info.RequestPriority.Low);

                        // The three quotas add up to the project's 8, and each call also limits
                        // how many entries one invoice type may take.
                        InsertUserRequestsInDownloadList(pendingUserRequests, hightRequests, 4);
                        InsertUserRequestsInDownloadList(pendingUserRequests, mediumRequests, 2);
                        InsertUserRequestsInDownloadList(pendingUserRequests, lowRequests, 2);
                    }
                }
            }

            if (!pendingUserRequests.Any())
            {
                return;
            }

            using (var userRequests = pendingUserRequests.GetAll(true).GetEnumerator())
            {
                while (userRequests.MoveNext())
                {
                    var userRequest = userRequests.Current;

                    // A one-second gap between launches spaces out the tasks, so n entries take at
                    // least n seconds to walk.
                    Thread.Sleep(1000);

                    // The entry is looked up again by IdInterno because a task started earlier may
                    // have removed or flagged it since GetAll(true) was read.
                    var userRequestFinded = pendingUserRequests.Find(userRequest.IdInterno);
                    if (userRequestFinded == null || userRequestFinded.Processing || userRequestFinded.CheckMetadatos)
                        continue;
                    
                    var projectSettings = CLS_ServiceSettings.ProjectsMonitored[userRequest.IdProject];

                    // The task marks the request as processing and calls DescargarMetadatos for
                    // CFDI or DownloadMetadata for any other type. It then checks whether the
                    // entry leaves the list. Errors are logged by IdInterno under a log named
                    // after the request type.
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            userRequest.Processing = true;

                            if (requestType == CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI)
                            {
                                DescargarMetadatos(userRequest, projectSettings);
                            }
                            else
                            {
                                DownloadMetadata(userRequest, projectSettings);
                            }

                            VerifyUserRequestInDownloadList(pendingUserRequests, userRequest);
                        }
                        catch (Exception e)
                        {
                            Funciones.Log(string.Format("{0}: {1}", userRequest.IdInterno, e.Message),
                                string.Format("VerifyMetadataDownloads-{0}", requestType));
                        }
                    }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                }
            }
        }
        
        /// <summary>
        /// Adds requests of one priority to the pending list, skipping those already present. It
        /// stops at maxCountByPriority entries for the project and priority, and for an even
        /// maximum it allows at most half of that per invoice type. Example: a maximum of 4 allows
        /// 2 per type, a maximum of 2 allows 1 per type, and an odd 3 allows the full 3.
        /// </summary>
        private void InsertUserRequestsInDownloadList(IPendingUserRequests pendingUserRequests, List<CLS_SolicitudUsuario_Info> userRequests, int maxCountByPriority)
        {
            // An empty list returns at once; the argument itself must not be null.
            if (!userRequests.Any())
                return;

            foreach (var userRequest in userRequests)
            {
                if (pendingUserRequests.Find(userRequest.IdInterno) != null)
                    continue;

                // Reaching the priority quota ends the loop, because no further request of this
                // project and priority may enter.
                if (pendingUserRequests.Count(userRequest.IdProject, userRequest.Priority) == maxCountByPriority)
                    return;

                var inserted = pendingUserRequests.Count(userRequest.IdProject, userRequest.Priority, userRequest.TipoComprobante);
                var countDivisor = (maxCountByPriority % 2) == 0 ? 2 : 1;
                // A full invoice-type slot only skips this request, so later requests of other
                // types can still enter.
                if (inserted == (maxCountByPriority / countDivisor))
                    continue;
                
                pendingUserRequests.Add(userRequest);
            }
        }

        /// <summary>
        /// Called after a metadata task to drop the entry once it no longer needs watching. It does
        /// nothing while the entry is missing or its Processing flag is still set, so removal
        /// depends on that flag having been cleared by then.
        /// </summary>
        private void VerifyUserRequestInDownloadList(IPendingUserRequests pendingUserRequests, CLS_SolicitudUsuario_Info userRequest)
        {
            var userRequestFinded = pendingUserRequests.Find(userRequest.IdInterno);
            if (userRequestFinded == null || userRequestFinded.Processing)
                return;

            switch (userRequestFinded.EstatusSolicitud)
            {
                // A request still in Procesando leaves only after its metadata check is marked
                // done.
                case CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando:
                    {
                        if (userRequestFinded.CheckMetadatos)
                            pendingUserRequests.Remove(userRequestFinded);
                        break;
                    }
                // Detenido, Completado and Reagendada requests leave the list; any other status
                // keeps the entry.
                case CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido:
                case CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado:
                case CLS_SolicitudUsuario_Info.Estatus_Solicitud.Reagendada:
                    pendingUserRequests.Remove(userRequestFinded);
                    break;
            }
        }

        #endregion Metodos Privados
    }
}
