// Stands for the server side of the maker's central SAT Process service: the operations of
// ISATProcessService (same names and actions as the program's client), answered by CLS_SATProcessServer.
using System;
using System.ServiceModel;
using SATProcessCore.SATProcessWS;

namespace SATProcessWS
{
    [ServiceContract(Name = "ISATProcessService", Namespace = "http://tempuri.org/")]
    public interface ISATProcessServer
    {
        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveCuadresGlobales", ReplyAction = "http://tempuri.org/ISATProcessService/SaveCuadresGlobalesResponse")]
        int[] SaveCuadresGlobales(string datos);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveSolicitudUsuario", ReplyAction = "http://tempuri.org/ISATProcessService/SaveSolicitudUsuarioResponse")]
        int SaveSolicitudUsuario(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveDefaultEmail", ReplyAction = "http://tempuri.org/ISATProcessService/SaveDefaultEmailResponse")]
        int SaveDefaultEmail(CLS_DefaultEmails_Info defaultEmailInfo);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetDefaultEmailByAlias", ReplyAction = "http://tempuri.org/ISATProcessService/GetDefaultEmailByAliasResponse")]
        CLS_DefaultEmails_Info GetDefaultEmailByAlias(string alias);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveHistoricalConfiguration", ReplyAction = "http://tempuri.org/ISATProcessService/SaveHistoricalConfigurationResponse")]
        int SaveHistoricalConfiguration(CLS_HistoricalConfiguration_Info verificacionCliente);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicense", ReplyAction = "http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseResponse")]
        CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicense(string license);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseAndProjectID", ReplyAction = "http://tempuri.org/ISATProcessService/GetHistoricalConfigurationByLicenseAndProjectIDResponse")]
        CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicenseAndProjectID(string license, int projectID);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/findAutomaticDownloadParameters", ReplyAction = "http://tempuri.org/ISATProcessService/findAutomaticDownloadParametersResponse")]
        CLS_AutomaticDownloadParameters_Info findAutomaticDownloadParameters();

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetProject", ReplyAction = "http://tempuri.org/ISATProcessService/GetProjectResponse")]
        CLS_ProjectConfiguration_Info GetProject(int projectId);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetProjects", ReplyAction = "http://tempuri.org/ISATProcessService/GetProjectsResponse")]
        CLS_ProjectConfiguration_Info[] GetProjects(int centralProjectId, bool onlyMonitored);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetProjectsInCentralWeb", ReplyAction = "http://tempuri.org/ISATProcessService/GetProjectsInCentralWebResponse")]
        CLS_ProjectConfiguration_Info[] GetProjectsInCentralWeb(int centralProjectId);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveProject", ReplyAction = "http://tempuri.org/ISATProcessService/SaveProjectResponse")]
        int SaveProject(CLS_ProjectConfiguration_Info projectConfig);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveProjectInCentralWeb", ReplyAction = "http://tempuri.org/ISATProcessService/SaveProjectInCentralWebResponse")]
        bool SaveProjectInCentralWeb(CLS_ProjectConfiguration_Info projectConfig);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/ChangeProjectMonitoringStatus", ReplyAction = "http://tempuri.org/ISATProcessService/ChangeProjectMonitoringStatusResponse")]
        bool ChangeProjectMonitoringStatus(int projectId, bool status);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetConfigurationsByProjectsId", ReplyAction = "http://tempuri.org/ISATProcessService/GetConfigurationsByProjectsIdResponse")]
        CLS_CentralCustomConfigurations_Info[] GetConfigurationsByProjectsId(int LicenseProjectId, int[] ids);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetConfigurationsByProjectId", ReplyAction = "http://tempuri.org/ISATProcessService/GetConfigurationsByProjectIdResponse")]
        CLS_CentralCustomConfigurations_Info GetConfigurationsByProjectId(int LicenseProjectId, int projectId);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveScheduledDocument", ReplyAction = "http://tempuri.org/ISATProcessService/SaveScheduledDocumentResponse")]
        int SaveScheduledDocument(CLS_SchedulingDocument_Info SchedulingDocumentInfo, CLS_DownloadCenterTemplateFields_Info templateFieldsInfo);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetScheduledDocument", ReplyAction = "http://tempuri.org/ISATProcessService/GetScheduledDocumentResponse")]
        CLS_SchedulingDocument_Info GetScheduledDocument(int documentId);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetAllScheduledDocuments", ReplyAction = "http://tempuri.org/ISATProcessService/GetAllScheduledDocumentsResponse")]
        CLS_SchedulingDocument_Info[] GetAllScheduledDocuments();

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetTemplateFields", ReplyAction = "http://tempuri.org/ISATProcessService/GetTemplateFieldsResponse")]
        CLS_DownloadCenterTemplateFields_Info GetTemplateFields(int documentId);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/SaveCuadresGlobalesLigeros", ReplyAction = "http://tempuri.org/ISATProcessService/SaveCuadresGlobalesLigerosResponse")]
        int[] SaveCuadresGlobalesLigeros(string datos);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKey", ReplyAction = "http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyResponse")]
        CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKey(string scheduledKey);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyAndExecutionDate", ReplyAction = "http://tempuri.org/ISATProcessService/GetScheduledDocumentByScheduledKeyAndExecutionDateResponse")]
        CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKeyAndExecutionDate(string scheduledKey, DateTime executionDate);

        [OperationContract(Action = "http://tempuri.org/ISATProcessService/DeleteScheduledDocument", ReplyAction = "http://tempuri.org/ISATProcessService/DeleteScheduledDocumentResponse")]
        int DeleteScheduledDocument(string scheduledKey, DateTime originalExecutionDate);
    }
}
