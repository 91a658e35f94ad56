using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// The report catalog of the project's eBook database.
    /// </summary>
    public class CLS_ReportBAL
    {
        /// <summary>
        /// ProgramSec of the files that hold the reports' layouts.
        /// </summary>
        public const string RPTProgramSec = "RPT";

        private readonly CLS_ReportDAL ReportDAL = new CLS_ReportDAL();

        public string ConnectionString
        {
            get { return ReportDAL.ConnectionString; }
            set { ReportDAL.ConnectionString = value; }
        }

        /// <summary>
        /// The report with that name; null when there is none.
        /// </summary>
        public CLS_ReportInfo GetReport(string Name)
        {
            return ReportDAL.GetReport(Name);
        }

        /// <summary>
        /// The report with that Id; null when there is none.
        /// </summary>
        public CLS_ReportInfo GetReport(int Id)
        {
            return ReportDAL.GetReport(Id);
        }

        /// <summary>
        /// Id of the report with that name; 0 when there is none.
        /// </summary>
        public int GetId(string Name)
        {
            CLS_ReportInfo report = ReportDAL.GetReport(Name);
            return report == null ? 0 : report.Id;
        }

        /// <summary>
        /// The rows of the report run with the answers to its filters (parameter name, value).
        /// </summary>
        public System.Data.DataTable GetReportTableFromStoredProcedure(CLS_ReportInfo Report, System.Collections.Hashtable Answers)
        {
            return ReportDAL.GetReportTable(Report, Answers);
        }

        /// <summary>
        /// The filters (variables) the report asks for, in their order.
        /// </summary>
        public List<CLS_ReportQuestionInfo> GetReportVariables(int ReportId)
        {
            return ReportDAL.GetReportQuestions(ReportId);
        }

        /// <summary>
        /// Path in Directory of the report's layout (Name.rpt). The layout is kept attached to the
        /// report (ProgramSec "RPT", IdSec the report's Id) and is written there when it is.
        /// </summary>
        public string GetRPTFilePath(string Directory, int ReportId)
        {
            CLS_FileAttachInfo layout = new CLS_FileAttach { ConnectionString = ConnectionString }.GetFileAttach(RPTProgramSec, ReportId, true);
            string name = layout != null && !string.IsNullOrEmpty(layout.FileName) ? System.IO.Path.GetFileName(layout.FileName) : string.Format("{0}.rpt", ReportId);
            string path = System.IO.Path.Combine(Directory, name);
            if (layout != null && layout.FileData != null)
            {
                System.IO.Directory.CreateDirectory(Directory);
                System.IO.File.WriteAllBytes(path, layout.FileData);
            }
            return path;
        }

        /// <summary>
        /// Saves the report with its filters (and its stored procedure); returns its Id.
        /// </summary>
        public int Save(CLS_ReportInfo Report, List<CLS_ReportQuestionInfo> Questions)
        {
            return ReportDAL.Save(Report, Questions);
        }
    }
}
