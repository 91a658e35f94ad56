using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Verifies the projects that have AuditaNET installed.
    /// </summary>
    public class CLS_VerifyProyectsBAL
    {
        /// <summary>
        /// Creates in the project's eBook database (its connection string) the stored procedures of
        /// AuditaNET that it lacks: the summary of clients and suppliers and those that hand the
        /// CFDI and payments of a period to other systems.
        /// </summary>
        public void ValidExistProcedures(string EbookConnectionString)
        {
            new CLS_gMaestraSAT_BAL { ConnectionString = EbookConnectionString }.getClientSupplierResume();
            new CLS_gMaestraSAT_DAL { ConnectionString = EbookConnectionString }.VerifyStoredProcedureComprobantesSAT();
        }
    }
}
