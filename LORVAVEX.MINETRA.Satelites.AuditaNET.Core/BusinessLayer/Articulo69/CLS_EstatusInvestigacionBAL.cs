using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// The investigation statuses the company may give a listed RFC (catalogue EstatusInvestigacion).
    /// </summary>
    public class CLS_EstatusInvestigacionBAL
    {
        /// <summary>
        /// Id and Estatus of each, in their order.
        /// </summary>
        public DataTable ListaEstatusInvestigacion()
        {
            return new CLS_HistorialArticulo69DAL().GetEstatusInvestigacion();
        }
    }
}
