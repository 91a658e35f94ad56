using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// Registers the satellites' stored-procedure reports in the project's report catalog.
    /// </summary>
    public class CLS_ReportsDAL : CLS_BaseDataObject
    {
        /// <summary>
        /// Id of the report with that name; when there is none, saves it as a procedure report with
        /// that body, filters and description (creating usp_RPT_Name) and returns the new Id.
        /// </summary>
        public int GetOrCreateReport(string Name, string SQLStatement, List<CLS_ReportQuestionInfo> Questions, string Description)
        {
            CLS_ReportBAL ReportBAL = new CLS_ReportBAL { ConnectionString = ConnectionString };
            CLS_ReportInfo ReportInfo = ReportBAL.GetReport(Name);
            if (ReportInfo != null && ReportInfo.Id > 0)
            {
                return ReportInfo.Id;
            }
            ReportInfo = new CLS_ReportInfo
            {
                Name = Name,
                Description = Description,
                ReportType = CLS_ReportInfo.eReportType.eProcedure,
                SQLStatement = SQLStatement
            };
            return ReportBAL.Save(ReportInfo, Questions);
        }
    }
}
