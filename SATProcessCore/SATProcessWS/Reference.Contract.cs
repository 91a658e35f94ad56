#pragma warning disable 1591

namespace SATProcessCore.SATProcessWS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SATProcessWS.ISATProcessService")]
    public interface ISATProcessService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveCuadresGlobales", ReplyAction="http://tempuri.org/ISATProcessService/SaveCuadresGlobalesResponse")]
        int[] SaveCuadresGlobales(string datos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveCuadresGlobales", ReplyAction="http://tempuri.org/ISATProcessService/SaveCuadresGlobalesResponse")]
        System.Threading.Tasks.Task<int[]> SaveCuadresGlobalesAsync(string datos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveSolicitudUsuario", ReplyAction="http://tempuri.org/ISATProcessService/SaveSolicitudUsuarioResponse")]
        int SaveSolicitudUsuario(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveSolicitudUsuario", ReplyAction="http://tempuri.org/ISATProcessService/SaveSolicitudUsuarioResponse")]
        System.Threading.Tasks.Task<int> SaveSolicitudUsuarioAsync(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveDefaultEmail", ReplyAction="http://tempuri.org/ISATProcessService/SaveDefaultEmailResponse")]
        int SaveDefaultEmail(CLS_DefaultEmails_Info defaultEmailInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveDefaultEmail", ReplyAction="http://tempuri.org/ISATProcessService/SaveDefaultEmailResponse")]
        System.Threading.Tasks.Task<int> SaveDefaultEmailAsync(CLS_DefaultEmails_Info defaultEmailInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetDefaultEmailByAlias", ReplyAction="http://tempuri.org/ISATProcessService/GetDefaultEmailByAliasResponse")]
        CLS_DefaultEmails_Info GetDefaultEmailByAlias(string alias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetDefaultEmailByAlias", ReplyAction="http://tempuri.org/ISATProcessService/GetDefaultEmailByAliasResponse")]
        System.Threading.Tasks.Task<CLS_DefaultEmails_Info> GetDefaultEmailByAliasAsync(string alias);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveHistoricalConfiguration", ReplyAction="http://tempuri.org/ISATProcessService/SaveHistoricalConfigurationResponse")]
        int SaveHistoricalConfiguration(CLS_HistoricalConfiguration_Info verificacionCliente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveHistoricalConfiguration", ReplyAction="http://tempuri.org/ISATProcessService/SaveHistoricalConfigurationResponse")]
        System.Threading.Tasks.Task<int> SaveHistoricalConfigurationAsync(CLS_HistoricalConfiguration_Info verificacionCliente);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicense", ReplyAction="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseResponse")]
        CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicense(string license);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicense", ReplyAction="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseResponse")]
        System.Threading.Tasks.Task<CLS_HistoricalConfiguration_Info> GetHistoricalConfigurationByLicenseAsync(string license);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseAndProjectID", ReplyAction="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseAndProjectIDResponse")]
        CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicenseAndProjectID(string license, int projectID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseAndProjectID", ReplyAction="http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseAndProjectIDResponse")]
        System.Threading.Tasks.Task<CLS_HistoricalConfiguration_Info> GetHistoricalConfigurationByLicenseAndProjectIDAsync(string license, int projectID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/findAutomaticDownloadParameters", ReplyAction="http://tempuri.org/ISATProcessService/findAutomaticDownloadParametersResponse")]
        CLS_AutomaticDownloadParameters_Info findAutomaticDownloadParameters();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/findAutomaticDownloadParameters", ReplyAction="http://tempuri.org/ISATProcessService/findAutomaticDownloadParametersResponse")]
        System.Threading.Tasks.Task<CLS_AutomaticDownloadParameters_Info> findAutomaticDownloadParametersAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetProject", ReplyAction="http://tempuri.org/ISATProcessService/GetProjectResponse")]
        CLS_ProjectConfiguration_Info GetProject(int projectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetProject", ReplyAction="http://tempuri.org/ISATProcessService/GetProjectResponse")]
        System.Threading.Tasks.Task<CLS_ProjectConfiguration_Info> GetProjectAsync(int projectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetProjects", ReplyAction="http://tempuri.org/ISATProcessService/GetProjectsResponse")]
        CLS_ProjectConfiguration_Info[] GetProjects(int centralProjectId, bool onlyMonitored);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetProjects", ReplyAction="http://tempuri.org/ISATProcessService/GetProjectsResponse")]
        System.Threading.Tasks.Task<CLS_ProjectConfiguration_Info[]> GetProjectsAsync(int centralProjectId, bool onlyMonitored);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetProjectsInCentralWeb", ReplyAction="http://tempuri.org/ISATProcessService/GetProjectsInCentralWebResponse")]
        CLS_ProjectConfiguration_Info[] GetProjectsInCentralWeb(int centralProjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetProjectsInCentralWeb", ReplyAction="http://tempuri.org/ISATProcessService/GetProjectsInCentralWebResponse")]
        System.Threading.Tasks.Task<CLS_ProjectConfiguration_Info[]> GetProjectsInCentralWebAsync(int centralProjectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveProject", ReplyAction="http://tempuri.org/ISATProcessService/SaveProjectResponse")]
        int SaveProject(CLS_ProjectConfiguration_Info projectConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveProject", ReplyAction="http://tempuri.org/ISATProcessService/SaveProjectResponse")]
        System.Threading.Tasks.Task<int> SaveProjectAsync(CLS_ProjectConfiguration_Info projectConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveProjectInCentralWeb", ReplyAction="http://tempuri.org/ISATProcessService/SaveProjectInCentralWebResponse")]
        bool SaveProjectInCentralWeb(CLS_ProjectConfiguration_Info projectConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveProjectInCentralWeb", ReplyAction="http://tempuri.org/ISATProcessService/SaveProjectInCentralWebResponse")]
        System.Threading.Tasks.Task<bool> SaveProjectInCentralWebAsync(CLS_ProjectConfiguration_Info projectConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/ChangeProjectMonitoringStatus", ReplyAction="http://tempuri.org/ISATProcessService/ChangeProjectMonitoringStatusResponse")]
        bool ChangeProjectMonitoringStatus(int projectId, bool status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/ChangeProjectMonitoringStatus", ReplyAction="http://tempuri.org/ISATProcessService/ChangeProjectMonitoringStatusResponse")]
        System.Threading.Tasks.Task<bool> ChangeProjectMonitoringStatusAsync(int projectId, bool status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectsId", ReplyAction="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectsIdResponse")]
        CLS_CentralCustomConfigurations_Info[] GetConfigurationsByProjectsId(int LicenseProjectId, int[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectsId", ReplyAction="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectsIdResponse")]
        System.Threading.Tasks.Task<CLS_CentralCustomConfigurations_Info[]> GetConfigurationsByProjectsIdAsync(int LicenseProjectId, int[] ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectId", ReplyAction="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectIdResponse")]
        CLS_CentralCustomConfigurations_Info GetConfigurationsByProjectId(int LicenseProjectId, int projectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectId", ReplyAction="http://tempuri.org/ISATProcessService/GetConfigurationsByProjectIdResponse")]
        System.Threading.Tasks.Task<CLS_CentralCustomConfigurations_Info> GetConfigurationsByProjectIdAsync(int LicenseProjectId, int projectId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveScheduledDocument", ReplyAction="http://tempuri.org/ISATProcessService/SaveScheduledDocumentResponse")]
        int SaveScheduledDocument(CLS_SchedulingDocument_Info SchedulingDocumentInfo, CLS_DownloadCenterTemplateFields_Info templateFieldsInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveScheduledDocument", ReplyAction="http://tempuri.org/ISATProcessService/SaveScheduledDocumentResponse")]
        System.Threading.Tasks.Task<int> SaveScheduledDocumentAsync(CLS_SchedulingDocument_Info SchedulingDocumentInfo, CLS_DownloadCenterTemplateFields_Info templateFieldsInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetScheduledDocument", ReplyAction="http://tempuri.org/ISATProcessService/GetScheduledDocumentResponse")]
        CLS_SchedulingDocument_Info GetScheduledDocument(int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetScheduledDocument", ReplyAction="http://tempuri.org/ISATProcessService/GetScheduledDocumentResponse")]
        System.Threading.Tasks.Task<CLS_SchedulingDocument_Info> GetScheduledDocumentAsync(int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetAllScheduledDocuments", ReplyAction="http://tempuri.org/ISATProcessService/GetAllScheduledDocumentsResponse")]
        CLS_SchedulingDocument_Info[] GetAllScheduledDocuments();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetAllScheduledDocuments", ReplyAction="http://tempuri.org/ISATProcessService/GetAllScheduledDocumentsResponse")]
        System.Threading.Tasks.Task<CLS_SchedulingDocument_Info[]> GetAllScheduledDocumentsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetTemplateFields", ReplyAction="http://tempuri.org/ISATProcessService/GetTemplateFieldsResponse")]
        CLS_DownloadCenterTemplateFields_Info GetTemplateFields(int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetTemplateFields", ReplyAction="http://tempuri.org/ISATProcessService/GetTemplateFieldsResponse")]
        System.Threading.Tasks.Task<CLS_DownloadCenterTemplateFields_Info> GetTemplateFieldsAsync(int documentId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveCuadresGlobalesLigeros", ReplyAction="http://tempuri.org/ISATProcessService/SaveCuadresGlobalesLigerosResponse")]
        int[] SaveCuadresGlobalesLigeros(string datos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/SaveCuadresGlobalesLigeros", ReplyAction="http://tempuri.org/ISATProcessService/SaveCuadresGlobalesLigerosResponse")]
        System.Threading.Tasks.Task<int[]> SaveCuadresGlobalesLigerosAsync(string datos);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKey", ReplyAction="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyResponse")]
        CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKey(string scheduledKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKey", ReplyAction="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyResponse")]
        System.Threading.Tasks.Task<CLS_SchedulingDocument_Info> GetScheduledDocumentByScheduledKeyAsync(string scheduledKey);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyAndExecutionDate" +
            "", ReplyAction="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyAndExecutionDateResponse" +
            "")]
        CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKeyAndExecutionDate(string scheduledKey, System.DateTime executionDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyAndExecutionDate" +
            "", ReplyAction="http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyAndExecutionDateResponse" +
            "")]
        System.Threading.Tasks.Task<CLS_SchedulingDocument_Info> GetScheduledDocumentByScheduledKeyAndExecutionDateAsync(string scheduledKey, System.DateTime executionDate);


        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/DeleteScheduledDocument", ReplyAction="http://tempuri.org/ISATProcessService/DeleteScheduledDocumentResponse")]
        int DeleteScheduledDocument(string scheduledKey, System.DateTime originalExecutionDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISATProcessService/DeleteScheduledDocument", ReplyAction="http://tempuri.org/ISATProcessService/DeleteScheduledDocumentResponse")]
        System.Threading.Tasks.Task<int> DeleteScheduledDocumentAsync(string scheduledKey, System.DateTime originalExecutionDate);
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="eExecutionType", Namespace="http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Enums.D" +
        "ownloadCenter")]
    public enum eExecutionType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UNICA = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RECURRENTE = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="eProcessAs", Namespace="http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Enums.D" +
        "ownloadCenter")]
    public enum eProcessAs : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NINGUNO = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ORDINARIA = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        REPASO_ESPECIAL = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        REPASO_SEMANAL = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        REPASO_MENSUAL = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        HISTORICO = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RELLENO_DIARIO = 6,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="eStatus", Namespace="http://schemas.datacontract.org/2004/07/SATProcessWSCore.EntityObjects.Enums.D" +
        "ownloadCenter")]
    public enum eStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TOSTART = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        INPROGRESS = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        FINISHED = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DOWNLOAD_ERROR = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RETRY = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RESCHEDULE = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UNKNOWN = 6,
    }
}
