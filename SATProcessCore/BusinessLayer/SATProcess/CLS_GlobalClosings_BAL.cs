using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.SATProcess;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// Monthly closings of the projects: a closed month is left out of new SAT requests and
    /// reconciliations.
    /// </summary>
    public class CLS_GlobalClosings_BAL
    {
        public const string BookName = CLS_GlobalClosings_DAL.BookName;
        public const string ReportName = "SATProcessMonths";

        private readonly CLS_GlobalClosings_DAL GlobalClosingsDAL;

        public string ConnectionString
        {
            get { return GlobalClosingsDAL.ConnectionString; }
            set { GlobalClosingsDAL.ConnectionString = value; }
        }

        public CLS_GlobalClosings_BAL(string connectionString = "")
        {
            GlobalClosingsDAL = new CLS_GlobalClosings_DAL(connectionString);
        }

        public CLS_GlobalClosings_Info GetEntityObjectByYearMonthAndProjectID(int Year, int Month, int ProjectId)
        {
            return GlobalClosingsDAL.GetEntityObjectByYearMonthAndProjectID(Year, Month, ProjectId);
        }

        /// <summary>
        /// Inserts a new closing (ID 0) or updates it; returns its ID, 0 when nothing was written.
        /// </summary>
        public int Save(CLS_GlobalClosings_Info GlobalClosing)
        {
            if (GlobalClosing == null) return 0;
            if (GlobalClosing.ID == 0) return GlobalClosingsDAL.Insert(GlobalClosing);
            return GlobalClosingsDAL.Update(GlobalClosing) > 0 ? GlobalClosing.ID : 0;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_TemplateFieldsBuilder.GetBookStructure(AssemblyName, BookName, "1.0.0.0",
                "ProjectID|Id Proyecto|NUMERO", "ProjectName|Proyecto|TEXTO", "ClosedYear|Año|NUMERO", "ClosedMonth|Mes|NUMERO",
                "ClosingDate|Fecha de cierre|FECHA", "ReopeningDate|Fecha de reapertura|FECHA", "TotalCFDI|Total CFDI|NUMERO",
                "TotalMetadata|Total Metadatos|NUMERO", "IsClosed|Cerrado|SINO");
        }

        /// <summary>
        /// The subset of the closed months of every project (DEFAULT_MESES_CERRADOS); created the
        /// first time it is asked for.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateSubsetClosedMonths()
        {
            return new CLS_SubSet { ConnectionString = this.ConnectionString }.GetOrCreateSubset("DEFAULT_MESES_CERRADOS", "Meses cerrados",
                string.Format("SELECT NUM_DOC, ProjectID, ProjectName, ClosedYear, ClosedMonth, ClosingDate, TotalCFDI, TotalMetadata FROM [{0}] WHERE NUM_DOC > 0 AND IsClosed = 1", GlobalClosingsDAL.HeaderTableName));
        }

        /// <summary>
        /// The report of the months of each project with their closing state (filter @ANIO, the
        /// year); created the first time it is asked for. Returns its Id.
        /// </summary>
        public int GetOrCreateReportSATProcessMonths()
        {
            CLS_ReportBAL ReportBAL = new CLS_ReportBAL { ConnectionString = this.ConnectionString };
            CLS_ReportInfo Report = ReportBAL.GetReport(ReportName);
            if (Report != null && Report.Id > 0) return Report.Id;
            Report = new CLS_ReportInfo
            {
                Name = ReportName,
                Description = "Meses por proyecto y su cierre",
                ReportType = CLS_ReportInfo.eReportType.eProcedure,
                SQLStatement = string.Format("SELECT ProjectID, ProjectName, ClosedYear, ClosedMonth, ClosingDate, ReopeningDate, TotalCFDI, TotalMetadata, IsClosed FROM [{0}] WHERE NUM_DOC > 0 AND (@ANIO IS NULL OR ClosedYear = @ANIO) ORDER BY ProjectName, ClosedYear, ClosedMonth", GlobalClosingsDAL.HeaderTableName)
            };
            List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>
            {
                new CLS_ReportQuestionInfo { FilterName = "@ANIO", FilterPrompt = "Año", FieldType = "NUMERO", CompareOperator = "=", Obligatorio = false }
            };
            return ReportBAL.Save(Report, Questions);
        }
    }
}
