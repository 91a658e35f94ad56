using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Los paquetes descargados del SAT (book SATProcessDownload).
    /// </summary>
    public class CLS_Descarga_BAL
    {
        public const string TemplateVersion = "1.0.0.1";
        private readonly CLS_Descarga_DAL DescargaDAL;

        /// <summary>
        /// The connection string can be left empty here and set later through ConnectionString,
        /// which writes straight to the DAL.
        /// </summary>
        public CLS_Descarga_BAL(string ConnectionString = "")
        {
            DescargaDAL = new CLS_Descarga_DAL(ConnectionString);
        }

        public string ConnectionString
        {
            // The property has no storage of its own. It reads and writes the DAL's connection
            // string.
            get { return DescargaDAL.ConnectionString; }
            set { DescargaDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Guarda el paquete: lo agrega, o actualiza el documento que ya tiene ese IdPaquete. Una
        /// descarga nula no guarda nada (0).
        /// </summary>
        public int Save(CLS_DescargaInfo DescargaInfo)
        {
            try
            {
                // A null package returns 0, the same value as a package whose Id could not be
                // obtained.
                if (DescargaInfo == null) return 0;
                if (DescargaInfo.Id <= 0)
                {
                    // An Id of zero or less means the caller does not know the row. It is looked
                    // up by IdPaquete, so the same package updates its document instead of being
                    // inserted twice.
                    DescargaInfo.Id = DescargaDAL.GetIdByPaquete(DescargaInfo.IdPaquete);
                }
                if (DescargaInfo.Id > 0)
                {
                    DescargaDAL.Update(DescargaInfo);
                }
                else
                {
                    // If the lookup also gave 0 or less, the package is new, and the Id returned
                    // by the insert is written back to the caller's object.
                    DescargaInfo.Id = DescargaDAL.Insert(DescargaInfo);
                }
                return DescargaInfo.Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Save: " + ex.Message);
            }
        }

        /// <summary>
        /// Los paquetes guardados que cumplen la condición SQL (por ejemplo "IdSolicitud = 'x'").
        /// </summary>
        public List<CLS_DescargaInfo> GetEntityObjectByFilter(string Filter)
        {
            try
            {
                // Filter goes to the DAL unchanged, so it must be a valid SQL condition over the
                // book's fields.
                return DescargaDAL.GetEntityObjectByFilter(Filter);
            }
            catch (Exception ex)
            {
                throw new Exception("GetEntityObjectByFilter: " + ex.Message);
            }
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                string book = CLS_Descarga_DAL.BookName;
                // This book uses Status Clean, where CLS_AccionBAL sets IsForModule instead.
                CLS_BookInfo bookInfo = new CLS_BookInfo { Name = book, Description = book, HeaderTableName = book, DetailTableName = book + "DET", Status = CLS_BookInfo.eStatus.Clean };
                CLS_Template template = new CLS_Template
                {
                    Version = TemplateVersion,
                    Description = book,
                    Fields = CLS_SATWSBookFields.Header(
                        CLS_DescargaInfo.FieldNames.IdSolicitud + ",Id Solicitud,TEXTO,50",
                        CLS_DescargaInfo.FieldNames.RFCSolicitante + ",RFC Solicitante,TEXTO,15",
                        CLS_DescargaInfo.FieldNames.IdPaquete + ",Id Paquete,TEXTO,400",
                        CLS_DescargaInfo.FieldNames.CodEstatus + ",Codigo Estatus,TEXTO,50",
                        CLS_DescargaInfo.FieldNames.Mensaje + ",Mensaje,TEXTO,1000",
                        CLS_DescargaInfo.FieldNames.EstatusAuditaNET + ",Estatus AuditaNET,NUMERO,0",
                        CLS_DescargaInfo.FieldNames.NombreZip + ",Nombre Zip,TEXTO,250",
                        CLS_DescargaInfo.FieldNames.RutaZip + ",Ruta Zip,TEXTO,1000",
                        CLS_DescargaInfo.FieldNames.Xmls + ",Xmls,NUMERO,0")
                };
                return new CLS_BookStructure(AssemblyName, bookInfo, book, template);
            }
            catch (Exception ex)
            {
                throw new Exception("GetBookStructure: " + ex.Message);
            }
        }
    }
}
