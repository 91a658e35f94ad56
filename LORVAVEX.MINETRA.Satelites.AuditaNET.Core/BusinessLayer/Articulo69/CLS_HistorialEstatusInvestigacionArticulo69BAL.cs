using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// The log of the changes of investigation status given to the listed RFCs.
    /// </summary>
    public class CLS_HistorialEstatusInvestigacionArticulo69BAL
    {
        public int Save(CLS_HistorialEstatusInvestigacionArticulo69Info Info)
        {
            Info.Id = new CLS_HistorialArticulo69DAL().Insert(Info);
            return Info.Id;
        }
    }
}
