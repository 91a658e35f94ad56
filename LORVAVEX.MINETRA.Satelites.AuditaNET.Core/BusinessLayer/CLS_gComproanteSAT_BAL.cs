using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The invoices of the CFDI of AuditaNET's master book (book gComprobanteSATENC).
    /// </summary>
    public class CLS_gComproanteSAT_BAL : CLS_gComprobanteBAL
    {
        /// <summary>
        /// The invoice of the CFDI IdgMaestraSAT; null when there is none.
        /// </summary>
        public override CLS_gComprobanteInfo GetEntityObject(int IdgMaestraSAT)
        {
            return new CLS_gComprobanteSAT_DAL { ConnectionString = ConnectionString }.GetEntityObject(IdgMaestraSAT);
        }

        /// <summary>
        /// Saves the invoice of a CFDI read from the SAT's metadata (replacing the one it had);
        /// returns its NUM_DOC.
        /// </summary>
        public int SaveMetadata(CLS_gComprobanteInfo gComprobanteInfo)
        {
            return new CLS_gComprobanteSAT_DAL { ConnectionString = ConnectionString }.SaveMetadata(gComprobanteInfo);
        }
    }
}
