using SATProcessCore.DataLayer;
using SATProcessCore.EntityObjects;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// The project's general configuration, read from the database given here or from the one
    /// passed to GetGeneralConfigInfo.
    /// </summary>
    public class CLS_GeneralConfig_BAL
    {
        public string ConnectionString { get; set; }

        public CLS_GeneralConfig_BAL(string ConnectionString = "")
        {
            this.ConnectionString = ConnectionString;
        }

        public CLS_GeneralConfig_Info GetGeneralConfigInfo()
        {
            return new CLS_GeneralConfig_DAL(this.ConnectionString).GetEntityObject();
        }

        public CLS_GeneralConfig_Info GetGeneralConfigInfo(string ConnectionString)
        {
            return new CLS_GeneralConfig_DAL(string.IsNullOrWhiteSpace(ConnectionString) ? this.ConnectionString : ConnectionString).GetEntityObject();
        }
    }
}
