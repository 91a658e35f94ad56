/*
 * Drives one SAT download request at a time through a step machine. Processing snapshots the
 * request, asks rutasolicitudesBAL for the next Acciones value and dispatches to one Execute*
 * method, picking demo variants when the general configuration's EsDemo flag is set. Most Execute*
 * methods record the status they started from, set CodEstatus and a message, and in their finally
 * block call UpdateSATRequestAndControl. That method looks up the next route from code, status and
 * action, writes a control record, and saves the request only when it differs from the snapshot.
 * The heavier steps call the SAT web service with the project's certificate, download and extract
 * packages, import CFDIs (with a separate path for historical analyses), and close parent requests
 * once all their split children are finished. Shared state lives in fields (originalRequest,
 * _certificate, PeticionesSAT, _ServerZeroFeedBack) that each call overwrites, so overlapping
 * calls on one instance would share them.
 */
using Ionic.Zip;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.BusinessLayer.Divisions;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.Historics;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.EntityObjects;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.Historics;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.Global;
using SATProcessCore.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using SATProcessCore.BusinessLayer.Configuration.Historics;

using ConnectorSATCore.BusinessLayer;
using ConnectorSATCore.EntityObjects.Interfaces;
using ConnectorSATCore.EntityObjects.Enumeradores;
using ConnectorSATCore.SolicitaDescargaService;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Each instance serves one project. _ProjectId and the two connection strings are fixed by the
    /// parameterized constructor, and every BAL field is built from them there. ConnectionString
    /// feeds the project-side BALs (requests, verification, import, divisions).
    /// ConnectionStringCentral feeds control records, user requests and step routes. The debugger
    /// view shows the project id and the project connection string.
    /// </summary>
    [DebuggerDisplay("{_ProjectId} | {ConnectionString}", Name = "SmartEngineBAL")]
    public class CLS_smartEngineBAL
    {
        /// <summary>
        /// Reads and saves SAT requests in the project database. It persists each routed request in
        /// UpdateSATRequestAndControl and supplies the sibling, child and parent requests used by
        /// the finishing and stop checks.
        /// </summary>
        private CLS_Solicitud_BAL solicitudBAL;
        /// <summary>
        /// Holds central control records. SaveControl builds one per step, the DeterminarFalla*
        /// methods use its attempt counts to choose between retrying and giving up, and
        /// ExecuteTerminar deletes a request's record when it finishes.
        /// </summary>
        private CLS_controlsolicitudBAL controlsolicitudBAL;
        /// <summary>
        /// Used only by the demo paths, which take their download configuration, package files and
        /// zip extraction from it instead of the SAT web service.
        /// </summary>
        private CLS_EnvioSolicitudUsuario envioSolicitudUsuario;
        /// <summary>
        /// Reads and saves user requests in the central database; the stop, import-completion and
        /// metadata checks load and save them through it.
        /// </summary>
        private CLS_SolicitudUsuario_BAL solicitudUsuarioBAL;
        /// <summary>
        /// Supplies the next action for a request; Processing asks it once per call and dispatches
        /// on the answer.
        /// </summary>
        private CLS_rutasolicitudesBAL rutasolicitudesBAL;
        private CLS_Verificacion_BAL VerificacionBAL;
        private CLS_ImportacionCFDI_BAL ImportacionCFDIBAL;
        /// <summary>
        /// Its DiccionarioCodigos turns status codes into the messages that several steps set. It
        /// is built with an empty connection string.
        /// </summary>
        private CLS_EstatusBAL EstatusBAL;
        public Acciones accion;

        private CLS_GeneralConfig_BAL GralConfigBAL;
        /// <summary>
        /// General settings read once at construction. EsDemo picks the demo or live variants in
        /// Processing, and DownloadZipPath is the root for package folders.
        /// </summary>
        private CLS_GeneralConfig_Info GralConfigInfo;

        /// <summary>
        /// Loads the project's certificate for each web-service step and removes its temporary PFX
        /// copy in that step's finally block.
        /// </summary>
        private CLS_Certificate_BAL _Certificate_BAL;        
        private CLS_PhpWebScraping_BAL PhpWebScrapingBAL;
        /// <summary>
        /// Called for every request in Processing's finally block, after the chosen step, whether
        /// the step succeeded or threw.
        /// </summary>
        private CLS_Reschedule_BAL RescheduleBAL;
        private CLS_Division_BAL DivisionBAL;

        /// <summary>
        /// Project number parsed from the constructor's ProyectId. It is passed to the certificate
        /// lookup, the imports, the scraping BAL and the division BAL.
        /// </summary>
        private int _ProjectId;
        /// <summary>
        /// Rebuilt with the current certificate by each step that calls the SAT web service, so
        /// each call uses the certificate that step has just checked for expiry.
        /// </summary>
        private CLS_SATWS_Peticiones PeticionesSAT;

        private CLS_BackgroundCallBack _CallBack;
        private CLS_ServerZeroClient _SZClient;
        /// <summary>
        /// Last progress text. Log stores it trimmed when IsFeedBack is true, and the download,
        /// extraction and import steps set it directly. SZCliente_OnResquest returns it as the
        /// Description of a Status reply.
        /// </summary>
        private string _ServerZeroFeedBack;
        private bool _ExecuteInForm;
        /// <summary>
        /// Certificate of the step in progress. The lookup and the finally block that deletes its
        /// temporary PFX share it, and the next step that loads a certificate overwrites it.
        /// </summary>
        private ICertificate _certificate;
        /// <summary>
        /// Snapshot of the request taken at the start of Processing. UpdateSATRequestAndControl
        /// compares the routed request against it to decide whether to save, and SaveControl
        /// compares statuses against it. The Execute* methods therefore expect Processing to have
        /// set it for the same request.
        /// </summary>
        private CLS_SolicitudInfo originalRequest;

        public string ServerZeroResult;
        /// <summary>
        /// Port for the CLS_ServerZeroClient connection. Set it before calling ServerZeroConnect,
        /// which reads it as is.
        /// </summary>
        public int Port;

        public string ConnectionString { get; set; }
        public string ConnectionStringCentral { get; set; }

        #region Evento de Respuesta de la capa de datos

        public delegate void GralCallBack(object sender, CLS_BackgroundResponseInfo e);
        private event GralCallBack _GralCallBack;

        #endregion
        public string ExecutionPath { get; set; }
        /// <summary>
        /// Hours a request may age, counted from FechaSolicitud, before verification reports code
        /// 1008 and DeterminarFalla reports expiry. The caller sets it; at the int default of 0,
        /// any request older than zero hours counts as expired.
        /// </summary>
        public int HorasVencimiento { get; set; }

        /// <summary>
        /// Loads only the general configuration. Every BAL field stays null, so Processing and the
        /// Execute* methods need the parameterized constructor.
        /// </summary>
        public CLS_smartEngineBAL()
        {
            this.GralConfigBAL = new CLS_GeneralConfig_BAL(string.Empty);
            this.GralConfigInfo = new CLS_GeneralConfig_BAL(string.Empty).GetGeneralConfigInfo();
        }

        /// <summary>
        /// Wires the per-project BALs. _ProjectId is parsed first because PhpWebScrapingBAL and
        /// DivisionBAL take it.
        /// </summary>
        public CLS_smartEngineBAL(string ConnectionString, string ConnectionStringCentral, string ProyectId = "")
        {
            // ProyectId must hold numeric text: Convert.ToInt32 throws FormatException on text
            // that is not a number, including this parameter's empty default.
            this._ProjectId = Convert.ToInt32(ProyectId);
            this.ConnectionString = ConnectionString;
            this.ConnectionStringCentral = ConnectionStringCentral;
            this.solicitudBAL = new CLS_Solicitud_BAL(ConnectionString);
            this.controlsolicitudBAL = new CLS_controlsolicitudBAL(ConnectionStringCentral);
            this.solicitudUsuarioBAL = new CLS_SolicitudUsuario_BAL(ConnectionStringCentral);
            this.envioSolicitudUsuario = new CLS_EnvioSolicitudUsuario(ConnectionString, ConnectionStringCentral);
            // The demo download resolves its configuration from this path. The demo extraction
            // step switches it to the AppDomain base directory before loading the file config.
            this.envioSolicitudUsuario.ExecutionPath = Application.StartupPath;
            this.rutasolicitudesBAL = new CLS_rutasolicitudesBAL(ConnectionStringCentral);
            // Unlike the parameterless constructor, this reads the configuration through the
            // project connection string, so EsDemo and DownloadZipPath follow the project.
            this.GralConfigInfo = new CLS_GeneralConfig_BAL(string.Empty).GetGeneralConfigInfo(ConnectionString);
            this.ImportacionCFDIBAL = new CLS_ImportacionCFDI_BAL(ConnectionString);
            this.VerificacionBAL = new CLS_Verificacion_BAL(ConnectionString);
            this.EstatusBAL = new CLS_EstatusBAL(string.Empty);
            
            string PackageConfigPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.ServiceConfigurationFileName);

            this._Certificate_BAL = new CLS_Certificate_BAL();

            this.PhpWebScrapingBAL = new CLS_PhpWebScraping_BAL(_ProjectId, ConnectionString, string.Empty);
            this.RescheduleBAL = new CLS_Reschedule_BAL();
            this.DivisionBAL = new CLS_Division_BAL(_ProjectId, ConnectionString, ConnectionStringCentral);
        }


        void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            if (e.Response.StepCustom == "CONTROLARDESDEAQUI") return;

            if (_CallBack != null)
            {
                if (_ExecuteInForm)
                {
                    _GralCallBack(this, e.Response);
                }
            }


        }
        /// <summary>
        /// Registers this engine as a monitorable client so that status queries can be answered
        /// from _ServerZeroFeedBack. Any failure, such as an unreachable host, is logged without
        /// touching the feedback text, and the engine goes on running without the connection.
        /// </summary>
        public void ServerZeroConnect(string Id, string TipoEjecicion)
        {
            try
            {
                // A blank Id falls back to a fixed identifier for the Id field. Alias is built
                // from the Id argument as given, joined to the execution type with a pipe.
                CLS_ServerZeroClient.Client_Info TmpInfo = new CLS_ServerZeroClient.Client_Info
                {
                    Name = "Smart",
                    Description = "Proceso para " + TipoEjecicion,
                    Module = "AuditaNet",
                    Id = string.IsNullOrWhiteSpace(Id) ? "b9f2ea22-3cac-44ec-915d-421b6c28981c" : Id,
                    Monitorable = true,
                    Alias = Id + "|" + TipoEjecicion
                };
                _SZClient = new CLS_ServerZeroClient(TmpInfo);
                // The handler is attached before Connect so that requests arriving right after the
                // connection opens reach SZCliente_OnResquest.
                _SZClient.OnResquest += new CLS_ServerZeroClient.ServerZeroRequestHandler(SZCliente_OnResquest);

                // The host name comes from application settings and the port from the Port field.
                _SZClient.Connect(Settings.Default.ServerZeroHostName, Port, 1000);
            }
            catch (Exception e)
            {
                // IsFeedBack is false so that the connection error does not replace the progress
                // text reported to status queries.
                Log("ServerZeroConnect: " + e.Message,false);
            }
        }
        /// <summary>
        /// Closes the connection opened by ServerZeroConnect, if one was created. Errors while
        /// disconnecting are ignored so that shutdown continues.
        /// </summary>
        public void ServerZeroDisconnect()
        {
            try
            {
                if (_SZClient != null) _SZClient.Disconnect();
            }
            catch { }
        }
        /// <summary>
        /// Answers each incoming request with a response carrying the same Id. Only Status requests
        /// are marked OK and given the current feedback text; other request types are sent back as
        /// constructed. Each request is logged with its Id, the feedback and its Data.
        /// </summary>
        private void SZCliente_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            try
            {
                CLS_ServerZeroClient.Response rs = new CLS_ServerZeroClient.Response(e.Id);
                if (e.ResquestType == CLS_ServerZeroClient.eRequestType.Status)
                {
                    rs.OK = true;
                    rs.Description = _ServerZeroFeedBack;                   
                }
                Funciones.Log("SZCliente_OnResquest   : " + e.Id + " | " + _ServerZeroFeedBack + " | " + e.Data, "Cliente_OnResquest");
                // The reply is sent for every request type, so the caller gets an answer unless
                // building or logging it throws first.
                sender.SendResponse(rs);
            }
            catch (Exception ex)
            {
                Log("SZCliente_OnResquest: " + ex.Message,false);
            }
        }

        /// <summary>
        /// Runs one step for one request. It snapshots the request, gets the next action and
        /// dispatches to the matching Execute* method. In the finally block it reschedules the
        /// request, clears Procesando and writes a log entry on failure. Exceptions from the step
        /// are caught and logged here, so they do not reach the caller; only the finally block's
        /// own calls can still throw.
        /// </summary>
        public void Processing(CLS_SolicitudInfo SolicitudSat)
        {            
            // The clone is taken before any step changes the request, so the later comparisons in
            // UpdateSATRequestAndControl and SaveControl see the values as they were loaded.
            originalRequest = SolicitudSat.Clone() as CLS_SolicitudInfo;
            // Stays empty unless an exception reaches this method; in that case it holds the
            // exception text passed to SaveErrorInBitacora.
            string ErrorDeFalla = "";
            // Starts as Nada so that the log entry has an action even when GetNextStep itself
            // throws.
            Acciones ExecuteAction = Acciones.Nada;
            try
            {
                ExecuteAction = rutasolicitudesBAL.GetNextStep(SolicitudSat);
                Funciones.Log(String.Format("Solicitud: {0} | {1} | {2}", SolicitudSat.IdSolicitud, SolicitudSat.EstatusAuditaNET, ExecuteAction),"Smart");

                // Each case handles one action. The demo flag swaps four live steps (send,
                // download progress, extraction progress and import validation) for local
                // simulations.
                switch (ExecuteAction)
                {
                    case Acciones.Enviar:
                        if (GralConfigInfo.EsDemo)
                        {
                            ExecuteEnviarDemo(SolicitudSat);
                        }
                        else
                        {
                            ExecuteEnviar(SolicitudSat);
                        }
                        break;
                    case Acciones.Dividir:
                        ExecuteDividir(SolicitudSat);
                        break;
                    case Acciones.MarcarDetenido:
                        ExecuteMarcarDetenido(SolicitudSat);
                        break;
                    case Acciones.Reintentar:
                        ExecuteReintentar(SolicitudSat);
                        break;
                    case Acciones.Verificar:
                        ExecuteVerificar(SolicitudSat);
                        break;
                    case Acciones.IntentarNuevo:
                        ExecuteIntentarNuevo(SolicitudSat);
                        break;
                    case Acciones.DeterminarError:
                        ExecuteDeterminarError(SolicitudSat);
                        break;
                    case Acciones.PrepararDescarga:
                        ExecutePrepararDescarga(SolicitudSat);
                        break;
                    case Acciones.Esperar:
                        ExecuteEsperar(SolicitudSat);
                        break;
                    case Acciones.Descargar:
                        ExecuteDescargar(SolicitudSat);
                        break;
                    case Acciones.ValidarAvance:
                        if (GralConfigInfo.EsDemo)
                        {
                            ExecuteValidarAvanceDemo(SolicitudSat);
                        }
                        else
                        {
                            ExecuteValidarAvance(SolicitudSat);
                        }

                        break;
                    case Acciones.DeterminarFalla:
                        ExecuteDeterminarFalla(SolicitudSat);
                        break;
                    case Acciones.MarcarDescargada:
                        ExecuteMarcarDescargada(SolicitudSat);
                        break;
                    case Acciones.Extraer:
                        ExecuteExtraer(SolicitudSat);
                        break;
                    case Acciones.ValidarAvanceExtraccion:
                        if (GralConfigInfo.EsDemo)
                        {
                            ExecuteValidarAvanceExtraccionDemo(SolicitudSat);
                        }
                        else
                        {
                            ExecuteValidarAvanceExtraccion(SolicitudSat);
                        }
                        break;
                    case Acciones.DeterminarFallaExtraccion:
                        ExecuteDeterminarFallaExtraccion(SolicitudSat);
                        break;
                    case Acciones.ReintentarExtraccion:
                        ExecuteReintentarExtraccion(SolicitudSat);
                        break;
                    case Acciones.ReintentarDescarga:
                        ExecuteReintentarDescarga(SolicitudSat);
                        break;
                    case Acciones.Detener:
                        ExecuteDetener(SolicitudSat);
                        break;
                    case Acciones.Importar:
                        ExecuteImportar(SolicitudSat);
                        break;
                    case Acciones.MarcarExtraido:
                        ExecuteMarcarExtraido(SolicitudSat);
                        break;
                    case Acciones.MarcarImportado:
                        ExecuteMarcarImportado(SolicitudSat);
                        break;
                    case Acciones.DeterminarFallaImportacion:
                        ExecuteDeterminarFallaImportacion(SolicitudSat);
                        break;
                    case Acciones.ReintentarImportacion:
                        ExecuteReintentarImportacion(SolicitudSat);
                        break;
                    case Acciones.Terminar:
                        ExecuteTerminar(SolicitudSat);
                        break;
                    case Acciones.Recuperada:
                        ExecuteRecuperada(SolicitudSat);
                        break;
                    // Nada routes nothing: the status and the control record stay unchanged, and
                    // only a log line is written under the user request's log name.
                    case Acciones.Nada:
                        Funciones.Log("No hace nada", "Solicitud_" + SolicitudSat.IdSolicitudUsuario.ToString());
                        break;
                    case Acciones.ValidarImportacion:
                        if (GralConfigInfo.EsDemo)
                        {
                            ExecuteValidarImportancionDemo(SolicitudSat);
                        }
                        else
                        {
                            ExecuteValidarImportancion(SolicitudSat);
                        }
                        break;
                    case Acciones.Descartar:
                        DiscardRequest(SolicitudSat);
                        break;
                    // Preparar does no work and does not call UpdateSATRequestAndControl, so the
                    // request keeps its status. The finally block still reschedules it.
                    case Acciones.Preparar:
                        break;
                    // Any action without a case here stops the request as an internal error rather
                    // than being ignored.
                    default:
                        ExecuteDetenerPorErrorInterno(SolicitudSat);
                        break;
                }

                // A 300 ms pause after each successful dispatch. It is skipped when an exception
                // jumps to the catch block.
                System.Threading.Thread.Sleep(300);

                return;
            }
            catch (Exception ex)
            {
                // Most steps catch their own errors. What arrives here usually comes from
                // GetNextStep, from a step without its own catch such as ExecuteDividir, or from
                // UpdateSATRequestAndControl, which rethrows.
                ErrorDeFalla = ex.Message;
                Funciones.Log("Processing: " + ex.Message + " | " + ex.StackTrace, "Smar-Processing");
                Console.WriteLine("Processing: " + ex.Message);
                Funciones.Log("Processing fallo  msj=" + ex.Message, "Solicitud_" + SolicitudSat.IdSolicitudUsuario.ToString());

                return;
            }
            finally
            {
                // Runs after success and failure alike. The reschedule goes first, then Procesando
                // is cleared on the in-memory object, then the failure log is written from the
                // request's final code and message.
                RescheduleBAL.RescheduleSatRequest(SolicitudSat);
                SolicitudSat.Procesando = false;
                SaveErrorInBitacora(SolicitudSat, ExecuteAction, ErrorDeFalla);
            }
        }       

        /// <summary>
        /// Sends the request to the SAT web service. It first checks connectivity and certificate
        /// validity, then sends the request and registers it on the server through
        /// SaveRequestOnServer. On every path it ends in the finally block, which removes the
        /// temporary PFX and routes the request from its resulting code.
        /// </summary>
        public void ExecuteEnviar(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones ExecuteAction = Acciones.Enviar;
            // Desconocido remains only if reading the current status throws. Otherwise the
            // variable holds the status the step started from, which the control record stores as
            // the previous status.
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;

                // Se verifica que se tenga acceso a internet
                if (!VerifyInternetConnection())
                {
                    // Sets code 1001 and returns early; the finally block still routes the request
                    // with that code and removes any temporary PFX.
                    solicitudSAT.CodEstatus = "1001";
                    return;
                }

                // Se obtiene el certificado de acuerdo al encriptamiento solicitado                
                _certificate = _Certificate_BAL.GetByConnection(ConnectionString, _ProjectId);

                // Se verifica que el certificado no se haya vencido o no este revocado
                if (Funciones.GetDateTimeNow() >= _certificate.NotAfter)
                {
                    // The comparison uses >=, so a certificate whose NotAfter equals the current
                    // time is already rejected with code 304.
                    solicitudSAT.CodEstatus = "304";
                    solicitudSAT.Mensaje = "Certificado revocado o caduco";
                    return;
                }

                // Built only after the certificate passes the date check.
                PeticionesSAT = new CLS_SATWS_Peticiones(_certificate);

                TipoDescargaMasivaTerceros Peticion = new TipoDescargaMasivaTerceros();
                Estado_Comprobante EstadoComprobante = new Estado_Comprobante();
                // The send is fixed to CFDI documents in Vigente state, with no complement.
                Peticion = TipoDescargaMasivaTerceros.CFDI;
                EstadoComprobante = Estado_Comprobante.Vigente;

                // SendRequestWSSAT returns a message text. When the first call returns a non-empty
                // message, the request is sent once more and only the second message is kept; an
                // empty result means no resend.
                SAT_Message = PeticionesSAT.SendRequestWSSAT(solicitudSAT, Peticion, EstadoComprobante, Complemento.NoAplica);
                if (!string.IsNullOrWhiteSpace(SAT_Message))
                {
                    SAT_Message = PeticionesSAT.SendRequestWSSAT(solicitudSAT, Peticion, EstadoComprobante, Complemento.NoAplica);
                }

                // SaveRequestOnServer decides from IdSolicitud, CodEstatus and Mensaje as the send
                // left them, before routing rewrites Mensaje.
                SaveRequestOnServer(solicitudSAT);
                return;
            }
            catch (Exception ex)
            {
                // Any exception in the step becomes code 999, with the exception text as the
                // message.
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                return;
            }
            finally
            {
                // The null-conditional call tolerates a null _Certificate_BAL. It runs before
                // routing, so the temporary file is removed even when routing then throws.
                _Certificate_BAL?.DeleteTemporaryPFX(_certificate);
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }       

        /// <summary>
        /// Splits the request through DivisionBAL. There is no catch block: an exception from the
        /// split still routes the request in finally, then propagates to Processing.
        /// </summary>
        public void ExecuteDividir(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.Dividir;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                DivisionBAL.SplitBySATRequest(solicitudInfoSAT);

                // DivisionBAL reports the split limit by leaving code 1015. Both the recorded
                // previous status and the live status then become DivisionMaximaAlcanzada, so the
                // route lookup and the control record start from that status.
                if (solicitudInfoSAT.CodEstatus == "1015")
                {
                    currentStatus = SolicitudSAT.Status.DivisionMaximaAlcanzada;
                    solicitudInfoSAT.EstatusAuditaNET = SolicitudSAT.Status.DivisionMaximaAlcanzada;
                }
            }
            finally
            {
                // The message is whatever DivisionBAL left in Mensaje, and routing puts the route
                // text in front of it.
                string Mensaje = solicitudInfoSAT.Mensaje;
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Asks the SAT web service how the request is progressing. After the connectivity, age and
        /// certificate checks it verifies once, and retries once after a minute when the answer
        /// carries code 404. It then stores the verification and copies the reported status and
        /// CFDI count onto the request, but only when the verification code is 5000.
        /// </summary>
        public void ExecuteVerificar(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones ExecuteAction = Acciones.Verificar;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            ConnectorSATCore.EntityObjects.Interfaces.IVerificacion oVerificacionInfoSAT = null;
            CLS_VerificacionInfo oVerificacionInfo = null;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;

                // Se verifica que se tenga acceso a internet
                if (!VerifyInternetConnection())
                {
                    solicitudSAT.CodEstatus = "1001";
                    return;
                }

                //Verifica que no se haya vencido la verificacion de la solicitud
                DateTime ActualDate = Funciones.GetDateTimeNow();
                // Elapsed hours are compared strictly. With HorasVencimiento at 72, a request made
                // 72.5 hours ago gets code 1008; one made exactly 72 hours ago does not.
                if ((ActualDate - solicitudSAT.FechaSolicitud).TotalHours > HorasVencimiento)
                {
                    solicitudSAT.CodEstatus = "1008";
                    return;
                }

                // Se obtiene el certificado de acuerdo al encriptamiento solicitado
                _certificate = _Certificate_BAL.GetByConnection(ConnectionString, _ProjectId);

                // Se verifica que el certificado no se haya vencido o no este revocado
                if (ActualDate >= _certificate.NotAfter)
                {
                    solicitudSAT.CodEstatus = "304";
                    solicitudSAT.Mensaje = "Certificado revocado o caduco";
                    return;
                }

                PeticionesSAT = new CLS_SATWS_Peticiones(_certificate);
                // The query covers CFDI documents in every state, while the send asks only for
                // Vigente ones.
                oVerificacionInfoSAT = PeticionesSAT.VerifyRequestWSSATNew(solicitudSAT,
                                                                  ConnectorSATCore.Requester.TipoDescargaMasivaTerceros.CFDI,
                                                                  Estado_Comprobante.Todos,
                                                                  Complemento.NoAplica);
                // A null answer leaves oVerificacionInfo null, so the method returns with the code
                // unchanged and the finally block routes on that code.
                if (oVerificacionInfoSAT != null)
                {
                    oVerificacionInfo = new CLS_VerificacionInfo(oVerificacionInfoSAT);
                }

                if (oVerificacionInfo is null)
                {
                    return;
                }

                // Problemas para verficar cuando la respuesta del WS del SAT es -> (CodEstatus="404", EstadoSolicitud=AUDITANET.Procesando)
                if (oVerificacionInfo.CodEstatus == "404")
                {
                    // Esperar 60 segundos para realizar la verificación nuevamente.
                    Thread.Sleep(60000);
                    // Only one retry is made. A non-null answer replaces the first result and is
                    // used from here on.
                    oVerificacionInfoSAT = PeticionesSAT.VerifyRequestWSSATNew(solicitudSAT,
                                                                      ConnectorSATCore.Requester.TipoDescargaMasivaTerceros.CFDI,
                                                                      Estado_Comprobante.Todos,
                                                                      Complemento.NoAplica);
                    if (oVerificacionInfoSAT != null)
                    {
                        oVerificacionInfo = new CLS_VerificacionInfo(oVerificacionInfoSAT);
                    }

                    if (oVerificacionInfo is null)
                    {
                        return;
                    }
                }

                // Saved before the code checks, so every verification answer is stored, including
                // those that end the step below.
                VerificacionBAL.Save(oVerificacionInfo);

                // This specific status and message combination becomes code 1016 before the
                // generic code copy below, so it routes on its own code.
                if (oVerificacionInfo.EstatusAuditaNET == SolicitudSAT.Status.EnProcesoSinConexion
                    && oVerificacionInfo.Mensaje == "No se encontro la informacion")
                {
                    solicitudSAT.CodEstatus = "1016";
                    return;
                }

                // Any other verification code is copied onto the request as is, and the status and
                // CFDI count are left unchanged.
                if (oVerificacionInfo.CodEstatus != "5000")
                {
                    solicitudSAT.CodEstatus = oVerificacionInfo.CodEstatus;
                    return;
                }

                solicitudSAT.CodEstatus = "5000";
                // While the request is Aceptada or EnProceso, a verification Status of 0 keeps the
                // current status as its int value, and any non-zero Status replaces it. For
                // example, EnProceso with Status 0 stays EnProceso. In every other state the
                // verification Status is taken even when it is 0.
                if (currentStatus == SolicitudSAT.Status.Aceptada || currentStatus == SolicitudSAT.Status.EnProceso)
                {
                    solicitudSAT.Status = (oVerificacionInfo.Status == 0) ? (int)currentStatus : oVerificacionInfo.Status;
                }
                else
                {
                    solicitudSAT.Status = oVerificacionInfo.Status;
                }
                // ExecuteTerminar falls back to this verified CFDI count when the package files
                // cannot be counted.
                solicitudSAT.NumeroCFDIs = oVerificacionInfo.NumeroCFDIs;
                SAT_Message = oVerificacionInfo.Mensaje;

                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                return;
            }
            finally
            {
                _Certificate_BAL?.DeleteTemporaryPFX(_certificate);
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }

        public void ExecuteReintentar(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Funciones.Log("ExecuteReintentar  no esta implementado", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

        }

        /// <summary>
        /// Checks that the request's current code is one of three accepted codes. If it is, the
        /// message comes from the code dictionary and the code is left unchanged. Any other code
        /// throws, and the step ends with code 999 and the message "Solicitud No Lograda".
        /// </summary>
        public void ExecuteDeterminarError(CLS_SolicitudInfo solicitudSAT)
        {
            // EnProceso is used as the previous status only if reading EstatusAuditaNET throws.
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.DeterminarError;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;

                string CodigoError = solicitudSAT.CodEstatus;

                switch (CodigoError)
                {
                    case "5003":
                    case "5005":
                    case "5004":
                        SAT_Message = EstatusBAL.DiccionarioCodigos[CodigoError];
                        break;
                    default:
                        throw new Exception("Solicitud No Lograda");
                }
                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }

        /// <summary>
        /// Pass-through step: it sets code 5000 so that the route for IntentarNuevo moves the
        /// request to its next status. No external call is made.
        /// </summary>
        public void ExecuteIntentarNuevo(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones ExecuteAction = Acciones.IntentarNuevo;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;
                solicitudSAT.CodEstatus = "5000";
                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }

        /// <summary>
        /// Pass-through step for PrepararDescarga: code 5000 plus routing, and nothing else.
        /// </summary>
        public void ExecutePrepararDescarga(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones actionToExecute = Acciones.PrepararDescarga;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;                
                solicitudSAT.CodEstatus = "5000";

                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, actionToExecute, SAT_Message);
            }                       
        }

        /// <summary>
        /// Before letting the request continue, checks that a network interface is up and that the
        /// application's drive has more than 1000 bytes free. The code is 5000 when both hold, 1002
        /// when space is short and 1001 when there is no network. Unlike VerifyInternetConnection,
        /// no web request is made.
        /// </summary>
        public void ExecuteEsperar(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones ExecuteAction = Acciones.Esperar;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;

                // The drive name is the text before the first backslash of the base directory; for
                // example, C:\App\ gives C:. A base directory without a drive letter yields an
                // empty segment, which DriveInfo rejects with an exception, so the step ends with
                // code 999.
                DriveInfo drive = new DriveInfo(AppDomain.CurrentDomain.BaseDirectory.Split('\\')[0]);
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    // AvailableFreeSpace is in bytes, so any drive with 1001 or more bytes free
                    // passes.
                    if (drive.AvailableFreeSpace > 1000)
                    {
                        solicitudSAT.CodEstatus = "5000";
                    }
                    else
                    {
                        solicitudSAT.CodEstatus = "1002";
                    }
                }
                else
                {
                    solicitudSAT.CodEstatus = "1001";
                }
                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }

        /// <summary>
        /// Pass-through step: in this engine the package download is done by ExecuteValidarAvance,
        /// so this step only sets 5000 and routes.
        /// </summary>
        public void ExecuteDescargar(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.Descargar;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                solicitudInfoSAT.CodEstatus = "5000";

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Downloads the request's packages. After the connectivity and certificate checks it hands
        /// the request to CLS_DescargaCFDI_BAL and copies the resulting code and message onto the
        /// request. Failures become code 999 and are written to both the per-request log and the
        /// daily log.
        /// </summary>
        public void ExecuteValidarAvance(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones ExecuteAction = Acciones.ValidarAvance;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;                

                Funciones.Log("ExecuteValidarAvance ", string.Format("Solicitud_{0}", solicitudSAT.Id));

                Log(String.Format("INICIA DESCARGA   : {0} | {1}", solicitudSAT.Id, solicitudSAT.IdSolicitud));
                // The next Log call replaces this feedback text, because Log stores its own
                // message as feedback.
                _ServerZeroFeedBack = "Descargando Paquetes de solicitud " + solicitudSAT.IdSolicitud;

                // Se verifica que se tenga acceso a internet
                if (!VerifyInternetConnection())
                {
                    solicitudSAT.CodEstatus = "1001";
                    return;
                }

                Funciones.Log("ExecuteValidarAvance ", string.Format("Solicitud_{0}", solicitudSAT.Id));

                Log(String.Format("DESCARGA   : {0} | {1}   inicia proceso de descarga", solicitudSAT.Id, solicitudSAT.IdSolicitud));

                // Se obtiene el certificado de acuerdo al encriptamiento solicitado
                _certificate = _Certificate_BAL.GetByConnection(ConnectionString, _ProjectId);

                // Se verifica que el certificado no se haya vencido o no este revocado
                if (Funciones.GetDateTimeNow() >= _certificate.NotAfter)
                {
                    solicitudSAT.CodEstatus = "304";
                    solicitudSAT.Mensaje = "Certificado revocado o caduco";
                    return;
                }

                // Se realiza la descarga de los paquetes de manera automatizada
                PeticionesSAT = new CLS_SATWS_Peticiones(_certificate);

                CLS_DescargaCFDI_BAL oDescargaCFDI_BAL = new CLS_DescargaCFDI_BAL(ConnectionString);

                var Response = oDescargaCFDI_BAL.StartProcessDowloadAutomatic(solicitudSAT, ConnectionString);

                // ResultProcess turns the BAL's response into a code and a message, and those two
                // values decide the next route.
                var resultCFDI = new ResultProcess(Response);

                solicitudSAT.CodEstatus = resultCFDI.Code;
                SAT_Message = resultCFDI.Message;

                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;

                Funciones.Log("ExecuteValidarAvance fallo=" + ex.Message + " ", string.Format("Solicitud_{0}", solicitudSAT.Id));

                Log(String.Format("FALLA DESCARGA    : {0} | {1} | {2}", solicitudSAT.Id, solicitudSAT.IdSolicitud, ex.Message));

                return;
            }
            finally
            {
                _Certificate_BAL?.DeleteTemporaryPFX(_certificate);
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }

        /// <summary>
        /// Chooses the message for a failed download from the latest control record. It sets only
        /// the message, or code 999 on error, and leaves CodEstatus as it was. The next route is
        /// therefore chosen from the existing code, the status and this action.
        /// </summary>
        public void ExecuteDeterminarFalla(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.DeterminarFalla;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                CLS_controlsolicitudInfo oControlSolicitud = controlsolicitudBAL.GetLastControlSolicitudInfo(solicitudInfoSAT.IdSolicitudUsuario, solicitudInfoSAT.IdSolicitud);
                // For a request waiting in the download queue, only its age matters. More than
                // HorasVencimiento hours since FechaSolicitud gives the expiry message; otherwise
                // the retry message is set.
                if (oControlSolicitud.EstatusA == SolicitudSAT.Status.EnColaDescarga)
                {
                    //Para ver si se venció la solicitud
                    if ((DateTime.Now - solicitudInfoSAT.FechaSolicitud).TotalHours > HorasVencimiento)
                    {
                        Mensaje = "La solicitud se ha vencido";
                    }
                    else
                    {
                        Mensaje = "Reintentando descargar";
                    }
                }
                else if (oControlSolicitud.EstatusA == SolicitudSAT.Status.Descargando
                         || oControlSolicitud.EstatusA == SolicitudSAT.Status.DescargaFallida)
                {
                    //Si el número de intentos de descarga llegó al limite, se marca como dividida. En caso contrario, reintenta
                    if (controlsolicitudBAL.GetCantidadDeIntentos(solicitudInfoSAT.IdSolicitudUsuario, solicitudInfoSAT.IdSolicitud, oControlSolicitud.EstatusA) <= 2)
                    {
                        // Reached only when the number of control records in the last record's
                        // status is 2 or less. At a count of 3, for example, the method skips to
                        // the divided message instead.
                        string CodigoError = oControlSolicitud.Codigo;
                        // Both groups of codes take their message from the dictionary. Any other
                        // code throws with its dictionary text, which the catch turns into code
                        // 999 with that text as the message.
                        switch (CodigoError)
                        {
                            case "1011":
                            case "1010":
                            case "1001":
                                Mensaje = EstatusBAL.DiccionarioCodigos[oControlSolicitud.Codigo];
                                break;
                            case "5007":
                            case "5004":
                            case "5008":
                                Mensaje = EstatusBAL.DiccionarioCodigos[oControlSolicitud.Codigo];
                                break;
                            default:
                                throw new Exception(EstatusBAL.DiccionarioCodigos[oControlSolicitud.Codigo]);
                        }

                    }
                    else
                    {
                        // Only the message changes here; this method does not perform the split.
                        Mensaje = "La solicitud se ha dividido";
                    }
                }
                // In any status other than the three checked above, no message is set and routing
                // uses the route text alone.
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Resets the code to 5000 and uses the dictionary's message for 5000, so the route for
        /// ReintentarDescarga with code 5000 decides the next status.
        /// </summary>
        public void ExecuteReintentarDescarga(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.ReintentarDescarga;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                solicitudInfoSAT.CodEstatus = "5000";
                Mensaje = EstatusBAL.DiccionarioCodigos[solicitudInfoSAT.CodEstatus];

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Gives up on this request with code 5000 and a fixed message. It then stops the whole
        /// user request if CanStopUserRequest finds no sibling still in progress. The user request
        /// is saved only when it was not already Detenido, so a repeated stop neither saves it
        /// again nor writes another log entry.
        /// </summary>
        public void ExecuteDetener(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.Detener;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                Mensaje = "No se pudo completar la solicitud";
                solicitudInfoSAT.CodEstatus = "5000";                

                // CanStopUserRequest counts this request as already Detenido. The user request
                // therefore stops when every other request is finished, stopped, in error or
                // discarded, with none still running.
                if (CanStopUserRequest(solicitudInfoSAT))
                {
                    CLS_SolicitudUsuario_Info oSolicitudUsuarioInfo = solicitudUsuarioBAL.getSolicitudUsuarioInfobyId(solicitudInfoSAT.IdSolicitudUsuario);
                    if (oSolicitudUsuarioInfo.EstatusSolicitud != LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido)
                    {
                        oSolicitudUsuarioInfo.EstatusSolicitud = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        // InternalError is stored together with Detenido. SaveScheduledDocumentLog
                        // then adds a log entry, but only for scheduled user requests whose
                        // document is being rescheduled.
                        oSolicitudUsuarioInfo.Status = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        solicitudUsuarioBAL.Save(oSolicitudUsuarioInfo);
                        SaveScheduledDocumentLog(oSolicitudUsuarioInfo);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Marks the download stage done by setting 5000; the route for MarcarDescargada picks the
        /// following status.
        /// </summary>
        public void ExecuteMarcarDescargada(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.MarcarDescargada;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                solicitudInfoSAT.CodEstatus = "5000";
                
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }

        }

        /// <summary>
        /// Pass-through step for Extraer: it sets 5000, and the extraction itself runs in
        /// ExecuteValidarAvanceExtraccion.
        /// </summary>
        public void ExecuteExtraer(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.Extraer;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                solicitudInfoSAT.CodEstatus = "5000";

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Unpacks the downloaded packages through CLS_ImportacionCFDI_BAL.ExtractionStartProcess
        /// and copies the resulting code and message onto the request. Start, end and failure are
        /// written to the daily log. The finally block logs and routes on every path.
        /// </summary>
        public void ExecuteValidarAvanceExtraccion(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.ValidarAvanceExtraccion;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                // inicializa de la validacion de avance de extraccion

                Log(String.Format("INICIA EXTRACCION    : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));
                Funciones.Log("ExecuteValidarAvanceExtraccion ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                _ServerZeroFeedBack = "Extrayando Paquetes de solicitud " + solicitudInfoSAT.IdSolicitud;

                // This BAL instance is created without a connection string; the project connection
                // string is passed to ExtractionStartProcess instead.
                var objExtraction = new CLS_ImportacionCFDI_BAL();
                var Response = objExtraction.ExtractionStartProcess(solicitudInfoSAT, ConnectionString);
                var resultCFDI = new ResultProcess(Response);

                solicitudInfoSAT.CodEstatus = resultCFDI.Code;
                Mensaje = resultCFDI.Message;

                Log(String.Format("FINALIZA EXTRACCION  : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                Funciones.Log("ExtractionStartProcess fallo=" + Mensaje, "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                Log(String.Format("FALLA EXTRACCION  : {0} | {1} | {2}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud, ex.Message));

                return;
            }
            finally
            {
                Funciones.Log("ExtractionStartProcess finally", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Chooses the message for a failed extraction from how many control records exist in
        /// Extrayendo status and from the last record's code. The code is left untouched.
        /// </summary>
        public void ExecuteDeterminarFallaExtraccion(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.DeterminarFallaExtraccion;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                // Up to two extraction attempts (a count of 2, for example), the message depends
                // on why the last one failed. From a count of 3 onward, the message announces a
                // split.
                if (controlsolicitudBAL.GetCantidadDeIntentos(solicitudInfoSAT.IdSolicitudUsuario, solicitudInfoSAT.IdSolicitud, SolicitudSAT.Status.Extrayendo) <= 2)
                {
                    CLS_controlsolicitudInfo oControlSolicitud = controlsolicitudBAL.GetLastControlSolicitudInfo(solicitudInfoSAT.IdSolicitudUsuario, solicitudInfoSAT.IdSolicitud);
                    // Codes 1001, 1002 and 1004 on the last control record give the
                    // space-or-network message; any other code is reported as an incomplete
                    // package.
                    if (oControlSolicitud.Codigo == "1001"
                        || oControlSolicitud.Codigo == "1002"
                        || oControlSolicitud.Codigo == "1004")
                    {
                        Mensaje = "Detenido por Falta de Espacio o Conexion de Red";
                    }
                    else
                    {
                        Mensaje = "Paquete incompleto";
                    }
                }
                else
                {
                    Mensaje = "Diviendo solicitud";
                }
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }

        }

        /// <summary>
        /// Sets only a retry message. CodEstatus keeps its value, so routing for
        /// ReintentarExtraccion depends on the code the request already carries.
        /// </summary>
        public void ExecuteReintentarExtraccion(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.ReintentarExtraccion;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                Mensaje = "Reintentando descarga";
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Pass-through step for MarcarExtraido: code 5000 and routing.
        /// </summary>
        public void ExecuteMarcarExtraido(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.MarcarExtraido;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                solicitudInfoSAT.CodEstatus = "5000";

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }


        
        /// <summary>
        /// Pass-through step for Importar: code 5000 and routing. The import itself runs in
        /// ExecuteValidarImportancion.
        /// </summary>
        public void ExecuteImportar(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.Importar;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;                
                solicitudInfoSAT.CodEstatus = "5000";

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }


        
        /// <summary>
        /// Imports the extracted CFDIs of the request. Historical user requests go through
        /// ImportHistoricalSATRequest and then DownloadCanceledOfHistoricalSATRequest; all others
        /// go through ImportacionStartProcess. The finally block sets the user request's CheckCFDI
        /// once no other live SAT request remains, then routes. Its own errors are only logged, so
        /// they do not reach Processing.
        /// </summary>
        public void ExecuteValidarImportancion(CLS_SolicitudInfo solicitudInfoSAT)
        {
            var actionToExecute = Acciones.ValidarImportacion;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                Funciones.Log("ExecuteValidarImportancion ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                Log(String.Format("INICIA IMPORTACION   : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));
                _ServerZeroFeedBack = "Importando comprobantes de solicitud " + solicitudInfoSAT.IdSolicitud;

                string FinalPathZip = string.Empty;

                // Verifica que la conexion a la base de datos se encuentre activa para realizar los procesos                
                if (!VerifyDatabaseConnection())
                {
                    solicitudInfoSAT.CodEstatus = "1001";
                }

                // Loaded by internal id; its IsAHistoric flag picks the import path below.
                CLS_SolicitudUsuario_Info oSolicitudUsuarioInfo = solicitudUsuarioBAL.GetEntityObjectByIdInterno(solicitudInfoSAT.IdSolicitudUsuario);

                // Ruta final de los XMLs descargados
                FinalPathZip = ImportacionCFDIBAL.FixPath(System.IO.Path.Combine(GralConfigInfo.DownloadZipPath, solicitudInfoSAT.IdSolicitud));

                // Both import paths read the XMLs from FinalPathZip, which is DownloadZipPath
                // joined with the SAT request id and passed through FixPath. ResultObj can come
                // back from the historical path unchanged when no matching analysis detail or
                // project is found.
                ResultProcess ResultObj = new ResultProcess();
                if (oSolicitudUsuarioInfo.IsAHistoric)
                {
                    // Valid CFDIs are imported first, then cancelled ones are fetched by scraping.
                    // An exception from either skips the rest of the step and ends in the catch
                    // with code 999.
                    ResultObj = ImportHistoricalSATRequest(solicitudInfoSAT, FinalPathZip, oSolicitudUsuarioInfo, ResultObj);
                    DownloadCanceledOfHistoricalSATRequest(solicitudInfoSAT, oSolicitudUsuarioInfo);
                }
                else
                {
                    // Non-historical requests are imported straight from FinalPathZip under this
                    // engine's project id.
                    var Response = ImportacionCFDIBAL.ImportacionStartProcess(solicitudInfoSAT, FinalPathZip, _ProjectId);
                    ResultObj = new ResultProcess(Response);
                }
                solicitudInfoSAT.CodEstatus = ResultObj.Code;
                SAT_Message = ResultObj.Message;

                Log(String.Format("FINALIZA IMPORTACION : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                SAT_Message = ex.Message;

                Funciones.Log("ImportacionStartProcess fallo=" + ex.Message + " ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                Log(String.Format("FALLA IMPORTACION : {0} | {1} | {2}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud, ex.Message));

                return;
            }
            finally
            {
                // Has its own try so that a failure while checking siblings or routing is logged
                // rather than escaping the finally block.
                try
                {
                    // Keeps the sibling requests of the same user request that are neither
                    // Dividida nor Expirada, then removes this request. For example, this request
                    // plus two Dividida siblings leaves an empty list, so CheckCFDI is set; a
                    // Finalizado sibling keeps the list non-empty.
                    List<CLS_SolicitudInfo> pendingRequests = solicitudBAL.GetRequestsInfoByIDRequest(solicitudInfoSAT.IdSolicitudUsuario)
                        ?.FindAll(x => x.EstatusAuditaNET != SolicitudSAT.Status.Dividida && x.EstatusAuditaNET != SolicitudSAT.Status.Expirada);
                    pendingRequests?.RemoveAll(x => x.IdSolicitud.Equals(solicitudInfoSAT.IdSolicitud, StringComparison.OrdinalIgnoreCase));

                    // A null query result skips the update; only an empty list sets CheckCFDI.
                    if (pendingRequests != null && !pendingRequests.Any())
                    {
                        CLS_SolicitudUsuario_Info oSolicitudUsuarioInfo = solicitudUsuarioBAL.getSolicitudUsuarioInfobyId(solicitudInfoSAT.IdSolicitudUsuario);
                        oSolicitudUsuarioInfo.CheckCFDI = true;
                        solicitudUsuarioBAL.Save(oSolicitudUsuarioInfo);
                    }

                    // Routing runs after the CheckCFDI update inside the same try, so a failure in
                    // the sibling check also skips routing for this step.
                    UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, actionToExecute, SAT_Message);
                }
                catch (Exception ex)
                {
                    Funciones.Log("fallo msj=" + ex.Message + " ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                }
            }
        }

        /// <summary>
        /// Import sat requests related to a historical project
        /// </summary>
        private ResultProcess ImportHistoricalSATRequest(CLS_SolicitudInfo solicitudInfoSAT, string FinalPathZip, CLS_SolicitudUsuario_Info projectUserRequest, ResultProcess resultProcess)
        {
            // Imports a request that belongs to a historical analysis. The analysis detail used is
            // the one for the year and month of the user request's FechaInicial; a user request
            // starting in March uses that year's month 3 detail. When there is no such detail, or
            // no processed project matches, the resultProcess passed in is returned unchanged.
            CLS_HistoricsConfiguration_BAL oHistoricsConfiguration_BAL = new CLS_HistoricsConfiguration_BAL();
            CLS_HistoricsConfiguration_Info oHistoricsConfiguration = oHistoricsConfiguration_BAL.GetConfiguration();

            // The historical configuration must exist, be non-default and active, and list at
            // least one project; otherwise the import throws.
            if (oHistoricsConfiguration == null || oHistoricsConfiguration.IsDefaultConfiguration
                || !oHistoricsConfiguration.Active
                || oHistoricsConfiguration.HistoricProjects == null
                || !oHistoricsConfiguration.HistoricProjects.Any())
            {
                throw new Exception("La configuracion no puede ser nula");
            }

            CLS_Analysis_BAL analysisBal = new CLS_Analysis_BAL(ConnectionString);
            CLS_AnalysisDetail_BAL analysisDetailBal = new CLS_AnalysisDetail_BAL(ConnectionString);
            CLS_Analysis_Info analysis = analysisBal.GetEntityObject(projectUserRequest.AnalysisID);

            int year = projectUserRequest.FechaInicial.Year;
            int month = projectUserRequest.FechaInicial.Month;

            // An analysis flagged IsNullObject stops the import with an exception before any
            // detail is read.
            if (analysis.IsNullObject)//Don't create analysis detail
            {
                throw new Exception("El analisis no puede ser nulo");
            }

            CLS_AnalysisDetail_Info analysisDetail = analysis.Details.Find(x => x.Year == year && x.MonthNumber == month);
            // Only projects with Process set are considered, matched against the analysis' project
            // id.
            CLS_HistoricProject_Info oProyectos = oHistoricsConfiguration.HistoricProjects
                 .FindAll(x => x.Process).Find(x => x.ID == analysis.ProjectID);

            if (analysisDetail != null && oProyectos != null)
            {
                // A detail with no invoices yet, or a project that imports incidents, gets a full
                // import. Otherwise the XML text is only attached to existing incidents.
                if (analysisDetail.Invoices == 0 || oProyectos.ImportIncidents)//First Import if neccesary
                {
                    resultProcess = new ResultProcess(ImportacionCFDIBAL
                        .ImportacionStartProcess(solicitudInfoSAT, FinalPathZip, _ProjectId));

                    // Incidents are marked only after an import that returns code 5000 with a
                    // Successful result, and only for projects that import incidents and have
                    // some.
                    if (resultProcess.Code == "5000" && resultProcess.Result == eTypeResult.Successful //Check if process ended successfully
                        && oProyectos.ImportIncidents && analysisDetail.Incidents.Any())//Check if is neccesary to update analysis detail
                    {
                        foreach (CLS_Incidents_Info incident in analysisDetail.Incidents)//Mark incidences if necessary
                        {
                            // An incident counts as incorporated when its billing date lies
                            // between the request's FechaInicial and FechaFinal (both ends
                            // inclusive), its invoice type matches and its status is Leido.
                            if (incident.BillingDate >= solicitudInfoSAT.FechaInicial && incident.BillingDate <= solicitudInfoSAT.FechaFinal
                                && incident.InvoiceType == solicitudInfoSAT.InvoiceType
                                && incident.InvoiceStatus == InvoiceStatus.Leido)
                            {
                                incident.Incorporated = true;
                                incident.ImportationMessage = string.Empty;
                            }
                        }

                        // The detail and all its incidents are saved once, after the loop.
                        analysisDetailBal.SaveDetailWithIncidents(analysisDetail);
                    }
                }
                else
                {
                    // Builds a list of file name, full path and UUID for each XML file in the
                    // request folder whose stamp carries a UUID.
                    List<FileDetail> originalFiles = new List<FileDetail>();
                    DirectoryInfo folder = new DirectoryInfo(FinalPathZip);
                    // Only the top level of the folder is searched.
                    FileInfo[] files = folder.GetFiles("*.xml");

                    XmlDocument document = new XmlDocument();

                    foreach (var file in files)
                    {
                        string xml = File.ReadAllText(file.FullName);
                        // One XmlDocument is reused; LoadXml replaces its content for each file.
                        document.LoadXml(xml);

                        // A fresh namespace manager for each file, filled from that document's own
                        // prefixes, lets the cfdi: and tfd: prefixes in the XPath resolve to
                        // whatever URIs the file declares.
                        XmlNamespaceManager nsManager = new XmlNamespaceManager(new NameTable());
                        AddNamespaces(document, nsManager);

                        // Each step is null-conditional, so a file without the stamp node or the
                        // UUID attribute yields null and is skipped.
                        string uuid = document.SelectNodes("cfdi:Comprobante/cfdi:Complemento/tfd:TimbreFiscalDigital", nsManager)?[0]?.Attributes?["UUID"]?.Value;

                        if (!string.IsNullOrWhiteSpace(uuid))
                        {
                            originalFiles.Add(new FileDetail(file.Name, file.FullName, uuid));
                        }
                    }

                    foreach (CLS_Incidents_Info incidence in analysisDetail.Incidents)
                    {
                        // UUIDs are matched case-insensitively. An incidence without a matching
                        // file keeps its Xml as it was.
                        FileDetail fileToIncidence = originalFiles.Find(x => x.InternalUUID.Equals(incidence.UUID, StringComparison.OrdinalIgnoreCase));

                        if (fileToIncidence != null)
                        {
                            string xml = File.ReadAllText(fileToIncidence.FullName);
                            incidence.Xml = xml;
                        }
                    }

                    // The detail is saved even when no incidence matched, and the result is set to
                    // 5000 Successful without running an import.
                    analysisDetailBal.SaveDetailWithIncidents(analysisDetail); //Save detail if there is incidents
                    resultProcess = new ResultProcess("5000", eTypeResult.Successful);
                }
            }

            return resultProcess;
        }

        /// <summary>
        /// Walks the node tree depth-first, visiting children before the node itself, and registers
        /// the prefix and namespace URI of each child node that has either one. A later node with
        /// the same prefix replaces the earlier mapping, and an empty prefix with a URI sets the
        /// default namespace. Attributes are not visited, so only prefixes used on nodes are
        /// registered.
        /// </summary>
        private void AddNamespaces(XmlNode nodes, XmlNamespaceManager namespaceManager)
        {
            foreach (XmlNode node in nodes) //For Each Node
            {
                if (node.HasChildNodes) AddNamespaces(node, namespaceManager); //If it has child nodes, run recursion and then add its namespace

                if (!string.IsNullOrWhiteSpace(node.Prefix) || !string.IsNullOrWhiteSpace(node.NamespaceURI))
                {
                    namespaceManager.AddNamespace(node.Prefix, node.NamespaceURI);
                }
            }
        }
        
        /// <summary>
        /// Chooses the message for a failed import from the number of control records in Importando
        /// status and from the last record's code. Up to two attempts, the code is kept. Beyond
        /// that, the code becomes 1006 with the message "Solicitud Nueva", which routes on that
        /// code.
        /// </summary>
        public void ExecuteDeterminarFallaImportacion(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.DeterminarFallaImportacion;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                //Si el número de intentos de importacion llegó al limite, se marca como solicitud nueva. En caso contrario, reintenta
                if (controlsolicitudBAL.GetCantidadDeIntentos(solicitudInfoSAT.IdSolicitudUsuario, solicitudInfoSAT.IdSolicitud, SolicitudSAT.Status.Importando) <= 2)
                {
                    CLS_controlsolicitudInfo controlsolicitudInfo = new CLS_controlsolicitudInfo();
                    controlsolicitudInfo = controlsolicitudBAL.GetLastControlSolicitudInfo(solicitudInfoSAT.IdSolicitudUsuario, solicitudInfoSAT.IdSolicitud);

                    // Codes 1001 and 1002 take their dictionary message; any other code is
                    // reported as an incomplete package.
                    if (controlsolicitudInfo.Codigo == "1001"
                        || controlsolicitudInfo.Codigo == "1002")
                    {
                        Mensaje = EstatusBAL.DiccionarioCodigos[controlsolicitudInfo.Codigo];
                    }
                    else
                    {
                        Mensaje = "Paquete Incompleto";
                    }
                }
                else
                {
                    solicitudInfoSAT.CodEstatus = "1006";
                    Mensaje = "Solicitud Nueva";
                }
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                // This step prefixes the exception text with "Detenido por", while the other steps
                // store the raw exception text.
                Mensaje = "Detenido por " + ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }

        }



        /// <summary>
        /// Sets only a retry message; the code stays as it was for routing.
        /// </summary>
        public void ExecuteReintentarImportacion(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.ReintentarImportacion;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                Mensaje = "Reintentando importacion";
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        
        /// <summary>
        /// Pass-through step for MarcarImportado: code 5000 and routing.
        /// </summary>
        public void ExecuteMarcarImportado(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.MarcarImportado;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                solicitudInfoSAT.CodEstatus = "5000";

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }


        /// <summary>
        /// Sets a completion message for a recovered request and routes it with its existing code.
        /// </summary>
        private void ExecuteRecuperada(CLS_SolicitudInfo solicitudInfoSAT)
        {
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            Acciones ExecuteAction = Acciones.Recuperada;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                Mensaje = "Recuperacion completa";
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }



        /// <summary>
        /// Closes a request. It recounts the CFDIs from the downloaded packages, adds the
        /// previously downloaded invoices, finishes the parent request when every split sibling is
        /// Finalizado, and deletes the control record. Code 5000 is set only when the request is in
        /// aFinalizar status; otherwise the stored message is carried into routing.
        /// </summary>
        public void ExecuteTerminar(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.Terminar;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                if (solicitudInfoSAT.EstatusAuditaNET == SolicitudSAT.Status.aFinalizar)
                {
                    solicitudInfoSAT.CodEstatus = "5000";
                }
                else
                {
                    Mensaje = solicitudInfoSAT.Mensaje;
                }

                //Actualizando el número de CFDIs obtenidos de los archivos .txt descargados
                int CFDIsCountFromTxt = 0;
                int downloadedInvoices;
                int NumeroCFDIs;

                try
                {
                    // Single quotes in the id are doubled before it goes into the filter text; for
                    // example, a'b becomes 'a''b'.
                    string filtro = "IdSolicitud = '" + solicitudInfoSAT.IdSolicitud?.Replace("'", "''") + "'";
                    CLS_VerificacionInfo oVerificacionInfo = new CLS_Verificacion_BAL(ConnectionString).GetVerificacionbyIdSolicitudSAT(solicitudInfoSAT.IdSolicitud);
                    List<CLS_DescargaInfo> lstDescargaInfo = new CLS_Descarga_BAL(ConnectionString).GetEntityObjectByFilter(filtro);

                    // The counts must agree. A missing verification, no download rows, no
                    // packages, or different numbers of packages and download rows all throw here,
                    // and the surrounding catch turns that into a count of 0.
                    if (oVerificacionInfo == null || lstDescargaInfo is null || !lstDescargaInfo.Any() || !oVerificacionInfo.Paquetes.Any() || (oVerificacionInfo.Paquetes.Count != lstDescargaInfo.Count))
                    {
                        throw new Exception("Error de integridad de los paquetes descargados y/o disponibles");
                    }

                    // When every download row has a positive Xmls count, their sum is used
                    // directly; for example, 10 and 5 give 15.
                    if (lstDescargaInfo.All(x => x.Xmls > 0))
                    {
                        CFDIsCountFromTxt = lstDescargaInfo.Sum(x => x.Xmls);
                    }
                    else
                    {
                        // Otherwise each package is matched to its download row by IdPaquete,
                        // case-insensitively, and its zip must exist on disk. Rows without a count
                        // use the zip's entry count instead.
                        List<bool> FileResult = new List<bool>();
                        foreach (IPaquete item in oVerificacionInfo.Paquetes)//verificar si los archivos de los que saca los cfdis son validos
                        {
                            CLS_PaqueteInfo package = (CLS_PaqueteInfo)item;
                            CLS_DescargaInfo current = lstDescargaInfo?.Find(x => x.IdPaquete.Equals(package.IdPaquete, StringComparison.OrdinalIgnoreCase));
                            // A package without a download row, or without its zip file, adds
                            // false to FileResult, which later forces the total to 0.
                            if (current is null)
                            {
                                FileResult.Add(false);
                                continue;
                            }

                            bool valString = System.IO.File.Exists(current.RutaZip);
                            FileResult.Add(valString);

                            if (!valString)
                            {
                                continue;
                            }

                            if (current.Xmls <= 0)//si no se leyo txt sacar la info de la ruta del zip correspondiente
                            {
                                // Counts every entry in the archive, including any folder entries.
                                using (ZipFile zip = new ZipFile(current.RutaZip))
                                {
                                    CFDIsCountFromTxt += zip.Entries.Count;
                                    zip.Dispose();
                                }
                            }
                            else
                            {
                                CFDIsCountFromTxt += current.Xmls;
                            }
                        }

                        // The total survives only if every package's file was found. Packages
                        // counting 7 (from the zip) and 5 give 12, but one missing zip gives 0.
                        CFDIsCountFromTxt = (FileResult.Any() && FileResult.All(x => x)) ? CFDIsCountFromTxt : 0;
                    }
                }
                catch
                {
                    // Any failure in the recount, including the integrity exception above, leaves
                    // the count at 0, so the stored NumeroCFDIs is used instead.
                    CFDIsCountFromTxt = 0;
                }

                // "NA" in any letter case counts as 0. Any other text must be an integer, or
                // Convert.ToInt32 throws and the step ends with code 999.
                downloadedInvoices = solicitudInfoSAT.DownloadedInvoices.Equals("NA", StringComparison.OrdinalIgnoreCase)
                    ? 0 : Convert.ToInt32(solicitudInfoSAT.DownloadedInvoices);

                // A recount of 15 with DownloadedInvoices "3" gives 18; a recount of 0 with
                // NumeroCFDIs 20 and "NA" gives 20. The sum is written back to both fields, so
                // DownloadedInvoices becomes "18" or "20".
                NumeroCFDIs = (CFDIsCountFromTxt > 0 ? CFDIsCountFromTxt : solicitudInfoSAT.NumeroCFDIs) + downloadedInvoices;

                solicitudInfoSAT.NumeroCFDIs = NumeroCFDIs;
                solicitudInfoSAT.DownloadedInvoices = $"{NumeroCFDIs}";

                // verificar si existian peticiones divididas
                if (!string.IsNullOrWhiteSpace(solicitudInfoSAT.Padre))
                {
                    // Requests that share this request's parent, as returned by the BAL.
                    List<CLS_SolicitudInfo> lstSolicitudes = solicitudBAL.GetSATRequestsByParentID(solicitudInfoSAT);

                    // The parent is closed only when every one of them is Finalizado, checked by
                    // comparing the list size with the Finalizado count. An empty list also passes
                    // this check.
                    if (lstSolicitudes.Count == lstSolicitudes.Count(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado))
                    {
                        // The parent is loaded by its id and gets a message that depends on
                        // whether it was expired, divided or discarded. It is then saved as
                        // Finalizado with code 5000, and its control record is deleted.
                        CLS_SolicitudInfo solicitudPadre = solicitudBAL.GetByIdGenerico(solicitudInfoSAT.Padre);

                        //para el estatus caducado
                        if (solicitudPadre.EstatusAuditaNET == SolicitudSAT.Status.Expirada)
                        {
                            solicitudPadre.Mensaje = "Solicitud dividida por vencimiento finalizada correctamente";
                        }

                        if (solicitudPadre.EstatusAuditaNET == SolicitudSAT.Status.Dividida)
                        {
                            solicitudPadre.Mensaje = "Solicitud dividida por error finalizada correctamente";
                        }

                        if(solicitudPadre.EstatusAuditaNET == SolicitudSAT.Status.Descartada)
                        {
                            solicitudPadre.Mensaje = "Solicitud descartada por error finalizada correctamente";
                        }

                        solicitudPadre.CodEstatus = "5000";
                        solicitudPadre.EstatusAuditaNET = SolicitudSAT.Status.Finalizado;
                        solicitudBAL.Save(solicitudPadre);
                        controlsolicitudBAL.EliminarRegistro(solicitudPadre.IdSolicitud);
                    }
                }

                // This request's own control record is removed before the finally block routes it.
                controlsolicitudBAL.EliminarRegistro(solicitudInfoSAT.IdSolicitud);

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Fetches cancelled CFDIs for a historical request by web scraping and marks the matching
        /// incidents. It checks the same configuration and analysis as ImportHistoricalSATRequest,
        /// but it throws when the detail or the processed project is missing instead of returning.
        /// </summary>
        private void DownloadCanceledOfHistoricalSATRequest(CLS_SolicitudInfo solicitudInfoSAT, CLS_SolicitudUsuario_Info projectUserRequest)
        {
            CLS_HistoricsConfiguration_BAL oHistoricsConfiguration_BAL = new CLS_HistoricsConfiguration_BAL();
            CLS_HistoricsConfiguration_Info oHistoricsConfiguration = oHistoricsConfiguration_BAL.GetConfiguration();

            if (oHistoricsConfiguration == null || oHistoricsConfiguration.IsDefaultConfiguration
                || !oHistoricsConfiguration.Active
                || oHistoricsConfiguration.HistoricProjects == null
                || !oHistoricsConfiguration.HistoricProjects.Any())
            {
                throw new Exception("La configuracion no puede ser nula");
            }

            CLS_Analysis_BAL analysisBal = new CLS_Analysis_BAL(ConnectionString);
            CLS_AnalysisDetail_BAL analysisDetailBal = new CLS_AnalysisDetail_BAL(ConnectionString);
            CLS_Analysis_Info analysis = analysisBal.GetEntityObject(projectUserRequest.AnalysisID);

            if (analysis.IsNullObject)
            {
                throw new Exception("El analisis no puede ser nulo");
            }

            int year = projectUserRequest.FechaInicial.Year;
            int month = projectUserRequest.FechaInicial.Month;

            CLS_AnalysisDetail_Info analysisDetail = analysis.Details.Find(x => x.Year == year && x.MonthNumber == month);

            if (analysisDetail == null)
            {
                throw new Exception("Detalle de analisis historico no encontrado");
            }

            CLS_HistoricProject_Info oProyectos = oHistoricsConfiguration.HistoricProjects
                 .FindAll(x => x.Process).Find(x => x.ID == analysis.ProjectID);

            if (oProyectos == null)
            {
                throw new Exception("No se encontro la configuracion del proyecto");
            }

            if (analysisDetail.Invoices == 0 || oProyectos.ImportIncidents) //Descargar los comprobantes cancelados, en caso de que sea la primera vez
            {
                // Scraping covers the request's date range and invoice type.
                PhpWebScrapingBAL.DownloadAndImportXml(solicitudInfoSAT.FechaInicial, solicitudInfoSAT.FechaFinal, solicitudInfoSAT.InvoiceType, false);
            }

            // Incidents are updated only for projects that import incidents. The date range (both
            // ends inclusive), the invoice type and the Canceled status must all match.
            if (oProyectos.ImportIncidents && analysisDetail.Incidents.Any())
            {
                foreach (CLS_Incidents_Info incident in analysisDetail.Incidents) //Verificar cuales son las incidencia que son canceladas y en el rango de fecha
                {
                    if (incident.BillingDate >= solicitudInfoSAT.FechaInicial && incident.BillingDate <= solicitudInfoSAT.FechaFinal
                        && incident.InvoiceType == solicitudInfoSAT.InvoiceType
                        && incident.InvoiceStatus == InvoiceStatus.Canceled)
                    {
                        incident.Incorporated = true;
                        incident.ImportationMessage = string.Empty;
                    }
                }

                //Verificar si es el ultimo paquete que se tenia que procesar del analysis
                if (analysisDetail.Incidents.Count == analysisDetail.Incidents.Count(x => x.Incorporated))
                {
                    // Reached when every incident of the detail is marked incorporated: 4 of 4
                    // closes the detail, 3 of 4 does not.
                    analysisDetail.Solved = true;
                    analysisDetail.Result = "Ok";
                    // WhoSolved takes the initials of the global gUsuario.
                    analysisDetail.WhoSolved = gUsuario.Iniciales;
                    analysisDetail.Step = eHistoricStep.Done;
                    analysisDetail.EndDate = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc);
                }

                //Actualizar la información en la incidencia
                analysisDetailBal.SaveDetailWithIncidents(analysisDetail);
            }
        }

        /// <summary>
        /// Works like ExecuteDetener without the fixed message, and also sends a stop alert, but
        /// only when the user request was not already Detenido before this call.
        /// </summary>
        public void ExecuteMarcarDetenido(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.MarcarDetenido;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string Mensaje = string.Empty;

            try
            {
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                solicitudInfoSAT.CodEstatus = "5000";

                if (CanStopUserRequest(solicitudInfoSAT))
                {
                    CLS_SolicitudUsuario_Info oSolicitudUsuarioInfo = solicitudUsuarioBAL.getSolicitudUsuarioInfobyId(solicitudInfoSAT.IdSolicitudUsuario);
                    // Captured before the status change, so the alert below fires only on the
                    // transition into Detenido.
                    bool yaDetenido = oSolicitudUsuarioInfo.EstatusSolicitud == LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                    if (oSolicitudUsuarioInfo.EstatusSolicitud != LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido)
                    {
                        oSolicitudUsuarioInfo.EstatusSolicitud = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        oSolicitudUsuarioInfo.Status = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        solicitudUsuarioBAL.Save(oSolicitudUsuarioInfo);
                        SaveScheduledDocumentLog(oSolicitudUsuarioInfo);
                    }
                    if (!yaDetenido)
                    {
                        try
                        {
                            solicitudBAL.SendAlertStopRequest(oSolicitudUsuarioInfo);
                        }
                        catch (Exception)
                        {
                            // A failed alert is logged with the project and request ids, and the
                            // step keeps code 5000.
                            Funciones.Log("Proyecto: " + oSolicitudUsuarioInfo.NombreProyecto + " - Solicitud_Usuario: " + solicitudInfoSAT.IdSolicitudUsuario + " - SolicitudSAT:" + solicitudInfoSAT.IdSolicitud, "Detener_Solicitud");
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

         /// <summary>
         /// Processing calls this for any action without a case. It records action ErrorInterno
         /// with code 999. When nothing else is still running, it stops the user request the same
         /// way ExecuteDetener does.
         /// </summary>
         public void ExecuteDetenerPorErrorInterno(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones ExecuteAction = Acciones.ErrorInterno;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string SAT_Message = string.Empty;

            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;              

                // With code 999 set, a routing exception in UpdateSATRequestAndControl is rethrown
                // carrying this message instead of the original exception.
                solicitudSAT.CodEstatus = "999";   
                SAT_Message = "No se encontro una ruta valida para procesar la solicitud actual";

                if (CanStopUserRequest(solicitudSAT))
                {
                    CLS_SolicitudUsuario_Info oSolicitudUsuarioInfo = solicitudUsuarioBAL.getSolicitudUsuarioInfobyId(solicitudSAT.IdSolicitudUsuario);
                    if (oSolicitudUsuarioInfo.EstatusSolicitud != LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido)
                    {
                        oSolicitudUsuarioInfo.EstatusSolicitud = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                        oSolicitudUsuarioInfo.Status = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.InternalStatus.InternalError;
                        solicitudUsuarioBAL.Save(oSolicitudUsuarioInfo);
                        SaveScheduledDocumentLog(oSolicitudUsuarioInfo);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }

         /// <summary>
         /// Discards the request with code 5000 and a fixed message, and leaves the resulting
         /// status to the route for Descartar.
         /// </summary>
         public void DiscardRequest(CLS_SolicitudInfo satRequest)
        {
            Acciones ExecuteAction = Acciones.Descartar;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Desconocido;
            string ErrorMessage = string.Empty;

            try
            {
                currentStatus = satRequest.EstatusAuditaNET;
                satRequest.CodEstatus = "5000";
                ErrorMessage = "La solicitud se ha descartado";

                return;
            }
            catch (Exception ex)
            {
                satRequest.CodEstatus = "999";
                ErrorMessage = ex.Message;
                return;
            }
            finally
            {
                UpdateSATRequestAndControl(satRequest, currentStatus, ExecuteAction, ErrorMessage);
            }
        }


        #region METODOS PARA LA VERSIÓN DEMO

        /// <summary>
        /// Demo send: instead of calling the SAT web service, it creates a request id from a new
        /// GUID and sets 5000. The finally block registers the request on the server and routes it
        /// with Nueva as the previous status.
        /// </summary>
        public void ExecuteEnviarDemo(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.Enviar;

            // en teoria el estatus debe ser nuevo 
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.Nueva;
            string ErrorMessage = string.Empty;
            try
            {               
                solicitudInfoSAT.CodEstatus = "5000";
                solicitudInfoSAT.IdSolicitud = Guid.NewGuid().ToString();

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                ErrorMessage = ex.Message;
                return;
            }
            finally
            {
                // SaveRequestOnServer runs in finally, so it also runs on failure; with code 999
                // it returns -1 without contacting the server.
                SaveRequestOnServer(solicitudInfoSAT);
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, ErrorMessage);
            }


        }

        public void ExecuteVerificarDemo(CLS_SolicitudInfo solicitudSAT)
        {
            Acciones ExecuteAction = Acciones.Verificar;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            string Mensaje = string.Empty;
            CLS_VerificacionInfo oVericacionInfo = new CLS_VerificacionInfo();
            try
            {
                currentStatus = solicitudSAT.EstatusAuditaNET;
                switch (SolicitudSAT.Status.Terminada)
                {
                    case SolicitudSAT.Status.Terminada:
                        Mensaje = "Solicitud Terminada";
                        solicitudSAT.IdSolicitud = Guid.NewGuid().ToString();
                        break;


                    case SolicitudSAT.Status.EnProceso:
                        Mensaje = "La solicitud aun esta en proceso";
                        break;


                    case SolicitudSAT.Status.Rechazada:
                        Mensaje = solicitudSAT.Mensaje;
                        break;


                    case SolicitudSAT.Status.Aceptada:
                        //Verifica que no se haya vencido la verificacion de la solicitud
                        DateTime ActualDate = DateTime.Now;
                        if ((ActualDate - solicitudSAT.FechaSolicitud).TotalHours > HorasVencimiento)
                        {
                            Mensaje = solicitudSAT.Mensaje;
                            break;
                        }
                        break;
                    default:
                        throw new Exception("Solicitud No Contestada");
                }
                Thread.Sleep(1500);
                return;
            }
            catch (Exception ex)
            {
                solicitudSAT.CodEstatus = "999";
                Mensaje = ex.Message;
                return;
            }
            finally
            {
                if (oVericacionInfo != null)
                {
                    if (oVericacionInfo.CodEstatus != "5000")
                    {
                        solicitudSAT.CodEstatus = oVericacionInfo.CodEstatus;
                        solicitudSAT.Mensaje = Mensaje;
                    }

                    VerificacionBAL.SaveVerificacionInfo(oVericacionInfo);
                }

                UpdateSATRequestAndControl(solicitudSAT, currentStatus, ExecuteAction, Mensaje);
            }
        }

        /// <summary>
        /// Demo download: reloads the download configuration, finds the row whose date range covers
        /// the request, and downloads that row's UrlXmls as &lt;IdSolicitud&gt;.zip into the
        /// request's folder under DownloadZipPath. Code 1001 is kept when the network check fails,
        /// and any other error gives 999. On success the code is left unchanged.
        /// </summary>
        public void ExecuteValidarAvanceDemo(CLS_SolicitudInfo solicitudInfoSAT)
        {
            var actionToExecute = Acciones.ValidarAvance;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            string SAT_Message = string.Empty;

            try
            {
                //Preparar los metadatos para exportarlos por paquetes
                Funciones.Log("ExecuteValidarAvance ", string.Format("Solicitud_{0}", solicitudInfoSAT.Id));

                Log(String.Format("INICIA DESCARGA   : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));
                _ServerZeroFeedBack = "Descargando Paquetes de solicitud " + solicitudInfoSAT.IdSolicitud;

                // Se verifica que se tenga acceso a internet
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;
                if (!VerifyInternetConnection())
                {
                    solicitudInfoSAT.CodEstatus = "1001";                    
                    Funciones.Log("ExecuteValidarAvance 1001 ", string.Format("Solicitud_{0}", solicitudInfoSAT.Id));
                    // Throwing sends the failure through the catch block, which keeps code 1001
                    // and records the dictionary text as the message.
                    throw new Exception(EstatusBAL.DiccionarioCodigos["1001"]);
                }

                // Variables necesarias para acceder a la información de la descarga
                string FinalDowloadPath = string.Empty;

                envioSolicitudUsuario.ExecutionPath = Application.StartupPath;
                DataTable PathConfigDT = new DataTable();

                // En la versión de desarrollo se tuvo que colocar en espera la ejecución de este proceso para esperar la descarga de los metadatos                
                System.Threading.Thread.Sleep(100);
                // The configuration is downloaded first and then read. The table from
                // LoadFileConfig supplies the download URL for each date range.
                envioSolicitudUsuario.DownloadConfig();
                PathConfigDT = envioSolicitudUsuario.LoadFileConfig();

                // A DownloadZipPath without ":\" is treated as relative and placed under
                // Application.StartupPath: Descargas becomes <startup>\Descargas\Metadatos\...,
                // while D:\Descargas is used as is.
                int index = GralConfigInfo.DownloadZipPath.IndexOf(@":\");

                // A row qualifies when its FechaInicial is on or before the request's and its
                // FechaFinal is on or after it. Only the first matching row is used; with no
                // match, indexing row 0 throws and the step ends with code 999.
                if (PathConfigDT != null && PathConfigDT.Rows.Count > 0)
                {
                    // Se inicia con el proceso de descarga de XMLs y metadatos
                    DataRow[] PathConfigRow = PathConfigDT.Select(
                        string.Format("FechaInicial<='{0}' AND FechaFinal >= '{1}'",
                        solicitudInfoSAT.FechaInicial,
                        solicitudInfoSAT.FechaFinal));

                    // Ruta final de la descarga
                    if (index < 0)
                    {
                        FinalDowloadPath = Path.Combine(Application.StartupPath, GralConfigInfo.DownloadZipPath, @"Metadatos\Importacion xml\FacturasEmitidas\XML\" + solicitudInfoSAT.IdSolicitud);
                    }
                    else
                    {
                        FinalDowloadPath = Path.Combine(GralConfigInfo.DownloadZipPath, @"Metadatos\Importacion xml\FacturasEmitidas\XML\" + solicitudInfoSAT.IdSolicitud);
                    }

                    // Se descargan los archivos ZIP con los XMLs
                    envioSolicitudUsuario.DownloadFile(PathConfigRow[0]["UrlXmls"].ToString(), FinalDowloadPath, (solicitudInfoSAT.IdSolicitud + ".zip"));
                    // On success no exception message is set, so the finally block uses this text
                    // as SAT_Message.
                    solicitudInfoSAT.Mensaje = string.Format("Descargando Paquetes");

                    Log(String.Format("FINALIZA DESCARGA : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));
                }
                else
                {
                    throw new Exception("No se encontró la ruta de descarga");
                }

                return;
            }
            catch (Exception ex)
            {                                
                if (solicitudInfoSAT.CodEstatus != "1001") solicitudInfoSAT.CodEstatus = "999";
                SAT_Message = ex.Message;

                Funciones.Log("ExecuteValidarAvance fallo=" + ex.Message + " ", string.Format("Solicitud_{0}", solicitudInfoSAT.Id));

                Log(String.Format("FALLA DESCARGA    : {0} | {1} | {2}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud, ex.Message));

                return;
            }
            finally
            {
                // Without an exception message, the stored request message is used for routing.
                if (string.IsNullOrWhiteSpace(SAT_Message)) SAT_Message = solicitudInfoSAT.Mensaje;
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, actionToExecute, SAT_Message);
            }
        }

        /// <summary>
        /// Demo extraction: builds the same request folder as the demo download and unpacks the
        /// &lt;IdSolicitud&gt;.zip found there. The code is left unchanged on success, and any
        /// error sets 999.
        /// </summary>
        public void ExecuteValidarAvanceExtraccionDemo(CLS_SolicitudInfo solicitudInfoSAT)
        {
            Acciones ExecuteAction = Acciones.ValidarAvanceExtraccion;
            SolicitudSAT.Status currentStatus = SolicitudSAT.Status.EnProceso;
            string SAT_Message = string.Empty;

            try
            {
                // inicializa de la validacion de avance de extraccion
                Log(String.Format("INICIA EXTRACCION    : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));

                Funciones.Log("ExecuteValidarAvanceExtraccion ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                // Variables necesarias para acceder a la información de la descarga y realizar la descompresión
                string FinalPathZip = string.Empty;
                // ExecutionPath is switched to the AppDomain base directory before LoadFileConfig
                // runs; the demo download sets Application.StartupPath instead.
                envioSolicitudUsuario.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
                DataTable PathConfigDT = new DataTable();

                System.Threading.Thread.Sleep(100);
                PathConfigDT = envioSolicitudUsuario.LoadFileConfig();

                // Only a missing or empty table stops the step, with an exception.
                if (PathConfigDT != null && PathConfigDT.Rows.Count > 0)
                {
                    PathConfigDT.Select(
                        string.Format("FechaInicial<='{0}' AND FechaFinal >= '{1}'",
                        solicitudInfoSAT.FechaInicial,
                        solicitudInfoSAT.FechaFinal));

                    // Uses the same relative-versus-absolute rule as the demo download, so both
                    // steps resolve the same folder.
                    int index = GralConfigInfo.DownloadZipPath.IndexOf(@":\");

                    if (index < 0)
                    {
                        FinalPathZip = Path.Combine(Application.StartupPath, GralConfigInfo.DownloadZipPath, @"Metadatos\Importacion xml\FacturasEmitidas\XML\" + solicitudInfoSAT.IdSolicitud);
                    }
                    else
                    {
                        FinalPathZip = Path.Combine(GralConfigInfo.DownloadZipPath, @"Metadatos\Importacion xml\FacturasEmitidas\XML\" + solicitudInfoSAT.IdSolicitud);
                    }

                    // Se descomprime el paquete .ZIP de manera automatizada
                    envioSolicitudUsuario.ExtractFiles(Path.Combine(FinalPathZip, (solicitudInfoSAT.IdSolicitud + ".zip")), (solicitudInfoSAT.IdSolicitud + ".zip"));

                    // Stored both as the step message and in Mensaje, so routing puts the route
                    // text in front of it.
                    SAT_Message = "Extrayendo paquetes";
                    solicitudInfoSAT.Mensaje = SAT_Message;

                    Log(String.Format("FINALIZA EXTRACCION  : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));
                }
                else
                {
                    throw new Exception("No se encontro la ruta de descarga");
                }

                return;
            }
            catch (Exception ex)
            {
                solicitudInfoSAT.CodEstatus = "999";
                SAT_Message = ex.Message;
                Funciones.Log("ExtractionStartProcess fallo=" + SAT_Message, "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                Log(String.Format("FALLA EXTRACCION  : {0} | {1} | {2}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud, ex.Message));

                return;
            }
            finally
            {
                Funciones.Log("ExtractionStartProcess finally", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, ExecuteAction, SAT_Message);
            }
        }

        /// <summary>
        /// Demo import: imports from the demo request folder. In finally it sets the user request's
        /// CheckCFDI and writes its own control record with connectionStatus. It then sets the
        /// status to newStatus, saves the request and the user request, and routes last. Unlike the
        /// live step, an exception here does not set code 999; it only switches newStatus to
        /// ImportacionFallida.
        /// </summary>
        public void ExecuteValidarImportancionDemo(CLS_SolicitudInfo solicitudInfoSAT)
        {
            var currentStatus = SolicitudSAT.Status.EnProceso;
            // Stays EnProceso unless the import throws. It is written as the request's status
            // before routing, so the route lookup starts from it.
            SolicitudSAT.Status newStatus = SolicitudSAT.Status.EnProceso;
            var actionToExecute = Acciones.ValidarImportacion;
            string SAT_Message = string.Empty;
            // Passed to BuildControlSolicitud; set to false when the database check fails.
            bool connectionStatus = true;

            try
            {                
                Funciones.Log("ExecuteValidarImportancion ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                Log(String.Format("INICIA IMPORTACION   : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));
                _ServerZeroFeedBack = "Importando comprobantes de solicitud " + solicitudInfoSAT.IdSolicitud;
                
                string FinalDowloadPath = string.Empty;
                currentStatus = solicitudInfoSAT.EstatusAuditaNET;

                // Verifica que la conexion a la base de datos se encuentre activa para realizar los procesos
                if (!VerifyDatabaseConnection())
                {
                    connectionStatus = false;
                    solicitudInfoSAT.CodEstatus = "1001";
                }

                // Se prepara la ruta con los XMLs extraídos
                int index = GralConfigInfo.DownloadZipPath.IndexOf(@":\");
                if (index < 0)
                {
                    FinalDowloadPath = Path.Combine(Application.StartupPath, GralConfigInfo.DownloadZipPath, @"Metadatos\Importacion xml\FacturasEmitidas\XML\" + solicitudInfoSAT.IdSolicitud);                    
                }
                else
                {
                    FinalDowloadPath = Path.Combine(GralConfigInfo.DownloadZipPath, @"Metadatos\Importacion xml\FacturasEmitidas\XML\" + solicitudInfoSAT.IdSolicitud);                    
                }

                // En la versión de desarrollo se tuvo que colocar en espera la ejecución de este proceso para esperar la descarga de los metadatos
                System.Threading.Thread.Sleep(100);
                // FinalDowloadPath has the same layout as the demo download and extraction
                // folders, so the import reads the files those steps produced.
                var Response = ImportacionCFDIBAL.ImportacionStartProcess(solicitudInfoSAT, FinalDowloadPath, _ProjectId);
                var resultImport = new ResultProcess(Response);

                //para el estatus
                solicitudInfoSAT.CodEstatus = resultImport.Code;
                SAT_Message = resultImport.Message;

                Log(String.Format("FINALIZA IMPORTACION : {0} | {1}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud));

                return;
            }
            catch (Exception ex)
            {               
                SAT_Message = ex.Message;

                Funciones.Log("ImportacionStartProcess fallo=" + ex.Message + " ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());

                newStatus = SolicitudSAT.Status.ImportacionFallida;
                Log(String.Format("FALLA IMPORTACION : {0} | {1} | {2}", solicitudInfoSAT.Id, solicitudInfoSAT.IdSolicitud, ex.Message));

                return;
            }
            finally
            {
                try
                {
                    Funciones.Log("ImportacionStartProcess finally ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                    CLS_SolicitudUsuario_Info oSolicitudUsuarioInfo = solicitudUsuarioBAL.getSolicitudUsuarioInfobyId(solicitudInfoSAT.IdSolicitudUsuario);

                    // Set on every run, whether or not the import succeeded.
                    oSolicitudUsuarioInfo.CheckCFDI = true;

                    // Built from the step's starting status and newStatus, before routing calls
                    // SaveControl again with the route's status.
                    CLS_controlsolicitudInfo oControlSolicitudInfo = controlsolicitudBAL.BuildControlSolicitud(solicitudInfoSAT, currentStatus, newStatus, Acciones.ValidarImportacion, SAT_Message, connectionStatus);

                    solicitudInfoSAT.EstatusAuditaNET = newStatus;

                    Funciones.Log("solicitudUsuarioBAL.Save(SolicitudUsuarioCental)", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                    solicitudUsuarioBAL.Save(oSolicitudUsuarioInfo);

                    Funciones.Log("solicitudBAL.Save(solicitudInfoSAT)", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                    solicitudBAL.Save(solicitudInfoSAT);

                    Funciones.Log("controlsolicitudBAL.Save(controlsolicitudInfo)", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                    controlsolicitudBAL.Save(oControlSolicitudInfo);

                    Funciones.Log("ExecuteValidarImportancion guarda solicitudsat estatusAuditanet=" + solicitudInfoSAT.EstatusAuditaNET.ToString() + " msj=" + SAT_Message + " ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                    // Routing runs after all three saves and uses the status set just above, so
                    // its control record and save come after the ones written here.
                    UpdateSATRequestAndControl(solicitudInfoSAT, currentStatus, actionToExecute, SAT_Message);
                }
                catch (Exception ex)
                {
                    Funciones.Log("fallo msj=" + ex.Message + " ", "Solicitud_" + solicitudInfoSAT.IdSolicitudUsuario.ToString());
                }                
            }
        }
        #endregion


        #region auxiliares
        private CLS_SolicitudInfo BuildSolicitudSAT(CLS_SolicitudInfo solicitudInfoSAT, DateTime fechaInicial, DateTime fechaFinal)
        {
            try
            {
                CLS_SolicitudInfo solicitud = new CLS_SolicitudInfo
                {
                    IdSolicitudUsuario = solicitudInfoSAT.IdSolicitudUsuario,
                    FechaSolicitud = DateTime.Now,
                    FechaInicial = fechaInicial,
                    FechaFinal = fechaFinal,
                    RFCSolicitante = solicitudInfoSAT.RFCSolicitante,
                    RFCEmisor = solicitudInfoSAT.RFCEmisor,
                    RFCReceptor = solicitudInfoSAT.RFCReceptor,
                    TipoSolicitud = "CFDI",
                    ImportClients = solicitudInfoSAT.ImportClients,
                    ImportEmployesProduct = solicitudInfoSAT.ImportEmployesProduct,
                    ImportEmployes = solicitudInfoSAT.ImportEmployes,
                    ImportProducts = solicitudInfoSAT.ImportProducts,
                    ImportSuplierProduct = solicitudInfoSAT.ImportSuplierProduct,
                    ImportSuppliers = solicitudInfoSAT.ImportSuppliers,
                    Padre = !string.IsNullOrWhiteSpace(solicitudInfoSAT.IdSolicitud) ? solicitudInfoSAT.IdSolicitud : ""
                };
                return solicitud;
            }
            catch (Exception ex)
            {
                throw new Exception("BuildSolicitudSAT: " + ex.Message);
            }
        }

        private void EliminarComprobantesDescargados(CLS_SolicitudInfo SolicitudInfo)
        {
            try
            {
                int ArchivosZip = 0;
                string strPath = Path.Combine(GralConfigInfo.DownloadZipPath, SolicitudInfo.IdSolicitud);
                DirectoryInfo dir = new DirectoryInfo(strPath);
                if (dir == null)
                {
                    return;
                }

                FileInfo[] info = dir.GetFiles("*.zip");
                foreach (FileInfo file in info)
                {
                    ArchivosZip = ArchivosZip + 1;
                }
                if ((Directory.Exists(strPath)) && (ArchivosZip > 0))
                {
                    return;
                }

                Directory.Delete(strPath, true);
            }
            catch (Exception ex)
            {
                throw new Exception("EliminarComprobantesDescargados: " + ex.Message);
            }
        }

        private CLS_SolicitudUsuario_Info RestaurarSolicitudUsuario(CLS_SolicitudInfo solicitudInfo)
        {
            List<CLS_SolicitudInfo> lstSolicitudesSAT = solicitudBAL.GetSolicitudesSATByIdInterno(solicitudInfo.IdSolicitudUsuario);

            if (lstSolicitudesSAT == null)
            {
                throw new Exception("No hay SolicitudesSAT para restaurar la Solicitud de usuario");
            }

            CLS_SolicitudUsuario_Info SolicitudUsuario = new CLS_SolicitudUsuario_Info
            {
                Fecha = solicitudInfo.FechaSolicitud,
                IdInterno = solicitudInfo.IdSolicitudUsuario,
                TipoComprobante = string.IsNullOrWhiteSpace(solicitudInfo.RFCEmisor) ? CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos : CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos,
                ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.Usuario,
                FechaInicial = lstSolicitudesSAT[0].FechaInicial,
                FechaFinal = lstSolicitudesSAT[lstSolicitudesSAT.Count - 1].FechaInicial,
                TipoSolicitud = "CFDI",
                Metadatos = true,
                CFDI = true,
                CheckCFDI = true,
                CheckMetadatos = false,
                CheckSolicitudesSAT = true
            };

            return SolicitudUsuario;
        }

        /// <summary>
        /// Shorthand for Log that also stores the message as status feedback.
        /// </summary>
        private void Log(string msg)
        {
            Log(msg, true);
        }

        /// <summary>
        /// Writes a timestamped line to a daily log named LOG_SPSE_ followed by the date as
        /// yyyyMMdd. With IsFeedBack true, the trimmed text also becomes the status reply for
        /// CLS_ServerZeroClient queries. Errors while logging go to the console only.
        /// </summary>
        private void Log(string msg, bool IsFeedBack)
        {
            try
            {
                if (IsFeedBack) _ServerZeroFeedBack = msg.Trim();

                DateTime Fecha = Funciones.GetDateTimeNow();

                // Line layout: the date, the time with milliseconds after a space, a dash, the
                // message, and a newline.
                string strMsg = $"{Fecha:yyyy-MM-dd HH:mm:ss fff} - {msg}{Environment.NewLine}";
                 Funciones.Log(strMsg, $"LOG_SPSE_{Fecha:yyyyMMdd}");
            }
            catch (Exception ex)
            {
                Console.WriteLine("LOG: " + ex.Message);
            }
        }           

        /// <summary>
        /// metodo que guarda la solicitudsat con las acciones  estatus (verificar:validar la respuesta del sat,               
        /// escribir en la tabla estatus y el estatus de la solicitudsat y en la tabla controlsolicitud)        
        /// </summary>
        private void UpdateSATRequestAndControl(CLS_SolicitudInfo solicitudSAT, SolicitudSAT.Status currentStatus, Acciones currentAction, string message)
        {
            //Preparation of variables
            try
            {
                // The step must have set CodEstatus before this call. The status passed is still
                // the one the step started with, unless the step changed it, as ExecuteDividir
                // does for code 1015.
                Route oRoute = CLS_InternalRoutes.GetInstance().GetNextRoute(solicitudSAT.CodEstatus, solicitudSAT.EstatusAuditaNET, currentAction);

                // Nada and ErrorInterno routes are logged in detail as unknown routes, but
                // processing continues with that route.
                if (oRoute.Accion == Acciones.Nada || oRoute.Accion == Acciones.ErrorInterno)
                {
                    try
                    {
                        StringBuilder LogMsg = new StringBuilder();

                        LogMsg.AppendLine("|--------------------------------------------------------------------------------| ");
                        LogMsg.AppendLine($" SOLICITUD USUARIO -> {solicitudSAT?.IdSolicitudUsuario}");
                        LogMsg.AppendLine($" SOLICITUD SAT -----> {solicitudSAT?.IdSolicitud}");
                        LogMsg.AppendLine($" ESTATUS -----------> {solicitudSAT?.EstatusAuditaNET}");
                        LogMsg.AppendLine($" CURRENT ESTATUS ---> {currentStatus}");
                        LogMsg.AppendLine($" TIPO SOLICITUD ----> {solicitudSAT?.InvoiceType}");
                        LogMsg.AppendLine($" COD ESTATUS -------> {solicitudSAT?.CodEstatus}");
                        LogMsg.AppendLine($" ACCION EJECUTADA --> {currentAction}");
                        LogMsg.AppendLine($" MENSAJE -----------> {message}");

                        Funciones.Log(LogMsg.ToString(), "RutasDesconocidas");
                    }
                    catch (Exception exec)
                    {
                        Funciones.Log(exec.Message, "Error_Log_Rutas");
                    }
                }

                // The route message leads in both branches: with route text R and step message M,
                // the stored Mensaje is "R M"; with no step message it is just R.
                if (string.IsNullOrWhiteSpace(message))
                {
                    message = oRoute.Message;
                }
                else
                {
                    message = oRoute.Message + " " + message;
                }
                solicitudSAT.Mensaje = message;

                //Saving of variables
                SaveControl(solicitudSAT, currentStatus, oRoute.NewStatus, currentAction, solicitudSAT.Mensaje);

                // The new status is set only after SaveControl, so SaveControl still sees the
                // pre-route status when it compares against the snapshot.
                solicitudSAT.EstatusAuditaNET = oRoute.NewStatus;

                // The request is saved only if the code, message, status, service Status, CFDI
                // count or downloaded invoices differ from the snapshot that Processing took.
                if (CanSaveDueChanges(this.originalRequest, solicitudSAT))
                    solicitudBAL.Save(solicitudSAT);

                Funciones.Log($"Solicitud: {solicitudSAT.IdSolicitud}" +
                    $" | {solicitudSAT.InvoiceType} | {solicitudSAT.EstatusAuditaNET} | Accion: {currentAction} | Msj: {message}",
                    "Save-Control");
            }
            catch (Exception ex)
            {
                // With code 999 and a message, the routing error is replaced by an exception
                // carrying the step's own message, so Processing logs the step's error.
                if (solicitudSAT.CodEstatus == "999"
                   && ! string.IsNullOrWhiteSpace(message))//Especial case because the trace we need the current message not the anterior message
                {
                    throw new Exception(message);
                }

                Funciones.Log($"{solicitudSAT.Id} |" +
                    $"Error: {ex.StackTrace}", "Save-Control");
                // Other errors are logged with their stack trace and rethrown to Processing.
                throw ex;
            }

        }

        /// <summary>
        /// Writes the control record for this step. It does a full save when the record is new,
        /// when the status changes, or when the request's status already differs from the snapshot.
        /// Otherwise only Verificar updates the attempt number of the existing record, and other
        /// actions write nothing.
        /// </summary>
        private void SaveControl(CLS_SolicitudInfo solicitudSAT, SolicitudSAT.Status currentStatus, SolicitudSAT.Status newStatus, Acciones currentAction, string message)
        {
            CLS_controlsolicitudInfo controlsolicitudInfo = controlsolicitudBAL.BuildControlSolicitud(solicitudSAT, currentStatus, newStatus, currentAction, message, true);

            if (!controlsolicitudInfo.ExistOnDb || (currentStatus != newStatus) || (originalRequest.EstatusAuditaNET != solicitudSAT.EstatusAuditaNET))
            {
                controlsolicitudBAL.Save(controlsolicitudInfo);
            }
            else
            {
                if (currentAction == Acciones.Verificar)
                {
                    DateTime InitialDate = DateTime.MinValue;
                    // A date argument gets the current time only when the stored date is unset
                    // (DateTime.MinValue); otherwise DateTime.MinValue is passed.
                    if (controlsolicitudInfo.InsertDate == DateTime.MinValue)
                    {
                        InitialDate = Funciones.GetDateTimeNow();
                    }
                    DateTime FinalDate = DateTime.MinValue;
                    if (controlsolicitudInfo.UpdateDate == DateTime.MinValue)
                    {
                        FinalDate = Funciones.GetDateTimeNow();
                    }
                    int Itentos = Convert.ToInt32(controlsolicitudInfo.Intentos);
                    controlsolicitudBAL.UpdateAttemptNumber(controlsolicitudInfo.Id, Itentos, InitialDate, FinalDate);
                }
            }
        }


        /// <summary>
        /// Returns false at once when no network interface is up. Otherwise it requests the
        /// configured download-service URL up to three times, stopping at the first response. Each
        /// failure is logged and followed by a 5-second pause, so three failures cost at least 15
        /// seconds plus the request time.
        /// </summary>
        private bool VerifyInternetConnection()
        {
            // Si no hay red disponible, no existe acceso a internet
            if (!NetworkInterface.GetIsNetworkAvailable())
            {
                return false;
            }

            string url = Settings.Default.SolicitaDescargaServiceUrl;

            // Funcion que repite 3 veces la validación de acceso a internet
            int intentos = 0;
            bool status = false;
            // intentos counts failures only: values 0, 1 and 2 allow another attempt, and the
            // third failure raises it to 3, which ends the loop with false.
            while (intentos <= 2 && status == false)
            {
                WebResponse response = null;
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
                    // Any response counts as success. An HTTP error status makes GetResponse throw
                    // a WebException, which counts as a failure.
                    response = request?.GetResponse();

                    if (response != null) 
                        status = true;                    
                }                
                catch (Exception ex)
                {
                    Funciones.Log("Error: " + ex.Message, "SmartEngine-InternetVerification");

                    intentos++;
                    System.Threading.Thread.Sleep(5000);
                }
                finally
                {
                    // The response is closed on every attempt, so its connection is released
                    // before the method retries or returns.
                    if (response != null)
                    {
                        response.Close();
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// Asks SqlHelper to check the project database, passing 900 as given. Any exception is
        /// rethrown carrying only its message.
        /// </summary>
        private bool VerifyDatabaseConnection()
        {
            try
            {
                return SqlHelper.VerifyDatabaseConnection(ConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        
        /// <summary>
        /// Adds a "Deteniendo Solicitud" information entry to the scheduled-document log when a
        /// stopped user request belongs to a scheduled document that is being rescheduled. Every
        /// error is swallowed, so this log cannot make the stop fail.
        /// </summary>
        private void SaveScheduledDocumentLog(CLS_SolicitudUsuario_Info userRequest)
        {
            try
            {
                // Returns only when the request is both unscheduled and has no document id above
                // 0. A scheduled request with id 0 continues and looks up document 0.
                if (!userRequest.IsScheduled && userRequest.ScheduledDocumentID <= 0) //No tiene documento programado o no es una solicitud programada
                {
                    return;
                }

                CLS_StandardSchedulingDocument schedulingDocument = new CLS_StandardSchedulingDocument(
                    new CLS_SchedulingDocument_BAL(string.Empty),
                    new CLS_SchedulingCompanies_BAL(string.Empty),
                    string.Empty);

                CLS_SchedulingDocument_Info scheduledDocument = schedulingDocument.GetScheduledDocument(userRequest.ScheduledDocumentID);

                // Entries are written only for documents with a RescheduledDocumentId above 0.
                if (scheduledDocument == null || scheduledDocument.RescheduledDocumentId <= 0)//No tiene un documento que se esta reprogramando
                {
                    return;
                }

                CLS_ScheduledDocumentLog_BAL scheduledDocumentLogBAL = new CLS_ScheduledDocumentLog_BAL(string.Empty);

                // The body names the invoice type and whether the request ran by web scraping or
                // by web service.
                string ByWSOrWS = userRequest.ByWebScraping ? "[Web Scraping]" : "[Web Service]";
                string LogTitle = "Deteniendo Solicitud";
                string LogBody = $"La solicitud de {userRequest.TipoComprobante} se ha detenido {ByWSOrWS}";

                scheduledDocumentLogBAL.SaveLog(userRequest, eLogType.Information, LogTitle, LogBody, false);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles a request flagged SplitByMetadata in a scheduled user request whose document has
        /// an execution type. Historical documents stop the request; other documents have its
        /// period downloaded and imported by web scraping. A support-level log entry follows either
        /// way. Errors in the inner block are ignored and the log entry is still written, while
        /// outer errors go to the project's engine log.
        /// </summary>
        public void DownloadSATRequestByWebScraping(CLS_SolicitudInfo satRequest)
        {
            try//Control Exceptions
            {
                if (!satRequest.SplitByMetadata)
                {
                    return;
                }

                CLS_SolicitudUsuario_Info projectRequest = solicitudUsuarioBAL.GetEntityObjectByIdInterno(satRequest.IdSolicitudUsuario);

                if (projectRequest == null || !projectRequest.IsScheduled)
                {
                    return;
                }

                //Se valida que el proyecto se este ejecutando con WebScraping o con WebService. Si esta con webscraping, solo se solicitan los facturas
                CLS_StandardSchedulingDocument schedulingDocument = new CLS_StandardSchedulingDocument(
                    new CLS_SchedulingDocument_BAL(string.Empty),
                    new CLS_SchedulingCompanies_BAL(string.Empty),
                    string.Empty);

                CLS_SchedulingDocument_Info scheduledDocument = schedulingDocument.GetScheduledDocument(projectRequest.ScheduledDocumentID);

                if (scheduledDocument == null || scheduledDocument.ExecutionType == eExecutionType.None)
                {
                    return;
                }

                try//Try Download from PhP Engine
                {

                    if(scheduledDocument.ProcessAs == eProcessAs.HISTORICO)
                    {
                        // Historical documents are not scraped; the request is saved as Detenido
                        // with a message about the split limit.
                        satRequest.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                        satRequest.Mensaje = "No se pudo completar el periodo solicitado debido a que alcanzó el limite de división y es un histórico";
                        solicitudBAL.Save(satRequest);
                    }
                    else
                    {
                        //Consultar siempre en web scraping y tomar en cuenta el resultado de la descarga cuando este todo terminado.
                        PhpWebScrapingBAL.DownloadAndImportXml(satRequest.FechaInicial, satRequest.FechaFinal, satRequest.InvoiceType, false);
                    }
                }
                catch (Exception)
                {
                }

                CLS_ScheduledDocumentLog_BAL scheduledDocumentLogBAL = new CLS_ScheduledDocumentLog_BAL(string.Empty);
                string ByWSOrWS = projectRequest.ByWebScraping ? "[Web Scraping]" : "[Web Service]";
                string LogTitle = "Descargando por Web Scraping";
                string LogBody = $"La Solicitud de {projectRequest.TipoComprobante} se ha descargado mediante Web Scraping {ByWSOrWS}";

                scheduledDocumentLogBAL.SaveLog(projectRequest, eLogType.Information, LogTitle, LogBody, false, eLogLevel.Support);
            }
            catch (Exception ex)
            {
                Funciones.Log("DownloadSATRequestByWebScraping: " + ex.Message, $"Smart-Engine-{_ProjectId}");
            }
        }

        /// <summary>
        /// This method is to check if the request is finished to download metadata with web scraping.
        /// </summary>
        /// <param name="satRequest"></param>
        public void ValidateFinishedRequest(CLS_SolicitudInfo satRequest)
        {
            //La solicitud se termino correctamente, entonces se puede cambiar el estatus del documento a MetadataDownloaded
            try//Control Exceptions
            {
                //If its a web scraping request, someone else is going to control it
                if (satRequest.SplitByMetadata)
                {
                    return;
                }

                // Only scheduled user requests whose metadata has not been downloaded yet are
                // considered.
                CLS_SolicitudUsuario_Info projectRequest = solicitudUsuarioBAL.GetEntityObjectByIdInterno(satRequest.IdSolicitudUsuario);

                if (projectRequest == null || !projectRequest.IsScheduled || projectRequest.DownloadedMetadata)
                {
                    return;
                }

                // All SAT requests of the user request with the same request type are read to
                // decide whether the metadata download can start.
                List<CLS_SolicitudInfo> projectRequests = solicitudBAL.GetAllSATRequestsByIDRequest(projectRequest.IdInterno, projectRequest.TipoSolicitud);

                //If all requests are Finalizado or all are TerminadaSinVerificar you need to update the status
                if (projectRequests.Any() && projectRequests.All(x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado) || projectRequests.All(x => x.EstatusAuditaNET == SolicitudSAT.Status.TerminadaSinVerificar))
                {
                    // Resets the user request for metadata download: both metadata flags are
                    // cleared and the status is set to ReadyForDownloadMetadata.
                    projectRequest.CheckMetadatos = false;
                    projectRequest.DownloadedMetadata = false;
                    projectRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata;
                    solicitudUsuarioBAL.Save(projectRequest);
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("ValidateFinishedRequest: " + ex.Message, $"Smart-Engine-{_ProjectId}");
            }
        }

        /// <summary>
        /// Decides whether the whole user request can be stopped. It reads the CFDI siblings, drops
        /// this request and any Dividida or Expirada ones, and adds a clone of this request marked
        /// Detenido. The answer is true when none is still running, at least one is stopped, in
        /// error or discarded, and the rest are Finalizado. Finalizado and Detenido siblings plus
        /// this request give all 3, stopped 2, finished 1, so true; one EnProceso sibling makes it
        /// false. Any error returns false.
        /// </summary>
        private bool CanStopUserRequest(CLS_SolicitudInfo satRequest)
        {
            try
            {
                List<CLS_SolicitudInfo> lstSolicitudInfo = solicitudBAL.GetAllSATRequestsByIDRequest(satRequest.IdSolicitudUsuario, "CFDI");
                lstSolicitudInfo?.RemoveAll(x => x.IdSolicitud.Equals(satRequest.IdSolicitud, StringComparison.OrdinalIgnoreCase)
                                                                       || x.EstatusAuditaNET == SolicitudSAT.Status.Dividida
                                                                       || x.EstatusAuditaNET == SolicitudSAT.Status.Expirada);
                // A clone is marked, so the caller's request keeps its own status.
                CLS_SolicitudInfo requestClone = satRequest.Clone() as CLS_SolicitudInfo;
                requestClone.EstatusAuditaNET = SolicitudSAT.Status.Detenido;
                lstSolicitudInfo?.Add(requestClone);

                // Because the clone is added, the list can be empty only when the query returned
                // null.
                if (lstSolicitudInfo is null || !lstSolicitudInfo.Any())
                {
                    return false;
                }

                //Validar que todas esten terminadas o detenidas
                int all = lstSolicitudInfo.Count;

                //Verificar que Ninguna este en un estado distinto a detenido, finalizado, error,  descartada
                int processing = lstSolicitudInfo.Count(x => x.EstatusAuditaNET != SolicitudSAT.Status.Detenido
                                                   && x.EstatusAuditaNET != SolicitudSAT.Status.ErrorInterno
                                                   && x.EstatusAuditaNET != SolicitudSAT.Status.Finalizado
                                                   && x.EstatusAuditaNET != SolicitudSAT.Status.Descartada); 

                int stoped = lstSolicitudInfo.Count(
                    x => x.EstatusAuditaNET == SolicitudSAT.Status.Detenido
                    || x.EstatusAuditaNET == SolicitudSAT.Status.ErrorInterno
                    || x.EstatusAuditaNET == SolicitudSAT.Status.Descartada);

                int finished = lstSolicitudInfo.Count(
                    x => x.EstatusAuditaNET == SolicitudSAT.Status.Finalizado);

                return all > 0 && processing == 0 && stoped > 0 && (all == stoped + finished);//Todas las solicitudes esten detenidas o finalizadas y al menos una detenida
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when any of six fields differs from the snapshot. A change to other fields
        /// alone does not trigger a save.
        /// </summary>
        private bool CanSaveDueChanges(CLS_SolicitudInfo originalRequest, CLS_SolicitudInfo modifiedRequest)
        {
            //Verificar si los datos que se estan guardando son los mismos, si no, actualizarlos

            bool codeStatusChanges = originalRequest.CodEstatus != modifiedRequest.CodEstatus;
            bool messageChanges = originalRequest.Mensaje != modifiedRequest.Mensaje;

            bool statusAuditsNETChanges = originalRequest.EstatusAuditaNET != modifiedRequest.EstatusAuditaNET;

            bool statusServicesChanges = originalRequest.Status != modifiedRequest.Status;
            bool numberOfCfdicChanges = originalRequest.NumeroCFDIs != modifiedRequest.NumeroCFDIs;
            bool downloadedInvoicesChanges = originalRequest.DownloadedInvoices != modifiedRequest.DownloadedInvoices;

            bool canUpdate = codeStatusChanges || messageChanges || statusAuditsNETChanges || statusServicesChanges
                || numberOfCfdicChanges || downloadedInvoicesChanges;
            return canUpdate;
        }

        /// <summary>
        /// Registers an accepted SAT request with the project's request service. It returns -1
        /// without sending for requests that have no id, whose code is not 5000, or whose message
        /// is "Error no controlado." (compared case-insensitively). Otherwise it sends the request
        /// data as an XML call and returns the answer's numeric Value. A Comments text, any
        /// exception, or a non-numeric Value also give -1.
        /// </summary>
        private int SaveRequestOnServer(CLS_SolicitudInfo SATWSSolicitudInfo)
        {
            //Guardar la solicitud en el servidor cuando se tenga una solicitud valida que termino correctamente por este proceso
            try
            {
                StringComparison stringComparison = StringComparison.OrdinalIgnoreCase;

                if (string.IsNullOrWhiteSpace(SATWSSolicitudInfo.IdSolicitud)
                    || !SATWSSolicitudInfo.CodEstatus.Equals("5000", stringComparison)
                    || SATWSSolicitudInfo.Mensaje.Equals("Error no controlado.", stringComparison)) return -1;

                Dictionary<string, string> XMLdata = new Dictionary<string, string>();
                // Dates use yyyy-MM-dd with an unpadded 24-hour hour, so 9 in the morning is
                // written as 9:00:00.
                XMLdata.Add("InitialDate", SATWSSolicitudInfo.FechaInicial.ToString("yyyy-MM-dd H:mm:ss"));
                XMLdata.Add("FinalDate", SATWSSolicitudInfo.FechaFinal.ToString("yyyy-MM-dd H:mm:ss"));
                XMLdata.Add("RFCRequest", SATWSSolicitudInfo.RFCSolicitante);
                XMLdata.Add("RFCSender", SATWSSolicitudInfo.RFCEmisor);
                XMLdata.Add("RFCReceiver", SATWSSolicitudInfo.RFCReceptor);
                XMLdata.Add("RequestType", SATWSSolicitudInfo.TipoSolicitud);
                XMLdata.Add("IdRequestSAT", SATWSSolicitudInfo.IdSolicitud);
                // StatusSAT is always sent as Aceptada and Id as 0.
                XMLdata.Add("StatusSAT", "Aceptada");
                XMLdata.Add("Id", "0");


                // The service is built on the Estuder connection string of the request's own
                // ProjectId, looked up through the permissions factory, not on this engine's
                // connection strings.
                CLS_RequestService RequestService = new CLS_RequestService(CLS_ProjectPermissionFactory_BAL
                    .GetPermissionsInstance().GetProjectById(SATWSSolicitudInfo.ProjectId, "").EstuderConnectionString);

                var Xml = RequestService.CreateXML_Call("Solicitud", XMLdata, SATWSSolicitudInfo.ProjectId);

                var answer = RequestService.SaveRequestSAT(Xml);
                // Value and Comments are read from the Response/Answer/Result path of the answer.
                string Result = RequestService.GetValueAttrib(answer, new string[] { "Response", "Answer", "Result", "Value" });
                string msg = RequestService.GetValueAttrib(answer, new string[] { "Response", "Answer", "Result", "Message" });
                string msgError = RequestService.GetValueAttrib(answer, new string[] { "Response", "Answer", "Result", "Comments" });

                // A non-empty Comments is treated as an error and ends in -1 through the catch.
                if (!string.IsNullOrEmpty(msgError)) throw new Exception(msgError);

                return Convert.ToInt32(Result);
            }
            catch (Exception ex)
            {
                // Failures go only to the trace listeners; the caller sees -1.
                Trace.WriteLine("SaveRequestOnServer: " + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// Writes a Fallo entry to the bitácora, under gUsuario with source SmartEngine, when the
        /// request carries code 999 or Processing caught an exception. The text names the requester
        /// RFC, the SAT request id and the action. The error part is the request's Mensaje, or
        /// "Error desconocido" when that is blank. Failures while writing go to the general log.
        /// </summary>
        public static void SaveErrorInBitacora(CLS_SolicitudInfo SolicitudSat, Acciones ExecuteAction, string error_msg)
        {
            try
            {
                if (SolicitudSat.CodEstatus == "999" || !string.IsNullOrWhiteSpace(error_msg))
                {
                    string msgError = "Error desconocido";

                    if (!string.IsNullOrWhiteSpace(SolicitudSat.Mensaje))
                    {
                        msgError = SolicitudSat.Mensaje;
                    }

                    if (string.IsNullOrWhiteSpace(msgError))
                    {
                        msgError = error_msg;
                    }

                    msgError = msgError?.Trim();

                    StringBuilder msg = new StringBuilder();
                    msg.AppendFormat("Error solicitud RFC={0}, Id={1}, Acción={2}, Error: {3}", SolicitudSat.RFCSolicitante, SolicitudSat.IdSolicitud, ExecuteAction.ToString(), msgError);

                    new CLS_Bitacora().PushBitacora(gUsuario, CLS_BitacoraInfo.eType.Fallo, msg.ToString(), "SmartEngine");
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("SmartEngine. Error al guardar en bitácora: " + ex.Message);
            }
        }

        #endregion
    }
}
