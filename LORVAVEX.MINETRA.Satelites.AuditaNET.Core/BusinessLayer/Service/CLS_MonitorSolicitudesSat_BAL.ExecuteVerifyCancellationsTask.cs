/*
 * Runs one pass of the cancellation-verification monitor. ExecuteVerificationCancellationsTask
 * loads scheduling documents from the past seven days up to the end date. It starts a background
 * task that runs DownloadVerificationCancellations for each eligible document whose time has come.
 * After a pause, it resets or fails the documents left INPROGRESS since before the service
 * started. DownloadVerificationCancellations marks a document in progress and starts one
 * long-running task per unfinished company; a continuation then combines the company results into
 * the document, saves it and sends the notification. Both methods share one
 * StandardSchedulingDocument instance and MonitoringTokenSource.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Miscellaneous;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region CANCELADOS
        /// <summary>
        /// Método para ejecutar la verificación de cancelados de SchedulingDocuments con fecha paso o que ya hayan terminado su descarga. No importa el método
        /// mediante el que fueron descargados.
        /// </summary>
        void ExecuteVerificationCancellationsTask()
        {
            // The outer try guards the whole pass. Whatever fails, the finally block still waits
            // the configured sleep time and only then clears _bCheckingCancelados, so the flag
            // stays set through both the run and the pause.
            try
            {
                // This single instance is passed to every dispatched task and used by the recovery
                // loop below, so all of them share its SchedulingDocument and SchedulingCompanies
                // helpers.
                CLS_StandardSchedulingDocument StandardSchedulingDocumentBal = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(""), new CLS_SchedulingCompanies_BAL(""), "");
                var now = Funciones.GetDateTimeNow();
                // Se necesita considerar los documentos del día, por lo que filtraremos tomando como fecha fin = mañana a las 00:00:00
                var endDate = now.GetFlatEndDate();
                // The window starts at the flat start of today minus seven days and ends at
                // endDate, so documents from the past week up to the end date are considered.
                var startDate = now.GetFlatStartDate().AddDays(-7);
                var list = StandardSchedulingDocumentBal.GetSchedulingDocumentsVerificationCancellations(startDate, endDate);
                // Documents to dispatch must have the enum's default status and an ExecutionDate
                // between endDate.Date and endDate. This list is taken before the RemoveAll below,
                // and FindAll returns a separate list, so removing TOSTART entries from list
                // doesn't change it.
                var listInProgresSearchOrders = list?.FindAll(x => x.Status == default(eStatus)
                                              && x.ExecutionDate >= endDate.Date
                                                  && x.ExecutionDate <= endDate)?.ToList();
                // After this removal, list only feeds the in-progress recovery block further down.
                list?.RemoveAll(x => x.Status == eStatus.TOSTART);//No tocar los TOSTART
                if (listInProgresSearchOrders != null && listInProgresSearchOrders.Any())
                {
                    var log = new CLS_ExceptionsDictionary_BAL();
                    //Ejecutamos primero los Recurrentes, pues esto nos asegura que se procesen más rápido tengan los menores periodos de tiempo
                    var orderList = listInProgresSearchOrders.OrderBy(x => x.ExecutionType == eExecutionType.UNICA).ToList();
                    // OrderBy on a bool puts false before true, so every document whose
                    // ExecutionType isn't UNICA comes first. The sort is stable, so each group
                    // keeps the order returned by the query.
                    foreach (var iSchedulingDocument in orderList)
                    {
                        // A failure while preparing one document is logged, and the loop moves on
                        // to the next document.
                        try
                        {
                            //Me verifico que no se haya reprogramado para el futuro.
                            if (Funciones.GetDateTimeNow() > iSchedulingDocument.ExecutionDate)
                            {
                                // The key is set before dispatch because
                                // DownloadVerificationCancellations uses it in the name of its
                                // per-document error log.
                                iSchedulingDocument.SchedulingKey = StandardSchedulingDocumentBal.GenerateSchedulingKey(iSchedulingDocument);
                                #region TASK
                                // The task isn't awaited, so this loop only starts the work. The
                                // token only keeps a task from starting if it was already
                                // cancelled.
                                Task.Factory.StartNew(() =>
                                {
                                    // Each document runs in its own task but shares the same
                                    // StandardSchedulingDocumentBal instance.
                                    DownloadVerificationCancellations(iSchedulingDocument, StandardSchedulingDocumentBal);
                                }, MonitoringTokenSource.Token);
                                #endregion
                            }
                        }
                        catch (Exception ex)
                        {
                            Funciones.Log("ExecuteVerificationCancellationsTask-1: " + ex.Message, @"VerificationCancellationsTask");
                        }
                    }
                }
                // Returning here still runs the finally block, so the sleep and the flag reset
                // happen even when nothing was found.
                if (list == null || !list.Any())
                    return;
                //Para que evitar la desincronización con la consulta de descargas pasadas que se ejecuta al iniciar el servicio.
                Thread.Sleep(TiempoEspera);
                //Reiniciamos el estatus de aquellos documentos que hayan quedado pendiente por alguna excepción en la hebra nunca controlada.
                try
                {
                    /* ** ** ** ** ** **
                     * Se reinician aquellos trabajos que quedaron pendientes debido a que haya ocurrido alguna excepción en el server
                     * ya que si no se reiniciaban quedaban pendientes por toda la eternidad. 26/06/2018 */

                    var serviceStartDate = CLS_ServiceSettings.ServiceStartDate;
                    // Only INPROGRESS documents whose ExecutionDate is at or before the service
                    // start date count as stuck. A document started after the service came up is
                    // left alone here.
                    var documentsInProgress = list?.FindAll(x => x.Status == eStatus.INPROGRESS && x.ExecutionDate <= serviceStartDate)?.ToList();
                    /* ******
                    * LA INFORMACION SE REINICIARÁ SOLO CUANDO LOS DOCUMENTOS: 
                    * Estén en proceso
                    * Cuyo inicio de fecha de descarga haya sido antes de que se reiniciara el servicio. (ExecutionDate ya está asignada cuando se ingresan aquí)
                    * ya que esto significa que hubo un problema en el servicio que regreso el estatus a TOSTART. 28/10/2020 
                    */
                    if (documentsInProgress == null || !documentsInProgress.Any())
                        return;
                    // These helpers are created once and reused for every stuck document in the
                    // loop.
                    IDownloadCenterTemplateFields DownloadCenterTemplateFieldsBAL = new CLS_DownloadCenterTemplateFields_BAL("");
                    LogVerificationCancelledBAL LogBAL = new LogVerificationCancelledBAL("");
                    CLS_Notification_BAL notification = new CLS_Notification_BAL();
                    #region INPROGRESS
                    // Each stuck document is either reset to TOSTART for another attempt or, if
                    // its periods no longer fit, marked DOWNLOAD_ERROR and notified.
                    foreach (var document in documentsInProgress)
                    {
                        #region Obtenemos la información
                        // A document with no template fields row can't be split into periods, so
                        // it is skipped and stays INPROGRESS.
                        var DownloadCenterTemplateFieldsInfo = DownloadCenterTemplateFieldsBAL.GetEntityObjectByIdDocumentoProgramado(document.Id);
                        if (DownloadCenterTemplateFieldsInfo == null)
                            continue;
                        // The template's initial and final dates are split into monthly ranges.
                        // The number of ranges is the number of periods, and each period is
                        // allowed up to one hour.
                        var dateRange = StandardSchedulingDocumentBal?.GenerateDateRangeByMonth(DownloadCenterTemplateFieldsInfo.FechaInicial, DownloadCenterTemplateFieldsInfo.FechaFinal);
                        int periods = dateRange.Count;
                        DateTime dateNow = Funciones.GetDateTimeNow();
                        #endregion
                        // A document is reset only if the allowed time still fits. For example,
                        // with 3 monthly periods it is reset only when now plus 3 hours is at or
                        // before serviceStartDate.GetFlatEndDate(); otherwise it falls through to
                        // the error branch.
                        if ((dateNow.AddHours(periods)/*Máximo 1 hora por periodo por cada RFC*/) <= serviceStartDate.GetFlatEndDate())
                        {
                            //Solo reiniciamos el estatus a pendiente.
                            document.Status = eStatus.TOSTART;
                            document.DownloadStatus = eStatus.TOSTART;
                            document.VerificationStatus = eStatus.TOSTART;
                            document.Information            = string.Empty;
                            // ExecutionDate is set to now, so the reset document gets a fresh
                            // start time.
                            document.ExecutionDate = Funciones.GetDateTimeNow();
                            // Every company is reset as well, so the next run verifies all of them
                            // again, since DownloadVerificationCancellations only skips companies
                            // that are FINISHED.
                            foreach (var iCompany in document.Companies)
                            {
                                iCompany.Status                 = eStatus.TOSTART;
                                iCompany.VerificationStatus = eStatus.TOSTART;
                                iCompany.DownloadStatus        = eStatus.TOSTART;
                                iCompany.Information            = string.Empty;

                                try
                                {
                                    // Old log entries for this document and RFC are deleted before
                                    // the two new entries are pushed, so the retry's log starts
                                    // clean. A failure here is logged and doesn't stop the other
                                    // companies from being reset or the document from being saved.
                                    LogBAL.DeleteLogBySchedulingDocumentIdAndRfc(document.Id, iCompany.Rfc);
                                    LogBAL.PushLog(document.Id, iCompany.Rfc, CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos,
                                    "Se detectaron intermitencias en el SAT", true, "",
                                    eLogType.Information,
                                    eLogLevel.UserAndSupport);
                                    LogBAL.PushLog(document.Id, iCompany.Rfc, CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos,
                                    "Reintentando verificación de cancelados", true, "",
                                    eLogType.Information,
                                    eLogLevel.UserAndSupport);
                                }
                                catch (Exception ex)
                                {
                                    Funciones.Log("PurgeAndSaveLog: " + ex.Message, "VerifyCanceledVerificationsInProgress");
                                }
                            }

                            // The reset document is saved with its companies, and the loop moves
                            // on without reaching the error branch.
                            StandardSchedulingDocumentBal?.SaveSchedulingDocument(document);
                            continue;
                        }
                        /*No debió haberse cuelgado por 2 horas al tiempo qe ha pasado.*/
                        //Marcamos el documento con error debido a intermitencias del SAT y notificamos.
                        document.Status = eStatus.DOWNLOAD_ERROR;
                        document.DownloadStatus = eStatus.DOWNLOAD_ERROR;
                        document.VerificationStatus = eStatus.DOWNLOAD_ERROR;
                        // The document and each of its companies get DOWNLOAD_ERROR and the same
                        // message before saving.
                        document.Information = $"Se intentó la verificación de cancelados pero no se pudo completar, se reintentará en la siguiente ejecución.";
                        foreach (var iCompany in document.Companies)
                        {
                            iCompany.Status = eStatus.DOWNLOAD_ERROR;
                            iCompany.VerificationStatus = eStatus.DOWNLOAD_ERROR;
                            iCompany.DownloadStatus = eStatus.DOWNLOAD_ERROR;
                            iCompany.Information = $"Se intentó la verificación de cancelados pero no se pudo completar, se reintentará en la siguiente ejecución.";
                        }
                        // The error status is saved before the notification task starts, so the
                        // failure is stored even if sending the notification fails.
                        StandardSchedulingDocumentBal?.SaveSchedulingDocument(document);
                        // The notification runs on its own task. UpdateSentField is called only
                        // when SendNotificationCancellation returns true, and any exception is
                        // logged inside the task, not by the catch below.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                if (notification.SendNotificationCancellation(document))
                                    StandardSchedulingDocumentBal.SchedulingDocument.UpdateSentField(document, true);
                            }
                            catch (Exception ex)
                            {
                                Funciones.Log("SendCanceledNotification: " + ex.Message, "VerifyCanceledVerificationsInProgress");
                            }
                        }, MonitoringTokenSource.Token);
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    // An exception here ends the recovery loop for the remaining documents, but
                    // the outer finally still runs.
                    Funciones.Log("VerifyCanceledVerificationsInProgress: " + ex.Message, "VerifyCanceledVerificationsInProgress");
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("ExecuteVerificationCancellationsTask-2: " + ex.Message, @"VerificationCancellationsTask");
            }
            finally
            {
                // The sleep length comes from the task configuration for
                // TaskCode.CanceledVerification, and it blocks this thread before the flag is
                // cleared.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.CanceledVerification));
                _bCheckingCancelados = false;
            }
        }

        /// <summary>
        /// Verifies cancellations for one scheduling document. It persists INPROGRESS, loads the
        /// template fields and starts a long-running task for each company not yet FINISHED, then
        /// returns without waiting. A continuation set up at the end combines the company results
        /// once every company task has ended. Errors in the synchronous part mark the document
        /// DOWNLOAD_ERROR and save it.
        /// </summary>
        private void DownloadVerificationCancellations(CLS_SchedulingDocument_Info SchedulingDocument, CLS_StandardSchedulingDocument StandardSchedulingDocumentBal)
        {
            try
            {
                // One log helper is shared by all company tasks of this document.
                LogVerificationCancelledBAL LogBAL = new LogVerificationCancelledBAL("");
                // Actualiza el entry principal de scheduling document
                //Se actualiza el estatus del reporte a iniciado antes de entrar al Task
                SchedulingDocument.Status = eStatus.INPROGRESS;
                SchedulingDocument.DownloadStatus = eStatus.INPROGRESS;
                SchedulingDocument.VerificationStatus = eStatus.INPROGRESS;
                // INPROGRESS is persisted before the company check. A document without companies
                // therefore goes from INPROGRESS to DOWNLOAD_ERROR in the catch below, with the
                // thrown message stored in Result.
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status, true, true, false);
                if (SchedulingDocument.Companies == null || SchedulingDocument.Companies.Count() <= 0)
                    throw new Exception("No se seleccionaron las compañías para la descarga de documentos.");
                IPermissions readerPermissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
                IDownloadCenterTemplateFields DownloadCenterTemplateFieldsBAL = new CLS_DownloadCenterTemplateFields_BAL("");
                // Va a la tabla de parámetros adicionales de las configuraciones del descargador.
                CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFieldsInfo = DownloadCenterTemplateFieldsBAL.GetEntityObjectByIdDocumentoProgramado(SchedulingDocument.Id);
                // Without template fields there is no period to verify. The error is recorded
                // through HandleDownloadCenterTemplateFieldsError, the document is saved, and no
                // company task is started.
                if (DownloadCenterTemplateFieldsInfo == null)
                {
                    StandardSchedulingDocumentBal.SchedulingDocument.HandleDownloadCenterTemplateFieldsError(SchedulingDocument, "No se encontró el periodo a descargar");
                    StandardSchedulingDocumentBal.SaveSchedulingDocument(SchedulingDocument);
                    return;
                }
                // A missing TipoComprobante gets the string "2", which Enum.Parse below reads as a
                // numeric Tipo_Comprobante value. Any other string must be a member name or
                // number, or Enum.Parse throws inside the company task.
                if (DownloadCenterTemplateFieldsInfo.TipoComprobante == null)
                    DownloadCenterTemplateFieldsInfo.TipoComprobante = "2";
                //Recorremos las empresas e iniciamos sus verificaciones
                List<Task> tasks = new List<Task>();
                // Companies already FINISHED are skipped but still count as finished in the
                // continuation, so a rerun repeats only the unfinished ones.
                foreach (var iCompany in SchedulingDocument.Companies)
                {
                    if(iCompany.Status != eStatus.FINISHED)
                    {
                        // LongRunning hints the default scheduler to use a dedicated thread. All
                        // these company tasks run at the same time and share LogBAL,
                        // readerPermissions and StandardSchedulingDocumentBal.
                        Task task = Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                Project ProjectInfo = readerPermissions.GetProjectById(iCompany.CompanyId, "");
                                // If the project isn't found, the task just ends. The company
                                // keeps its earlier status, which isn't FINISHED, so the document
                                // ends as DOWNLOAD_ERROR.
                                if (ProjectInfo == null)
                                    return;
                                // Actualiza el registro siguiente Scheduling Companies
                                iCompany.StartDate = Funciones.GetDateTimeNow();
                                // The start date and INPROGRESS status are persisted through
                                // UpdateStatusAndStartDate before the verification begins.
                                iCompany.Status = eStatus.INPROGRESS;
                                iCompany.DownloadStatus = eStatus.INPROGRESS;
                                iCompany.VerificationStatus = eStatus.INPROGRESS;
                                StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatusAndStartDate(iCompany.Id, iCompany.Status, iCompany.StartDate);
                                LogBAL.PushLog(SchedulingDocument.Id, iCompany.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)Enum.Parse(typeof(CLS_SolicitudUsuario_Info.Tipo_Comprobante),
                                    DownloadCenterTemplateFieldsInfo.TipoComprobante), "Iniciando verificaciones de cancelados", true, "",
                                    eLogType.Warning,
                                    eLogLevel.User);
                                //*** Inicio Recopila datos de empresa Revisión*/
                                CLS_VerificarCancelados_BAL VerificarCancelados = new CLS_VerificarCancelados_BAL(ProjectInfo.Id, ProjectInfo.EbookConnectionString, "");
                                (int despachadas, int totales) = VerificarCancelados.ProcessVerificationsCanceled(ProjectInfo, StandardSchedulingDocumentBal, SchedulingDocument, iCompany, DownloadCenterTemplateFieldsInfo);
                                // The verification counts as complete only when every one of the
                                // totales verifications was dispatched; 0 of 0 also counts as
                                // complete.
                                bool completedVerification = despachadas == totales;
                                iCompany.Status = completedVerification ? eStatus.FINISHED : eStatus.DOWNLOAD_ERROR;
                                iCompany.DownloadStatus = completedVerification ? eStatus.FINISHED : eStatus.DOWNLOAD_ERROR;
                                iCompany.VerificationStatus = completedVerification ? eStatus.FINISHED : eStatus.DOWNLOAD_ERROR;
                                // EndDate is set only on success; on partial completion it keeps
                                // its earlier value.
                                iCompany.EndDate = completedVerification ? Funciones.GetDateTimeNow() : iCompany.EndDate;
                                iCompany.Result = completedVerification ? "Completado correctamente" : $"Se completó correctamente {despachadas} de las {totales} verificaciones de cancelados.";
                                // Progress is the dispatched share as a percentage. For example, 3
                                // of 4 gives 75 and the result "Se completó correctamente 3 de las
                                // 4 verificaciones de cancelados.", while 0 totals give 100.
                                iCompany.ProgressPorcentage = totales > 0 ? ((float)despachadas / totales) * 100 : 100;
                                // UpdateStatus receives only the id and status. EndDate, Result
                                // and progress stay on the in-memory company, which the
                                // continuation reads when it averages progress.
                                StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatus(iCompany.Id, iCompany.Status);
                                LogBAL.PushLog(SchedulingDocument.Id, iCompany.Rfc, (CLS_SolicitudUsuario_Info.Tipo_Comprobante)Enum.Parse(typeof(CLS_SolicitudUsuario_Info.Tipo_Comprobante),
                                    DownloadCenterTemplateFieldsInfo.TipoComprobante), "Finalizando verificaciones de cancelados", true, "",
                                    eLogType.Information,
                                    eLogLevel.User);
                            }
                            catch (Exception ex)
                            {
                                // Esto es que el documento se inició pero la empresa desapareció de la base de empresas anexadas al servicio.
                                iCompany.Status = eStatus.DOWNLOAD_ERROR;
                                // Any exception in the company task, including from Enum.Parse or
                                // ProcessVerificationsCanceled, marks the company DOWNLOAD_ERROR.
                                // The error is logged to a file named with the document id and
                                // scheduling key.
                                iCompany.DownloadStatus = eStatus.DOWNLOAD_ERROR;
                                iCompany.VerificationStatus = eStatus.DOWNLOAD_ERROR;
                                StandardSchedulingDocumentBal.SchedulingCompanies.UpdateStatus(iCompany.Id, iCompany.Status);
                                Funciones.Log("DownloadVerificationCancellations-1: " + ex.Message, $@"ScheduledDocument-{SchedulingDocument.Id}-{SchedulingDocument.SchedulingKey}");
                            }
                        }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
                        tasks.Add(task);
                    }
                }
                //Añadimos un hilo para controlar la finalización de tareas cuando se hayan terminado de ejecutar todas
                Task.WhenAll(tasks).ContinueWith(t =>
                {
                    // Actualiza entry principal de Schdeuled Document.
                    int companiesFinished = SchedulingDocument.Companies.Count(x => x.Status == eStatus.FINISHED);
                    // The continuation runs once all company tasks have ended, whatever their
                    // outcome, and right away when none were started. The document is FINISHED
                    // only when every company is FINISHED; for example, 3 finished of 4 gives
                    // DOWNLOAD_ERROR and "3 de 4 terminados correctamente."
                    SchedulingDocument.Status = SchedulingDocument.Companies.Count == companiesFinished ? eStatus.FINISHED : eStatus.DOWNLOAD_ERROR;
                    SchedulingDocument.DownloadStatus = SchedulingDocument.Companies.Count == companiesFinished ? eStatus.FINISHED : eStatus.DOWNLOAD_ERROR;
                    SchedulingDocument.VerificationStatus = SchedulingDocument.Companies.Count == companiesFinished ? eStatus.FINISHED : eStatus.DOWNLOAD_ERROR;
                    SchedulingDocument.Information = SchedulingDocument.Companies.Count == companiesFinished ? "Documento completado correctamente." : $"{companiesFinished} de {SchedulingDocument.Companies.Count} terminados correctamente.";
                    // Document progress is the plain average of every company's
                    // ProgressPorcentage, including companies skipped as already FINISHED.
                    // Companies can't be empty here because of the earlier check, so Average
                    // doesn't throw.
                    SchedulingDocument.ProgressPorcentage = (float)SchedulingDocument.Companies.Average(x=>x.ProgressPorcentage);
                    StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status);
                    // Exceptions thrown inside this continuation aren't caught by the method's
                    // catch, which only covers the code that runs before the method returns.
                    StandardSchedulingDocumentBal.SaveSchedulingDocument(SchedulingDocument);
                    //Eliminación de archivo de preregistros descargados solo cuando para los que son ejecución recurrente.
                    if (SchedulingDocument.ExecutionType == eExecutionType.RECURRENTE)
                        StandardSchedulingDocumentBal.CheckPreregistrationsExist(SchedulingDocument);

                    #region TASKSENDEMAIL
                    // The email notification runs on another task after the save. UpdateSentField
                    // is called only when TaskNotificationCancellation returns true.
                    Task.Factory.StartNew(() =>
                    {
                        if (TaskNotificationCancellation(SchedulingDocument))
                            StandardSchedulingDocumentBal.SchedulingDocument.UpdateSentField(SchedulingDocument, true);
                    }, MonitoringTokenSource.Token);
                    #endregion
                });

            }
            catch (Exception ex)
            {
                // The status is persisted as DOWNLOAD_ERROR first. Result then takes the exception
                // message, and the whole document is saved.
                SchedulingDocument.Status = eStatus.DOWNLOAD_ERROR;
                StandardSchedulingDocumentBal.SchedulingDocument.UpdateStatus(SchedulingDocument.Id, SchedulingDocument.Status);
                SchedulingDocument.Result = ex.Message;
                SchedulingDocument.DownloadStatus = eStatus.DOWNLOAD_ERROR;
                SchedulingDocument.VerificationStatus = eStatus.DOWNLOAD_ERROR;
                StandardSchedulingDocumentBal.SaveSchedulingDocument(SchedulingDocument);
            }
        }
        #endregion
    }
}
