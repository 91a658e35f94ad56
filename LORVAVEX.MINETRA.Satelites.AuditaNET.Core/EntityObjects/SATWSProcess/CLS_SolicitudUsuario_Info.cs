/*
 * Holds one user download request: invoice direction, date range, send mode, progress, scheduling
 * flags, and both EstatusSolicitud and the internal Status, plus the database column name for each
 * stored property. Setting EstatusSolicitud to a different value stamps LastStatusUpdate with the
 * time from SATProcessCore's Funciones.GetDateTimeNow, so status and timestamp move together;
 * assigning the same value leaves the timestamp alone. Clone gives a field-by-field copy. The
 * nested enums set the integers stored for direction, mode, status, review cycle, priority and
 * internal stage, and several of them give two names to one value.
 */
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Global;
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    // The service's Funciones, which AuditaNET.Core's namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones would hide here.
    using Funciones = SATProcessCore.Global.Funciones;

    public class CLS_SolicitudUsuario_Info : ICloneable
    {
        #region Constructores
        public CLS_SolicitudUsuario_Info()
        {
            
        }
        #endregion

        #region Propiedades
        public int Id { get; set; }
        public string IdInterno { get; set; }
        public DateTime Fecha { get; set; }
        public Tipo_Comprobante TipoComprobante { get; set; }
        public string TipoSolicitud { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public Modo_Envio ModoEnvio { get; set; }
        /// <summary>
        /// Backing field for EstatusSolicitud; it starts at 0, which is Procesando, so assigning
        /// Procesando (or its alias Pendiente) to a new object does not stamp LastStatusUpdate.
        /// </summary>
        private Estatus_Solicitud _RequestStatus;
        public Estatus_Solicitud EstatusSolicitud
        {
            get
            {
                return _RequestStatus;
            }
            // The comparison is by numeric value: going from Procesando to Pendiente is no change,
            // while going from Procesando (0) to Completado (2) sets LastStatusUpdate before the
            // new value is stored.
            set
            {
                if (_RequestStatus != value)
                {
                    LastStatusUpdate = Funciones.GetDateTimeNow();
                }
                _RequestStatus = value;
            }
        }

        public int TotalComprobantes { get; set; }
        public int IdProject { get; set; }
        public string Mensaje { get; set; }
        public bool Metadatos { get; set; }
        public bool CFDI { get; set; }
        public bool CheckMetadatos { get; set; }
        public bool CheckCFDI { get; set; }
        public bool CheckSolicitudesSAT { get; set; }
        public double PorcentajeDescarga { get; set; }
        public String NombreProyecto { get; set; }
        public Tipo_Repaso TipoRepaso { get; set; }
        public int IdRepaso { get; set; }
        public Boolean IsACheck { get; set; }
        public Boolean IsAHistoric { get; set; }
        public int AnalysisID { get; set; }
        /// <summary>
        /// Written by the EstatusSolicitud setter on each real change but also publicly settable;
        /// assigning it after EstatusSolicitud keeps the assigned time, while assigning it before
        /// lets a later status change overwrite it.
        /// </summary>
        public DateTime LastStatusUpdate { get; set; }
        public bool IsScheduled { get; set; } //Es una solicitud agendada?
        public bool IsRescheduled { get; set; } //Es una solicitud reagendada?
        public int ScheduledDocumentID { get; set; }
        public string ParentUserRequest { get; set; }
        public bool DownloadedMetadata { get; set; }

        public bool ByWebScraping { get; set; }//Se ejecutó la descarga por webScraping
        
        /// <summary>
        /// Starts as the text "NA" rather than null until a caller sets a figure.
        /// </summary>
        public string GlobalPercentage { get; set; } = "NA";

        public DateTime ProcessingStartDate { get; set; }
        public RequestPriority Priority { get; set; } //Nivel de urgencia de la solicitud. Ej: Alta, Media, Baja
        public InternalStatus Status { get; set; }
        public GlobalEnums.DownloadMethod DownloadMethod { get; set; }
        public GlobalEnums.DownloadType DownloadType { get; set; }
        public bool Processing { get; set; }
        #endregion

        /// <summary>
        /// MemberwiseClone copies fields directly, including _RequestStatus, so the setter does not
        /// run and the copy keeps the source's LastStatusUpdate; the result comes back typed as
        /// object and needs a cast.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone() as CLS_SolicitudUsuario_Info;
        }

        #region Nombres de los Campos
        //Nombres de los campos en la BBDD
        public class FieldNames
        {
            /// <summary>
            /// Property Id is stored in column NUM_DOC and IdProject in idProyecto; Status uses the
            /// column InternalStatus, and the other constants repeat their property's name.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string IdInterno = "IdInterno";
            public const string Fecha = "Fecha";
            public const string TipoComprobante = "TipoComprobante";
            public const string TipoSolicitud = "TipoSolicitud";
            public const string FechaInicial = "FechaInicial";
            public const string FechaFinal = "FechaFinal";
            public const string ModoEnvio = "ModoEnvio";
            public const string TotalComprobantes = "TotalComprobantes";
            public const string EstatusSolicitud = "EstatusSolicitud";
            public const string Mensaje = "Mensaje";
            public const string Metadatos = "Metadatos";
            public const string CFDI = "CFDI";
            public const string CheckMetadatos = "CheckMetadatos";
            public const string CheckCFDI = "CheckCFDI";
            public const string CheckSolicitudesSAT = "CheckSolicitudesSAT";
            public const string PorcentajeDescarga = "PorcentajeDescarga";
            public const string idProyecto = "idProyecto";
            public const string NombreProyecto = "NombreProyecto";
            public const string TipoRepaso = "TipoRepaso";
            public const string IdRepaso = "IdRepaso";
            public const string IsACheck = "IsACheck";
            public const string IsAHistoric = "IsAHistoric";
            public const string AnalysisID = "AnalysisID";
            public const string LastStatusUpdate = "LastStatusUpdate";
            public const string IsScheduled = "IsScheduled";
            public const string IsRescheduled = "IsRescheduled";
            public const string ScheduledDocumentID = "ScheduledDocumentID";
            public const string ParentUserRequest = "ParentUserRequest";
            public const string DownloadedMetadata = "DownloadedMetadata";

            public const string ByWebScraping = "ByWebScraping";
            public const string ProcessingStartDate = "ProcessingStartDate";
            public const string Priority = "Priority";
            public const string InternalStatus = "InternalStatus";
            public const string GlobalPercentage = "GlobalPercentage";
            public const string DownloadMethod = "DownloadMethod";
            public const string DownloadType = "DownloadType";
        }
        #endregion

        #region Enums
        public enum Tipo_Comprobante
        {
            Emitidos = 0,
            Recibidos = 1,
            Emitidos_Recibidos = 2
        }

        public enum Tipo_Solicitud
        {
            Metadatos = 0,
            CFDI = 1
        }

        public enum Modo_Envio
        {
            /// <summary>
            /// Usuario is 0 and therefore the ModoEnvio of a new instance until it is set.
            /// </summary>
            Usuario = 0,
            ServerZero = 1,
            AuditaNetService = 2
        }

        /// <summary>
        /// Because Pendiente and Rescheduled share values with Procesando and Reagendada, a stored
        /// 0 or 5 reads back as one value under two names and Enum.ToString may print either;
        /// compare statuses by value, not by name.
        /// </summary>
        public enum Estatus_Solicitud
        {
            Procesando = 0,
            Detenido = 1,
            Completado = 2,
            EnEspera = 3,
            EnEsperaDeRecursosDisponibles = 4,
            Reagendada = 5,
            EsperandoMetadatos = 6,
            // Names the data layer uses: the same states as Procesando and Reagendada, and three more.
            Pendiente = Procesando,
            Rescheduled = Reagendada,
            Cancelado = 7,
            Error = 8,
            Aborted = 9,
        }

        public enum Tipo_Repaso
        {
            /// <summary>
            /// Ninguno is 0, so TipoRepaso reads Ninguno on a new instance until it is set.
            /// </summary>
            Ninguno = 0,
            Mensual = 1,
            Especial = 2,
            Semanal = 3
        }

        //Prioridad de la solicitud por agendar
        public enum RequestPriority
        {
            /// <summary>
            /// Values rise with urgency from None 0 to High 3, so a numeric test such as Priority
            /// &gt; RequestPriority.Medium picks only High.
            /// </summary>
            None = 0, //Ninguna
            Low = 1, //Baja
            Medium = 2, //Media
            High = 3 //Alta
        }
        #endregion

        #region Enums
        /// <summary>
        /// The trailing aliases share values with earlier members, so ReadyForProcessing,
        /// ReadyForReview and ReadyForProcess are all 3 and cannot be told apart once stored.
        /// </summary>
        public enum InternalStatus
        {
            Unknown = 0,
            DownloadInvoicesFirst = 1,
            ReadyForDownloadMetadata = 2,
            ReadyForProcess = 3,
            InternalError = 4,
            Done = 5,
            // Metadata downloaded, waiting for the monitor to check it (VerifyUserRequests); and the
            // names other callers give to the states above.
            WaitingForReview = 6,
            RequestDownloaded = WaitingForReview,
            ReadyForProcessing = ReadyForProcess,
            ReadyForReview = ReadyForProcess,
            ReadyForMetadata = ReadyForDownloadMetadata
        }
        #endregion
    }

}
