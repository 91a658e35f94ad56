using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using SATProcessCore.EntityObjects.DownloadCenter;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Horarios por defecto de cada tipo de documento del centro de descargas.
    /// </summary>
    public interface IDefaultDocumentTypeSchedules
    {
        /// <summary>
        /// This is one of two list getters alongside GetDocumentsTypes; each implementation defines
        /// how their sets differ.
        /// </summary>
        List<CLS_DefaultDocumentTypeSchedules_Info> GetEntityObjects();
        List<CLS_DefaultDocumentTypeSchedules_Info> GetDocumentsTypes();
        CLS_DefaultDocumentTypeSchedules_Info GetEntityObject(int Id);
        CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByName(string Name);
        CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByDocumentKeyAndPeriodicity(string DocumentKey, ePeriodicidad DefaultPeriodicity);
        CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectByDocumentKey(string DocumentKey);
        CLS_DefaultDocumentTypeSchedules_Info GetEntityObjectBySchedulingKey(string SchedulingKey);
        List<CLS_DefaultDocumentTypeSchedules_Info> GetDocumentsByDocumentKey(string DocumentKey);
        /// <summary>
        /// This builds the entity from a row the caller already holds, with no lookup by key.
        /// </summary>
        CLS_DefaultDocumentTypeSchedules_Info GetEntityObject(DataRow row);
        int Save(CLS_DefaultDocumentTypeSchedules_Info DefaultDocumentTypeSchedulesInfo);
        int Delete(int Id);
        /// <summary>
        /// The Create_ members return nothing, so a failure can surface only as an exception.
        /// </summary>
        void Create_GetDateRange();
        void Create_GetDownloadCenterTemplateFields();
        void Create_GetEnumProcessAs();
        void Create_GetStartDateByFiscalYear();
        void Create_SplitString();
        void Create_SP_GetDocumentsRecurringDefaultOrManual();
        void Create_SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey();
        void Create_SP_RecurringScheduledDocumentsDefaultOrManual();
        void Create_SP_SaveSchedulingDocumentRecurrente();
        void Create_SP_UpdateRecurrentDocuments();
        void Create_SP_UpdateUniqueDocuments();
        /// <summary>
        /// The month, weekday and day-of-month rules are nullable and may be omitted. IsDefault is
        /// an int, not a bool, and the project ids arrive as strings.
        /// </summary>
        void ImportarRecurringScheduledDocumentsDefaultOrManual(string DocumentKey, string SchedulingKey, string ProjectsId, string ProjectsToDeleteId, int DefaultPeriodicity, int DefaultInterval, DateTime DefaultExecutionTime, string DefaultRule, string DefaultUnitOfTime, string ScheduledName, int? DefaultMonthRule, int? DefaultDaysOfWeek, int? DefaultDaysOfMonth, int IsDefault, int DefaultVoucherType);
        /// <summary>
        /// When SchedulingKey is left out, implementations receive an empty string.
        /// </summary>
        void GetDocumentsRecurringDefaultOrManual(string SchedulingKey = "");
        CLS_BookStructure GetBookStructure(string AssemblyName);
        CLS_Template_Field_Collection GetTemplateFieldCollection();
    }
}
