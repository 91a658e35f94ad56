using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// AuditaNET's import log.
    /// </summary>
    public class CLS_Bitacora_BAL
    {
        private readonly CLS_Bitacora_DAL BitacoraDAL = new CLS_Bitacora_DAL();

        public string ConnectionString
        {
            get { return BitacoraDAL.ConnectionString; }
            set { BitacoraDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Logs the entry; returns its Id.
        /// </summary>
        public int Save(CLS_BitacoraInfo BitacoraInfo)
        {
            BitacoraInfo.Id = BitacoraDAL.Insert(BitacoraInfo);
            return BitacoraInfo.Id;
        }
    }
}
