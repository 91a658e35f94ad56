namespace SATProcessCore.SATProcessWS {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CLS_DownloadCenterTemplateFields_Info", Namespace="http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.DownloadCenter" +
        "")]
    [System.SerializableAttribute()]
    public class CLS_DownloadCenterTemplateFields_Info : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ConsultaFacturaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CriterioDescargaField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DocumentKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EjercicioField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EstatusField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime FechaFinalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime FechaInicialField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FolioAvisoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IdDocumentoProgramadoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MesFinalField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MesInicioField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MostrarSolicitudField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MotivoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NumeroControlField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PeriodicidadField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PeriodoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoArchivoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoComplementoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoComprobanteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoDocumentoField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string TipoSolicitudField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ConsultaFactura {
            get {
                return this.ConsultaFacturaField;
            }
            set {
                if ((object.ReferenceEquals(this.ConsultaFacturaField, value) != true)) {
                    this.ConsultaFacturaField = value;
                    this.RaisePropertyChanged("ConsultaFactura");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CriterioDescarga {
            get {
                return this.CriterioDescargaField;
            }
            set {
                if ((object.ReferenceEquals(this.CriterioDescargaField, value) != true)) {
                    this.CriterioDescargaField = value;
                    this.RaisePropertyChanged("CriterioDescarga");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentKey {
            get {
                return this.DocumentKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.DocumentKeyField, value) != true)) {
                    this.DocumentKeyField = value;
                    this.RaisePropertyChanged("DocumentKey");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Ejercicio {
            get {
                return this.EjercicioField;
            }
            set {
                if ((object.ReferenceEquals(this.EjercicioField, value) != true)) {
                    this.EjercicioField = value;
                    this.RaisePropertyChanged("Ejercicio");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Estatus {
            get {
                return this.EstatusField;
            }
            set {
                if ((object.ReferenceEquals(this.EstatusField, value) != true)) {
                    this.EstatusField = value;
                    this.RaisePropertyChanged("Estatus");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FechaFinal {
            get {
                return this.FechaFinalField;
            }
            set {
                if ((this.FechaFinalField.Equals(value) != true)) {
                    this.FechaFinalField = value;
                    this.RaisePropertyChanged("FechaFinal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime FechaInicial {
            get {
                return this.FechaInicialField;
            }
            set {
                if ((this.FechaInicialField.Equals(value) != true)) {
                    this.FechaInicialField = value;
                    this.RaisePropertyChanged("FechaInicial");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FolioAviso {
            get {
                return this.FolioAvisoField;
            }
            set {
                if ((object.ReferenceEquals(this.FolioAvisoField, value) != true)) {
                    this.FolioAvisoField = value;
                    this.RaisePropertyChanged("FolioAviso");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IdDocumentoProgramado {
            get {
                return this.IdDocumentoProgramadoField;
            }
            set {
                if ((this.IdDocumentoProgramadoField.Equals(value) != true)) {
                    this.IdDocumentoProgramadoField = value;
                    this.RaisePropertyChanged("IdDocumentoProgramado");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MesFinal {
            get {
                return this.MesFinalField;
            }
            set {
                if ((object.ReferenceEquals(this.MesFinalField, value) != true)) {
                    this.MesFinalField = value;
                    this.RaisePropertyChanged("MesFinal");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MesInicio {
            get {
                return this.MesInicioField;
            }
            set {
                if ((object.ReferenceEquals(this.MesInicioField, value) != true)) {
                    this.MesInicioField = value;
                    this.RaisePropertyChanged("MesInicio");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MostrarSolicitud {
            get {
                return this.MostrarSolicitudField;
            }
            set {
                if ((object.ReferenceEquals(this.MostrarSolicitudField, value) != true)) {
                    this.MostrarSolicitudField = value;
                    this.RaisePropertyChanged("MostrarSolicitud");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Motivo {
            get {
                return this.MotivoField;
            }
            set {
                if ((object.ReferenceEquals(this.MotivoField, value) != true)) {
                    this.MotivoField = value;
                    this.RaisePropertyChanged("Motivo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NumeroControl {
            get {
                return this.NumeroControlField;
            }
            set {
                if ((object.ReferenceEquals(this.NumeroControlField, value) != true)) {
                    this.NumeroControlField = value;
                    this.RaisePropertyChanged("NumeroControl");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Periodicidad {
            get {
                return this.PeriodicidadField;
            }
            set {
                if ((object.ReferenceEquals(this.PeriodicidadField, value) != true)) {
                    this.PeriodicidadField = value;
                    this.RaisePropertyChanged("Periodicidad");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Periodo {
            get {
                return this.PeriodoField;
            }
            set {
                if ((object.ReferenceEquals(this.PeriodoField, value) != true)) {
                    this.PeriodoField = value;
                    this.RaisePropertyChanged("Periodo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoArchivo {
            get {
                return this.TipoArchivoField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoArchivoField, value) != true)) {
                    this.TipoArchivoField = value;
                    this.RaisePropertyChanged("TipoArchivo");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoComplemento {
            get {
                return this.TipoComplementoField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoComplementoField, value) != true)) {
                    this.TipoComplementoField = value;
                    this.RaisePropertyChanged("TipoComplemento");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoComprobante {
            get {
                return this.TipoComprobanteField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoComprobanteField, value) != true)) {
                    this.TipoComprobanteField = value;
                    this.RaisePropertyChanged("TipoComprobante");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoDocumento {
            get {
                return this.TipoDocumentoField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoDocumentoField, value) != true)) {
                    this.TipoDocumentoField = value;
                    this.RaisePropertyChanged("TipoDocumento");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TipoSolicitud {
            get {
                return this.TipoSolicitudField;
            }
            set {
                if ((object.ReferenceEquals(this.TipoSolicitudField, value) != true)) {
                    this.TipoSolicitudField = value;
                    this.RaisePropertyChanged("TipoSolicitud");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}


namespace SATProcessCore.SATProcessWS {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SATProcessServiceClient : System.ServiceModel.ClientBase<ISATProcessService>, ISATProcessService {
        
        public SATProcessServiceClient() {
        }
        
        public SATProcessServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SATProcessServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SATProcessServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SATProcessServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int[] SaveCuadresGlobales(string datos) {
            return base.Channel.SaveCuadresGlobales(datos);
        }
        
        public System.Threading.Tasks.Task<int[]> SaveCuadresGlobalesAsync(string datos) {
            return base.Channel.SaveCuadresGlobalesAsync(datos);
        }
        
        public int SaveSolicitudUsuario(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo) {
            return base.Channel.SaveSolicitudUsuario(SolicitudUsuarioInfo);
        }
        
        public System.Threading.Tasks.Task<int> SaveSolicitudUsuarioAsync(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo) {
            return base.Channel.SaveSolicitudUsuarioAsync(SolicitudUsuarioInfo);
        }
        
        public int SaveDefaultEmail(CLS_DefaultEmails_Info defaultEmailInfo) {
            return base.Channel.SaveDefaultEmail(defaultEmailInfo);
        }
        
        public System.Threading.Tasks.Task<int> SaveDefaultEmailAsync(CLS_DefaultEmails_Info defaultEmailInfo) {
            return base.Channel.SaveDefaultEmailAsync(defaultEmailInfo);
        }
        
        public CLS_DefaultEmails_Info GetDefaultEmailByAlias(string alias) {
            return base.Channel.GetDefaultEmailByAlias(alias);
        }
        
        public System.Threading.Tasks.Task<CLS_DefaultEmails_Info> GetDefaultEmailByAliasAsync(string alias) {
            return base.Channel.GetDefaultEmailByAliasAsync(alias);
        }
        
        public int SaveHistoricalConfiguration(CLS_HistoricalConfiguration_Info verificacionCliente) {
            return base.Channel.SaveHistoricalConfiguration(verificacionCliente);
        }
        
        public System.Threading.Tasks.Task<int> SaveHistoricalConfigurationAsync(CLS_HistoricalConfiguration_Info verificacionCliente) {
            return base.Channel.SaveHistoricalConfigurationAsync(verificacionCliente);
        }
        
        public CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicense(string license) {
            return base.Channel.GetHistoricalConfigurationByLicense(license);
        }
        
        public System.Threading.Tasks.Task<CLS_HistoricalConfiguration_Info> GetHistoricalConfigurationByLicenseAsync(string license) {
            return base.Channel.GetHistoricalConfigurationByLicenseAsync(license);
        }
        
        public CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicenseAndProjectID(string license, int projectID) {
            return base.Channel.GetHistoricalConfigurationByLicenseAndProjectID(license, projectID);
        }
        
        public System.Threading.Tasks.Task<CLS_HistoricalConfiguration_Info> GetHistoricalConfigurationByLicenseAndProjectIDAsync(string license, int projectID) {
            return base.Channel.GetHistoricalConfigurationByLicenseAndProjectIDAsync(license, projectID);
        }
        
        public CLS_AutomaticDownloadParameters_Info findAutomaticDownloadParameters() {
            return base.Channel.findAutomaticDownloadParameters();
        }
        
        public System.Threading.Tasks.Task<CLS_AutomaticDownloadParameters_Info> findAutomaticDownloadParametersAsync() {
            return base.Channel.findAutomaticDownloadParametersAsync();
        }
        
        public CLS_ProjectConfiguration_Info GetProject(int projectId) {
            return base.Channel.GetProject(projectId);
        }
        
        public System.Threading.Tasks.Task<CLS_ProjectConfiguration_Info> GetProjectAsync(int projectId) {
            return base.Channel.GetProjectAsync(projectId);
        }
        
        public CLS_ProjectConfiguration_Info[] GetProjects(int centralProjectId, bool onlyMonitored) {
            return base.Channel.GetProjects(centralProjectId, onlyMonitored);
        }
        
        public System.Threading.Tasks.Task<CLS_ProjectConfiguration_Info[]> GetProjectsAsync(int centralProjectId, bool onlyMonitored) {
            return base.Channel.GetProjectsAsync(centralProjectId, onlyMonitored);
        }
        
        public CLS_ProjectConfiguration_Info[] GetProjectsInCentralWeb(int centralProjectId) {
            return base.Channel.GetProjectsInCentralWeb(centralProjectId);
        }
        
        public System.Threading.Tasks.Task<CLS_ProjectConfiguration_Info[]> GetProjectsInCentralWebAsync(int centralProjectId) {
            return base.Channel.GetProjectsInCentralWebAsync(centralProjectId);
        }
        
        public int SaveProject(CLS_ProjectConfiguration_Info projectConfig) {
            return base.Channel.SaveProject(projectConfig);
        }
        
        public System.Threading.Tasks.Task<int> SaveProjectAsync(CLS_ProjectConfiguration_Info projectConfig) {
            return base.Channel.SaveProjectAsync(projectConfig);
        }
        
        public bool SaveProjectInCentralWeb(CLS_ProjectConfiguration_Info projectConfig) {
            return base.Channel.SaveProjectInCentralWeb(projectConfig);
        }
        
        public System.Threading.Tasks.Task<bool> SaveProjectInCentralWebAsync(CLS_ProjectConfiguration_Info projectConfig) {
            return base.Channel.SaveProjectInCentralWebAsync(projectConfig);
        }
        
        public bool ChangeProjectMonitoringStatus(int projectId, bool status) {
            return base.Channel.ChangeProjectMonitoringStatus(projectId, status);
        }
        
        public System.Threading.Tasks.Task<bool> ChangeProjectMonitoringStatusAsync(int projectId, bool status) {
            return base.Channel.ChangeProjectMonitoringStatusAsync(projectId, status);
        }
        
        public CLS_CentralCustomConfigurations_Info[] GetConfigurationsByProjectsId(int LicenseProjectId, int[] ids) {
            return base.Channel.GetConfigurationsByProjectsId(LicenseProjectId, ids);
        }
        
        public System.Threading.Tasks.Task<CLS_CentralCustomConfigurations_Info[]> GetConfigurationsByProjectsIdAsync(int LicenseProjectId, int[] ids) {
            return base.Channel.GetConfigurationsByProjectsIdAsync(LicenseProjectId, ids);
        }
        
        public CLS_CentralCustomConfigurations_Info GetConfigurationsByProjectId(int LicenseProjectId, int projectId) {
            return base.Channel.GetConfigurationsByProjectId(LicenseProjectId, projectId);
        }
        
        public System.Threading.Tasks.Task<CLS_CentralCustomConfigurations_Info> GetConfigurationsByProjectIdAsync(int LicenseProjectId, int projectId) {
            return base.Channel.GetConfigurationsByProjectIdAsync(LicenseProjectId, projectId);
        }
        
        public int SaveScheduledDocument(CLS_SchedulingDocument_Info SchedulingDocumentInfo, CLS_DownloadCenterTemplateFields_Info templateFieldsInfo) {
            return base.Channel.SaveScheduledDocument(SchedulingDocumentInfo, templateFieldsInfo);
        }
        
        public System.Threading.Tasks.Task<int> SaveScheduledDocumentAsync(CLS_SchedulingDocument_Info SchedulingDocumentInfo, CLS_DownloadCenterTemplateFields_Info templateFieldsInfo) {
            return base.Channel.SaveScheduledDocumentAsync(SchedulingDocumentInfo, templateFieldsInfo);
        }
        
        public CLS_SchedulingDocument_Info GetScheduledDocument(int documentId) {
            return base.Channel.GetScheduledDocument(documentId);
        }
        
        public System.Threading.Tasks.Task<CLS_SchedulingDocument_Info> GetScheduledDocumentAsync(int documentId) {
            return base.Channel.GetScheduledDocumentAsync(documentId);
        }
        
        public CLS_SchedulingDocument_Info[] GetAllScheduledDocuments() {
            return base.Channel.GetAllScheduledDocuments();
        }
        
        public System.Threading.Tasks.Task<CLS_SchedulingDocument_Info[]> GetAllScheduledDocumentsAsync() {
            return base.Channel.GetAllScheduledDocumentsAsync();
        }
        
        public CLS_DownloadCenterTemplateFields_Info GetTemplateFields(int documentId) {
            return base.Channel.GetTemplateFields(documentId);
        }
        
        public System.Threading.Tasks.Task<CLS_DownloadCenterTemplateFields_Info> GetTemplateFieldsAsync(int documentId) {
            return base.Channel.GetTemplateFieldsAsync(documentId);
        }
        
        public int[] SaveCuadresGlobalesLigeros(string datos) {
            return base.Channel.SaveCuadresGlobalesLigeros(datos);
        }
        
        public System.Threading.Tasks.Task<int[]> SaveCuadresGlobalesLigerosAsync(string datos) {
            return base.Channel.SaveCuadresGlobalesLigerosAsync(datos);
        }
        
        public CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKey(string scheduledKey) {
            return base.Channel.GetScheduledDocumentByScheduledKey(scheduledKey);
        }
        
        public System.Threading.Tasks.Task<CLS_SchedulingDocument_Info> GetScheduledDocumentByScheduledKeyAsync(string scheduledKey) {
            return base.Channel.GetScheduledDocumentByScheduledKeyAsync(scheduledKey);
        }
        
        public CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKeyAndExecutionDate(string scheduledKey, System.DateTime executionDate) {
            return base.Channel.GetScheduledDocumentByScheduledKeyAndExecutionDate(scheduledKey, executionDate);
        }
        
        public System.Threading.Tasks.Task<CLS_SchedulingDocument_Info> GetScheduledDocumentByScheduledKeyAndExecutionDateAsync(string scheduledKey, System.DateTime executionDate) {
            return base.Channel.GetScheduledDocumentByScheduledKeyAndExecutionDateAsync(scheduledKey, executionDate);
        }
        
        public int DeleteScheduledDocument(string scheduledKey, System.DateTime originalExecutionDate) {
            return base.Channel.DeleteScheduledDocument(scheduledKey, originalExecutionDate);
        }
        
        public System.Threading.Tasks.Task<int> DeleteScheduledDocumentAsync(string scheduledKey, System.DateTime originalExecutionDate) {
            return base.Channel.DeleteScheduledDocumentAsync(scheduledKey, originalExecutionDate);
        }
    }
}
