/*
 * Handles historical validation of user requests. When a scheduling document is processed as
 * historical, it checks the missing-invoice count, loads the matching central user request and
 * lists the missing invoices for the period, company RFC and invoice type. It then either
 * downloads and imports them by web scraping, marks the request complete when nothing is missing,
 * or leaves it ready for processing. Every outcome saves the request and then attempts daily
 * squaring. Change detection compares an original and a modified scheduled document, including
 * their companies through a custom comparer. Small helpers drop a request id from the download,
 * extraction and import queues.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Timers;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.SATWSProcess;

using Ionic.Zip;

using SATProcessCore.EntityObjects.DownloadCenter;

using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.SATProcess;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using ServerZeroCore.BusinessLayer;
using SATProcessCore.EntityObjects.SATProcess;
using System.Xml.Linq;
using System.Net.Http;
using System.Management;
using System.Runtime.InteropServices;

using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;
using SATProcessCore.BusinessLayer.SATWSProcess;
using HtmlAgilityPack;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {

        bool _bFirstExecution = true;
        List<CLS_SolicitudInfo> SolicitudesSat = new List<CLS_SolicitudInfo>();
        CLS_SolicitudesPendientes_BAL _SolicitudesPendientes = new CLS_SolicitudesPendientes_BAL();
        CLS_DescargasPendientes_BAL _DescargasPendientes = new CLS_DescargasPendientes_BAL();
        CLS_ExtraccionesPendientes_BAL _ExtraccionesPendientes = new CLS_ExtraccionesPendientes_BAL();
        CLS_ImportacionesPendientes_BAL _ImportacionesPendientes = new CLS_ImportacionesPendientes_BAL();

        List<CLS_SolicitudInfo> TempSolicitudes = new List<CLS_SolicitudInfo>();

        int TiempoEspera = 30000;

        string ConneccionCentral = CONFIG.SystemConnectionString;

        ServerZeroCore.BusinessLayer.CLS_Execution_BAL ExecutionBal = new ServerZeroCore.BusinessLayer.CLS_Execution_BAL();

        int StatSendErrorsInterval = 10;

        List<CLS_Analysis_Info> AnalysisList = new List<CLS_Analysis_Info>();

        bool ActiveSatWS = true;

        bool ActiveSatWebsite = true;

        bool EverythingIsOK = true;

        /// <summary>
        /// Two separate pending-request holders behind the same interface, one built for CFDI
        /// requests and one for metadata requests.
        /// </summary>
        IPendingUserRequests pendingCfdiUserRequests
            = new PendingCfdiUserRequests();

        IPendingUserRequests pendingMetadataUserRequests
            = new PendingMetadataUserRequests();

        /// <summary>
        /// Each stage has a pending and a failed variant that do the same thing: both remove the
        /// request's IdSolicitud from that stage's queue. A failed request therefore leaves the
        /// queue in the same state as a successful one.
        /// </summary>
        void RemovePendingDownload(CLS_SolicitudInfo x)
        {
            _DescargasPendientes.Remove(x.IdSolicitud);
        }

        void RemoveFailedDownload(CLS_SolicitudInfo x)
        {
            _DescargasPendientes.Remove(x.IdSolicitud);
        }

        void RemovePendingExtraction(CLS_SolicitudInfo x)
        {
            _ExtraccionesPendientes.Remove(x.IdSolicitud);
        }

        void RemoveFailedExtraction(CLS_SolicitudInfo x)
        {
            _ExtraccionesPendientes.Remove(x.IdSolicitud);
        }

        void RemovePendingImport(CLS_SolicitudInfo x)
        {
            _ImportacionesPendientes.Remove(x.IdSolicitud);
        }

        void RemoveFailedImport(CLS_SolicitudInfo x)
        {
            _ImportacionesPendientes.Remove(x.IdSolicitud);
        }

        /// <summary>
        /// Does work only for documents processed as HISTORICO. The outer catch swallows every
        /// exception except the integrity error, so a caller sees a failure only when the
        /// missing-invoice count is negative.
        /// </summary>
        private void ValidateHistoricalUserRequests(
            ProjectSettings projectSettings,
            CLS_SchedulingDocument_Info currentDocument,
            CLS_SolicitudUsuario_Info userRequest)
        {
            // Set just before the one exception that must reach the caller; the outer catch checks
            // it to tell that error apart from all others.
            bool throwException = false;

            try
            {
                bool explicitToThrow = currentDocument.ProcessAs ==
                    eProcessAs.HISTORICO;

                // Non-historical documents return at once, with no lookup, download or save.
                if(!explicitToThrow)
                {
                    return;
                }

                int totalMissingInvoices = projectSettings
                    .VerificacionCFDIBAL
                    .GetTotalMissingInvoices(userRequest);

                // A negative count is treated as inconsistent period data. It is the only
                // condition that escapes this method as an exception.
                if (totalMissingInvoices < 0)
                {
                    throwException = true;
                    throw new Exception("Error de integridad, revise el periodo abarcado en db.");
                }

                // Finds the central request by document id, invoice type and both dates. When
                // nothing matches, the method returns without logging or saving anything.
                CLS_SolicitudUsuario_Info currentUserRequest =

                    projectSettings.CentralSolicitudUsuario_BAL.GetUserRequestsByFilter(
                        currentDocument.Id,
                        userRequest.TipoComprobante,
                        userRequest.FechaInicial,
                        userRequest.FechaFinal);

                if (currentUserRequest == null)
                    return;

                SaveLog(currentUserRequest, eLogType.Information,
                    "Procesando Solicitud", string.Format(
                        "La solicitud de {0} se ha iniciado [Web Service]", userRequest.TipoComprobante));

                // Getting RFC and InvoiceType
                string RFCSolicitanteGlobal = currentDocument.Companies.FirstOrDefault().Rfc;

                SATProcessCore.BusinessLayer.MissingInvoices.CLS_MissingInvoices_BAL missingInvoicesBAL =

                    new SATProcessCore.BusinessLayer.MissingInvoices.CLS_MissingInvoices_BAL(
                        projectSettings.EbookConnectionString);

                List<SATProcessCore.EntityObjects.MissingInvoices.CLS_MissingInvoice_Info> missingInvoices =
                    new List<SATProcessCore.EntityObjects.MissingInvoices.CLS_MissingInvoice_Info>();

                // Only Emitidos counts as issued; any other invoice type is handled as received in
                // the lookup, in the scraping call and in the saved record.
                bool IsIssued = userRequest.TipoComprobante ==
                    CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;

                missingInvoices = missingInvoicesBAL.GetMissingInvoices(
                    userRequest.FechaInicial,
                    userRequest.FechaFinal,
                    RFCSolicitanteGlobal,
                    IsIssued
                    );

                // True only when the list is non-empty and every entry has Status false. For
                // example, 150 entries that are all Status false give true, while 150 entries with
                // one Status true give false.
                bool partialRequest = missingInvoices.Any()
                    && missingInvoices.All(x => x.Status == false);

                // Chooses the branch. With 80 missing invoices, scraping runs. With 150 all-false
                // entries, scraping runs because partialRequest is true. With 150 mixed entries,
                // the else branch leaves the request ready for processing. With 0 entries, the
                // request is completed with no download.
                if ((missingInvoices.Any() && missingInvoices.Count <= 100) || partialRequest)
                {
                    try
                    {
                        SATProcessCore.BusinessLayer.WebScraping.CLS_PhpWebScraping_BAL phpWebScraping_BAL =
                            new SATProcessCore.BusinessLayer.WebScraping.CLS_PhpWebScraping_BAL(
                                projectSettings.ProjectId,
                                projectSettings.EbookConnectionString,
                                "");

                        SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType invoiceType = (IsIssued) ?
                            SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Emited : SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Received;

                        // Downloads and imports the listed invoices by UUID. Any exception thrown
                        // here skips the success updates and the record below and goes to the
                        // inner catch.
                        phpWebScraping_BAL.DownloadAndImportXmlByUUIDs(
                            missingInvoices,
                            userRequest.FechaInicial,
                            userRequest.FechaFinal,
                            invoiceType,
                            partialRequest);

                        // Actualizando la solicitud si la descarga y la importación finalizan sin error
                        currentUserRequest.EstatusSolicitud =
                            CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;

                        // The success state is set only after the scraping call returns, so a
                        // failed download never reports Completado.
                        currentUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;

                        currentUserRequest.CheckSolicitudesSAT = true;
                        currentUserRequest.CheckCFDI = true;
                        currentUserRequest.PorcentajeDescarga = 100;
                        currentUserRequest.TotalComprobantes = userRequest.TotalComprobantes;
                        // The message counts only entries flagged Downloaded, which can be fewer
                        // than the number requested.
                        currentUserRequest.Mensaje = $"Se descargaron {missingInvoices.Count(x => x.Downloaded)} CFDIs faltantes";

                        // Builds an already finished web-scraping solicitud record linked to the
                        // user request through IdInterno. RFCEmisor is filled when the invoice
                        // type's underlying value is 0, and RFCReceptor is filled when the type is
                        // Recibidos. For example, 80 missing invoices with 75 downloaded give
                        // DownloadedInvoices "75", DownloadedMetadata "80", and a validation
                        // message built from 75 and 80.
                        CLS_SolicitudInfo downloadSolicitud = new CLS_SolicitudInfo()
                        {
                            IdSolicitud = Guid.NewGuid().ToString(),
                            IdSolicitudUsuario = currentUserRequest.IdInterno,
                            FechaSolicitud = Funciones.GetDateTimeNow(),
                            FechaInicial = userRequest.FechaInicial,
                            FechaFinal = userRequest.FechaFinal,
                            RFCSolicitante = RFCSolicitanteGlobal,
                            RFCEmisor = (int)(userRequest.TipoComprobante) == 0 ? RFCSolicitanteGlobal : "",
                            RFCReceptor = userRequest.TipoComprobante == Tipo_Comprobante.Recibidos ? RFCSolicitanteGlobal : "",
                            TipoSolicitud = "CFDI",
                            SplitByMetadata = true,
                            ByWebScraping = true,
                            EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado,
                            NumeroCFDIs = userRequest.TotalComprobantes,
                            ProjectId = userRequest.IdProject,
                            CodEstatus = "5000",
                            Mensaje = "Solicitud finalizada",
                            DownloadMethod = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod.WebScraping,
                            DownloadType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.Mixed,
                            DownloadedInvoices = $"{missingInvoices.Count(x => x.Downloaded)}",
                            DownloadedMetadata = $"{missingInvoices.Count}",
                            ImportationPercentage = $"100 %",
                            InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(
                                missingInvoices.Count(x => x.Downloaded), missingInvoices.Count),
                        };

                        projectSettings.Solicitud_BAL.Save(downloadSolicitud);

                        SaveLog(currentUserRequest, eLogType.Information,
                            "Procesando Solicitud", string.Format(
                                "La solicitud de {0} se ha completado [Web Service]", userRequest.TipoComprobante));
                    }
                    catch (Exception ex)
                    {
                        // A scraping failure stops the request and keeps the exception text as its
                        // message. It is still saved below, but daily squaring then does nothing
                        // because the status is not Completado.
                        currentUserRequest.EstatusSolicitud =
                            CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;

                        currentUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        currentUserRequest.Mensaje = ex.Message;

                        SaveLog(currentUserRequest,
                            eLogType.Error,
                            "Deteniendo Solicitud",
                            string.Format(
                                "La solicitud de {0} se ha detenido [Web Service]", userRequest.TipoComprobante),
                            false);
                    }
                }
                else
                {
                    // no items to download
                    if (!missingInvoices.Any())
                    {
                        // An empty missing list needs no download, so the request is closed as
                        // complete with full percentage.
                        currentUserRequest.EstatusSolicitud =
                            CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;

                        currentUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;

                        currentUserRequest.CheckSolicitudesSAT = true;
                        currentUserRequest.CheckCFDI = true;
                        currentUserRequest.PorcentajeDescarga = 100;
                        currentUserRequest.Mensaje = "No se encontraron comprobantes faltantes en el periodo";
                        currentUserRequest.TotalComprobantes = userRequest.TotalComprobantes;
                        SaveLog(currentUserRequest, eLogType.Information,
                            "Procesando Solicitud", string.Format(
                                "La solicitud de {0} se ha completado [Web Service]", userRequest.TipoComprobante));
                    }
                    else
                    {
                        // more than 100 items to download
                        currentUserRequest.EstatusSolicitud =
                            CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;

                        // Large sets that are not partial are not downloaded here. The request is
                        // only moved to ReadyForProcess with the total count copied over.
                        currentUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                        currentUserRequest.TotalComprobantes = userRequest.TotalComprobantes;
                    }
                }

                // Runs after all three branches, so every outcome that reaches this point is
                // persisted before squaring is attempted.
                projectSettings.CentralSolicitudUsuario_BAL.Save(currentUserRequest);

                //Execute the daily squaring by invoice type (if it is a scheduled document/user request)
                ExecuteDailySquaringByInvoiceType(currentUserRequest, projectSettings);
            }
            catch (Exception ex)
            {
                // Only the integrity error is rethrown; lookup, scraping-setup or save failures
                // end silently here.
                if(throwException)
                    throw ex;
            }
        }

        /// <summary>
        /// Runs the metadata-versus-CFDI squaring and the missing-CFDI import for the request's
        /// period. It acts only for scheduled, completed requests with a positive scheduled
        /// document id. Every exception is swallowed by the empty catch.
        /// </summary>
        private void ExecuteDailySquaringByInvoiceType(CLS_SolicitudUsuario_Info userRequest, ProjectSettings projectSettings)
        {
            if (userRequest == null ||
                !userRequest.IsScheduled ||
                userRequest.ScheduledDocumentID <= 0 ||
                userRequest.EstatusSolicitud != CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado)
            {
                return;
            }

            try
            {
                CLS_SchedulingDocument_Info scheduledDocument = projectSettings.StandardSchedulingDocumentBAL.GetScheduledDocument(userRequest.ScheduledDocumentID);

                if (scheduledDocument == null)
                {
                    return;
                }

                // Picks the company whose CompanyId equals the project id. If none matches,
                // reading Rfc throws, the empty catch absorbs it, and no squaring runs.
                string companyRFC = scheduledDocument.Companies.Find(x => x.CompanyId == projectSettings.ProjectId).Rfc;
                // An underlying type value of 0 maps to Issued; every other value maps to
                // Received.
                eInvoiceType invoiceType = (int)userRequest.TipoComprobante == 0 ? eInvoiceType.Issued : eInvoiceType.Received;


                //Daily squaring by invoice type
                CLS_CuadresDiariosBAL squaringBAL = new CLS_CuadresDiariosBAL(projectSettings.EbookConnectionString);
                CLS_CFDIsFaltantesBAL missingCFDIsBAL = new CLS_CFDIsFaltantesBAL(projectSettings.EbookConnectionString);

                bool flatDates = Funciones.AreDatesFlat(userRequest.FechaInicial, userRequest.FechaFinal);
                int flatMinutes = flatDates ? 1 : 0; //1 minute if it is flat
                // TimeSpan(hours, minutes, seconds) is used here, so a flat range gets one second
                // added to its span and a non-flat range gets nothing.
                TimeSpan difference = (userRequest.FechaFinal - userRequest.FechaInicial).Add(new TimeSpan(0, 0, flatMinutes));
                // The early exit applies only to non-flat ranges, so a non-flat span of one day or
                // less is skipped. A flat range continues whatever its length.
                if (difference.TotalDays <= 1 && !flatDates)
                {
                    //If the UserRequest has dates within the same day and it is not flat we cannot execute the squaring
                    return;
                }

                bool startDateIsFlat = Funciones.IsStartDateFlat(userRequest.FechaInicial);
                bool endDateIsFlat = Funciones.IsEndDateFlat(userRequest.FechaFinal);

                // A flat start date is kept as it is. A non-flat start moves to one day after the
                // value GetFlatStartDate returns, and a non-flat end moves to one day before
                // GetFlatEndDate's value, narrowing the range on each non-flat side.
                DateTime flatStartDate = startDateIsFlat ? userRequest.FechaInicial : Funciones.GetFlatStartDate(userRequest.FechaInicial).AddDays(1);
                DateTime flatEndDate = endDateIsFlat ? userRequest.FechaFinal : Funciones.GetFlatEndDate(userRequest.FechaFinal).AddDays(-1);

                // Both imports below use the same adjusted range, RFC and invoice type. The
                // squaring import runs before the missing-CFDI import.
                squaringBAL.ImportarCuadresDiariosMetadatosVsCFDIsPorTipoComprobante(flatStartDate, flatEndDate, companyRFC, invoiceType, 0);

                missingCFDIsBAL.ImportarCFDIsFaltantesPorTipoComprobante(flatStartDate, flatEndDate, companyRFC, invoiceType, 0);

            }
            catch
            {
            }
        }

        #region [Download from scheduled documents impacts]

        /// <summary>
        /// Used by Except to find companies that differ. Equals returns true only when none of the
        /// tracked fields changed, and it also writes the result into Changed on both arguments.
        /// Because the hash is CompanyId, Except only calls Equals for companies sharing an id; a
        /// modified company whose id is absent from the original list is returned without Equals
        /// running on it.
        /// </summary>
        private class ScheduledCompanyComparer : IEqualityComparer<CLS_SchedulingCompanies_Info>
        {
            public bool Equals(CLS_SchedulingCompanies_Info x, CLS_SchedulingCompanies_Info y)
            {
                bool comparison;
                bool statusChangedFrom = x.Status != y.Status;
                bool downloadStatusChangedFrom = x.DownloadStatus != y.DownloadStatus;
                bool verificationStatusChangedFrom = x.VerificationStatus != y.VerificationStatus;
                bool progressPercentageChangedFrom = x.ProgressPorcentage != y.ProgressPorcentage;

                // Information counts as changed only when both values are non-blank and differ
                // ignoring case. For example, "" versus "Error" counts as unchanged, while "ok"
                // versus "OK" is also unchanged.
                if (string.IsNullOrWhiteSpace(x.Information) && string.IsNullOrWhiteSpace(y.Information))
                {
                    comparison = false;
                }
                else if (string.IsNullOrWhiteSpace(x.Information))
                {
                    comparison = false;
                }
                else if (string.IsNullOrWhiteSpace(y.Information))
                {
                    comparison = false;
                }
                else
                {
                    comparison = !x.Information.Equals(y.Information, StringComparison.OrdinalIgnoreCase);
                }

                bool informationChangedFrom = comparison;
                bool startDateChangedFrom = x.StartDate != y.StartDate;
                bool endDateChangedFrom = x.EndDate != y.EndDate;

                bool someChangedFrom = statusChangedFrom || downloadStatusChangedFrom ||
                        verificationStatusChangedFrom || progressPercentageChangedFrom ||
                        informationChangedFrom || startDateChangedFrom || endDateChangedFrom;

                x.Changed = someChangedFrom;
                y.Changed = someChangedFrom;

                return !someChangedFrom;
            }

            public int GetHashCode(CLS_SchedulingCompanies_Info obj)
            {
                return obj.CompanyId.GetHashCode();
            }
        }

        /// <summary>
        /// Compares document-level status, download status, verification status, progress and
        /// Information, then compares companies through ScheduledCompanyComparer. The Changed flags
        /// on the modified companies are updated as a side effect.
        /// </summary>
        private bool CanSaveTheScheduledDocumentForChanges(CLS_SchedulingDocument_Info originalDocument, CLS_SchedulingDocument_Info modifiedDocument, int currentProjectId)
        {
            try
            {
                bool comparison = false;
                bool documentStatusChangedFrom = originalDocument.Status != modifiedDocument.Status;
                bool downloadStatusChangedFrom = originalDocument.DownloadStatus != modifiedDocument.DownloadStatus;
                bool verificationStatusChangedFrom = originalDocument.VerificationStatus != modifiedDocument.VerificationStatus;
                bool progressPercentageChangedFrom = originalDocument.ProgressPorcentage != modifiedDocument.ProgressPorcentage;

                if (string.IsNullOrWhiteSpace(originalDocument.Information) && string.IsNullOrWhiteSpace(modifiedDocument.Information))
                {
                    comparison = false;
                }
                else if (string.IsNullOrWhiteSpace(originalDocument.Information))
                {
                    comparison = false;
                }
                else if (string.IsNullOrWhiteSpace(modifiedDocument.Information))
                {
                    comparison = false;
                }
                else
                {
                    comparison = !originalDocument.Information.Equals(modifiedDocument.Information, StringComparison.OrdinalIgnoreCase);
                }

                bool informationChangedFrom = comparison;

                bool someChangedFrom = documentStatusChangedFrom || downloadStatusChangedFrom ||
                    verificationStatusChangedFrom || progressPercentageChangedFrom ||
                    informationChangedFrom;

                // Except is deferred; the comparer runs, and the Changed flags are written, only
                // when ToList enumerates it below.
                IEnumerable<CLS_SchedulingCompanies_Info> someItems =
                    modifiedDocument.Companies.Except(originalDocument.Companies, new ScheduledCompanyComparer());

                List<CLS_SchedulingCompanies_Info> someChanges = someItems?.ToList();

                // When no company differs, the current project's company is flagged Changed and
                // put in the list. The list is therefore non-empty at the return, so the method
                // returns true whenever execution gets there. A missing current-project company
                // throws here and is rethrown by the catch.
                if (someChanges == null || !someChanges.Any())
                {
                    CLS_SchedulingCompanies_Info companyItem = modifiedDocument.Companies.Find(x => x.CompanyId == currentProjectId);
                    companyItem.Changed = true;
                    someChanges = new List<CLS_SchedulingCompanies_Info>() { companyItem };
                }

                return someChangedFrom || someChanges.Any();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

    }
}
