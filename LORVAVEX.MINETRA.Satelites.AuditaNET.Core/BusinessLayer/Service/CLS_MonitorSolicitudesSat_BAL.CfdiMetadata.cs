/*
 * Moves a user's SAT download request through two stages: getting or checking CFDI metadata, and
 * counting vouchers. DescargarMetadatos marks the request as processing and then takes one of
 * three paths. A check request goes to the CFDI verification component. A scheduled request is
 * settled from per-day counts or from a prior Web Service count. Any other request gets a
 * per-request metadata download, which completes only when a restored status file and every SAT
 * request are finished. CheckingConteoComprobantes picks at most one counting request per
 * monitored project and runs ExecuteConteo for each on its own long-running task; ExecuteConteo
 * either splits a scheduled request into SAT requests or starts a plain count.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.Divisions;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.WebService;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using Funciones = SATProcessCore.Global.Funciones;
    /// <summary>
    /// Corresponde del lado del negocio del monitoreo de solicitudes SAT.
    /// </summary>
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region MetodosDescargaMetadatos        

        /// <summary>
        /// centralUserRequest must not be null: it is dereferenced here and below before the try
        /// starts, so the null checks inside the try cannot catch a null argument. Every path that
        /// changes the request's status saves it through the project's central BAL.
        /// </summary>
        private void DescargarMetadatos(CLS_SolicitudUsuario_Info centralUserRequest, ProjectSettings projectSettings)
        {
            var idProject = centralUserRequest.IdProject;

            var centralUserRequestBal = projectSettings.CentralSolicitudUsuario_BAL;
            var solicitudBAL = projectSettings.Solicitud_BAL;
            var VerificacionCFDIBAL = projectSettings.VerificacionCFDIBAL;
            // This label only decorates log messages; it does not choose between Web Scraping and
            // Web Service below.
            var metodoVerif = centralUserRequest.ByWebScraping
                ? "[Web Scraping]"
                : "[Web Service]";
            try
            {
                // The processing start time is stamped only on check requests, and only the first
                // time, because a request already started keeps its non-MinValue date.
                DateTime dtNow = Funciones.GetDateTimeNow();

                if (centralUserRequest != null)
                {
                    centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando;
                    if (centralUserRequest.ProcessingStartDate == DateTime.MinValue && centralUserRequest.IsACheck) {
                        centralUserRequest.ProcessingStartDate = dtNow;
                    }

                    // The Procesando status is saved before any work, so the stored request shows
                    // it as in progress even if a later step throws.
                    centralUserRequestBal.Save(centralUserRequest);
                    Funciones.Log("Metadatos. Solicitud " + centralUserRequest.NombreProyecto + " procesando", "Solicitud_" + centralUserRequest.IdInterno);
                }

                SaveLog(centralUserRequest, SATProcessCore.EntityObjects.Enums.DownloadCenter.eLogType.Information, "Procesando Solicitud", String.Format("La solicitud de {0} se ha iniciado {1}", centralUserRequest.TipoComprobante, metodoVerif), saveDb: true); 

                #region Streamlined Process when Restart service
                // This handles a service restart: if the earlier metadata SAT requests for this
                // user request all ended as Detenido, there is nothing left to resume.
                List<CLS_SolicitudInfo> solicitudes = solicitudBAL.GetSolicitudesMetadataByIdInterno(centralUserRequest.IdInterno);

                // An empty list does not count as "all stopped" because of the Any() guard, so a
                // new request falls through to normal processing.
                if (solicitudes.Any() && solicitudes.Count == solicitudes.Where(x => x.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido).Count())
                {
                    //Parece ser que todas las solicitudes se detuvieron
                    //Detenemos esta Solicitud de usuario
                    if (centralUserRequest != null)
                    {
                        centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        // The stopped user request takes its message from the last stopped SAT
                        // request in the list.
                        centralUserRequest.Mensaje = solicitudes.Last().Mensaje;
                        centralUserRequestBal.Save(centralUserRequest);
                    }
                    return;
                }
                #endregion

                //Verificaciones de CFDIs recibidos, cancelados y emitidos

                if (centralUserRequest.IsACheck)//Is a check solicitud
                {
                    // Check requests need the SAT Web Service. Without it the request is stopped
                    // with an InternalError and a message saying that checks require the metadata.
                    if (ActiveSatWS)
                    {
                        VerificacionCFDIBAL.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
                        VerificacionCFDIBAL.ProjectID = centralUserRequest.IdProject;
                        VerificacionCFDIBAL.ProjectName = centralUserRequest.NombreProyecto;
                        VerificacionCFDIBAL.ModoDeEnvio = centralUserRequest.ModoEnvio;
                        // The verifier's path, project and send mode are set just before this
                        // call, so they must stay ahead of it. The verifier updates
                        // centralUserRequest in place, which is why its status is read right
                        // after.
                        VerificacionCFDIBAL.ProcessRequestLikeACheck(centralUserRequest);
                        // The completion log is written only when the verifier itself set
                        // Completado. Any other outcome leaves the verifier's status as it is,
                        // with no extra log here.
                        if (centralUserRequest.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado)
                        {
                            SaveLog(centralUserRequest, eLogType.Information, "Procesando Solicitud", String.Format("La solicitud de {0} se ha completado {1}", centralUserRequest.TipoComprobante, metodoVerif), saveDb: true);
                        }
                    }
                    else
                    {  
                        // The stopped status is saved before SaveLog, and this SaveLog call does
                        // not write to the database (saveDb: false).
                        centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        centralUserRequest.Mensaje = "Los repasos requieren los metadatos";
                        centralUserRequestBal.Save(centralUserRequest);
                        SaveLog(centralUserRequest, eLogType.Error, "Deteniendo Solicitud", String.Format("La solicitud de {0} se ha detenido {1}", centralUserRequest.TipoComprobante, metodoVerif), saveDb: false);
                    }
                    // Check requests always end here, so neither the scheduled path nor the
                    // per-request path ever runs for them.
                    return;
                }

                // Scheduled requests are settled from per-day CFDI counts or a Web Service
                // pre-count and never call StartDescargaMetadatos.
                if (centralUserRequest.IsScheduled)
                {

                    /**
                     * **********************************************
                     * Check Metadatos por dia
                     * ***********************************************/

                    bool isEmitidos = centralUserRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                    List<CLS_SatCfdiDiarioInfo> dailyInfo = projectSettings.DivisionBAL.GetDaily(centralUserRequest.FechaInicial, centralUserRequest.FechaFinal, isEmitidos);
                    // minDays is the number of whole days in the request range, taken from
                    // GetFixedTimeSpan. availableMetadata is true when the daily table is missing
                    // days, or when any day has more than 500 CFDIs and was verified by Web
                    // Scraping. Example: with minDays 30 and 30 daily rows, none flagged that way,
                    // it is false and the stored daily counts are used; with 29 rows it is true.
                    int minDays = Funciones.GetFixedTimeSpan(centralUserRequest.FechaInicial, centralUserRequest.FechaFinal).Days;

                    // tiene informacion y son completos
                    // si no tiene completos 
                    // si alguno tiene mas de 500 y se verifico con Web Scraping 
                    bool availableMetadata = !(dailyInfo.Any() && dailyInfo.Count >= minDays) ||
                        dailyInfo.Any(x => x.MasQuinientos && x.VerificadoCon == CLS_SatCfdiDiarioInfo.MetodoVerificacion.WebScraping);

                    // These three flags decide the result. availableXMLs means the counts are
                    // known and usable. forceWS means there is nothing to download. checkMetadata
                    // means at least one count still needs its metadata SAT requests checked.
                    bool availableXMLs = false;
                    bool checkMetadata = false;
                    bool forceWS = false;

                    // A pre-count through the Web Service is tried only when the daily data is not
                    // enough and the request is not set to Web Scraping.
                    if (availableMetadata && !centralUserRequest.ByWebScraping)
                    {
                        //Se puede intentar conteo previo con Web Service

                        var bal = new CLS_MetadataProcesses_BAL(projectSettings.EbookConnectionString, "");

                        // Each result pairs a count with a message. A count of 0 or more is a
                        // usable count, -1 means the metadata still has to be checked, and -2 is
                        // an error whose message is thrown.
                        var results = bal.ProcessCfdiUserRequest(centralUserRequest);

                        // A -2 result is turned into an exception, so the catch block below
                        // handles it like any other failure.
                        if (results.Any(x => x.Item1 == -2))
                        {
                            throw new Exception(results.Find(x => x.Item1 == -2).Item2);
                        }

                        // Example: counts (5, 0) give availableXMLs true, forceWS false and a
                        // total of 5. Counts (3, -1) give availableXMLs false and checkMetadata
                        // true. An empty result list makes both All() checks true, so it is
                        // treated as "nothing to download".
                        availableXMLs = results.All(x => x.Item1 >= 0);
                        forceWS = results.All(x => x.Item1 == 0);
                        checkMetadata = results.Any(x => x.Item1 == -1);

                        if (availableXMLs)
                        {
                            centralUserRequest.TotalComprobantes = results.Sum(x => x.Item1);
                        }

                    }
                    else
                    {
                        // In this branch the stored daily counts are trusted as they are. forceWS
                        // is set only when every day in the range has a row and all of them are
                        // zero.
                        availableXMLs = true;
                        forceWS = dailyInfo.Any() && dailyInfo.Count == minDays && dailyInfo.All(x => x.Cantidad == 0);

                        centralUserRequest.TotalComprobantes = dailyInfo.Sum(x => x.Cantidad);
                    }

                    // forceWS alone still counts as downloaded metadata, since an empty range
                    // needs no download.
                    centralUserRequest.DownloadedMetadata = availableXMLs || forceWS;
                    centralUserRequest.CheckMetadatos = availableXMLs || checkMetadata;

                    if (availableXMLs)
                    {
                        centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                    }

                    // Metadata SAT requests that are not in a final state and have been verified
                    // more than twice are purged. Purge failures are ignored so that one bad
                    // request does not stop the others.
                    if (checkMetadata)
                    {
                        var finishedStatus = new List<SolicitudSAT.Status> {
							SolicitudSAT.Status.Finalizado,
							SolicitudSAT.Status.Detenido,
							SolicitudSAT.Status.ErrorInterno,
							SolicitudSAT.Status.Dividida,
							SolicitudSAT.Status.Expirada
						};

                        var solicitudesSATMetadata = projectSettings.Solicitud_BAL.GetAllSATRequestsByIDRequest(centralUserRequest.IdInterno, "Metadatos");

                        if (solicitudesSATMetadata != null && solicitudesSATMetadata.Any())
                        {
                            foreach (var solicitud in solicitudesSATMetadata)
                            {
                                if (!finishedStatus.Contains(solicitud.EstatusAuditaNET) && solicitud.NumVerificaciones > 2)
                                {
                                    try
                                    {
                                        projectSettings.Solicitud_BAL.Purge(solicitud.IdSolicitud);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }

                        // The list is read again after purging. The request becomes
                        // ReadyForProcess only when every remaining metadata SAT request is
                        // Finalizado, and an empty list also passes All().
                        solicitudesSATMetadata = projectSettings.Solicitud_BAL.GetAllSATRequestsByIDRequest(centralUserRequest.IdInterno, "Metadatos");
                        if (solicitudesSATMetadata != null && solicitudesSATMetadata.All(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                        {
                            centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                        }
                    }

                    // This block runs after the ReadyForProcess assignments above, so an empty
                    // range always ends as Done and Completado at 100 %.
                    if (forceWS)
                    {
                        centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                        centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;
                        centralUserRequest.PorcentajeDescarga = 100.0;
                        centralUserRequest.Mensaje = "No hay metadatos a descargar";
                        centralUserRequest.GlobalPercentage = "100 %";
                        centralUserRequest.CheckSolicitudesSAT = true;
                        centralUserRequest.CheckCFDI = true;

                        SaveLog(centralUserRequest, eLogType.Information, "Procesando Solicitud", String.Format("La solicitud de {0} se ha completado {1}", centralUserRequest.TipoComprobante, metodoVerif), saveDb: true);
                    }

                    // A single save stores all the flags set on the scheduled path. The return
                    // keeps scheduled requests out of the per-request download below.
                    centralUserRequestBal.Save(centralUserRequest);
                    return;
                }

                /**
                 * **********************************************
                 * Check Metadatos por Solicitud
                 * ***********************************************/

                if (solicitudBAL == null)
                {
                    // The message carries the project and request ids so the failure can be traced
                    // in the error logs written by the catch block.
                    throw new Exception(string.Format("SolicitudSATBAL : NULL | ProjectId : {0} | Solicitud : {1}", centralUserRequest.IdProject, centralUserRequest.Id));
                }

                // StartDescargaMetadatos returns the total metadata count. That total is stored as
                // TotalComprobantes once all SAT requests are finished.
                int TotalMetadatos = solicitudBAL.StartDescargaMetadatos(centralUserRequest, null);

                MetadataStatus metadataStatus = new MetadataStatus();
                // The restored status file records which parts have been processed. If any part is
                // still unprocessed the method returns and leaves the file in place, so a later
                // pass can continue. The file is dropped only when every entry is processed, which
                // is also the case for an empty list.
                var restored = metadataStatus.RestoreStatus(centralUserRequest.IdInterno);

                if (restored.Count == restored.Where(x => x.Processed).Count())
                {
                    metadataStatus.DropFile(centralUserRequest.IdInterno);
                }
                else
                {
                    return;
                }

                var solicitudesSAT = solicitudBAL.GetSolicitudesSATByIdUsuario(centralUserRequest.IdInterno);

                // Completion requires every SAT request for this user to be Finalizado. If any is
                // still pending nothing is saved, and a later pass finishes the request.
                var solicitCompletadas = solicitudesSAT.FindAll(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);

                if (solicitCompletadas != null && solicitCompletadas.Count == solicitudesSAT.Count)
                {
                    // The request is loaded again from storage before it is updated, and the
                    // variable now refers to that copy, so the finally block clears Processing on
                    // the loaded copy.
                    centralUserRequest = centralUserRequestBal.GetEntityObjectByIdInterno(centralUserRequest.IdInterno);
                    if (centralUserRequest != null)
                    {
                        // A total of zero completes the request right away. Otherwise it becomes
                        // ReadyForProcess with its metadata marked as downloaded and checked.
                        if (TotalMetadatos == 0)
                        {
                            centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                            centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;
                            centralUserRequest.CheckMetadatos = true;
                            centralUserRequest.PorcentajeDescarga = 100.0;
                            centralUserRequest.Mensaje = "No hay metadatos a descargar";
                            centralUserRequest.DownloadedMetadata = true;
                            Funciones.Log("Metadatos Completado. Solicitud usuarioCental  msg:" + centralUserRequest.Mensaje, "Solicitud_" + centralUserRequest.IdInterno);
                        }
                        else
                        {
                            centralUserRequest.CheckMetadatos = true;
                            centralUserRequest.DownloadedMetadata = true;
                            centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                            Funciones.Log("Metadatos Completado. Solicitud usuarioCental  CheckMetadatos", "Solicitud_" + centralUserRequest.IdInterno);
                        }

                        centralUserRequest.TotalComprobantes = TotalMetadatos;
                        centralUserRequestBal.Save(centralUserRequest);
                        Funciones.Log(string.Format("Metadatos save. Solicitud usuarioCentral totalComprobantes={0}", TotalMetadatos), "Solicitud_" + centralUserRequest.IdInterno);
                    }
                }
            }
            catch (Exception ex1)
            {
                // In the catch block the SAT requests are read again. The user request is stopped
                // only when none exist yet, or when it is a check. When some exist, only the error
                // is logged, so a later pass can retry.
                var solicitudesSAT = solicitudBAL.GetSolicitudesSATByIdUsuario(centralUserRequest.IdInterno);

                if (((solicitudesSAT == null) ? 0 : solicitudesSAT.Count) == 0 || centralUserRequest.IsACheck )
                {
                    if (centralUserRequest != null)
                    {
                        centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        centralUserRequestBal.Save(centralUserRequest);
                        Funciones.Log("Solicitud de usuario local detenida " + ex1.Message, "Solicitud_" + centralUserRequest.IdInterno);
                    }
                    SaveLog(centralUserRequest, eLogType.Error, "Deteniendo Solicitud", String.Format("La solicitud de {0} se ha detenido {1}", centralUserRequest.TipoComprobante, metodoVerif), saveDb: false);
                }

                // Every failure is logged both to the shared ErroresMetadatos log and to the
                // request's own log, whether or not the request was stopped.
                Funciones.Log(string.Format("Id: {0} | {1} | ProjectId: {2} | Error: {3}", centralUserRequest.Id, centralUserRequest.IdInterno, idProject, ex1.Message), "ErroresMetadatos");
                Funciones.Log(centralUserRequest.IdInterno + ": " + ex1.Message, "Solicitud_" + centralUserRequest.IdInterno);
            }
            finally
            {
                // Processing is reset only in memory and is not saved here; it is reset even when
                // the method returns early.
                centralUserRequest.Processing = false;
            }
        }
        
        
        #endregion

        /// <summary>
        /// Método responsable de checar el conteo de los comprobantes de SAT.
        /// </summary>
        private void CheckingConteoComprobantes()
        {
            try
            {
                List<CLS_SolicitudUsuario_Info> listCentalUserRequest = new List<CLS_SolicitudUsuario_Info>();
                List<CLS_SolicitudUsuario_Info> ListConteoXML = new List<CLS_SolicitudUsuario_Info>();

                // Recuperamos las Solicitudes para Contar los XML

                foreach (ProjectSettings project in CLS_ServiceSettings.ProjectsMonitored.Values)
                {
                    // The loop stops early once every monitored project already has a request,
                    // since each project adds at most one.
                    if (ListConteoXML.Count == CLS_ServiceSettings.ProjectsMonitored.Count) { break; }


                    listCentalUserRequest = project.CentralSolicitudUsuario_BAL.GetSolicitudesUsuarioParaConteo(project.ProjectId);
                    if (listCentalUserRequest != null && listCentalUserRequest.Any())
                    {
                        // Only the first counting request of each project is taken per cycle, so
                        // one project's requests are counted one at a time across cycles.
                        if (ListConteoXML.Find(x => x.IdProject == project.ProjectId) == null)
                        {
                            ListConteoXML.Add(listCentalUserRequest[0]);
                        }
                    }
                }

                if (ListConteoXML == null || !ListConteoXML.Any()) { return; }

                // lista de tareas para iniciar en modo paralelo
                List<Task> tasks = new List<Task>();

                // recorremos solicitudes proyectos para procesar conteo 
                for (int i = 0; i < ListConteoXML.Count; i++)
                {
                    // confirmamos el incide de trabajo
                    int indice = i;
                    // recuperamos la configuracion para poder inivizar el BAL
                    ProjectSettings projectSettings = CLS_ServiceSettings.ProjectsMonitored[ListConteoXML[indice].IdProject];

                    // indice copies i because a C# for-loop variable is shared by all iterations;
                    // without the copy every lambda could read the last value of i. Each request
                    // runs on its own long-running task and can be cancelled through the
                    // monitoring token.
                    tasks.Add(Task.Factory.StartNew(() => { ExecuteConteo(ListConteoXML[indice], projectSettings); },
                        MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default));

                    // esperamos un momento para lanzar el siguiente task
                    Thread.Sleep(10);
                }

                // Iniciamos los task en modo sincrono
                try
                {
                    // WaitAll blocks until every count finishes. Faults or cancellations arrive
                    // wrapped in one exception, which is logged under the metadata log name.
                    Task.WaitAll(tasks.ToArray());
                }
                catch (Exception ex)
                {
                    Funciones.Log("Task.WaitAll: " + ex.Message, "CheckingDescargaMetadatos");
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingConteoComprobantes: " + ex.Message, "CheckingConteoComprobantes");
            }
            finally
            {
                // The configured request-count pause runs before _bCheckingConteoXML is cleared,
                // also after an error.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.RequestCount));
                _bCheckingConteoXML = false;
            }
        }

        /// <summary>
        /// Método responsable de ejecutar el conteo del usuario.
        /// </summary>
        /// <param name="centralUserRequest">Objeto con la información de la solicitud del usuario.</param>
        /// <param name="projectSettings">Configuración del proyecto.</param>
        private void ExecuteConteo(CLS_SolicitudUsuario_Info centralUserRequest, ProjectSettings projectSettings)
        {
            try
            {
                Funciones.Log(string.Format("ID: {0}", centralUserRequest.Id), "CheckingConteoComprobantes");

                Funciones.Log("Conteo de Comprobantes", "Solicitud_" + centralUserRequest.IdInterno);

                // A missing Solicitud_BAL throws, and the catch below then saves the request as
                // stopped with that message.
                CLS_Solicitud_BAL SolicitudSAT_BAL = projectSettings.Solicitud_BAL;
                var centralSolicitudUsuario_BAL = projectSettings.CentralSolicitudUsuario_BAL;

                if (SolicitudSAT_BAL == null)
                {
                    throw new Exception(string.Format("SolicitudSATBAL : NULL | ProjectId : {0} | Solicitud : {1}", centralUserRequest.IdProject, centralUserRequest.Id));
                }
                // validamos que tenga existencia en bd
                if (centralUserRequest.ScheduledDocumentID > 0 && centralUserRequest.IsScheduled)
                {
                    // recuperamos la información del documento
                    var isAutomatic = false;
                    // Only scheduled requests linked to a scheduled document are split. A missing
                    // document throws, which stops the request in the catch.
                    var scheduleDoc = projectSettings.StandardSchedulingDocumentBAL.GetScheduledDocument(centralUserRequest.ScheduledDocumentID);
                    var isProcessAs = eProcessAs.NINGUNO;
                    if (scheduleDoc != null)
                    {
                        isAutomatic = scheduleDoc.Automatic;
                        isProcessAs = scheduleDoc.ProcessAs;
                    }
                    else throw new Exception("No se encontró la información del documento relacionado a dicha solicitud.");

                    // Recuperamos el BAL de division
                    CLS_Division_BAL divisionBAL = projectSettings.DivisionBAL;
                    // recuperamos la información del documento programado
                    CLS_DownloadCenterTemplateFields_BAL templateFieldBAL = new CLS_DownloadCenterTemplateFields_BAL("");
                    // The download method from the document's template fields is passed to the
                    // split in both branches below.
                    CLS_DownloadCenterTemplateFields_Info fieldTemplateInfo = templateFieldBAL.GetEntityObjectByIdDocumentoProgramado(scheduleDoc.Id);

                    // donde se almacenarán las solicitudes 
                    var validatedSATRequests = new List<CLS_SolicitudInfo>();

                    // si el tipo de documento es automatico  
                    if (isAutomatic)
                    {
                        // asignamos como ejecutar la descarga de acuerdo al proceso como 
                        // para aquellos documentos que fueron automaticamente
                        bool asCheck = (centralUserRequest.DownloadedMetadata == true && centralUserRequest.DownloadedMetadata == true);
                        // se hace el split
                        validatedSATRequests = divisionBAL.SplitByUserRequest(centralUserRequest, asCheck, fieldTemplateInfo.MetodoDescarga);
                    }
                    else
                    {   // caso contrario
                        // Automatic documents split with a flag that depends only on
                        // DownloadedMetadata. Manual documents split by the document's ProcessAs
                        // value.
                        validatedSATRequests = divisionBAL.SplitByUserRequest(centralUserRequest, isProcessAs, fieldTemplateInfo.MetodoDescarga);
                    }

                    // Si la division ya fue realizada
                    if (validatedSATRequests != null && validatedSATRequests.Any())
                    {
                        // guardamos tanto metadatos como xmls que fueron divididos
                        divisionBAL.SaveSATRequests(validatedSATRequests);

                        // ByWebScraping is set only when every split request uses Web Scraping.
                        // Example: three split requests with one Web Service request give
                        // WebService as the download method. These fields change only when the
                        // split returned at least one request.
                        bool isAllRequestDownloadedWithWebScraping = validatedSATRequests.All(x => x.ByWebScraping);
                        centralUserRequest.ByWebScraping = isAllRequestDownloadedWithWebScraping;
                        centralUserRequest.DownloadMethod = isAllRequestDownloadedWithWebScraping
                            ? GlobalEnums.DownloadMethod.WebScraping
                            : GlobalEnums.DownloadMethod.WebService;
                    }
                }
                else  //de lo contrario, para proyectos que no son automaticos
                {
                    // Requests that are not scheduled, or have no scheduled document, go to the
                    // plain voucher count instead of a split.
                    SolicitudSAT_BAL.StartConteoComprobantes(centralUserRequest);
                }

                // CheckSolicitudesSAT is set and saved only on success; any exception skips it and
                // goes to the catch.
                centralUserRequest.CheckSolicitudesSAT = true;
                centralSolicitudUsuario_BAL.Save(centralUserRequest);

                Funciones.Log("Conteo de Comprobantes", "Solicitud_" + centralUserRequest.IdInterno);
            }
            catch (Exception ex1)
            {
                // Any failure stops the request with an InternalError, stores the exception
                // message on it and saves it, so one failed count does not fault its task.
                centralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                centralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                centralUserRequest.Mensaje = ex1.Message;
                projectSettings.CentralSolicitudUsuario_BAL.Save(centralUserRequest);
                Funciones.Log("CheckingConteoComprobantes: " + ex1.Message, "CheckingConteoComprobantes");
            }
        }
    }
}
