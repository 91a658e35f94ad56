using SATProcessCore.DataLayer.Configuration.Historics;
using SATProcessCore.EntityObjects.Configuration.Historics;

namespace SATProcessCore.BusinessLayer.Configuration.Historics
{
    /// <summary>
    /// Lee y guarda la configuración del repaso histórico (HistoricsConfiguration.xml).
    /// </summary>
    public class CLS_HistoricsConfiguration_BAL
    {
        private readonly CLS_HistoricsConfiguration_DAL _Configuration_DAL;

        public CLS_HistoricsConfiguration_BAL()
        {
            _Configuration_DAL = new CLS_HistoricsConfiguration_DAL();
        }

        /// <summary>
        /// The DAL receives pathFile, so GetConfiguration, SaveToFile and LoadFromFile all use that
        /// file.
        /// </summary>
        public CLS_HistoricsConfiguration_BAL(string pathFile)
        {
            _Configuration_DAL = new CLS_HistoricsConfiguration_DAL(pathFile);
        }

        /// <summary>
        /// Null cuando el archivo no existe.
        /// </summary>
        public CLS_HistoricsConfiguration_Info GetConfiguration()
        {
            return _Configuration_DAL.GetConfiguration();
        }

        /// <summary>
        /// This layer does not check historicsConfig. A null value goes to the DAL as is.
        /// </summary>
        public void SaveToFile(CLS_HistoricsConfiguration_Info historicsConfig)
        {
            _Configuration_DAL.SaveToFile(historicsConfig);
        }

        public CLS_HistoricsConfiguration_Info LoadFromFile()
        {
            return _Configuration_DAL.LoadFromFile();
        }
    }
}
