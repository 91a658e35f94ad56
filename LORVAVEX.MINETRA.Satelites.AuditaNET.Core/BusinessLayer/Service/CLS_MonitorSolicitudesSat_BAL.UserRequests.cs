/*
 * Runs the metadata stage of user download requests for the monitored projects. Two sentinel
 * methods each do one pass, sleep for the interval TaskConfigurationBAL gives their task code, and
 * then clear their busy flag. DownloadMetadata takes one central user request and chooses web
 * scraping or web service. It lets CLS_MetadataProcesses_BAL create the SAT requests, scrapes any
 * that expired, and then marks the user request complete, hands it to rescheduling, or stops it.
 * VerifyUserRequests needs no download: it marks requests ready or complete from the daily counts
 * already stored. State changes are persisted through the project's Save calls.
 */
using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.BusinessLayer.WebService;
using SATProcessCore.EntityObjects.Configuration;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region Centinelas

        /// <summary>
        /// One sentinel pass over pendingMetadataUserRequests for metadata-type requests.
        /// Exceptions are only logged, so a failing pass never escapes to the caller.
        /// </summary>
        private void CheckMetadataDownloadsToMetadataUserRequests()
        {
            // Fixed one-second pause before each pass, on top of the configured sleep in finally.
            System.Threading.Thread.Sleep(1000);

            try
            {

                VerifyMetadataDownloads(pendingMetadataUserRequests, CLS_SolicitudUsuario_Info.Tipo_Solicitud.Metadatos);
            }
            catch (Exception e)
            {
                Funciones.Log("CheckMetadataDownloadsToMetadataUserRequests: " + e.Message, "CheckMetadataDownloadsToMetadataUserRequests");

            }
            finally
            {
                // The busy flag is cleared only after the configured pause and inside finally. So
                // the next pass cannot be flagged before the pause ends, and the flag is reset
                // even when the pass throws.
                System.Threading.Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.MetadataRequests));
                _bCheckMetadataRequests = false;
            }
        }

        #endregion Centinelas

        #region Descarga de metadatos

        /// <summary>
        /// Drives one central user request from Procesando to Completado, rescheduling or Detenido.
        /// Every path ends in finally, which runs the daily squaring for the request's invoice type
        /// and clears Processing.
        /// </summary>
        private void DownloadMetadata(CLS_SolicitudUsuario_Info centralUserRequest, ProjectSettings projectSettings)
        {
            CLS_SolicitudUsuario_BAL bal_solicitudUsuario = projectSettings.CentralSolicitudUsuario_BAL;

            CLS_Solicitud_BAL bal_solicitudSat = projectSettings.Solicitud_BAL;
            CLS_StandardSchedulingDocument bal_standardScheduling = projectSettings.StandardSchedulingDocumentBAL;
            CLS_DownloadCenterTemplateFields_BAL bal_templateFields = new CLS_DownloadCenterTemplateFields_BAL("");

            string userRequestDownloadMethod = centralUserRequest.ByWebScraping ? "[Web Scraping]" : "[Web Service]";

            try
            {
                var auditaDocument = bal_standardScheduling.GetScheduledDocument(centralUserRequest.ScheduledDocumentID);
                var template = bal_templateFields.GetEntityObjectByIdDocumentoProgramado(centralUserRequest.ScheduledDocumentID);

                // The Procesando status is saved before any download work, so the stored request
                // shows it while this method runs.
                centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                bal_solicitudUsuario.Save(centralUserRequest);
                SaveLog(centralUserRequest, eLogType.Information, "Procesando Solicitud", $"La solicitud de { centralUserRequest.TipoComprobante} se ha iniciado {userRequestDownloadMethod}", true);

                CLS_MetadataProcesses_BAL BAL_MetadataProcesses = new CLS_MetadataProcesses_BAL(projectSettings.EbookConnectionString, "");
                // The defaults come from the template: NA or WebScraping means scraping. Retrying
                // expired requests is allowed unless the template forces web service or the
                // scheduled document is processed as HISTORICO.
                var byWebScraping = template.MetodoDescarga == eDownloadBy.NA || template.MetodoDescarga == eDownloadBy.WebScraping;
                var allowRetry = template.MetodoDescarga != eDownloadBy.WebService && auditaDocument.ProcessAs != eProcessAs.HISTORICO;
                // With no fixed method, scraping is chosen only if all of these hold: the portal
                // is available, the average-based total is under the project limit (10000 when
                // none is set), there is a daily state for every day in the range, and no day is
                // flagged MasQuinientos. For example, a 10-day range with 10 daily states and 8000
                // estimated invoices uses scraping. If only 9 states are stored, web service is
                // used. Retry then follows the scraping choice, still excluding HISTORICO
                // documents.
                if (template.MetodoDescarga == eDownloadBy.NA)
                {
                    var IsWebScraping = centralUserRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                    var daysDifference = (Funciones.GetFixedTimeSpan(centralUserRequest.FechaInicial, centralUserRequest.FechaFinal)).Days;
                    var divisionStatesList = projectSettings.DivisionBAL.GetDaily(centralUserRequest.FechaInicial, centralUserRequest.FechaFinal, IsWebScraping);

                    int totalCFDIs = projectSettings.DivisionBAL.CalculateTotalInvoices(centralUserRequest.FechaInicial, centralUserRequest.FechaFinal, IsWebScraping, GlobalEnums.ValidationSource.Average);
                    int limitCFDIs = CLS_ServiceSettings.DownloadParametersByProjectId(centralUserRequest.IdProject)?.LimiteCfdi ?? 10000;

                    //Se utiliza Web Service si el portal no esta disponible y no llega a la cota de disponibilidad
                    byWebScraping = projectSettings.DivisionBAL.IsPortalAvailable() && totalCFDIs < limitCFDIs
                                    && divisionStatesList != null && divisionStatesList.Any() && divisionStatesList.Count == daysDifference
                                    && !divisionStatesList.Any(x => x.MasQuinientos);
                    allowRetry = byWebScraping && auditaDocument.ProcessAs != eProcessAs.HISTORICO;
                }
                centralUserRequest.ByWebScraping = byWebScraping;
                // The request carries the chosen method into ProcessMetadataUserRequest, which
                // returns the SAT requests made in this run.
                var requests = BAL_MetadataProcesses.ProcessMetadataUserRequest(centralUserRequest, allowRetry);
                // An empty result is treated as a failure. It is logged for rescheduled documents,
                // and the throw sends the request to the rescheduling path in the catch.
                if (!requests.Any())
                {
                    if (auditaDocument.RescheduledDocumentId > 0)
                    {
                        SaveLog(centralUserRequest, eLogType.Error, "Procesando Reagenda", $"La solicitud de { centralUserRequest.TipoComprobante} no genero ninguna solicitud SAT {userRequestDownloadMethod}", false);
                    }
                    throw new Exception("La solicitud no genero ninguna solicitud SAT");
                }



                // An expired (Vencida) SAT request is taken again by scraping the same date range
                // and invoice type. canRetry also later selects the DownloadMethod written on
                // completion.
                var canRetry = requests.Any(s => s.EstatusAuditaNET == SolicitudSAT.Status.Vencida);
                int webScrapingDownloads = 0;
                if (canRetry)
                {
                    CLS_PhpWebScraping_BAL webScraping = new CLS_PhpWebScraping_BAL(projectSettings.ProjectId, projectSettings.EbookConnectionString, "");
                    CLS_SatCfdiDiario_BAL dailyStatus = new CLS_SatCfdiDiario_BAL(projectSettings.EbookConnectionString);

                    foreach (var request in requests.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Vencida))
                    {
                        try
                        {
                            // Each expired request is handled in its own try, so one failed scrape
                            // marks only that request Detenido and the loop goes on.
                            var downloaded = webScraping.DownloadAndImportMetadata(request.FechaInicial, request.FechaFinal, request.InvoiceType, false);
                            webScrapingDownloads += downloaded;
                            var counters = dailyStatus.GetEntityObjectByRankType(request.FechaInicial, request.FechaFinal, (int)request.InvoiceType);
                            // The scrape is rejected if any daily counter in its range is flagged
                            // MasQuinientos, even after its invoices were imported.
                            if (counters.Any(x => x.MasQuinientos))
                            {
                                throw new Exception("Se detectaron más de 500 comprobantes en el mismo segundo");
                            }

                            // A successful scrape reports the downloaded count as both metadata
                            // and invoices. So the validation message compares the number with
                            // itself and the percentage is fixed at 100.
                            request.CodEstatus = "5000";
                            request.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                            request.Mensaje = "Solicitud Finalizada";
                            request.ByWebScraping = true;
                            request.NumeroCFDIs = downloaded;
                            request.DownloadMethod = GlobalEnums.DownloadMethod.WebScraping;
                            request.DownloadType = GlobalEnums.DownloadType.DateRange;

                            request.DownloadedMetadata = $"{downloaded}";

                            request.DownloadedInvoices = $"{downloaded}";
                            request.InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(downloaded, downloaded);
                            request.ImportationPercentage = $"100 %";
                        }
                        catch (Exception e)
                        {
                            // A failed scrape stores code 999 with NumeroCFDIs -2. The Detenido
                            // check below turns this into a thrown error for the whole user
                            // request.
                            request.CodEstatus = "999";
                            request.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                            request.Mensaje = e.Message;
                            request.NumeroCFDIs = -2;
                        }
                        finally
                        {
                            // Saved in finally so both outcomes reach storage, and the Id returned
                            // by Save is kept on the request.
                            request.Id = bal_solicitudSat.Save(request);
                        }
                    }
                }
                // The single & evaluates both operands. The result is the same as && for these two
                // plain conditions.
                if (auditaDocument.RescheduledDocumentId > 0 & canRetry)
                {
                    SaveLog(centralUserRequest, eLogType.Information, "Procesando Reagenda", $"La solicitud de { centralUserRequest.TipoComprobante} se descargo mediante Web Scraping {userRequestDownloadMethod}", false);
                }
                // Any stopped SAT request stops the user request. The messages are joined as "code
                // - message" blocks, logged, and thrown into the catch, which may reschedule.
                if (requests.Any(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido))
                {
                    string globalMessage = string.Empty;
                    requests.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido).ForEach(x => globalMessage += x.CodEstatus + " - " + x.Mensaje + "\n\n");

                    if (string.IsNullOrWhiteSpace(globalMessage))
                    {
                        globalMessage = "No se completo la descarga del periodo solicitado.";
                    }
                    SaveLog(centralUserRequest, eLogType.Error, "Deteniendo Solicitud", globalMessage, false);

                    if (!string.IsNullOrWhiteSpace(globalMessage))
                    {
                        throw new Exception(globalMessage);
                    }
                }
                // The ReadyForProcess status is saved by this method only in the completion branch
                // below. On the catch path it is replaced by the error or rescheduling handling.
                centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                // Completion is judged over every stored metadata request for this IdInterno, not
                // just the ones returned in this run.
                var allRequests = bal_solicitudSat.GetMetadataRequests(centralUserRequest.IdInterno);
                var completeRequests = allRequests.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);

                // All stored requests must be Finalizado. If any is still pending, the method ends
                // without saving a final state.
                if (allRequests.Any() && completeRequests.Any() && completeRequests.Count == allRequests.Count)
                {
                    // A completed request with zero CFDIs in total still completes, but with a
                    // message that there is no metadata.
                    if (allRequests.Sum(x => x.NumeroCFDIs) == 0)
                    {
                        centralUserRequest.Mensaje = "No hay metadatos para descargar";
                    }
                    centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;

                    centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;
                    centralUserRequest.PorcentajeDescarga = 100;
                    centralUserRequest.CheckMetadatos = true;
                    centralUserRequest.DownloadedMetadata = true;
                    // The total counts every finished request, including those downloaded by scraping.
                    // For example, two finished requests with 300 each plus one expired request
                    // scraped with 40 report 640.
                    centralUserRequest.TotalComprobantes = completeRequests.Sum(x => x.NumeroCFDIs);
                    // DownloadMethod is written as enum value 1 when an expired request was
                    // scraped in this run, and 0 otherwise.
                    centralUserRequest.DownloadMethod = (GlobalEnums.DownloadMethod)(canRetry ? 1 : 0);
                    centralUserRequest.DownloadType = GlobalEnums.DownloadType.DateRange;
                    centralUserRequest.GlobalPercentage = $"100 %";
                    bal_solicitudUsuario.Save(centralUserRequest);

                    SaveLog(centralUserRequest, eLogType.Information, "Procesando Solicitud", $"La solicitud de { centralUserRequest.TipoComprobante} se ha completado {userRequestDownloadMethod}", true);

                    // Only a request that names a parent asks rescheduling to complete that
                    // parent.
                    if (!string.IsNullOrWhiteSpace(centralUserRequest.ParentUserRequest))
                    {
                        projectSettings.RescheduleBAL.CompleteParentRequest(centralUserRequest);
                    }
                    ValidateHistoricalUserRequests(projectSettings, auditaDocument, centralUserRequest);
                }
            }
            catch (Exception ex)
            {
                // The log key joins Id, IdInterno and ScheduledDocumentID so failures of different
                // requests are logged apart.
                Funciones.Log("DownloadMetadata: " + ex.Message, $"DownloadMetadata-{centralUserRequest.Id}-{centralUserRequest.IdInterno}-{centralUserRequest.ScheduledDocumentID}");
                // The request is marked Detenido with InternalError only when rescheduling does
                // not return Done. A request that was rescheduled keeps whatever state
                // rescheduling gave it.
                if (projectSettings.RescheduleBAL.RescheduleUserRequest(centralUserRequest, true, ex.Message) != eReschedulingStatus.Done)
                {
                    centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                    centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                    centralUserRequest.Mensaje = ex.Message;
                    bal_solicitudUsuario.Save(centralUserRequest);
                }
            }
            finally
            {
                // Runs on success and failure alike. Processing is cleared last, after the
                // squaring.
                ExecuteDailySquaringByInvoiceType(centralUserRequest, projectSettings);
                centralUserRequest.Processing = false;
            }
        }

        #endregion Descarga de metadatos

        #region Procesamiento de solicitudes

        /// <summary>
        /// One sentinel pass that checks the user-request flags of every monitored project in
        /// parallel, then sleeps and clears _bCheckUserRequestsFlags.
        /// </summary>
        private void VerifyUserRequestsFlags()
        {
            try
            {
                List<Task> projectTasks = new List<Task>();

                var projects = CLS_ServiceSettings.ProjectsMonitored.Values;
                if (projects == null)
                {
                    return;
                }
                // One long-running task per project, all tied to MonitoringTokenSource.
                // VerifyUserRequests catches its own exceptions, so a single project's failure
                // does not stop the others.
                projects.ToList()?.ForEach(x => { projectTasks.Add(Task.Factory.StartNew(() => VerifyUserRequests(x), MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default)); });
                try
                {
                    // WaitAll blocks until every project task ends. It throws an
                    // AggregateException if a task faulted or was cancelled through the token, and
                    // that exception is only logged here.
                    Task.WaitAll(projectTasks.ToArray());
                }
                catch (Exception e)
                {
                    Funciones.Log("Task.WaitAll: " + e.Message, "VerifyUserRequestFlags");
                }
            }
            catch (Exception e)
            {
                Funciones.Log("VerifyUserRequestFlags: " + e.Message, "VerifyUserRequestFlags");
            }
            finally
            {
                // The configured pause runs before the flag is cleared, as in the metadata
                // sentinel.
                System.Threading.Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.RequestFlags));
                _bCheckUserRequestsFlags = false;
            }
        }

        /// <summary>
        /// Settles each scheduled request of one project from the daily division counts already
        /// stored, without downloading. A request whose days are all covered becomes
        /// ReadyForProcess; if every covered day is zero it is completed at once.
        /// </summary>
        private void VerifyUserRequests(ProjectSettings projectSettings)
        {
            try
            {
                CLS_SolicitudUsuario_BAL bal_centralUserRequest = projectSettings.CentralSolicitudUsuario_BAL;
                // An empty list returns early, without logging or saving.
                var flags = bal_centralUserRequest.GetUserRequestToValidate(projectSettings.ProjectId);
                if (!flags.Any())
                {
                    return;
                }
                foreach (var flag in flags)
                {
                    var userRequestDownloadMethod = (flag.ByWebScraping) ? "[Web Scraping]" : "[Web Service]";

                    try
                    {
                        // continue still runs the finally block. So unscheduled requests are also
                        // logged as verified and saved unchanged.
                        if (!flag.IsScheduled)
                        {
                            continue;
                        }

                        // The start message is logged only on the first change into Procesando, so
                        // repeated passes do not log it again.
                        if (flag.EstatusSolicitud != CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando)
                        {
                            SaveLog(flag, eLogType.Information, "Procesando Solicitud", $"La solicitud de { flag.TipoComprobante} se ha iniciado {userRequestDownloadMethod}", true);
                        }
                        flag.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;

                        var isWebScraping = (flag.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos);
                        var divisonStates = projectSettings.DivisionBAL.GetDaily(flag.FechaInicial, flag.FechaFinal, isWebScraping);
                        var daysDifference = (Funciones.GetFixedTimeSpan(flag.FechaInicial, flag.FechaFinal)).Days;
                        // Coverage means one daily state per day in the day count from
                        // GetFixedTimeSpan. With a 3-day range and only 2 states stored,
                        // DownloadedMetadata becomes false and Status is left as it was, but
                        // CheckMetadatos is still set.
                        var hasMetadata = divisonStates.Any() && divisonStates.Count == daysDifference;

                        // Full coverage with every count at zero completes the request. For
                        // example, 3 days counting 0,0,0 give Done with 100 percent, while 0,5,0
                        // give ReadyForProcess with TotalComprobantes 5.
                        var hasZero = (divisonStates.Any() && divisonStates.Count == daysDifference)
                                        && (divisonStates.All(x => x.Cantidad == 0));
                        flag.DownloadedMetadata = hasMetadata;
                        if (hasMetadata)
                        {
                            flag.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                            flag.TotalComprobantes = divisonStates.Sum(x => x.Cantidad);
                        }
                        flag.CheckMetadatos = true;
                        if (hasZero)
                        {
                            flag.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                            flag.CheckCFDI = true;
                            flag.CheckSolicitudesSAT = true;
                            flag.PorcentajeDescarga = 100;
                            flag.Mensaje = "No hay metadatos a descargar";
                            flag.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;
                            flag.GlobalPercentage = $"100 %";
                            SaveLog(flag, eLogType.Information, "Procesando Solicitud", $"La solicitud de { flag.TipoComprobante} se ha completado {userRequestDownloadMethod}", true);
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure here, such as a null daily list, stops only this request. It
                        // is marked Detenido with InternalError, and the finally block still saves
                        // it.
                        Funciones.Log($"Id: {flag.Id}\r\nGuid: {flag.IdInterno}\r\nScheduledDocumentId: {flag.ScheduledDocumentID}\r\nVerifyUserRequests: {e.Message}", "VerifyUserRequests");
                        flag.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        flag.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        flag.Mensaje = e.Message;
                        SaveLog(flag, eLogType.Error, "Deteniendo Solicitud", $"La solicitud de { flag.TipoComprobante} se ha detenido {userRequestDownloadMethod}", false);
                    }
                    finally
                    {
                        // This log and the Save run for every request, including failed and
                        // skipped ones.
                        Funciones.Log($"Id: {flag.Id}\r\nGuid: {flag.IdInterno}\r\nScheduledDocumentId: {flag.ScheduledDocumentID}\r\nVerifyUserRequests: Verificacion de banderas finalizada correctamente", "VerifyUserRequests");
                        bal_centralUserRequest.Save(flag);
                    }
                }
            }
            catch (Exception e)
            {
                // Only failures outside the per-request loop land here, such as failing to load
                // the request list.
                Funciones.Log("Error: " + e.Message, "VerifyUserRequests");
            }
        }

        #endregion Procesamiento de solicitudes
    }
}
