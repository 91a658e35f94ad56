using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The project's general configuration, read from the database given here (the current
    /// project's when none) or from the one passed to GetGeneralConfigInfo.
    /// </summary>
    public class CLS_GeneralConfig_BAL
    {
        private readonly CLS_GeneralConfig_DAL GeneralConfigDAL;

        public string ConnectionString
        {
            get { return GeneralConfigDAL.ConnectionString; }
            set { GeneralConfigDAL.ConnectionString = value; }
        }

        public CLS_GeneralConfig_BAL(string ConnectionString = "")
        {
            GeneralConfigDAL = new CLS_GeneralConfig_DAL(ConnectionString);
        }

        /// <summary>
        /// Empty (Id 0) when the project has no configuration recorded.
        /// </summary>
        public CLS_GeneralConfig_Info GetGeneralConfigInfo()
        {
            return GeneralConfigDAL.GetEntityObject();
        }

        public CLS_GeneralConfig_Info GetGeneralConfigInfo(string ConnectionString)
        {
            return new CLS_GeneralConfig_DAL(string.IsNullOrWhiteSpace(ConnectionString) ? this.ConnectionString : ConnectionString).GetEntityObject();
        }
    }
}
