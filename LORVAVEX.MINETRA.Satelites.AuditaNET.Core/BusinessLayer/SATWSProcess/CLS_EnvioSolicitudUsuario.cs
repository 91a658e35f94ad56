using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.SATWSProcess;
using System.Linq;
using SATProcessCore.Global;
using Ionic.Zip;
using ConnectorSATCore.EntityObjects.Interfaces;
using ConnectorSATCore.BusinessLayer;
using System.Reflection;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.PROCNASA.BackgroundTask;
using System.Text.RegularExpressions;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Permissions;
using LORVAVEX.PROCNASA;
using static LORVAVEX.PROCNASA.GLOBAL;
using static LORVAVEX.PROCNASA.BusinessLayer.CLS_ServerZeroClient;
using SATProcessCore.Properties;
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    // The service's Funciones, which AuditaNET.Core's namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones would hide here.
    using Funciones = SATProcessCore.Global.Funciones;

    /// <summary>
    /// Clase base para envío de solicitudes de usuario
    /// </summary>
    public class CLS_EnvioSolicitudUsuario
    {
        /// <summary>
        /// Variable para el objeto para acceso a datos de las solicitudes de usuario (Proyecto Central)
        /// </summary>
        private CLS_SolicitudUsuario_DAL _RequestUserDAL;

        /// <summary>
        /// Objeto BAL para obtener la configuracion general 
        /// </summary>
        private CLS_GeneralConfig_BAL _GralConfigBAL;

        /// <summary>
        /// Objeto para para el resultado de la verificación del SAT
        /// </summary>
        private CLS_VerificacionInfo _VerificacionInfo;

        /// <summary>
        /// Objeto para a ws del SAT
        /// </summary>
        private CLS_SolicitudInfo _SATWSSolicitudInfo;

        /// <summary>
        /// Objeto para ejecutar la descarga en segundo plano
        /// </summary>
        private CLS_BackgroundCallBack _CallBack;

        /// <summary>
        /// Objeto para guardar la información de la compañia
        /// </summary>
        private CLS_CompaniaInfo _CompaniaInfo;

        /// <summary>
        /// Objeto para ws del SAT
        /// </summary>
        private CLS_RequestService _RequestService;

        /// <summary>
        /// Objeto para acceso a datos de las solicitudes de usuario
        /// </summary>
        private CLS_SolicitudUsuario_BAL _SolicitudUsuario_BAL;

        /// <summary>
        /// Objeto para acceso a datos de las solicitudes del SAT
        /// </summary>
        private CLS_Solicitud_BAL _SolicituSAT;

        /// <summary>
        /// Objeto para hacer las descargas de metadatos
        /// </summary>
        private System.Net.WebClient _WebCliente;

        /// <summary>
        /// Variable para las credenciales de acceso al fileserver para envio de solicitudes de usuario
        /// </summary>
        private EnvioSolicitudWsCredentials Credentials = new EnvioSolicitudWsCredentials();

        /// <summary>
        /// Propiedad que guarda el string de conexion a la base de datos del proyecto
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return _RequestUserDAL.ConnectionString;
            }
            set
            {
                _RequestUserDAL.ConnectionString = value;
            }
        }

        /// <summary>
        /// Propiedad que guarda el string de conexion a la base de datos central
        /// </summary>
        public string ConnectionStringCentral
        {
            get
            {
                return _RequestUserDAL.ConnectionStringCentral;
            }
            set
            {
                _RequestUserDAL.ConnectionStringCentral = value;
            }
        }

        public string ExecutionPath { get; set; }

        /// <summary>
        /// Variable para ruta base para descarga
        /// </summary>
        private string Directorio = string.Empty;

        /// <summary>
        /// variable para obtener el indice de :\
        /// </summary>
        private int index;

        /// <summary>
        /// Variable para el cliente de universal comunication
        /// </summary>
        private CLS_ServerZeroClient _SZClient;
        /// <summary>
        /// Variable que guarda el mensaje en la tarea en segundo plano.
        /// </summary>
        private string _ServerZeroFeedBack = null;

        /// <summary>
        /// Variable que valida si se debe ejecutar el DoWork
        /// </summary>
        private bool _ExecuteInForm = false;

        /// <summary>
        /// Variable para el connection string del proyecto
        /// </summary>
        private string _ConnectionString;

        /// <summary>
        /// Variable para el connection string de AuditaNetComercial
        /// </summary>
        private string _ConnectionStringCentral;

        public string ServerZeroResult;

        public bool generateSolicitudUsuario { get; set; }

        /// <summary>
        /// Bandera para saber si son proyectos demo
        /// </summary>
        private bool _IsDemo { get; set; }

        /// <summary>
        /// Definición del evento para enviar información al formulario cuando este se encuentre vivo
        /// </summary>
        private event GralCallBack _GralCallBack;

        /// <summary>
        /// Mensaje informativo del estado del envio de solicitudes
        /// </summary>
        private string msg = string.Empty;

        #region CONTROL EVENTOS CLASE
        /// <summary>
        /// Constructor por defecto
        /// </summary>
        //==============================================================================================================
        public CLS_EnvioSolicitudUsuario()
        {
            _WebCliente = new System.Net.WebClient { Credentials = new System.Net.NetworkCredential(Credentials.Username, Credentials.Password), };
        }
        //==============================================================================================================

        /// <summary>
        /// Constructor para mandar el callback para el trabajo en segundo plano y Demos
        /// </summary>
        /// <param name="callBack">Objeto de CLS_BackgroundCallback que arranca el proceso en segundo plano</param>
        //==============================================================================================================
        public CLS_EnvioSolicitudUsuario(CLS_BackgroundCallBack callBack, GralCallBack gralCallBack)
        {
            _CallBack = callBack;
            _CallBack.GralCallBack += new System.EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
            _ExecuteInForm = true;
            _GralCallBack = gralCallBack;
            _SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL("");
            _SolicituSAT = new CLS_Solicitud_BAL("");
            _WebCliente = new System.Net.WebClient { Credentials = new System.Net.NetworkCredential(Credentials.Username, Credentials.Password), };
        }
        //==============================================================================================================
        public CLS_EnvioSolicitudUsuario(CLS_BackgroundCallBack callBack, GralCallBack gralCallBack, string ConnectionString, string ConnectionStringCentral)
        {
            _ConnectionStringCentral = ConnectionStringCentral;
            _ConnectionString = ConnectionString;
            _CallBack = callBack;
            _CallBack.GralCallBack += new System.EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
            _ExecuteInForm = true;
            _GralCallBack = gralCallBack;
            _SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL(ConnectionStringCentral);
            _SolicituSAT = new CLS_Solicitud_BAL(ConnectionString);
            _WebCliente = new System.Net.WebClient { Credentials = new System.Net.NetworkCredential(Credentials.Username, Credentials.Password), };

        }

        /// <summary>
        /// Constructor para especificar el string de conexión
        /// </summary>
        /// <param name="ConnectionString">strong de conexión</param>
        //==============================================================================================================
        public CLS_EnvioSolicitudUsuario(string ConnectionString, string ConnectionStringCentral = "")
        {
            //Asignación del servidor. debe de evaluar si usan el , en nombre del servidor
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                _ConnectionString = ConnectionString;
            }
            else
            {
                _ConnectionString = CONFIG.SystemConnectionString;
                ConnectionString = CONFIG.SystemConnectionString;
            }

            if (!string.IsNullOrWhiteSpace(ConnectionStringCentral))
            {
                _ConnectionStringCentral = ConnectionStringCentral;
            }
            else
            {
                _ConnectionStringCentral = CONFIG.SystemConnectionString;
                ConnectionStringCentral = CONFIG.SystemConnectionString;
            }

            //Asginación del string de conexión. 
            _RequestUserDAL = new CLS_SolicitudUsuario_DAL(ConnectionStringCentral);
            _CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
            _WebCliente = new System.Net.WebClient { Credentials = new System.Net.NetworkCredential(Credentials.Username, Credentials.Password), };
            _SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL(ConnectionStringCentral);
            _SolicituSAT = new CLS_Solicitud_BAL(ConnectionString);
        }

        /// <summary>
        /// Constructor para mandar el callback para el trabajo en segundo plano y Demos
        /// </summary>
        /// <param name="callBack">Objeto de CLS_BackgroundCallback que arranca el proceso en segundo plano</param>
        //==============================================================================================================
        public CLS_EnvioSolicitudUsuario(CLS_BackgroundCallBack callBack, GralCallBack gralCallBack, string ConnectionStringCentral)
        {
            _ConnectionStringCentral = ConnectionStringCentral;
            _CallBack = callBack;
            _CallBack.GralCallBack += new System.EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
            _ExecuteInForm = true;
            _GralCallBack = gralCallBack;
            _SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL(ConnectionStringCentral);
            _WebCliente = new System.Net.WebClient { Credentials = new System.Net.NetworkCredential(Credentials.Username, Credentials.Password), };
        }
        //==============================================================================================================
        #endregion
        #region CONTROL DE EVENTOS
        /// <summary>
        /// Evento para recibir información del proceso en segundo plano
        /// </summary>
        /// <param name="sender">Interface del objeto que lo envio</param>
        /// <param name="e">Propiedades del CLS_BackgroundResponse que contiene la información de respuesta</param>
        //==============================================================================================================
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            //Bandera para evitar el cierre del formulario en la función Step60SendSolicitud.
            if (e.Response.StepCustom != "CONTROLARDESDEAQUI")
            {
                if (_CallBack != null && _ExecuteInForm)
                {
                    _GralCallBack(this, e.Response);
                }
            }
        }
        #endregion
        #region SERVERZERO
        /// <summary>
        /// Función para iniciar comunicación con el servidor ServerZero
        /// </summary>
        /// <param name="Id">Guid que identifica al cliente de descargas de la compañia. Esto lo obtiene del trabajador pendiente.</param>
        //==============================================================================================================
        public void ServerZeroConnect(string Id)
        {
            try
            {
                Client_Info Cli_Info = new Client_Info
                {
                    Name = "Envio Solicitudes de Usuario",
                    Description = "Proceso para solicitudes de usuario.",
                    Module = "AuditaNet",
                    Id = string.IsNullOrWhiteSpace(Id) ? "b9f2ea22-3cac-44ec-915d-421b6c28981c" : Id,
                    Monitorable = false
                };

                _SZClient = new CLS_ServerZeroClient(Cli_Info);
                //Evento que retorna las peticiones del servidor (Checksum, reinicio, etc)
                _SZClient.OnResquest += new ServerZeroRequestHandler(SZCliente_OnResquest);
                //Indico los datos de conexión para el envio de solicitudes de usuario
                _SZClient.Connect(Settings.Default.ServerZeroHostName, Settings.Default.ServerZeroPort, 1000);
            }
            catch (Exception e)
            {
                Log("ServerZeroConnect: " + e.Message, false);
            }
        }
        //==============================================================================================================

        /// <summary>
        /// Función para terminar comunicación con el servidor ServerZero
        /// </summary>
        //==============================================================================================================
        public void ServerZeroDisconnect()
        {
            try
            {
                if (_SZClient != null)
                {
                    _SZClient.Disconnect();
                }
            }
            catch { }
        }
        //==============================================================================================================

        /// <summary>
        /// Evento de peticiones del servidor
        /// </summary>
        /// <param name="sender">Cliente que solicita la orden</param>
        /// <param name="e">Objeto de peticion del servidor</param>
        //==============================================================================================================
        private void SZCliente_OnResquest(CLS_ServerZeroClient sender, Request e)
        {
            try
            {
                CLS_ServerZeroClient.Response Res = new CLS_ServerZeroClient.Response(e.Id);
                if (e.ResquestType == eRequestType.Checksum)
                {
                    Res.OK = true;
                    // Checksum requests are answered with the last feedback message written by
                    // Log. Any other request type gets a response without OK set.
                    Res.Description = _ServerZeroFeedBack;

                }
                sender.SendResponse(Res);
            }
            catch (Exception ex)
            {
                Log("SZCliente_OnResquest: " + ex.Message, false);
            }
        }
        #endregion
        #region SolicitudUsuario
        /// <summary>
        /// Función para iniciar eñ envio de las solicitudes de usuario
        /// </summary>
        /// <param name="Solicitud">Solicitud que se desea realizar</param>
        /// <param name="EnviarAmbos">Valor para saber si se deben de enviar emitidos y recibidos configurados. Valor igual false enviar solo la solicitud seleccionada.</param>
        //==============================================================================================================
        public void Start(CLS_SolicitudUsuario_Info Solicitud, bool EnviarAmbos = false)
        {
            try
            {
                CLS_GeneralConfig_Info GeneralConfigInfo = new CLS_GeneralConfig_BAL("").GetGeneralConfigInfo(_ConnectionString);

                if (GeneralConfigInfo == null || GeneralConfigInfo.Id <= 0)
                {
                    throw new Exception("No se cargo la configuración general");
                }

                _IsDemo = GeneralConfigInfo.EsDemo;

                if (_CallBack != null)
                {
                    //Enviar la solicitud solo si no es una demostración
                    if (!_IsDemo)
                    {
                        _CallBack.RunMethod(new Thread(() => SendSolicitud(Solicitud, EnviarAmbos)));
                    }
                }
                else
                {
                    _CallBack = new CLS_BackgroundCallBack();
                    _CallBack.GralCallBack += new System.EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
                    //Enviar la solicitud solo si no es una demostración
                    if (!_IsDemo)
                    {
                        SendSolicitud(Solicitud, EnviarAmbos);
                    }
                    else
                    {
                        _WebCliente = new System.Net.WebClient();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("Start: " + e.Message);
            }
        }

        //==============================================================================================================

        /// <summary>
        /// Función para iniciar eñ envio de las solicitudes de usuario
        /// </summary>
        /// <param name="Solicitudes">Solicitudes que se desean realizar</param>
        /// <param name="EnviarAmbos">Valor para saber si se deben de enviar emitidos y recibidos configurados. Valor igual false enviar solo la solicitud seleccionada.</param>
        public void Start(List<CLS_SolicitudUsuario_Info> Solicitudes, bool EnviarAmbos = false)
        {
            try
            {
                if (_CallBack != null)
                {
                    _CallBack.RunMethod(new Thread(() => SendSolicitud(Solicitudes, EnviarAmbos)));
                }
                else
                {
                    _CallBack = new CLS_BackgroundCallBack();
                    _CallBack.GralCallBack += new System.EventHandler<CLS_BackgroundResponse>(Callback_GralCallBack);
                    SendSolicitud(Solicitudes, EnviarAmbos);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Start: " + e.Message);
            }
        }

        //==============================================================================================================

        /// <summary>
        /// Función para iniciar el envio de las solicitudes de usuario
        /// </summary>
        /// <param name="Solicitud">Solicitud que se desea realizar</param>
        /// <param name="EnviarAmbos">Valor para saber si se deben de enviar emitidos y recibidos configurados. Valor igual false enviar solo la solicitud seleccionada.</param>
        private void SendSolicitud(CLS_SolicitudUsuario_Info SolicitudInfo, bool EnviarAmbos)
        {
            try
            {
                if (_CallBack == null)
                    throw new Exception("Callback no inicializado.");

                Funciones.Log("==============================[ ENVIO SOLICITUD INICIADO ]==============================", "Solicitud_" + SolicitudInfo.IdInterno);
                Log("==============================[ ENVIO SOLICITUD INICIADO ]==============================", false);
                Log("Preparando Solicitud...");

                if (SolicitudInfo.ModoEnvio != CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService)
                {
                    _CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOW_LOADING", MssgGral = "Espere un momento", MssgDet = "Preparando Solicitud..."
                    });
                }

                //Se verifica la informaciòn de la solicitud.
                ObjectIsValid(SolicitudInfo);

                Log("Guardando Solicitud de Usuario...");
                //Se guarda por default los metadatos
                SolicitudInfo.Metadatos = true;

                //Se guardan los cfdis por default
                SolicitudInfo.CFDI = true;

                //Se guarda en el proyecto central
                CLS_SolicitudUsuario_BAL SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL(_ConnectionStringCentral);

                // Sending both reuses the same object. It gets a new IdInterno and is saved as
                // Emitidos, then gets another new IdInterno and is saved as Recibidos. On return
                // the caller's object is left holding the Recibidos values.
                if (EnviarAmbos)
                {
                    SolicitudInfo.IdInterno = Guid.NewGuid().ToString();
                    SolicitudInfo.TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;

                    // When generateSolicitudUsuario is set, nothing is saved. Only validation and
                    // logging run.
                    if (!generateSolicitudUsuario)
                    {
                        if (!(SolicitudUsuario_BAL.VerificarExistenciaEnBaseLocal(SolicitudInfo)))
                        {
                            SolicitudUsuario_BAL.Save(SolicitudInfo);
                            msg += "Solicitud de Emitidos Guardada en el Proyecto Central.\r\n";
                        }
                        else
                        {
                            msg += "Proyecto Central, " + SolicitudInfo.Mensaje + "." + "\r\n";
                        }
                    }

                    SolicitudInfo.IdInterno = Guid.NewGuid().ToString();
                    SolicitudInfo.TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos;
                    if (!generateSolicitudUsuario)
                    {
                        if (!(SolicitudUsuario_BAL.VerificarExistenciaEnBaseLocal(SolicitudInfo)))
                        {
                            SolicitudUsuario_BAL.Save(SolicitudInfo);
                            msg += "Solicitud de Recibidos Guardada en el Proyecto Central.\r\n";
                        }
                        else
                        {
                            msg += "Proyecto Central, " + SolicitudInfo.Mensaje + "." + "\r\n";
                        }
                    }
                }
                else
                {
                    if (!generateSolicitudUsuario)
                    {
                        if (!(SolicitudUsuario_BAL.VerificarExistenciaEnBaseLocal(SolicitudInfo)))
                        {
                            SolicitudUsuario_BAL.Save(SolicitudInfo);
                            msg += "Solicitud Guardada en el Proyecto Central.\r\n";
                        }
                        else
                        {
                            msg += "Proyecto Central, " + SolicitudInfo.Mensaje + "." + "\r\n";
                        }
                    }
                }
                // The service mode clears the accumulated message so that no summary is fired for
                // it.
                if (SolicitudInfo.ModoEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService)
                {
                    msg = string.Empty;
                }
            }
            catch (Exception e)
            {
                if (SolicitudInfo.ModoEnvio != CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService)
                {
                    _CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = "SendSolicitud: " + e.Message });
                }

                Log("La solicitud no fuE enviada ocurrió el siguiente conflicto: " + e.Message);
                Funciones.Log("La solicitud no fuE enviada ocurrió el siguiente conflicto", "Solicitud_" + SolicitudInfo.IdInterno);
            }
            finally
            {
                Log("==============================[ ENVIO SOLICITUD FINALIZADO ]==============================", false);
                Funciones.Log("==============================[ ENVIO SOLICITUD USUARIO FINALIZADO ]==============================", "Solicitud_" + SolicitudInfo.IdInterno);
            }
        }

        /// <summary>
        /// Función para iniciar el envio de las solicitudes de usuario
        /// </summary>
        /// <param name="Solicitud">Solicitud a realizar</param>
        /// <param name="EnviarAmbos">Valor para saber si se deben de enviar emitidos y recibidos configurados. Valor igual false enviar solo la solicitud seleccionada.</param>
        private void SendSolicitud(List<CLS_SolicitudUsuario_Info> SolicitudesInfo, bool EnviarAmbos)
        {
            try
            {
                foreach (var item in SolicitudesInfo)
                {
                    // Each request is routed to its own project database. _ConnectionString and
                    // _SolicituSAT are replaced on every iteration.
                    _ConnectionString = CLS_Solicitud_BAL.getConneccion(item.IdProject);
                    _SolicituSAT = new CLS_Solicitud_BAL(_ConnectionString);
                    CLS_GeneralConfig_Info GeneralConfigInfo = new CLS_GeneralConfig_BAL("").GetGeneralConfigInfo(_ConnectionString);

                    if (GeneralConfigInfo == null || GeneralConfigInfo.Id <= 0)
                    {
                        throw new Exception("No se cargo la configuración general");
                    }

                    _IsDemo = GeneralConfigInfo.EsDemo;

                    //Enviar la solicitud solo si no es una demostración
                    if (!_IsDemo)
                    {
                        SendSolicitud(item, EnviarAmbos);
                    }
                    else
                    {
                        _WebCliente = new System.Net.WebClient();
                    }
                }
                if (!string.IsNullOrWhiteSpace(msg))
                {
                    _CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SEND_COMPLETED_WITH_MSG", MssgGral = msg});
                }
                msg = string.Empty;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // HIDE_LOADING always fires, even when a configuration load throws part way
                // through the list.
                _CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "HIDE_LOADING"});
            }
        }

        //==============================================================================================================

        /// <summary>
        /// Función para iniciar el envío de las solicitudes de usuario
        /// </summary>
        /// <param name="userRequests">Solicitudes que se desean relizar</param>
        /// <param name="sendBoth">Valor para saber si se deben de enviar emitidos y recibidos configurados. Valor igual false enviar solo la solicitud seleccionada.</param>
        //==============================================================================================================
        public string SendRequest(List<CLS_SolicitudUsuario_Info> userRequests, bool sendBoth = false, bool IsCentral = true)
        {
            try
            {
                string message = string.Empty;
                foreach (var item in userRequests)
                {
                    // Outside the central source the connection is looked up in the ABCP data
                    // source.
                    _ConnectionString = IsCentral ? CLS_Solicitud_BAL.getConneccion(item.IdProject) : CLS_Solicitud_BAL.getConneccion(item.IdProject, CLS_ProjectPermissionFactory_BAL.eSourceData.ABCP);
                    _SolicituSAT = new CLS_Solicitud_BAL(_ConnectionString);
                    message += SendRequest(item, sendBoth) + "\r\n";
                }
                return message;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Función para iniciar el envío de las solicitudes de usuario
        /// </summary>
        /// <param name="userRequest">Solicitud que se desea relizar</param>
        /// <param name="sendBoth">Valor para saber si se deben de enviar emitidos y recibidos configurados. Valor igual false enviar solo la solicitud seleccionada.</param>
        private string SendRequest(CLS_SolicitudUsuario_Info userRequest, bool sendBoth)
        {
            try
            {
                //Se verifica la informaciòn de la solicitud.
                ObjectIsValid(userRequest);

                string message = string.Empty;

                //Se guarda por default los metadatos
                userRequest.Metadatos = true;

                //Se guardan los cfdis por default
                userRequest.CFDI = true;

                //Se guarda en el proyecto central
                CLS_SolicitudUsuario_BAL SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL(_ConnectionStringCentral);

                if (sendBoth)
                {
                    userRequest.IdInterno = Guid.NewGuid().ToString();
                    userRequest.TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                    if (!(SolicitudUsuario_BAL.VerificarExistenciaEnBaseLocal(userRequest)))
                    {
                        SolicitudUsuario_BAL.Save(userRequest);
                        message += "Solicitud de emitidos guardada en el proyecto central." + "\r\n";
                    }
                    else
                    {
                        message += "Existe una solicitud del mismo rango en el central." + "\r\n";
                    }

                    userRequest.IdInterno = Guid.NewGuid().ToString();
                    userRequest.TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos;
                    if (!(SolicitudUsuario_BAL.VerificarExistenciaEnBaseLocal(userRequest)))
                    {
                        SolicitudUsuario_BAL.Save(userRequest);
                        message += "Solicitud de recibidos guardada en el proyecto central." + "\r\n";
                    }
                    else
                    {
                        message += "Existe una solicitud del mismo rango en el central." + "\r\n";
                    }
                }
                else
                {
                    if (!(SolicitudUsuario_BAL.VerificarExistenciaEnBaseLocal(userRequest)))
                    {
                        SolicitudUsuario_BAL.Save(userRequest);
                        message += "Solicitud guardada en el proyecto central." + "\r\n";
                    }
                    else
                    {
                        message += "Existe una solicitud del mismo rango en el central." + "\r\n";
                    }
                }

                return message;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //==============================================================================================================

        /// <summary>
        /// Función para verificar la integridad de las propiedades del object solicitud
        /// </summary>
        /// <param name="Solicitud">Solicitud a validar</param>
        //==============================================================================================================
        public void ObjectIsValid(CLS_SolicitudUsuario_Info Solicitud)
        {
            // Requests starting before 2017-01-01 are rejected.
            DateTime FechaMin = new DateTime(2017, 1, 1);

            if (Solicitud == null)
            {
                throw new Exception("Solicitud invalida");
            }

            // DateTime.MinValue is treated as an unset date.
            if (Solicitud.FechaInicial == DateTime.MinValue || Solicitud.FechaFinal == DateTime.MinValue)
            {
                throw new Exception("La fecha inicial o final no son validos");
            }

            if (Solicitud.FechaInicial > Solicitud.FechaFinal)
            {
                throw new Exception("La fecha inicial no puede ser mayor a la fecha final.");
            }

            if (string.IsNullOrWhiteSpace(Solicitud.IdInterno))
            {
                throw new Exception("Solicitud sin IdInterno");
            }

            if (Solicitud.FechaInicial < FechaMin)
            {
                throw new Exception("La fecha del repaso no debe ser menor al 2017");
            }
        }
        //==============================================================================================================
        #endregion
        #region DescargarMetadatos

        /// <summary>
        /// Función para obtener la catidad de cfdis en el rango proporcionado
        /// </summary>
        /// <param name="SolicitudInfo">Solicitud de usuario</param>
        /// <returns></returns>
        //==============================================================================================================
        public int GetTotalCFDIs(CLS_SolicitudUsuario_Info SolicitudInfo)
        {
            try
            {

                //Validación para datos de la empresa.
                if (_CompaniaInfo == null || _CompaniaInfo.Id <= 0 || string.IsNullOrWhiteSpace(_CompaniaInfo.Rfc))
                {
                    throw new Exception("No se cargó correctamente los datos de la empresa.");
                }

                //Se obtienen los datos generales del envio de metadatos.
                _SATWSSolicitudInfo = new CLS_SolicitudInfo()
                {
                    FechaSolicitud = DateTime.Now,
                    FechaInicial = Convert.ToDateTime(SolicitudInfo.FechaInicial.ToString("s")),
                    FechaFinal = Convert.ToDateTime(SolicitudInfo.FechaFinal.ToString("s")),
                    RFCSolicitante = _CompaniaInfo.Rfc,
                    RFCEmisor = (int)SolicitudInfo.TipoComprobante == 0 ? _CompaniaInfo.Rfc : "",
                    RFCReceptor = SolicitudInfo.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? _CompaniaInfo.Rfc : "",
                };

                //Realizar la solicitud
                CLS_AnalisisMetadatos AnalisisMetadatosBAL = new CLS_AnalisisMetadatos("") { ConnectionString = ConnectionString };
                AnalisisMetadatosBAL.ExecEnviarSolicitud(_SATWSSolicitudInfo);
                if (_SATWSSolicitudInfo.CodEstatus == null)
                {
                    throw new Exception(_SATWSSolicitudInfo.Mensaje);
                }
                //Verficiar si la solicitud excedió el límite de comprobantes
                if (_SATWSSolicitudInfo.CodEstatus.Contains("5003"))
                {
                    throw new Exception(string.Format("La solicitud excede el limite de [{0}] comprobantes. Reduzca el rango de fechas.", _LimiteCFDIsMetadatos));
                }

                //Si se realizo la solicitud o se esta solicitando la misma solicitud se realiza la verificación
                _VerificacionInfo = AnalisisMetadatosBAL.ExecVerificarSolicitud(_SATWSSolicitudInfo);
                if (_VerificacionInfo != null)
                {
                    return _VerificacionInfo.NumeroCFDIs;
                }
                // -1 means verification returned no result; it is not a count.
                return -1;
            }
            catch (Exception e)
            {
                throw new Exception("GetTotalCFDIs: " + e.Message);
            }
        }

        /// <summary>
        /// Método para cargar los txt que se encuentran en la ruta proporcionada, y los convierte en DataTable para SQL.
        /// </summary>
        /// <param name="PathFiles">ruta donde se encuentran los txt</param>
        /// <returns>DataTable de metadatos</returns>
        //==============================================================================================================
        public DataTable LoadFiles(string PathFiles, int ProjectId = 0)
        {
            try
            {
                //Se crea el objeto de análisis de metadatos
                CLS_AnalisisMetadatos AnalisisMetadatosBAL = new CLS_AnalisisMetadatos("") { ConnectionString = ConnectionString };

                DataTable files = null;
                //Por cada txt en la rita se carga el archivo a una tabla
                foreach (var item in Directory.GetFiles(PathFiles, "*.txt"))
                {
                    // Files whose path contains "tercero" are left out of the merge. If no file
                    // qualifies, the method returns null instead of an empty table.
                    if (!item.Contains("tercero"))
                    {
                        Funciones.Log("File: " + item, string.Format("DescargarMetadatos_{0}", ProjectId));
                        if (files == null)
                        {
                            files = AnalisisMetadatosBAL.FileToTable2(item);
                        }
                        else
                        {
                            files.Merge(AnalisisMetadatosBAL.FileToTable2(item));
                        }
                    }
                }

                return files;
            }
            catch (Exception e)
            {
                throw new Exception("LoadFiles: " + e.Message);
            }
        }

        /// <summary>
        /// Método para cargar el txt que se le este indicando en el parametro PathFile, y los convierte en un data table
        /// </summary>
        /// <param name="path">Nombre del archivo</param>
        /// <returns>DataTable con la información del archivo cargado</returns>
        //==============================================================================================================
        private DataTable LoadFile(string path)
        {

            DataTable files = new DataTable();
            if (files.Columns.Count < 1) { CargarEstructuraTabla(files); }
            //Corrección de caracteres inusuales
            string contenido = File.ReadAllText(path);
            if (contenido.Contains("\r\n")) { File.WriteAllText(path, Regex.Replace(contenido, @"(?<!\r)\n", "")); }
            StreamReader archivo = new StreamReader(path);

            DataRow row;
            string strLinea = string.Empty;
            string[] arrLinea;
            DateTime minDate = new DateTime(1900, 1, 1, 00, 00, 00);
            int i = 1;

            //Lectura de títulos del archivo
            archivo.ReadLine();

            //Recorrido del resto de los datos
            while ((strLinea = archivo.ReadLine()) != null)
            {

                arrLinea = strLinea.Split('~');
                // Only lines with exactly 12 fields separated by '~' are loaded; other lines are
                // silently skipped. Column 0 holds a running row number that starts at 1.
                if (arrLinea.Length == 12)
                {
                    row = files.NewRow();
                    row[0] = i++;
                    if (arrLinea[0] != null && !String.IsNullOrEmpty(arrLinea[0].ToString().Trim()))
                    {
                        row[1] = arrLinea[0].ToString();
                    }
                    if (arrLinea[1] != null && !String.IsNullOrEmpty(arrLinea[1].ToString().Trim()))
                    {
                        row[2] = arrLinea[1].ToString();
                    }
                    if (arrLinea[2] != null && !String.IsNullOrEmpty(arrLinea[2].ToString().Trim()))
                    {
                        row[3] = arrLinea[2].ToString();
                    }
                    if (arrLinea[3] != null && !String.IsNullOrEmpty(arrLinea[3].ToString().Trim()))
                    {
                        row[4] = arrLinea[3].ToString();
                    }
                    if (arrLinea[4] != null && !String.IsNullOrEmpty(arrLinea[4].ToString().Trim()))
                    {
                        row[5] = arrLinea[4].ToString();
                    }
                    if (arrLinea[5] != null && !String.IsNullOrEmpty(arrLinea[5].ToString().Trim()))
                    {
                        row[6] = arrLinea[5].ToString();
                    }
                    if (arrLinea[6] != null && !String.IsNullOrEmpty(arrLinea[6].ToString().Trim()))
                    {
                        row[7] = Convert.ToDateTime(arrLinea[6].ToString());
                    }
                    if (arrLinea[7] != null && !String.IsNullOrEmpty(arrLinea[7].ToString().Trim()))
                    {
                        row[8] = Convert.ToDateTime(arrLinea[7].ToString());
                    }
                    if (arrLinea[8] != null && !String.IsNullOrEmpty(arrLinea[8].ToString().Trim()))
                    {
                        row[9] = Convert.ToDouble(arrLinea[8].ToString());
                    }
                    if (arrLinea[9] != null && !String.IsNullOrEmpty(arrLinea[9].ToString().Trim()))
                    {
                        row[10] = arrLinea[9].ToString();
                    }
                    if (arrLinea[10] != null && !String.IsNullOrEmpty(arrLinea[10].ToString().Trim()))
                    {
                        row[11] = arrLinea[10].ToString();
                    }
                    if (arrLinea[11] != null && !String.IsNullOrWhiteSpace(arrLinea[11].ToString()) && !String.IsNullOrEmpty(arrLinea[11].ToString().Trim()))
                    {
                        if (Convert.ToDateTime(arrLinea[11].ToString()) > DateTime.MinValue)
                        {
                            //Se valida que la fecha cancelación no se menor a la fecha mínima, si es menor la ajusta.
                            row[12] = Convert.ToDateTime(arrLinea[11].ToString()) > minDate ? Convert.ToDateTime(arrLinea[11].ToString()) : minDate;
                        }
                    }
                    files.Rows.Add(row);
                }

            }
            archivo.Close();

            return files;
        }

        /// <summary>
        /// Método para cargar la estructura de la tabla con elementos del CSV de metadatos
        /// </summary>
        /// <param name="Table">Tabla del dataset de metadatos</param>
        //==============================================================================================================
        public void CargarEstructuraTabla(DataTable Table)
        {
            //Estructurando Table para meter el List como registros
            if (!Table.Columns.Contains("NUM_DOC")) { Table.Columns.Add("NUM_DOC", typeof(int)); }
            if (!Table.Columns.Contains("UUID")) { Table.Columns.Add("UUID", typeof(string)); }
            if (!Table.Columns.Contains("RFCEmisor")) { Table.Columns.Add("RFCEmisor", typeof(string)); }
            if (!Table.Columns.Contains("NombreEmisor")) { Table.Columns.Add("NombreEmisor", typeof(string)); }
            if (!Table.Columns.Contains("RfcReceptor")) { Table.Columns.Add("RfcReceptor", typeof(string)); }
            if (!Table.Columns.Contains("NombreReceptor")) { Table.Columns.Add("NombreReceptor", typeof(string)); }
            if (!Table.Columns.Contains("RfcPac")) { Table.Columns.Add("RfcPac", typeof(string)); }
            if (!Table.Columns.Contains("FechaEmision")) { Table.Columns.Add("FechaEmision", typeof(DateTime)); }
            if (!Table.Columns.Contains("FechaCertificacionSat")) { Table.Columns.Add("FechaCertificacionSat", typeof(DateTime)); }
            if (!Table.Columns.Contains("Monto")) { Table.Columns.Add("Monto", typeof(double)); }
            if (!Table.Columns.Contains("EfectoComprobante")) { Table.Columns.Add("EfectoComprobante", typeof(string)); }
            if (!Table.Columns.Contains("Estatus")) { Table.Columns.Add("Estatus", typeof(string)); }
            if (!Table.Columns.Contains("FechaCancelacion")) { Table.Columns.Add("FechaCancelacion", typeof(DateTime)); }
        }


        /// <summary>
        /// Función para dar salida a mensajes internos de la cronologia
        /// </summary>
        /// <param name="msg">Mensaje para la cronologia</param>
        //==============================================================================================================
        private void Log(string msg)
        {
            Log(msg, true);
        }

        /// <summary>
        /// Función para dar salida a mensajes internos de la cronologia
        /// </summary>
        /// <param name="msg">Mensaje para la cronologia</param>
        //==============================================================================================================
        private void Log(string msg, bool IsFeedBack)
        {
            try
            {
                if (IsFeedBack)
                {
                    _ServerZeroFeedBack = msg.Trim();
                }

                var date = Funciones.GetDateTimeNow();
                Funciones.Log(string.Format("{0:yyyy-MM-dd HH:mm:ss fff} - {1}{2}", date, msg, Environment.NewLine), $"LOG_SPES_{date:yyyyMMdd}");
            }
            catch (Exception e)
            {
                Console.WriteLine("LOG: " + e.Message);
            }
        }
        #endregion

        #region DescargarSolicitud
        public string DownloadPackage(CLS_SolicitudInfo solicitudSAT, CLS_VerificacionInfo iVerificacion)
        {

            CLS_Certificate_BAL iCertificate_BAL = null;
            ICertificate iCertificate = null;
            try
            {
                //VALIDACIÓN EXISTENCIA DE PAQUETES
                if (iVerificacion == null || iVerificacion.Paquetes.Count <= 0)
                {
                    throw new Exception("Se esperaba la información de los paquetes a descargar");
                }

                CLS_GeneralConfig_Info iGeneralConfig = new CLS_GeneralConfig_BAL("").GetGeneralConfigInfo(_ConnectionString);
                if (iGeneralConfig == null)
                {
                    throw new Exception("No existe una configuración general");
                }

                //DESCARGA

                //RUTA: DownloadPath
                string DownloadPath = string.Empty;

                //RUTA: relativa
                if (string.IsNullOrWhiteSpace(Path.GetPathRoot(iGeneralConfig.DownloadZipPath)))
                {
                    DownloadPath = Path.Combine(ExecutionPath, iGeneralConfig.DownloadZipPath, "Metadatos");
                }

                //RUTA: absoluta
                else
                {
                    DownloadPath = Path.Combine(iGeneralConfig.DownloadZipPath, "Metadatos");
                }
                if (!string.IsNullOrWhiteSpace(iVerificacion.Paquetes[0].IdPaquete) && iVerificacion.Paquetes[0].IdPaquete.Length > 0)
                {
                    Console.WriteLine("Ruta de descarga: " + Path.Combine(DownloadPath, iVerificacion.Paquetes[0].IdPaquete.ToLower().Substring(0, Math.Min(36, iVerificacion.Paquetes[0].IdPaquete.Length))));
                }
                
                string ErrorMessage = string.Empty;

                //(1) Descargar paquete
                iCertificate_BAL = new CLS_Certificate_BAL();
                iCertificate = iCertificate_BAL.GetByConnection(_ConnectionString, solicitudSAT.ProjectId);
                CLS_SATWS_Peticiones SATWS_Peticiones = new CLS_SATWS_Peticiones(iCertificate);

                IDescarga iDownload = SATWS_Peticiones.DownloadFromSWSATOneByOne((ISolicitud)solicitudSAT, DownloadPath, ref ErrorMessage, iVerificacion.Paquetes[0]);
                if (!string.IsNullOrEmpty(ErrorMessage))
                {
                    throw new Exception(ErrorMessage);
                }
                CLS_DescargaInfo DescargaInfo = iDownload == null ? null : new CLS_DescargaInfo(iDownload);

                //(2) Guardar datos de descarga
                CLS_Descarga_BAL DescargaBAL = new CLS_Descarga_BAL(_ConnectionString) { ConnectionString = _ConnectionString };
                if (DescargaInfo != null)
                {
                    DescargaBAL.Save(DescargaInfo);
                    //(3) Extraer datos del paquete
                    ExtractFiles(DescargaInfo.RutaZip, DescargaInfo.NombreZip);
                }
                else
                {
                    Log("La descarga no devolvió ningún valor.");
                }

                //Retornar la ruta del paquete descargado
                return DescargaInfo?.RutaZip;
            }
            catch (Exception e)
            {
                throw new Exception("DownloadPackage: " + e.Message);
            }
            finally
            {
                // The temporary PFX is deleted whether or not the download succeeded.
                if (iCertificate_BAL != null)
                {
                    iCertificate_BAL.DeleteTemporaryPFX(iCertificate);
                }
            }
        }

        //==============================================================================================================
        #endregion
        #region METHODS
        /// <summary>
        /// Función para extraer los archivos generados de la descarga
        /// </summary>
        /// <param name="path">Ruta del archivo a extraer</param>
        /// <param name="FileName">Nombre del archivo que se va a extraer</param>
        //==============================================================================================================
        public void ExtractFiles(string Path, string FileName)
        {
            try
            {
                // The folder is found by removing the file name from the path. This also removes
                // any other occurrence of that text elsewhere in the path.
                string Carpeta = Path.Replace(FileName, "");
                if (!System.IO.Directory.Exists(Carpeta))
                {
                    System.IO.Directory.CreateDirectory(Carpeta);
                }
                using (var zip = ZipFile.Read(Path))
                {
                    // Existing files of the same name are overwritten without notice.
                    zip.ExtractAll(Carpeta, ExtractExistingFileAction.OverwriteSilently);
                    zip.Dispose();
                }
            }
            catch (Exception e)
            {
                throw new Exception("ExtractFiles: " + e.Message);
            }
        }

        //==============================================================================================================
        #endregion

        #region SOLICITUD SAT
        /// <summary>
        /// Función para obtener la información de las solicitudes SAT
        /// </summary>
        /// <param name="SolicitudUsuario">Objeto de la solicitud de usuario que esta en ejecución</param>
        /// <param name="rangoFechas">lista de rangos de fecha</param>
        /// <returns></returns>
        //==============================================================================================================
        public List<CLS_SolicitudInfo> GetSolicitudesSAT(CLS_SolicitudUsuario_Info SolicitudUsuario, List<Rango> rangoFechas)
        {
            try
            {
                List<CLS_SolicitudInfo> solicitudesSAT = new List<CLS_SolicitudInfo>();
                //Validación para datos de la empresa.
                if (_CompaniaInfo == null || _CompaniaInfo.Id <= 0 || string.IsNullOrWhiteSpace(_CompaniaInfo.Rfc))
                {
                    throw new Exception("No se cargó correctamente los datos de la empresa.");
                }

                foreach (var rango in rangoFechas)
                {
                    solicitudesSAT.Add(BuildSolicitudSAT(rango, SolicitudUsuario, _CompaniaInfo.Rfc));
                }

                return solicitudesSAT;
            }
            catch (Exception e)
            {
                throw new Exception("GetSolicitudesSAT: " + e.Message);
            }
        }

        /// <summary>
        /// Función para construir la solicitud SAT
        /// </summary>
        /// <param name="FechaInicial">Fecha incial de la solicitud</param>
        /// <param name="FechaFinal">Fecha final de la solicitud</param>
        /// <param name="SolicitudUsuario">Objeto de la solicitud de usuario que esta en ejecución</param>
        /// <param name="CompanyRFC">RFC de la empresa proyecto.</param>
        /// <returns></returns>
        //==============================================================================================================
        private CLS_SolicitudInfo BuildSolicitudSAT(Rango rangoFecha, CLS_SolicitudUsuario_Info SolicitudUsuario, string CompanyRFC)
        {
            try
            {
                CLS_GeneralConfig_Info GeneralConfig = new CLS_GeneralConfig_Info();
                // The general configuration is reloaded for every range, so its auto-import flags
                // reflect the state at build time.
                _GralConfigBAL = new CLS_GeneralConfig_BAL(ConnectionString);
                GeneralConfig = _GralConfigBAL.GetGeneralConfigInfo(ConnectionString);

                return new CLS_SolicitudInfo()
                {
                    IdSolicitudUsuario = SolicitudUsuario.IdInterno,
                    FechaSolicitud = DateTime.Now,
                    FechaInicial = Convert.ToDateTime(rangoFecha.Inicial.ToString("s")),
                    FechaFinal = Convert.ToDateTime(rangoFecha.Final.ToString("s")),
                    RFCSolicitante = CompanyRFC,
                    RFCEmisor = (int)SolicitudUsuario.TipoComprobante == 0 ? CompanyRFC : "",
                    RFCReceptor = SolicitudUsuario.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? CompanyRFC : "",
                    EstatusAuditaNET = SolicitudSAT.Status.Nueva,
                    TipoSolicitud = "CFDI",
                    ImportClients = GeneralConfig.AutoImmportClient,
                    ImportEmployes = GeneralConfig.AutoImmportTrabajador,
                    ImportProducts = GeneralConfig.AutoImmportProduct,
                    ImportSuppliers = GeneralConfig.AutoImmportSupplier,
                    ImportEmployesProduct = GeneralConfig.AutoImportTrabajadorProduct,
                    ImportSuplierProduct = GeneralConfig.AutoImportSupplierProduct,
                    Padre = string.Empty
                };
            }
            catch (Exception e)
            {
                throw new Exception("BuildSolicitudSAT: " + e.Message);
            }
        }

        /// <summary>
        /// Método para construir la solicitud SAT
        /// </summary>
        /// <param name="solicitudInfo"></param>
        /// <returns></returns>
        //==============================================================================================================
        private List<CLS_controlsolicitudInfo> BuildControlSolicitudInfo(List<CLS_SolicitudInfo> solicitudInfo)
        {
            try
            {
                List<CLS_controlsolicitudInfo> controlsolicitudList = new List<CLS_controlsolicitudInfo>();
                foreach (var item in solicitudInfo)
                {
                    var controlsolicitudInfo = new CLS_controlsolicitudInfo()
                    {
                        IdSolicitudUsuario = item.IdSolicitudUsuario,
                        EstatusA = SolicitudSAT.Status.Nueva,
                        EstatusN = SolicitudSAT.Status.Nueva,
                        Accion = Acciones.Enviar,
                        Fecha = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd")),
                        Resultado = "OK",
                        Codigo = "5000",
                        Mensaje = "",
                        EnCola = 0,
                        Intentos = 1
                    };
                    controlsolicitudList.Add(controlsolicitudInfo);
                }

                return controlsolicitudList;
            }
            catch (Exception e)
            {
                throw new Exception("BuildControlSolicitud: " + e.Message);
            }
        }

        /// <summary>
        /// Método para verificar si la solicitud existe en el servidor del cliente
        /// </summary>
        /// <param name="SATWSSolicitudInfo">Objeto que contiene la infomación de la solicitud</param>
        /// <param name="Id">Id de la solicitu</param>
        /// <param name="Estatus">Estatus de la solicitud</param>
        /// <param name="IdSolicitudSAT">Id de la solicitud según el SAT</param>
        /// <param name="ConnectionString">Direccion de la bd</param>
        /// <returns></returns>
        //==============================================================================================================
        private Boolean ExistRequestOnServer(CLS_SolicitudInfo SATWSSolicitudInfo, ref int Id, ref string Estatus, ref string IdSolicitudSAT, string ConnectionString = "")
        {
            try
            {
                Project projectPermissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetProjectById(SATWSSolicitudInfo.ProjectId, "");
                _RequestService = new CLS_RequestService(projectPermissions?.EstuderConnectionString);
                //Armado de parametros para inovar sp del proyecto central
                Dictionary<string, string> spParams = new Dictionary<string, string>
                {
                    {"InitialDate",SATWSSolicitudInfo.FechaInicial.ToString("s")},
                    {"FinalDate",SATWSSolicitudInfo.FechaFinal.ToString("s")},
                    {"RFCRequest",SATWSSolicitudInfo.RFCSolicitante},
                    {"RFCSender",SATWSSolicitudInfo.RFCEmisor},
                    {"RFCReceiver",SATWSSolicitudInfo.RFCReceptor},
                    {"RequestType",SATWSSolicitudInfo.TipoSolicitud}
                };

                var requestSAT = _RequestService.CreateXML_Call("Solicitud", spParams, SATWSSolicitudInfo.ProjectId);
                var docExecResult = _RequestService.GetRequestSAT(requestSAT);

                string responseId = _RequestService.GetValueAttrib(docExecResult, new string[] { "Response", "Answer", "Result", "Value" });
                string responseMssg = _RequestService.GetValueAttrib(docExecResult, new string[] { "Response", "Answer", "Result", "Message" });
                string responseComments = _RequestService.GetValueAttrib(docExecResult, new string[] { "Response", "Answer", "Result", "Comments" });

                if (!String.IsNullOrEmpty(responseComments))
                {
                    throw new Exception(responseComments);
                }
                else if (Convert.ToInt32(responseId) > 0)
                {
                    Id = Convert.ToInt32(responseId);
                    Estatus = _RequestService.GetValueAttrib(docExecResult, new string[] { "Response", "Entities", "Entity", "StatusSAT" });
                    IdSolicitudSAT = _RequestService.GetValueAttrib(docExecResult, new string[] { "Response", "Entities", "Entity", "IdRequestSAT" });
                    return true;
                }
                return false;
            }
            catch (Exception)
            {

                throw;
            }
        }

        //==============================================================================================================
        #endregion
        #region FUNCIONES PARA VERIFICAR LAS FECHAS
        /// <summary>
        ///Funcion para generar la solicitud del SAT en rango de fecha >= 200,000.
        /// </summary>
        /// <param name="Solicitud">Objeto de la solicitud</param>
        /// <param name="Metadatos">DataTable de metadato</param>
        /// <returns>[DataTable] Lista de las fechas para la solicitud</returns> 
        //==============================================================================================================
        public List<Rango> GenerarRangosFechas(CLS_SolicitudUsuario_Info Solicitud, DataTable Metadatos)
        {
            try
            {
                DateTime Inicial = Solicitud.FechaInicial;
                DateTime Final = Solicitud.FechaFinal;
                List<CLS_SatCfdiDiarioInfo> dias = CLS_SatCfdiDiario_BAL.GetDaysFromRank(Inicial, Final);
                List<Rango> fechasSolicitudSat = new List<Rango>();

                int IdFecha = 1;
                DateTime dayAnterior = DateTime.MinValue;
                int Cantidad = 0;
                int v = 0;
                Rango rango = new Rango()
                {
                    Id = IdFecha
                };
                // Walks the days in order, adding each day's count to the running total. Once the
                // total reaches _LimiteCFDIsSAT, the open range is closed on the previous day and
                // a new range starts on the current day. The new range is seeded with that day's
                // count only. For example, with a limit of 200000 and daily counts of 120000,
                // 70000 and 30000, the third day brings the total to 220000. The first range then
                // closes after day two with 190000, and the second range starts on day three with
                // 30000.
                for (var i = 0; i <= dias.Count - 1; i++)
                {
                    Inicial = dias[i].Fecha;
                    // Each day covers 00:00:00 through 23:59:59. Subtracting one more day gives
                    // the last second of the previous day, which is where a range closes when the
                    // limit is hit.
                    Final = dias[i].Fecha.AddDays(1).AddSeconds(-1);
                    dayAnterior = Final.AddDays(-1);

                    // The filter compares Fecha as text formatted with the current culture's
                    // DateTime format. The Metadatos table must therefore hold Fecha values that
                    // match that format exactly. When no row matches, the day counts as zero.
                    string filter = string.Format("Fecha = '{0}'", Inicial);
                    DataRow[] Metadato = Metadatos.Select(filter);
                    int cantidad = Metadato.Length != 0 ? Convert.ToInt32(Metadato[0]["Cantidad"]) : 0;
                    Cantidad += cantidad;
                    rango.Final = Final;

                    if (Cantidad >= _LimiteCFDIsSAT)
                    {
                        rango.Final = dayAnterior;
                        ++IdFecha;

                        // IsValidDate returns 0 when the closed range is free to request.
                        // Otherwise it returns a negative number of days, which moves the loop
                        // index back. The next range then starts that many days earlier,
                        // overlapping the days that were trimmed from the closed range.
                        v = IsValidDate(rango, Solicitud);
                        if (v == 0)
                        {
                            rango = new Rango()
                            {
                                Id = IdFecha,
                                Inicial = Inicial
                            };
                        }
                        else
                        {
                            i += v;
                            // A negative index would mean stepping back before the first day of
                            // the request, so that case is rejected rather than reading outside
                            // the list.
                            if (i < 0)
                            {
                                throw new Exception("La fecha no puede ser procesada");
                            }
                            rango = new Rango()
                            {
                                Id = IdFecha,
                                Inicial = Inicial.AddDays(v)
                            };
                        }
                        Cantidad = cantidad;
                    }

                    rango.TotalComprobantes = Cantidad;
                    // A range is added to the list only the first time its Id appears. Later days
                    // of the same range only extend rango.Final and the total on the object
                    // already in the list. Inicial is set here using the pending offset v, and v
                    // is reset once it has been applied.
                    if (fechasSolicitudSat.Find(a => a.Id == IdFecha) == null)
                    {
                        rango.Inicial = Inicial.AddDays(v);
                        fechasSolicitudSat.Add(rango);
                        v = 0;
                    }

                }
                // This line assumes the loop added at least one range. If GetDaysFromRank returns
                // no days the list is empty and indexing fails, and the catch below re-raises the
                // failure with the GenerarSolicitudesSAT prefix.
                DateTime UltimaFecha = fechasSolicitudSat[fechasSolicitudSat.Count - 1].Final;

                //Asignar FechaFin de la solicitud si no hay rangos
                if (fechasSolicitudSat[fechasSolicitudSat.Count - 1].Final == DateTime.MinValue)
                {
                    fechasSolicitudSat[fechasSolicitudSat.Count - 1].Final = Solicitud.FechaFinal;
                }

                return fechasSolicitudSat;
            }
            //No es manejada la excepción en la función principal.
            catch (Exception e)
            {
                throw new Exception("GenerarSolicitudesSAT: " + e.Message);
            }
        }

        /// <summary>
        /// Función para validar si la fecha, no existe en la base de datos, solicitando el días 
        /// anterior de la misma.
        /// </summary>
        /// <param name="rango">Rango de fechas a validar</param>
        /// <param name="solicitud">objeto con los datos generales de la solicitud</param>
        /// <returns>Regresa el rango de días que no esta valido.</returns>
        //==============================================================================================================
        public int IsValidDate(Rango rango, CLS_SolicitudUsuario_Info solicitud)
        {
            //Variable que almacena el total de solicitudes que son existentes en base de datos
            int IdSolicitudes = 0;
            string Estatus = string.Empty;
            string IdSolicitudSAT = string.Empty;
            //Variable para contar los días válidos para solicitud.
            int DiasContados = 0;

            if (rango.Final < rango.Inicial)
            {
                throw new Exception("El rango de fechas no valido. La fecha final es menor a la fecha inicial.");
            }

            CLS_SolicitudInfo SolicitudInfo = new CLS_SolicitudInfo
            {
                FechaInicial = rango.Inicial,
                FechaFinal = rango.Final,
                TipoSolicitud = solicitud.TipoSolicitud,
                RFCSolicitante = _CompaniaInfo.Rfc,
                ProjectId = solicitud.IdProject
            };

            switch (solicitud.TipoComprobante)
            {
                case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:
                    SolicitudInfo.RFCEmisor = _CompaniaInfo.Rfc;
                    break;
                case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos:
                    SolicitudInfo.RFCReceptor = _CompaniaInfo.Rfc;
                    break;
                default:
                    break;
            }

            CLS_Solicitud_BAL Solicitud_BAL = new CLS_Solicitud_BAL(_ConnectionString);

            Log("Verificando existencia de solicitud en base de datos local...");
            //Verifica que exista solicitud en base local
            bool ExistInServer = true;
            IdSolicitudes = Solicitud_BAL.SolicitudExist(SolicitudInfo);

            //Si no existe en base local verifica que exista en servidor
            Log("Verificando existencia de solicitud en base de datos central...");
            if (IdSolicitudes == 0)
            {
                // ExistRequestOnServer returns true when the request is found, so ExistInServer
                // actually holds "not found on the server". A true value therefore means the date
                // is valid.
                ExistInServer = !ExistRequestOnServer(SolicitudInfo, ref IdSolicitudes, ref Estatus, ref IdSolicitudSAT);
            }
            else
            {
                //Si existe en local no debe validar en el servidor
                ExistInServer = false;
            }

            //Bandera de resultado de consulta
            bool ValidDate = ExistInServer;

            // IsValidDate is recursive. While the range already exists locally or on the server,
            // its end moves back one day and the range is checked again, with each step adding -1
            // to the result. For example, if a range ending on the 10th exists and the same range
            // ending on the 9th does not, the result is -1. The recursion has no floor of its own.
            // It stops only when a free range is found or the end moves before the start, in which
            // case the check at the top of the method throws.
            if (!ValidDate)
            {
                DiasContados = -1;
                rango.Final = rango.Final.AddDays(DiasContados);
                DiasContados += IsValidDate(rango, solicitud);
            }
            else
            {
                return DiasContados;
            }
            return DiasContados;
        }

        /// <summary>
        /// Función para validar si la fecha, no existe en la base de datos, solicitando el días 
        /// anterior de la misma.
        /// </summary>
        /// <param name="FechaInicial">Fecha Inicial</param>
        /// <param name="FechaFinal">Fecha Final</param>
        /// <param name="solicitud">objeto con los datos generales de la solicitud</param>
        /// <param name="ConnectionString">string de conexión a la base de datos</param>
        /// <param name="SolDiv">objeto de la solictud dividida</param>
        /// <returns>Regresa el estatus, de veracidad de la fecha.</returns>
        //==============================================================================================================
        public bool IsValidDate(DateTime FechaInicial, DateTime FechaFinal, CLS_SolicitudUsuario_Info solicitud, string ConnectionString, CLS_SolicitudesDivididasInfo SolDiv)
        {
            //Variable que almacena el total de solicitudes que son existentes en base de datos
            int IdSolicitudes = 0;
            string Estatus = string.Empty;
            string IdSolicitudSAT = string.Empty;

            if (FechaFinal < FechaInicial)
            {
                throw new Exception("El rango de fechas no valido. La fecha final es menor a la fecha inicial.");
            }

            // This loop keeps retrying every 5 seconds until the company info loads. It never
            // gives up, so an unreachable database blocks the calling thread.
            while (true)
            {
                //Obtnener información de la empresa que se esta utilizando
                try
                {
                    _CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
                    if (_CompaniaInfo != null)
                    {
                        break;
                    }
                    Thread.Sleep(5000);
                }
                catch
                {
                    Thread.Sleep(5000);
                }
            }


            CLS_SolicitudInfo SolicitudInfo = new CLS_SolicitudInfo
            {
                FechaInicial = FechaInicial,
                FechaFinal = FechaFinal,
                TipoSolicitud = solicitud.TipoSolicitud,
                RFCSolicitante = _CompaniaInfo.Rfc,
                ProjectId = solicitud.IdProject
            };


            SolicitudInfo.IdSolicitudUsuario = solicitud.IdInterno;

            switch (solicitud.TipoComprobante)
            {
                case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:
                    SolicitudInfo.RFCEmisor = _CompaniaInfo.Rfc;
                    break;
                case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos:
                    SolicitudInfo.RFCReceptor = _CompaniaInfo.Rfc;
                    break;
                default:
                    break;
            }

            CLS_Solicitud_BAL Solicitud_BAL = new CLS_Solicitud_BAL(ConnectionString);

            SolDiv.FechaInicial = FechaInicial;
            SolDiv.FechaFinal = FechaFinal;
            SolDiv.IdSolicitudUsuario = solicitud.IdInterno;

            //Verifica que exista solicitud en base local
            Log("Verificando existencia de solicitud en base de datos local...");
            IdSolicitudes = Solicitud_BAL.SolicitudExist(SolicitudInfo);

            if (IdSolicitudes > 0)
            {
                SolDiv.ExisteEnBD = true;
            }

            //Si no existe en base local verifica que exista en servidor
            Log("Verificando existencia de solicitud en base de datos central...");
            // The server is checked even when the request already exists locally. A local match
            // can make ExisteEnBD true, while IdSolicitudes is overwritten by the server call.
            if (ExistRequestOnServer(SolicitudInfo, ref IdSolicitudes, ref Estatus, ref IdSolicitudSAT, ""))
            {
                    SolDiv.ExisteEnServer = true;
            }

            // The range is marked valid only when neither the local database nor the server holds
            // the same range.
            if (!SolDiv.ExisteEnBD && !SolDiv.ExisteEnServer)
            {
                SolDiv.FechaValida = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Función para guardar los registros diarios de la cantidad de cfdis
        /// </summary>
        /// <param name="MetadataSAT">Datos de metadatos</param>
        /// <param name="Solicitud">Objeto de la solicitud</param>
        //==============================================================================================================
        public void SaveCfdiDiario(DataTable MetadataSAT, CLS_SolicitudUsuario_Info Solicitud, bool specifyVerificationMethod = true)
        {
            try
            {

                if (MetadataSAT == null)
                {
                    throw new Exception("No se encontraron registros.");
                }
 
                // For flat dates (whole-day bounds), one second is added so that a range ending at
                // 23:59:59 spans whole days. For example, from the 1st at 00:00:00 to the 2nd at
                // 23:59:59 counts as exactly 2 days.
                bool isFlatDate = Funciones.AreDatesFlat(Solicitud.FechaInicial, Solicitud.FechaFinal);
                int corr = isFlatDate ? 1 : 0;
                TimeSpan dateValue = (Solicitud.FechaFinal - Solicitud.FechaInicial).Add(new TimeSpan(0, 0, corr));

                //If difference between two dates is one day, we don't neet execute this function. This function
                //is for getting metadata values of each day
                if (dateValue.TotalDays <= 1.0 && !isFlatDate)
                    return;

                bool startDateIsFlat = Funciones.IsStartDateFlat(Solicitud.FechaInicial);
                bool endDateIsFlag = Funciones.IsEndDateFlat(Solicitud.FechaFinal);


                // Partial first and last days are excluded. A start that is not flat moves to the
                // next whole day, and an end that is not flat moves back to the previous whole
                // day.
                DateTime startDate = startDateIsFlat ? Solicitud.FechaInicial : Funciones.GetFlatStartDate(Solicitud.FechaInicial).AddDays(1);
                DateTime endDate = endDateIsFlag ? Solicitud.FechaFinal : Funciones.GetFlatEndDate(Solicitud.FechaFinal).AddDays(-1);

                //Generate a CLS_SatCfdiDiarioInfo list for each day.
                List<CLS_SatCfdiDiarioInfo> Days = CLS_SatCfdiDiario_BAL.GetDaysFromRank(startDate, endDate);
                CLS_SatCfdiDiario_BAL satcfdiDiario_bal = new CLS_SatCfdiDiario_BAL(_ConnectionString);

                //Get Company RFC
                CLS_CompaniaInfo Compania = new CLS_CompaniaBAL { ConnectionString = _ConnectionString }.GetCompaniaInfo();

                // This runs before the save loop so that MasQuinientos is already set on each day
                // when it is persisted.
                ValidateMoreThan500(MetadataSAT, Days, Solicitud.TipoComprobante, Compania.Rfc);

                //Save data by each day
                foreach (CLS_SatCfdiDiarioInfo day in Days)
                {
                    string filter = string.Empty;
                    DateTime fromFlat = day.Fecha;
                    DateTime toFlat = Funciones.GetFlatEndDate(day.Fecha);

                    switch (Solicitud.TipoComprobante)
                    {
                        case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:
                            // Received invoices exclude those the company issued to itself, so a
                            // self-invoice is counted only under Emitidos.
                            filter = string.Format("FechaEmision >= '{0}' AND FechaEmision <= '{1}' AND RFCEmisor = '{2}'", fromFlat, toFlat, Compania.Rfc);
                            day.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitidos;
                            break;
                        case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos:
                            day.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibidos;
                            filter = string.Format("FechaEmision >= '{0}' AND FechaEmision <= '{1}' AND RFCReceptor = '{2}' AND RFCEmisor <> '{3}'", fromFlat, toFlat, Compania.Rfc, Compania.Rfc);
                            break;
                        default:
                            // Any type other than Emitidos or Recibidos aborts the whole save.
                            // Days already saved in earlier iterations stay saved.
                            throw new Exception("Tipo de solicitud no admitido.");
                    }

                    if (String.IsNullOrWhiteSpace(filter))
                    {
                        throw new Exception("Filtro vacio.");
                    }

                    DataRow[] dr = MetadataSAT.Select(filter, null);
                    day.Cantidad = dr != null && dr.Length != 0 ? dr.Length : 0;
                    
                    if (specifyVerificationMethod)
                    {
                        bool byWebScraping = Solicitud.ByWebScraping && Solicitud.DownloadMethod == GlobalEnums.DownloadMethod.WebScraping;
                        day.VerificadoCon = byWebScraping ? CLS_SatCfdiDiarioInfo.MetodoVerificacion.WebScraping : CLS_SatCfdiDiarioInfo.MetodoVerificacion.WebService;
                    }
                        
                    satcfdiDiario_bal.Save(day);
                }
            }
            catch (Exception e)
            {
                throw new Exception("SaveCfdiDiario: " + e.Message);
            }
        }

        /// <summary>
        /// Función para entablecer la cantidad de cfdis por dia en cada CLS_SatCfdiDiario_Info
        /// </summary>
        /// <param name="metadata">Datos de metadatos</param>
        /// <param name="daily">Días para contar cfdis</param>
        private void ValidateMoreThan500(DataTable metadata, List<CLS_SatCfdiDiarioInfo> daily, CLS_SolicitudUsuario_Info.Tipo_Comprobante invoiceType, string companyRfc)
        {
            try
            {
                foreach (CLS_SatCfdiDiarioInfo day in daily)
                {
                    string filter = string.Empty;
                    DateTime from = day.Fecha;
                    DateTime to = day.Fecha.AddDays(1).AddSeconds(-1); ;

                    switch (invoiceType)
                    {
                        case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:
                            filter = string.Format("FechaEmision >= '{0}' AND FechaEmision <= '{1}' AND RFCEmisor = '{2}'", from, to, companyRfc);
                            break;
                        case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos:
                            filter = string.Format("FechaEmision >= '{0}' AND FechaEmision <= '{1}' AND RFCReceptor = '{2}' AND RFCEmisor <> '{3}'", from, to, companyRfc, companyRfc);
                            break;
                    }
                    
                    DataRow[] rows = metadata.Select(filter, null);

                    if (rows.Length >= 500)
                    {
                        // The 500 check groups rows by their exact FechaEmision value, not by day.
                        // A day is flagged only when more than 500 invoices share the same
                        // timestamp. The check on rows.Length is just a cheap precheck before
                        // grouping.
                        day.MasQuinientos = rows.GroupBy(row => row["FechaEmision"]).Where(groupedRows => groupedRows.Count() > 500).Any();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception("ValidateMoreThan500: " + e.Message);
            }
        }

        /// <summary>
        /// Función para guardar los registros diarios de la cantidad de cfdis
        /// </summary>
        /// <param name="metadataSAT">Datos de los metadatos</param>
        /// <param name="startDate">Fecha inicial de la solicitud</param>
        /// <param name="endDate">Fecha final de la solictud</param>
        //==============================================================================================================
        public void SaveDailyCFDI(DataTable metadataSAT, DateTime startDate, DateTime endDate)
        {
            try
            {
                if (metadataSAT == null)
                    return;

                List<CLS_SatCfdiDiarioInfo> days = CLS_SatCfdiDiario_BAL.GetDaysFromRank(startDate, endDate);
                CLS_SatCfdiDiario_BAL satcfdiDiario_bal = new CLS_SatCfdiDiario_BAL(_ConnectionString);
                CLS_CompaniaInfo Compania = new CLS_CompaniaBAL { ConnectionString = _ConnectionString }.GetCompaniaInfo();

                // Each day is saved twice using the same object: first as Emitidos, then with its
                // count and type overwritten as Recibidos. The Save call must persist the values
                // at the time of the call for both records to be kept.
                foreach (CLS_SatCfdiDiarioInfo day in days)
                {
                    string filter = string.Empty;
                    DateTime from = day.Fecha;
                    DateTime to = day.Fecha.AddDays(1).AddSeconds(-1);
                    DataRow[] dr = null;

                    filter = string.Format("FechaEmision >= '{0}' AND FechaEmision <= '{1}' AND RFCEmisor = '{2}'", from, to, Compania.Rfc);
                    dr = metadataSAT.Select(filter, null);
                    day.Cantidad = dr != null && dr.Length != 0 ? dr.Length : 0;
                    day.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitidos;
                    day.MasQuinientos = false;
                    satcfdiDiario_bal.Save(day);

                    filter = string.Format("FechaEmision >= '{0}' AND FechaEmision <= '{1}' AND RFCReceptor = '{2}' AND RFCEmisor <> '{3}'", from, to, Compania.Rfc, Compania.Rfc);
                    dr = metadataSAT.Select(filter, null);
                    day.Cantidad = dr != null && dr.Length != 0 ? dr.Length : 0;
                    day.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibidos;
                    day.MasQuinientos = false;
                    satcfdiDiario_bal.Save(day);
                }
            }
            catch (Exception e)
            {
                throw new Exception("SaveDailyCFDI: " + e.Message);
            }
        }

        #endregion
        #region DEMOSTRACIÓN

        /// <summary>
        /// Función para descargar los archivos de la demostración
        /// </summary>
        /// <param name="Url">URL archivo a Descargar</param>
        /// <param name="FolderDestiny">Ruta de la carpeta donde se guardará el archivo</param>
        /// <param name="NameFile">Nombre del archivo que se guardará</param>
        //==============================================================================================================
        public void DownloadFile(string Url, string FolderDestiny, string NameFile)
        {
            try
            {
                // Locking on the shared WebClient serialises downloads, because a WebClient does
                // not allow concurrent operations.
                lock (_WebCliente)
                {
                    if (!Directory.Exists(FolderDestiny))
                    {
                        Directory.CreateDirectory(FolderDestiny);
                    }
                    _WebCliente.DownloadFile(new Uri(Url), Path.Combine(FolderDestiny, NameFile));
                }
            }
            catch (Exception e)
            {
                throw new Exception("DownloadFile: " + e.Message);
            }
        }

        /// <summary>
        /// Función para descargar el achivo de configuración de las Demostraciones
        /// </summary>
        //==============================================================================================================
        public void DownloadConfig()
        {
            try
            {
                lock (_WebCliente)
                {
                    CLS_GeneralConfig_Info GeneralConfig = new CLS_GeneralConfig_BAL("").GetGeneralConfigInfo(ConnectionString);

                    if (GeneralConfig == null)
                    {
                        throw new Exception("No existe una configuración general");
                    }

                    // A path containing ":\" is treated as absolute; anything else is placed under
                    // ExecutionPath.
                    index = GeneralConfig.DownloadZipPath.IndexOf(@":\");
                    if (index < 0)
                    {
                        Directorio = Path.Combine(ExecutionPath, GeneralConfig.DownloadZipPath, @"Metadatos\Demo");
                    }
                    else
                    {
                        Directorio = Path.Combine(GeneralConfig.DownloadZipPath, @"Metadatos\Demo");
                    }

                    string path = string.Empty;
                    path = Path.Combine(Directorio, "FilesDemos.txt");

                    if (!File.Exists(path))
                    {
                        if (!Directory.Exists(Directorio))
                        {
                            Directory.CreateDirectory(Directorio);
                        }
                        _WebCliente.DownloadFile(new Uri(_DefaultUrlConfig), path);
                    }
                    else
                    {
                        DateTime LastRun = File.GetCreationTime(Path.Combine(Directorio, "FilesDemos.txt"));
                        // The config file is downloaded again at most once per calendar day, based
                        // on its creation time. The download makes up to 10 attempts, waiting 0 to
                        // 9 seconds between them whenever the file is in use.
                        if (!DateTime.Now.ToShortDateString().Equals(LastRun.ToShortDateString()))
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                if (!FileIsOpen(path))
                                {
                                    if (!Directory.Exists(Directorio))
                                    {
                                        Directory.CreateDirectory(Directorio);
                                    }
                                    _WebCliente.DownloadFile(new Uri(_DefaultUrlConfig), path);
                                    break;
                                }
                                else
                                {
                                    Thread.Sleep(1000 * new Random().Next(10));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (e != null)
                {
                    throw new Exception("DownloadConfig: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Función para verificar que el archivo no recida en uso.
        /// </summary>
        /// <param name="Path">ruta del archivo a verificar</param>
        //==============================================================================================================
        public bool FileIsOpen(string Path)
        {
            try
            {
                // Opening the file for write is used as the "in use" test. Any IOException,
                // including a missing directory, is reported as open.
                using (FileStream file = File.OpenWrite(Path))
                {
                    file.Close();
                }
                return false;
            }
            catch (System.IO.IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Funcion para cargar archivo de la configuración de las demostraciones
        /// </summary>
        /// <returns></returns>
        //==============================================================================================================
        public DataTable LoadFileConfig()
        {
            try
            {
                bool LoadConfig = false;
                int Intentos = 0;
                DataTable Files = new DataTable();
                // Up to 10 attempts are made. After the last failed attempt, an empty table, or a
                // table with columns but no rows, is returned rather than an error.
                while (!LoadConfig && Intentos < 10)
                {
                    try
                    {
                        string path = string.Empty;
                        CLS_GeneralConfig_Info GeneralConfig = new CLS_GeneralConfig_BAL("").GetGeneralConfigInfo(ConnectionString);

                        if (GeneralConfig == null)
                        {
                            throw new Exception("No existe una configuración general");
                        }

                        index = GeneralConfig.DownloadZipPath.IndexOf(@":\");
                        if (index < 0)
                        {
                            path = Path.Combine(ExecutionPath, GeneralConfig.DownloadZipPath, @"Metadatos\Demo", "FilesDemos.txt");
                        }
                        else
                        {
                            path = Path.Combine(GeneralConfig.DownloadZipPath, @"Metadatos\Demo", "FilesDemos.txt");
                        }
                        if (FileIsOpen(path) && Intentos < 10)
                        {
                            ++Intentos;
                            continue;
                        }

                        if (Files.Columns.Count < 1)
                        {
                            Files.Columns.Add("FechaInicial", typeof(DateTime));
                            Files.Columns.Add("FechaFinal", typeof(DateTime));
                            Files.Columns.Add("Solicitud", typeof(string));
                            Files.Columns.Add("UrlMetadatos", typeof(string));
                            Files.Columns.Add("ZipMetadatos", typeof(string));
                            Files.Columns.Add("TotalMetadatos", typeof(int));
                            Files.Columns.Add("UrlXmls", typeof(string));
                            Files.Columns.Add("ZipXmls", typeof(string));
                            Files.Columns.Add("TotalXmls", typeof(int));
                        }

                        string contenido = File.ReadAllText(path);
                        if (contenido.Contains("\r\n")) { File.WriteAllText(path, Regex.Replace(contenido, @"(?<!\r)\n", "")); }
                        using (StreamReader sr = new StreamReader(path))
                        {
                            DataRow row;
                            string read = string.Empty;

                            //Lectura de títulos del archivo
                            sr.ReadLine();

                            //Recorrido del resto de los datos
                            while ((read = sr.ReadLine()) != null)
                            {

                                string[] arrLinea = read.Split('|');
                                // Only lines with exactly 9 fields separated by '|' are loaded.
                                if (arrLinea.Length == 9)
                                {
                                    row = Files.NewRow();

                                    if (arrLinea[0] != null && !String.IsNullOrEmpty(arrLinea[0].ToString().Trim()))
                                    {
                                        row[0] = Convert.ToDateTime(arrLinea[0].ToString());
                                    }
                                    if (arrLinea[1] != null && !String.IsNullOrEmpty(arrLinea[1].ToString().Trim()))
                                    {
                                        row[1] = Convert.ToDateTime(arrLinea[1].ToString());
                                    }
                                    if (arrLinea[2] != null && !String.IsNullOrEmpty(arrLinea[2].ToString().Trim()))
                                    {
                                        row[2] = arrLinea[2].ToString();
                                    }
                                    if (arrLinea[3] != null && !String.IsNullOrEmpty(arrLinea[3].ToString().Trim()))
                                    {
                                        row[3] = arrLinea[3].ToString();
                                    }
                                    if (arrLinea[4] != null && !String.IsNullOrEmpty(arrLinea[4].ToString().Trim()))
                                    {
                                        row[4] = arrLinea[4].ToString();
                                    }
                                    if (arrLinea[5] != null && !String.IsNullOrEmpty(arrLinea[5].ToString().Trim()))
                                    {
                                        row[5] = Convert.ToInt32(arrLinea[5].ToString());
                                    }
                                    if (arrLinea[6] != null && !String.IsNullOrEmpty(arrLinea[6].ToString().Trim()))
                                    {
                                        row[6] = arrLinea[6].ToString();
                                    }
                                    if (arrLinea[7] != null && !String.IsNullOrEmpty(arrLinea[7].ToString().Trim()))
                                    {
                                        row[7] = arrLinea[7].ToString();
                                    }
                                    if (arrLinea[8] != null && !String.IsNullOrEmpty(arrLinea[8].ToString().Trim()))
                                    {
                                        row[8] = Convert.ToInt32(arrLinea[8].ToString());
                                    }
                                    Files.Rows.Add(row);
                                }

                            }

                        }
                        LoadConfig = true;
                    }
                    catch (IOException)
                    {
                        Intentos++;
                        Thread.Sleep(1000 * new Random().Next(10));
                    }
                }

                return Files;
 
            }
            catch (Exception e)
            {
                throw new Exception("LoadFileConfig: " + e.Message);
            }
        }

        /// <summary>
        /// Función para extraer los archivos demostrativos y desprotegerlo
        /// </summary>
        /// <param name="PathZip">Ruta del archivo</param>
        /// <param name="ZipName">Nombre de archivo</param>
        //==============================================================================================================
        private void ExtractFilesDemo(string PathZip, string ZipName)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(PathZip))
                {
                    throw new Exception("No se encontro el archivo zip.");
                }
                using (var zip = ZipFile.Read(PathZip))
                {
                    // The archive is extracted into a directory named after the zip path itself.
                    zip.ExtractAll(PathZip);
                    zip.Dispose();
                }
            }
            catch (Exception e)
            {
                throw new Exception("ExtractFilesDemo: " + e.Message);
            }
        }

        /// <summary>
        /// Función para obtener el capuleo de los archivos
        /// </summary>
        /// <param name="sender">Objeto que envia</param>
        /// <param name="e">Indica la cantidad de archivos a extraer</param>
        //==============================================================================================================
        private void ExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            if (e.EventType == ZipProgressEventType.Extracting_AfterExtractEntry)
            {
                if (e.EntriesExtracted == e.EntriesTotal)
                {
                    Console.WriteLine();
                }
            }
        }

        /// <summary>
        /// Función para actualizar el límite de comprobantes por solicitud desde un archivo en la ruta de ejecución
        /// </summary>
        //==============================================================================================================
        private void UpdateLimit()
        {
            try
            {
                string fileName = "LimiteDescarga.txt";
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                if (File.Exists(path))
                {
                    // Only the first line of LimiteDescarga.txt is read. Any failure leaves the
                    // current limit unchanged. The field is static, so the value is shared by
                    // every instance.
                    _LimiteCFDIsSAT = Convert.ToInt32(File.ReadAllLines(path)[0]);
                }
            }
            catch (Exception)
            {
                Console.WriteLine();
            }
        }
        #endregion

        /// <summary>
        /// This is the per-request invoice count at which GenerarRangosFechas starts a new date
        /// range.
        /// </summary>
        public static int _LimiteCFDIsSAT = 200000;
        public static readonly int _LimiteCFDIsMetadatos = 1000000;
        private static readonly string _DefaultUrlConfig = @"http://localhost/Downloads/AuditanetDemo/ConfigDemos/FilesDemos.txt";
        /// <summary>
        /// Delegado para enviar información al formulario cuando este se encuentre vivo
        /// </summary>
        /// <param name="e"></param>
        public delegate void GralCallBack(object sender, CLS_BackgroundResponseInfo e);
        /// <summary>
        /// Clase para descargas con rangos de solicitudes del SAT
        /// </summary>
        public class Rango
        {
            /// <summary>
            /// Id del rango, comienza en 1 y se incrementa en 1 por cada rango siguente
            /// </summary>
            [System.Diagnostics.DebuggerDisplay("Inicio: {Inicial} | Final: {Final} | Total: {TotalComprobantes}", Name = "Rango")]
            public int Id { get; set; }
            /// <summary>
            /// Fecha inicial de la descarga
            /// </summary>
            public DateTime Inicial { get; set; }
            /// <summary>
            /// Fecha final de la descarga
            /// </summary>
            public DateTime Final { get; set; }
            /// <summary>
            /// Total de comprobantes dentro del 
            /// </summary>
            public int TotalComprobantes { get; set; }
        }
    }
}
