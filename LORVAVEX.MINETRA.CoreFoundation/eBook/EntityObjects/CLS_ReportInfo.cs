namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    /// <summary>
    /// A report of the catalog (dbreport): a query run as written (eQuery) or the body of the
    /// stored procedure usp_RPT_Name that saving it creates (eProcedure). ActualizarPorChk tells
    /// whether the installers may rewrite it; a new report may.
    /// </summary>
    public class CLS_ReportInfo
    {
        public enum eReportType
        {
            eQuery = 0,
            eProcedure = 1
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public eReportType ReportType { get; set; }
        public string SQLStatement { get; set; }
        public bool ActualizarPorChk { get; set; } = true;
        /// <summary>
        /// The stored procedure a procedure report runs (usp_RPT_Name); null for a query.
        /// </summary>
        public string StoredProcedure
        {
            get { return ReportType == eReportType.eProcedure ? DataLayer.CLS_ReportDAL.ProcedurePrefix + Name : null; }
        }
    }
}
