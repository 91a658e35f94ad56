using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// The log of the verifications against the SAT's lists of article 69 and 69-B.
    /// </summary>
    public class CLS_HistorialVerificacionArticulo69BAL
    {
        private readonly CLS_HistorialArticulo69DAL HistorialDAL = new CLS_HistorialArticulo69DAL();

        /// <summary>
        /// Logs the verification; returns its Id.
        /// </summary>
        public int Save(CLS_HistorialVerificacionArticulo69Info Info)
        {
            Info.Id = HistorialDAL.Insert(Info);
            return Info.Id;
        }

        /// <summary>
        /// The last verification of that article ("69", "69B"); null when there is none.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69Info GetLasHistorial(string Articulo)
        {
            return HistorialDAL.GetLast(Articulo);
        }
    }
}
