/*
 * Decides whether a failed SAT download request should cause its scheduled document to run again,
 * and handles the follow-up document that such a rescheduling creates. RescheduleSatRequest
 * filters a failing SAT request by project, error code and user request. It then calls
 * RescheduleUserRequest, which marks the user request Reagendada and asks the scheduling layer for
 * a new run at the document's execution time on the next day. When that document runs, the three
 * Process methods read the stopped or rescheduled user requests of the parent document
 * (RescheduledDocumentId) for each unfinished company, then clone them or build new ones tied to
 * the new document; the CFDI variant also tries to close requests through daily squarings and
 * marks companies and documents finished. Public methods log exceptions through Funciones.Log
 * without rethrowing, while the private clone and check helpers wrap and rethrow to their callers.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using SATProcessCore.Global;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.DataLayer.Permissions;
using System;
using System.Collections.Generic;
using System.Linq;
using EntityRescheduleSATRequests = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo;
using EntityRescheduleUserRequest = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;
using Enans = SATProcessCore.EntityObjects.Enums.DownloadCenter;
using EnumsSAT = SATProcessCore.EntityObjects.Enums.SolicitudSAT;
using SchedulingDoc = SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info;
using CuadresDocument = SATProcessCore.EntityObjects.SATProcess.CLS_CuadresDiariosInfo;
using SchedulCompany = SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info;

namespace SATProcessCore.BusinessLayer.DownloadCenter

{
    /// <summary>
    /// Business layer for document rescheduling.
    /// </summary>
    public class CLS_Reschedule_BAL
    {
        /// <summary>
        /// Reads and saves scheduling documents; RescheduleUserRequest uses it to set the new run,
        /// and the CFDI processing uses it to save and close documents.
        /// </summary>
        private readonly CLS_StandardSchedulingDocument StandardSchedulingDocumentBAL;
        /// <summary>
        /// Central store of user requests, shared by every method for loading by guid, listing by
        /// scheduled document and saving.
        /// </summary>
        private readonly CLS_SolicitudUsuario_BAL CentralUserRequestBAL;
        /// <summary>
        /// Writes the log entries tied to a user request of a scheduled document.
        /// </summary>
        private readonly CLS_ScheduledDocumentLog_BAL ScheduledDocumentLogBAL;
        /// <summary>
        /// Resolves project or company ids to projects; a null result is treated as an unknown
        /// project throughout, and a found project's EbookConnectionString selects the store for
        /// its SAT requests.
        /// </summary>
        private readonly IPermissions Permissions;

        /// <summary>
        /// Status codes that RescheduleSatRequest accepts as grounds for rescheduling; a request
        /// whose CodEstatus is not in this list, null included, is never rescheduled.
        /// ProcessRescheduledMetadataUserRequest handles the 300 to 305 subset separately, and
        /// ProcessRescheduledCFDIUserRequest uses its own list, which adds 1007 and 1019 and leaves
        /// out 1015.
        /// </summary>
        readonly string[] ErrorCodesToReschedule = { "1002", "1009", "1010", "1011", "1015", "1016", "300", "302", "303", "304", "305" };

        public CLS_Reschedule_BAL()
        {
            // Every collaborator is built with an empty string argument and Permissions comes from
            // the project permission factory; per-project SAT request access is not created here
            // but inside each method.
            StandardSchedulingDocumentBAL = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(""), new CLS_SchedulingCompanies_BAL(""), "");
            CentralUserRequestBAL = new CLS_SolicitudUsuario_BAL("");
            ScheduledDocumentLogBAL = new CLS_ScheduledDocumentLog_BAL("");
            Permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
        }

        /// <summary>
        /// Checks, if a <see cref="EntityRescheduleSATRequests"/> satisfies the criteria for rescheduling.
        /// </summary>
        /// <param name="satRequest">The request to check.</param>
        /// <returns><see cref="true"/> if the request satisfies the criteria for rescheduling, <see cref="false"/> otherwise.</returns>
        public bool RescheduleSatRequest(EntityRescheduleSATRequests satRequest)
        {
            // Every failure below, including the thrown null-request exception and any exception
            // rethrown by ReadyToReschedule, ends in the catch block, which logs and returns
            // false, so callers only ever see true or false.
            try
            {
                // If the project can't be found in permissions.
                if (Permissions.GetProjectById(satRequest.ProjectId, "") == null)
                {
                    return false;
                }

                // If error code isn't a rescheduleable code.
                if (!ErrorCodesToReschedule.Contains(satRequest.CodEstatus))
                {
                    return false;
                }

                // The user request is loaded through the SAT request's IdSolicitudUsuario, so the
                // SAT request must carry the internal guid of its user request.
                var userRequest = CentralUserRequestBAL.GetEntityObjectByIdInterno(satRequest.IdSolicitudUsuario);

                // If user request's object is invalid.
                if (userRequest == null)
                {
                    throw new Exception("El objeto de la solicitud no puede ser nulo");
                }

                // If user request doesn't belong to a rescheduleable document.
                if (!userRequest.IsScheduled || userRequest.ScheduledDocumentID <= 0)
                {
                    // Only user requests created for a scheduled document with a positive id go
                    // on, because RescheduleUserRequest loads that document by
                    // ScheduledDocumentID.
                    return false;
                }

                // If user request is already rescheduled.
                if (userRequest.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada)
                {
                    // An already rescheduled user request counts as success without a second
                    // reschedule, so a later failing SAT request of the same user request does not
                    // trigger another run through this path.
                    return true;
                }

                // Stays None when a CFDI request is not yet ready, which the final comparison
                // turns into false.
                var rescheduledUserRequest = Enans.eReschedulingStatus.None;

                // Meta is discarded or expired.
                if (satRequest.CodEstatus == "1015" || satRequest.EstatusAuditaNET == EnumsSAT.Status.Descartada)
                {
                    // If request type isn't CFDI
                    if (satRequest.TipoSolicitud != "CFDI")
                    {
                        // Non-CFDI requests with code 1015 or status Descartada reschedule at
                        // once; the true argument makes RescheduleUserRequest mark and save the
                        // user request as Reagendada first.
                        rescheduledUserRequest = RescheduleUserRequest(userRequest, true);
                    }
                    // If request type is CFDI
                    else
                    {
                        // If all request in rescheduleable code and colud resume a rescheduled download.
                        if (ReadyToReschedule(satRequest))
                        {
                            // A discarded CFDI request reschedules only once every sibling SAT
                            // request of the same user request has reached a final state, as
                            // counted by ReadyToReschedule; otherwise false is returned and a
                            // later call can try again.
                            rescheduledUserRequest = RescheduleUserRequest(userRequest, true);
                        }
                    }
                }
                // Every other error
                else
                {
                    // Any other listed code, such as 1002 or 300, reschedules regardless of
                    // request type.
                    rescheduledUserRequest = RescheduleUserRequest(userRequest, true);
                }

                // Only Done counts as success; InvalidInformation, ImpossibleToReschedule, Error
                // and the untouched None all give false.
                return rescheduledUserRequest == Enans.eReschedulingStatus.Done;
            }
            catch (Exception ex)
            {
                // The log key joins the SAT request id and its user request guid, so entries for
                // one request can be grouped.
                Funciones.Log($"RescheduleSatRequest: {ex.Message}", $"RescheduleSatRequest-{satRequest.IdSolicitud}-{satRequest.IdSolicitudUsuario}");
                return false;
            }
        }

        /// <summary>
        /// Process the rescheduled <see cref="EntityRescheduleUserRequest"/> generated by a metadata user request.
        /// </summary>
        /// <param name="document">The <see cref="SchedulingDoc"/> object to process.</param>
        public void ProcessRescheduledMetadataUserRequest(SchedulingDoc document)
        {
            // One try covers the whole loop, so an exception for one company or request stops
            // every later one in this call and is only logged.
            try
            {
                // Each company of the rescheduleable document.
                foreach (SchedulCompany company in document.Companies)
                {
                    // If the company is not complete.
                    if (company.Status != Enans.eStatus.FINISHED)
                    {
                        // Company ids are looked up as project ids; a company with no project in
                        // permissions is skipped and keeps its status.
                        var project = Permissions.GetProjectById(company.CompanyId, "");

                        // If the project can't be found in permissions.
                        if (project != null)
                        {
                            // SAT requests are kept per project, so this BAL is built for each
                            // company from the project's EbookConnectionString.
                            var satRequestBAL = new CLS_Solicitud_BAL(project.EbookConnectionString);
                            // The user requests come from the parent document
                            // (RescheduledDocumentId), not from this document, and only those in
                            // Detenido or Reagendada are kept; Reagendada is the state
                            // RescheduleUserRequest sets.
                            var discardedUserRequests = CentralUserRequestBAL.GetUserRequestsBySheduledDocument(document.RescheduledDocumentId, project.Id).FindAll(x => x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Detenido || x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada);
                            
                            // If user request explicitly discarded are found.
                            if (discardedUserRequests.Any())
                            {
                                foreach (var user_request in discardedUserRequests)
                                {
                                    // Label appended to the log text to show whether the original
                                    // request used web scraping or the web service.
                                    var methodUsed = user_request.ByWebScraping ? "[Web Scraping]" : "[Web Service]";
                                    var satRequests = satRequestBAL.GetAllSATRequestsByIDRequest(user_request.IdInterno, user_request.TipoSolicitud);
                                    string cloneGuid = string.Empty;
                                    // Only SAT requests in Detenido state are carried over to the
                                    // new user request.
                                    var discardedSatRequests = satRequests.FindAll(x => x.EstatusAuditaNET == EnumsSAT.Status.Detenido);

                                    // When nothing is Detenido and the user request has exactly
                                    // one SAT request, a Rechazada one is taken instead; with two
                                    // or more SAT requests, rejected ones are not carried over.
                                    if (!discardedSatRequests.Any() && satRequests.Count == 1)
                                    {
                                        discardedSatRequests = satRequests.FindAll(x => x.EstatusAuditaNET == EnumsSAT.Status.Rechazada);
                                    }

                                    // If SAT requests explicitly discarded are found.
                                    if (discardedSatRequests.Any())
                                    {
                                        // The clone is saved before any SAT request so its
                                        // IdInterno exists for them to point to; when no SAT
                                        // request qualifies, no clone is made, cloneGuid stays
                                        // empty and the block below is skipped.
                                        var clonedUserRequest = CloneMetadataUserRequest(user_request, document.Id);
                                        CentralUserRequestBAL.Save(clonedUserRequest);
                                        cloneGuid = clonedUserRequest.IdInterno;
                                    }

                                    // If cloned request guid isn't empty.
                                    if (!string.IsNullOrWhiteSpace(cloneGuid))
                                    {
                                        foreach (EntityRescheduleSATRequests satRequest in discardedSatRequests)
                                        {
                                            // For codes 300 to 305 the existing SAT request record
                                            // itself is reset to Nueva and moved under the clone
                                            // instead of being copied, so it no longer belongs to
                                            // the original user request.
                                            if (satRequest.CodEstatus == "300" ||
                                                satRequest.CodEstatus == "302" ||
                                                satRequest.CodEstatus == "303" ||
                                                satRequest.CodEstatus == "304" ||
                                                satRequest.CodEstatus == "305")
                                                {
                                                    satRequest.EstatusAuditaNET = EnumsSAT.Status.Nueva;
                                                    // Clearing IdSolicitud, CodEstatus and Mensaje lets
                                                    // the record be sent again as a new request;
                                                    // NumVerificaciones restarts at 0 and the method is
                                                    // forced to web service by date range.
                                                    satRequest.IdSolicitud = string.Empty;
                                                    satRequest.CodEstatus = string.Empty;
                                                    satRequest.Mensaje = string.Empty;
                                                    satRequest.NumVerificaciones = 0;
                                                    satRequest.IdSolicitudUsuario = cloneGuid;
                                                    satRequest.ByWebScraping = false;
                                                    satRequest.DownloadMethod = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod.WebService;
                                                    satRequest.DownloadType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.DateRange;

                                                    // The id returned by Save is stored back on the
                                                    // object, and continue skips the copy path for this
                                                    // request.
                                                    satRequest.Id = satRequestBAL.Save(satRequest);
                                                    continue;
                                                }

                                            // Every other code gets a fresh copy whose Padre is
                                            // the original IdSolicitud, so the original SAT
                                            // request stays with the original user request.
                                            var cloneSatRequest = CloneMetadataSATRequest(satRequest, cloneGuid);
                                            cloneSatRequest.Id = satRequestBAL.Save(cloneSatRequest);
                                        }

                                        // The clone is read back by its guid and saved again in
                                        // EnEspera, the state CloneMetadataUserRequest already
                                        // gave it, once all its SAT requests are stored.
                                        var clonedUserRequestUpdated = CentralUserRequestBAL.GetEntityObjectByIdInterno(cloneGuid);
                                        clonedUserRequestUpdated.EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.EnEspera;
                                        CentralUserRequestBAL.Save(clonedUserRequestUpdated);

                                        // The entry is logged against the original user request
                                        // but names the comprobante type of the clone.
                                        ScheduledDocumentLogBAL.SaveLog(user_request, Enans.eLogType.Information, "Ejecutando documento programado reagendado", $"Se ha generado una solicitud de {clonedUserRequestUpdated.TipoComprobante} para completar el periodo faltante {methodUsed}", false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The key uses the document id and SchedulingKey, since no single request
                // identifies the failure at this level.
                Funciones.Log($"ProcessRescheduledMetadataUserRequest: {ex.Message}", $"RescheduledDocument-{document.Id}-{document.SchedulingKey}");
            }
        }

        /// <summary>
        /// Process the rescheduled <see cref="EntityRescheduleUserRequest"/> generated by a cfdi user request.
        /// </summary>
        /// <param name="document">The <see cref="SchedulingDoc"/> object to process.</param>
        public void ProcessRescheduledCFDIUserRequest(SchedulingDoc document)
        {
            // A single try covers every company, so an exception in one stops the rest of this
            // call; it is logged and not rethrown.
            try
            {
                // Control entries of finished SAT requests are passed to this BAL, built with an
                // empty string like the shared fields.
                var controlRequestBAL = new CLS_controlsolicitudBAL("");
                // Codes that mark a CFDI SAT request for follow-up here; unlike
                // ErrorCodesToReschedule this list contains 1007 and 1019 and not 1015.
                string[] errorCodesToReschedule =

                {
                    "1002",
                    "1007",
                    "1009",
                    "1010",
                    "1011",
                    "1016",
                    "1019",
                    "300",
                    "302",
                    "303",
                    "304",
                    "305"
                };

                // Each company of the rescheduleable document.
                foreach (SchedulCompany company in document.Companies)
                {
                    // If the company is not complete.
                    if (company.Status != Enans.eStatus.FINISHED)
                    {
                        // A company whose id has no project in permissions is skipped and its
                        // status stays as it is.
                        var project = Permissions.GetProjectById(company.CompanyId, "");

                        // If the project can't be found in permissions.
                        if (project != null)
                        {
                            // All user requests of the rescheduled document.
                            var rescheduledUserRequests = CentralUserRequestBAL.GetUserRequestsBySheduledDocument(document.RescheduledDocumentId, project.Id).FindAll(x => x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada || x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Detenido);

                            // If user requests are found.
                            if (rescheduledUserRequests.Any())
                            {
                                // Both BALs are created once per company, only after user requests
                                // were found for it.
                                var cuadresDiariosBAL = new CLS_CuadresDiariosBAL(project.EbookConnectionString);
                                var satRequestBAL = new CLS_Solicitud_BAL(project.EbookConnectionString);

                                // Each user request of the rescheduled document.
                                foreach (var user_request in rescheduledUserRequests)
                                {
                                    var methodUsed = user_request.ByWebScraping ? "[Web Scraping]" : "[Web Service]";
                                    List<EntityRescheduleSATRequests> discardedRequests;
                                    // All SAT requests of the user request with its TipoSolicitud;
                                    // when none exist, the user request is left untouched.
                                    var satRequests = satRequestBAL.GetAllSATRequestsByIDRequest(user_request.IdInterno, user_request.TipoSolicitud);

                                    // If SAT requests are found.
                                    if (satRequests.Any())
                                    {
                                        // The candidate list starts with every Descartada request
                                        // and adds any other whose CodEstatus is in the local
                                        // list; the Contains check keeps an object already taken
                                        // as Descartada from being added again in this step.
                                        discardedRequests = satRequests.FindAll(x => x.EstatusAuditaNET == EnumsSAT.Status.Descartada);
                                        satRequests.ForEach(x =>
                                        {
                                            if (!discardedRequests.Contains(x) && errorCodesToReschedule.Contains(x.CodEstatus))
                                            {
                                                discardedRequests.Add(x);
                                            }
                                        });

                                        // When every SAT request is Finalizado, all of them are
                                        // added so the squaring loop runs over them; the status
                                        // check before saving keeps finished ones from being saved
                                        // again.
                                        if (satRequests.Count == satRequests.Count(x => x.EstatusAuditaNET == EnumsSAT.Status.Finalizado))
                                        {
                                            satRequests.ForEach(x => discardedRequests.Add(x));
                                        }

                                        // Each discarded SAT request.
                                        foreach (var discSatReq in discardedRequests)
                                        {
                                            bool isComplete = false;
                                            // Daily squarings are fetched for the request's date
                                            // range; a null or empty result leaves isComplete
                                            // false and the request unchanged.
                                            List<CuadresDocument> dailySquarings = cuadresDiariosBAL.GetDailySquaringsByDates(discSatReq.FechaInicial, discSatReq.FechaFinal);

                                            // If squarings are found.
                                            if (dailySquarings != null && dailySquarings.Any())
                                            {
                                                // Received requests compare the received-side
                                                // difference, issued ones the issued-side
                                                // difference. A request is complete when every day
                                                // has Estatus 1 or -3 and the differences sum to 0:
                                                // three days with statuses 1, -3, 1 and differences
                                                // 2, -2, 0 sum to 0 and count as complete, while one
                                                // day with Estatus 0 makes it incomplete.
                                                if (discSatReq.InvoiceType == EnumsSAT.InvoiceType.Received)
                                                {
                                                    isComplete = dailySquarings.Count == dailySquarings.Count(x => x.Estatus == 1 || x.Estatus == -3)
                                                            && dailySquarings.Sum(x => x.DiferenciaRecibidasMetaVsCFDI) == 0;
                                                }
                                                else
                                                {
                                                    isComplete = dailySquarings.Count == dailySquarings.Count(x => x.Estatus == 1 || x.Estatus == -3)
                                                            && dailySquarings.Sum(x => x.DiferenciaEmitidasMetaVsCFDI) == 0;
                                                }

                                                // If squarings complete SAT request.
                                                if (isComplete && discSatReq.EstatusAuditaNET != EnumsSAT.Status.Finalizado)
                                                {
                                                    // Code 5000 with Finalizado marks the request done
                                                    // by squaring; it is saved and then EliminarRegistro
                                                    // is called with its IdSolicitud.
                                                    discSatReq.CodEstatus = "5000";
                                                    discSatReq.EstatusAuditaNET = EnumsSAT.Status.Finalizado;
                                                    discSatReq.Mensaje = "Solicitud finalizada";
                                                    satRequestBAL.Save(discSatReq);
                                                    controlRequestBAL.EliminarRegistro(discSatReq.IdSolicitud);

                                                    // If has parent request.
                                                    if (!string.IsNullOrWhiteSpace(discSatReq.Padre))
                                                    {
                                                        // For a request split from a parent, the parent is
                                                        // finished only when every request returned for that
                                                        // parent is Finalizado; the check runs after the
                                                        // save above.
                                                        var parentSatRequests = satRequestBAL.GetSATRequestsByParentID(discSatReq);

                                                        if (parentSatRequests.Count == parentSatRequests.Count(x => x.EstatusAuditaNET == EnumsSAT.Status.Finalizado))
                                                        {
                                                            var parentSatRequest = satRequestBAL.GetByIdGenerico(discSatReq.Padre);

                                                            // A parent already Finalizado is not touched;
                                                            // otherwise its message depends on its prior status
                                                            // Expirada, Dividida or Descartada, and any other
                                                            // status keeps its old message.
                                                            if (parentSatRequest.EstatusAuditaNET != EnumsSAT.Status.Finalizado)
                                                            {
                                                                if (parentSatRequest.EstatusAuditaNET == EnumsSAT.Status.Expirada)
                                                                {
                                                                    parentSatRequest.Mensaje = $"Solicitud dividida por vencimiento finalizada correctamente";
                                                                }

                                                                if (parentSatRequest.EstatusAuditaNET == EnumsSAT.Status.Dividida)
                                                                {
                                                                    parentSatRequest.Mensaje = $"Solicitud dividida por error finalizada correctamente";
                                                                }

                                                                if (parentSatRequest.EstatusAuditaNET == EnumsSAT.Status.Descartada)
                                                                {
                                                                    parentSatRequest.Mensaje = $"Solicitud descartada por error finalizada correctamente";
                                                                }

                                                                // The parent gets the same 5000 code and Finalizado
                                                                // status as its children, and EliminarRegistro is
                                                                // called with its IdSolicitud as well.
                                                                parentSatRequest.CodEstatus = "5000";
                                                                parentSatRequest.EstatusAuditaNET = EnumsSAT.Status.Finalizado;
                                                                satRequestBAL.Save(parentSatRequest);
                                                                controlRequestBAL.EliminarRegistro(parentSatRequest.IdSolicitud);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // SAT requests are read again after the updates above,
                                        // here by IdInterno alone, so the decisions below rest on
                                        // the stored statuses.
                                        satRequests = satRequestBAL.GetAllSATRequestsByIDRequest(user_request.IdInterno);

                                        // If sat request are found.
                                        if (satRequests.Any())
                                        {
                                            // If all sat request are finished.
                                            if (satRequests.Count == satRequests.Count(x => x.EstatusAuditaNET == EnumsSAT.Status.Finalizado))
                                            {
                                                // When all are Finalizado the user request is
                                                // reloaded, set Completado with internal status Done
                                                // and saved, and no follow-up request is created for
                                                // it.
                                                var rescheduledUserRequest = CentralUserRequestBAL.GetEntityObjectByIdInterno(user_request.IdInterno);
                                                rescheduledUserRequest.EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.Completado;
                                                rescheduledUserRequest.Status = EntityRescheduleUserRequest.InternalStatus.Done;
                                                CentralUserRequestBAL.Save(rescheduledUserRequest);

                                                ScheduledDocumentLogBAL.SaveLog(user_request, Enans.eLogType.Information, "Ejecutando documento programado reagendado", $"La solicitud de {rescheduledUserRequest.TipoComprobante} se ha completado mediante cuadres diarios {methodUsed}", false);
                                            }
                                            // If there are sat request left.
                                            else
                                            {
                                                // The SAT requests left.
                                                List<EntityRescheduleSATRequests> leftSatRequests = satRequests.FindAll(x => x.EstatusAuditaNET == EnumsSAT.Status.Descartada);
                                                // Same selection as for the squaring loop:
                                                // Descartada requests plus any with a listed code.
                                                satRequests.ForEach(x =>
                                                {
                                                    if (!leftSatRequests.Contains(x) && errorCodesToReschedule.Contains(x.CodEstatus))
                                                    {
                                                        leftSatRequests.Add(x);
                                                    }
                                                });
                                                
                                                // When nothing is left to retry, the user request
                                                // keeps its current state and is not completed here.
                                                if (leftSatRequests.Any())
                                                {
                                                    // Sets the starting internal status of the new
                                                    // request: RequestDownloaded only when the original
                                                    // both checked and downloaded metadata, otherwise
                                                    // ReadyForDownloadMetadata.
                                                    bool isMetadataDownloaded = user_request.CheckMetadatos && user_request.DownloadedMetadata;
                                                    // A new CFDI user request is built rather than
                                                    // cloned; it points to the original through
                                                    // ParentUserRequest, belongs to the current document
                                                    // and keeps the original's date range, project and
                                                    // totals.
                                                    var finalUserRequest = new EntityRescheduleUserRequest()
                                                    {
                                                        IdInterno = Guid.NewGuid().ToString(),
                                                        ParentUserRequest = user_request.IdInterno,
                                                        Fecha = Funciones.GetDateTimeNow(),
                                                        FechaInicial = user_request.FechaInicial,
                                                        FechaFinal = user_request.FechaFinal,
                                                        TipoComprobante = user_request.TipoComprobante,
                                                        IdProject = user_request.IdProject,
                                                        NombreProyecto = user_request.NombreProyecto,
                                                        EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.Procesando,
                                                        ModoEnvio = EntityRescheduleUserRequest.Modo_Envio.AuditaNetService,
                                                        TipoSolicitud = "CFDI",
                                                        Metadatos = true,
                                                        CFDI = true,
                                                        CheckMetadatos = true,
                                                        CheckCFDI = true,
                                                        CheckSolicitudesSAT = true,
                                                        DownloadedMetadata = true,
                                                        IsScheduled = true,
                                                        IsRescheduled = true,
                                                        ScheduledDocumentID = document.Id,
                                                        TotalComprobantes = user_request.TotalComprobantes,
                                                        Status = isMetadataDownloaded ? EntityRescheduleUserRequest.InternalStatus.RequestDownloaded : EntityRescheduleUserRequest.InternalStatus.ReadyForDownloadMetadata
                                                    };

                                                    // Save the final user request.
                                                    CentralUserRequestBAL.Save(finalUserRequest);

                                                    // Foreach SAT the discart and left.
                                                    foreach (EntityRescheduleSATRequests satRequest in leftSatRequests)
                                                    {
                                                        // Each remaining SAT request gets a new Nueva CFDI
                                                        // SAT request under the new user request, copying
                                                        // its range, RFCs and import flags; Padre keeps the
                                                        // original IdSolicitud.
                                                        EntityRescheduleSATRequests finalSatRequest = new EntityRescheduleSATRequests()
                                                        {
                                                            IdSolicitudUsuario = finalUserRequest.IdInterno,
                                                            Padre = satRequest.IdSolicitud,
                                                            FechaSolicitud = Funciones.GetDateTimeNow(),
                                                            FechaInicial = satRequest.FechaInicial,
                                                            FechaFinal = satRequest.FechaFinal,
                                                            RFCSolicitante = satRequest.RFCSolicitante,
                                                            RFCEmisor = satRequest.RFCEmisor,
                                                            RFCReceptor = satRequest.RFCReceptor,
                                                            EstatusAuditaNET = EnumsSAT.Status.Nueva,
                                                            TipoSolicitud = "CFDI",
                                                            ImportClients = satRequest.ImportClients,
                                                            ImportEmployes = satRequest.ImportEmployes,
                                                            ImportProducts = satRequest.ImportProducts,
                                                            ImportSuppliers = satRequest.ImportSuppliers,
                                                            ImportEmployesProduct = satRequest.ImportEmployesProduct,
                                                            ImportSuplierProduct = satRequest.ImportSuplierProduct
                                                        };

                                                        // Save the final sat request.
                                                        finalSatRequest.Id = satRequestBAL.Save(finalSatRequest);
                                                    }

                                                    // Logged against the original user request, once for
                                                    // each follow-up request created.
                                                    ScheduledDocumentLogBAL.SaveLog(user_request, Enans.eLogType.Information, "Ejecutando documento programado reagendado", $"Se ha generado una solicitud de {finalUserRequest.TipoComprobante} para completar el periodo faltante {methodUsed}", false);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Complete parent request if all rescheduled user requests are complete.
                                var completedUserRequests = CentralUserRequestBAL.GetUserRequestsBySheduledDocument(document.RescheduledDocumentId, 0);
                                
                                // The closing check reads the parent document's user requests with
                                // 0 as the project id, not project.Id; while any of them is still
                                // Reagendada, nothing is closed.
                                if (!completedUserRequests.Any(x => x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada))
                                {
                                    // The company is finished only when every listed request is
                                    // Completado; an empty list passes both checks, since 0 equals
                                    // 0.
                                    if (completedUserRequests.Count == completedUserRequests.Count(x => x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Completado))
                                    {
                                        DateTime actualDate = Funciones.GetDateTimeNow();
                                        // The company object is changed in place, so the
                                        // document-level count below already sees it as finished.
                                        company.Status = Enans.eStatus.FINISHED;
                                        company.DownloadStatus = Enans.eStatus.FINISHED;
                                        company.VerificationStatus = Enans.eStatus.FINISHED;

                                        // Start and end dates are filled with the current time
                                        // only when still DateTime.MinValue, keeping any earlier
                                        // values.
                                        if (company.StartDate == DateTime.MinValue)
                                        {
                                            company.StartDate = actualDate;
                                        }

                                        if (company.EndDate == DateTime.MinValue)
                                        {
                                            company.EndDate = actualDate;
                                        }

                                        // The document closes only when all its companies are
                                        // FINISHED; with one of three still open, only the company
                                        // changes are saved.
                                        if (document.Companies.Count == document.Companies.Count(x => x.Status == Enans.eStatus.FINISHED))
                                        {
                                            document.Information = "Documento completado correctamente.";
                                            document.Status = Enans.eStatus.FINISHED;
                                            document.DownloadStatus = Enans.eStatus.FINISHED;
                                            document.VerificationStatus = Enans.eStatus.FINISHED;
                                        }

                                        // The document is saved whether or not it was closed, so
                                        // the company's new status is stored either way.
                                        StandardSchedulingDocumentBAL.SaveSchedulingDocument(document);

                                        // When this document is itself a reschedule, the matching
                                        // company of the parent document is marked finished too.
                                        if (document.RescheduledDocumentId > 0)
                                        {
                                            var parentScheduledDocument = StandardSchedulingDocumentBAL.GetScheduledDocument(document.RescheduledDocumentId);

                                            // The parent's company is matched by project id; if
                                            // none matches, only the parent's overall status is
                                            // reevaluated.
                                            SchedulCompany aux = parentScheduledDocument.Companies.Find(x => x.CompanyId == project.Id);
                                            if (aux != null)
                                            {
                                                if (aux.Status != Enans.eStatus.FINISHED)
                                                {
                                                    aux.Status = Enans.eStatus.FINISHED;
                                                    aux.DownloadStatus = Enans.eStatus.FINISHED;
                                                    aux.VerificationStatus = Enans.eStatus.FINISHED;

                                                    // Only EndDate is filled here; the parent company's
                                                    // StartDate is left as it was.
                                                    if (aux.EndDate == DateTime.MinValue)
                                                    {
                                                        aux.EndDate = actualDate;
                                                    }
                                                }
                                            }

                                            if (parentScheduledDocument.Companies.Count == parentScheduledDocument.Companies.Count(x => x.Status == Enans.eStatus.FINISHED))
                                            {
                                                parentScheduledDocument.Information = "Documento reagendado completado correctamente.";
                                                parentScheduledDocument.Status = Enans.eStatus.FINISHED;
                                                parentScheduledDocument.DownloadStatus = Enans.eStatus.FINISHED;
                                                parentScheduledDocument.VerificationStatus = Enans.eStatus.FINISHED;
                                            }

                                            // Notifications run whenever the parent is FINISHED,
                                            // whether it was closed just now or earlier, and
                                            // before the parent is saved.
                                            if (parentScheduledDocument.Status == Enans.eStatus.FINISHED)
                                            {
                                                StandardSchedulingDocumentBAL.NotificationsRescheduleNotExecuted(parentScheduledDocument.Id);
                                            }

                                            // The parent is saved even when nothing in it changed.
                                            StandardSchedulingDocumentBAL.SaveSchedulingDocument(parentScheduledDocument);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log($"ProcessRescheduledCFDIUserRequest: {ex.Message}", $"RescheduledDocument-{document.Id}-{document.SchedulingKey}");
            }
        }

        /// <summary>
        /// Process the rescheduled <see cref="EntityRescheduleUserRequest"/> generated by a check user request.
        /// </summary>
        /// <param name="document">The <see cref="SchedulingDoc"/> object to process.</param>
        public void ProcessRescheduledCheckUserRequest(SchedulingDoc document)
        {
            // Unlike the other two processors, this one creates new user requests without looking
            // at any SAT request.
            try
            {
                // Each company of the rescheduleable document.
                foreach (SchedulCompany company in document.Companies)
                {
                    // If the company is not complete.
                    if (company.Status != Enans.eStatus.FINISHED)
                    {
                        var project = Permissions.GetProjectById(company.CompanyId, "");

                        // If the project can't be found in permissions.
                        if (project != null)
                        {
                            var satRequestBAL = new CLS_Solicitud_BAL(project.EbookConnectionString);
                            // Only Detenido or Reagendada user requests of the parent document
                            // that are flagged IsACheck are taken.
                            var discardedUserRequests = CentralUserRequestBAL.GetUserRequestsBySheduledDocument(document.RescheduledDocumentId, project.Id).FindAll(x => (x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Detenido || x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada) && x.IsACheck);

                            // If user request explicitly discarded are found.
                            if (discardedUserRequests.Any())
                            {
                                foreach (var user_request in discardedUserRequests)
                                {
                                    var methodUsed = user_request.ByWebScraping ? "[Web Scraping]" : "[Web Service]";

                                        // Each one is cloned with its progress reset and saved;
                                        // the original's status is not changed by this method.
                                        var clonedCheckUserRequest = CloneCheckUserRequest(user_request, document.Id);
                                        CentralUserRequestBAL.Save(clonedCheckUserRequest);

                                        // The entry is logged against the original request and
                                        // names its TipoComprobante.
                                        ScheduledDocumentLogBAL.SaveLog(user_request, Enans.eLogType.Information, "Ejecutando documento programado reagendado", $"Se ha generado una solicitud de {user_request.TipoComprobante} para completar el periodo faltante {methodUsed}", false);
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log($"ProcessRescheduledCheckUserRequest: {ex.Message}", $"RescheduledDocument-{document.Id}-{document.SchedulingKey}");
            }
        }

        /// <summary>
        /// Reschedule a <see cref="EntityRescheduleUserRequest"/>.
        /// </summary>
        /// <param name="userRequest">The request to reschedule.</param>
        /// <param name="changeUserRequestStatus">If set to <see cref="true"/>, the <see cref="userRequest"/> status is changed to Reagendada.</param>
        /// <returns>The result of the rescheduling.</returns>
        public Enans.eReschedulingStatus RescheduleUserRequest(EntityRescheduleUserRequest userRequest, bool changeUserRequestStatus, string message = "")
        {
            // Starts as Error, so a path that neither returns early nor completes reports failure.
            var rescheduleResult = Enans.eReschedulingStatus.Error;

            try
            {
                // If user request need to be checked.
                if (changeUserRequestStatus)
                {
                    // If cannot find the user request's project in permissions.
                    if (Permissions.GetProjectById(userRequest.IdProject, "") == null)
                    {
                        // Nothing is saved when the project is unknown.
                        rescheduleResult = SATProcessCore.EntityObjects.Enums.DownloadCenter.eReschedulingStatus.InvalidInformation;
                        return rescheduleResult;
                    }

                    // The stored user request is loaded and set to Reagendada with internal status
                    // Unknown, and the passed object gets the same two values so the caller's copy
                    // matches what is saved.
                    var satRequestToUpdate = CentralUserRequestBAL.GetEntityObjectByIdInterno(userRequest.IdInterno);
                    satRequestToUpdate.EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada;
                    satRequestToUpdate.Status = EntityRescheduleUserRequest.InternalStatus.Unknown;

                    userRequest.EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada;
                    userRequest.Status = EntityRescheduleUserRequest.InternalStatus.Unknown;

                    // The optional message replaces the stored Mensaje only when it has text.
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        satRequestToUpdate.Mensaje = message;
                    }

                    // This save happens before the document checks below, so the user request
                    // stays Reagendada even when the result turns out to be ImpossibleToReschedule
                    // or Error.
                    CentralUserRequestBAL.Save(satRequestToUpdate);
                }

                var methodUsed = userRequest.ByWebScraping ? "[Web Scraping]" : "[Web Service]";
                // Ends true only if at least one company has a project and every such company
                // visited has all its user requests Completado or Reagendada; a company with no
                // user requests passes, since 0 equals 0 plus 0.
                bool allRequestDone = false;
                // The document is loaded through the user request's ScheduledDocumentID, which
                // RescheduleSatRequest requires to be positive.
                var scheduledDocument = StandardSchedulingDocumentBAL.GetScheduledDocument(userRequest.ScheduledDocumentID);

                // If document is already rescheduled or is an HISTORICO process.
                if (scheduledDocument.RescheduledDocumentId > 0 || scheduledDocument.ProcessAs == Enans.eProcessAs.HISTORICO)
                {
                    // A document that is itself a reschedule (RescheduledDocumentId above 0) or
                    // runs as HISTORICO is not rescheduled again.
                    rescheduleResult = Enans.eReschedulingStatus.ImpossibleToReschedule;
                    return rescheduleResult;
                }

                // Check if all request of the rescheduled document are rescheduled or completed.
                foreach (SchedulCompany scComp in scheduledDocument.Companies)
                {
                    var project = Permissions.GetProjectById(scComp.CompanyId, "");

                    if (project != null)
                    {
                        var userRequests = CentralUserRequestBAL.GetUserRequestsBySheduledDocument(scheduledDocument.Id, project.Id);
                        int count = userRequests.Count;
                        int completed = userRequests.Count(x => x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Completado);
                        int resched = userRequests.Count(x => x.EstatusSolicitud == EntityRescheduleUserRequest.Estatus_Solicitud.Reagendada);

                        allRequestDone = count == (completed + resched);

                        if (!allRequestDone)
                        {
                            // Later companies are not checked once one has open requests, so false
                            // is what gets passed on.
                            break;
                        }
                    }
                }

                // The new run is the next day at the document's execution hour and minute, with
                // seconds dropped; with ExecutionDate at 14:30, a call at any time today yields
                // tomorrow at 14:30.
                DateTime reventTime = Funciones.GetDateTimeNow().Date.AddDays(1).AddHours(scheduledDocument.ExecutionDate.Hour).AddMinutes(scheduledDocument.ExecutionDate.Minute);
                // The scheduling layer gets the document id, the new time, the user request's
                // project and whether all requests are done.
                StandardSchedulingDocumentBAL.RescheduleDownload(userRequest.ScheduledDocumentID, reventTime, userRequest.IdProject, allRequestDone);
                ScheduledDocumentLogBAL.SaveLog(userRequest, Enans.eLogType.Warning, "Reagendando documento programado", $"La solicitud de {userRequest.TipoComprobante} se ha reagendado {methodUsed}", false);
                // Done is set only after the reschedule call and the log entry both returned
                // without an exception.
                rescheduleResult = Enans.eReschedulingStatus.Done;
            }
            catch (Exception ex)
            {
                // Logged with the user request's id, guid and scheduled document id; the method
                // then returns Error.
                Funciones.Log($"RescheduleUserRequest: {ex.Message}", $"RescheduleUserRequest-{userRequest.Id}-{userRequest.IdInterno}-{userRequest.ScheduledDocumentID}");
                rescheduleResult = Enans.eReschedulingStatus.Error;
            }

            return rescheduleResult;
        }

        /// <summary>
        /// Completes a user request.
        /// </summary>
        /// <param name="userRequest">The parent request to complete.</param>
        public void CompleteParentRequest(EntityRescheduleUserRequest userRequest)
        {
            // Exceptions are logged and swallowed, so the caller cannot tell whether the parent
            // was completed.
            try
            {
                // If cannot find the user request's project in permissions.
                if (Permissions.GetProjectById(userRequest.IdProject, "") == null)
                {
                    // Returns without changes when the project is unknown.
                    return;
                }

                var methodUsed = userRequest.ByWebScraping ? "[Web Scraping]" : "[Web Service]";
                // The parent is found by the child's ParentUserRequest guid; a null parent or one
                // already Completado is left as is, so repeated calls save it only once.
                var parentUserRequest = CentralUserRequestBAL.GetEntityObjectByIdInterno(userRequest.ParentUserRequest);

                if (parentUserRequest != null && parentUserRequest.EstatusSolicitud != EntityRescheduleUserRequest.Estatus_Solicitud.Completado)
                {
                    parentUserRequest.EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.Completado;
                    parentUserRequest.Status = EntityRescheduleUserRequest.InternalStatus.Done;
                    // The child's check flags, downloaded-metadata flag, download percentage and
                    // totals are copied to the parent, and the message records the child's guid.
                    parentUserRequest.CheckMetadatos = userRequest.CheckMetadatos;
                    parentUserRequest.CheckSolicitudesSAT = userRequest.CheckSolicitudesSAT;
                    parentUserRequest.CheckCFDI = userRequest.CheckCFDI;
                    parentUserRequest.DownloadedMetadata = userRequest.DownloadedMetadata;
                    parentUserRequest.PorcentajeDescarga = userRequest.PorcentajeDescarga;
                    parentUserRequest.TotalComprobantes = userRequest.TotalComprobantes;
                    parentUserRequest.Mensaje = "Se completo mediante la solicitud [" + userRequest.IdInterno + "]";
                    CentralUserRequestBAL.Save(parentUserRequest);

                    // Logged against the child request, not the parent.
                    ScheduledDocumentLogBAL.SaveLog(userRequest, Enans.eLogType.Information, "Completando documento programado reagendado", $"Solicitud de {userRequest.TipoComprobante} reagendada completada correctamente {methodUsed}", false);
                }
            }
            catch (Exception ex)
            {
                Funciones.Log($"CompleteParentRequest: {ex.Message}", $"RescheduleUserRequest-{userRequest.Id}-{userRequest.IdInterno}-{userRequest.ScheduledDocumentID}");
            }
        }

        /// <summary>
        /// Clones a user request whose type is Metadata to make a rescheduled request.
        /// </summary>
        /// <returns>A <see cref="EntityRescheduleUserRequest"/>.</returns>
        /// <param name="userRequestToClone">The <see cref="EntityRescheduleUserRequest"/> to clone.</param>
        /// <param name="documentId"><see cref="SchedulingDoc"/> id.</param>
        private EntityRescheduleUserRequest CloneMetadataUserRequest(EntityRescheduleUserRequest userRequestToClone, int documentId)
        {
            try
            {
                EntityRescheduleUserRequest userRequest = new EntityRescheduleUserRequest();
                // Clone supplies the copy; the as cast yields null for any other type, which fails
                // on the next line and ends in the wrapping catch.
                userRequest = userRequestToClone.Clone() as EntityRescheduleUserRequest;
                // Id 0 and a new guid give the copy its own identity, while ParentUserRequest
                // keeps the original's guid and ScheduledDocumentID moves it to the current
                // document.
                userRequest.Id = 0;
                userRequest.IdInterno = Guid.NewGuid().ToString();
                userRequest.ParentUserRequest = userRequestToClone.IdInterno;
                userRequest.ScheduledDocumentID = documentId;
                userRequest.IsRescheduled = true;
                userRequest.EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.EnEspera;
                userRequest.Fecha = Funciones.GetDateTimeNow();
                // The copy waits in EnEspera and restarts at ReadyForDownloadMetadata.
                userRequest.Status = EntityRescheduleUserRequest.InternalStatus.ReadyForDownloadMetadata;

                // If the original's message reports more than 500 comprobantes in the same second,
                // the copy is forced to web service by date range; otherwise it keeps the
                // original's download method and type.
                if (!string.IsNullOrWhiteSpace(userRequestToClone.Mensaje) && userRequestToClone.Mensaje.Contains("Se detectaron más de 500 comprobantes en el mismo segundo"))
                {
                    userRequest.ByWebScraping = false;
                    userRequest.DownloadMethod = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod.WebService;
                    userRequest.DownloadType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.DateRange;
                }

                return userRequest;
            }
            catch (Exception ex)
            {
                // Rethrown with the method name prefixed, so the calling processor's catch logs
                // it.
                throw new Exception($"CloneUserRequest: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Clones a user request whose type is Check to make a rescheduled request.
        /// </summary>
        /// <returns>A <see cref="EntityRescheduleUserRequest"/>.</returns>
        /// <param name="userRequestToClone">The <see cref="EntityRescheduleUserRequest"/> to clone.</param>
        private EntityRescheduleUserRequest CloneCheckUserRequest(EntityRescheduleUserRequest userRequestToClone, int documentId)
        {
            try
            {
                EntityRescheduleUserRequest userRequest = new EntityRescheduleUserRequest();
                userRequest = userRequestToClone.Clone() as EntityRescheduleUserRequest;
                // Same identity reset as for metadata clones; in addition every check flag, the
                // download progress, the totals and the message are cleared so the check starts
                // from nothing.
                userRequest.Id = 0;
                userRequest.IdInterno = Guid.NewGuid().ToString();
                userRequest.ParentUserRequest = userRequestToClone.IdInterno;
                userRequest.ScheduledDocumentID = documentId;
                userRequest.IsRescheduled = true;
                userRequest.CheckMetadatos = false;
                userRequest.CheckCFDI = false;
                userRequest.CheckSolicitudesSAT = false;
                userRequest.DownloadedMetadata = false;
                userRequest.PorcentajeDescarga = 0;
                userRequest.TotalComprobantes = 0;
                userRequest.Mensaje = string.Empty;
                userRequest.EstatusSolicitud = EntityRescheduleUserRequest.Estatus_Solicitud.EnEspera;
                userRequest.Fecha = Funciones.GetDateTimeNow();
                userRequest.Status = EntityRescheduleUserRequest.InternalStatus.ReadyForDownloadMetadata;

                return userRequest;
            }
            catch (Exception ex)
            {
                throw new Exception($"CloneCheckUserRequest: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Clones a sat request whose type is CFDI to make a rescheduled request.
        /// </summary>
        /// <returns>A <see cref="EntityRescheduleSATRequests"/>.</returns>
        /// <param name="satRequestToClone">The <see cref="EntityRescheduleSATRequests"/> object to clone.</param>
        /// <param name="userRequestGuid">The belonging user request's guid.</param>
        private EntityRescheduleSATRequests CloneMetadataSATRequest(EntityRescheduleSATRequests satRequestToClone, string userRequestGuid)
        {
            try
            {
                EntityRescheduleSATRequests satRequest = new EntityRescheduleSATRequests();
                // Padre keeps the original's IdSolicitud while IdSolicitud itself is cleared, so
                // the copy is sent as a new request yet stays linked to its source.
                satRequest = satRequestToClone.Clone() as EntityRescheduleSATRequests;
                satRequest.Id = 0;
                satRequest.IdSolicitud = string.Empty;
                satRequest.Padre = satRequestToClone.IdSolicitud;
                // Division level, verification count and CFDI count restart at 0, and the method
                // is forced to web service by date range whatever the original used.
                satRequest.NivelDivision = 0;
                satRequest.NumVerificaciones = 0;
                satRequest.IdSolicitudUsuario = userRequestGuid;
                satRequest.FechaSolicitud = Funciones.GetDateTimeNow();
                satRequest.EstatusAuditaNET = EnumsSAT.Status.Nueva;
                satRequest.CodEstatus = string.Empty;
                satRequest.Mensaje = string.Empty;
                satRequest.NumeroCFDIs = 0;
                satRequest.ByWebScraping = false;
                satRequest.DownloadMethod = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod.WebService;
                satRequest.DownloadType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.DateRange;

                return satRequest;
            }
            catch (Exception ex)
            {
                throw new Exception($"CloneSATRequest: {ex.Message}", ex);
            }
        }

        /// <summary>
        /// Returns true only when every SAT request of the same user request and type is in a final
        /// state and at least one failed. With five requests, three Finalizado, one Descartada and
        /// one Expirada, 5 equals 3+1+1 and two failed, so the result is true; one Nueva among them
        /// gives 5 against 4 and false; all Finalizado gives false because nothing failed.
        /// </summary>
        private bool ReadyToReschedule(EntityRescheduleSATRequests satRequest)
        {
            try
            {
                // The project is looked up again to reach its EbookConnectionString; an exception
                // here or below is rethrown with the method name and becomes false in
                // RescheduleSatRequest.
                var projectPermission = Permissions.GetProjectById(satRequest.ProjectId, "");
                var satRequestBAL = new CLS_Solicitud_BAL(projectPermission.EbookConnectionString);
                var allSatRequests = satRequestBAL.GetAllSATRequestsByIDRequest(satRequest.IdSolicitudUsuario, satRequest.TipoSolicitud);

                // No SAT requests means nothing failed, so the answer is false.
                if (allSatRequests == null || !allSatRequests.Any())
                {
                    return false;
                }

                int allSatRequestsCount = allSatRequests.Count;
                int satRequestFinalized = allSatRequests.Count(x => x.EstatusAuditaNET == EnumsSAT.Status.Finalizado);
                // DivisionMaximaAlcanzada counts with Descartada, and Vencida, Dividida and
                // Expirada form the second failed group; any other status, such as Nueva, keeps
                // the totals from matching.
                int satRequestDiscarded = allSatRequests.Count(x => x.EstatusAuditaNET == EnumsSAT.Status.Descartada || x.EstatusAuditaNET == EnumsSAT.Status.DivisionMaximaAlcanzada);
                int satRequestRechazadoVencidoExpirado = allSatRequests.Count(x => x.EstatusAuditaNET == EnumsSAT.Status.Vencida || x.EstatusAuditaNET == EnumsSAT.Status.Dividida || x.EstatusAuditaNET == EnumsSAT.Status.Expirada);

                return (satRequestDiscarded > 0 || satRequestRechazadoVencidoExpirado > 0) && allSatRequestsCount == (satRequestFinalized + satRequestDiscarded + satRequestRechazadoVencidoExpirado);
            }
            catch (Exception ex)
            {
                throw new Exception($"ReadyToReschedule: {ex.Message}", ex);
            }
        }
    }
}
