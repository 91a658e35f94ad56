/*
 * Pauses or resumes the service's core background task groups, reacts to resource-verification
 * events, and closes user requests whose work is complete. MonitorServiceCoreTasks counts active
 * scheduled documents in a recent window. With none, it raises a stop flag and sets each task
 * group's working flag and Stop flag together. Otherwise it clears both flags of each pair. The
 * three verification handlers share the instance fields _bCheckAllTasks, ActiveSatWS,
 * ActiveSatWebsite and EverythingIsOK. CompleteUserRequest and FinishHistoricalUserRequests read
 * and save request, metadata and analysis records through the project's connection and business
 * objects.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.Global;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using SATProcessCore.BusinessLayer.SystemResources;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.Historics;
using System.Linq;
using System.Diagnostics;
using SATProcessCore.BusinessLayer.Historics;
using System.Text;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.Historics;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region Metodos

        /// <summary>
        /// Does one pass of the core-task supervision and then blocks the calling thread for the
        /// sleep interval. Each of the thirteen task groups has a pair of flags: a working flag and
        /// a matching Stop flag. Pausing sets both to true, and resuming clears both, so a pair is
        /// only ever changed as a unit.
        /// </summary>
        private void MonitorServiceCoreTasks()
        {
            try
            {
                // Both scheduling business objects and the wrapper itself use the central
                // connection string, so the count below comes from the central database, not from
                // a project database.
                var standardSchedulingDocument = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(CLS_ServiceSettings.CentralConnectionString), new CLS_SchedulingCompanies_BAL(CLS_ServiceSettings.CentralConnectionString), CLS_ServiceSettings.CentralConnectionString);
                int defaultRequestDaysRange = 15;
                var now = Funciones.GetDateTimeNow();
                // The window runs from GetFlatStartDate of the moment 15 days ago to
                // GetFlatEndDate of now. With now on the 20th of a month, initDate falls on the
                // 5th and endDate on the 20th.
                var initDate = Funciones.GetFlatStartDate(now.AddDays(-defaultRequestDaysRange));
                var endDate = Funciones.GetFlatEndDate(now);
                // A count of zero or less means nothing scheduled is active, so every task group
                // is paused. Any positive count takes the resume branch instead.
                if (standardSchedulingDocument.SchedulingDocument.GetActiveScheduledDocuments(initDate, endDate) <= 0)
                {
                    if (!_bStopServiceCoreTasks)
                    {
                        _bStopServiceCoreTasks = true;
                    }

                    // _bStopServiceCoreTasks is already true here, so each block depends only on
                    // its own pair. A pair is paused only when both of its flags are false. A pair
                    // with one flag true and the other false is left as it is, and the same test
                    // repeats for every group below.
                    if (_bStopServiceCoreTasks && !_bCheckingRequests && !_bCheckingRequestsStop)
                    {
                        _bCheckingRequests = true;
                        _bCheckingRequestsStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckingDownloads && !_bCheckingDownloadsStop)
                    {
                        _bCheckingDownloads = true;
                        _bCheckingDownloadsStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckingExtractions && !_bCheckingExtractionsStop)
                    {
                        _bCheckingExtractions = true;
                        _bCheckingExtractionsStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckingImportations && !_bCheckingImportationsStop)
                    {
                        _bCheckingImportations = true;
                        _bCheckingImportationsStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckingMetadatos && !_bCheckingMetadatosStop)
                    {
                        _bCheckingMetadatos = true;
                        _bCheckingMetadatosStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckingConteoXML && !_bCheckingConteoXMLStop)
                    {
                        _bCheckingConteoXML = true;
                        _bCheckingConteoXMLStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckingPorcentajeDescarga && !_bCheckingPorcentajeDescargaStop)
                    {
                        _bCheckingPorcentajeDescarga = true;
                        _bCheckingPorcentajeDescargaStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckingCancelados && !_bCheckingCanceladosStop)
                    {
                        _bCheckingCancelados = true;
                        _bCheckingCanceladosStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckIntegrity && !_bCheckIntegrityStop)
                    {
                        _bCheckIntegrity = true;
                        _bCheckIntegrityStop = true;
                    }


                    if (_bStopServiceCoreTasks && !_bCheckDownloadCenter && !_bCheckDownloadCenterStop)
                    {
                        _bCheckDownloadCenter = true;
                        _bCheckDownloadCenterStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckRequestsByScheduledDocument && !_bCheckRequestsByScheduledDocumentStop)
                    {
                        _bCheckRequestsByScheduledDocument = true;
                        _bCheckRequestsByScheduledDocumentStop = true;
                    }

                    if (_bStopServiceCoreTasks && !_bCheckMetadataRequests && !_bCheckMetadataRequestsStop)
                    {
                        _bCheckMetadataRequests = true;
                        _bCheckMetadataRequestsStop = true;
                    }
                    if (_bStopServiceCoreTasks && !_bCheckUserRequestsFlags && !_bCheckUserRequestsFlagsStop)
                    {
                        _bCheckUserRequestsFlags = true;
                        _bCheckUserRequestsFlagsStop = true;
                    }
                }
                else
                {
                    // The resume branch mirrors the pause branch: the global stop flag drops
                    // first, and then each pair is cleared.
                    if (_bStopServiceCoreTasks)
                    {
                        _bStopServiceCoreTasks = false;
                    }

                    // A pair is cleared only when both its flags are true, that is, when it was
                    // paused as a unit. A pair in a mixed state is not touched.
                    if (!_bStopServiceCoreTasks && _bCheckingRequests && _bCheckingRequestsStop)
                    {
                        _bCheckingRequests = false;
                        _bCheckingRequestsStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckingDownloads && _bCheckingDownloadsStop)
                    {
                        _bCheckingDownloads = false;
                        _bCheckingDownloadsStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckingExtractions && _bCheckingExtractionsStop)
                    {
                        _bCheckingExtractions = false;
                        _bCheckingExtractionsStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckingImportations && _bCheckingImportationsStop)
                    {
                        _bCheckingImportations = false;
                        _bCheckingImportationsStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckingMetadatos && _bCheckingMetadatosStop)
                    {
                        _bCheckingMetadatos = false;
                        _bCheckingMetadatosStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckingConteoXML && _bCheckingConteoXMLStop)
                    {
                        _bCheckingConteoXML = false;
                        _bCheckingConteoXMLStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckingPorcentajeDescarga && _bCheckingPorcentajeDescargaStop)
                    {
                        _bCheckingPorcentajeDescarga = false;
                        _bCheckingPorcentajeDescargaStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckingCancelados && _bCheckingCanceladosStop)
                    {
                        _bCheckingCancelados = false;
                        _bCheckingCanceladosStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckIntegrity && _bCheckIntegrityStop)
                    {
                        _bCheckIntegrity = false;
                        _bCheckIntegrityStop = false;
                    }


                    if (!_bStopServiceCoreTasks && _bCheckDownloadCenter && _bCheckDownloadCenterStop)
                    {
                        _bCheckDownloadCenter = false;
                        _bCheckDownloadCenterStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckRequestsByScheduledDocument && _bCheckRequestsByScheduledDocumentStop)
                    {
                        _bCheckRequestsByScheduledDocument = false;
                        _bCheckRequestsByScheduledDocumentStop = false;
                    }

                    if (!_bStopServiceCoreTasks && _bCheckMetadataRequests && _bCheckMetadataRequestsStop)
                    {
                        _bCheckMetadataRequests = false;
                        _bCheckMetadataRequestsStop = false;
                    }
                    if (!_bStopServiceCoreTasks && _bCheckUserRequestsFlags && _bCheckUserRequestsFlagsStop)
                    {
                        _bCheckUserRequestsFlags = false;
                        _bCheckUserRequestsFlagsStop = false;
                    }
                }
            }
            catch(Exception e)
            {
                // Only the exception message is logged, and the error is not rethrown. The finally
                // block still sleeps, so a failing database lookup retries after the normal
                // interval.
                Funciones.Log("MonitorServiceCoreTasks: " + e.Message, "MonitorServiceCoreTasks");
            }
            finally
            {
                //primer verificacion ocurre inmediatamente, las siguientes en base a la configuracion
                Thread.Sleep(_bFirstExecution ? 5000 : TaskConfigurationBAL.GetSleepTime(TaskCode.CoreTasks));
                // The first pass waits a fixed 5000 ms. Later passes wait the interval configured
                // for TaskCode.CoreTasks. The flag is cleared only after the sleep, so it stays
                // set through the whole wait, including after an exception.
                _bCheckCoreProcesses = false;
            }
        }

        /// <summary>
        /// A successful verification only re-enables all tasks. It does not set ActiveSatWS or
        /// ActiveSatWebsite back to true; that happens in the status handler.
        /// </summary>
        private void Verify_OnResourcesVerificationSuccess(object sender, List<CLS_VerifyResources.ResourceInfo> e)
        {
            _bCheckAllTasks = true;
        }

        /// <summary>
        /// Handles a failed resource check. It disables all tasks, marks the failed SAT channels as
        /// unavailable, and builds a user notification plus log entries from the failing resources.
        /// </summary>
        private void Verify_OnResourcesVerificationError(object sender, List<CLS_VerifyResources.ResourceInfo> e)
        {
            try
            {
                // Cleared before anything else. It can be set back to true further down only when
                // the single failure is the SAT web service.
                _bCheckAllTasks = false;

                // A null or empty list produces no notification or log entry. The only effect is
                // that all tasks stay disabled.
                if (e != null && e.Count > 0)
                {
                    var notificationsBal = new CLS_Notifications_BAL();
                    // StartProcess returns the handle that EndProcess needs in the inner finally,
                    // so the notification is closed even when building the message throws.
                    var info = notificationsBal.StartProcess();

                    var resultadoAccion = new CLS_ResultadoProceso_Info("SATPROCESS_RESOURCES_VERIFICATION");

                    try
                    {
                        var messageBuilder = new StringBuilder();
                        foreach (var resInfo in e)
                        {
                            // A separator goes before every item except the first. For example,
                            // INTERNET then DISKSPACE gives "Sin conexión a internet, Espacio
                            // insuficiente en disco".
                            if (messageBuilder.Length > 0)
                            {
                                messageBuilder.Append(", ");
                            }

                            switch (resInfo.Resource)
                            {
                                case CLS_VerifyResources.eResources.INTERNET:
                                    messageBuilder.Append("Sin conexión a internet");
                                    break;
                                case CLS_VerifyResources.eResources.DATABASE:
                                    messageBuilder.Append("Sin conexión con la base de datos");
                                    break;
                                case CLS_VerifyResources.eResources.DISKSPACE:
                                    messageBuilder.Append("Espacio insuficiente en disco");
                                    break;
                                case CLS_VerifyResources.eResources.FOLDER_PERMISSIONS:
                                    messageBuilder.AppendFormat("No hay permiso de lectura/escritura en carpeta ({0})", AppDomain.CurrentDomain.BaseDirectory);
                                    break;
                                case CLS_VerifyResources.eResources.WEB_SERVICES:
                                    messageBuilder.Append("Sin conexión con WebService de LORVAVEX");
                                    break;
                                case CLS_VerifyResources.eResources.RAM_USAGE:
                                    messageBuilder.Append("Memoria (RAM) insuficiente");
                                    break;
                                case CLS_VerifyResources.eResources.CPU_USAGE:
                                    messageBuilder.Append("Alto porcentaje de consumo de CPU");
                                    break;
                                case CLS_VerifyResources.eResources.WEB_SERVICES_SAT:
                                    messageBuilder.Append("Sin conexión con WS del SAT");
                                    // This handler and the PORTAL_SAT case only ever set the SAT
                                    // availability flags to false. Restoring them to true is left
                                    // to the status handler.
                                    ActiveSatWS = false;
                                    break;
                                case CLS_VerifyResources.eResources.PORTAL_SAT:
                                    messageBuilder.Append("Sin conexión con el SAT");
                                    ActiveSatWebsite = false;
                                    break;
                                default:
                                    break;
                            }
                        }

                        // The download service counts as usable while at least one SAT channel is
                        // available. For example, if the web service fails but the portal flag is
                        // still true, EverythingIsOK stays true.
                        EverythingIsOK = ActiveSatWS || ActiveSatWebsite;
                        // The service keeps running only when the sole failure is the SAT web
                        // service. A single failure of any other resource, or two or more failures
                        // of any kind, produce the stopped message.
                        if (e.Count == 1)
                        {
                            //Fallo solo en WS
                            if (e.Exists(x => x.Resource == CLS_VerifyResources.eResources.WEB_SERVICES_SAT))
                            {
                                messageBuilder.Insert(0, "El servicio de descargas podría verse afectado por los siguientes conflictos: ");
                                messageBuilder.Append("El servicio sigue funcionando con otros métodos de descarga. ");
                                resultadoAccion.Data0 = "Servicio de descargas funcionando solo con webscrapping";
                                // Re-enables tasks that were disabled at the top of this handler,
                                // because downloads can go on through the portal.
                                _bCheckAllTasks = true;
                            }
                            else
                            {
                                messageBuilder.Insert(0, "El servicio de descargas se ha detenido a causa de los siguientes conflictos: ");
                                messageBuilder.Append(".");
                                resultadoAccion.Data0 = "Servicio de descargas detenido";
                            }

                        }
                        else
                        {
                            messageBuilder.Insert(0, "El servicio de descargas se ha detenido a causa de los siguientes conflictos: ");
                            messageBuilder.Append(".");
                            resultadoAccion.Data0 = "Servicio de descargas detenido";
                        }

                        resultadoAccion.Description = "Verificación de recursos";
                        resultadoAccion.Data1 = messageBuilder.ToString();
                        // SuccessExecution is set to true whichever message branch was taken.
                        resultadoAccion.SuccessExecution = true;
                        // Success is nullable, so only entries explicitly marked false get a
                        // detailed line. Entries with a null Success appear in the summary message
                        // but not in this per-resource log.
                        var arrResourcesForLog = e?.FindAll(x => x.Success == false);

                        if (arrResourcesForLog?.Any() == true)
                        {
                            var sbMessage = new StringBuilder();

                            arrResourcesForLog?.ForEach(x =>
                            {
                                // Writes one line per failed resource, as the enum name followed
                                // by its error message.
                                sbMessage.AppendLine($"{x.Resource}: {x.ErrorMessage}");
                            });

                            var strMessage = sbMessage.ToString();
                            if (!string.IsNullOrWhiteSpace(strMessage))
                            {
                                Funciones.Log(strMessage, "VerifyResources");
                            }
                        }

                        // The summary message is logged for every non-empty failure list, in
                        // addition to the detailed list above.
                        Funciones.Log(messageBuilder.ToString(), "VerifyResources");
                    }
                    finally
                    {
                        // If the message building throws, this still runs, and the exception then
                        // reaches the outer catch and is logged.
                        notificationsBal.EndProcess(info, resultadoAccion);
                    }
                }
            }
            catch(Exception ex)
            {
                Funciones.Log("Verify_OnResourcesVerificationError: " + ex.Message, "VerifyResources");
            }
            
        }

        /// <summary>
        /// Handles every status report. It saves the full list to file and then updates the SAT
        /// availability flags. Unlike the error handler, this handler can set those flags back to
        /// true.
        /// </summary>
        private void Verify_OnResourcesVerificationStatus(object sender, List<CLS_VerifyResources.ResourceInfo> e)
        {
            try
            {
                var resourceBal = new CLS_Resources_BAL();
                // The list is saved before it is inspected. A null list would make SaveFile or the
                // Find below throw, and the outer catch only logs that exception.
                resourceBal.SaveFile(e);

                // Bloqueo de paquetes cuando no hay conexión con el SAT por el WS
                var resInfoSat = e.Find(x => x.Resource == CLS_VerifyResources.eResources.WEB_SERVICES_SAT);
                if (resInfoSat != null)
                {
                    if (resInfoSat.Success != null)
                    {
                        // Only an entry that is present and has a non-null Success changes the
                        // flag. A missing entry, or a null result, keeps the previous value.
                        ActiveSatWS = resInfoSat.Success.Value;
                    }
                }

                var resInfoPortal = e.Find(x => x.Resource == CLS_VerifyResources.eResources.PORTAL_SAT);
                if (resInfoPortal != null)
                {
                    if (resInfoPortal.Success != null)
                    {
                        ActiveSatWebsite = resInfoPortal.Success.Value;
                    }
                }

                // Recomputed with the same rule as the error handler, so both handlers agree on
                // when the service is usable.
                EverythingIsOK = ActiveSatWS || ActiveSatWebsite;
            }
            catch (Exception ex)
            {
                Funciones.Log("Verify_OnResourcesVerificationStatus: " + ex.Message, "VerifyResources");
            }

        }

        /// <summary>
        /// Marks each unfinished CFDI request as finished when no UUIDs are missing for its date
        /// range and requesting RFC. Returns true only if some CFDI request was unfinished and
        /// every CFDI request is now finished.
        /// </summary>
        private bool CompleteUserRequest(CLS_SolicitudUsuario_Info userRequest, ProjectSettings project)
        {
            var metadataBal = new CLS_MetadatosSAT_BAL(project.EbookConnectionString);
            // The request type is compared after ToUpper, so "cfdi" and "CFDI" both match.
            // Requests of any other type are ignored by this method.
            var cfdiRequests = project.Solicitud_BAL.GetRequestsInfoByIDRequest(userRequest.IdInterno).FindAll(x => x.TipoSolicitud.ToUpper() == "CFDI");
            // Seven statuses count as unfinished: stopped, split, expired, and failed download,
            // extraction or import, plus internal error. Any other status, such as one still in
            // progress, is left alone.
            var unfinishedRequests = cfdiRequests.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido ||
                                                               x.EstatusAuditaNET == SolicitudSAT.Status.Dividida ||
                                                               x.EstatusAuditaNET == SolicitudSAT.Status.Expirada ||
                                                               x.EstatusAuditaNET == SolicitudSAT.Status.DescargaFallida ||
                                                               x.EstatusAuditaNET == SolicitudSAT.Status.ExtraccionFallida ||
                                                               x.EstatusAuditaNET == SolicitudSAT.Status.ImportacionFallida ||
                                                               x.EstatusAuditaNET == SolicitudSAT.Status.ErrorInterno);

            // FindAll returns the same objects that cfdiRequests holds, so status changes made in
            // this loop are seen by the final count.
            foreach (var req in unfinishedRequests)
            {
                int rowCount = 0;
                // Emitted requests are checked against missing emitted UUIDs. Every other invoice
                // type is checked against missing received UUIDs, each for the request's own date
                // range and requesting RFC.
                if (req.InvoiceType == SolicitudSAT.InvoiceType.Emited)
                {
                    rowCount = metadataBal.GetMissingEmitedUUIDs(req.FechaInicial, req.FechaFinal, req.RFCSolicitante).Rows.Count;
                }
                else
                {
                    rowCount = metadataBal.GetMissingReceivedUUIDs(req.FechaInicial, req.FechaFinal, req.RFCSolicitante).Rows.Count;
                }
                if (rowCount == 0)
                {
                    req.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                    // Each closed request is saved as soon as it is closed. If a later query
                    // throws, earlier requests stay finished.
                    project.Solicitud_BAL.Save(req);
                }
            }
            // With no CFDI requests, or none unfinished, the result is false. Requests that were
            // already finished count too, so, for example, 3 CFDI requests with 1 already finished
            // give 2 unfinished; if both close, all 3 are finished and the result is true.
            if (cfdiRequests.Any() && unfinishedRequests.Any())
            {
                return cfdiRequests.Count == cfdiRequests.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);
            }
            return false;
        }

        /// <summary>
        /// Closes the historical work tied to a user request. It selects the analysis detail for
        /// the request's start month. It imports historic metadata when every user request for that
        /// month is complete and the project allows imports. It marks the analysis solved once all
        /// of its details are done. Every failure is logged, not rethrown.
        /// </summary>
        private void FinishHistoricalUserRequests(ProjectSettings project, CLS_SolicitudUsuario_Info historicalUserRequest)
        {
            try
            {
                // Only projects flagged with Process are searched. A null configuration or project
                // list yields null and leads to the exception just below.
                var historicProject = HistoricsConfiguration?.HistoricProjects
                    ?.FindAll(x => x.Process)?.Find(x => x.ID == project.ProjectId);

                if (historicProject == null)
                    throw new Exception("No se encontro la informacion del proyecto historico");

                var analysisBAL = new CLS_Analysis_BAL(project.EbookConnectionString);

                var tblAnalysis = analysisBAL.GetEntityObject(historicalUserRequest.AnalysisID);

                if (tblAnalysis.IsNullObject)
                    throw new Exception("El analisis no puede ser nulo");

                // Only the year and month of FechaInicial select the detail. A request that starts
                // in March of some year maps to that year's detail with MonthNumber 3, whatever
                // day it starts on.
                var analysisDetailYear = historicalUserRequest.FechaInicial.Year;
                var analysisDetailMonth = historicalUserRequest.FechaInicial.Month;

                var tblAnalysisDetail = tblAnalysis.Details.Find(x => x.Year == analysisDetailYear &&
                        x.MonthNumber == analysisDetailMonth);

                if (tblAnalysisDetail == null)
                    throw new Exception("El detalle del analisis historico no puede ser nulo");

                // The user requests are read back by the detail's analysis, year and month. This
                // covers every request for that month, not just the one passed in.
                var lstUserRequests = project.CentralSolicitudUsuario_BAL.GetHistoricalUserRequests(tblAnalysisDetail.AnalysisID,
                    project.ProjectId,
                    tblAnalysisDetail.Year,
                    tblAnalysisDetail.MonthNumber);

                // An empty list blocks the import. So does any request that is not Completado, or
                // ImportIncidents being off for the project.
                if (lstUserRequests.Any() && 
                    lstUserRequests.Count == lstUserRequests.Count(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado) &&
                    historicProject.ImportIncidents)
                {
                    var metadatosHistoricos_BAL = new CLS_MetadatosHistoricos_BAL(project.EbookConnectionString);
                    metadatosHistoricos_BAL.BulkHistoricMetadataTogMetadata(tblAnalysisDetail);
                }

                // This check runs whether or not the import ran. An analysis with no details also
                // passes it, because zero equals zero, so that analysis is marked solved.
                if (tblAnalysis.Details.Count == tblAnalysis.Details.Count(x => x.Step == eHistoricStep.Done))
                {
                    tblAnalysis.Solved = true;
                    tblAnalysis.Result = "OK";
                    analysisBAL.Save(tblAnalysis);
                }
            }
            catch(Exception ex)
            {
                // The log entry carries the user request's internal ID, and its category is keyed
                // by project ID, so failures can be grouped per project.
                Funciones.Log(string.Format("FinishHistoricalUserRequests-{0}: {1}", historicalUserRequest.IdInterno, ex.Message), $"FinishHistoricalUserRequests-{project.ProjectId}");
            }
        }
        #endregion
    }
}
