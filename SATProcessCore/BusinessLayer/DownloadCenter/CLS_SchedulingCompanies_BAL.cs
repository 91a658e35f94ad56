using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using System;
using System.Collections.Generic;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Clase de negocio para las empresas de los documentos programados.
    /// </summary>
    public class CLS_SchedulingCompanies_BAL : ISchedulingCompanies
    {
        private readonly CLS_SchedulingCompanies_DAL SchedulingCompaniesDAL;

        /// <summary>
        /// The connection string lives only in the DAL. Setting it here redirects every later call
        /// made through this instance.
        /// </summary>
        public string ConnectionString
        {
            get { return SchedulingCompaniesDAL.ConnectionString; }
            set { SchedulingCompaniesDAL.ConnectionString = value; }
        }

        public CLS_SchedulingCompanies_BAL(string connectionString = "")
        {
            SchedulingCompaniesDAL = new CLS_SchedulingCompanies_DAL(connectionString);
        }

        public List<CLS_SchedulingCompanies_Info> GetEntityObjects()
        {
            return SchedulingCompaniesDAL.GetEntityObjects();
        }

        public CLS_SchedulingCompanies_Info GetEntityObject(int Id)
        {
            return SchedulingCompaniesDAL.GetEntityObject(Id);
        }

        /// <summary>
        /// This looks up a row by the pair of scheduled document and company rather than by its own
        /// Id.
        /// </summary>
        public CLS_SchedulingCompanies_Info GetEntityObject(int SchedulingDocumentId, int CompanyId)
        {
            return SchedulingCompaniesDAL.GetEntityObject(SchedulingDocumentId, CompanyId);
        }

        public List<CLS_SchedulingCompanies_Info> GetSchedulingCompaniesBySchedulingDocumentId(int SchedulingDocumentId)
        {
            return SchedulingCompaniesDAL.GetSchedulingCompaniesBySchedulingDocumentId(SchedulingDocumentId);
        }

        public int UpdateStatus(int Id, eStatus Status)
        {
            return SchedulingCompaniesDAL.UpdateStatus(Id, Status);
        }

        /// <summary>
        /// Status and start date change in one DAL call instead of two separate calls to
        /// UpdateStatus and UpdateStartDate.
        /// </summary>
        public int UpdateStatusAndStartDate(int Id, eStatus Status, DateTime StartDate)
        {
            return SchedulingCompaniesDAL.UpdateStatusAndStartDate(Id, Status, StartDate);
        }

        public int UpdateStartDate(int Id, DateTime StartDate)
        {
            return SchedulingCompaniesDAL.UpdateStartDate(Id, StartDate);
        }

        /// <summary>
        /// Id 0 inserta la empresa; cualquier otro Id la actualiza.
        /// </summary>
        public int Save(CLS_SchedulingCompanies_Info SchedulingCompaniesInfo)
        {
            // A null argument stops here with a plain Exception, before it reaches the DAL.
            if (SchedulingCompaniesInfo == null)
                throw new Exception("El objeto SchedulingCompaniesInfo es nulo");

            // The caller gets back whatever the DAL's Insert or Update returns.
            return SchedulingCompaniesInfo.Id == 0 ? SchedulingCompaniesDAL.Insert(SchedulingCompaniesInfo) : SchedulingCompaniesDAL.Update(SchedulingCompaniesInfo);
        }

        public int LogicallyDelete(int Id)
        {
            return SchedulingCompaniesDAL.LogicallyDelete(Id);
        }

        public int Delete(int Id)
        {
            return SchedulingCompaniesDAL.Delete(Id);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // Result and Information add a fourth part, 4000, after TEXTO. ProgressPorcentage is
            // the field name as the book has it, so renaming it changes the book field.
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, CLS_SchedulingCompanies_DAL.BookName, "1.0.0",
                "SchedulingDocumentId|Documento programado|NUMERO",
                "CompanyId|Empresa|NUMERO",
                "Rfc|RFC",
                "Company|Nombre de la empresa",
                "Status|Estatus|NUMERO",
                "StartDate|Fecha de inicio|FECHA",
                "EndDate|Fecha de fin|FECHA",
                "Result|Resultado|TEXTO|4000",
                "Information|Información|TEXTO|4000",
                "DownloadStatus|Estatus de la descarga|NUMERO",
                "VerificationStatus|Estatus de la verificación|NUMERO",
                "ProgressPorcentage|Avance|NUMERO",
                "LastModification|Última modificación|FECHA");
        }
    }
}
