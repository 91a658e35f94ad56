/*
 * Runs two periodic jobs of the SAT request monitor: one scans the download-center schedule and
 * dispatches downloads, the other exports monitored projects' documents to blob storage within a
 * configured daily time window. ExecuteDownloadCenterTask loads the scheduled documents, handles
 * one-time ones first, and routes CFDI and metadata documents to DownloadDefaultSPDocuments or a
 * background UUID download, while other documents pass a scheduled-task execution check before
 * DownloadDocuments runs on a background task. DownloadDefaultSPDocuments splits the requested
 * period into date ranges, checks each company's project per range, sends the requests, then
 * derives and saves the document and company statuses. Both job methods pause for a configured
 * sleep time in their finally block and only then clear their own check flag. They rely on
 * ExecutionBal, TaskConfigurationBAL, BlobConfigurationInfo and MonitoringTokenSource, which are
 * members of this class declared elsewhere.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.Global;
using ServerZeroCore.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
    using SATProcessCore.BusinessLayer.DownloadCenter;
    using SATProcessCore.EntityObjects.Miscellaneous;
    using SATProcessCore.BusinessLayer.Configuration.Service;
    using SATProcessCore.BusinessLayer.SATProcess;
    using SATProcessCore.BusinessLayer.Service;
    using SATProcessCore.DataLayer;
    using SATProcessCore.DataLayer.Permissions;
    using SATProcessCore.Global;
    using SATProcessCore.EntityObjects.Enums;
    using SATProcessCore.BusinessLayer.Permissions;
    using SATProcessCore.EntityObjects.Enums.DownloadCenter;

    using SATProcessCore.BusinessLayer.Configuration.Service;
    using SATProcessCore.BusinessLayer.SATProcess;
    using SATProcessCore.BusinessLayer.Service;
    using SATProcessCore.DataLayer;
    using SATProcessCore.DataLayer.Permissions;
    using SATProcessCore.Global;

    using HtmlAgilityPack;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;

    /// <summary>
    /// Clase servicio de monitoreo de las solicitudes del SAT
    /// </summary>
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        /// <summary>
        /// Metodo que ejecuta la descarga de los archivos del SAT por medio del Centro de descargas.
        /// </summary>
        private void ExecuteDownloadCenterTask()
        {
            SATProcessCore.BusinessLayer.DownloadCenter.CLS_StandardSchedulingDocument StandardSchedulingDocumentBal = null;
            try
            {
                // A single scheduling-document service is built per scan and handed to every
                // synchronous call and background task started below, so all of them share this
                // one instance.
                StandardSchedulingDocumentBal = new SATProcessCore.BusinessLayer.DownloadCenter.CLS_StandardSchedulingDocument(
                    new SATProcessCore.BusinessLayer.DownloadCenter.CLS_SchedulingDocument_BAL(""),
                    new SATProcessCore.BusinessLayer.DownloadCenter.CLS_SchedulingCompanies_BAL(""), "");

                List<SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info> SchedulingDocuments = StandardSchedulingDocumentBal.GetSchedulingDocuments();
                // Returning here still runs the finally block, so the pause and the flag reset
                // happen even when nothing is scheduled.
                if (SchedulingDocuments == null || !SchedulingDocuments.Any())
                    return;

                var CLS_ExceptionsDictionary_BAL = new SATProcessCore.BusinessLayer.CLS_ExceptionsDictionary_BAL();
                var permissionsInstance = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
                // These two services are created once per scan and reused for every scheduled
                // document in the loop.
                var DownloadCenterTemplateFieldsBAL = new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DownloadCenterTemplateFields_BAL("");
                var ScheduledTaskBAL = new SATProcessCore.BusinessLayer.DownloadCenter.CLS_ScheduledTask_BAL("");
                // Ordering by a boolean in descending order puts true first, so one-time (UNICA)
                // documents are handled before all others; for example [RECURRENTE, UNICA,
                // RECURRENTE] becomes [UNICA, RECURRENTE, RECURRENTE], and the relative order
                // within each group is kept.
                foreach (var iSchedulingDocument in SchedulingDocuments.OrderByDescending(x => x.ExecutionType == SATProcessCore.EntityObjects.Enums.DownloadCenter.eExecutionType.UNICA).ToList())
                {
                    // Each document has its own try block, so one failing document is logged and
                    // the loop moves on to the next one.
                    try
                    {
                        SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFields = null;
                        #region Verifica las tareas programadas
                        // CFDI and metadata documents bypass the scheduled-task execution check
                        // below and are gated only by their own ExecutionDate; the key comparison
                        // ignores case.
                        if (iSchedulingDocument.DocumentKey.Equals("CD_CFDI", StringComparison.CurrentCultureIgnoreCase) || iSchedulingDocument.DocumentKey.Equals("CD_METADATOS", StringComparison.CurrentCultureIgnoreCase))
                        {
                            DateTime Now = SATProcessCore.Global.Funciones.GetDateTimeNow();
                            // A document whose execution date is still in the future is skipped
                            // for this scan and picked up again on a later one.
                            if (Now < iSchedulingDocument.ExecutionDate)
                                continue;

                            DownloadCenterTemplateFields = DownloadCenterTemplateFieldsBAL.GetEntityObjectByIdDocumentoProgramado(iSchedulingDocument.Id);
                            // A missing template, a null criterion or a criterion of 0 runs the
                            // default download synchronously on this thread; 1 starts a UUID
                            // download on a background task; any other value does nothing for this
                            // document in this scan.
                            if (DownloadCenterTemplateFields == null || DownloadCenterTemplateFields.CriterioDescarga == null || Convert.ToInt32(DownloadCenterTemplateFields.CriterioDescarga) == 0)
                                this.DownloadDefaultSPDocuments(iSchedulingDocument, StandardSchedulingDocumentBal);
                            else if (Convert.ToInt32(DownloadCenterTemplateFields.CriterioDescarga) == 1)
                                Task.Factory.StartNew(() =>
                                {
                                    // The lambda captures the foreach variable, which C# scopes
                                    // per iteration, so each task works on its own scheduling
                                    // document.
                                    var iDownloadUUIDBAL = new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DownloadUUID_BAL("");
                                    iDownloadUUIDBAL.DownloadUUIDs(iSchedulingDocument, StandardSchedulingDocumentBal);
                                });
                        }
                        else
                        {
                            ServerZeroCore.EntityObjects.CLS_ScheduledTask_Info ScheduledTaskInfo = null;

                            // A one-time document gets an ad-hoc task definition with the current
                            // moment as its date and time and Once periodicity, so the execution
                            // check below has a schedule to evaluate without any stored task.
                            if (iSchedulingDocument.ExecutionType == SATProcessCore.EntityObjects.Enums.DownloadCenter.eExecutionType.UNICA)
                            {
                                DateTime Now = SATProcessCore.Global.Funciones.GetDateTimeNow();
                                ScheduledTaskInfo = new ServerZeroCore.EntityObjects.CLS_ScheduledTask_Info()
                                {
                                    Key = iSchedulingDocument.SchedulingKey,
                                    Time = Now,
                                    Date = Now,
                                    Retries = 3,
                                    RetryTime = 10,
                                    Periodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Once,
                                };
                            }
                            else
                            {
                                // Non-one-time documents need a stored scheduled task keyed by the
                                // document Id as a string; if none exists, the document is
                                // skipped.
                                var fileTask = ScheduledTaskBAL.GetEntityObject(iSchedulingDocument.Id.ToString());
                                if (fileTask == null)
                                    continue;

                                ScheduledTaskInfo = new ServerZeroCore.EntityObjects.CLS_ScheduledTask_Info()
                                {
                                    Key = iSchedulingDocument.SchedulingKey,
                                    TaskKey = fileTask.TaskKey,
                                    Time = fileTask.Time,
                                    Date = fileTask.Date,
                                    Retries = 3,
                                    RetryTime = 10,
                                    Periodicity = fileTask.Periodicity,
                                };

                                // The month rule is copied only when it is non-negative, and the
                                // day lists only when they are non-empty, so those properties keep
                                // their defaults otherwise.
                                if (fileTask.MonthRule >= 0) ScheduledTaskInfo.MonthRule = fileTask.MonthRule;
                                if (fileTask.DaysOfMonth.Length != 0) ScheduledTaskInfo.DaysOfMonth = fileTask.DaysOfMonth;
                                if (fileTask.DaysOfWeek.Length != 0) ScheduledTaskInfo.DaysOfWeek = fileTask.DaysOfWeek;
                            }

                            // ExecutionBal decides whether this schedule is due; a null result or
                            // a negative answer skips the document.
                            ServerZeroCore.EntityObjects.CLS_Execution_Info ExecutionInfo = this.ExecutionBal.IsTimeToExecuteTask(ScheduledTaskInfo);
                            if (ExecutionInfo == null || !ExecutionInfo.IsTimeToExecute)
                                continue;

                            // The execution record is stamped with the launch time, flagged as
                            // executing and saved before the background download starts, so the
                            // persisted state shows the launch even before the task begins work.
                            ExecutionInfo.LastExecution = SATProcessCore.Global.Funciones.GetDateTimeNow();
                            ExecutionInfo.Executing = true;
                            this.ExecutionBal.SaveFile(ExecutionInfo);
                            Task.Factory.StartNew(() =>
                            {
                                // The task is not awaited, so exceptions thrown inside
                                // DownloadDocuments are not seen by the catch below.
                                this.DownloadDocuments(iSchedulingDocument, StandardSchedulingDocumentBal);
                            });
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is logged; the stack trace is not recorded.
                        SATProcessCore.Global.Funciones.Log("ExecuteDownloadCenterTask-1: " + ex.Message, "ExecuteDownloadCenter");
                    }
                }
            }
            catch (Exception exe)
            {
                SATProcessCore.Global.Funciones.Log("ExecuteDownloadCenterTask-2: " + exe.Message, "ExecuteDownloadCenter");
            }
            finally
            {
                // The sleep runs on every exit path and blocks the calling thread; the check flag
                // is cleared only after it ends.
                System.Threading.Thread.Sleep(this.TaskConfigurationBAL.GetSleepTime(SATProcessCore.EntityObjects.Enums.TaskCode.DownloadCenter));
                this._bCheckDownloadCenter = false;
            }
        }

        /// <summary>
        /// Metodo que ejecuta la carga de archivos a la nube.
        /// </summary>
        private void ExecuteExportFilesToCloudTask()
        {
            try
            {
                // Only the time of day is compared, and both ends are inclusive; for example, with
                // a window of 01:00 to 05:30 and a current time of 03:15, 3.25 lies between 1 and
                // 5.5 and the export runs. A window whose end is earlier than its start never
                // matches.
                TimeSpan Now = SATProcessCore.Global.Funciones.GetDateTimeNow().TimeOfDay;
                TimeSpan StartTimeOfExport = this.BlobConfigurationInfo.StartTimeOfExport.TimeOfDay;
                TimeSpan EndTimeOfExport = this.BlobConfigurationInfo.EndTimeOfExport.TimeOfDay;

                if (Now.TotalHours >= StartTimeOfExport.TotalHours && Now.TotalHours <= EndTimeOfExport.TotalHours)
                {
                    // Collects one export task per eligible project so they can be awaited
                    // together below.
                    List<System.Threading.Tasks.Task> ListExportFilesToCloud = new List<System.Threading.Tasks.Task>();

                    //Exportar documentos de los proyectos
                    foreach (SATProcessCore.BusinessLayer.Service.ProjectSettings iProjectSetting in SATProcessCore.Global.CLS_ServiceSettings.ProjectsMonitored.Values)
                    {
                        // Projects without a blob-storage connection are skipped.
                        if (iProjectSetting.IsThereConnectionAzureBlob)
                        {
                            // Each project gets its own export service built from that project's
                            // connection string and Id, but all of them share this class's blob
                            // configuration object.
                            SATProcessCore.BusinessLayer.SATProcess.CLS_DocumentsToImportInBlobStorage_BAL DocumentsToImportInBlobStorage = new SATProcessCore.BusinessLayer.SATProcess.CLS_DocumentsToImportInBlobStorage_BAL(iProjectSetting.EbookConnectionString, iProjectSetting.ProjectId);
                            DocumentsToImportInBlobStorage.BlobConfigurationInfo = this.BlobConfigurationInfo;
                            // LongRunning asks the scheduler for a dedicated thread. If the
                            // monitoring token is already cancelled when StartNew is called, the
                            // task is cancelled without running.
                            ListExportFilesToCloud.Add(System.Threading.Tasks.Task.Factory.StartNew(() =>
                            {
                                DocumentsToImportInBlobStorage.ExportDocuments(false);
                            }, this.MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default));
                            // Spaces the task launches 10 ms apart.
                            System.Threading.Thread.Sleep(10);
                        }
                    }

                    try
                    {
                        // Blocks until every export finishes. A failed or cancelled task makes
                        // WaitAll throw an AggregateException, whose message is logged below. An
                        // empty list returns at once.
                        System.Threading.Tasks.Task.WaitAll(ListExportFilesToCloud.ToArray());
                    }
                    catch (Exception ex)
                    {
                        Funciones.Log("Task.WaitAll: " + ex.Message, "ExecuteExportFilesToCloud");
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("ExecuteExportFilesToCloudTask: " + ex.Message, "ExecuteExportFilesToCloud");
            }
            finally
            {
                // Same pattern as the download-center job: a configured pause, then the check flag
                // is cleared.
                System.Threading.Thread.Sleep(this.TaskConfigurationBAL.GetSleepTime(SATProcessCore.EntityObjects.Enums.TaskCode.BlobsImportation));
                this._bCheckExportFilesToCloud = false;
            }
        }

        /// <summary>
        /// Processes one CFDI or metadata scheduled document: it marks the document and its
        /// companies in progress, sends requests for each date range of the template period (or
        /// hands a rescheduled document to the reschedule service), then derives the final
        /// statuses. The finally block always saves the document.
        /// </summary>
        private void DownloadDefaultSPDocuments(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocument, SATProcessCore.BusinessLayer.DownloadCenter.CLS_StandardSchedulingDocument StandardSchedulingDocumentBal)
        {
            try
            {
                // Metadata documents that are not reviews skip the per-range project validation
                // further down.
                bool bIsForMetaData = SchedulingDocument.DocumentKey.Equals("CD_METADATOS", StringComparison.CurrentCultureIgnoreCase);
                // A document counts as a verification request when ProcessAs is one of the three
                // review kinds; the non-short-circuit | gives the same result as || here.
                bool bIsForVerificationRequest = SchedulingDocument.ProcessAs == SATProcessCore.EntityObjects.Enums.DownloadCenter.eProcessAs.REPASO_ESPECIAL | SchedulingDocument.ProcessAs == SATProcessCore.EntityObjects.Enums.DownloadCenter.eProcessAs.REPASO_SEMANAL | SchedulingDocument.ProcessAs == SATProcessCore.EntityObjects.Enums.DownloadCenter.eProcessAs.REPASO_MENSUAL;

                // The in-progress status is persisted before the companies are checked, so a
                // document with no companies moves from in progress to DOWNLOAD_ERROR through the
                // outer catch.
                SchedulingDocument.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS;
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status, true, true, false);

                // A null or empty company list throws; the outer catch marks the document
                // DOWNLOAD_ERROR and the finally block still saves it.
                if (SchedulingDocument.Companies == null || SchedulingDocument.Companies.Count() <= 0)
                    throw new Exception("No se seleccionaron las compañías para la descarga de documentos.");

                // Only companies waiting to start are promoted to in progress, and their start
                // date is filled in only when it is still unset.
                foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info iCompanies in SchedulingDocument.Companies.FindAll(x => x.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.TOSTART))
                {
                    if (iCompanies.StartDate == DateTime.MinValue)
                        iCompanies.StartDate = SATProcessCore.Global.Funciones.GetDateTimeNow();
                    iCompanies.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS;
                    iCompanies.DownloadStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS;
                }

                var permissionsInstance = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
                var DownloadCenterTemplateFieldsBAL = new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DownloadCenterTemplateFields_BAL("");
                var DownloadCenterTemplateFields = DownloadCenterTemplateFieldsBAL.GetEntityObjectByIdDocumentoProgramado(SchedulingDocument.Id);
                // If the template fields are not found on the first read, the method waits 10
                // seconds and reads them once more.
                if (DownloadCenterTemplateFields == null)
                {
                    System.Threading.Thread.Sleep(10000);
                    DownloadCenterTemplateFields = DownloadCenterTemplateFieldsBAL.GetEntityObjectByIdDocumentoProgramado(SchedulingDocument.Id);
                }
                // If they are still missing, no requests are sent. The document and every company
                // are marked DOWNLOAD_ERROR with the same message, and only the save in the
                // finally block persists this.
                if (DownloadCenterTemplateFields == null)
                {
                    string Information = "No se encontro el periodo a descargar";
                    SchedulingDocument.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                    foreach (var company in SchedulingDocument.Companies)
                    {
                        company.Information = Information;
                        company.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                        company.DownloadStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                        company.VerificationStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                    }
                    SchedulingDocument.Information = Information;
                }
                else
                {
                    string Information = string.Empty;
                    // Maps company Id to the number of date ranges in which that company's request
                    // was rejected.
                    Dictionary<int, int> AccountProjectCount = new Dictionary<int, int>();
                    // A positive RescheduledDocumentId sends the document down the reschedule
                    // path; otherwise it is processed fresh.
                    if (SchedulingDocument.RescheduledDocumentId <= 0)
                    {
                        // Each range returned here is processed separately, and their count is
                        // later compared with the per-company rejection counters.
                        List<SATProcessCore.EntityObjects.Miscellaneous.DateRange> ListDateRange = StandardSchedulingDocumentBal.GenerateDateRangeByMonth(DownloadCenterTemplateFields.FechaInicial, DownloadCenterTemplateFields.FechaFinal);
                        foreach (SATProcessCore.EntityObjects.Miscellaneous.DateRange DateRange in ListDateRange)
                        {
                            // An error in one range marks the document DOWNLOAD_ERROR and persists
                            // it, but the loop continues. The status recomputed near the end of
                            // the method can overwrite this error unless every company ended in
                            // error.
                            try
                            {
                                DateTime StartDate = DateRange.StartDate;
                                DateTime EndDate = DateRange.EndDate;
                                List<SATProcessCore.EntityObjects.Permissions.Project> lstProjectCurrentRequest = new List<SATProcessCore.EntityObjects.Permissions.Project>();
                                List<SATProcessCore.EntityObjects.Permissions.Project> lstProjectsInvalidRequested = new List<SATProcessCore.EntityObjects.Permissions.Project>();
                                foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info CompaniesInfo in SchedulingDocument.Companies)
                                {
                                    try
                                    {
                                        // Companies that are finished, in error or still waiting
                                        // to start are not requested again for this range.
                                        if (CompaniesInfo.Status != SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS)
                                            continue;

                                        // A company whose project cannot be found is skipped
                                        // silently: it is neither requested nor counted as
                                        // rejected.
                                        SATProcessCore.EntityObjects.Permissions.Project projectDownload = permissionsInstance.GetProjectById(CompaniesInfo.CompanyId, "");
                                        if (projectDownload == null)
                                            continue;

                                        // A null result from ValidaSolicitudProject puts the
                                        // project in the rejected list for this range;
                                        // metadata-only documents take the project as it is.
                                        SATProcessCore.EntityObjects.Permissions.Project projectMonitor = (bIsForMetaData && !bIsForVerificationRequest) ? projectDownload : StandardSchedulingDocumentBal.ValidaSolicitudProject(projectDownload, StartDate, EndDate);
                                        if (projectMonitor != null)
                                        {
                                            lstProjectCurrentRequest.Add(projectDownload);
                                        }
                                        else
                                        {
                                            lstProjectsInvalidRequested.Add(projectDownload);
                                            // Counts rejections per company; for example, a
                                            // company rejected in 2 of 3 ranges ends with a count
                                            // of 2.
                                            if (AccountProjectCount.ContainsKey(CompaniesInfo.CompanyId))
                                            {
                                                int Counter = AccountProjectCount[CompaniesInfo.CompanyId];
                                                AccountProjectCount[CompaniesInfo.CompanyId] = Counter + 1;
                                            }
                                            else
                                            {
                                                AccountProjectCount.Add(CompaniesInfo.CompanyId, 1);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        SATProcessCore.Global.Funciones.Log("DownloadDefaultSPDocuments-1: " + ex.Message, string.Format("ScheduledDocument-{0}-{1}", SchedulingDocument.Id, SchedulingDocument.SchedulingKey));
                                    }
                                }

                                if (lstProjectsInvalidRequested != null && lstProjectsInvalidRequested.Any())
                                {
                                    // Adds one line per rejected project for this range. The text
                                    // accumulates across all ranges and becomes part of the
                                    // document's information further down.
                                    lstProjectsInvalidRequested.ForEach(x => Information += $"{Environment.NewLine}Solicitud del {StartDate} al {EndDate}. Proyectos: {x.Name}");
                                }

                                // When no project is valid for this range, no request is sent for
                                // it.
                                if (lstProjectCurrentRequest == null || !lstProjectCurrentRequest.Any())
                                    continue;

                                // Review documents send check requests and never reach the
                                // download-request calculation.
                                if (bIsForVerificationRequest)
                                {
                                    StandardSchedulingDocumentBal.SendCheckRequests(lstProjectCurrentRequest, SchedulingDocument, StartDate, EndDate);
                                    continue;
                                }

                                SATProcessCore.BusinessLayer.DownloadCenter.Calculations.CLS_ProcessRange_BAL ProcessRangeBal = new SATProcessCore.BusinessLayer.DownloadCenter.Calculations.CLS_ProcessRange_BAL("");
                                // Computes the sub-ranges allowed for the download type, then
                                // sends them as requests together with the range bounds.
                                var ListRanges = ProcessRangeBal.IsPossibleByDownloadType(lstProjectCurrentRequest, DownloadCenterTemplateFields, bIsForMetaData);
                                StandardSchedulingDocumentBal.SendRequest(lstProjectCurrentRequest, ListRanges, SchedulingDocument, StartDate, EndDate, bIsForMetaData);
                            }
                            catch (Exception ex)
                            {
                                SchedulingDocument.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status, true, true, false);
                                SATProcessCore.Global.Funciones.Log("DownloadDefaultSPDocuments-2: " + ex.Message, string.Format("ScheduledDocument-{0}-{1}", SchedulingDocument.Id, SchedulingDocument.SchedulingKey));
                            }
                        }

                        // The number of ranges processed, or 0 when there were none.
                        int MonthsProcesed = (ListDateRange == null || !ListDateRange.Any()) ? 0 : ListDateRange.Count();
                        foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info CompaniesInfo in SchedulingDocument.Companies)
                        {
                            // With no rejections at all there is nothing to finish, so the loop
                            // stops early.
                            if (AccountProjectCount == null || !AccountProjectCount.Any())
                                break;
                            else
                            {
                                if (AccountProjectCount.ContainsKey(CompaniesInfo.CompanyId))
                                {
                                    // Only a company rejected in every range is closed as finished
                                    // at 100% with an explanatory result. For example, with 3
                                    // ranges a count of 3 finishes the company, while a count of 2
                                    // leaves it in progress.
                                    if (AccountProjectCount[CompaniesInfo.CompanyId] == MonthsProcesed)
                                    {
                                        DateTime Now = SATProcessCore.Global.Funciones.GetDateTimeNow();
                                        if (CompaniesInfo.StartDate == DateTime.MinValue)
                                            CompaniesInfo.StartDate = Now;
                                        CompaniesInfo.Result = "Uno o varios meses se encuentran cerrados con respecto a los rangos solicitados.";
                                        CompaniesInfo.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED;
                                        CompaniesInfo.DownloadStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED;
                                        CompaniesInfo.VerificationStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED;
                                        CompaniesInfo.ProgressPorcentage = 100;
                                        if (CompaniesInfo.EndDate == DateTime.MinValue)
                                            CompaniesInfo.EndDate = Now;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Exactly one of the three reschedule handlers runs: metadata without
                        // review, any review, or plain CFDI when neither flag is set.
                        var rescheduledBal = new CLS_Reschedule_BAL();
                        if (bIsForMetaData && !bIsForVerificationRequest)
                            rescheduledBal.ProcessRescheduledMetadataUserRequest(SchedulingDocument);
                        if (bIsForVerificationRequest)
                            rescheduledBal.ProcessRescheduledCheckUserRequest(SchedulingDocument);
                        if (!bIsForMetaData && !bIsForVerificationRequest)
                            rescheduledBal.ProcessRescheduledCFDIUserRequest(SchedulingDocument);
                    }

                    // The accumulated rejection lines are prefixed with a summary and replace the
                    // document's information only when some project was rejected.
                    if (!string.IsNullOrWhiteSpace(Information))
                        SchedulingDocument.Information = $"Uno o varios proyectos tienen cerrado el año/mes con respecto a los rangos solicitados.{Environment.NewLine}{Information}";
                    // The document is closed as finished only when there were rejections and every
                    // company ended up finished; otherwise its status is recomputed below.
                    if (AccountProjectCount != null && AccountProjectCount.Any())
                    {
                        if (SchedulingDocument.Companies.All(x => x.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED))
                        {
                            SchedulingDocument.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED;
                            SchedulingDocument.DownloadStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED;
                            SchedulingDocument.VerificationStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED;
                            SchedulingDocument.ProgressPorcentage = 100;
                        }
                    }

                    if (SchedulingDocument.Status != SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)
                    {
                        CLS_SolicitudUsuario_BAL oCLS_SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL("");
                        // Fetches the user requests recorded for this scheduled document, so the
                        // code can check which in-progress companies actually produced a request.
                        List<CLS_SolicitudUsuario_Info> lstUserRequest = oCLS_SolicitudUsuario_BAL.GetUserRequestsBySheduledDocument(SchedulingDocument.Id, 0);
                        
                        SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS;
                        // An in-progress company without a matching user request (same scheduled
                        // document Id and project Id) goes back to TOSTART, which lets it be
                        // retried on a later run.
                        foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info company in SchedulingDocument.Companies.FindAll(x => x.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS))
                        {
                            bool hasAnyDocument = lstUserRequest.Any(x => x.ScheduledDocumentID == company.SchedulingDocumentId && x.IdProject == company.CompanyId);
                            company.Status = hasAnyDocument == true ? eStatus.INPROGRESS : eStatus.TOSTART;
                        }

                        // Precedence: all companies in error gives DOWNLOAD_ERROR; any waiting
                        // company with none in error gives TOSTART; anything else gives
                        // INPROGRESS. For example, {TOSTART, INPROGRESS} gives TOSTART, while
                        // {TOSTART, DOWNLOAD_ERROR} gives INPROGRESS.
                        bool isError = SchedulingDocument.Companies.All(x => x.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR);
                        bool isToStart = SchedulingDocument.Companies.Any(x => x.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.TOSTART) &&
                            !SchedulingDocument.Companies.Any(x => x.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR);
                        if (isError)
                        {
                            Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                            SchedulingDocument.DownloadStatus = Status;
                            SchedulingDocument.VerificationStatus = Status;
                            SchedulingDocument.Information = "Se presentaron uno o varios errores durante la creación y envío de las descargas";
                        }
                        else if (isToStart)
                            Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.TOSTART;
                        else
                            Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS;

                        // The derived status is written to the document and persisted; the
                        // companies' changes are saved by the finally block.
                        SchedulingDocument.Status = Status;
                        StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status, true, true, false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any unhandled failure marks the whole document DOWNLOAD_ERROR, persists that
                // status and logs it under a name built from the document Id and scheduling key.
                SchedulingDocument.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status, true, true, false);
                SATProcessCore.Global.Funciones.Log("DownloadDefaultSPDocuments-3: " + ex.Message, string.Format("ScheduledDocument-{0}-{1}", SchedulingDocument.Id, SchedulingDocument.SchedulingKey));
            }
            finally
            {
                // Runs on every path, so company statuses, dates and information set above are
                // always saved. Recurring documents then go through the preregistration check.
                StandardSchedulingDocumentBal.SaveSchedulingDocument(SchedulingDocument);

                if (SchedulingDocument.ExecutionType == SATProcessCore.EntityObjects.Enums.DownloadCenter.eExecutionType.RECURRENTE)
                    StandardSchedulingDocumentBal.CheckPreregistrationsExist(SchedulingDocument);
            }
        }
    }
}
