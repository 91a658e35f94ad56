using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The payroll receipts of a worker: the report NominaXTrabajador holds the query of the
    /// receipts of the worker chosen, and the subset that shows them runs that report's query.
    /// </summary>
    public class CLS_EmployeeSAT_BAL
    {
        public const string ReportNominaXTrabajador = "NominaXTrabajador";
        public const string SubsetNominaXTrabajador = "DEFAULT_NOMINA_X_TRABAJADOR";

        /// <summary>
        /// Points the report at the receipts of the worker with that RFC (all when empty),
        /// creating it the first time; returns its Id.
        /// </summary>
        public int GetOrCreateReportNominaXTrabajador(string RFC)
        {
            CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
            CLS_ReportInfo Report = ReportBAL.GetReport(ReportNominaXTrabajador) ?? new CLS_ReportInfo
            {
                Name = ReportNominaXTrabajador,
                Description = "Recibos de nómina por trabajador",
                ReportType = CLS_ReportInfo.eReportType.eQuery
            };
            Report.SQLStatement = new CLS_CatalogosSAT_DAL().GetSelectStatementNominas(RFC);
            return ReportBAL.Save(Report, new List<CLS_ReportQuestionInfo>());
        }

        /// <summary>
        /// The subset of the receipts of the worker chosen, created the first time.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateDefaultSubsetNominaXTrabajador()
        {
            return new CLS_SubSet().GetOrCreateSubset(SubsetNominaXTrabajador, "Recibos de nómina por trabajador",
                string.Format("DECLARE @Sql NVARCHAR(MAX) = (SELECT SQLStatement FROM dbreport WHERE Name = '{0}'); EXEC sp_executesql @Sql;", ReportNominaXTrabajador));
        }
    }
}
