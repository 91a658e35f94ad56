/*
 * Reconciles each scheduled document with the user download requests created for it, one monitored
 * project at a time. For every project it takes the scheduled requests dated from seven days ago
 * through the end of today and groups them by scheduled document. For each group it loads the
 * document and the company entry whose id equals the project id, then counts the requests by
 * user-facing status and by internal status. From those counts it sets that company's Status,
 * Information, progress, DownloadStatus and VerificationStatus, and rolls all companies up into
 * the document's totals, which it saves only when they changed. Along the way it gathers three
 * cross-project lists: reschedule-error notifications, incorrect CFDI verification notifications,
 * and failed documents to send to the central web service. It handles these after every project is
 * done, then pauses for the configured time and clears _bCheckRequestsByScheduledDocument.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        /// <summary>
        /// Runs one full verification pass. Errors are caught and logged per document, per project
        /// and for the whole pass, so one failing document or project does not stop the others. The
        /// finally block always runs the pause and resets the flag.
        /// </summary>
        private void VerifyScheduledUserRequests()
        {
            try
            {
                // The three lists are filled inside the project loop and read only after it ends,
                // so each scheduled document is notified or sent once per pass, however many
                // projects touched it.
                var globalDataMaxRetries = new List<(int SchedulingDocumentId, int CompanyId, bool CheckScheduledDocumentStatusForNotify)>();
                var globalProcessedScheduleDocumentCFDIs = new List<(int SchedulingDocumentId, int CompanyId, bool IsNotSent)>();
                var globalSentToWSSchedulingDocumentsIds = new List<int>();

                // A separate instance is built here and used only in the post-loop phase to reload
                // documents by id and send notifications; inside the loop each project's own
                // StandardSchedulingDocumentBAL is used instead.
                var scheduledDocumentBAL = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(),
                                                                              new CLS_SchedulingCompanies_BAL(),
                                                                              "");

                //Esta variable sirve para saber solo se van a verificar las solicitudes programadas que se hayan programado dentro del rango determinado
                var todayDate = Funciones.GetDateTimeNow();
                // Window example: if now is 14:30 on day D, today is D at 00:00, endDate is D at
                // 23:59:59 and startDate is D-7 at 00:00, so eight calendar days of request dates
                // are inspected.
                var today = todayDate.Date;
                var tomorrow = today.AddDays(1);
                var endDate = tomorrow.AddSeconds(-1);
                var startDate = today.AddDays(-7);

                // Each monitored project is handled on its own, and its ProjectId also serves as
                // the company id looked up in each scheduled document.
                foreach (var project in CLS_ServiceSettings.ProjectsMonitored.Values)
                {
                    try
                    {
                        // Only scheduled requests linked to a document and dated inside the window
                        // are kept; grouping by ScheduledDocumentID visits each document once per
                        // project. Only the group key is used below, because the requests are
                        // loaded again for that document.
                        foreach (var scheduledDocumentRequestsGroup in project.CentralSolicitudUsuario_BAL
                                                                              .GetAllUserRequest(project.ProjectId, true)
                                                                              .FindAll(x => x.IsScheduled &&
                                                                                            x.ScheduledDocumentID > 0 &&
                                                                                            x.Fecha >= startDate &&
                                                                                            x.Fecha <= endDate)
                                                                              .GroupBy(x => x.ScheduledDocumentID))
                        {
                            // Any exception for one document is logged by the inner catch and the
                            // loop moves on to the next document group.
                            try
                            {
                                // A document that cannot be loaded is skipped without changing
                                // anything.
                                var standardScheduledDocument = project.StandardSchedulingDocumentBAL
                                                                       .GetScheduledDocument(scheduledDocumentRequestsGroup.Key);
                                if (standardScheduledDocument == null) { continue; }

                                // Snapshot taken before any field is changed, so the save check at
                                // the end can compare the original with the recalculated values.
                                var standardScheduledDocumentClone = standardScheduledDocument.Clone() as CLS_SchedulingDocument_Info;

                                // Documents whose companies have all finished both download and
                                // verification are left alone. The Any guard matters because All
                                // returns true on an empty list; an empty company list still gets
                                // skipped later, when no matching company is found.
                                if ((standardScheduledDocument.Companies.Any() && standardScheduledDocument.Companies.All(x => x.DownloadStatus == eStatus.FINISHED)) &&
                                    (standardScheduledDocument.Companies.All(x => x.VerificationStatus == eStatus.FINISHED)))
                                { continue; }

                                // Only the company matching this project is recalculated here; the
                                // other companies keep the values loaded from storage and take
                                // part only in the roll-up totals.
                                var currentCompany = standardScheduledDocument.Companies
                                                                   .Find(x => x.CompanyId == project.ProjectId);

                                // If this project is not among the document's companies, there is
                                // nothing to update for it.
                                if (currentCompany == null) { continue; }
                                // A company already finished in both download and verification is
                                // not recomputed, even if other companies in the document are
                                // still running.
                                if (currentCompany.DownloadStatus == eStatus.FINISHED && currentCompany.VerificationStatus == eStatus.FINISHED) { continue; }

                                // All counts below come from this list rather than from the
                                // grouped items.
                                var userRequests = project.CentralSolicitudUsuario_BAL
                                                          .GetUserRequestsBySheduledDocument(scheduledDocumentRequestsGroup.Key, project.ProjectId);

                                // With no requests there is nothing to count, and skipping here
                                // also keeps totalRequests above zero for the percentage divisions
                                // below.
                                if (!userRequests.Any()) { continue; }

                                //Las validaciones anteriores nos permiten saber el estatus de la(s) descarga(s) en el documento programado
                                //Ahora se verificará el estatus de la(s) descarga(s) en las peticiones de usuario

                                var isOnlyCFDIs = standardScheduledDocument.DocumentKey.Equals("CD_METADATOS", StringComparison.CurrentCultureIgnoreCase);

                                // Company count used in the roll-up rules, where companies in each
                                // state are compared against the whole document.
                                var totalCompanies = standardScheduledDocument.Companies.Count;
                                // Every ratio and every 'all requests in state X' check below is
                                // measured against this total.
                                var totalRequests = userRequests.Count;

                                // The first set of counters uses the user-facing EstatusSolicitud;
                                // three different waiting states count as waiting.
                                var totalWaitingUserRequest = userRequests.Count(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera
                                                                                   || x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEsperaDeRecursosDisponibles
                                                                                   || x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.EsperandoMetadatos);
                                var totalDoingUserRequests = userRequests.Count(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando);
                                var totalStopUserRequests = userRequests.Count(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido);
                                var totalCompletedUserRequests = userRequests.Count(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado);

                                // Rescheduled requests (Reagendada) drive the reschedule block and
                                // also block the in-progress and finished download and
                                // verification results further down.
                                var totalRescheduleUserRequests = userRequests.Count(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Reagendada);

                                // The second set of counters uses the internal Status, so each
                                // request is counted once in each set. The download and
                                // verification statuses are built mostly from these internal
                                // counts.
                                var totalUnknownInternalStatusUserRequests = userRequests.Count(x => x.Status == CLS_SolicitudUsuario_Info.InternalStatus.Unknown);
                                var totalPendingMetadataUserRequests = userRequests.Count(x => x.Status == CLS_SolicitudUsuario_Info.InternalStatus.DownloadInvoicesFirst);
                                var totalPendingDownloadUserRequests = userRequests.Count(x => x.Status == CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata);
                                var totalPendingUserRequests = userRequests.Count(x => x.Status == CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess);
                                var totalInternalErrorUserRequests = userRequests.Count(x => x.Status == CLS_SolicitudUsuario_Info.InternalStatus.InternalError);
                                var totalDoneUserRequests = userRequests.Count(x => x.Status == CLS_SolicitudUsuario_Info.InternalStatus.Done);

                                //Si todas las descargas están en espera, obviamente el proceso no ha terminado y todavía no se han iniciado, realmente no se hace nada aqui, pero si se guarda el estatus del documento programado
                                if (totalWaitingUserRequest == totalRequests)
                                {
                                    // The status blocks below are separate if statements, not an
                                    // else-if chain, so a later matching block overwrites what an
                                    // earlier one set; the order of the blocks decides which
                                    // message survives.
                                    currentCompany.Status = eStatus.INPROGRESS;
                                    currentCompany.Information = "Esperando.";

                                    // The document-level Status set here is provisional; the final
                                    // status roll-up recomputes it from every company before
                                    // saving.
                                    standardScheduledDocument.Status = eStatus.INPROGRESS;
                                    standardScheduledDocument.Information = "Esperando.";
                                }

                                //Las descargas se están realizando pero todavía hay pendientes, el proceso todavía está en progreso
                                if (totalDoingUserRequests > 0)
                                {
                                    // Runs whenever at least one request is processing, even if
                                    // others are stopped or done; the stopped-request block below
                                    // then stays out because it needs none processing.
                                    currentCompany.Status = eStatus.INPROGRESS;
                                    // StartDate is set only the first time processing is seen, so
                                    // later passes keep the original start time.
                                    if (currentCompany.StartDate == DateTime.MinValue) currentCompany.StartDate = Funciones.GetDateTimeNow();
                                    currentCompany.Information = $"{totalDoingUserRequests} de {totalRequests} descarga(s) en proceso.";

                                    standardScheduledDocument.Status = eStatus.INPROGRESS;
                                    standardScheduledDocument.Information = "Descarga(s) en proceso.";
                                }

                                // Set to true only in the stopped-request block, for documents
                                // other than CD_METADATOS. It then changes the fallback percentage
                                // and makes internal errors count as downloaded instead of as
                                // download errors.
                                var doneWithErrors = false;

                                //Este bloque aplica tanto cuando algunas sí se descargaron, y otras no,
                                //Como cuando no se descargó ninguna, pero para ambos casos, el proceso concluyó *lo intentó, pero no terminó*, pero ya no hay nada más por hacer,
                                //Si alguna(s) descarga(s) ya iniciaron, se pretende que terminen primero para mostrar su progreso en la tabla de descargas

                                if (totalStopUserRequests > 0 && totalDoingUserRequests == 0)
                                {
                                    // Builds the two messages for stopped requests.
                                    // documentMessage ends up in the company's Information and
                                    // companyMessage in the document's Information. The first
                                    // matching failure keeps its own text, and later ones switch
                                    // to this generic text.
                                    var globalDataMaxRetryMessage = "Algunos comprobantes no pudieron descargarse.";

                                    var dataMaxRetryMessage = string.Empty;
                                    var errorCounter = 0;
                                    var globalDataMaxRetryCounter = 0;
                                    var dataMaxRetryCounter = 0;
                                    // Matches stopped-request messages of the form 'No se pudieron
                                    // descargar <number> Metadato(s)' or '... CFDI(s)', without
                                    // regard to case; the parentheses are escaped so they match
                                    // literally.
                                    var messagePattern = "No se pudieron descargar \\d+ (Metadato\\(s\\)|CFDI\\(s\\))";

                                    // For CD_METADATOS documents the message scan is skipped, so
                                    // errorCounter stays 0, doneWithErrors stays false and the
                                    // generic error messages are used.
                                    if (!isOnlyCFDIs)
                                    {
                                        // Only requests whose user-facing status is Detenido are
                                        // inspected.
                                        foreach (var record in userRequests.FindAll(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido))
                                        {
                                            // Stopped requests with an empty message or a message
                                            // that does not match the pattern are not counted at
                                            // all, so errorCounter can be smaller than
                                            // totalStopUserRequests.
                                            if (string.IsNullOrWhiteSpace(record.Mensaje) || !Regex.IsMatch(record.Mensaje, messagePattern, RegexOptions.IgnoreCase)) { continue; }

                                            // Contains is case-sensitive, so only the exact text
                                            // 'Metadato(s)' counts as a metadata failure; every
                                            // other matched message, including CFDI(s), adds to
                                            // dataMaxRetryCounter.
                                            if (record.Mensaje.Contains("Metadato(s)")) { globalDataMaxRetryCounter++; }
                                            else { dataMaxRetryCounter++; }
                                            errorCounter++;

                                            // With one match, the request's own message is kept.
                                            // From the second match on, the text becomes the
                                            // generic 'Algunos comprobantes...' one, because the
                                            // metadata-specific replacement is only assigned after
                                            // this loop.
                                            dataMaxRetryMessage = errorCounter == 1 ? record.Mensaje : globalDataMaxRetryMessage;
                                        }
                                        // When metadata failures outnumber the other matched
                                        // failures, the document-level text says the download
                                        // could not be checked through metadata. Example: 3
                                        // metadata matches and 1 CFDI match give this message.
                                        if (globalDataMaxRetryCounter > 0 && globalDataMaxRetryCounter > dataMaxRetryCounter)
                                        {
                                            globalDataMaxRetryMessage = "No se pudo comprobar la descarga mediante metadatos.";
                                        }
                                        // True only when every matched failure is a metadata one,
                                        // every stopped request matched, and every request is
                                        // either stopped or completed. Example: 5 requests, 3
                                        // completed and 2 stopped with 'Metadato(s)' messages give
                                        // 2 == 2, 2 == 2 and 2 + 3 == 5, so the result is true; if
                                        // one of them mentioned CFDI(s) instead, it would be
                                        // false.
                                        doneWithErrors = globalDataMaxRetryCounter == errorCounter &&
                                                         errorCounter == totalStopUserRequests &&
                                                         (totalStopUserRequests + totalCompletedUserRequests) == totalRequests;
                                    }

                                    // True only when at least one stopped request had a matching
                                    // message; otherwise both texts fall back to the generic error
                                    // wording.
                                    var showReagendarDownloadProgramacion = errorCounter > 0 && !String.IsNullOrWhiteSpace(dataMaxRetryMessage);

                                    var documentMessage = showReagendarDownloadProgramacion
                                                              ? dataMaxRetryMessage
                                                              : "Se presentaron uno o varios errores durante la descarga del periodo solicitado.";

                                    // The fallback count of DOWNLOAD_ERROR companies is taken
                                    // before the current company's status is updated, so the
                                    // current company is included only if it already had that
                                    // status when loaded.
                                    var companyMessage = showReagendarDownloadProgramacion
                                                            ? globalDataMaxRetryMessage
                                                            : $"Una o varias descargas en {standardScheduledDocument.Companies.Count(x => x.Status == eStatus.DOWNLOAD_ERROR)} empresa(s) no terminaron correctamente.";

                                    // FINISHED_WITHERRORS is used only when doneWithErrors holds;
                                    // every other stopped outcome marks the company as
                                    // DOWNLOAD_ERROR.
                                    currentCompany.Status = doneWithErrors ? eStatus.FINISHED_WITHERRORS : eStatus.DOWNLOAD_ERROR;
                                    currentCompany.Information = documentMessage;

                                    standardScheduledDocument.Information = companyMessage;

                                    // A reschedule-error notification is queued only when the
                                    // document has a RescheduledDocumentId and every request has
                                    // ended as completed or stopped; the flag stored as true is
                                    // what the post-loop check reads.
                                    if (standardScheduledDocument.RescheduledDocumentId > 0 &&
                                        (totalCompletedUserRequests + totalStopUserRequests) == totalRequests)
                                    {
                                        globalDataMaxRetries.Add((standardScheduledDocument.Id, currentCompany.CompanyId, true));
                                    }
                                    // No earlier step in this pass changes the document Status
                                    // when requests are stopped and none are processing, so this
                                    // test uses the status loaded from storage. A document that
                                    // only reaches DOWNLOAD_ERROR in the final roll-up is queued
                                    // on a later pass. The Contains test stops one id from being
                                    // queued twice across companies or projects.
                                    if (standardScheduledDocument.Status == eStatus.DOWNLOAD_ERROR &&
                                        !standardScheduledDocument.SentToWS &&
                                        !globalSentToWSSchedulingDocumentsIds.Contains(standardScheduledDocument.Id))
                                    {
                                        globalSentToWSSchedulingDocumentsIds.Add(standardScheduledDocument.Id);
                                    }
                                }

                                //Este bloque aplica cuando las descargas no terminaron, pero son candidatas a reagendar (descargas que se quedaron bloqueadas)
                                //Aqui solamente se resetean las descargas a ReciFootProcesoDescarga y se reactiva la Peticion del usuario, para que el sistema sea capaz de iniciar nuevamente la descarga, con el sistema de 'reagendar'
                                if (totalRescheduleUserRequests > 0 &&
                                    totalStopUserRequests == 0 &&
                                    totalDoingUserRequests == 0)
                                {
                                    // Applies only when some requests are rescheduled and none are
                                    // stopped or processing; in that state the company is shown as
                                    // rescheduled.
                                    currentCompany.Status = eStatus.RESCHEDULE;
                                    currentCompany.Information = $"Se reagendaron {totalRescheduleUserRequests} de {totalRequests} descarga(s).";

                                    // The count includes the current company, because its status
                                    // was set to RESCHEDULE just above.
                                    standardScheduledDocument.Information = $"Se han reagendado una o varias descargas en {standardScheduledDocument.Companies.Count(x => x.Status == eStatus.RESCHEDULE)} empresa(s).";

                                    // While the document is not marked as Sent, each Reagendada
                                    // request is handed to RescheduleUserRequest, but only when
                                    // every request is rescheduled or completed, a rescheduled
                                    // document exists, and it does not yet contain this company.
                                    // The ?. means a null company list counts as 'not present'.
                                    if (!standardScheduledDocument.Sent)
                                    {
                                        var scheduledDocumentRescheduled = project.StandardSchedulingDocumentBAL
                                                                                  .GetRescheduledDocument(standardScheduledDocument
                                                                                                                    .Id);

                                        //Quiere decir que la empresa todavía no existe en el documento reagendado, y que todavía se puede re-ordenar la descarga,
                                        //Si se pasan por alto estas validaciones, el documento podría quedar huerfando y perderse su estatus
                                        if ((totalRescheduleUserRequests + totalCompletedUserRequests) == totalRequests
                                            && scheduledDocumentRescheduled != null
                                            && scheduledDocumentRescheduled.Companies?.Find(x => x.CompanyId == currentCompany.CompanyId) == null)
                                            foreach (var record in userRequests
                                                                   .FindAll(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Reagendada))
                                                project.RescheduleBAL
                                                       .RescheduleUserRequest(record, true);
                                    }
                                }

                                //Todas las descargas terminaron de forma correcta, pero de todas maneras se verificará si *el total de descargas* es igual al *total de descargas terminadas*  (a veces las descargas llegaban a terminar correctamente según la Empresa, pero algunas pudieran quedarse pendientes como: En espera de otras descargas)
                                if (totalCompletedUserRequests == totalRequests)
                                {
                                    // Runs when every request is completed and overrides any
                                    // message set by the blocks above.
                                    currentCompany.Status = eStatus.FINISHED;
                                    // EndDate is stamped only once, on the first pass that sees
                                    // all requests completed.
                                    if (currentCompany.EndDate == DateTime.MinValue) currentCompany.EndDate = Funciones.GetDateTimeNow();
                                    currentCompany.Information = $"{totalCompletedUserRequests} de {totalRequests} descarga(s) completada(s) correctamente.";

                                    // This count already includes the current company, because its
                                    // status was set to FINISHED just above.
                                    standardScheduledDocument.Information = $"Se han completado la(s) descarga(s) en {standardScheduledDocument.Companies.Count(x => x.Status == eStatus.FINISHED)} empresa(s).";

                                    // When the document has a RescheduledDocumentId, that
                                    // document's entry for this company is also marked finished in
                                    // all three statuses, so both documents agree.
                                    if (standardScheduledDocument.RescheduledDocumentId > 0)
                                    {
                                        var scheduledDocumentRescheduled = project.StandardSchedulingDocumentBAL
                                                                                  .GetScheduledDocument(standardScheduledDocument
                                                                                                            .RescheduledDocumentId);
                                        if (scheduledDocumentRescheduled != null)
                                        {
                                            var scheduledDocumentRescheduledCompany = scheduledDocumentRescheduled.Companies
                                                                                          .Find(x => x.CompanyId == project.ProjectId);

                                            if (scheduledDocumentRescheduledCompany != null)
                                            {
                                                scheduledDocumentRescheduledCompany.Status = eStatus.FINISHED;
                                                scheduledDocumentRescheduledCompany.DownloadStatus = eStatus.FINISHED;
                                                scheduledDocumentRescheduledCompany.VerificationStatus = eStatus.FINISHED;

                                                if (scheduledDocumentRescheduledCompany.EndDate == DateTime.MinValue)
                                                {
                                                    scheduledDocumentRescheduledCompany.EndDate = Funciones.GetDateTimeNow();
                                                }
                                            }

                                            // The loaded copy is cut down to this project's
                                            // company before saving, so the object passed to
                                            // SaveSchedulingDocument carries no other company. If
                                            // the company was not found, the list ends up empty.
                                            scheduledDocumentRescheduled.Companies.RemoveAll(x => x.CompanyId != project.ProjectId);

                                            project.StandardSchedulingDocumentBAL
                                                   .SaveSchedulingDocument(scheduledDocumentRescheduled);
                                        }
                                    }
                                }

                                //Si todas las empresas terminaron, la programación completa se marca como terminada
                                if (standardScheduledDocument.Companies.Count == standardScheduledDocument.Companies.Count(x => x.Status == eStatus.FINISHED))
                                {
                                    // Reached only when every company's Status is FINISHED. The
                                    // current company's DownloadStatus and VerificationStatus set
                                    // in the loop below are recomputed from the request counts
                                    // further down and may be replaced.
                                    standardScheduledDocument.Status = eStatus.FINISHED;
                                    standardScheduledDocument.Information = "Descarga completada correctamente.";
                                    standardScheduledDocument.DownloadStatus = eStatus.FINISHED;
                                    standardScheduledDocument.VerificationStatus = eStatus.FINISHED;

                                    foreach (var company in standardScheduledDocument.Companies)
                                    {
                                        company.DownloadStatus = eStatus.FINISHED;
                                        company.VerificationStatus = eStatus.FINISHED;
                                    }

                                    // The referenced document is marked finished only if all of
                                    // its companies already are. If its status is FINISHED, the
                                    // success notification is sent for the current document, and
                                    // any failure of that call is ignored.
                                    if (standardScheduledDocument.RescheduledDocumentId > 0)
                                    {
                                        var rescheduledDocument = project.StandardSchedulingDocumentBAL
                                                                         .GetScheduledDocument(standardScheduledDocument
                                                                                                   .RescheduledDocumentId);
                                        if (rescheduledDocument != null)
                                        {
                                            if (rescheduledDocument.Companies.All(x => x.Status == eStatus.FINISHED))
                                            {
                                                rescheduledDocument.Status = eStatus.FINISHED;
                                                rescheduledDocument.DownloadStatus = eStatus.FINISHED;
                                                rescheduledDocument.VerificationStatus = eStatus.FINISHED;
                                            }

                                            if (rescheduledDocument.Status == eStatus.FINISHED)
                                            {
                                                try
                                                {
                                                    project.StandardSchedulingDocumentBAL.SendRescheduleCorrectNotification(standardScheduledDocument);
                                                }
                                                catch { }
                                            }

                                            // As above, only this project's company entry stays in
                                            // the object that is saved.
                                            rescheduledDocument.Companies.RemoveAll(x => x.CompanyId != project.ProjectId);

                                            project.StandardSchedulingDocumentBAL
                                                   .SaveSchedulingDocument(rescheduledDocument);
                                        }
                                    }
                                }

                                //Alterar el porcentaje de la empresa es importante, ya que es un porcentaje
                                //compuesto de todas las descargas, por tanto, para consistencia, el porcentaje mostrado
                                //a nivel de empresa tambien debe calcularse de forma similar, por empresa, descarga a descarga,
                                //de esta forma se corrige el problema de QA008 que mostraba porcentajes erroneos (cuando las peticiones de usuario se completaron bien)

                                #region Se calcula el nuevo porcentaje de cada ScheduledDocumentCompany

                                var userRequestsPercentageList = new List<double>();

                                // Each request gives one percentage, chosen in this order:
                                // PorcentajeDescarga when both it and TotalComprobantes are
                                // positive; 0 when GlobalPercentage is 'NA'; otherwise the first
                                // 'number %' found in GlobalPercentage, or 0 if none is found.
                                foreach (var item in userRequests)
                                {
                                    if (item.TotalComprobantes > 0 && item.PorcentajeDescarga > 0)
                                    {
                                        userRequestsPercentageList.Add(item.PorcentajeDescarga);
                                        continue;
                                    }

                                    // 'NA' is compared without regard to case and counts as no
                                    // progress.
                                    if (item.GlobalPercentage.Equals("NA", StringComparison.OrdinalIgnoreCase))
                                    {
                                        userRequestsPercentageList.Add(0);
                                        continue;
                                    }

                                    var percentageMatch = Regex.Match(item.GlobalPercentage, @"\d+[\.]*[\d+]*\s*\%");
                                    var globalPercentage = percentageMatch.Success ? Convert.ToDouble(percentageMatch.Value.Replace("%", "").Trim()) : 0;
                                    userRequestsPercentageList.Add(globalPercentage);
                                }

                                // Half of the list, rounded up: 4 values give 2 and 5 values give
                                // 3.
                                var threshold = userRequestsPercentageList.Count % 2 == 0 ? userRequestsPercentageList.Count / 2 : (userRequestsPercentageList.Count / 2) + 1;

                                // If at least half of the requests report a positive percentage,
                                // the company shows the plain average, zeros included. Example:
                                // [100, 50, 0] has 2 positive values against a threshold of 2, so
                                // the average is 50.
                                if (userRequestsPercentageList.Any() && userRequestsPercentageList.Count(x => x > 0) >= threshold)
                                {
                                    currentCompany.ProgressPorcentage = userRequestsPercentageList.Average();
                                }
                                else
                                {
                                    //Como en RetryFailedUserRequest a veces resetean la q1q2ID citas/cancelados para recontarlos, este porcentaje debe mostrar que todavía no ha concluido, porque aunque hayan 200 comprobantes, y su %Descarga sea 100%,
                                    //Es posible que haya un rango q1xq2 pendiente por descargar, con xmls que tengan billon de comprobantes y que se encuentren pendientes por descargar,
                                    //Por tanto el porcentaje no se muestra con datos falsos, y se actualiza mientras trabajan las peticiones/descargas.

                                    var newCompanyPercentage = Math.Round(((doneWithErrors ? totalStopUserRequests + totalCompletedUserRequests : totalCompletedUserRequests) * 100.0 / totalRequests), 2);
                                    // The fallback is the share of completed requests, with
                                    // stopped ones also counted when doneWithErrors holds.
                                    // Example: 1 of 4 completed gives 25. The result is capped at
                                    // 100, and NaN is turned into 0.
                                    newCompanyPercentage = newCompanyPercentage > 100 ? 100 : double.IsNaN(newCompanyPercentage) ? 0 : newCompanyPercentage;
                                    currentCompany.ProgressPorcentage = newCompanyPercentage;
                                }

                                #endregion

                                //Ahora que ya se tienen las descargas, se obtiene el estatus de la verificación del documento programado

                                #region Se calcula el VerificationStatus de cada ScheduledDocumentCompany

                                #region DownloadStatus

                                var downloadStatus = eStatus.UNKNOWN;

                                // For CD_METADATOS documents, requests ready for metadata download
                                // still count as pending download; for other documents they count
                                // as downloaded. Internal errors count as downloaded when
                                // doneWithErrors holds and as download errors otherwise.
                                var totalPendingDownload = (isOnlyCFDIs ? totalPendingDownloadUserRequests : 0) + totalPendingMetadataUserRequests + totalPendingUserRequests;
                                var totalDownloaded = (isOnlyCFDIs ? 0 : totalPendingDownloadUserRequests) + totalDoneUserRequests + (doneWithErrors ? totalInternalErrorUserRequests : 0);
                                var totalDownloadErrors = doneWithErrors ? 0 : totalInternalErrorUserRequests;

                                // The branches are checked in order: all Unknown gives TOSTART;
                                // any pending with no errors and no reschedules gives INPROGRESS;
                                // then errors, then reschedules, then all downloaded gives
                                // FINISHED. Example: 3 Done and 1 Unknown match no branch, so the
                                // status stays UNKNOWN.
                                if (totalUnknownInternalStatusUserRequests == totalRequests)
                                {
                                    downloadStatus = eStatus.TOSTART;
                                }
                                else if ((totalPendingDownload > 0 || totalPendingDownload == totalRequests) &&
                                         totalDownloadErrors == 0 && totalRescheduleUserRequests == 0)
                                {
                                    downloadStatus = eStatus.INPROGRESS;
                                }
                                else if (totalDownloadErrors > 0)
                                {
                                    downloadStatus = eStatus.DOWNLOAD_ERROR;
                                }
                                else if (totalRescheduleUserRequests > 0 && totalDownloadErrors == 0)
                                {
                                    downloadStatus = eStatus.RESCHEDULE;
                                }
                                else if (totalDownloaded == totalRequests)
                                {
                                    downloadStatus = eStatus.FINISHED;
                                }

                                #endregion

                                #region VerificationStatus

                                // The verification status follows the same order as the download
                                // status, but it counts every internal error, whatever
                                // doneWithErrors says. So a company can end with download FINISHED
                                // and verification DOWNLOAD_ERROR.
                                var verificationStatus = eStatus.UNKNOWN;

                                // Requests ready for metadata download or ready for process count
                                // as awaiting verification, for every document type.
                                var totalPendingVerification = totalPendingDownloadUserRequests + totalPendingUserRequests;

                                if (totalUnknownInternalStatusUserRequests == totalRequests)
                                {
                                    verificationStatus = eStatus.TOSTART;
                                }
                                else if ((totalPendingVerification > 0 || totalPendingVerification == totalRequests) &&
                                         totalInternalErrorUserRequests == 0 && totalRescheduleUserRequests == 0 &&
                                         downloadStatus == eStatus.FINISHED)
                                {
                                    // INPROGRESS needs the download to be FINISHED. For
                                    // CD_METADATOS documents both pending counts also go into
                                    // totalPendingDownload, so a FINISHED download means none are
                                    // pending and this branch is not reached.
                                    verificationStatus = eStatus.INPROGRESS;
                                }
                                else if (totalInternalErrorUserRequests > 0)
                                {
                                    verificationStatus = eStatus.DOWNLOAD_ERROR;
                                }
                                else if (totalRescheduleUserRequests > 0 && totalInternalErrorUserRequests == 0)
                                {
                                    verificationStatus = eStatus.RESCHEDULE;
                                }
                                else if (totalDoneUserRequests == totalRequests && downloadStatus == eStatus.FINISHED)
                                {
                                    // FINISHED needs every request Done internally as well as a
                                    // finished download.
                                    verificationStatus = eStatus.FINISHED;
                                }

                                #endregion

                                // Only the current company's two statuses are overwritten here;
                                // other companies keep their stored values for the roll-up below.
                                currentCompany.DownloadStatus = downloadStatus;
                                currentCompany.VerificationStatus = verificationStatus;

                                // For documents other than CD_METADATOS, a verification in
                                // progress replaces the company's Information text set above.
                                if (!isOnlyCFDIs && currentCompany.VerificationStatus == eStatus.INPROGRESS)
                                {
                                    currentCompany.Information = "Verificando descargas mediante metadatos";
                                }

                                #endregion

                                #region Se calcula el total general de la Programación (SchedulingDocument)

                                // The document-level download status comes from every company:
                                // stored values for the others and the fresh value for the current
                                // one.
                                var finalDownloadStatus = eStatus.UNKNOWN;

                                var totalWaitingStatus = standardScheduledDocument.Companies.Count(x => x.DownloadStatus == eStatus.TOSTART);
                                var totalStartStatus = standardScheduledDocument.Companies.Count(x => x.DownloadStatus == eStatus.INPROGRESS);
                                var totalFinishedStatus = standardScheduledDocument.Companies.Count(x => x.DownloadStatus == eStatus.FINISHED);
                                var totalErrorStatus = standardScheduledDocument.Companies.Count(x => x.DownloadStatus == eStatus.DOWNLOAD_ERROR);
                                var totalRescheduledStatus = standardScheduledDocument.Companies.Count(x => x.DownloadStatus == eStatus.RESCHEDULE);

                                // RESCHEDULE wins when any company is rescheduled and none is in
                                // progress, or when rescheduled plus finished companies make up
                                // the whole document. Example: FINISHED, RESCHEDULE and INPROGRESS
                                // across 3 companies match neither clause, and with no errors the
                                // result is INPROGRESS.
                                if (totalRescheduledStatus > 0 && totalStartStatus == 0
                                                               ||
                                    totalRescheduledStatus > 0 && (totalFinishedStatus + totalRescheduledStatus) == totalCompanies
                                                               ||
                                    totalRescheduledStatus == totalCompanies)
                                {
                                    finalDownloadStatus = eStatus.RESCHEDULE;
                                }
                                else if (totalErrorStatus > 0)
                                {
                                    finalDownloadStatus = eStatus.DOWNLOAD_ERROR;
                                }
                                else if (totalStartStatus > 0 && totalErrorStatus == 0)
                                {
                                    finalDownloadStatus = eStatus.INPROGRESS;
                                }
                                else if (totalFinishedStatus == totalCompanies)
                                {
                                    finalDownloadStatus = eStatus.FINISHED;
                                }
                                else if (totalWaitingStatus == totalCompanies)
                                {
                                    finalDownloadStatus = eStatus.TOSTART;
                                }

                                // The same precedence is applied to the companies' verification
                                // statuses.
                                var finalVerificationStatus = eStatus.UNKNOWN;

                                var totalWaitingVerificationStatus = standardScheduledDocument.Companies.Count(x => x.VerificationStatus == eStatus.TOSTART);
                                var totalStartVerificationStatus = standardScheduledDocument.Companies.Count(x => x.VerificationStatus == eStatus.INPROGRESS);
                                var totalFinishedVerificationStatus = standardScheduledDocument.Companies.Count(x => x.VerificationStatus == eStatus.FINISHED);
                                var totalErrorVerificationStatus = standardScheduledDocument.Companies.Count(x => x.VerificationStatus == eStatus.DOWNLOAD_ERROR);
                                var totalRescheduledVerificationStatus = standardScheduledDocument.Companies.Count(x => x.VerificationStatus == eStatus.RESCHEDULE);

                                if (totalRescheduledVerificationStatus > 0 && totalStartVerificationStatus == 0
                                                               ||
                                    totalRescheduledVerificationStatus > 0 && (totalRescheduledVerificationStatus + totalFinishedVerificationStatus) == totalCompanies
                                                               ||
                                    totalRescheduledVerificationStatus == totalCompanies)
                                {
                                    finalVerificationStatus = eStatus.RESCHEDULE;
                                }
                                else if (totalErrorVerificationStatus > 0)
                                {
                                    finalVerificationStatus = eStatus.DOWNLOAD_ERROR;
                                }
                                else if (totalStartVerificationStatus > 0 && totalErrorVerificationStatus == 0)
                                {
                                    finalVerificationStatus = eStatus.INPROGRESS;
                                }
                                else if (totalFinishedVerificationStatus == totalCompanies)
                                {
                                    finalVerificationStatus = eStatus.FINISHED;
                                }
                                else if (totalWaitingVerificationStatus == totalCompanies)
                                {
                                    finalVerificationStatus = eStatus.TOSTART;
                                }

                                // Averaged over all companies, using the stored progress of the
                                // others and the value just computed for this one.
                                standardScheduledDocument.ProgressPorcentage = standardScheduledDocument.Companies.Average(x => x.ProgressPorcentage);

                                standardScheduledDocument.DownloadStatus = finalDownloadStatus;
                                standardScheduledDocument.VerificationStatus = finalVerificationStatus;

                                // If any company, not only the current one, is still verifying,
                                // the current company's Information is replaced with the
                                // verification message.
                                if (!isOnlyCFDIs)
                                {
                                    if (standardScheduledDocument.Companies.Any(x => x.VerificationStatus == eStatus.INPROGRESS))
                                    {
                                        currentCompany.Information = "Verificando descargas mediante metadatos";
                                    }
                                }

                                #endregion

                                #region Se calcula el Status (General) de la Programación (SchedulingDocument)

                                // The overall status is built from each company's Status field.
                                // FINISHED_WITHERRORS companies fall into none of the four counts,
                                // so they can only lead to FINISHED through the 'all downloaded'
                                // or 'all at 100%' test.
                                var finalStatus = eStatus.UNKNOWN;

                                var totalStartFinalStatus = standardScheduledDocument.Companies.Count(x => x.Status == eStatus.TOSTART || x.Status == eStatus.INPROGRESS);
                                var totalFinishedFinalStatus = standardScheduledDocument.Companies.Count(x => x.Status == eStatus.FINISHED);
                                var totalErrorFinalStatus = standardScheduledDocument.Companies.Count(x => x.Status == eStatus.DOWNLOAD_ERROR);
                                var totalRescheduleFinalStatus = standardScheduledDocument.Companies.Count(x => x.Status == eStatus.RESCHEDULE);
                                // Example: two companies, one FINISHED and one
                                // FINISHED_WITHERRORS, both with DownloadStatus FINISHED, give no
                                // in-progress, error or reschedule counts, and the 'all
                                // downloaded' test makes the document FINISHED.
                                var finishedWithErrorsWereFinally = standardScheduledDocument.Companies.All(x => x.DownloadStatus == eStatus.FINISHED) ||
                                                                     standardScheduledDocument.Companies.All(x => x.ProgressPorcentage == 100);

                                if (totalStartFinalStatus > 0 && totalErrorFinalStatus == 0 && totalRescheduleFinalStatus == 0)
                                {
                                    finalStatus = eStatus.INPROGRESS;
                                }
                                else if (totalErrorFinalStatus > 0 && totalStartFinalStatus == 0)
                                {
                                    finalStatus = eStatus.DOWNLOAD_ERROR;
                                }
                                else if (totalRescheduleFinalStatus > 0 && totalStartFinalStatus == 0 && totalErrorFinalStatus == 0)
                                {
                                    finalStatus = eStatus.RESCHEDULE;
                                }
                                else if (totalFinishedFinalStatus == totalCompanies || finishedWithErrorsWereFinally)
                                {
                                    finalStatus = eStatus.FINISHED;
                                }

                                // This overwrites any document Status set by the earlier blocks in
                                // this pass.
                                standardScheduledDocument.Status = finalStatus;

                                #endregion

                                // A CD_CFDI document with some stopped requests, and with every
                                // request Done or InternalError internally, is queued for the
                                // incorrect-verification notification sent after the loop.
                                if (standardScheduledDocument.DocumentKey.Equals("CD_CFDI", StringComparison.CurrentCultureIgnoreCase)
                                    && totalStopUserRequests > 0
                                    && (totalDoneUserRequests + totalInternalErrorUserRequests) == totalRequests)
                                {
                                    globalProcessedScheduleDocumentCFDIs.Add((standardScheduledDocument.Id, currentCompany.CompanyId, true));
                                }

                                // The save happens only when the change check against the early
                                // snapshot allows it. The company list is then cut down to entries
                                // whose Changed flag is set, so only those are passed to
                                // SaveSchedulingDocument.
                                if (CanSaveTheScheduledDocumentForChanges(standardScheduledDocumentClone, standardScheduledDocument, project.ProjectId))
                                {
                                    standardScheduledDocument.Companies = standardScheduledDocument.Companies.FindAll(x => x.Changed);
                                    project.StandardSchedulingDocumentBAL.SaveSchedulingDocument(standardScheduledDocument);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Failures for one document are logged and the next document group
                                // is processed.
                                Funciones.Log("VerifyScheduledUserRequests (Foreach per document): " + ex.Message, "VerifyScheduledUserRequests");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures while loading or grouping a project's requests are logged with
                        // the project id, and the next project is processed.
                        Funciones.Log($"VerifyScheduledUserRequests [{project.ProjectId} - Proyecto]: {ex.Message}", "VerifyScheduledUserRequests");
                    }
                }

                // Grouping by document id sends at most one reschedule-error notification per
                // document in this pass, and only while the reloaded document is not marked as
                // Sent; errors are ignored.
                if (globalDataMaxRetries.Any())
                {
                    //Enviar notificacion de error de reagendado por cada documento programado
                    foreach (var schedulingDocumentGroup in globalDataMaxRetries.GroupBy(x => x.SchedulingDocumentId))
                    {
                        try
                        {
                            var schedulingDocument = scheduledDocumentBAL.GetScheduledDocument(schedulingDocumentGroup.Key);
                            if (schedulingDocument == null) { continue; }

                            if (schedulingDocumentGroup.Any(x => x.CheckScheduledDocumentStatusForNotify) && !schedulingDocument.Sent)
                            {
                                scheduledDocumentBAL.SendRescheduleErrorNotification(schedulingDocument);
                            }
                        }
                        catch { }
                    }
                }

                // Same pattern for CD_CFDI documents: one incorrect-verification notification per
                // document while it is not marked as Sent, with errors ignored.
                if (globalProcessedScheduleDocumentCFDIs.Any())
                {
                    foreach (var schedulingDocumentGroup in globalProcessedScheduleDocumentCFDIs.GroupBy(x => x.SchedulingDocumentId))
                    {
                        try
                        {
                            var schedulingDocument = scheduledDocumentBAL.GetScheduledDocument(schedulingDocumentGroup.Key);
                            if (schedulingDocument == null) { continue; }

                            if (schedulingDocumentGroup.Any(x => x.IsNotSent) && !schedulingDocument.Sent)
                            {
                                scheduledDocumentBAL.SendNotificationOfIncorrectDocumentVerification(schedulingDocument);
                            }
                        }
                        catch { }
                    }
                }

                // The ids are already distinct, because they were added only when not yet in the
                // list.
                if (globalSentToWSSchedulingDocumentsIds.Any())
                {
                    var businessCenterDocumentFields = new CLS_DownloadCenterTemplateFields_BAL();

                    foreach (var schedulingDocumentId in globalSentToWSSchedulingDocumentsIds)
                    {
                        try
                        {
                            var schedulingDocument = scheduledDocumentBAL.GetScheduledDocument(schedulingDocumentId);
                            // The document is reloaded and skipped if it has already been sent to
                            // the web service, so an id queued earlier in the pass is not sent
                            // twice.
                            if (schedulingDocument == null || schedulingDocument.SentToWS) { continue; }

                            //Aqui se envia la programación fallida, para que el sistema central reciba el estatus de la programación
                            //Esto es porque la plataforma central no estaba recibiendo el estatus de la programación, y por consecuente, el documento no aparecía (también temas de duplicidad).
                            //Es necesario consultar los documentos de la programación porque no se cuenta con ellos en el ObjetoEntidad presente

                            var schedulingDocumentFields = businessCenterDocumentFields.GetEntityObjectByIdDocumentoProgramado(schedulingDocumentId);
                            // The template fields are read from storage by document id; without
                            // them nothing is sent.
                            if (schedulingDocumentFields == null) { continue; }

                            // The reloaded document and its fields are handed to
                            // SaveWSScheduledDocumentAsync; any exception is ignored so the
                            // remaining ids are still processed.
                            scheduledDocumentBAL.SaveWSScheduledDocumentAsync(schedulingDocument, schedulingDocumentFields);
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-project loop are logged under the central project code.
                Funciones.Log("VerifyScheduledUserRequests [" + LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode + " - Central]: " + ex.Message, "VerifyScheduledUserRequests");
            }
            finally
            {
                // The pause length comes from the task configuration for ScheduledDocumentStatus
                // and happens even after an error. The flag is reset only after the pause ends.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.ScheduledDocumentStatus));
                _bCheckRequestsByScheduledDocument = false;
            }
        }
    }
}
