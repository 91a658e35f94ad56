using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Reglas de ejecución propias de cada documento programado recurrente.
    /// </summary>
    public interface IRecalculatedValuesScheduledDocuments
    {
        List<CLS_RecalculatedValuesScheduledDocuments_Info> GetEntityObjects();
        List<CLS_RecalculatedValuesScheduledDocuments_Info> GetDocumentsTypes();
        CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObject(int Id);
        /// <summary>
        /// This returns a single object for the key, not a list.
        /// </summary>
        CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObjectBySchedulingKey(string SchedulingKey);
        /// <summary>
        /// This maps a row the caller already read, with no database lookup implied.
        /// </summary>
        CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObject(DataRow row);
        int Save(CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocumentsInfo);
        int Delete(int Id);
        CLS_BookStructure GetBookStructure(string AssemblyName);
        CLS_Template_Field_Collection GetTemplateFieldCollection();
    }
}
