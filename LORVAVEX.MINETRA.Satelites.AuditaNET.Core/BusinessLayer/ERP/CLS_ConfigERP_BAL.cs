using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    public class CLS_ConfigERP_BAL
    {
        private readonly CLS_ConfigERP_DAL ConfigERPDAL = new CLS_ConfigERP_DAL();

        /// <summary>
        /// Null when the project has no ERP configuration recorded.
        /// </summary>
        public CLS_ConfigERPInfo GetEntityObjectTopOne()
        {
            return ConfigERPDAL.GetEntityObjectTopOne();
        }
    }
}
