using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Guardata's general configuration.
    /// </summary>
    public class CLS_GeneralConfigBAL
    {
        private readonly CLS_GeneralConfigDAL GeneralConfigDAL = new CLS_GeneralConfigDAL();

        public string ConnectionString
        {
            get { return GeneralConfigDAL.ConnectionString; }
            set { GeneralConfigDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Null when the project has none yet.
        /// </summary>
        public CLS_GeneralConfigInfo GetGeneralConfig()
        {
            return GeneralConfigDAL.GetEntityObject();
        }
    }
}
