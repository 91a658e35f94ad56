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
        /// Saves the report with its filters (and its stored procedure); returns its Id.
        /// </summary>
        public int Save(CLS_ReportInfo Report, List<CLS_ReportQuestionInfo> Questions)
        {
            return ReportDAL.Save(Report, Questions);
        }
    }
}
