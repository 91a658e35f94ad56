using System.Collections.Generic;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Interfaces
{
    /// <summary>
    /// Tipos de documento del centro de descargas.
    /// </summary>
    public interface IDocumentType
    {
        List<CLS_DocumentType_Info> GetDocumentsTypes();
        CLS_DocumentType_Info GetEntityObjectByDocumentKey(string DocumentKey);
        int Save(CLS_DocumentType_Info DocumentTypeInfo);
    }
}
