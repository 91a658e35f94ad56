/*
 * Runs one scheduled job that fetches pending UUIDs by web scraping for a single company and
 * records how many of them reached the local store. DownloadUUIDs marks the job and its first
 * company as in progress, resolves the company's project and calls Download. Download stores the
 * job, company and template fields in instance fields. UUIDS then triggers the scraping import,
 * and ProcessDownloadResults checks each UUID and flags the ones found as downloaded. The list of
 * per-UUID outcomes sets the company's status and percentage, which the outer finally block rolls
 * up into the job's status before saving it.
 */
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.DownloadCenter.DocumentsTypes;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    public class CLS_DownloadUUID_BAL
    {
        #region Atributes
        /// <summary>
        /// Document, Company, DownloadFields and project hold the state of one run. DownloadUUIDs
        /// sets project and Download sets the other three; UUIDS and ProcessDownloadResults read
        /// them. Each call overwrites what the previous call left.
        /// </summary>
        CLS_SchedulingDocument_Info Document;
        CLS_SchedulingCompanies_Info Company;
        CLS_DownloadCenterTemplateFields_Info DownloadFields;
        EntityObjects.Permissions.Project project;
        #endregion
        #region Properties
        private string ConnectionString { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// A null, empty or blank argument falls back to the system connection string from CONFIG.
        /// </summary>
        public CLS_DownloadUUID_BAL(string connectionString = "")
        {
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ?
            CONFIG.SystemConnectionString : connectionString;
        }
        #endregion
        #region Methods Invoke Functions
        /// <summary>
        /// Processes only the first company in SchedulingDocument.Companies; the others are read
        /// only when the job-level status, progress and error count are rolled up. Errors are not
        /// rethrown: their message lands in SchedulingDocument.Result and the job is still saved.
        /// </summary>
        public void DownloadUUIDs(CLS_SchedulingDocument_Info SchedulingDocument, CLS_StandardSchedulingDocument StandardSchedulingDocumentBal)
        {
            try
            {
                // The job is marked in progress and persisted before any validation, so a failure
                // below still leaves a record that processing started.
                SchedulingDocument.Status = eStatus.INPROGRESS;
                SchedulingDocument.DownloadStatus = eStatus.INPROGRESS;
                SchedulingDocument.VerificationStatus = eStatus.INPROGRESS;
                SchedulingDocument.Information = "Procesando UUIDs por Web Scraping.";
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status);

                // This throw is caught by the outer catch, but the finally block still runs; with
                // a null or empty Companies list, it skips the recalculation and only saves the job.
                if (SchedulingDocument.Companies == null || SchedulingDocument.Companies.Count() <= 0)
                {
                    throw new Exception("No se seleccionaron las compañías para la descarga de documentos.");
                }

                var ExceptionDictionaryBal = new CLS_ExceptionsDictionary_BAL();
                IPermissions PermissionsBal = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
                // Template fields for this scheduled job; UUIDS uses their Id to find pending
                // UUIDs and their TipoComprobante as the invoice type.
                var downloadFields = ((IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL()).GetEntityObjectByIdDocumentoProgramado(SchedulingDocument.Id);

                var SchedulingCompany = SchedulingDocument.Companies.FirstOrDefault();
                // A company that is already finished is skipped. This return, like the one for a
                // missing project, still runs the outer finally, so the job is recalculated from
                // its companies and saved.
                if (SchedulingCompany.Status == eStatus.FINISHED)
                {
                    return;
                }
                // The project supplies the EbookConnectionString that UUIDS uses for both the
                // scraper and the metadata checks, so it must be set before Download is called.
                project = PermissionsBal.GetProjectById(SchedulingCompany.CompanyId);


                if (project == null)
                {
                    return;
                }

                try
                {
                    SchedulingCompany.StartDate = Funciones.GetDateTimeNow();
                    SchedulingCompany.Status = eStatus.INPROGRESS;
                    SchedulingCompany.Information = "Procesando UUIDs por Web Scraping.";
                    // Status and start date are persisted, and the whole job is saved, before the
                    // scraping step, so the in-progress state is stored while it runs.
                    StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatusAndStartDate(SchedulingCompany.Id, SchedulingCompany.Status,
                    SchedulingCompany.StartDate);
                    StandardSchedulingDocumentBal.SaveSchedulingDocument(SchedulingDocument);
                    var DownloadResult = Download(SchedulingDocument, SchedulingCompany, downloadFields);
                    // One failed UUID is enough for PARTIAL_FINISHED; the same all-true rule sets
                    // the download and verification statuses below.
                    SchedulingCompany.Status = DownloadResult.All(x => x.Result) ? eStatus.FINISHED : eStatus.PARTIAL_FINISHED;
                    // Percentage of successful results, for example 3 of 4 gives 75.00. If no
                    // UUIDs are pending, the list is empty: All() returns true, so the status is
                    // FINISHED, and the progress is set to 100.
                    SchedulingCompany.ProgressPorcentage = DownloadResult.Count == 0 ? 100 : Math.Round(DownloadResult.Count(x => x.Result) / (double)DownloadResult.Count * 100, 2);
                    SchedulingCompany.DownloadStatus = DownloadResult.All(x => x.Result) ? eStatus.FINISHED : eStatus.PARTIAL_FINISHED;
                    SchedulingCompany.VerificationStatus = DownloadResult.All(x => x.Result) ? eStatus.FINISHED : eStatus.PARTIAL_FINISHED;
                    // For example, 1 failure among 4 results gives "No se pudieron procesar 1 de 4
                    // UUIDs.".
                    SchedulingCompany.Information = SchedulingCompany.Status == eStatus.FINISHED ? "UUIDs procesados correctamente." : $"No se pudieron procesar {DownloadResult.Count(x => !x.Result)} de {DownloadResult.Count} UUIDs.";
                    StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatus(SchedulingCompany.Id, SchedulingCompany.Status);
                    SchedulingCompany.Result = "Ok";
                }
                catch (Exception ex)
                {
                    // On an exception the three statuses become DOWNLOAD_ERROR, but
                    // ProgressPorcentage keeps whatever value it had, and the job-level average
                    // below still uses that value.
                    SchedulingCompany.Status = eStatus.DOWNLOAD_ERROR;
                    SchedulingCompany.DownloadStatus = eStatus.DOWNLOAD_ERROR;
                    SchedulingCompany.VerificationStatus = eStatus.DOWNLOAD_ERROR;
                    SchedulingCompany.Result = ex.Message;
                    StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatus(SchedulingCompany.Id, SchedulingCompany.Status);
                }
                finally
                {
                    // EndDate is stamped whether the download succeeded or failed.
                    SchedulingCompany.EndDate = Funciones.GetDateTimeNow();
                }

                // Counts DOWNLOAD_ERROR across every company in the job, not only the one
                // processed here; for example, two failed companies give "Se encontraron 2
                // descarga(s) fallida(s).".
                int countWithError = SchedulingDocument.Companies.Count(x => x.Status == eStatus.DOWNLOAD_ERROR);
                SchedulingDocument.Result = countWithError > 0 ? $"Se encontraron {countWithError} descarga(s) fallida(s)." : "Ok";
            }
            catch (Exception ex)
            {
                SchedulingDocument.Result = ex.Message;
            }
            finally
            {
                if (SchedulingDocument.Companies != null && SchedulingDocument.Companies.Any())
                {
                    // Job progress is the plain mean of the company percentages; for example, 100
                    // and 50 give 75.
                    SchedulingDocument.ProgressPorcentage = SchedulingDocument.Companies.Average(x => x.ProgressPorcentage);
                    // The job is FINISHED only when every company's download status is FINISHED;
                    // VerificationStatus is judged by the same rule, applied to each company's own
                    // verification status.
                    SchedulingDocument.Status = SchedulingDocument.Companies.All(x => x.DownloadStatus == eStatus.FINISHED) ? eStatus.FINISHED : eStatus.PARTIAL_FINISHED;
                    SchedulingDocument.DownloadStatus = SchedulingDocument.Companies.All(x => x.DownloadStatus == eStatus.FINISHED) ? eStatus.FINISHED : eStatus.PARTIAL_FINISHED;
                    SchedulingDocument.VerificationStatus = SchedulingDocument.Companies.All(x => x.VerificationStatus == eStatus.FINISHED) ? eStatus.FINISHED : eStatus.PARTIAL_FINISHED;
                    // When not all companies finished, Information keeps the in-progress text set
                    // at the start.
                    if (SchedulingDocument.Companies.All(x => x.Status == eStatus.FINISHED))
                    {
                        SchedulingDocument.Information = "Descarga finalizada correctamente.";
                    }
                }
                // The job is saved on every path, including the early returns and the exception
                // thrown for an empty company list.
                StandardSchedulingDocumentBal.SaveSchedulingDocument(SchedulingDocument);
            }
        }

        #endregion
        #region Methods Get Documents

        /// <summary>
        /// Copies the arguments into the instance fields read by UUIDS and ProcessDownloadResults,
        /// then runs UUIDS. Any exception is rethrown with a "Download: " prefix, and DownloadUUIDs
        /// turns it into DOWNLOAD_ERROR for the company.
        /// </summary>
        List<DownloadResult> Download(CLS_SchedulingDocument_Info document, CLS_SchedulingCompanies_Info company, CLS_DownloadCenterTemplateFields_Info downloadFields)
        {
            try
            {
                Document = document;
                Company = company;
                DownloadFields = downloadFields;
                return UUIDS(Company.CompanyId, Document.Id);
            }
            catch (Exception ex)
            {
                throw new Exception("Download: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns one DownloadResult per pending UUID, in list order. Exceptions are caught here
        /// rather than rethrown: one failed result carrying the message is appended to any results
        /// already collected, so the caller records PARTIAL_FINISHED rather than DOWNLOAD_ERROR.
        /// </summary>
        List<DownloadResult> UUIDS(int CompanyId, int SchedulingDocumentId)
        {
            LogUUIDsBAL Logs = new LogUUIDsBAL();
            List<DownloadResult> Results = new List<DownloadResult>();
            int HasDownloadedUUIDs = 0;

            try
            {
                CLS_UUIDToDownload_BAL UUIDToDownloadBAL = new CLS_UUIDToDownload_BAL("");
                Logs.PushLog(SchedulingDocumentId, $"Iniciando proceso de descarga de UUIDs [{Company.Rfc}]", true, "", eLogType.Information, eLogLevel.User);
                CLS_PhpWebScraping_BAL WebScarping = new CLS_PhpWebScraping_BAL(CompanyId, project.EbookConnectionString);
                CLS_MetadatosSAT_BAL MetadatosSAT = new CLS_MetadatosSAT_BAL(project.EbookConnectionString);
                Logs.PushLog(SchedulingDocumentId, $"Recuperando lista UUIDs [{Company.Rfc}]", true, "", eLogType.Information, eLogLevel.User);
                // Only UUIDs not yet marked as downloaded for these template fields are fetched,
                // so UUIDs left unmarked by an earlier run are tried again here.
                List<CLS_UUIDToDownload_Info> UUIDToDownloads = UUIDToDownloadBAL.GetUUIDsToDownloadByDownloadCenterTemplateFieldIdAndIsDownloaded(DownloadFields.Id, false);
                Logs.PushLog(SchedulingDocumentId, $"Descargando UUIDs [{Company.Rfc}]", true, "", eLogType.Information, eLogLevel.User);

                List<string> UUIDs = UUIDToDownloads.Select(item => item.UUID).ToList();
                // Parsing ignores case, but it throws if DocumentKey names no eDocumentType
                // member, and that exception lands in the catch below. A type other than CD_CFDI
                // or CD_METADATOS runs neither branch, so the method returns an empty list.
                eDocumentType documentType = (eDocumentType)Enum.Parse(typeof(eDocumentType), Document.DocumentKey, true);

                if (documentType == eDocumentType.CD_CFDI)
                {
                    // The invoice type is parsed from TipoComprobante with case-sensitive
                    // matching; DateTime.MinValue is passed for both dates and onlyCanceled is
                    // false.
                    WebScarping.DownloadAndImportXmlByUUIDs(UUIDs, DateTime.MinValue, DateTime.MinValue, invoiceType: (EntityObjects.Enums.SolicitudSAT.InvoiceType)Enum.Parse(typeof(EntityObjects.Enums.SolicitudSAT.InvoiceType), DownloadFields.TipoComprobante), onlyCanceled: false);
                    // Success is judged afterwards by looking each UUID up in the store, not by
                    // the scraping call.
                    HasDownloadedUUIDs += ProcessDownloadResults(UUIDToDownloads, Results, MetadatosSAT, UUIDToDownloadBAL, SchedulingDocumentId, Logs, false);
                }
                else if (documentType == eDocumentType.CD_METADATOS)
                {
                    WebScarping.DownloadAndImportMetadataByUUIDs(UUIDs, invoiceType: (EntityObjects.Enums.SolicitudSAT.InvoiceType)Enum.Parse(typeof(EntityObjects.Enums.SolicitudSAT.InvoiceType), DownloadFields.TipoComprobante));
                    // Passing true makes the check look in the metadata table instead of the CFDI
                    // store.
                    HasDownloadedUUIDs += ProcessDownloadResults(UUIDToDownloads, Results, MetadatosSAT, UUIDToDownloadBAL, SchedulingDocumentId, Logs, true);
                }
                // For example, 3 found out of 4 pending UUIDs logs "UUIDs descargados: 3 de 4".
                Logs.PushLog(SchedulingDocumentId, $"Finalizando proceso de descarga de UUIDs [{Company.Rfc}]", true, $"UUIDs descargados: {HasDownloadedUUIDs} de {UUIDToDownloads.Count}", eLogType.Information, eLogLevel.User);
            }
            catch (Exception ex)
            {
                Logs.PushLog(SchedulingDocumentId, $"Proceso de descarga [{Company.Rfc}]", false, $"UUIDS: {ex.Message}", eLogType.Error, eLogLevel.UserAndSupport);
                Results.Add(new DownloadResult(Document.Id, Company.CompanyId, false, $"UUIDS: {ex.Message}"));
            }
            return Results;
        }
        /// <summary>
        /// Walks the pending UUIDs after an import and adds one result for each, true only when the
        /// UUID now exists in the store (metadata or CFDI, chosen by IsMetadata). UUIDs that are
        /// found get marked downloaded so later runs skip them, while missing ones stay pending.
        /// Returns the number found; a UUID that appears twice in the list is checked and counted
        /// twice.
        /// </summary>
        private int ProcessDownloadResults(List<CLS_UUIDToDownload_Info> UUIDToDownloads, List<DownloadResult> Results,
       CLS_MetadatosSAT_BAL MetadatosSAT, CLS_UUIDToDownload_BAL UUIDToDownloadBAL, int SchedulingDocumentId, LogUUIDsBAL LogsUUIDs, bool IsMetadata)
        {
            int HasDownloadedUUIDs = 0;
            foreach (var UUIDToDownload in UUIDToDownloads)
            {
                DownloadResult Result = new DownloadResult(Document.Id, Company.CompanyId, false);
                bool Exist = false;
                if (IsMetadata)
                {
                    Exist = MetadatosSAT.ExistUUIDInMetadatos(UUIDToDownload.UUID);
                }
                else
                {
                    Exist = MetadatosSAT.ExistUUID(UUIDToDownload.UUID);
                }
                if (Exist)
                {
                    HasDownloadedUUIDs++;
                    Result.Result = true;
                    Result.Message = $"Descargado: {UUIDToDownload.UUID}";
                    UUIDToDownloadBAL.UpdateIsDownloadedByDownloadCenterTemplateFieldIdAndUUID(UUIDToDownload.DownloadCenterTemplateFieldId, UUIDToDownload.UUID);
                }
                else
                {
                    Result.Message = $"No descargado: {UUIDToDownload.UUID}";
                }
                Results.Add(Result);
                // Every UUID, found or not, gets its own user-level log entry carrying its result.
                LogsUUIDs.PushLog(SchedulingDocumentId, Result.Message, Result.Result, "", eLogType.Information, eLogLevel.User);
            }
            return HasDownloadedUUIDs;
        }

        #endregion
    }
}
