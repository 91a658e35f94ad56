using System.Collections.Generic;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Descarga de los documentos del SAT de un documento programado para una de sus compañías.
    /// </summary>
    public interface IDownloadDocuments
    {
        List<DownloadDocumentResult> DownloadDocuments(CLS_SchedulingDocument_Info SchedulingDocument, CLS_SchedulingCompanies_Info SchedulingCompany, CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFields);
    }
}
