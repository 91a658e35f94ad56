using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System;
using System.Collections.Generic;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Clase de negocio de los tipos de documento del centro de descargas.
    /// </summary>
    public class CLS_DocumentType_BAL : IDocumentType
    {
        private readonly CLS_DocumentType_DAL DocumentTypeDAL;

        public CLS_DocumentType_BAL(string connectionString = "")
        {
            DocumentTypeDAL = new CLS_DocumentType_DAL(connectionString);
        }

        public List<CLS_DocumentType_Info> GetDocumentsTypes()
        {
            return DocumentTypeDAL.GetDocumentsTypes();
        }

        public CLS_DocumentType_Info GetEntityObjectByDocumentKey(string DocumentKey)
        {
            return DocumentTypeDAL.GetEntityObjectByDocumentKey(DocumentKey);
        }

        /// <summary>
        /// Id 0 inserta el tipo y devuelve su NUM_DOC; cualquier otro Id lo actualiza y lo devuelve.
        /// </summary>
        public int Save(CLS_DocumentType_Info DocumentTypeInfo)
        {
            // A null argument stops here with a plain Exception, before it reaches the DAL.
            if (DocumentTypeInfo == null)
                throw new Exception("El objeto DocumentTypeInfo es nulo");

            if (DocumentTypeInfo.Id == 0)
                return DocumentTypeDAL.Insert(DocumentTypeInfo);

            // Update's return value is ignored. The caller gets back the same Id it passed in.
            DocumentTypeDAL.Update(DocumentTypeInfo);
            return DocumentTypeInfo.Id;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Each entry is "name|label" with an optional type part (SINO, NUMERO). Entries
            // without a type part leave the type to the builder. Renaming a field name or changing
            // "1.0.0" changes the book structure this describes.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_DocumentType_DAL.BookName, "1.0.0",
                CLS_DocumentType_Info.FieldName.DocumentKey + "|Clave",
                CLS_DocumentType_Info.FieldName.Name + "|Nombre",
                CLS_DocumentType_Info.FieldName.Status + "|Estatus|SINO",
                CLS_DocumentType_Info.FieldName.ViewId + "|Vista|NUMERO",
                CLS_DocumentType_Info.FieldName.LogHeader + "|Bitácora",
                CLS_DocumentType_Info.FieldName.LogDetail + "|Detalle de la bitácora");
        }
    }
}
