using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Campos de la plantilla (periodo, tipo de comprobante, método de descarga...) de cada
    /// documento programado del centro de descargas.
    /// </summary>
    public interface IDownloadCenterTemplateFields
    {
        CLS_DownloadCenterTemplateFields_Info GetEntityObject(int Id);
        CLS_DownloadCenterTemplateFields_Info GetEntityObjectByIdDocumentoProgramado(int IdDocumentoProgramado);
        int Save(CLS_DownloadCenterTemplateFields_Info DownloadCenterTemplateFieldsInfo);
        int LogicallyDelete(int Id);
        int Delete(int Id);
    }
}
