using System;

namespace SATProcessCore.BusinessLayer.Service
{
    /// <summary>
    /// Represents the settings of a project
    /// </summary>
    public class ProjectSettings
    {
        #region Properties

        /// <summary>
        /// Gets or sets the project id
        /// </summary>
        public int ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the project connection
        /// </summary>
        public string EbookConnectionString { get; set; }

        /// <summary>
        /// Get or sets a flag indicating if we are using an azure storage connection
        /// </summary>
        public bool IsThereConnectionAzureBlob { get; set; }

        /// <summary>
        /// Gets or sets the smart engine BAL
        /// </summary>
        public SATWSProcess.CLS_smartEngineBAL SmartEngine { get; set; }

        /// <summary>
        /// Gets or sets the request BAL
        /// </summary>
        public SATWSProcess.CLS_Solicitud_BAL Solicitud_BAL { get; set; }

        /// <summary>
        /// Gets or sets the central request BAL
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_SolicitudUsuario_BAL CentralSolicitudUsuario_BAL { get; set; }

        /// <summary>
        /// Gets or sets the request control BAL
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_controlsolicitudBAL ControlSolicitud_BAL { get; set; }

        /// <summary>
        /// Gets or sets the request status BAL
        /// </summary>
        public LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_EstatusBAL Estatus_BAL { get; set; }

        /// <summary>
        /// Gets or sets the CFDI verification BAL
        /// </summary>
        public SATWSProcess.CLS_VerificacionCFDIBAL VerificacionCFDIBAL { get; set; }

        /// <summary>
        /// Gets or sets the standard schedule document BAL
        /// </summary>
        public DownloadCenter.CLS_StandardSchedulingDocument StandardSchedulingDocumentBAL { get; set; }

        public SATWSProcess.CLS_SatCfdiDiario_BAL DailyBAL { get; set; }

        public DownloadCenter.CLS_ScheduledDocumentLog_BAL ScheduledDocumentLogBAL { get; set; }

        public DownloadCenter.CLS_Reschedule_BAL RescheduleBAL { get; set; }

        public Divisions.CLS_Division_BAL DivisionBAL { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public ProjectSettings()
        {
            //Create new instances of each BAL
            EbookConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            // The default constructor reads every connection from the global configuration or
            // passes empty strings, so ProjectId stays 0 and no BAL here is bound to a project
            // connection unless the BAL itself resolves one from the empty value.
            VerificacionCFDIBAL = new SATWSProcess.CLS_VerificacionCFDIBAL();
            SmartEngine = new SATWSProcess.CLS_smartEngineBAL();
            Solicitud_BAL = new SATWSProcess.CLS_Solicitud_BAL("");
            CentralSolicitudUsuario_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_SolicitudUsuario_BAL("");
            ControlSolicitud_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_controlsolicitudBAL("");
            Estatus_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_EstatusBAL("");
            StandardSchedulingDocumentBAL = new DownloadCenter.CLS_StandardSchedulingDocument(new DownloadCenter.CLS_SchedulingDocument_BAL(""), new DownloadCenter.CLS_SchedulingCompanies_BAL(""), "");
            DailyBAL = new SATWSProcess.CLS_SatCfdiDiario_BAL("");
            ScheduledDocumentLogBAL = new DownloadCenter.CLS_ScheduledDocumentLog_BAL("");
            RescheduleBAL = new DownloadCenter.CLS_Reschedule_BAL();
            // Convert.ToInt32 throws FormatException when the configured project code is not
            // numeric and OverflowException when it exceeds the Int32 range, so a bad global
            // setting fails the whole constructor.
            DivisionBAL = new Divisions.CLS_Division_BAL(Convert.ToInt32(LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode), LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString, "");
        }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="projectId">The id of the project</param>
        /// <param name="pathExecute">The execute path</param>
        /// <param name="projectConnection">The project connection</param>
        /// <param name="centralConnection">The central connection</param>
        public ProjectSettings(int projectId, string pathExecute, string projectConnection, string centralConnection)
        {
            ProjectId = projectId;
            EbookConnectionString = projectConnection;
            // ProjectID is copied from the property assigned above, so ProjectId must be set
            // before this line or the verification BAL would receive 0.
            VerificacionCFDIBAL = new SATWSProcess.CLS_VerificacionCFDIBAL(projectConnection, centralConnection) { ExecutionPath = pathExecute, ProjectID = ProjectId };
            // The port comes from the static service settings, so every instance built here shares
            // the service port read at construction time.
            SmartEngine = new SATWSProcess.CLS_smartEngineBAL(projectConnection, centralConnection, projectId.ToString()) { Port = SATProcessCore.Global.CLS_ServiceSettings.ServicePort, ExecutionPath = pathExecute };
            // Requests are stored in the project database but also need the central connection,
            // which is set afterwards through the initializer.
            Solicitud_BAL = new SATWSProcess.CLS_Solicitud_BAL(projectConnection) { ConnectionStringCentral = centralConnection, ExecutionPath = pathExecute };
            // The request, control and scheduling components below work against the central
            // database, while status, daily CFDI and division data stay in the project database;
            // swapping the two connection strings would point them at the wrong store.
            CentralSolicitudUsuario_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_SolicitudUsuario_BAL(centralConnection);
            ControlSolicitud_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_controlsolicitudBAL(centralConnection);
            Estatus_BAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_EstatusBAL(projectConnection);
            // The central connection is passed both to the two inner BALs and to the scheduling
            // document itself, so all three share one database.
            StandardSchedulingDocumentBAL = new DownloadCenter.CLS_StandardSchedulingDocument(new DownloadCenter.CLS_SchedulingDocument_BAL(centralConnection), new DownloadCenter.CLS_SchedulingCompanies_BAL(centralConnection), centralConnection);
            DailyBAL = new SATWSProcess.CLS_SatCfdiDiario_BAL(projectConnection);
            ScheduledDocumentLogBAL = new DownloadCenter.CLS_ScheduledDocumentLog_BAL(centralConnection);
            RescheduleBAL = new DownloadCenter.CLS_Reschedule_BAL();
            // Divisions take the project connection and also the system connection from global
            // configuration, even when the caller supplies its own connections.
            DivisionBAL = new Divisions.CLS_Division_BAL(projectId, projectConnection, LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
        }

        #endregion
    }
}
