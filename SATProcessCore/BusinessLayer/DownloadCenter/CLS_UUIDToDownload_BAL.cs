using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System;
using System.Collections.Generic;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Clase de negocio de los UUID que un documento programado "Por UUIDs" debe descargar.
    /// </summary>
    public class CLS_UUIDToDownload_BAL
    {
        private readonly CLS_UUIDToDownload_DAL UUIDToDownloadDAL;

        /// <summary>
        /// The connection string, empty by default, goes to the DAL unchanged; this class never
        /// resolves it.
        /// </summary>
        public CLS_UUIDToDownload_BAL(string connectionString = "")
        {
            UUIDToDownloadDAL = new CLS_UUIDToDownload_DAL(connectionString);
        }

        public CLS_UUIDToDownload_Info GetEntityObject(int Id)
        {
            return UUIDToDownloadDAL.GetEntityObject(Id);
        }

        public List<CLS_UUIDToDownload_Info> GetUUIDsToDownloadByDownloadCenterTemplateFieldIdAndIsDownloaded(int DownloadCenterTemplateFieldId, bool IsDownloaded)
        {
            return UUIDToDownloadDAL.GetUUIDsToDownloadByDownloadCenterTemplateFieldIdAndIsDownloaded(DownloadCenterTemplateFieldId, IsDownloaded);
        }

        public List<CLS_UUIDToDownload_Info> GetUUIDsToDownloadByDownloadCenterTemplateFieldId(int DownloadCenterTemplateFieldId)
        {
            return UUIDToDownloadDAL.GetUUIDsToDownloadByDownloadCenterTemplateFieldId(DownloadCenterTemplateFieldId);
        }

        /// <summary>
        /// The whole list goes to the DAL in one call; the bool it returns is passed back as is.
        /// </summary>
        public bool BulkInsertUUIDs(int IdTemplateField, List<string> UUIDsList)
        {
            return UUIDToDownloadDAL.BulkInsertUUIDs(IdTemplateField, UUIDsList);
        }

        /// <summary>
        /// Id 0 inserta el registro; cualquier otro Id lo actualiza.
        /// </summary>
        public int Save(CLS_UUIDToDownload_Info UUIDToDownload)
        {
            // A null entity is refused here, before its Id is read to choose between insert and
            // update.
            if (UUIDToDownload == null)
                throw new Exception("El objeto UUIDToDownload es nulo");

            return UUIDToDownload.Id == 0 ? UUIDToDownloadDAL.Insert(UUIDToDownload) : UUIDToDownloadDAL.Update(UUIDToDownload);
        }

        public int UpdateIsDownloadedByDownloadCenterTemplateFieldIdAndUUID(int DownloadCenterTemplateFieldId, string UUID)
        {
            return UUIDToDownloadDAL.UpdateIsDownloadedByDownloadCenterTemplateFieldIdAndUUID(DownloadCenterTemplateFieldId, UUID);
        }

        /// <summary>
        /// Status defaults to "2" and DeleteAll to false. Both reach the DAL unchanged, and the DAL
        /// decides which rows they select.
        /// </summary>
        public int DeleteByParameters(DateTime SpecificDate, string Status = "2", bool DeleteAll = false)
        {
            return UUIDToDownloadDAL.DeleteByParameters(SpecificDate, Status, DeleteAll);
        }

        /// <summary>
        /// Each field is "name|caption[|type]". UUID has no type, so the builder's default applies
        /// to it.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_UUIDToDownload_DAL.BookName, "1.0.0",
                CLS_UUIDToDownload_Info.FieldNames.DownloadCenterTemplateFieldId + "|Campos del documento|NUMERO",
                CLS_UUIDToDownload_Info.FieldNames.UUID + "|UUID",
                CLS_UUIDToDownload_Info.FieldNames.IsDownloaded + "|Descargado|SINO");
        }
    }
}
