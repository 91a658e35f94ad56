using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using SATProcessCore;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.Historics;
using SATProcessCore.BusinessLayer.MissingInvoices;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.BusinessLayer.WebService;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Historics;
using SATProcessCore.EntityObjects.MissingInvoices;
using SATProcessCore.EntityObjects.Miscellaneous;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATWSProcess;
using static SATProcessCore.DataLayer.SATWSProcess.CLS_SatCfdiDiario_DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Runs rewrite instance state such as ProjectID, _ConnectionString, CompaniaBAL, CompaniaInfo,
    /// IsMultiCompany, IDRepasoCentral and MetadataResults. The values one call leaves behind are
    /// therefore what the next call on the same instance starts from, so work that must not share
    /// them needs its own instance.
    /// </summary>
    public class CLS_VerificacionCFDIBAL
    {
        #region # Propiedades, Delegados y Eventos
        /// <summary>
        /// Receives the form's handler from the two callback constructors and stays null with the
        /// others. Callback_GralCallBack raises it with each background response that passes its
        /// filter.
        /// </summary>
        private event SATProcessCore.BusinessLayer.SATWSProcess.CLS_VerificacionCFDIBAL.GralCallBack GralCallBackEvent;

        /// <summary>
        /// Built from _ConnectionString by the constructors and rebuilt at the start of every
        /// single-project run, so each project in a multi-company loop reads its own company data.
        /// LoadConnectionString replaces it again.
        /// </summary>
        private CLS_CompaniaBAL CompaniaBAL;
        /// <summary>
        /// Cached company record whose Rfc goes into every SAT request. The runs,
        /// ProcessRequestLikeACheck, ValidateMissingInvoices and GetTotalMissingInvoices reload it.
        /// The three-argument BuildSolicitudSAT and GenerateSATRequests read it as they find it, so
        /// one of those loaders has to run first.
        /// </summary>
        private CLS_CompaniaInfo CompaniaInfo;
        /// <summary>
        /// Downloads packages, loads their files into tables and saves daily counts. ExecutionPath
        /// is copied onto it before each metadata download.
        /// </summary>
        private CLS_EnvioSolicitudUsuario EnvioSolicitudUsuario;
        private CLS_MetadatosSAT_BAL MetadatosSATBAL;
        private CLS_BackgroundCallBack CallBack;
        /// <summary>
        /// DescargarMetadatos adds one user request per pass to this list, and ImportacionMetadatos
        /// saves the imported table's daily counts against each entry. Nothing in the class empties
        /// it, so entries pile up across calls.
        /// </summary>
        private readonly List<CLS_SolicitudUsuario_Info> ListSolicitudUsuario = new List<CLS_SolicitudUsuario_Info>();
        private int IDRepaso;
        /// <summary>
        /// Id of the central check row that GenerateCheckRegisters finds or creates;
        /// GenerateUserRequest stamps it on every user request. GenerateCheckRegisters therefore
        /// has to run before GenerateUserRequest in the same run.
        /// </summary>
        private int IDRepasoCentral;
        /// <summary>
        /// Created by ServerZeroConnect and null until then, a case ServerZeroDisconnect allows
        /// for.
        /// </summary>
        private CLS_ServerZeroClient SZClient;
        /// <summary>
        /// True only for the two constructors that take a CLS_BackgroundCallBack; it decides
        /// whether background responses are forwarded to GralCallBackEvent.
        /// </summary>
        private readonly bool ExecuteSinceForm;
        /// <summary>
        /// Stays null when the constructor argument is blank. Central user requests, checks and
        /// rescheduling all open their BAL objects with it.
        /// </summary>
        private readonly string _ConnectionStringCentral;
        /// <summary>
        /// Per-company connection, distinct from the private ConnectionString property. The
        /// constructors set both, the multi-project loop rewrites only this field, and
        /// LoadConnectionString sets only the property. Methods that use one can therefore reach a
        /// different database from methods that use the other.
        /// </summary>
        private string _ConnectionString;
        /// <summary>
        /// Largest gap, in days, between two mismatching days that still lets them share one SAT
        /// request range in the GetFechaSolicitudes and CalcularFechas methods. Parameters named
        /// DiasRespaldo in CalcularFechaByAnio and CalcularFechaByMesAnio hide this field inside
        /// those methods.
        /// </summary>
        private readonly int DiasRespaldo = 3;

        /// <summary>
        /// Capa de acceso a datos de permisos del producto.
        /// </summary>
        private readonly IPermissions Permissions;

        /// <summary>
        /// Indica si la compañia tiene activo empresa multiple.
        /// </summary>
        private bool IsMultiCompany;

        /// <summary>
        /// Signature of the form handler, which gets the response info rather than the
        /// CLS_BackgroundResponse wrapper.
        /// </summary>
        public delegate void GralCallBack(object sender, CLS_BackgroundResponseInfo e);
        #endregion

        #region Constructor(es)
        /// <summary>
        /// Service constructor with no UI callback. A blank ConnectionString leaves both connection
        /// values null, and the company, sending and metadata helpers are still built with that
        /// null.
        /// </summary>
        public CLS_VerificacionCFDIBAL(string ConnectionString, string ConnectionStringCentral = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                this.ConnectionString = ConnectionString;
                _ConnectionString = ConnectionString;
            }
            if (!string.IsNullOrWhiteSpace(ConnectionStringCentral))
            {
                _ConnectionStringCentral = ConnectionStringCentral;
            }
            CompaniaBAL = new CLS_CompaniaBAL { ConnectionString = _ConnectionString };
            // Gets the central connection exactly as passed, even when it is blank, whereas the
            // callback constructor below passes an empty string.
            EnvioSolicitudUsuario = new CLS_EnvioSolicitudUsuario(_ConnectionString, ConnectionStringCentral);
            MetadatosSATBAL = new CLS_MetadatosSAT_BAL(_ConnectionString);

            this.Permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
        }

        /// <summary>
        /// Form constructor. It builds the same helpers as the constructor above and also
        /// subscribes to the background callback so that progress reaches the form.
        /// </summary>
        public CLS_VerificacionCFDIBAL(string ConnectionString, CLS_BackgroundCallBack _CallBack, GralCallBack _GralCallBack, string ConnectionStringCentral = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                this.ConnectionString = ConnectionString;
                _ConnectionString = ConnectionString;
            }
            if (!string.IsNullOrWhiteSpace(ConnectionStringCentral))
            {
                _ConnectionStringCentral = ConnectionStringCentral;
            }
            CompaniaBAL = new CLS_CompaniaBAL { ConnectionString = _ConnectionString };
            EnvioSolicitudUsuario = new CLS_EnvioSolicitudUsuario(_ConnectionString, "");
            MetadatosSATBAL = new CLS_MetadatosSAT_BAL(_ConnectionString);

            CallBack = _CallBack;
            // This subscription sends every response fired through CallBack through
            // Callback_GralCallBack on its way to the form.
            CallBack.GralCallBack += Callback_GralCallBack;

            ExecuteSinceForm = true;
            GralCallBackEvent = _GralCallBack;

            this.Permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
        }

        /// <summary>
        /// Leaves CompaniaBAL, EnvioSolicitudUsuario and MetadatosSATBAL null; LoadConnectionString
        /// has to run before any method that uses them.
        /// </summary>
        public CLS_VerificacionCFDIBAL()
        {
            this.Permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
        }

        /// <summary>
        /// Callback constructor without a company connection. _ConnectionString stays null until
        /// the multi-project Start assigns each project's connection before that project's run.
        /// </summary>
        public CLS_VerificacionCFDIBAL(CLS_BackgroundCallBack _CallBack, GralCallBack _GralCallBack, string ConnectionStringCentral = "")
        {
            if (!string.IsNullOrWhiteSpace(ConnectionStringCentral))
            {
                _ConnectionStringCentral = ConnectionStringCentral;
            }

            CallBack = _CallBack;
            CallBack.GralCallBack += Callback_GralCallBack;

            ExecuteSinceForm = true;
            GralCallBackEvent = _GralCallBack;

            this.Permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
        }
        #endregion

        #region Propiedades

        /// <summary>
        /// Connection used by the helpers set up in LoadConnectionString, by local SAT request
        /// saves and by the stored-invoice count queries. See _ConnectionString for how the two can
        /// differ.
        /// </summary>
        private string ConnectionString { get; set; }
        /// <summary>
        /// Holds the message of the last error caught by Start or by a run, for a ServerZero caller
        /// to read.
        /// </summary>
        public string ServerZeroResult { get; set; }

        /// <summary>
        /// Working folder handed to the metadata analyzers and to EnvioSolicitudUsuario. A run
        /// fills it with the application base directory when it is left blank.
        /// </summary>
        public string ExecutionPath { get; set; }
        /// <summary>
        /// Written by the CalcularFecha methods. GenerateCheckRegisters reads these properties, not
        /// the dates passed to Start, when it looks up or creates the check.
        /// </summary>
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }

        /// <summary>
        /// Only SemanaAtras and MesAtras change the check and user request type, to Semanal and
        /// Mensual. GenerateCheckRegisters and GenerateUserRequest record every other value as
        /// Especial.
        /// </summary>
        public enum TipoEjecucion
        {
            DiasAtras = 0,
            PorAnio = 1,
            PorMesAnio = 2,
            PorFechas = 3,
            DespuesdelMes = 4,
            SemanaAtras = 5,
            MesAtras = 6
        }

        public TipoEjecucion TipoDeEjecucion { get; set; }
        /// <summary>
        /// Usuario turns on the loading, completion and error events sent to the form. The value is
        /// also copied onto each user request and mapped to the check's own Modo_Envio.
        /// </summary>
        public CLS_SolicitudUsuario_Info.Modo_Envio ModoDeEnvio { get; set; }
        /// <summary>
        /// Last trimmed message written through Log with IsFeedBack true; it is returned as the
        /// description of ServerZero status requests.
        /// </summary>
        private string ServerZeroFeedBack;
        /// <summary>
        /// Indica el identificador único de la compañia para la que se realizara la descarga de metadatos.
        /// </summary>
        public int ProjectID { get; set; }

        /// <summary>
        /// Indica el nombre de la compañia para la que se realizara la descarga de metadatos.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Indica la cantidad de metadatos descargados.
        /// </summary>
        public List<int> MetadataResults { get; set; }
        #endregion

        #region Metodos
        /// <summary>
        /// Every request gets a response carrying its Id, but only GetStatus fills OK and the
        /// description with the latest feedback. Other request types get the response as its
        /// constructor leaves it.
        /// </summary>
        void SZCliente_OnResquest(CLS_ServerZeroClient sender, CLS_ServerZeroClient.Request e)
        {
            try
            {
                CLS_ServerZeroClient.Response myResponse = new CLS_ServerZeroClient.Response(e.Id);
                if (e.ResquestType == CLS_ServerZeroClient.eRequestType.GetStatus)
                {
                    myResponse.OK = true;
                    myResponse.Description = ServerZeroFeedBack;
                }
                sender.SendResponse(myResponse);
            }
            catch (Exception error)
            {
                // Only the message text is carried into the new exception, prefixed with the
                // method name, a pattern the class repeats in most methods.
                throw new Exception("SZCliente_OnResquest: " + error.Message);
            }
        }

        /// <summary>
        /// Se encarga de Escuchar el evento del Hilo generado por CallBack para poder detener el proceso por el usuario.
        /// </summary>
        private void Callback_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // Responses tagged CONTROLARDESDEAQUI are never passed on to the form.
            if (e.Response.StepCustom == "CONTROLARDESDEAQUI") return;

            // Forwards only when a form callback was given at construction. When Start creates its
            // own CallBack, ExecuteSinceForm is false and responses stop here.
            if (CallBack != null && ExecuteSinceForm)
            {
                GralCallBackEvent(this, e.Response);
            }
        }

        /// <summary>
        /// Registers this process with ServerZero under the given Id and connects to the host and
        /// port taken from the application settings.
        /// </summary>
        public void ServerZeroConnect(string Id)
        {
            try
            {
                // A blank Id falls back to the fixed identifier set below, so every instance
                // started without an Id registers under that same one.
                var mySZClient_Info = new CLS_ServerZeroClient.Client_Info
                {
                    Name = "Repaso en conteo de metadatos y comprobantes.",
                    Description = "Proceso para generar solicitudes usuario a traves de metadatos.",
                    Module = "AuditaNet",
                    Id = string.IsNullOrWhiteSpace(Id) ? "b9f2ea22-3cac-44ec-915d-421b6c28987s" : Id,
                    Monitorable = false
                };

                this.SZClient = new CLS_ServerZeroClient(mySZClient_Info);
                // The handler is attached before Connect so that a status request arriving right
                // after connecting is already answered.
                this.SZClient.OnResquest += this.SZCliente_OnResquest;
                this.SZClient.Connect(Properties.Settings.Default.ServerZeroHostName, Properties.Settings.Default.ServerZeroPort, 1000);
            }
            catch (Exception error)
            {
                throw new Exception("ServerZeroConnect: " + error.Message);
            }
        }

        /// <summary>
        /// Copes with a connection that was never made, and swallows any error from Disconnect so
        /// that shutdown can go on.
        /// </summary>
        public void ServerZeroDisconnect()
        {
            try
            {
                if(SZClient != null)
                    SZClient.Disconnect();
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Sets a range of DiasAtras whole days ending DiaRespaldo + 1 days before today. With
        /// DiasAtras 5 and DiaRespaldo 3, start is today − 8 at 00:00:00 and end is today − 4 at
        /// 23:59:59, five days in all. DiasAtras 0 gives a start after the end, which
        /// ExecuteVerificacionComprobantes then rejects.
        /// </summary>
        public void CalcularFechaByDiasAtras(int DiasAtras, int DiaRespaldo)
        {
            try
            {
                FechaInicial = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                FechaFinal = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddDays(1).AddSeconds(-1);

                FechaInicial = FechaInicial.AddDays(-(DiaRespaldo + DiasAtras));
                FechaFinal = FechaFinal.AddDays(-(DiaRespaldo + 1));
            }
            catch (Exception error)
            {
                throw new Exception("CalcularFechasbyDiasAtras: " + error.Message);
            }
        }

        /// <summary>
        /// Starts the range on 1 January of AnioInicio; the end depends on whether AnioFin is the
        /// current year. AnioFin earlier than AnioInicio is not checked here.
        /// </summary>
        public void CalcularFechaByAnio(int AnioInicio, int AnioFin, int DiasRespaldo)
        {
            try
            {
                FechaInicial = new DateTime(AnioInicio, 1, 1);

                FechaFinal = new DateTime(); //limpiar fecha final
                if (AnioFin == Convert.ToInt32(DateTime.Now.Year))
                {
                    // Early in the month, while the day number is below DiasRespaldo, the end
                    // moves back. The first day of last month minus one day is the last day of the
                    // month before that, at 00:00:00. For example, on day 2 of month 5 with
                    // DiasRespaldo 3, the range ends on the last day of month 3.
                    if (DateTime.Now.Day < DiasRespaldo)
                    {
                        var FechaInicialMes = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1);
                        FechaFinal = FechaInicialMes.AddDays(-1);
                    }
                    else
                    {
                        // Otherwise the range ends yesterday at 23:59:59.
                        FechaFinal = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).AddSeconds(-1);
                    }
                }
                else
                {
                    // Any other AnioFin ends on 31 December of that year at 23:59:59.
                    FechaFinal = new DateTime(AnioFin, 12, 31).AddDays(1).AddSeconds(-1);
                }
            }
            catch (Exception error)
            {
                throw new Exception("CalcularFechasbyAnio: " + error.Message);
            }
        }

        /// <summary>
        /// Sets the range to one whole month, which has to be in the past.
        /// </summary>
        public void CalcularFechaByMesAnio(int Anio, int Mes, int DiasRespaldo)
        {
            try
            {
                //Validaciones
                if (Anio > DateTime.Now.Year || (Anio == DateTime.Now.Year && Mes > DateTime.Now.Month))
                    throw new Exception("El Año o Mes no puede ser mayor a la fecha actual");

                // The current month is refused as well, so only months that have ended get
                // through.
                if (Anio == DateTime.Now.Year && Mes == DateTime.Now.Month)
                    throw new Exception("El mes no puede ser igual al mes actual");

                FechaInicial = new DateTime(Anio, Mes, 1);
                // The last day comes from adding a month to the first day and stepping back one
                // day, so month 2 of a leap year gives 29. FechaFinal has no time part here, so it
                // is that day at 00:00:00.
                FechaFinal = new DateTime(Anio, Mes, FechaInicial.AddMonths(1).AddDays(-1).Day);
            }
            catch (Exception error)
            {
                throw new Exception("CalcularFechasbyMesAnio: " + error.Message);
            }
        }

        /// <summary>
        /// The start goes back 7 days plus today's DayOfWeek, where Sunday is 0. On a Wednesday
        /// that is 7 + 3 = 10 days, which lands on the Sunday of the previous week. The end is
        /// yesterday at 23:59:59, so the range runs from that Sunday through yesterday.
        /// </summary>
        public void CalcularFechaBySemanaAtras()
        {
            try
            {
                //Modificar fechas
                FechaInicial = DateTime.Today.AddDays(-(7 + (int)DateTime.Today.DayOfWeek));
                FechaFinal = DateTime.Today.AddSeconds(-1);
            }
            catch (Exception error)
            {
                throw new Exception("CalcularFechaBySemanaAtras: " + error.Message);
            }
        }

        /// <summary>
        /// Sets the range to the whole previous calendar month.
        /// </summary>
        public void CalcularFechaByMesAtras()
        {
            try
            {
                //Modificar fechas
                var lastDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                // Stepping back from the first of the current month also handles January, whose
                // previous month is December of the year before.
                FechaInicial = lastDate.AddMonths(-1);

                var year = FechaInicial.Year;
                var month = FechaInicial.Month;
                // The day after the last day, minus one second, gives the last day at 23:59:59;
                // for example, day 30 of a 30-day month.
                FechaFinal = new DateTime(year, month, DateTime.DaysInMonth(year, month)).AddDays(1).AddSeconds(-1);
            }
            catch (Exception error)
            {
                throw new Exception("CalcularFechaByMesAtras: " + error.Message);
            }
        }

        /// <summary>
        /// Single-company entry point. It runs on a thread through the supplied callback, or
        /// synchronously on the caller's thread after creating a private CallBack.
        /// </summary>
        public void Start(DateTime FechaInicial, DateTime FechaFinal)
        {
            try
            {
                if (CallBack != null)
                {
                    // The lambda reads ProjectID when the thread runs, not when Start is called,
                    // so a change made in between changes the project that is recorded.
                    CallBack.RunMethod(new Thread(() => ExecuteVerificacionComprobantes(FechaInicial, FechaFinal, ProjectID)));
                }
                else
                {
                    // The private CallBack keeps the run from throwing on a null callback. Its
                    // events are not forwarded, because ExecuteSinceForm is false on this path.
                    CallBack = new CLS_BackgroundCallBack();
                    CallBack.GralCallBack += Callback_GralCallBack;
                    ExecuteVerificacionComprobantes(FechaInicial, FechaFinal, ProjectID);
                }

            }
            catch (Exception error)
            {
                // The runs catch their own errors, so this catch mostly sees failures that happen
                // while starting the work.
                this.ServerZeroResult = error.Message.ToString();

                throw new Exception("Start: " + error.Message);
            }
        }

        /// <summary>
        /// Multi-company entry point. IsMultiCompany stays set for later calls on this instance,
        /// and it makes the completion and hide-loading events fire once per batch instead of once
        /// per project.
        /// </summary>
        public void Start(DateTime FechaInicial, DateTime FechaFinal, List<int> idProyectos)
        {
            try
            {
                IsMultiCompany = true;

                if (CallBack != null)
                {
                    CallBack.RunMethod(new Thread(() => ExecuteVerificacionComprobantes(FechaInicial, FechaFinal, idProyectos)));
                }
                else
                {
                    CallBack = new CLS_BackgroundCallBack();
                    CallBack.GralCallBack += Callback_GralCallBack;
                    ExecuteVerificacionComprobantes(FechaInicial, FechaFinal, idProyectos);
                }

            }
            catch (Exception error)
            {
                this.ServerZeroResult = error.Message.ToString();

                throw new Exception("Start: " + error.Message);
            }
        }

        /// <summary>
        /// Runs the check for the company behind _ConnectionString. It loads the company, validates
        /// the range, records the central check and then two user requests. Errors are not
        /// rethrown; they end up in ServerZeroResult, in the log and, in Usuario mode, in an ERROR
        /// event.
        /// </summary>
        private void ExecuteVerificacionComprobantes(DateTime FechaInicial, DateTime FechaFinal, int ProyectId = 0)
        {
            try
            {
                if (CallBack == null)
                    throw new Exception("El callback no se inicio");

                // Progress events go out only in Usuario mode; the other modes run silently.
                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario)
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SHOWLOADING",
                        MssgGral = "Espere un momento",
                        MssgDet = "Verificando Compania"
                    });

                // Rebuilt on every run so that, in the multi-project loop, it follows the
                // _ConnectionString set for the current project.
                CompaniaBAL = new CLS_CompaniaBAL { ConnectionString = _ConnectionString };
                Log($"Conexion CompaniaBAL: {CompaniaBAL.ConnectionString}");

                CompaniaInfo = CompaniaBAL.GetCompaniaInfo();
                Log($"Compania Info: {CompaniaInfo?.Rfc}");

                if (String.IsNullOrWhiteSpace(this.ExecutionPath))
                {
                    this.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;
                }

                // A missing company record stops the run before any central row is written.
                if (CompaniaInfo == null)
                    throw new Exception("No se ha configurado los datos de la empresa");

                // RazonSocial is preferred and NombreComercial is used when it is blank; the
                // resulting name goes on each user request.
                this.ProjectName = !string.IsNullOrWhiteSpace(CompaniaInfo.RazonSocial) ? CompaniaInfo.RazonSocial : CompaniaInfo.NombreComercial;

                // Only the date parts are compared, so a start later in the day than an end on the
                // same date still passes.
                if (FechaInicial.Date > FechaFinal.Date)
                    throw new Exception("La fecha de inicio no puede ser mayor a la fecha final");

                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario)
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SHOWLOADING",
                        MssgGral = "Espere un momento",
                        MssgDet = "Determinando las solicitudes a crear"
                    });

                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario)
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SHOWLOADING",
                        MssgGral = "Espere un momento",
                        MssgDet = "Generando solicitudes"
                    });

                // The order matters: GenerateCheckRegisters sets IDRepasoCentral, which
                // GenerateUserRequest then stamps on both requests.
                GenerateCheckRegisters(FechaInicial, FechaFinal);
                GenerateUserRequest(FechaInicial, FechaFinal);

                // The count of 2 matches the two requests GenerateUserRequest saves. In
                // multi-company mode the batch method reports the total instead.
                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario && !this.IsMultiCompany)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SEND_COMPLETED",
                        MssgGral = $"Se generaron 2 solicitud(es) usuario"
                    });
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "OPENFORM"
                    });
                }
            }
            catch (Exception error)
            {
                // Not rethrown, so a caller of Start learns of the failure only through
                // ServerZeroResult, the log and the ERROR event. In the multi-project loop the
                // next project still runs.
                this.ServerZeroResult = error.Message.ToString();

                Log($"Sucedio un error por el siguiente motivo: {error.Message}");
                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "ERROR",
                        MssgError = $"ExecuteVerificacionComprobantes: {error.Message}"
                    });
                }
            }
            finally
            {
                // The loading indicator is hidden here only for single-company runs; the batch
                // method hides it once after the last project.
                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario && !this.IsMultiCompany)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "HIDELOADING"
                    });
                }
            }
        }

        /// <summary>
        /// Runs the single-company check for each project id in turn. An error inside one project's
        /// run is handled within that run, but an error while fetching a project stops the
        /// remaining ones.
        /// </summary>
        private void ExecuteVerificacionComprobantes(DateTime FechaInicial, DateTime FechaFinal, List<int> idProyectos)
        {
            try
            {
                foreach (var idProyecto in idProyectos)
                {
                    //Obtener la cadena de conexión de eBook de la compañia.
                    var project = this.Permissions.GetProjectById(idProyecto, "");

                    // These two assignments feed the single run: ProjectID is stored on the check
                    // and the requests, and _ConnectionString drives the CompaniaBAL rebuilt at
                    // the start of that run. After the loop, both keep the last project's values.
                    this.ProjectID = project.Id;
                    this._ConnectionString = project.EbookConnectionString;

                    this.ExecuteVerificacionComprobantes(FechaInicial, FechaFinal, project.Id);
                }

                // Reports 2 requests per project id, so three projects give "Se generaron 6
                // solicitud(es) usuario".
                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario && this.IsMultiCompany)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SEND_COMPLETED",
                        MssgGral = $"Se generaron {2 * idProyectos.Count} solicitud(es) usuario"
                    });
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "OPENFORM"
                    });
                }

            }
            catch (Exception error)
            {
                this.ServerZeroResult = error.Message.ToString();

                Log($"Sucedio un error por el siguiente motivo: {error.Message}");
                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "ERROR",
                        MssgError = $"ExecuteVerificacionComprobantes: {error.Message}"
                    });
                }
            }
            finally
            {
                if (this.ModoDeEnvio == CLS_SolicitudUsuario_Info.Modo_Envio.Usuario && this.IsMultiCompany)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "HIDELOADING"
                    });
                }
            }
        }

        #region Proceso de CFDI
        /// <summary>
        /// Genera un registro de solicitud de usuario donde se indica el resultado del proceso "ProcesoPorCantidades" donde se solicitan tanto los metadatos como los CFDI en base a
        /// los calculos que realiza para determinar cuales son mas eficientes (cantidad de registros).
        /// </summary>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        private void GenerateUserRequest(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                // Maps the execution type to the user request's repaso type, using the same
                // mapping GenerateCheckRegisters applies to the check.
                var tipoRepaso = CLS_SolicitudUsuario_Info.Tipo_Repaso.Especial;
                switch (this.TipoDeEjecucion)
                {
                    case TipoEjecucion.SemanaAtras:
                        tipoRepaso = CLS_SolicitudUsuario_Info.Tipo_Repaso.Semanal;
                        break;
                    case TipoEjecucion.MesAtras:
                        tipoRepaso = CLS_SolicitudUsuario_Info.Tipo_Repaso.Mensual;
                        break;
                }

                var _BAL = new CLS_SolicitudUsuario_BAL(_ConnectionStringCentral);
                // Two passes cast 0 and 1 to Tipo_Comprobante, so one request is saved for each of
                // those two invoice types over the same range. Both are waiting (EnEspera), ask
                // for metadata and CFDI downloads, and have IsACheck set.
                for (int i = 0; i <= 1; i++)
                {
                    var tipoComprobante = (CLS_SolicitudUsuario_Info.Tipo_Comprobante)i;

                    var Solicitud = new CLS_SolicitudUsuario_Info
                    {
                        Fecha = DateTime.Now,
                        FechaInicial = StartDate,
                        FechaFinal = EndDate,
                        IdInterno = Guid.NewGuid().ToString(),
                        TipoSolicitud = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI.ToString(),
                        TipoComprobante = tipoComprobante,
                        ModoEnvio = this.ModoDeEnvio,
                        EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                        Metadatos = true,
                        CFDI = true,
                        CheckMetadatos = false,
                        CheckCFDI = false,
                        CheckSolicitudesSAT = false,
                        PorcentajeDescarga = 0,
                        IdProject = this.ProjectID,
                        NombreProyecto = this.ProjectName,
                        TipoRepaso = tipoRepaso,
                        IsACheck = true
                    };
                    // Links the request to the check. IDRepasoCentral is still 0 if
                    // GenerateCheckRegisters has not run on this instance.
                    Solicitud.IdRepaso = IDRepasoCentral;
                    _BAL.Save(Solicitud);
                }

            }
            catch (Exception error)
            {
                throw new Exception("GenerateUserRequest: " + error.Message);
            }
        }
        #endregion

        #region > Metodos y Funciones para procesar listas <
        /// <summary>
        /// Points the company, sending and metadata helpers at another database and sets the
        /// private ConnectionString property; _ConnectionString is left as it was.
        /// </summary>
        public void LoadConnectionString(string ConnectionString)
        {
            try
            {
                CompaniaBAL = new CLS_CompaniaBAL() { ConnectionString = ConnectionString };
                EnvioSolicitudUsuario = new CLS_EnvioSolicitudUsuario(ConnectionString, "");
                // The metadata helper is built with an empty string and gets the real connection
                // through its property straight afterwards.
                MetadatosSATBAL = new CLS_MetadatosSAT_BAL("") { ConnectionString = ConnectionString };
                this.ConnectionString = ConnectionString;
            }
            catch (Exception error)
            {
                throw new Exception("LoadConnectionString: " + error.Message);
            }
        }

        /// <summary>
        /// Imports a metadata table for the project, then saves that same table's daily counts
        /// against each request that DescargarMetadatos collected. The error message carries the
        /// whole exception text, stack trace included.
        /// </summary>
        public void ImportacionMetadatos(DataTable Metadatos, int ProjectId = 0)
        {
            try
            {
                // Syncs the metadata helper with the ConnectionString property again before
                // importing.
                MetadatosSATBAL.ConnectionString = ConnectionString;
                MetadatosSATBAL.ImportMetadata(Metadatos, ProjectId);

                foreach (var item in ListSolicitudUsuario)
                {
                    EnvioSolicitudUsuario.SaveCfdiDiario(Metadatos, item, true);
                }
            }
            catch (Exception error)
            {
                throw new Exception($"ImportacionMetadatos: {error}");
            }
        }

        /// <summary>
        /// Shortcut that also updates the ServerZero feedback text.
        /// </summary>
        void Log(string msg)
        {
            Log(msg, true);
        }

        /// <summary>
        /// Appends a timestamped line under the name LOG_SPVC_ followed by the date in yyyyMMdd
        /// form, so each day gets its own name. A logging failure only goes to the console and
        /// never reaches the caller.
        /// </summary>
        void Log(string msg, bool IsFeedBack)
        {
            try
            {
                //Escribe en el LOG
                if (IsFeedBack)
                {
                    ServerZeroFeedBack = msg.Trim();
                }
                DateTime currDate = Global.Funciones.GetDateTimeNow();
                // The timestamp comes from Global.Funciones.GetDateTimeNow rather than
                // DateTime.Now and is written down to milliseconds.
                SATProcessCore.Global.Funciones.Log(string.Format("{0:yyyy-MM-dd HH:mm:ss fff} - {1}{2}", currDate, msg, Environment.NewLine), String.Format("LOG_SPVC_{0:yyyyMMdd}", currDate));
            }
            catch (Exception error)
            {
                Console.WriteLine("LOG: " + error.Message);
            }
        }
        #endregion

        #region ProcessRequestLikeACheck

        /// <summary>
        /// Tarea programada que se ejecutara cada hora y ejecutara el proceso de verifiación masiva de CFDI para recuperar CFDI faltantes.
        /// </summary>
        public void ProcessRequestLikeACheck(CLS_SolicitudUsuario_Info CentralUserRequest)
        {
            // Handles one central check request from start to end. It downloads metadata, counts
            // the gap, recovers missing invoices by UUID or turns mismatch ranges into SAT
            // requests, then saves the request's new state centrally. Any failure marks the
            // request stopped with an internal error and, unless rescheduling is cancelled, tries
            // to reschedule it.
            var centralUserRequestBAL = new CLS_SolicitudUsuario_BAL(this._ConnectionStringCentral);
            var rescheduleBAL = new CLS_Reschedule_BAL();
            // Set when a retry would not help: when the 72-hour limit is reached, and once missing
            // invoices are fetched, when none of them has Status set. The catch then saves the
            // failure without rescheduling.
            bool cancelReschedule = false;
            try
            {
                // Requests not flagged as checks are left untouched and are not saved.
                if (!CentralUserRequest.IsACheck)
                {
                    return;
                }

                DateTime startDate = Global.Funciones.GetDateTimeNow();
                TimeSpan ts = startDate - CentralUserRequest.ProcessingStartDate;
                // Measured from ProcessingStartDate to now: a request that started 80 hours ago is
                // cut off, while one that started 71 hours ago goes on.
                if (ts.TotalHours >= 72)
                {
                    cancelReschedule = true;
                    throw new Exception("Tiempo máximo de verificación alcanzado (mayor o igual a 3 días).");
                }

                // Loaded before counting, because its Rfc selects the company's issued and
                // received rows.
                this.CompaniaInfo = this.CompaniaBAL.GetCompaniaInfo();

                var metadataProcessesBal = new CLS_MetadataProcesses_BAL(_ConnectionString, "");
                // Item1 of each tuple is a status. A value of -1 ends the method at once without
                // saving the request; -2 throws, so the catch records the failure and may
                // reschedule.
                var missingDailies = metadataProcessesBal.ProcessCfdiUserRequest(CentralUserRequest);
                if (missingDailies.Any(x => x.Item1 == -1))
                {
                    //Hubo un error al momento de descargar los metadatos, no se puede continuar con las verificaciones masivas de CFDI.
                    return;
                }

                if (missingDailies.Any(x => x.Item1 == -2))
                {
                    throw new Exception("No se descargaron todos los metadatos para continuar con el proceso.");
                }

                List<Diario> lstDaily = new List<Diario>();
                List<DiarioEmitidos> lstDaliyIssued = new List<DiarioEmitidos>();
                List<DiarioRecibidos> lstDaliyReceived = new List<DiarioRecibidos>();
                var requestDate = new List<FechaSolicitudes>();

                var tipoComprobante = CentralUserRequest.TipoComprobante;
                // The company RFC is used for every count, scrape and request below.
                string rfcAnterior = CompaniaInfo.Rfc;
                DateTime startDate_ = CentralUserRequest.FechaInicial;
                DateTime endDate_ = CentralUserRequest.FechaFinal;
                // Counts whole days between start and end. A range from day 1 at 00:00 to day 7 at
                // 23:59:59 gives 6, and CargarListaDiario then builds 7 daily entries.
                int diffDays = (endDate_ - startDate_).Days;
                var isEmited = tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;

                // Builds the daily list, fills in the SAT-side counts from metadata, then the
                // stored-invoice counts. The same three steps run again whenever the counts need
                // refreshing.
                lstDaily = CargarListaDiario(startDate_, diffDays, lstDaily);
                lstDaily = CargarConteoMetadatos(lstDaily, tipoComprobante, rfcAnterior, startDate_, endDate_, true);
                lstDaily = CargarConteoComprobantes(lstDaily, tipoComprobante, rfcAnterior, startDate_, endDate_, true);

                // Net gap over all days, metadata minus stored. Zero or less skips every recovery
                // step and goes straight to marking the request checked.
                int TotalMetadatos_X_CFDI = TotalMissing(lstDaily, tipoComprobante);

                bool satRequestsGenerated = false;
                bool wasUUIDsDownload = false;

                if (TotalMetadatos_X_CFDI > 0)
                {
                    var webScrapingBAL = new CLS_PhpWebScraping_BAL(this.ProjectID, this._ConnectionString, "");
                    var missingInvoicesBAL = new CLS_MissingInvoices_BAL(this._ConnectionString);
                    var invoiceType = isEmited ?
                        SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Issued :
                        SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Received;

                    // Fetches the missing-invoice entries for the company and the request's
                    // direction over the whole range.
                    var missingLst = missingInvoicesBAL.GetMissingInvoices(startDate_, endDate_, rfcAnterior, isEmited);
                    // All on an empty list is true, so an empty list also counts as none found and
                    // cancels rescheduling.
                    bool notReceiptsFound = missingLst.All(x => !x.Status);
                    cancelReschedule = notReceiptsFound;

                    // A gap of 1000 or fewer, or a list where no entry has Status set, is handled
                    // entirely by UUID download. Larger gaps go through a partial download
                    // followed by SAT requests.
                    if ((TotalMetadatos_X_CFDI <= 1000) | notReceiptsFound)
                    {
                        wasUUIDsDownload = true;
                        // Downloads every listed entry by UUID and records the result as a
                        // web-scraping SAT request. For example, 45 downloaded of 50 listed is
                        // recorded as 90 % and rejected.
                        int downloaded = webScrapingBAL.DownloadAndImportXmlByUUIDs(missingLst, startDate_, endDate_, invoiceType, notReceiptsFound);
                        CreateAndSaveSatRequest(
                            CentralUserRequest,
                            rfcAnterior,
                            isEmited,
                            downloaded,
                            missingLst.Count,
                            SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.ByUUIDs);
                    }
                    else
                    {
                        // Only entries whose Status is false are downloaded in this branch.
                        var missingDailyLst = missingLst.FindAll(x => !x.Status);

                        //Proceso de descarga por CFDI faltantes.
                        if (missingDailyLst.Any())
                        {
                            try
                            {
                                int downloaded = webScrapingBAL.DownloadAndImportXmlByUUIDs(missingDailyLst, startDate_, endDate_, invoiceType, true);
                                CreateAndSaveSatRequest(
                                    CentralUserRequest,
                                    rfcAnterior,
                                    isEmited,
                                    downloaded,
                                    missingDailyLst.Count,
                                    SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.ByUUIDs);

                                // After the download the daily list is rebuilt from scratch, so
                                // the SAT request ranges below reflect only what is still missing.
                                lstDaily.Clear();
                                lstDaily = CargarListaDiario(startDate_, diffDays, lstDaily);
                                lstDaily = CargarConteoMetadatos(lstDaily, tipoComprobante, rfcAnterior, startDate_, endDate_, true);
                                lstDaily = CargarConteoComprobantes(lstDaily, tipoComprobante, rfcAnterior, startDate_, endDate_, true);

                                TotalMetadatos_X_CFDI = TotalMissing(lstDaily, tipoComprobante);
                            }
                            catch (Exception ex)
                            {
                                // A failed partial download is logged under the check's project,
                                // and the method carries on with the counts it already has.
                                Global.Funciones.Log("ProcessRequestLikeACheck (" + CentralUserRequest.IdInterno + "): " + ex.Message, "Checks-" + CentralUserRequest.IdProject);
                            }
                        }

                        // Collects the days whose counts differ for the request's direction and
                        // merges days at most DiasRespaldo apart into date ranges.
                        switch (tipoComprobante)
                        {
                            case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:
                                lstDaliyIssued = this.CargarDiarioEmitidos(lstDaily, lstDaliyIssued, rfcAnterior);
                                requestDate = this.GetFechaSolicitudesxEmitidos(lstDaliyIssued, requestDate, "");
                                break;
                            case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos:
                                lstDaliyReceived = this.CargarDiarioRecibidos(lstDaily, lstDaliyReceived, rfcAnterior);
                                requestDate = this.GetFechaSolicitudesxRecibidos(lstDaliyReceived, requestDate, rfcAnterior);
                                break;
                        }

                        // Splits any range whose metadata total reaches 200000, so that each SAT
                        // request stays below that size.
                        requestDate = this.VerifyDates(requestDate, lstDaily, tipoComprobante);

                        // One CFDI SAT request per range. An empty range list yields none, which
                        // sends the request down the completion path below.
                        var lstQueryAdd = GenerateSATRequests(CentralUserRequest, requestDate);

                        satRequestsGenerated = lstQueryAdd.Any();
                        if (satRequestsGenerated)
                        {
                            // Saved with the ConnectionString property, whereas the scraping
                            // helpers above use _ConnectionString.
                            CLS_Solicitud_BAL SATRequestBAL = new CLS_Solicitud_BAL(this.ConnectionString);

                            lstQueryAdd.ForEach(x => SATRequestBAL.Save(x));
                        }
                    }
                }

                // Reached whether or not anything was missing: the metadata and invoice checks are
                // marked done either way.
                CentralUserRequest.CheckMetadatos = true;
                CentralUserRequest.DownloadedMetadata = true;
                CentralUserRequest.CheckCFDI = true;
                // TotalComprobantes is the metadata total for the request's direction, taken from
                // the latest count.
                CentralUserRequest.TotalComprobantes = isEmited ? lstDaily.Sum(x => x.CantidadEmitidosSAT) : lstDaily.Sum(x => x.CantidadRecibidoSAT);

                // With SAT requests pending, the request stays open as ReadyForProcess; otherwise
                // it is closed here as completed.
                if (satRequestsGenerated)
                {
                    CentralUserRequest.CheckSolicitudesSAT = true;
                    CentralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess;
                }
                else
                {
                    // Counts once more, so the completion message and percentage reflect every
                    // download made above.
                    lstDaily.Clear();

                    lstDaily = CargarListaDiario(startDate_, diffDays, lstDaily);
                    lstDaily = CargarConteoMetadatos(lstDaily, tipoComprobante, rfcAnterior, startDate_, endDate_, true);
                    lstDaily = CargarConteoComprobantes(lstDaily, tipoComprobante, rfcAnterior, startDate_, endDate_, true);

                    int newDifference = TotalMissing(lstDaily, tipoComprobante);
                    double percentageNumber = 0;

                    if (newDifference > 0)
                    {
                        // The central BAL works out the percentage only while invoices are still
                        // missing; otherwise the percentage is set to 100.
                        percentageNumber = centralUserRequestBAL.CalcularPorcentajeDescargaBySolicitud(CentralUserRequest, this._ConnectionString);
                    }

                    // Only the small-gap UUID branch sets wasUUIDsDownload. It marks the request
                    // as web scraping with matched UUIDs; otherwise the request is recorded as a
                    // complete metadata download.
                    SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod downladMethod = wasUUIDsDownload ?
                        SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod.WebScraping :
                        SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod.Metadatos;

                    SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType downloadType = wasUUIDsDownload ?
                        SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.WebScrapingUUIDEmpatados :
                        SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.Completa;

                    CentralUserRequest.CheckSolicitudesSAT = true;
                    CentralUserRequest.PorcentajeDescarga = newDifference > 0 ? percentageNumber : 100;
                    // A remaining gap of 7 gives "No se pudieron descargar 7 CFDIs", and the
                    // global percentage reads 100 % in every case.
                    CentralUserRequest.Mensaje = newDifference > 0 ? $"No se pudieron descargar {newDifference} CFDIs" : string.Empty;
                    CentralUserRequest.GlobalPercentage = $"100 %";
                    CentralUserRequest.DownloadMethod = downladMethod;
                    CentralUserRequest.DownloadType = downloadType;
                    CentralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Completado;
                    CentralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.Done;

                    // A request that has a ParentUserRequest also has its parent completed through
                    // the reschedule BAL.
                    if (String.IsNullOrWhiteSpace(CentralUserRequest.ParentUserRequest) == false)
                    {
                        rescheduleBAL.CompleteParentRequest(CentralUserRequest);
                    }
                }

                // Single save point for the success paths; the -1 early return and the non-check
                // return never reach it.
                centralUserRequestBAL.Save(CentralUserRequest);
            }
            catch (Exception error)
            {
                // Logged under Checks- followed by the project id, the same name used for
                // partial-download failures.
                Global.Funciones.Log("ProcessRequestLikeACheck (" + CentralUserRequest.IdInterno + "): " + error.Message, "Checks-" + CentralUserRequest.IdProject);

                CentralUserRequest.Mensaje = error.Message;
                CentralUserRequest.EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido;
                CentralUserRequest.Status = CLS_SolicitudUsuario_Info.InternalStatus.InternalError;

                // Rescheduling runs unless it was cancelled. When rescheduling reports Done, this
                // method does not save the request itself; any other reschedule status leads to a
                // save here.
                if (!cancelReschedule)
                {
                    var status = rescheduleBAL.RescheduleUserRequest(CentralUserRequest, true, error.Message);
                    if (status != SATProcessCore.EntityObjects.Enums.DownloadCenter.eReschedulingStatus.Done)
                    {
                        centralUserRequestBAL.Save(CentralUserRequest);
                    }
                }
                else
                {
                    centralUserRequestBAL.Save(CentralUserRequest);
                }

            }
        }

        #endregion

        /// <summary>
        /// Valida el total de CFDI vs Metadatos de la solicitud usuario y, si hay faltantes, los descarga o genera las solicitudes al SAT.
        /// </summary>
        /// <param name="centralUserRequest">Solicitud usuario a validar.</param>
        /// <returns>
        /// Retorna el resultado de la oepración.
        /// </returns>
        public SATProcessCore.EntityObjects.Enums.GlobalEnums.ProcessResult ValidateMissingInvoices(CLS_SolicitudUsuario_Info centralUserRequest)
        {
            // Declared outside the try so that the finally block can record the UUID download with
            // whatever values have been reached.
            var rfcAnterior = String.Empty;
            bool isEmited = false;
            bool wasUUIDsDownload = false;
            int downloads = 0;
            int totalMetadata = 0;
            // ByRFC is only a starting value; either UUID branch replaces it with InvoiceStatus or
            // ByUUIDs before anything is recorded.
            SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType downdloadType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.ByRFC;

            try
            {
                // Reloads the company on every call so that the RFC matches the current
                // connection.
                this.CompaniaInfo = this.CompaniaBAL.GetCompaniaInfo();

                var ListDiario = new List<Diario>();
                var tipoComprobante = centralUserRequest.TipoComprobante;
                rfcAnterior = this.CompaniaInfo.Rfc;
                var startDate_ = centralUserRequest.FechaInicial;
                var endDate_ = centralUserRequest.FechaFinal;
                isEmited = tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                var diffDays = (endDate_ - startDate_).Days;

                ListDiario = this.CargarListaDiario(startDate_, diffDays, ListDiario);
                ListDiario = this.CargarConteoMetadatos(ListDiario, tipoComprobante, rfcAnterior, startDate_, endDate_, true);
                ListDiario = this.CargarConteoComprobantes(ListDiario, tipoComprobante, rfcAnterior, startDate_, endDate_, true);

                // Net gap for the request's direction. A gap of zero or less returns NoAction
                // without contacting the scraper or creating SAT requests.
                int totalMetadatos_X_CFDI = TotalMissing(ListDiario, tipoComprobante);

                Global.Funciones.Log($"DIFERENCIA CFDI: {totalMetadatos_X_CFDI}", "Porcentaje_Descarga");

                //Verificar el total de CFDI pendientes al calculo.
                if (totalMetadatos_X_CFDI <= 0)
                {
                    return SATProcessCore.EntityObjects.Enums.GlobalEnums.ProcessResult.NoAction;
                }

                var webScrapingBAL = new CLS_PhpWebScraping_BAL(this.ProjectID, this._ConnectionString, "");
                var missingInvoicesBAL = new CLS_MissingInvoices_BAL(this._ConnectionString);

                var invoicesType = isEmited ?
                    SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Issued :
                    SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Received;
                // totalMetadata becomes the list size, which is the denominator of the percentage
                // recorded in the finally block.
                var missingLst = missingInvoicesBAL.GetMissingInvoices(startDate_, endDate_, rfcAnterior, isEmited);
                // Unlike ProcessRequestLikeACheck, an empty list here does not count as none
                // found.
                var notReceiptsFound = missingLst.Any() && missingLst.All(x => !x.Status);
                totalMetadata = missingLst.Count;

                // Same threshold as the check path: a gap of up to 1000, or a non-empty list with
                // no entry having Status set, is handled by web-scraping download.
                wasUUIDsDownload = (totalMetadatos_X_CFDI <= 1000) | notReceiptsFound;
                if (wasUUIDsDownload)
                {
                    //Descarga por CFDI faltantes.
                    if (notReceiptsFound)
                    {
                        downdloadType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.InvoiceStatus;
                        // When no listed entry has Status set, the whole range is downloaded by
                        // invoice status instead of by individual UUIDs.
                        downloads = webScrapingBAL.DownloadAndImportXml(startDate_, endDate_, invoicesType, true);
                    }
                    else
                    {
                        downdloadType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.ByUUIDs;
                        // Otherwise every entry of the missing list is requested by its UUID.
                        downloads = webScrapingBAL.DownloadAndImportXmlByUUIDs(missingLst, startDate_, endDate_, invoicesType, notReceiptsFound);
                    }

                    // The finally block runs after this value is fixed and saves the web-scraping
                    // SAT request. For example, 998 downloaded of 1000 listed gives 99.8 % and "No
                    // se pudieron descargar 2 CFDI(s)".
                    return SATProcessCore.EntityObjects.Enums.GlobalEnums.ProcessResult.VerifiedAndDownloaded;
                }

                //Generar las solicitudes
                GenerateSATRequestByDiario(centralUserRequest, ListDiario, rfcAnterior);

                // Larger gaps, with at least one entry having Status set, are left to the SAT
                // requests saved by GenerateSATRequestByDiario; no web-scraping record is written
                // for them.
                return SATProcessCore.EntityObjects.Enums.GlobalEnums.ProcessResult.VerifiedAndSended;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Also runs when a download throws after wasUUIDsDownload was set. downloads then
                // still holds 0, so a 0 % rejected entry is saved before the exception leaves the
                // method.
                if (wasUUIDsDownload)
                {
                    this.CreateAndSaveSatRequest(
                        centralUserRequest,
                        rfcAnterior,
                        isEmited,
                        downloads, totalMetadata,
                        downdloadType);
                }
            }
        }

        #region ProcesosDeRecuperacionWebScraping

        /// <summary>
        /// Turns the mismatch days of ListDiario into merged date ranges for the request's
        /// direction. It then saves one CFDI SAT request per range through the ConnectionString
        /// property.
        /// </summary>
        private void GenerateSATRequestByDiario(CLS_SolicitudUsuario_Info ProjectUserRequest, List<Diario> ListDiario, string rfc)
        {
            try
            {
                //Calcular Fechas
                List<FechaSolicitudes> ListFechasSolicitudes = new List<FechaSolicitudes>();
                var tipoComprobante = ProjectUserRequest.TipoComprobante;

                Global.Funciones.Log("----- GenerateSATRequestByDiario -----", "Porcentaje_Descarga");
                switch (tipoComprobante)
                {
                    case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:
                        ListFechasSolicitudes.AddRange(this.CalcularFechasEmitidos(ListDiario, rfc));
                        break;
                    case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos:
                        ListFechasSolicitudes.AddRange(this.CalcularFechasRecibidos(ListDiario, rfc));
                        break;
                }

                var listSatRequests = this.GenerateSATRequests(ProjectUserRequest, ListFechasSolicitudes);
                var solicitudBAL = new CLS_Solicitud_BAL(this.ConnectionString);
                listSatRequests.ForEach(x => solicitudBAL.Save(x));
            }
            catch (Exception ex)
            {
                throw new Exception("GenerateSATRequestByDiario: " + ex.Message);
            }
        }

        #endregion

        #region ProcesosHistoricos
        #region ProcesosDeHistoricos


        /// <summary>
        /// Creates at most one historic CFDI user request for a single analysed month and a single
        /// invoice direction, saved in the central database.
        /// </summary>
        public void GenerateHistoricUserRequest(CLS_AnalysisDetail_Info detail, SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType invoiceType)
        {

            try
            {
                var incidents = detail.Incidents.OrderBy(x => x.BillingDate).ToList();
                // With incidents, the range runs from the earliest billing day at 00:00:00 to the
                // latest at 23:59:59. Without any, it covers the whole month of the detail; month
                // 2 of a leap year then ends on day 29 at 23:59:59.
                var firstDay = incidents.Any() ? incidents.First().BillingDate.Date : new DateTime(detail.Year, detail.MonthNumber, 1, 0, 0, 0);

                var FechaInicialMes = firstDay;
                var FechaFinalMes = incidents.Any() ? incidents.Last().BillingDate.Date.AddDays(1).AddSeconds(-1) : new DateTime(detail.Year, detail.MonthNumber, DateTime.DaysInMonth(detail.Year, detail.MonthNumber), 23, 59, 59);
                var CompaniaInfo = CompaniaBAL.GetCompaniaInfo();
                // RazonSocial is preferred and NombreComercial is used when it is blank. Both
                // reads are null-guarded, so a missing company gives a null name instead of an
                // exception.
                string ProbableProjectName = string.IsNullOrWhiteSpace(CompaniaInfo?.RazonSocial) ? CompaniaInfo?.NombreComercial : CompaniaInfo?.RazonSocial;

                #region Mes a Procesar - Normal.
                // Fecha goes through DateTime.SpecifyKind, which relabels the local time as UTC
                // without converting it. CheckMetadatos is true when the detail already has
                // invoices, and TotalComprobantes counts only incidents of the requested
                // direction.
                var Solicitud_Info = new CLS_SolicitudUsuario_Info
                {
                    Fecha = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc),
                    FechaInicial = FechaInicialMes,
                    FechaFinal = FechaFinalMes,
                    IdInterno = Guid.NewGuid().ToString(),
                    TipoSolicitud = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI.ToString(),
                    TipoComprobante = (invoiceType == SATProcessCore.EntityObjects.Enums.SolicitudSAT.InvoiceType.Issued) ?
                        CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos :
                        CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos,
                    ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService,
                    EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                    Metadatos = true,
                    CFDI = true,
                    CheckMetadatos = detail.Invoices > 0,
                    CheckCFDI = false,
                    CheckSolicitudesSAT = false,
                    PorcentajeDescarga = 0,
                    IdProject = this.ProjectID,
                    NombreProyecto = ProbableProjectName,
                    TotalComprobantes = detail.Incidents.Where(x => x.InvoiceType == invoiceType).Count(),
                    IsAHistoric = true,
                    AnalysisID = detail.AnalysisID
                };
                #endregion

                var _BAL = new CLS_SolicitudUsuario_BAL(_ConnectionStringCentral);
                // The save is skipped when an equivalent request already exists, so running the
                // analysis twice does not create a duplicate.
                if (!_BAL.VerifyIfUserRequestAlreadyExist(Solicitud_Info))
                {
                    _BAL.Save(Solicitud_Info);
                }
            }
            catch (Exception error)
            {
                throw new Exception("GenerateHistoricUserRequest: " + error.Message);
            }
        }
        #endregion
        #endregion //FIN DE PROCESOS HISTORICOS

        #region Proceso de Repaso en cantidad
        /// <summary>
        /// Reuses the central check with the same dates, type and project if there is one.
        /// Otherwise it saves a new check, Procesando and covering both issued and received
        /// invoices. Either way the check's id ends up in IDRepasoCentral.
        /// </summary>
        private void GenerateCheckRegisters(DateTime StartDate, DateTime EndDate)
        {
            try
            {
                //Verificamos si el registro ya existe.
                var _BAL = new CLS_Repaso_BAL(this._ConnectionStringCentral);

                var tipoRepaso = CLS_Repaso_Info.Tipo_Repaso.Especial;
                switch (this.TipoDeEjecucion)
                {
                    case TipoEjecucion.SemanaAtras:
                        tipoRepaso = CLS_Repaso_Info.Tipo_Repaso.Semanal;
                        break;
                    case TipoEjecucion.MesAtras:
                        tipoRepaso = CLS_Repaso_Info.Tipo_Repaso.Mensual;
                        break;
                }

                // Usuario and ServerZero map to the check's own enum values; every other sending
                // mode is stored as AuditaNetService.
                var modoEnviado = CLS_Repaso_Info.Modo_Envio.AuditaNetService;
                switch (this.ModoDeEnvio)
                {
                    case CLS_SolicitudUsuario_Info.Modo_Envio.Usuario:
                        modoEnviado = CLS_Repaso_Info.Modo_Envio.Usuario;
                        break;
                    case CLS_SolicitudUsuario_Info.Modo_Envio.ServerZero:
                        modoEnviado = CLS_Repaso_Info.Modo_Envio.ServerZero;
                        break;
                }

                // FechaInicial and FechaFinal here are the instance properties, not StartDate and
                // EndDate. A CalcularFecha method, or a direct assignment, must have set them to
                // the intended range.
                var RepasoInfo = _BAL.GetEntityObjectByDatesTypeAndProjectID(this.FechaInicial, this.FechaFinal, tipoRepaso, this.ProjectID);

                var Repaso = new CLS_Repaso_Info
                {
                    IdInterno = Guid.NewGuid().ToString(),
                    FechaInicial = FechaInicial,
                    FechaFinal = FechaFinal,
                    Fecha = DateTime.Now,
                    EstatusSolicitud = CLS_Repaso_Info.Estatus_Solicitud.Procesando,
                    ModoEnvio = modoEnviado,
                    TipoCFDI = CLS_Repaso_Info.Tipo_Comprobante.Emitidos_Recibidos,
                    TipoRepaso = tipoRepaso,
                    IDProyecto = this.ProjectID
                };

                // Save returns the new row id, while a check that already exists supplies its own
                // ID, so two runs over the same range share one check.
                if (RepasoInfo == null)
                {
                    this.IDRepasoCentral = _BAL.Save(Repaso);
                }
                else
                {
                    this.IDRepasoCentral = RepasoInfo.ID;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Saves one user request per date range and returns a summary. A range whose RfcReceptor
        /// is empty becomes Emitidos and any other becomes Recibidos; each request is linked to
        /// IDRepasoCentral.
        /// </summary>
        private string GenerarSolicitudesUsuariobyFechas(List<FechaSolicitudes> ListFechasSolicitudes)
        {
            try
            {
                // Null or empty input returns a message instead of throwing.
                if (ListFechasSolicitudes == null || ListFechasSolicitudes.Count < 1)
                {
                    return "No hay solicitudes por generar";
                }
                else
                {
                    foreach (var item in ListFechasSolicitudes)
                    {
                        var Solicitud = new CLS_SolicitudUsuario_Info
                        {
                            Fecha = DateTime.Now,
                            FechaInicial = item.FechaInicial,
                            FechaFinal = item.FechaFinal,
                            IdInterno = Guid.NewGuid().ToString(),
                            TipoSolicitud = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI.ToString(),
                            TipoComprobante = string.IsNullOrEmpty(item.RfcReceptor) ? CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos : CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos,
                            ModoEnvio = this.ModoDeEnvio,
                            EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.Procesando,
                            Metadatos = true,
                            CFDI = true,
                            CheckMetadatos = false,
                            CheckCFDI = false,
                            CheckSolicitudesSAT = false,
                            PorcentajeDescarga = 0,
                            IdProject = this.ProjectID,
                            NombreProyecto = ProjectName
                        };

                        var _BAL_Repaso = new CLS_Repaso_BAL(_ConnectionStringCentral);
                        switch (_BAL_Repaso.GetEntityObject(this.IDRepaso).TipoRepaso)
                        {
                            case CLS_Repaso_Info.Tipo_Repaso.Semanal:
                                Solicitud.TipoRepaso = CLS_SolicitudUsuario_Info.Tipo_Repaso.Semanal;
                                break;
                            case CLS_Repaso_Info.Tipo_Repaso.Mensual:
                                Solicitud.TipoRepaso = CLS_SolicitudUsuario_Info.Tipo_Repaso.Mensual;
                                break;
                            case CLS_Repaso_Info.Tipo_Repaso.Especial:
                                Solicitud.TipoRepaso = CLS_SolicitudUsuario_Info.Tipo_Repaso.Especial;
                                break;
                        }


                        CLS_SolicitudUsuario_BAL _BAL = new CLS_SolicitudUsuario_BAL(_ConnectionStringCentral);
                        Solicitud.IdRepaso = this.IDRepasoCentral;
                        _BAL.Save(Solicitud);
                    }
                    // Three ranges, for example, give "Se han generado 3 Solicitud(es) Usuario".
                    return string.Format("Se han generado {0} Solicitud(es) Usuario", ListFechasSolicitudes.Count);
                }

            }
            catch (Exception error)
            {
                throw new Exception("GenerarSolicitudesUsuariobyFechas: " + error.Message);
            }
        }

        /// <summary>
        /// Genera lista en base a la fecha de inicio y el total de días para poder calcular los metadatos y los comprobantes a realizar sean localizados y validados.
        /// </summary>
        /// <param name="Fecha">Indica la fecha inicial en base a la que se generara la lista de días.</param>
        /// <param name="DiffDias">Indica el límite de días que se obtendran de datos de la base de datos.</param>
        /// <param name="DiarioList">Indica la lista que se apoyara para obtener los datos de la base de datos con respecto a los metadatos y comprobantes.</param>
        /// <returns>Retorna la lista con todos los días necesarios para realizar las validaciones con los comprobantes y sus mtadatos.</returns>
        public List<Diario> CargarListaDiario(DateTime Fecha, int DiffDias, List<Diario> DiarioList)
        {
            try
            {
                // Adds DiffDias + 1 entries, one per consecutive day, each keeping Fecha's time of
                // day. DiffDias 6 gives 7 entries and a negative value adds none. Entries are
                // appended to what is already there, so callers clear the list before reusing it.
                for (int i = 0; i <= DiffDias; i++)
                {
                    DiarioList.Add(new Diario(Fecha));
                    Fecha = Fecha.AddDays(1);
                }

                return DiarioList;
            }
            catch (Exception error)
            {
                throw new Exception("CargarListDiario: " + error.Message);
            }
        }

        /// <summary>
        /// Carga los totales de lo que hay en la tabla de metadatos y agrupa por fechas entre un rango de fechas.
        /// </summary>
        /// <param name="ListDiario">Indica la lista de días que se obtuvo previamente.</param>
        /// <param name="RFC">RFC que se tiene registrado en la empresa.</param>
        /// <param name="FechaInicial">Indica la fecha inicial.</param>
        /// <param name="FechaFinal">Indica la fecha final.</param>
        /// <returns>Regresa la lista de días con los conteos obtenidos en la consulta a la tabla de metadatos.</returns>
        public List<Diario> CargarConteoMetadatos(List<Diario> ListDiario, string RFC, DateTime FechaInicial, DateTime FechaFinal)
        {
            try
            {
                //Revisar Emitidos Metadatos
                var ListMetadatos = MetadatosSATBAL.GetEntityObjectByRankFechas(FechaInicial, FechaFinal);
                // Adding one second to an end at 23:59:59 makes the span whole days, so 00:00 on
                // day 1 through 23:59:59 on day 7 gives exactly 7.
                int days = Convert.ToInt32((FechaFinal.AddSeconds(1) - FechaInicial).TotalDays);

                for (int i = 0; i < days; i++)
                {
                    var Date = FechaInicial.AddDays(i);

                    // Issued counts take metadata whose emitter is the company. Received counts
                    // take metadata whose receiver is the company and whose emitter is not, so
                    // self-issued invoices are counted only as issued. Days are compared by their
                    // short date text.
                    var totalMetadataIssued = ListMetadatos.Count(x => x.RFCEmisor == RFC && x.FechaEmision.ToShortDateString() == Date.ToShortDateString());
                    var totalMetadataReceived = ListMetadatos.Count(x => x.RfcReceptor == RFC && x.RFCEmisor != RFC && x.FechaEmision.ToShortDateString() == Date.ToShortDateString());

                    // Every day of the range must already be in ListDiario. A missing day makes
                    // Find return null, and the assignment then throws, which surfaces as a
                    // CargarConteoMetadatos error.
                    Diario Diario = ListDiario.Find(x => x.Fecha.ToShortDateString() == Date.ToShortDateString());
                    Diario.CantidadEmitidosSAT = totalMetadataIssued;
                    Diario.CantidadRecibidoSAT = totalMetadataReceived;
                    Diario.RfcEmisor = RFC;
                    Diario.RfcReceptor = RFC;
                }

                return ListDiario;

            }
            catch (Exception error)
            {
                throw new Exception("CargarConteoMetadatos: " + error.Message);
            }
        }


        /// <summary>
        /// Overload without time precision; it passes specifyHours as false.
        /// </summary>
        public List<Diario> CargarConteoMetadatos(List<Diario> ListDiario, CLS_SolicitudUsuario_Info.Tipo_Comprobante tipoComprobante, string RFC, DateTime FechaInicial, DateTime FechaFinal)
        {
            return CargarConteoMetadatos(ListDiario, tipoComprobante, RFC, FechaInicial, FechaFinal, false);
        }
        /// <summary>
        /// Conteo de Metadatos (met_emitidos o met_recibidos)
        /// Esto lee de la tabla de los METADATOS
        /// </summary>
        /// <param name="ListDiario"></param>
        /// <param name="tipoComprobante"></param>
        /// <param name="RFC"></param>
        /// <returns></returns>
        public List<Diario> CargarConteoMetadatos(List<Diario> ListDiario, CLS_SolicitudUsuario_Info.Tipo_Comprobante tipoComprobante, string RFC, DateTime FechaInicial, DateTime FechaFinal, bool specifyHours)
        {
            try
            {
                DataTable dtMetadatosCFDI;
                // Only the request's direction is filled in; for any other Tipo_Comprobante value
                // the list comes back unchanged.
                if (tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos)
                {
                    dtMetadatosCFDI = MetadatosSATBAL.GetTableEmitidos(FechaInicial, FechaFinal, RFC, specifyHours);
                    foreach (var Daily in ListDiario)
                    {
                        // Looks up each day in the metadata summary by its short date text in the
                        // current culture. Only the first matching row's cantidad is used, and a
                        // day with no row keeps its earlier count.
                        var filas = dtMetadatosCFDI.Select("Fecha = '" + Daily.Fecha.ToShortDateString() + "'");

                        if (filas.Length != 0)
                        {
                            Daily.CantidadEmitidosSAT = Convert.ToInt32(filas[0]["cantidad"].ToString());
                        }

                        // The RFC is stamped on every day, matched or not, which is what lets the
                        // later mismatch checks accept that day.
                        Daily.RfcEmisor = RFC;
                    }
                }
                else if (tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos)
                {
                    dtMetadatosCFDI = MetadatosSATBAL.GetTableRecibidos(FechaInicial, FechaFinal, RFC, specifyHours);
                    foreach (var Daily in ListDiario)
                    {
                        var filas = dtMetadatosCFDI.Select("Fecha = '" + Daily.Fecha.ToShortDateString() + "'");
                        if (filas.Length != 0)
                        {
                            Daily.CantidadRecibidoSAT = Convert.ToInt32(filas[0]["cantidad"].ToString());
                        }

                        Daily.RfcReceptor = RFC;
                    }
                }

                return ListDiario;
            }
            catch (Exception error)
            {
                throw new Exception("CargarConteoMetadatos: " + error.Message);
            }
        }

        /// <summary>
        /// Carga los conteos de los comprobantes que se encuentran registrados localmente en base a una lista que contiene conteos para los metadatos.
        /// </summary>
        /// <param name="ListDiario">Indica la lista de días que se utilizara para remplazar los conteos de metadatavs por los de los comprobantes.</param>
        /// <param name="RFC">Corresponde al RFC de la compañia que se utilizara para realizar las verificaciones.</param>
        /// <returns>Regresa la lista de días remplazando el valor de los metadatos por el de los comprobantes.</returns>
        private List<Diario> CargarConteoComprobantes(List<Diario> ListDiario, string RFC, DateTime FechaInicial, DateTime FechaFinal)
        {
            try
            {
                // Counts both directions from the stored invoices and writes the totals into the
                // existing days.
                DataTable dtEmitidos = MetadatosSATBAL.ConsultarEmitidosBD(FechaInicial, FechaFinal, RFC, ConnectionString);
                DataTable dtRecibidos = MetadatosSATBAL.ConsultarRecibidosBD(FechaInicial, FechaFinal, RFC, ConnectionString);
                DateTime Fecha;
                int cantidad;

                foreach (DataRow row in dtEmitidos.Rows)
                {
                    Fecha = Convert.ToDateTime(row["Fecha"]);
                    cantidad = Convert.ToInt32(row["cantidad"]);

                    // Matches on exact DateTime equality, time included, so each Fecha in the
                    // table must equal a day in the list. Otherwise Find returns null and the
                    // update throws.
                    Diario daily = ListDiario.Find(x => x.Fecha == Fecha);
                    daily.CantidadEmitidosBD = cantidad;

                    // Se agregó una condición para evitar reasignaciones continuas de ListDaily.
                    if (daily.RfcEmisor == "")
                    {
                        daily.RfcEmisor = RFC;
                    }
                }

                foreach (DataRow row in dtRecibidos.Rows)
                {
                    Fecha = Convert.ToDateTime(row["Fecha"]);
                    cantidad = Convert.ToInt32(row["cantidad"]);

                    Diario daily = ListDiario.Find(x => x.Fecha == Fecha);
                    ListDiario.Find(x => x.Fecha == Fecha).CantidadRecibidosBD = cantidad;

                    // Se agregó una condición para evitar reasignaciones continuas de ListDaily.
                    if (daily.RfcReceptor == "")
                    {
                        daily.RfcReceptor = RFC;
                    }
                }

                return ListDiario;
            }
            catch (Exception error)
            {
                throw new Exception("CargarConteoComprobantes: " + error.Message);
            }
        }

        /// <summary>
        /// Carga los conteos de los comprobantes que se encuentran registrados localmente en base a una lista que contiene conteos para los metadatos.
        /// </summary>
        /// <param name="ListDiario">Indica la lista de días que se utilizara para remplazar los conteos de metadatavs por los de los comprobantes.</param>
        /// <param name="tipoComprobante">Indica el tipo de comprobante para el que se realizaran las validaciones.</param>
        /// <param name="RFC">Corresponde al RFC de la compañia que se utilizara para realizar las verificaciones.</param>
        /// <param name="FechaInicial">Indica la fecha inicial del rango de fechas que se verificara.</param>
        /// <param name="FechaFinal">Indica la fecha final del rango de fechas que se verificara.</param>
        /// <returns>Regresa la lista de días remplazando el valor de los metadatos por el de los comprobantes.</returns>
        private List<Diario> CargarConteoComprobantes(
            List<Diario> ListDiario,
            CLS_SolicitudUsuario_Info.Tipo_Comprobante tipoComprobante,
            string RFC,
            DateTime FechaInicial,
            DateTime FechaFinal)
        {
            // Overload without time precision; it passes specifyHours as false.
            return CargarConteoComprobantes(ListDiario, tipoComprobante, RFC, FechaInicial, FechaFinal, false);
        }

        /// <summary>
        /// Fills the stored-invoice counts for the request's direction, using the same short-date
        /// lookup as CargarConteoMetadatos so that a day's metadata and stored counts line up.
        /// </summary>
        private List<Diario> CargarConteoComprobantes(
            List<Diario> ListDiario,
            CLS_SolicitudUsuario_Info.Tipo_Comprobante tipoComprobante,
            string RFC,
            DateTime FechaInicial,
            DateTime FechaFinal,
            bool specifyHours)
        {
            try
            {
                if (tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos)
                {
                    DataTable dtEmitidos = MetadatosSATBAL.ConsultarEmitidosBD(FechaInicial, FechaFinal, RFC, ConnectionString, specifyHours);
                    foreach (var Daily in ListDiario)
                    {
                        var filas = dtEmitidos.Select("Fecha = '" + Daily.Fecha.ToShortDateString() + "'");
                        if (filas.Length != 0)
                        {
                            Daily.CantidadEmitidosBD = Convert.ToInt32(filas[0]["cantidad"].ToString());
                        }

                        // Overwrites the emitter RFC on every day, unlike the four-argument
                        // overload, which fills only empty ones.
                        Daily.RfcEmisor = RFC;
                    }
                }
                else if (tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos)
                {
                    DataTable dtRecibidos = MetadatosSATBAL.ConsultarRecibidosBD(FechaInicial, FechaFinal, RFC, ConnectionString, specifyHours);
                    foreach (var Daily in ListDiario)
                    {
                        var filas = dtRecibidos.Select("Fecha = '" + Daily.Fecha.ToShortDateString() + "'");
                        if (filas.Length != 0)
                        {
                            Daily.CantidadRecibidosBD = Convert.ToInt32(filas[0]["cantidad"].ToString());
                        }

                        Daily.RfcReceptor = RFC;
                    }
                }

                return ListDiario;
            }
            catch (Exception error)
            {
                throw new Exception("CargarConteoComprobantes: " + error.Message);
            }
        }

        /// <summary>
        /// Picks, in list order, the days whose received metadata count and stored count differ. A
        /// day with no receiver RFC gets the company RFC first, so it can qualify.
        /// </summary>
        private List<DiarioRecibidos> CargarDiarioRecibidos(List<Diario> ListDiario, List<DiarioRecibidos> ListRecibidos, string RFC)
        {
            foreach (Diario daily in ListDiario)
            {
                if (string.IsNullOrWhiteSpace(daily.RfcReceptor))
                {
                    daily.RfcReceptor = RFC;
                }

                Global.Funciones.Log("Diario - Recibidos");
                Global.Funciones.Log($"Metadatos: {daily.CantidadRecibidoSAT} | DB: {daily.CantidadRecibidosBD}", "Diarios_Recibidos");

                // A difference in either direction counts, so 5 in metadata against 7 stored still
                // yields an entry.
                if (daily.CantidadRecibidoSAT != daily.CantidadRecibidosBD && daily.RfcReceptor == RFC)
                {
                    ListRecibidos.Add(new DiarioRecibidos(RFC, daily.Fecha));
                }
            }
            return ListRecibidos;
        }

        /// <summary>
        /// Same selection for issued invoices, except that a blank emitter RFC is not filled in, so
        /// such days are never picked.
        /// </summary>
        private List<DiarioEmitidos> CargarDiarioEmitidos(List<Diario> ListDiario, List<DiarioEmitidos> ListEmitidos, string RFC)
        {
            foreach (Diario daily in ListDiario)
            {
                Global.Funciones.Log("Diario - Emitidos");
                Global.Funciones.Log($"Metadatos: {daily.CantidadEmitidosSAT} | DB: {daily.CantidadEmitidosBD}", "Diarios_Emitidos");

                if (daily.CantidadEmitidosBD != daily.CantidadEmitidosSAT && daily.RfcEmisor == RFC)
                {
                    ListEmitidos.Add(new DiarioEmitidos(RFC, daily.Fecha));
                }
            }
            return ListEmitidos;
        }

        /// <summary>
        /// Carga la relación de las fechas para ser realizada la partición de la descarga de metadatos y comprobantes de acuerdo a los días de la lista de diarios emitidos con diferencias y en base al limite de días de respaldo configurado.
        /// </summary>
        /// <param name="ListEmitidos">Indica la lista de diarios emitidos que presenta una diferencia entre la cantidad de metadatos y la cantidad de comprobantes localizados en la base de datos.</param>
        /// <param name="ListSolicitudes">Indica la lista de fechas inicial y final vacía en donde se cargara la partición por días.</param>
        /// <param name="RFC">Indica el RFC que corresponde a la compañia que se verificará.</param>
        /// <returns>Retorna la lista de fechas donde se indican las fechas iniciales y finales en donde se especifica el rango de días de acuerdo a los días menos el limite de los días de respaldo configurado.</returns>
        private List<FechaSolicitudes> GetFechaSolicitudesxEmitidos(List<DiarioEmitidos> ListEmitidos, List<FechaSolicitudes> ListSolicitudes, string RFC)
        {
            try
            {
                int Num = 0;
                // A null or empty list returns ListSolicitudes untouched.
                if (ListEmitidos == null || ListEmitidos.Count == 0) return ListSolicitudes;

                DateTime FechaSolicitudInicial = ListEmitidos[Num].FechaEmision;
                DateTime FechaSolicitudFinal = ListEmitidos[Num].FechaEmision;
                TimeSpan ResultadoFechas = new TimeSpan();
                // Walks the days in order and adds a day to the current range while it is at most
                // DiasRespaldo (3) days after the previous one. A bigger gap closes the range and
                // opens a new one, and the last element closes the final range. Days 0, 1, 5 and 9
                // give gaps of 1, 4 and 4, so the ranges are [0,1], [5,5] and [9,9].
                for (int i = 0; i < ListEmitidos.Count; i++)
                {
                    if (i == ListEmitidos.Count - 1)
                    {
                        ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));
                    }
                    else
                    {
                        //Calcular las fechas para crear la solicitud
                        ResultadoFechas = (ListEmitidos[i + 1].FechaEmision - ListEmitidos[i].FechaEmision);
                        if (ResultadoFechas.Days <= DiasRespaldo)
                        {
                            FechaSolicitudFinal = ListEmitidos[i + 1].FechaEmision;
                        }
                        else
                        {
                            ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));

                            FechaSolicitudInicial = ListEmitidos[i + 1].FechaEmision;
                            FechaSolicitudFinal = FechaSolicitudInicial;
                        }

                    }
                }

                return ListSolicitudes;
            }
            catch (Exception error)
            {
                throw new Exception("GetFechaSolicitudesxEmitidos: " + error.Message);
            }
        }

        /// <summary>
        /// Calcula las fechas en las que deben de realizarse la descarga de metadatos o comprobantes.
        /// </summary>
        /// <param name="ListDiario">Indica la lista de días.</param>
        /// <param name="RFC">Indica el RFC que emitió o recibió las facturas.</param>
        /// <returns>Retorna la lista con los rangos de fechas en donde se especifica el rango de días de acuerdo a los días menos el limite de los días de respaldo configurado.</returns>
        private List<FechaSolicitudes> CalcularFechasEmitidos(List<Diario> ListDiario, string RFC)
        {
            try
            {
                List<DiarioEmitidos> ListEmitidos = new List<DiarioEmitidos>();

                foreach (Diario daily in ListDiario)
                {
                    // Picks mismatching issued days as CargarDiarioEmitidos does, then groups them
                    // exactly as GetFechaSolicitudesxEmitidos does.
                    if (daily.CantidadEmitidosBD != daily.CantidadEmitidosSAT && daily.RfcEmisor == RFC)
                    {
                        Global.Funciones.Log($"EMITIDOS METADATOS: {daily.CantidadEmitidosSAT}", "Porcentaje_Descarga");
                        Global.Funciones.Log($"EMITIDOS SAT : {daily.CantidadEmitidosBD}", "Porcentaje_Descarga");

                        ListEmitidos.Add(new DiarioEmitidos(RFC, daily.Fecha));
                    }
                }

                var ListSolicitudes = new List<FechaSolicitudes>();
                int Num = 0;

                if (ListEmitidos == null || ListEmitidos.Count == 0) return ListSolicitudes;

                DateTime FechaSolicitudInicial = ListEmitidos[Num].FechaEmision;
                DateTime FechaSolicitudFinal = ListEmitidos[Num].FechaEmision;
                TimeSpan ResultadoFechas = new TimeSpan();
                for (int i = 0; i < ListEmitidos.Count; i++)
                {

                    if (i == ListEmitidos.Count - 1)
                    {
                        ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));
                    }
                    else
                    {
                        //Calcular las fechas para crear la solicitud
                        ResultadoFechas = (ListEmitidos[i + 1].FechaEmision - ListEmitidos[i].FechaEmision);
                        if (ResultadoFechas.Days <= DiasRespaldo)
                        {
                            FechaSolicitudFinal = ListEmitidos[i + 1].FechaEmision;
                        }
                        else
                        {
                            ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));

                            FechaSolicitudInicial = ListEmitidos[i + 1].FechaEmision;
                            FechaSolicitudFinal = FechaSolicitudInicial;
                        }

                    }
                }

                return ListSolicitudes;
            }
            catch (Exception error)
            {
                throw new Exception("GetFechaSolicitudesxEmitidos: " + error.Message);
            }
        }

        /// <summary>
        /// Received counterpart of GetFechaSolicitudesxEmitidos: the same grouping over
        /// FechaRecibido, with the same merge rule.
        /// </summary>
        private List<FechaSolicitudes> GetFechaSolicitudesxRecibidos(List<DiarioRecibidos> ListRecibidos, List<FechaSolicitudes> ListSolicitudes, string RFC)
        {
            try
            {
                int Num = 0;
                if (ListRecibidos == null || ListRecibidos.Count == 0) return ListSolicitudes;

                DateTime FechaSolicitudInicial = ListRecibidos[Num].FechaRecibido;
                DateTime FechaSolicitudFinal = ListRecibidos[Num].FechaRecibido;

                TimeSpan ResultadoFechas = new TimeSpan();

                for (int i = 0; i < ListRecibidos.Count; i++)
                {

                    if (i == ListRecibidos.Count - 1)
                    {
                        ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));
                    }
                    else
                    {
                        //Calcular las fechas para crear la solicitud
                        ResultadoFechas = (ListRecibidos[i + 1].FechaRecibido - ListRecibidos[i].FechaRecibido);
                        // The gap is taken from TimeSpan.Days, so a gap of 3 days and 23 hours
                        // still counts as 3 and merges.
                        if (ResultadoFechas.Days <= DiasRespaldo)
                        {
                            FechaSolicitudFinal = ListRecibidos[i + 1].FechaRecibido;
                        }
                        else
                        {
                            ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));

                            FechaSolicitudInicial = ListRecibidos[i + 1].FechaRecibido;
                            FechaSolicitudFinal = FechaSolicitudInicial;
                        }

                    }
                }

                return ListSolicitudes;
            }
            catch (Exception error)
            {
                throw new Exception("GetFechaSolicitudesxEmitidos: " + error.Message);
            }
        }

        /// <summary>
        /// Obtiene las fechas en las que se tiene alguna no cuadratura para comprobantes recibidos.
        /// </summary>
        /// <param name="ListDiario">Indica la lista de días que fue utiliza en las validaciones.</param>
        /// <returns>Retorna la lista con los días en los que se detectó que existe una no cuadratura entre los metadatos y los comprobantes.</returns>
        private List<FechaSolicitudes> CalcularFechasRecibidos(List<Diario> ListDiario, string RFC)
        {
            try
            {
                List<DiarioRecibidos> dRecibidos = new List<DiarioRecibidos>();
                List<FechaSolicitudes> ListSolicitudes = new List<FechaSolicitudes>();

                foreach (Diario daily in ListDiario)
                {
                    // A blank receiver RFC is filled with the company RFC before the comparison,
                    // as in CargarDiarioRecibidos.
                    if (string.IsNullOrWhiteSpace(daily.RfcReceptor))
                    {
                        daily.RfcReceptor = RFC;
                    }

                    if (daily.CantidadRecibidoSAT != daily.CantidadRecibidosBD && daily.RfcReceptor == RFC)
                    {
                        Global.Funciones.Log($"RECIBIDOS METADATOS: {daily.CantidadRecibidoSAT}", "Porcentaje_Descarga");
                        Global.Funciones.Log($"RECIBIDOS SAT : {daily.CantidadRecibidosBD}", "Porcentaje_Descarga");

                        dRecibidos.Add(new DiarioRecibidos(RFC, daily.Fecha));
                    }
                }
                int Num = 0;

                if (dRecibidos == null || dRecibidos.Count == 0)
                    return ListSolicitudes;

                DateTime FechaSolicitudInicial = dRecibidos[Num].FechaRecibido;
                DateTime FechaSolicitudFinal = dRecibidos[Num].FechaRecibido;

                TimeSpan ResultadoFechas = new TimeSpan();
                for (int i = 0; i < dRecibidos.Count; i++)
                {
                    if (i == dRecibidos.Count - 1)
                    {
                        ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));
                    }
                    else
                    {
                        //Calcular las fechas para crear la solicitud
                        ResultadoFechas = (dRecibidos[i + 1].FechaRecibido - dRecibidos[i].FechaRecibido);
                        if (ResultadoFechas.Days <= DiasRespaldo)
                        {
                            FechaSolicitudFinal = dRecibidos[i + 1].FechaRecibido;
                        }
                        else
                        {
                            ListSolicitudes.Add(new FechaSolicitudes(FechaSolicitudInicial, FechaSolicitudFinal, RFC));

                            FechaSolicitudInicial = dRecibidos[i + 1].FechaRecibido;
                            FechaSolicitudFinal = FechaSolicitudInicial;
                        }

                    }
                }

                return ListSolicitudes;
            }
            catch (Exception error)
            {
                throw new Exception("GetFechaSolicitudesxEmitidos: " + error.Message);
            }
        }

        #endregion

        /// <summary>
        /// Procedimiento que realiza todo el proceso de metadatos como solicitudes, verificaciones y descarga de paquetes, ya sea para determinar la descarga de comprobantes o para descargar metadatos.
        /// </summary>
        private DataTable DescargarMetadatos(DateTime DateFechaInicial, DateTime DateFechaFinal, int ProjectID = 0)
        {
            try
            {
                //Se hace la solicitud para saber la cantidad que hay en Metadatos, se necesita Emitidos y Recibidos.
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_AnalisisMetadatos AnalisisMetadatos_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_AnalisisMetadatos(this.ConnectionString)
                {
                    ConnectionString = ConnectionString,
                    ExecutionPath = this.ExecutionPath
                };

                // Runs a metadata request for issued and then for received invoices over the
                // range. Each one is sent, verified once and downloaded, and both tables are
                // merged into the returned table. Each pass also adds its user request to
                // ListSolicitudUsuario for ImportacionMetadatos.
                Log("DescargarMetadatos...");
                this.EnvioSolicitudUsuario.ExecutionPath = this.ExecutionPath;

                //Creo las tablas que contendran los datos de Metadatos.
                DataTable dtEmitidos = new DataTable(),
                dtMetadatosCFDI = new DataTable();

                //Recorre las solicitudes de Emitidos y Recibidos de los CFDI.
                for (int i = 0; i < 2; i++)
                {
                    Log("armando la solicitud de usuario...");
                    // Pass 0 builds an issued request and pass 1 a received one, both in Usuario
                    // mode; this method keeps them in memory only.
                    var Solicitud = new CLS_SolicitudUsuario_Info
                    {
                        Fecha = DateTime.Now,
                        FechaInicial = DateFechaInicial,
                        FechaFinal = DateFechaFinal,
                        IdInterno = Guid.NewGuid().ToString(),
                        EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                        TipoSolicitud = "Metadatos",
                        TipoComprobante = i == 0 ? CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos : CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos,
                        ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.Usuario
                    };

                    //Prepara la solicitud para enviar a SAT
                    var Solicitud_Info = BuildSolicitudSAT(Solicitud, DateFechaInicial, DateFechaFinal);
                    // BuildSolicitudSAT does not set the project, so it is added here; that
                    // overload also needs CompaniaInfo loaded beforehand.
                    Solicitud_Info.ProjectId = ProjectID;

                    //Envia la solicitud
                    Log("envio de solicitud...");
                    AnalisisMetadatos_BAL.ExecEnviarSolicitud(Solicitud_Info);

                    // No status code after sending means the send did not go through, and the
                    // request's message becomes the error.
                    if (Solicitud_Info.CodEstatus == null)
                        throw new Exception(Solicitud_Info.Mensaje);

                    // A code containing 5003 is reported with the message asking for a shorter
                    // range.
                    if (Solicitud_Info.CodEstatus.Contains("5003"))
                        throw new Exception("La solicitud excede el limite de [comprobantes] comprobantes. Reduzca el rango de fechas.");

                    //Verificar solicitud
                    Log("Verificacion de solicitud...");
                    // Verification is asked for once, with no wait or retry, so a request that has
                    // no package ids yet fails the whole download.
                    var VerificacionInfo = AnalisisMetadatos_BAL.ExecVerificarSolicitud(Solicitud_Info);

                    if (VerificacionInfo == null || string.IsNullOrWhiteSpace(VerificacionInfo.IdsPaquete))
                        throw new Exception("No se obtuvo respuesta en VerificacionCFDI");

                    if (VerificacionInfo.Paquetes.Count <= 0)
                        throw new Exception("No se obtuvo respuesta en VerificacionCFDI");

                    //Descargar los paquetes
                    Log("Descargando paquetes...");
                    string fileURI = this.EnvioSolicitudUsuario.DownloadPackage(Solicitud_Info, VerificacionInfo);

                    if (string.IsNullOrEmpty(fileURI)) throw new Exception("Los metadatos no fueron descargados");

                    string un_Path = System.IO.Path.GetDirectoryName(fileURI);
                    // Files are loaded from the folder that holds the downloaded package.
                    dtEmitidos = this.EnvioSolicitudUsuario.LoadFiles(un_Path, 0);
                    // The first pass's table becomes the result and the second pass's table is
                    // merged into it; TotalComprobantes records each pass's own row count.
                    if (dtMetadatosCFDI == null || dtMetadatosCFDI.Rows.Count < 1)
                    {
                        Solicitud.TotalComprobantes = dtEmitidos.Rows.Count;
                        dtMetadatosCFDI = dtEmitidos;
                    }
                    else
                    {
                        Solicitud.TotalComprobantes = dtEmitidos.Rows.Count;
                        dtMetadatosCFDI.Merge(dtEmitidos);
                    }
                    this.ListSolicitudUsuario.Add(Solicitud);
                }

                return dtMetadatosCFDI;
            }
            catch (Exception error)
            {
                throw new Exception("DescargarMetadatos: " + error.Message);
            }
        }

        /// <summary>
        /// Crea la solicitud a enviar en base a la solicitud de usuario que llega en los parametros de ingreso.
        /// </summary>
        /// <param name="SolicitudUsuario">Indica la Solicitud de usuario que se genero previamente para utilizarla en la generación de la solicitud.</param>
        /// <param name="FechaInicial">Indica la fecha inicial.</param>
        /// <param name="FechaFinal">Indica la fecha final.</param>
        /// <returns>Regresa la solicitud para comunicarse con el SAT.</returns>
        private CLS_SolicitudInfo BuildSolicitudSAT(CLS_SolicitudUsuario_Info SolicitudUsuario, DateTime FechaInicial, DateTime FechaFinal)
        {
            try
            {
                // An issued request puts the company RFC as emitter with no receiver; a received
                // request does the reverse.
                return new CLS_SolicitudInfo
                {

                    IdSolicitudUsuario = SolicitudUsuario.IdInterno,
                    FechaSolicitud = DateTime.Now,
                    FechaInicial = FechaInicial,
                    FechaFinal = FechaFinal,
                    RFCSolicitante = this.CompaniaInfo.Rfc,
                    RFCEmisor = SolicitudUsuario.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? this.CompaniaInfo.Rfc : "",
                    RFCReceptor = SolicitudUsuario.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? "" : this.CompaniaInfo.Rfc,
                    Padre = ""
                };
            }
            catch (Exception error)
            {
                throw new Exception("BuildSolicitudSAT: " + error.Message);
            }
        }

        /// <summary>
        /// Procedimiento que realiza todo el proceso de metadatos como solicitudes, verificaciones y descarga de paquetes, ya sea para determinar la descarga de comprobantes o para descargar metadatos.
        /// </summary>
        public int DownloadAndImportMetadata(CLS_SolicitudUsuario_Info UserRequest)
        {
            try
            {
                // Returns the number of metadata rows imported, summed over any sub-ranges the
                // call splits into, or -1 when it gives up or fails. Every call, recursive ones
                // included, also appends its own result to MetadataResults.
                int result = 0;
                if (this.MetadataResults == null)
                {
                    this.MetadataResults = new List<int>();
                }

                // Each verification poll is saved through this BAL as a record.
                var verificacion_BAL = new CLS_Verificacion_BAL(this.ConnectionString);

                //Se hace la solicitud para saber la cantidad que hay en Metadatos, se necesita Emitidos y Recibidos.
                var AnalisisMetadatos_BAL = new CLS_AnalisisMetadatos(this.ConnectionString)
                {
                    ConnectionString = ConnectionString,
                    ExecutionPath = this.ExecutionPath
                };

                this.EnvioSolicitudUsuario.ExecutionPath = this.ExecutionPath;

                //Creo las tablas que contendran los datos de Metadatos.
                DataTable dtEmitidos = new DataTable("Metadata");
                // Prepares the table through EnvioSolicitudUsuario before any package is loaded.
                // The 5004 branch saves daily counts from this table when nothing is downloaded.
                this.EnvioSolicitudUsuario.CargarEstructuraTabla(dtEmitidos);

                // The one-argument BuildSolicitudSAT loads CompaniaInfo when it is missing and
                // carries over the request's project id.
                var solicitudInfo = this.BuildSolicitudSAT(UserRequest);

                // Sends the request only while it has no status code yet.
                if (string.IsNullOrWhiteSpace(solicitudInfo.CodEstatus))
                {
                    AnalisisMetadatos_BAL.ExecEnviarSolicitud(solicitudInfo);
                }

                CLS_VerificacionInfo EntonRespuesta = new CLS_VerificacionInfo();
                while (EntonRespuesta.EstatusAuditaNET != SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada
                    && EntonRespuesta.EstatusAuditaNET != SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Rechazada)
                {
                    // Polls once per second; each poll records the verification and updates the
                    // request's CFDI count.
                    Thread.Sleep(1000);
                    EntonRespuesta = AnalisisMetadatos_BAL.ExecVerificarSolicitud(solicitudInfo);

                    // Codes 300 to 305 on the request end the polling with an exception that
                    // carries the request's message; the outer catch turns it into -1.
                    if (solicitudInfo.CodEstatus == "300" || solicitudInfo.CodEstatus == "301" || solicitudInfo.CodEstatus == "302"
                        || solicitudInfo.CodEstatus == "303" || solicitudInfo.CodEstatus == "304" || solicitudInfo.CodEstatus == "305")
                    {
                        throw new Exception(solicitudInfo.Mensaje ?? "");
                    }

                    //Guardar los datos de la verificación en tabla para registro.
                    EntonRespuesta.Id = verificacion_BAL.SaveVerificacionInfo(EntonRespuesta);

                    solicitudInfo.NumVerificaciones++;
                    solicitudInfo.NumeroCFDIs = EntonRespuesta.NumeroCFDIs;

                    if (EntonRespuesta.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada
                        || EntonRespuesta.EstatusAuditaNET == SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Rechazada)
                    {
                        break;
                    }

                    // For historics, a request that SAT no longer accepts or processes is resubmitted
                    // as a new SAT request with its counters reset; one still accepted or in process
                    // goes on as the other requests do.
                    if (!EntonRespuesta.EstatusAuditaNET.Equals(SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada) && UserRequest.IsAHistoric
                        && EntonRespuesta.EstatusAuditaNET != SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Aceptada && EntonRespuesta.EstatusAuditaNET != SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.EnProceso)
                    {
                        solicitudInfo.CodEstatus = string.Empty;
                        solicitudInfo.IdSolicitud = string.Empty;
                        solicitudInfo.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Nueva;
                        solicitudInfo.NumVerificaciones = 0;
                        AnalisisMetadatos_BAL.ExecEnviarSolicitud(solicitudInfo);
                        continue;
                    }

                    // A scheduled request that is neither a check nor a historic gives up with -1
                    // on its fourth poll without a final status.
                    if (solicitudInfo.NumVerificaciones == 4 && UserRequest.IsScheduled && !UserRequest.IsACheck && !UserRequest.IsAHistoric)
                    {
                        this.MetadataResults.Add(-1);
                        return -1;
                    }

                    // A count of -1 ends check and historic requests with -1; other requests just
                    // keep polling.
                    if (EntonRespuesta.NumeroCFDIs.Equals(-1))
                    {
                        //La solicitud usuario excedió el limite de CFDIs para poder ser descargada.
                        //Cuando se trata de descargas checkPoint o históricos, se regresa mensaje de error.
                        //En caso contrario, la descarga se realiza dividiendo los días de la solicitud en mitados.
                        if (UserRequest.IsACheck || UserRequest.IsAHistoric)
                        {
                            this.MetadataResults.Add(-1);
                            return -1;
                        }
                    }
                }

                // After polling, status codes 5003, 5002, 5008 and 5009 split the range in two
                // through RecalculateDates. Each half is downloaded as a clone of the user request
                // with its own IdInterno.
                if (EntonRespuesta.CodEstatus == "5003" || EntonRespuesta.CodEstatus == "5002"
                    || EntonRespuesta.CodEstatus == "5008" || EntonRespuesta.CodEstatus == "5009")
                {
                    var dates = this.RecalculateDates(solicitudInfo.FechaInicial, solicitudInfo.FechaFinal);
                    foreach (DateRange itemm in dates)
                    {
                        var clone = UserRequest.Clone() as CLS_SolicitudUsuario_Info;
                        clone.IdInterno = Guid.NewGuid().ToString();
                        clone.FechaInicial = itemm.StartDate;
                        clone.FechaFinal = itemm.EndDate;

                        // Each half may split again under the same codes, and its count is added
                        // to result.
                        result += DownloadAndImportMetadata(clone);
                    }
                }

                // The request is marked Finalizado, saved locally and downloaded, with its final
                // verification recorded, only when both the verification and the request report
                // 5000.
                if (EntonRespuesta.CodEstatus == "5000" && solicitudInfo.CodEstatus == "5000")
                {
                    //actualizar el estatus de la solicitud de usuario.
                    solicitudInfo.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado;
                    solicitudInfo.Mensaje = "Solicitud Finalizada";
                    solicitudInfo.NumeroCFDIs = EntonRespuesta.NumeroCFDIs;
                    var solicitudSQL = new CLS_Solicitud_BAL(this.ConnectionString);
                    solicitudSQL.Save(solicitudInfo);

                    EntonRespuesta.EstatusAuditaNET = SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Finalizado;
                    EntonRespuesta.EstadoSolicitud = string.Format("{0}", (int)EntonRespuesta.EstatusAuditaNET);
                    EntonRespuesta.Mensaje = "Solicitud Finalizada";
                    EntonRespuesta.Id = verificacion_BAL.SaveVerificacionInfo(EntonRespuesta);

                    string fileURI = string.Empty;
                    try
                    {
                        fileURI = this.EnvioSolicitudUsuario.DownloadPackage(solicitudInfo, EntonRespuesta);
                    }
                    catch (Exception ex)
                    {
                        // A message containing 404 gets one more attempt after 15 seconds. Any
                        // other error, or a second failure, goes to the outer catch and gives -1.
                        if (ex.Message.Contains("404"))
                        {
                            Thread.Sleep(1000 * 15);
                            fileURI = this.EnvioSolicitudUsuario.DownloadPackage(solicitudInfo, EntonRespuesta);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    if (String.IsNullOrWhiteSpace(fileURI))
                    {
                        throw new Exception("Los metadatos no fueron descargados");
                    }

                    string un_Path = System.IO.Path.GetDirectoryName(fileURI);
                    dtEmitidos = this.EnvioSolicitudUsuario.LoadFiles(un_Path, 0);

                    //Verificar si es un historico
                    if (UserRequest.IsAHistoric)
                    {
                        // Historic requests go to the historic metadata store and skip the daily
                        // counts. Other requests are imported into the metadata tables, and their
                        // daily counts are saved against the user request.
                        var bal = new CLS_MetadatosHistoricos_BAL(this.ConnectionString);
                        bal.ImportHistoricMetadata(dtEmitidos, UserRequest.IdProject);
                    }
                    else
                    {
                        //Importar metadatos al DB
                        MetadatosSATBAL.ImportMetadata(dtEmitidos, UserRequest.IdProject);

                        this.EnvioSolicitudUsuario.SaveCfdiDiario(dtEmitidos, UserRequest, true);
                    }

                    // result already holds the totals of any split halves, and this package's row
                    // count is added to it.
                    result += dtEmitidos.Rows.Count;
                    dtEmitidos.Clear();
                    dtEmitidos.Dispose();
                }

                // A historic request that gets 5004 saves nothing and returns 0.
                if (EntonRespuesta.CodEstatus == "5004" && !UserRequest.IsAHistoric)
                {
                    //No se encontraron registros, esto significaria que el total en metadatos es de cero.
                    //Asumimos que aunque no encontraron resultados si pudimos realizar la consulta a SAT.
                    this.EnvioSolicitudUsuario.SaveCfdiDiario(dtEmitidos, UserRequest, true);
                    dtEmitidos.Clear();
                    dtEmitidos.Dispose();
                }

                this.MetadataResults.Add(result);
                return result;
            }
            catch (Exception error)
            {
                // Failures are logged under DownloadAndImportMetadata-Checks- plus the project id
                // for check requests, and under -Historics- plus the project id for all others.
                // They are then reported as -1 instead of being thrown.
                var projectId = UserRequest.IdProject;
                var fileName = string.Format("DownloadAndImportMetadata-Historics-{0}", projectId);
                if (UserRequest.IsACheck)
                {
                    fileName = string.Format("DownloadAndImportMetadata-Checks-{0}", projectId);
                }

                SATProcessCore.Global.Funciones.Log("DownloadAndImportMetadata: " + error.Message, fileName);

                this.MetadataResults.Add(-1);
                return -1;
            }
        }

        /// <summary>
        /// Crea la solicitud a enviar en base a la solicitud de usuario que llega en los parametros de ingreso.
        /// </summary>
        /// <param name="SolicitudUsuario">Indica la Solicitud de usuario que se genero previamente para utilizarla en la generación de la solicitud.</param>
        /// <returns>Regresa la solicitud para comunicarse con el SAT.</returns>
        private CLS_SolicitudInfo BuildSolicitudSAT(CLS_SolicitudUsuario_Info SolicitudUsuario)
        {
            try
            {
                // Loads company data on first use, so this overload works even before any run has
                // set CompaniaInfo.
                if (CompaniaInfo == null)
                {
                    this.CompaniaInfo = this.CompaniaBAL.GetCompaniaInfo();
                }

                return new CLS_SolicitudInfo
                {
                    IdSolicitudUsuario = SolicitudUsuario.IdInterno,
                    FechaSolicitud = DateTime.Now,
                    FechaInicial = SolicitudUsuario.FechaInicial,
                    FechaFinal = SolicitudUsuario.FechaFinal,
                    RFCSolicitante = this.CompaniaInfo.Rfc,
                    RFCEmisor = SolicitudUsuario.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? this.CompaniaInfo.Rfc : "",
                    RFCReceptor = SolicitudUsuario.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? "" : this.CompaniaInfo.Rfc,
                    TipoSolicitud = "Metadatos",
                    ProjectId = SolicitudUsuario.IdProject,
                    Padre = ""
                };
            }
            catch (Exception error)
            {
                throw new Exception("BuildSolicitudSAT: " + error.Message);
            }
        }

        /// <summary>
        /// Divide las fechas de la solicitud en rangos, en base al resultado de dividir un rango de fechas entre 2.
        /// </summary>
        /// <param name="InitialDate">Fecha inicial a partir de la que se realiza el cálculo.</param>
        /// <param name="FinalDate">Fecha final a partir de la que se realiza el cálculo.</param>
        /// <returns>Lista de DateRange con las fechas resultantes.</returns>
        private List<DateRange> RecalculateDates(DateTime InitialDate, DateTime FinalDate)
        {
            try
            {
                //Guarda las fechas del rango
                List<DateRange> newDateList = new List<DateRange>();

                // Asks SplitDate for two parts in GlobalSeparation mode. Each returned row holds a
                // start in column 0 and an end in column 1, parsed back from their text.
                DataTable dates = Funciones.SplitDate(
                    InitialDate,
                    FinalDate,
                    2,
                    Funciones.eSplitDateMode.GlobalSeparation);

                foreach (DataRow row in dates.Rows)
                {
                    newDateList.Add(new DateRange(Convert.ToDateTime(row[0].ToString()), Convert.ToDateTime(row[1].ToString())));
                }

                return newDateList;
            }
            catch (Exception error)
            {
                throw new Exception("RecalculateDates: " + error.Message);
            }
        }

        /// <summary>
        /// Builds, without saving, one CFDI SAT request per date range; null or empty Dates gives
        /// an empty list. RFCEmisor is set only for Emitidos and RFCReceptor only for Recibidos.
        /// </summary>
        private List<CLS_SolicitudInfo> GenerateSATRequests(CLS_SolicitudUsuario_Info UserRequest, List<FechaSolicitudes> Dates)
        {
            List<CLS_SolicitudInfo> Requests = new List<CLS_SolicitudInfo>();
            if (Dates == null || Dates.Count < 1)
            {
                return Requests;
            }
            else
            {
                foreach (FechaSolicitudes item in Dates)
                {
                    var solicitudInfo = new CLS_SolicitudInfo
                    {
                        IdSolicitudUsuario = UserRequest.IdInterno,
                        FechaSolicitud = DateTime.Now,
                        FechaInicial = item.FechaInicial,
                        FechaFinal = item.FechaFinal,
                        RFCSolicitante = this.CompaniaInfo.Rfc,
                        RFCEmisor = UserRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? this.CompaniaInfo.Rfc : string.Empty,
                        RFCReceptor = UserRequest.TipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos ? this.CompaniaInfo.Rfc : string.Empty,
                        TipoSolicitud = "CFDI",
                        ProjectId = UserRequest.IdProject
                    };

                    Requests.Add(solicitudInfo);
                }
                return Requests;
            }
        }

        /// <summary>
        /// Writes each day's Diferencia, the metadata count minus the stored count for the
        /// direction, and returns their sum. Days with more stored than metadata offset missing
        /// ones: differences of 2 and −2 give 0, which callers read as nothing missing.
        /// </summary>
        private int TotalMissing(List<Diario> ListDiario, CLS_SolicitudUsuario_Info.Tipo_Comprobante tipoComprobante)
        {
            if (tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos)
            {
                ListDiario.ForEach(x => x.Diferencia = x.CantidadEmitidosSAT - x.CantidadEmitidosBD);
            }
            else
            {
                ListDiario.ForEach(x => x.Diferencia = x.CantidadRecibidoSAT - x.CantidadRecibidosBD);
            }

            return ListDiario.Sum(x => x.Diferencia);
        }

        /// <summary>
        /// Collects the distinct UUIDs of the metadata rows reported as missing for the direction.
        /// Any error returns the UUIDs gathered so far instead of throwing.
        /// </summary>
        private List<string> GetMissingUUIDs(DateTime startDate, DateTime endDate, CLS_SolicitudUsuario_Info.Tipo_Comprobante tipoComprobante, string RFC)
        {
            List<string> UUIDs = new List<string>();

            try
            {
                DataTable dtUUIDsByMetadata = new DataTable();
                if (tipoComprobante == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos)
                {
                    dtUUIDsByMetadata = MetadatosSATBAL.GetMissingEmitedUUIDs(startDate, endDate, RFC);
                }
                else
                {
                    dtUUIDsByMetadata = MetadatosSATBAL.GetMissingReceivedUUIDs(startDate, endDate, RFC);
                }

                foreach (DataRow row in dtUUIDsByMetadata.Rows)
                {
                    string UUID = Convert.ToString(row["UUID"]);

                    // Duplicates are dropped by a Contains check, which keeps the order in which
                    // UUIDs were first seen.
                    if (!UUIDs.Contains(UUID))
                    {
                        UUIDs.Add(UUID);
                    }
                }

                dtUUIDsByMetadata?.Clear();
                dtUUIDsByMetadata?.Dispose();

                return UUIDs;
            }
            catch (Exception)
            {
                return UUIDs;
            }
        }

        /// <summary>
        /// Obtiene el mícro cálculo del total de comprobantes para la solicitud usuario específica.
        /// </summary>
        /// <param name="centralUserRequest">Solicitud usuario que nos brinda la información del mícro cálculo.</param>
        /// <returns>El total de comprobantes que nos dice el conteo de metadatos vs el conteo de comprobantes.</returns>
        public int GetTotalMissingInvoices(CLS_SolicitudUsuario_Info centralUserRequest)
        {
            try
            {
                // Same counting sequence as ValidateMissingInvoices, ending with the net gap and
                // downloading nothing. Errors are rethrown with the original kept as the inner
                // exception.
                this.CompaniaInfo = this.CompaniaBAL.GetCompaniaInfo();

                var ListDiario = new List<Diario>();
                var tipoComprobante = centralUserRequest.TipoComprobante;
                var rfcAnterior = this.CompaniaInfo.Rfc;
                var startDate_ = centralUserRequest.FechaInicial;
                var endDate_ = centralUserRequest.FechaFinal;
                var diffDays = (endDate_ - startDate_).Days;

                ListDiario = this.CargarListaDiario(startDate_, diffDays, ListDiario);
                ListDiario = this.CargarConteoMetadatos(ListDiario, tipoComprobante, rfcAnterior, startDate_, endDate_, true);
                ListDiario = this.CargarConteoComprobantes(ListDiario, tipoComprobante, rfcAnterior, startDate_, endDate_, true);

                return TotalMissing(ListDiario, tipoComprobante);
            }
            catch (Exception error)
            {
                throw new Exception($"GetTotalMissingInvoices: {error.Message}", error);
            }
        }

        #region RepasoPorCantidades
        /// <summary>
        /// Sends a notification that a check could not be balanced. It gives the check type, the
        /// direction, the company name, the range and the missing count; any failure is only
        /// written to the trace.
        /// </summary>
        public void SendAlertForIncompleteInvoices(CLS_SolicitudUsuario_Info solicitudesUsuario, int totalMissingInvoices)
        {
            try
            {
                var repaso_BAL = new CLS_Repaso_BAL(_ConnectionStringCentral);
                var repasoInfo = repaso_BAL.GetEntityObject(solicitudesUsuario.IdRepaso);

                var compania = CompaniaBAL.GetCompaniaInfo();
                // Here NombreComercial is preferred, the reverse of the other company-name choices
                // in this class.
                string valueName = string.IsNullOrWhiteSpace(compania.NombreComercial) ? compania.RazonSocial : compania.NombreComercial;

                var not_BAL = new LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer.CLS_Notifications_BAL();
                // StartProcess opens the notification and EndProcess closes it with the result, so
                // the two calls enclose the building of the message.
                var startProcess = not_BAL.StartProcess();
                var resultados = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks.CLS_ResultadoProceso_Info("DOWNLOAD_RECEIPTS_REVIEWS");

                var builder = new System.Text.StringBuilder();
                builder.AppendLine($"El repaso {repasoInfo.TipoRepaso} de {solicitudesUsuario.TipoComprobante} en [{valueName}]");
                builder.AppendLine($"del " + solicitudesUsuario.FechaInicial.ToString("dd-MM-yyyy HH:mm:ss") +
                    " al " + solicitudesUsuario.FechaFinal.ToString("dd-MM-yyyy HH:mm:ss"));
                builder.AppendLine("no se logro cuadrar.");
                builder.AppendLine($"Hacen falta: {totalMissingInvoices} comprobantes");

                resultados.Description = "SatProcess Notificación de Cuadres";
                resultados.Data0 = "Descarga de comprobantes";
                resultados.Data1 = builder.ToString();

                not_BAL.EndProcess(startProcess, resultados);
            }
            catch (Exception error)
            {
                System.Diagnostics.Trace.WriteLine(error.Message);
            }
        }
        #endregion

        #region ValidateMissingInvoices

        /// <summary>
        /// Keeps ranges whose metadata total is below 200000. A range of at most one day is cut
        /// into totalInvoice / 200000 parts in SameMonthSeparation mode. A longer range is halved
        /// in GlobalSeparation mode, and each half is checked again until it fits or reaches one
        /// day.
        /// </summary>
        public List<FechaSolicitudes> VerifyDates(
            List<FechaSolicitudes> datesOfRequests,
            List<Diario> dailys,
            CLS_SolicitudUsuario_Info.Tipo_Comprobante invoiceType)
        {
            try
            {
                int maxInvoicesSAT = 200000;

                var newDatesOfRequest = new List<FechaSolicitudes>();

                foreach (var datesOfRequest in datesOfRequests)
                {
                    // At most one day means the range plus one second spans no more than one whole
                    // day; 00:00 to 23:59:59 on the same day qualifies.
                    bool validateDates = (datesOfRequest.FechaFinal.AddSeconds(1) - datesOfRequest.FechaInicial).Days <= 1;
                    var pending = dailys.Where(x => x.Fecha >= datesOfRequest.FechaInicial.Date && x.Fecha <= datesOfRequest.FechaFinal.Date).ToList();
                    int totalInvoice = invoiceType == CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos ? pending.Sum(x => x.CantidadEmitidosSAT) : pending.Sum(x => x.CantidadRecibidoSAT);

                    // For example, a 10-day range holding 500000 is halved, and each half is
                    // checked against its own days only; a half holding 150000 is then kept as it
                    // is.
                    if (totalInvoice < maxInvoicesSAT)
                    {
                        newDatesOfRequest.Add(datesOfRequest);
                        continue;
                    }

                    var mode = validateDates ? Funciones.eSplitDateMode.SameMonthSeparation : Funciones.eSplitDateMode.GlobalSeparation;
                    // Integer division: a one-day range holding 450000 gives 2 parts, and exactly
                    // 200000 gives 1.
                    int parts = validateDates ? totalInvoice / maxInvoicesSAT : 2;

                    foreach (DataRow data in Funciones.SplitDate(datesOfRequest.FechaInicial, datesOfRequest.FechaFinal, parts, mode).Rows)
                    {
                        var initialDate = Convert.ToDateTime(data[0].ToString());
                        var endDate = Convert.ToDateTime(data[1].ToString());
                        var newDatesOfRequests = new FechaSolicitudes { FechaInicial = initialDate, FechaFinal = endDate, RfcReceptor = datesOfRequest.RfcReceptor };

                        if (validateDates)
                        {
                            newDatesOfRequest.Add(newDatesOfRequests);
                            continue;
                        }

                        // The recursive call receives only the days already inside the parent
                        // range.
                        newDatesOfRequest.AddRange(this.VerifyDates(new List<FechaSolicitudes> { newDatesOfRequests }, pending, invoiceType));
                    }
                }

                return newDatesOfRequest;

            }
            catch (Exception ex)
            {
                throw new Exception("VerifyDates: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds and saves a web-scraping CFDI SAT request that summarizes a download over the
        /// whole user request range, and returns it with its saved id.
        /// </summary>
        private CLS_SolicitudInfo CreateAndSaveSatRequest(
            CLS_SolicitudUsuario_Info userRequest,
            string rfc,
            bool isEmited,
            int totalDownloaded,
            int totalMetadata,
            SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType downType = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadType.ByUUIDs)
        {
            // Percentage downloaded, rounded to 2 places: 45 of 50 gives 90. 0 of 0 is NaN and
            // becomes 0, while any amount downloaded against 0 listed is infinite and, like any
            // value over 100, becomes 100.
            double calculo = Math.Round(((totalDownloaded * 100.0) / (totalMetadata)), 2);
            calculo = calculo > 100 ? 100 : double.IsNaN(calculo) ? 0 : calculo;
            // Success needs exactly 100 after capping; 99.99 still counts as a failure, with code
            // 999 and status Rechazada, while a success gets 5000 and Recuperado.
            bool success = calculo == 100;
            // On failure the missing count is metadata minus downloaded, never below zero; 45 of
            // 50 leaves 5.
            int totalMissings = !success ? totalMetadata - totalDownloaded : 0;
            totalMissings = totalMissings < 0 ? 0 : totalMissings;

            var satRequest = new CLS_SolicitudInfo
            {
                IdSolicitud = Guid.NewGuid().ToString(),
                CodEstatus = success ? "5000" : "999",
                EstatusAuditaNET = success ?
                    SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Recuperado :
                    SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Rechazada,
                IdSolicitudUsuario = userRequest.IdInterno,
                TipoSolicitud = "CFDI",
                FechaSolicitud = Global.Funciones.GetDateTimeNow(),
                FechaInicial = userRequest.FechaInicial,
                FechaFinal = userRequest.FechaFinal,
                SplitByMetadata = true,
                ByWebScraping = true,
                RFCSolicitante = rfc,
                RFCEmisor = isEmited ? rfc : string.Empty,
                RFCReceptor = isEmited ? string.Empty : rfc,
                DownloadMethod = SATProcessCore.EntityObjects.Enums.GlobalEnums.DownloadMethod.WebScraping,
                DownloadType = downType,
                DownloadedInvoices = $"{totalDownloaded}",
                DownloadedMetadata = $"{totalMetadata}",
                InvoicesVsMetadataValidation = CLS_Solicitud_BAL.GetValidationMessage(totalDownloaded, totalMetadata),
                ImportationPercentage = $"{calculo} %",
                Mensaje = success ? $"Solicitud descargada por Web Scraping ({downType})" : $"No se pudieron descargar {totalMissings} CFDI(s)",
                NumeroCFDIs = totalMetadata
            };

            // Saved with _ConnectionString, the company database, and the returned id is set on
            // the request that is handed back.
            satRequest.Id = new CLS_Solicitud_BAL(this._ConnectionString).Save(satRequest);

            return satRequest;
        }
        #endregion
    }
    #endregion
}
