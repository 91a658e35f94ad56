using System;
using System.Collections.Generic;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Empresas de los documentos programados del centro de descargas.
    /// </summary>
    public interface ISchedulingCompanies
    {
        List<CLS_SchedulingCompanies_Info> GetEntityObjects();
        CLS_SchedulingCompanies_Info GetEntityObject(int Id);
        /// <summary>
        /// The lookup is by document and company together, not by the row Id.
        /// </summary>
        CLS_SchedulingCompanies_Info GetEntityObject(int SchedulingDocumentId, int CompanyId);
        List<CLS_SchedulingCompanies_Info> GetSchedulingCompaniesBySchedulingDocumentId(int SchedulingDocumentId);
        int UpdateStatus(int Id, eStatus Status);
        int UpdateStatusAndStartDate(int Id, eStatus Status, DateTime StartDate);
        int UpdateStartDate(int Id, DateTime StartDate);
        int Save(CLS_SchedulingCompanies_Info SchedulingCompaniesInfo);
        /// <summary>
        /// There are two deletes by Id. LogicallyDelete is kept apart from Delete, and both return
        /// an int.
        /// </summary>
        int LogicallyDelete(int Id);
        int Delete(int Id);
    }
}
