using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using ServerZeroCore.BusinessLayer;
using ServerZeroCore.EntityObjects;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Documentos programados del centro de descargas.
    /// </summary>
    public interface ISchedulingDocument
    {
        List<CLS_SchedulingDocument_Info> GetEntityObjects();
        CLS_SchedulingDocument_Info GetEntityObject(int Id);
        /// <summary>
        /// The argument is the id of the document that was rescheduled, not the id of the
        /// rescheduled copy.
        /// </summary>
        CLS_SchedulingDocument_Info GetRescheduledDocumentByScheduledDocumentID(int documentId);
        /// <summary>
        /// This is a single result for a document key and execution date.
        /// </summary>
        CLS_SchedulingDocument_Info GetEntityObject(string DocumentKey, DateTime ExecutionDate);
        int UpdateStatus(int Id, eStatus Status);
        int UpdateDownloadStatus(int Id, eStatus Status);
        int UpdateVerificationStatus(int Id, eStatus Status);
        /// <summary>
        /// Per their names, the three flags choose which of the status, download status and
        /// verification status take Status. The single-status overloads above cover one column
        /// each.
        /// </summary>
        int UpdateStatus(int Id, eStatus Status, bool UpdateStatus, bool UpdateDownloadStatus, bool UpdateVerificationStatus);
        int UpdateInformationById(int Id, string NewInformation);
        List<CLS_SchedulingDocument_Info> GetDocumentSchedulingByCurrentDate();
        List<CLS_SchedulingDocument_Info> GetDocumentSchedulingVerificationCancellationsByCurrentDate();
        DataTable GetDocumentSchedulingTableByDateRange(DateTime StartDate, DateTime EndDate);
        DataTable GetDocumentsSchedulingByCurrentDate();
        DataTable GetDocumentsScheduling(DateTime StartDate, DateTime EndDate);
        DataTable GetDocumentsSchedulingByGroup(DateTime StartDate, DateTime EndDate);
        DataTable GetDocumentsSchedulingByDatesAndDocumentType(DateTime StartDate, DateTime EndDate, string DocumentTypeName);
        DataTable GetDocumentsSchedulingByDatesAndDocumentTypeGroup(DateTime StartDate, DateTime EndDate, string DocumentTypeName);
        DataTable GetDocumentsSchedulingByDates(DateTime StartDate, DateTime EndDate, string DocumentTypeName, string Company);
        DataTable GetDocumentsSchedulingById(int documentId);
        DataTable GetDocumentsSchedulingByIdAndGroup(int documentId);
        DataTable GetDocumentsSchedulingByStatus(eStatus Status);
        DataTable GetDocumentsSchedulingByStatusAndGroup(eStatus Status);
        DataTable GetNotExecutedDocumentsScheduling();
        DataTable GetNotExecutedDocumentsSchedulingByGroup();
        List<CLS_SchedulingDocument_Info> GetRecurringDocumentSchedulingByDateAndStatus(DateTime StartDate, DateTime EndDate, eStatus Status, bool Sent);
        /// <summary>
        /// The date is given by the caller, not read from the clock.
        /// </summary>
        List<CLS_SchedulingDocument_Info> GetDocumentSchedulingWithOutExecuting(string DocumentKey, string SchedulingKey, DateTime Date);
        List<CLS_SchedulingDocument_Info> GetDocumentScheduling(string DocumentKey, string SchedulingKey, bool Automatic);
        List<CLS_SchedulingDocument_Info> GetDocumentScheduling(string DocumentKey, bool Automatic);
        List<CLS_SchedulingDocument_Info> GetDocumentSchedulingByDateRange(DateTime StartDate, DateTime EndDate);
        List<CLS_SchedulingDocument_Info> GetDocumentSchedulingVerificationCancellationsByDateRange(DateTime StartDate, DateTime EndDate);
        CLS_SchedulingDocument_Info GetEntityObject(DataRow row);
        int Save(CLS_SchedulingDocument_Info SchedulingDocumentInfo);
        /// <summary>
        /// The single and list overloads set the same Sent value.
        /// </summary>
        void UpdateSentField(CLS_SchedulingDocument_Info SchedulingDocument, bool Sent);
        void UpdateSentField(List<CLS_SchedulingDocument_Info> ListSchedulingDocument, bool Sent);
        bool IsSent(int SchedulingDocumentId);
        int LogicallyDelete(int Id);
        int Delete(int Id);
        /// <summary>
        /// The caller supplies the scheduled-task BAL the info is built against.
        /// </summary>
        CLS_ScheduledTask_Info CreateScheduledTaskInfo(CLS_SchedulingDocument_Info schedulingDocument, CLS_ScheduledTask_BAL scheduledTaskBal);
        void HandleDownloadCenterTemplateFieldsError(CLS_SchedulingDocument_Info SchedulingDocumentInfo, string message);
        int MarkAsSentToWS(int scheduledDocumentId, bool sentToWs);
        List<CLS_SchedulingDocument_Info> GetRecurrentScheduledDocuments();
        /// <summary>
        /// The companies go as a list of ids under the singular name CompanyId.
        /// </summary>
        DataTable GetRecurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields(string documentKey, List<int> CompanyId);
        int GetActiveScheduledDocuments(DateTime startDate, DateTime endDate);
        /// <summary>
        /// Statuses is a list, so one call can match several.
        /// </summary>
        List<CLS_SchedulingDocument_Info> GetScheduledDocumentsByDateRange(DateTime startDate, DateTime endDate, List<eStatus> statuses);
        CLS_BookStructure GetBookStructure(string AssemblyName);
        CLS_Template_Field_Collection GetTemplateFieldCollection();
    }
}
