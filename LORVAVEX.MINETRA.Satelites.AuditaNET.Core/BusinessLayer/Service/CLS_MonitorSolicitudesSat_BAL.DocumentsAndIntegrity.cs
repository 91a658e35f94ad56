/*
 * Runs three background jobs of the monitor service. DownloadDocuments runs one scheduled document
 * download across its selected companies, marks each company and the document in progress and then
 * FINISHED or DOWNLOAD_ERROR, and stores status through the scheduling business object it is
 * given. For one-shot runs it also reports a result summary through a notification start/end pair.
 * CheckIntegrityOfUserRequests calls VerificateUserRequestsAndSatRequestsStatus for each monitored
 * project, which marks a user request completed when its helpers say its work is done or when no
 * SAT requests remain for it. CheckPendientRequestsBeforeProcess removes entries from the shared
 * pending list that are already in the download, extraction or import list with an active or
 * failed status, then logs each list's size per project.
 */
#region FrameworkClasses

using System;
using System.Collections.Generic;
using System.Linq;

#endregion

#region Resources
using System.Data;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

using System.Net.Mail;

#endregion




using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.ServiceProcess;
using System.IO.Compression;
using System.Dynamic;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using SATProcessCore.Global;


using SATProcessCore;
using System.Management;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.DataLayer.Permissions;
using AZCopyStorage;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        /// <summary>
        /// Downloads every selected company that is not already FINISHED and whose project is
        /// found, and records results per company and per document. A company failure is caught and
        /// kept as an error row, so the loop goes on to the next company. A failure outside the
        /// loop, such as an empty company list, marks the document DOWNLOAD_ERROR and is rethrown.
        /// The finally block still saves the document and runs the follow-up steps.
        /// </summary>
        private void DownloadDocuments(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocument, SATProcessCore.BusinessLayer.DownloadCenter.CLS_StandardSchedulingDocument StandardSchedulingDocumentBal)
        {
            CLS_Notifications_BAL oCLS_Notifications_BAL = null;

            CLS_StartProcess_Info StartProcess = null;

            CLS_ResultadoProceso_Info ResultadoProceso = null;

            // Only ONESHOT executions get a notification process and a result summary. For other
            // execution types these three variables stay null, and every later use checks for null
            // first.
            if (SchedulingDocument.ExecutionType == SATProcessCore.EntityObjects.Enums.DownloadCenter.eExecutionType.ONESHOT)
            {
                oCLS_Notifications_BAL = new CLS_Notifications_BAL();
                StartProcess = oCLS_Notifications_BAL.StartProcess();
                ResultadoProceso = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER");

            }

            try
            {

                // The document is marked INPROGRESS and stored before validation. If the company
                // check below fails, the outer catch replaces this status with DOWNLOAD_ERROR.
                SchedulingDocument.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS;
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status);

                // A null or empty company list stops the whole run. The outer catch stores this
                // message as the document result.
                if (SchedulingDocument.Companies == null || SchedulingDocument.Companies.Count() <= 0)
                {
                    throw new Exception("No se seleccionaron las compañías para la descarga de documentos.");
                }

                // These helpers are created once and reused for every failing company in the loop
                // below.
                SATProcessCore.BusinessLayer.Interfaces.IExceptionsDictionary ExceptionsDictionaryBal = new SATProcessCore.BusinessLayer.CLS_ExceptionsDictionary_BAL();
                SATProcessCore.DataLayer.Permissions.IPermissions PermissionsBAL = SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
                SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType DocumentTypeBAL = new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DocumentType_BAL("");

                //Se busca la configuración de la PlantillaDescargaMasiva
                SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFields = ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DownloadCenterTemplateFields_BAL("")).GetEntityObjectByIdDocumentoProgramado(SchedulingDocument.Id);

                // Holds one error row per failed company. Its count later decides the document's
                // final status and the number in the summary.
                List<CLS_ResultadoProceso_Info.CLS_FieldRelation_Info> FieldRelations = new List<CLS_ResultadoProceso_Info.CLS_FieldRelation_Info>();

                // Companies already FINISHED are skipped, so a rerun retries only the pending or
                // failed ones. A company whose project lookup returns null is skipped without an
                // error row, a status change or an EndDate.
                foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info SchedulingCompanies in SchedulingDocument.Companies)
                {
                    //#Verificar Si ya se termino la descarga de esta compañia omitir la descarga de la misma compañía

                    if (SchedulingCompanies.Status != SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)
                    {
                        // The project gives the eBook connection string used for this company's
                        // download and the name written into its error row.
                        SATProcessCore.EntityObjects.Permissions.Project ProjectInfo = PermissionsBAL.GetProjectById(SchedulingCompanies.CompanyId, "");

                        if (ProjectInfo != null)
                        {
                            try
                            {

                                // The start date and INPROGRESS status are stored before the
                                // download starts, so the stored record shows the company as
                                // running while it downloads.
                                SchedulingCompanies.StartDate = SATProcessCore.Global.Funciones.GetDateTimeNow();
                                SchedulingCompanies.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.INPROGRESS;
                                StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatusAndStartDate(SchedulingCompanies.Id, SchedulingCompanies.Status, SchedulingCompanies.StartDate);

                                // A new download business object is built for each company with
                                // that project's connection string. It returns one result per
                                // document.
                                List<SATProcessCore.EntityObjects.DownloadCenter.DownloadDocumentResult> ListDownloadDocumentResult = ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadDocuments)new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DownloadDocuments_BAL(ProjectInfo.EbookConnectionString)).DownloadDocuments(SchedulingDocument, SchedulingCompanies, DownloadCenterTemplateFields);

                                // All three statuses are FINISHED only when every result
                                // succeeded. Progress is the share of successes in integer
                                // arithmetic: 3 of 4 gives 3*100/4 = 75, and 2 of 3 gives 200/3 =
                                // 66 after truncation.
                                SchedulingCompanies.Status = ListDownloadDocumentResult.All(x => x.Result) ? SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED : SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                                SchedulingCompanies.ProgressPorcentage = ((ListDownloadDocumentResult.Count(x => x.Result)) * 100) / ListDownloadDocumentResult.Count;
                                SchedulingCompanies.DownloadStatus = ListDownloadDocumentResult.All(x => x.Result) ? SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED : SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                                SchedulingCompanies.VerificationStatus = ListDownloadDocumentResult.All(x => x.Result) ? SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED : SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;

                                // This call writes only Status. Progress, DownloadStatus and
                                // VerificationStatus stay on the in-memory company and feed the
                                // document totals in the outer finally.
                                StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatus(SchedulingCompanies.Id, SchedulingCompanies.Status);
                                // Throwing here sends a partial failure into the catch below, so
                                // it is recorded the same way as a download that threw.
                                if (SchedulingCompanies.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR)
                                {
                                    throw new Exception("Uno o más documentos no se descargaron correctamente.");
                                }
                                SchedulingCompanies.Result = "Ok";
                            }
                            catch (Exception ex)
                            {
                                // Any failure leaves the company at DOWNLOAD_ERROR. If the
                                // download call itself threw, the progress and sub-statuses keep
                                // the values they had before this attempt.
                                SchedulingCompanies.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                                StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatus(SchedulingCompanies.Id, SchedulingCompanies.Status);

                                SATProcessCore.EntityObjects.CLS_ExceptionsDictionary_Info ExceptionsDictionaryInfo = null;

                                // The user-facing text starts as a generic support message. Only
                                // the match below changes it.
                                SATProcessCore.EntityObjects.CLS_ExceptionsDictionary_Info CLS_ExceptionsDictionary_Info = new SATProcessCore.EntityObjects.CLS_ExceptionsDictionary_Info()
                                {
                                    Description = "Error no identificado, por favor póngase en contacto con el soporte técnico de Grupo LORVAVEX Tecnología.",
                                };


                                // One exact exception message is replaced by a text saying the
                                // session could not be started. Any other message keeps the
                                // generic text.
                                if (ex.Message.Equals("RequestOpinion: OpinionCumplimiento: OpinionCumplimiento"))
                                {
                                    CLS_ExceptionsDictionary_Info.Description = "No se logro iniciar la sesión correctamente";
                                }

                                if (ExceptionsDictionaryInfo != null)
                                {
                                    CLS_ExceptionsDictionary_Info = ExceptionsDictionaryBal.GetEntityObjectByCode(ExceptionsDictionaryInfo.Code.Trim());

                                    if (CLS_ExceptionsDictionary_Info == null)
                                    {
                                        CLS_ExceptionsDictionary_Info = ExceptionsDictionaryInfo;
                                        ExceptionsDictionaryBal.Save(ExceptionsDictionaryInfo);
                                    }
                                }

                                // The company result shows the user-facing description. The raw
                                // exception text goes only into DetData4 of the error row.
                                SchedulingCompanies.Result = CLS_ExceptionsDictionary_Info.Description;

                                // Error row layout: DetData0 is the project name, DetData1 the
                                // document type name, DetData2 the description, DetData3 the time
                                // in 12-hour format with AM/PM, and DetData4 the raw exception
                                // message.
                                CLS_ResultadoProceso_Info.CLS_FieldRelation_Info ResultadoProcesoInfo = new CLS_ResultadoProceso_Info.CLS_FieldRelation_Info();
                                ResultadoProcesoInfo.DetData0 = ProjectInfo.Name.Trim();
                                ResultadoProcesoInfo.DetData2 = CLS_ExceptionsDictionary_Info.Description;
                                ResultadoProcesoInfo.DetData3 = SATProcessCore.Global.Funciones.GetDateTimeNow().ToString("dd-MM-yyyy hh:mm:ss tt");
                                ResultadoProcesoInfo.DetData4 = ex.Message;

                                // The document type is looked up again for each failing company.
                                // When it is not found, DetData1 stays unset.
                                SATProcessCore.EntityObjects.DownloadCenter.CLS_DocumentType_Info DocumentTypeInfo = DocumentTypeBAL.GetEntityObjectByDocumentKey(SchedulingDocument.DocumentKey);
                                if (DocumentTypeInfo != null)
                                {
                                    ResultadoProcesoInfo.DetData1 = DocumentTypeInfo.Name;
                                }

                                FieldRelations.Add(ResultadoProcesoInfo);


                            }
                            finally
                            {
                                // EndDate is set for every attempted company, whether it succeeded
                                // or failed. This call does not store it.
                                SchedulingCompanies.EndDate = SATProcessCore.Global.Funciones.GetDateTimeNow();
                            }
                        }
                    }
                }


                // Error rows are attached only to the ONESHOT summary. Other runs use only their
                // count.
                if (ResultadoProceso != null)
                {
                    ResultadoProceso.FieldsRelations = FieldRelations;
                }

                // Each failed company adds exactly one row, so this is the number of failed
                // companies.
                int ResultadosError = (FieldRelations == null || FieldRelations.Count <= 0) ? 0 : FieldRelations.Count(); //Aqui se obtienen el numero de descargas erroneas
                if (ResultadoProceso != null)
                {
                    ResultadoProceso.Caption = "Resumen de los errores de las descargas de documentos.";
                    ResultadoProceso.Description = String.Format("Se encontraron {0} descarga(s) fallida(s).", ResultadosError);
                    ResultadoProceso.Data0 = ResultadosError.ToString();
                    ResultadoProceso.SuccessExecution = true;
                }

                // With no failures the result is "Ok". Otherwise it is the count text: for two
                // failures it reads "Se encontraron 2 descarga(s) fallida(s).", built from the
                // summary when one exists, or formatted again here when it does not.
                SchedulingDocument.Result = ResultadosError > 0 ? ResultadoProceso != null ? ResultadoProceso.Description : String.Format("Se encontraron {0} descarga(s) fallida(s).", ResultadosError) : "Ok";

                // A single failed company makes the whole document DOWNLOAD_ERROR.
                SchedulingDocument.Status = ResultadosError > 0 ? SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR : SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED;
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status);

            }
            catch (Exception ex)
            {
                // Reached only for errors raised outside the per-company handling, such as the
                // empty company check, the helper setup, the template lookup or the document
                // status updates.
                SchedulingDocument.Status = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status);
                SchedulingDocument.Result = ex.Message;

                if (ResultadoProceso != null)
                {
                    // The summary takes the exception message and is marked unsuccessful, so
                    // EndProcess reports a failed run.
                    ResultadoProceso.Description = ex.Message;
                    ResultadoProceso.SuccessExecution = false;
                }


                throw ex;
            }
            finally
            {

                // This runs even when the try above threw. If Companies is null or empty, the
                // company aggregates are skipped and the rest of this block still runs.
                if (SchedulingDocument.Companies != null && SchedulingDocument.Companies.Any())
                {
                    // Document progress is the mean of all companies, including those skipped in
                    // this run, with whatever values they hold. For example, companies at 100, 50
                    // and 0 average to 50.
                    SchedulingDocument.ProgressPorcentage = SchedulingDocument.Companies.Average(x => x.ProgressPorcentage);
                    SchedulingDocument.DownloadStatus = SchedulingDocument.Companies.All(x => x.DownloadStatus == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED) ? SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED : SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                    SchedulingDocument.VerificationStatus = SchedulingDocument.Companies.All(x => x.VerificationStatus == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED) ? SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED : SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.DOWNLOAD_ERROR;
                }

                // The document is saved after the totals and before the notification closes, so
                // the stored record holds the final status.
                StandardSchedulingDocumentBal.SaveSchedulingDocument(SchedulingDocument);

                if (oCLS_Notifications_BAL != null)
                {
                    // Closes the process opened at the start. This happens only for ONESHOT runs.
                    oCLS_Notifications_BAL.EndProcess(StartProcess, ResultadoProceso);
                }



                // Steps that run only on success. The document this run reschedules also becomes
                // FINISHED. For manual runs, the TEMP/TASKEXEC/<SchedulingKey>.date file under the
                // application base directory is deleted, and a failed delete is ignored.
                if (SchedulingDocument.Status == SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus.FINISHED)
                {
                    if (SchedulingDocument.RescheduledDocumentId > 0)
                        StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.RescheduledDocumentId, SchedulingDocument.Status);

                    if (SchedulingDocument.Manual)
                    {
                        string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP", "TASKEXEC", SchedulingDocument.SchedulingKey + ".date");
                        if (File.Exists(path))
                        {
                            try
                            {
                                File.Delete(path);
                            }
                            catch
                            {

                            }
                        }
                    }


                }

                // The reschedule notification is sent whenever a rescheduled document id is set,
                // whether or not this run succeeded.
                if (SchedulingDocument.RescheduledDocumentId > 0)
                {
                    StandardSchedulingDocumentBal.SendRescheduleNotification(SchedulingDocument, false);
                }

                // Recurring runs check for preregistrations after every run, whatever its outcome.
                if (SchedulingDocument.ExecutionType == SATProcessCore.EntityObjects.Enums.DownloadCenter.eExecutionType.RECURRENTE)
                {
                    StandardSchedulingDocumentBal.CheckPreregistrationsExist(SchedulingDocument);
                }

            }
        }

        /// <summary>
        /// Checks each monitored project in turn. The first exception stops the remaining projects
        /// and is only logged under IntegrityTask. The finally block runs even after the return: it
        /// sleeps for the configured Integrity time and then clears _bCheckIntegrity, so the flag
        /// stays set during the run and the wait.
        /// </summary>
        private void CheckIntegrityOfUserRequests()
        {

            try
            {

                foreach (var ProjectSetting in SATProcessCore.Global.CLS_ServiceSettings.ProjectsMonitored.Values)
                {
                    VerificateUserRequestsAndSatRequestsStatus(ProjectSetting);
                }
                return;
            }
            catch (Exception ex)
            {
                SATProcessCore.Global.Funciones.Log("CheckIntegrityOfUserRequests: " + ex.Message, "IntegrityTask");
            }
            finally
            {
                // The sleep blocks the calling thread before the flag is cleared.
                System.Threading.Thread.Sleep(this.TaskConfigurationBAL.GetSleepTime(SATProcessCore.EntityObjects.Enums.TaskCode.Integrity));
                _bCheckIntegrity = false;
            }
        }


        /// <summary>
        /// Loads the project's user requests that are not completed, reads each one again by
        /// IdInterno, and decides whether to complete it. verifyComplete is passed only to the
        /// scheduled-request helper. The fixed 5-second pause at the end makes each project's check
        /// take at least that long.
        /// </summary>
        private void VerificateUserRequestsAndSatRequestsStatus(SATProcessCore.BusinessLayer.Service.ProjectSettings project, bool verifyComplete = false)
        {

            var userRequests = project.CentralSolicitudUsuario_BAL.GetAllUserRequestWithoutCompleted(project.ProjectId);
            foreach (var centralRequest in userRequests)
            {

                // Finds the list entry with the same IdInterno, ignoring case, so the loaded list
                // can be updated along with the stored record.
                var realRequest = userRequests.Find(x => x.IdInterno.Equals(centralRequest.IdInterno, StringComparison.OrdinalIgnoreCase));
                // A fresh stored copy of the request. All the checks below read this copy.
                var userRequest = project.CentralSolicitudUsuario_BAL.GetEntityObjectByIdInterno(centralRequest.IdInterno);

                bool toComplete = false;
                // A stopped or processing request that is not a check goes to a completion helper,
                // scheduled or not. The helper returns whether the request should be marked
                // complete.
                if ((userRequest.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido
                    || userRequest.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando)
                    && !userRequest.IsACheck)
                {
                    if (userRequest.IsScheduled)
                    {
                        toComplete = this.CompleteScheduledUserRequest(userRequest, project, verifyComplete);
                    }
                    else
                    {
                        toComplete = this.CompleteUserRequest(userRequest, project);
                    }
                }
                else
                {
                    // Any other request is completed when no SAT requests exist for its IdInterno
                    // and it is not already Completado.
                    toComplete = !project.Solicitud_BAL.GetRequestsInfoByIDRequest(centralRequest.IdInterno).Any()
                        && userRequest.EstatusSolicitud != CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                }

                if (toComplete)
                {
                    // Completion sets Completado and Done and clears the message. The list entry
                    // gets the same two statuses, but only the stored copy is saved.
                    userRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                    userRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;
                    userRequest.Mensaje = string.Empty;

                    realRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                    realRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;

                    project.CentralSolicitudUsuario_BAL.Save(userRequest);

                    // A historic request also has its historical follow-up finished, after it is
                    // saved.
                    if (userRequest.IsAHistoric)
                    {
                        this.FinishHistoricalUserRequests(project, userRequest);
                    }

                    // A completed scheduled child with a parent id lets the parent be completed
                    // through the reschedule logic. A parent that is not found is ignored.
                    if (userRequest.IsScheduled && !string.IsNullOrWhiteSpace(userRequest.ParentUserRequest))
                    {
                        CLS_SolicitudUsuario_Info parentUserRequest = project.CentralSolicitudUsuario_BAL.GetEntityObjectByIdInterno(userRequest.ParentUserRequest);

                        if (parentUserRequest != null)
                        {
                            project.RescheduleBAL.CompleteParentRequest(parentUserRequest);
                        }


                    }

                }
            }

            Thread.Sleep(5000);
        }


        /// <summary>
        /// For each stage list (download, extraction, import), entries with the stage's active
        /// status have their match in _SolicitudesPendientes removed, and entries with a failure
        /// status are removed from it directly. Then each list's count per project is logged
        /// against its configured limit. Any exception in the outer block quietly stops the
        /// remaining stages. Each logging loop has its own empty catch, so a logging error does not
        /// stop the stages that follow.
        /// </summary>
        private void CheckPendientRequestsBeforeProcess()
        {
            try
            {
                #region Internal Download List Manual

                #region Descargando => Descargas Pendientes

                CLS_SolicitudInfo solicitud;

                SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Descargando;

                // A request already downloading is no longer pending. Its pending entry is looked
                // up by Id and ProjectId and removed when found.
                List<CLS_SolicitudInfo> toRemove = _DescargasPendientes.GetAll(false)
                                                                       .FindAll(x => x.EstatusAuditaNET == status);

                foreach (var solicitudSAT in toRemove)
                {
                    solicitud = _SolicitudesPendientes.FindByIdAndIdProject(solicitudSAT.Id, solicitudSAT.ProjectId);

                    if (solicitud != null)
                        _SolicitudesPendientes.Remove(solicitud.IdSolicitud);
                }

                #region Descargada => Pendiente

                status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Descargada;

                List<CLS_SolicitudInfo> doneSolicitudesSAT = _DescargasPendientes.GetAll(false)
                                                                                 .FindAll(x => x.EstatusAuditaNET == status);

                if (doneSolicitudesSAT.Any())
                {
                    doneSolicitudesSAT.ForEach(delegate(CLS_SolicitudInfo s)
                    {
                    });
                }

                // Download failure statuses are DescargaFallida, ErrorInterno, Detenido and
                // Descartada. These entries are removed by their own IdSolicitud, with no lookup.
                List<CLS_SolicitudInfo> errorsSAT = _DescargasPendientes.GetAll(false)
                                                                        .FindAll(predicate =>
                                                                                 {
                                                                                     var status1 = predicate.EstatusAuditaNET;

                                                                                     var targets = new List<SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status> {
																										   SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.DescargaFallida,
																										   SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ErrorInterno,
                                                                                                           SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido,
																										   SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Descartada
																									   };

                                                                                     return targets.Contains(status1);
                                                                                 });

                if (errorsSAT.Any())
                {
                    errorsSAT.ForEach(delegate(CLS_SolicitudInfo s)
                    {
                        bool success = _SolicitudesPendientes.Remove(s.IdSolicitud);

                        string message = string.Format("{0}: DownloadList => Removed (BadStatus)",
                                                       s.Id.ToString().PadLeft(5, '0'));
                    });
                }

                try
                {
                    // For each monitored project, logs its download count against
                    // ParallelDownloads. For example, 3 with a limit of 5 gives "3 of 5 requests
                    // in the list", and 0 gives "Empty list (0/5)". The limit is only reported
                    // here, not enforced.
                    foreach (KeyValuePair<int, SATProcessCore.BusinessLayer.Service.ProjectSettings> pair in CLS_ServiceSettings.ProjectsMonitored)
                    {
                        int id;
                        id = pair.Key;

                        int count = _DescargasPendientes.Count(id);
                        int limit = ConfigurationInfo.ParallelDownloads;

                        string message = count <= 0 ? string.Format("Empty list (0/{0})", limit) : string.Format("{0} of {1} requests in the list", count, limit);

                        Funciones.Log(string.Format("DownloadList [{0}]: {1}", id, message), "InternalLists");
                    }
                }
                catch
                {
                }

                #endregion

                #endregion

                #endregion

                #region Extrayendo => Extracciones Pendientes

                // Same reconciliation for extraction: requests already extracting leave the
                // pending list.
                status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Extrayendo;

                List<CLS_SolicitudInfo> actualesSAT = _ExtraccionesPendientes.GetAll(false)
                                                                             .FindAll(x => x.EstatusAuditaNET == status);

                foreach (var solicitudSAT in actualesSAT)
                {
                    solicitud = _SolicitudesPendientes.FindByIdAndIdProject(solicitudSAT.Id, solicitudSAT.ProjectId);

                    if (solicitud != null)
                        _SolicitudesPendientes.Remove(solicitud.IdSolicitud);
                }

                #region Extraido => Pendiente

                status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Extraido;

                List<CLS_SolicitudInfo> extractedSolicitudesSAT = _ExtraccionesPendientes.GetAll(false)
                                                                                         .FindAll(x => x.EstatusAuditaNET == status);

                if (extractedSolicitudesSAT.Any())
                {
                    extractedSolicitudesSAT.ForEach(delegate(CLS_SolicitudInfo s)
                    {
                    });
                }

                // Extraction failure statuses are ExtraccionFallida, ErrorInterno and Detenido.
                // Unlike downloads, Descartada is not included.
                List<CLS_SolicitudInfo> failedExractionsSAT = _ExtraccionesPendientes.GetAll(false)
                                                                                      .FindAll(predicate =>
                                                                                               {
                                                                                                   var status1 = predicate.EstatusAuditaNET;

                                                                                                   var targets = new List<SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status> {
																										   SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ExtraccionFallida,
																										   SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ErrorInterno,
																										   SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido
																									   };

                                                                                                   return targets.Contains(status1);
                                                                                               });

                if (failedExractionsSAT.Any())
                {
                    failedExractionsSAT.ForEach(delegate(CLS_SolicitudInfo s)
                    {
                        bool success = _SolicitudesPendientes.Remove(s.IdSolicitud);

                        string message = string.Format("{0}: ExtractionList => Removed (BadStatus)",
                                                       s.Id.ToString().PadLeft(5, '0'));
                    });
                }

                try
                {
                    // Logs each project's extraction count against ParallelExtractions, in the
                    // same message format as the download log.
                    foreach (KeyValuePair<int, SATProcessCore.BusinessLayer.Service.ProjectSettings> pair in CLS_ServiceSettings.ProjectsMonitored)
                    {
                        int id;
                        id = pair.Key;

                        int count = _ExtraccionesPendientes.Count(id);
                        int limit = ConfigurationInfo.ParallelExtractions;

                        string message = count <= 0 ? string.Format("Empty list (0/{0})", limit)
                                                  : string.Format("{0} of {1} requests in the list", count, limit);

                        Funciones.Log(string.Format("ExtractionList [{0}]: {1}", id, message), "InternalLists");
                    }
                }
                catch
                {
                }

                #endregion

                #endregion

                #region Importando => Importaciones Pendientes

                // Same reconciliation for import: requests already importing leave the pending
                // list.
                status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Importando;

                List<CLS_SolicitudInfo> doingSolicitudesSAT = _ImportacionesPendientes.GetAll(false)
                                                                                      .FindAll(x => x.EstatusAuditaNET == status);

                foreach (var solicitudSAT in doingSolicitudesSAT)
                {
                    solicitud = _SolicitudesPendientes.FindByIdAndIdProject(solicitudSAT.Id, solicitudSAT.ProjectId);

                    if (solicitud != null)
                        _SolicitudesPendientes.Remove(solicitud.IdSolicitud);
                }

                #region Importada => Finalizada

                status = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Importada;

                List<CLS_SolicitudInfo> doneSolicitudesSAT2 = _ImportacionesPendientes.GetAll(false)
                                                                                      .FindAll(x => x.EstatusAuditaNET == status);

                if (doneSolicitudesSAT2.Any())
                {
                    doneSolicitudesSAT2.ForEach(delegate(CLS_SolicitudInfo s)
                    {
                    });
                }

                // Import failure statuses are ImportacionFallida, ErrorInterno and Detenido.
                List<CLS_SolicitudInfo> failedImportationsSAT = _ImportacionesPendientes.GetAll(false)
                                                                                        .FindAll(predicate =>
                                                                                                 {
                                                                                                     var status1 = predicate.EstatusAuditaNET;

                                                                                                     var targets = new List<SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status> {
																										     SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ImportacionFallida,
																											 SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.ErrorInterno,
																											 SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido
																										 };

                                                                                                     return targets.Contains(status1);
                                                                                                 });

                if (failedImportationsSAT.Any())
                {
                    failedImportationsSAT.ForEach(delegate(CLS_SolicitudInfo s)
                    {
                        bool success = _SolicitudesPendientes.Remove(s.IdSolicitud);

                        string message = string.Format("{0}: ImportationList => Removed (BadStatus)",
                                                       s.Id.ToString().PadLeft(5, '0'));
                    });
                }

                try
                {
                    // Logs each project's import count against ParallelImportations, in the same
                    // message format as the other two logs.
                    foreach (KeyValuePair<int, SATProcessCore.BusinessLayer.Service.ProjectSettings> pair in CLS_ServiceSettings.ProjectsMonitored)
                    {
                        int id;
                        id = pair.Key;
                        int count = _ImportacionesPendientes.Count(id);
                        int limit = ConfigurationInfo.ParallelImportations;

                        string message = count <= 0 ? string.Format("Empty list (0/{0})", limit)
                                                  : string.Format("{0} of {1} requests in the list", count, limit);

                        Funciones.Log(string.Format("ImportationList [{0}]: {1}", id, message), "InternalLists");
                    }
                }
                catch
                {
                }
            }
            catch (Exception)
            {
            }

            #endregion

            #endregion
        }
    }
}
