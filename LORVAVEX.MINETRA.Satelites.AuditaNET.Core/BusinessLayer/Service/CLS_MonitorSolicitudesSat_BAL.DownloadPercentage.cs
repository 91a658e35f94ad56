/*
 * Moves each pending user download request of a project forward by reading its CFDI SAT
 * sub-requests, counting their statuses and deciding whether the user request stays in progress or
 * is stopped, rescheduled or completed. ExecutePorcentajeDescarga gets the user requests from
 * CentralSolicitudUsuario_BAL and the sub-requests of each from Solicitud_BAL. It may rewrite and
 * save sub-request statuses, then saves the user request with its percentages and message and runs
 * the daily squaring for it. A failure inside one user request stops only that request.
 * CheckingTask runs the default tasks, waits a configured time and then clears _bCheckingTask,
 * while ListasVacias reports whether all four pending queues are empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    using DownloadCenter = SATProcessCore.EntityObjects.Enums.DownloadCenter;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        /// <summary>
        /// Checks run in a fixed order for each user request: stopped sub-requests first, then
        /// unverified ones are promoted, then the all-discarded rescheduling case, then completion
        /// once every sub-request is finalized.
        /// </summary>
        private void ExecutePorcentajeDescarga(ProjectSettings projectSettings)
        {
            try
            {
                CLS_SolicitudUsuario_BAL csub = projectSettings.CentralSolicitudUsuario_BAL;
                CLS_Solicitud_BAL csb = projectSettings.Solicitud_BAL;
                _ = projectSettings.DailyBAL;
                CLS_VerificacionCFDIBAL VerificacionCFDId= projectSettings.VerificacionCFDIBAL;

                List<CLS_SolicitudUsuario_Info> ListadoSolicitudes = csub.GetSolicitudesUsuarioParaPorcentaje(projectSettings.ProjectId);

                // An empty result ends the run before the header line is logged.
                if (!ListadoSolicitudes.Any()) return;
                Funciones.Log("-------------------- CALCULO DE PORCENTAJES --------------------", "Porcentaje_Descarga");
                // Split and expired sub-requests are removed by this filter wherever it is
                // applied, so they never count toward the total or the finished share.
                Predicate<CLS_SolicitudInfo> solFilter = x => x.EstatusAuditaNET != SolicitudSAT.Status.Dividida && x.EstatusAuditaNET != SolicitudSAT.Status.Expirada;

                foreach (CLS_SolicitudUsuario_Info SU in ListadoSolicitudes)
                {
                    string sIsSATWScraping = SU.ByWebScraping ? "[Web Scraping]" : "[Web Service]";
                    var oPercentage = 0.00;
                    try
                    {
                        // The message is set early as a default that later branches may overwrite,
                        // and it is saved even when the request has no sub-requests.
                        if (!(SU.IsScheduled && SU.DownloadedMetadata))
                        {
                            SU.Mensaje = "Sin metadatos disponibles para calcular el porcentaje de avance.";
                        }
                        SATProcessCore.Global.Funciones.Log($"{SU.NombreProyecto} | {SU.IdInterno} | {SU.TipoComprobante} | Repaso: {SU.IsACheck} | {SU.PorcentajeDescarga}%", "Porcentaje_Descarga");
                        // The sub-requests are read from storage again on each pass, and every
                        // count below is taken from this filtered list.
                        List<CLS_SolicitudInfo> lSATRequest = csb.GetAllSATRequestsByIDRequest(SU.IdInterno, "CFDI")?.FindAll(solFilter);
                        // With no sub-requests left after filtering, only the message change is
                        // saved and the loop moves on, skipping the one-second pause at the end.
                        if (!lSATRequest.Any())
                        {
                            csub.Save(SU);
                            continue;
                        }
                        var requestCompleted = lSATRequest.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);
                        var sCFDISCount = lSATRequest.Count;
                        // Example: 3 of 8 finalized gives 37.5, stored as "37.5 %". A result of 0
                        // is stored as "NA", and the clamp keeps the value between 0 and 100.
                        var sCFDISByEstatus = Math.Round(requestCompleted * 100d / sCFDISCount, 2);
                        sCFDISByEstatus = sCFDISByEstatus > 100 ? 100 : double.IsNaN(sCFDISByEstatus) ? 0 : sCFDISByEstatus;
                        SU.GlobalPercentage = sCFDISByEstatus <= 0 ? "NA" : $"{sCFDISByEstatus} %";

                        var oSATRequestE = lSATRequest.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido);
                        if (oSATRequestE.Any())
                        {

                            foreach (CLS_SolicitudInfo solicitud in oSATRequestE)
                            {
                                // Checks whether every request returned by GetChildSATRequests for
                                // a stopped sub-request is finalized. If so, the stopped
                                // sub-request is marked finalized and saved, so it no longer
                                // counts as a failure in storage.
                                List<CLS_SolicitudInfo> SolicitudesPadre = csb.GetChildSATRequests(solicitud);
                                if (SolicitudesPadre.Any())
                                {
                                    if (SolicitudesPadre.All(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                                    {
                                        solicitud.Mensaje = "Solicitud dividida por error y finalizada correctamente";
                                        solicitud.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                                        csb.Save(solicitud);
                                        oSATRequestE.All(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);
                                    }
                                }
                            }

                            // Sorts the sub-requests into active (C), failed (F: stopped, internal
                            // error or discarded) and finalized (rC). The user request is stopped
                            // only when none is active and at least one has failed.
                            var AllSol = lSATRequest.Count;
                            var sATRequestC = lSATRequest.Count(x => x.EstatusAuditaNET != SolicitudSAT.Status.Detenido
                                               && x.EstatusAuditaNET != SolicitudSAT.Status.ErrorInterno
                                               && x.EstatusAuditaNET != SolicitudSAT.Status.Finalizado
                                               && x.EstatusAuditaNET != SolicitudSAT.Status.Descartada);
                            var sATRequestF = lSATRequest.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido
                                               || x.EstatusAuditaNET == SolicitudSAT.Status.ErrorInterno
                                               || x.EstatusAuditaNET == SolicitudSAT.Status.Descartada);
                            var rC = lSATRequest.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);

                            // Example: 5 sub-requests, 3 finalized and 2 with internal error give
                            // C=0, F=2 and 5 = 2 + 3, so the user request is stopped. This check
                            // is reached only when at least one sub-request was in Detenido.
                            if (AllSol > 0 && sATRequestC == 0 && sATRequestF > 0 && AllSol == sATRequestF + rC)
                            {
                                // Calcula el porcentaje antes de detener por error la solicitud
                                if (!(SU.IsScheduled && SU.DownloadedMetadata))
                                {
                                    SU.Mensaje = "Sin metadatos disponibles para calcular el porcentaje de avance.";
                                }
                                else
                                {
                                    // A return value of -1 means no percentage could be produced,
                                    // so the previous PorcentajeDescarga is kept.
                                    oPercentage = csub.CalcularPorcentajeDescargaBySolicitud(SU, projectSettings.EbookConnectionString);
                                    if (!oPercentage.Equals(-1)) SU.PorcentajeDescarga = oPercentage;
                                }

                                // The continue after saving skips the later completion checks and
                                // the pause.
                                SU.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                                SU.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                                csub.Save(SU);
                                SaveLog(SU, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Error, "Deteniendo Solicitud", $"La solicitud de {SU.TipoComprobante} se ha detenido {sIsSATWScraping}", false);
                                continue;
                            }
                        }

                        // Sub-requests that ended without verification are set to Finalizado with
                        // code 5000 and saved before the finished counts below are taken.
                        var lVerificationSATRequests = lSATRequest.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.TerminadaSinVerificar);
                        if (lVerificationSATRequests.Any())
                        {
                            foreach (var solicitudSat in lVerificationSATRequests)
                            {
                                solicitudSat.CodEstatus = "5000";
                                solicitudSat.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                                csb.Save(solicitudSat);
                            }
                        }

                        var sCFDISCountSAT = lSATRequest.Count;
                        var rCSAT = lSATRequest.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);
                        var dSAT = lSATRequest.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Descartada);
                        // A scheduled request whose sub-requests are all finalized or discarded,
                        // with at least one discarded, goes to rescheduling. Example: 6
                        // sub-requests with 4 finalized and 2 discarded. When rescheduling returns
                        // Done nothing more is saved here; otherwise the request is stopped.
                        if (SU.IsScheduled && dSAT > 0 && sCFDISCountSAT == rCSAT + dSAT)
                        {
                            if (projectSettings.RescheduleBAL.RescheduleUserRequest(SU, true) == DownloadCenter.eReschedulingStatus.Done) continue;
                            SU.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                            SU.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                            csub.Save(SU);
                            continue;
                        }

                        SATProcessCore.Global.Funciones.Log($"SOLICITUDES SAT: {sCFDISCountSAT}", "Porcentaje_Descarga");
                        SATProcessCore.Global.Funciones.Log($"FINALIZADAS SAT: {rCSAT}", "Porcentaje_Descarga");

                        // This is the completion path: every remaining sub-request is finalized.
                        if (sCFDISCountSAT == rCSAT)
                        {
                            bool isEmitted = SU.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                            List<CLS_SatCfdiDiarioInfo> dailyList = projectSettings.DivisionBAL.GetDaily(SU.FechaInicial, SU.FechaFinal, isEmitted);
                            int days = Funciones.GetFixedTimeSpan(SU.FechaInicial, SU.FechaFinal).Days;
                            // Daily data counts as available only when there is one entry per day
                            // of the range, for example 31 entries for a 31-day span from
                            // GetFixedTimeSpan.
                            bool isDailyAvailable = dailyList.Any() && dailyList.Count == days;
                            int missingComprobantes = 0;
                            bool isDownloaDMetadata = false;
                            bool isDownloadDError = false;

                            try
                            {
                                // Missing-invoice validation runs only when the request expects
                                // invoices and there is either metadata or full daily data to
                                // compare against. The non-short-circuit | evaluates both flags
                                // and gives the same result as ||.
                                if (SU.TotalComprobantes != 0 && (SU.DownloadedMetadata | isDailyAvailable))
                                {
                                    GlobalEnums.ProcessResult result = VerificacionCFDId.ValidateMissingInvoices(SU);

                                    // Se vuelve a obtener la lista para validar que las solicitudes hayan sido decargadas
                                    lSATRequest = csb.GetAllSATRequestsByIDRequest(SU.IdInterno, "CFDI")?.FindAll(solFilter);
                                    // The counts are refreshed from the re-read list, so the
                                    // second all-finalized check below reflects any change the
                                    // validation made to the stored sub-requests.
                                    sCFDISCountSAT = lSATRequest.Count;
                                    rCSAT = lSATRequest.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);

                                    if (result != GlobalEnums.ProcessResult.VerifiedAndSended)
                                    {
                                        missingComprobantes = VerificacionCFDId.GetTotalMissingInvoices(SU);
                                        // A negative count marks the shortfall as metadata rather
                                        // than CFDIs, and its absolute value is used further down.
                                        isDownloaDMetadata = missingComprobantes < 0;
                                        SATProcessCore.Global.Funciones.Log($"CFDI FALTANTES: {missingComprobantes}", "Porcentaje_Descarga");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception here does not abort the request; it only keeps the
                                // request from finishing at 100 %.
                                isDownloadDError = true;
                                SATProcessCore.Global.Funciones.Log("Download missing invoices: " + ex.Message, "Porcentaje_Descarga");
                            }

                            if (sCFDISCountSAT == rCSAT)
                            {
                                // Calcula el porcentaje antes de completar la solicitud
                                if (!(SU.IsScheduled && (SU.DownloadedMetadata | isDailyAvailable)))
                                {
                                    SU.Mensaje = "Sin metadatos disponibles para calcular el porcentaje de avance.";
                                }
                                else
                                {
                                    oPercentage = csub.CalcularPorcentajeDescargaBySolicitud(SU, projectSettings.EbookConnectionString);
                                    if (!oPercentage.Equals(-1)) SU.PorcentajeDescarga = oPercentage;
                                }

                                // Example: -4 from GetTotalMissingInvoices becomes 4 with
                                // isDownloaDMetadata true, which gives "No se pudieron descargar 4
                                // Metadato(s)".
                                missingComprobantes = Math.Abs(missingComprobantes);
                                if (missingComprobantes > 0)
                                    SU.Mensaje = $"No se pudieron descargar {missingComprobantes} {(isDownloaDMetadata ? "Metadato(s)" : "CFDI(s)")}";

                                // The request's method and type summarize its sub-requests. A
                                // value shared by all sub-requests is copied, and a mix becomes
                                // WebServiceAndWebScraping or Mixed. An empty list satisfies All,
                                // so it yields WebService and DateRange.
                                bool allSATRequestUsesWebService = lSATRequest.All(x => x.DownloadMethod == GlobalEnums.DownloadMethod.WebService);
                                bool allSATRequestUsesWebScraping = lSATRequest.All(x => x.DownloadMethod == GlobalEnums.DownloadMethod.WebScraping);
                                GlobalEnums.DownloadMethod downloadMethod = allSATRequestUsesWebService ? GlobalEnums.DownloadMethod.WebService : allSATRequestUsesWebScraping ? GlobalEnums.DownloadMethod.WebScraping : GlobalEnums.DownloadMethod.WebServiceAndWebScraping;
                                bool allSATRequestsDangeRange = lSATRequest.All(x => x.DownloadType == GlobalEnums.DownloadType.DateRange);
                                bool allSATRequestsByUUIDs = lSATRequest.All(x => x.DownloadType == GlobalEnums.DownloadType.ByUUIDs);
                                GlobalEnums.DownloadType downloadyType = allSATRequestsDangeRange ? GlobalEnums.DownloadType.DateRange : allSATRequestsByUUIDs ? GlobalEnums.DownloadType.ByUUIDs : GlobalEnums.DownloadType.Mixed;

                                SU.DownloadMethod = downloadMethod;
                                SU.DownloadType = downloadyType;

                                CLS_MetadatosSAT_BAL metadataBAL = new CLS_MetadatosSAT_BAL(projectSettings.EbookConnectionString);
                                // Fetched again without the split/expired filter, keeping only
                                // finalized sub-requests; web-scraping sub-requests are skipped
                                // inside the loop.
                                foreach (var sol in csb.GetAllSATRequestsByIDRequest(SU.IdInterno, "CFDI")?.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                                {
                                    if (!sol.ByWebScraping)
                                    {
                                        var naKey = "NA";
                                        var compar = StringComparison.OrdinalIgnoreCase;
                                        // Only sub-requests with at least one of the three summary
                                        // fields still set to NA, compared case-insensitively, are
                                        // recalculated.
                                        if (sol.DownloadedMetadata.Equals(naKey, compar) ||
                                            sol.InvoicesVsMetadataValidation.Equals(naKey, compar) ||
                                            sol.ImportationPercentage.Equals(naKey, compar))
                                        {
                                            // If the calculation throws, continue moves to the
                                            // next sub-request, but finally still saves this one
                                            // and stores the returned Id.
                                            try
                                            {
                                                string RfcS = sol.RFCSolicitante;
                                                DateTime IFecha = sol.FechaInicial;
                                                DateTime FFecha = sol.FechaFinal;
                                                
                                                DataTable dtAux = null;
                                                if (sol.InvoiceType == SolicitudSAT.InvoiceType.Emited)
                                                {
                                                    dtAux = metadataBAL.GetTableEmitidos(IFecha, FFecha, RfcS, true);
                                                }
                                                else
                                                {
                                                    dtAux = metadataBAL.GetTableRecibidos(IFecha, FFecha, RfcS, true);
                                                }

                                                // Sums the CANTIDAD column. A null table gives null
                                                // and an empty sum gives DBNull, and both end up as
                                                // 0.
                                                var metadataRows = dtAux?.Compute("SUM(CANTIDAD)", string.Empty);
                                                var metadataCantidad = metadataRows == DBNull.Value ? 0 : Convert.ToInt32(metadataRows);

                                                // Example: 80 CFDIs against 100 metadata rows gives
                                                // "80 %". 5 CFDIs against 0 gives infinity, which is
                                                // clamped to 100. 0 against 0 gives NaN, which is
                                                // stored as 0.
                                                var metadataCount = Math.Round(sol.NumeroCFDIs * 100d / metadataCantidad, 2);
                                                metadataCount = metadataCount > 100 ? 100 : double.IsNaN(metadataCount) ? 0 : metadataCount;
                                                sol.DownloadedMetadata = $"{metadataCantidad}";
                                                sol.InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(sol.NumeroCFDIs, metadataCantidad);
                                                sol.ImportationPercentage = $"{metadataCount} %";
                                            }
                                            catch (Exception) { continue; }
                                            finally { sol.Id = csb.Save(sol); }
                                        }
                                    }
                                }

                                // A re-check (IsACheck) with missing invoices raises an alert and
                                // stops the request instead of completing it.
                                if (SU.IsACheck && missingComprobantes > 0)
                                {
                                    VerificacionCFDId.SendAlertForIncompleteInvoices(SU, missingComprobantes);
                                    SU.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                                    SU.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                                }
                                else
                                {

                                    // A metadata shortfall is not counted as missing CFDIs, so the
                                    // request can still complete at 100 % while keeping the
                                    // metadata message.
                                    if (isDownloaDMetadata) { missingComprobantes = 0; }
                                    SU.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                                    SU.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;

                                    // Full completion needs no missing CFDIs and no exception
                                    // during validation. Any earlier message is then cleared,
                                    // except the metadata shortfall note.
                                    if (missingComprobantes == 0 && !isDownloadDError)
                                    {
                                        SU.PorcentajeDescarga = 100;
                                        if (!string.IsNullOrWhiteSpace(SU.Mensaje) && !isDownloaDMetadata) SU.Mensaje = string.Empty;
                                        SaveLog(SU, DownloadCenter.eLogType.Information, "Procesando Solicitud", $"La solicitud de {SU.TipoComprobante} se ha completado {sIsSATWScraping}");

                                        // Manejar Solicitudes Programadas Hijas: Completar la solicitud padre únicamente
                                        if (SU.IsScheduled && SU.ScheduledDocumentID > 0 && !string.IsNullOrWhiteSpace(SU.ParentUserRequest))
                                        {
                                            projectSettings.RescheduleBAL.CompleteParentRequest(SU);
                                        }

                                        SATProcessCore.Global.Funciones.Log("SOLICITUD COMPLETADA", "Porcentaje_Descarga");
                                    }
                                    else
                                    {
                                        // This replaces the Completado status set just above when
                                        // invoices are still missing or the validation threw.
                                        SU.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                                        SU.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                                        SaveLog(SU, DownloadCenter.eLogType.Error, "Deteniendo Solicitud", $"La solicitud de {SU.TipoComprobante} se ha detenido {sIsSATWScraping}", false);
                                    }
                                }
                            }
                        }

                        // Also reached while sub-requests are still pending, so progress-only
                        // changes such as GlobalPercentage are saved here before the daily
                        // squaring runs.
                        csub.Save(SU);

                        //Ejecutar cuadratura diaria por tipo de comprobante
                        ExecuteDailySquaringByInvoiceType(SU, projectSettings);
                    }
                    catch (Exception ex)
                    {
                        // Any failure for this user request stops it and stores the exception
                        // message, and the loop continues with the next one.
                        SATProcessCore.Global.Funciones.Log($"Error: {ex.Message} | Solicitud: {SU.Id}", "ErroresPorcentaje");
                        SU.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        SU.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        SU.Mensaje = ex.Message;
                        csub.Save(SU);
                        SaveLog(SU, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Error, "Deteniendo Solicitud", $"La solicitud de {SU.TipoComprobante} se ha detenido {sIsSATWScraping}", false);
                    }
                    // The one-second pause runs only for iterations that reach the end; every
                    // branch that uses continue skips it.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-request handling, such as in the initial query, end the
                // whole run.
                Funciones.Log("Error: " + ex.Message, "ExecuteProcentajeDescarga");
            }
        }
        private bool ListasVacias()
        {
            // True only when the pending requests, downloads, extractions and imports collections
            // are all empty.
            return !_SolicitudesPendientes.Any() &&
                   !_DescargasPendientes.Any() &&
                   !_ExtraccionesPendientes.Any() &&
                   !_ImportacionesPendientes.Any();
        }
        private void CheckingTask()
        {
            try
            {
                Thread.Sleep(100);
                ExecuteDefaultTasks();
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingTask: " + ex.Message, "VerifyTasks");
            }
            finally
            {
                // The flag is cleared only after the configured sleep, so _bCheckingTask stays
                // true during the wait, even when ExecuteDefaultTasks threw.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.AutomaticTasks));
                _bCheckingTask = false;
            }
        }
    }
}
