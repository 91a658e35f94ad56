/*
 * Decides whether a scheduled user request has been fully downloaded and reconciled against daily
 * squaring totals, and writes scheduled-document log entries. CompleteScheduledUserRequest has two
 * modes. With verifyComplete set, it checks that every SAT request of the user request is finished
 * and that the squarings agree with the stored invoice counts. Otherwise it works through the
 * stopped or failed CFDI requests, finishes each one whose own date range reconciles, and then
 * finishes the parent once all of its sibling requests are finished. SaveLog sends a message to
 * the log service of the project registered for the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Global;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region Private methods
        #region CompleteScheduledUserRequest()
        /// <summary>
        /// In repair mode the return value describes the whole CFDI set, not only the requests
        /// repaired on this call.
        /// </summary>
        private bool CompleteScheduledUserRequest(CLS_SolicitudUsuario_Info userRequest, ProjectSettings project, bool verifyComplete)
        {
            // Created once per call from the project's Ebook connection string; both branches use
            // it to read daily squarings.
            CLS_CuadresDiariosBAL cuDiarioBAL = new CLS_CuadresDiariosBAL(project.EbookConnectionString);

            if (verifyComplete)
            {
                var requests = project.Solicitud_BAL.GetAllSATRequestsByIDRequest(userRequest.IdInterno);
                // True only if there is at least one SAT request and all of them are Finalizado;
                // an empty list yields false.
                var requestsStatus = requests.Any() && requests.Count == requests.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);
                var cuadres = cuDiarioBAL.GetDailySquaringsByDates(userRequest.FechaInicial, userRequest.FechaFinal);
                // Any nonzero TipoComprobante maps to rank type 1, so only the value 0 selects
                // issued totals; the switch below uses the same mapping.
                var comprobantes = project.DailyBAL.GetEntityObjectByRankType(userRequest.FechaInicial, userRequest.FechaFinal, (int)userRequest.TipoComprobante == 0 ? 0 : 1);

                // Without squarings or invoice counts for the range there is nothing to compare,
                // so the request counts as not complete.
                if (!cuadres.Any() || !comprobantes.Any()) return false;

                // Inclusive day count: a range from the 1st to the 3rd gives (4th − 1st) = 3, the
                // number of daily rows expected in both lists.
                var days = (userRequest.FechaFinal.Date.AddDays(1) - userRequest.FechaInicial.Date).Days;
                var squaringsStatus = false;

                switch ((int)userRequest.TipoComprobante == 0 ? 0 : 1)
                {
                    case 0:
                        // Issued side: there must be one squaring and one invoice row per day, no
                        // squaring with missing type 0 and status 0, a zero total issued
                        // difference, and a metadata total equal to the invoice total. Only then
                        // is the result whether the CFDI total also equals the invoice total. With
                        // 3 days, metadata 10, CFDI 10 and invoice counts summing to 10, the
                        // status is true; CFDI 9 makes it false.
                        squaringsStatus = cuadres.Count == days && !cuadres.Any(x => x.TipoComprobantesFaltantes == 0 && x.Estatus == 0) && cuadres.Sum(x => x.DiferenciaEmitidasMetaVsCFDI) == 0 && comprobantes.Count == days && cuadres.Sum(x => x.EmitidasMeta) == comprobantes.Sum(x => x.Cantidad) ? cuadres.Sum(x => x.EmitidasCFDI) == comprobantes.Sum(x => x.Cantidad) : false;
                        break;
                    case 1:
                        // Received side: the same rules, using the received columns and the
                        // Recibidos missing type.
                        squaringsStatus = cuadres.Count == days && !cuadres.Any(x => x.TipoComprobantesFaltantes == eMissingInvoiceType.Recibidos && x.Estatus == 0) && cuadres.Sum(x => x.DiferenciaRecibidasMetaVsCFDI) == 0 && comprobantes.Count == days && cuadres.Sum(x => x.RecibidasMeta) == comprobantes.Sum(x => x.Cantidad) ? cuadres.Sum(x => x.RecibidasCFDI) == comprobantes.Sum(x => x.Cantidad) : false;
                        break;
                }

                return (requestsStatus) && (squaringsStatus);
            }
            else
            {
                // Only CFDI requests are considered, matched case-insensitively by upper-casing
                // the type.
                var requests = project.Solicitud_BAL.GetRequestsInfoByIDRequest(userRequest.IdInterno).FindAll(x => x.TipoSolicitud.ToUpper() == "CFDI");
                // Statuses for stopped, split, expired or failed (download, extraction, import,
                // internal) requests; only these are retried for reconciliation.
                var requestsUnCompleteRequests = requests.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido
                    || x.EstatusAuditaNET == SolicitudSAT.Status.Dividida
                    || x.EstatusAuditaNET == SolicitudSAT.Status.Expirada
                    || x.EstatusAuditaNET == SolicitudSAT.Status.DescargaFallida
                    || x.EstatusAuditaNET == SolicitudSAT.Status.ExtraccionFallida
                    || x.EstatusAuditaNET == SolicitudSAT.Status.ImportacionFallida
                    || x.EstatusAuditaNET == SolicitudSAT.Status.ErrorInterno);

                foreach (var request in requestsUnCompleteRequests)
                {
                        var cuadres = cuDiarioBAL.GetDailySquaringsByDates(request.FechaInicial, request.FechaFinal);
                        // Each request is reconciled against its own date range and InvoiceType,
                        // not against the user request's.
                        var comprobantes = project.DailyBAL.GetEntityObjectByRankType(request.FechaInicial, request.FechaFinal, (int)request.InvoiceType == 0 ? 0 : 1);

                        if (cuadres.Any() && comprobantes.Any())
                        {
                            var squaringsStatus = false;
                            var days = (request.FechaFinal.Date.AddDays(1) - request.FechaInicial.Date).Days;

                            switch ((int)request.InvoiceType == 0 ? 0 : 1)
                            {
                                case 0:
                                    squaringsStatus = cuadres.Count == days && !cuadres.Any(x => x.TipoComprobantesFaltantes == 0 && x.Estatus == 0) && cuadres.Sum(x => x.DiferenciaEmitidasMetaVsCFDI) == 0 && comprobantes.Count == days && cuadres.Sum(x => x.EmitidasMeta) == comprobantes.Sum(x => x.Cantidad) ? cuadres.Sum(x => x.EmitidasCFDI) == comprobantes.Sum(x => x.Cantidad) : false;
                                    break;
                                case 1:
                                    squaringsStatus = cuadres.Count == days && !cuadres.Any(x => x.TipoComprobantesFaltantes == eMissingInvoiceType.Recibidos && x.Estatus == 0) && cuadres.Sum(x => x.DiferenciaRecibidasMetaVsCFDI) == 0 && comprobantes.Count == days && cuadres.Sum(x => x.RecibidasMeta) == comprobantes.Sum(x => x.Cantidad) ? cuadres.Sum(x => x.RecibidasCFDI) == comprobantes.Sum(x => x.Cantidad) : false;
                                    break;
                            }

                            // A request whose range reconciles is marked finished even though its
                            // download had stopped or failed.
                            if (squaringsStatus)
                            {
                                request.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                                // The new status is stored before the siblings are read, so the
                                // sibling count below runs after this save.
                                project.Solicitud_BAL.Save(request);

                                if (!string.IsNullOrWhiteSpace(request.Padre))
                                {
                                    System.Collections.Generic.List<CLS_SolicitudInfo> parallelsRequest = project.Solicitud_BAL.GetSATRequestsByParentID(request);

                                    // An empty sibling list also passes this test, since 0 equals
                                    // 0.
                                    if (parallelsRequest.Count == parallelsRequest.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                                    {
                                        CLS_SolicitudInfo oRequest = project.Solicitud_BAL.GetByIdGenerico(request.Padre);

                                        // The message depends on the parent's prior status; a
                                        // parent in any other status keeps its message but is
                                        // still finished below.
                                        if (oRequest.EstatusAuditaNET == SolicitudSAT.Status.Expirada)
                                        {
                                            oRequest.Mensaje = "Solicitud dividida por vencimiento finalizada correctamente";
                                        }
                                        if(oRequest.EstatusAuditaNET == SolicitudSAT.Status.Dividida)
                                        {
                                            oRequest.Mensaje = "Solicitud dividida por error finalizada correctamente";
                                        }
                                        if(oRequest.EstatusAuditaNET == SolicitudSAT.Status.Descartada)
                                        {
                                            oRequest.Mensaje = "Solicitud descartada por error finalizada correctamente";
                                        }
                                        oRequest.CodEstatus = "5000";
                                        oRequest.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                                        project.Solicitud_BAL.Save(oRequest);
                                        // Runs after the parent has been saved as finished and
                                        // removes the control entry for the parent's IdSolicitud.
                                        project.ControlSolicitud_BAL.EliminarRegistro(oRequest.IdSolicitud);
                                    }
                                }
                            }
                        }                    
                }

                // If there are no CFDI requests, or none needed repair, control falls through to
                // false even when every request is already finished.
                if (requests.Any() && requestsUnCompleteRequests.Any())
                {
                    // Counts every finished CFDI request, including those finished earlier and
                    // those reconciled on this pass, against all CFDI requests.
                    return requests.Count == requests.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);
                }
            }

            return false;
        }
        #endregion

        #region SaveLog
        /// <summary>
        /// Looks up the project by userRequest.IdProject among the monitored projects and always
        /// logs at UserAndSupport level; saveDb passes through unchanged and defaults to true.
        /// </summary>
        private CLS_ScheduledDocumentLog_Info SaveLog(CLS_SolicitudUsuario_Info userRequest, eLogType logType, string step, string message, bool saveDb = true)
        {
            return CLS_ServiceSettings.ProjectsMonitored[userRequest.IdProject].ScheduledDocumentLogBAL.SaveLog(userRequest, logType, step, message, saveDb, eLogLevel.UserAndSupport);
        }
        #endregion
        #endregion
    }
}
