using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// La FIEL (e.firma) del proyecto guardada en el book Aud_FielTemporal.
    /// </summary>
    public class CLS_FielTemporal_BAL
    {
        private readonly CLS_FielTemporal_DAL FielTemporalDAL;

        public CLS_FielTemporal_BAL(string ConnectionString = "")
        {
            FielTemporalDAL = new CLS_FielTemporal_DAL(ConnectionString);
        }

        /// <summary>
        /// La FIEL más reciente con su clave privada descifrada; null cuando no hay ninguna.
        /// </summary>
        public CLS_FielTemporalInfo GetFIELInfo()
        {
            return FielTemporalDAL.GetFIEL();
        }
    }
}
