using SATProcessCore.DataLayer.Configuration.Blobs;
using SATProcessCore.EntityObjects.Configuration.Blobs;

namespace SATProcessCore.BusinessLayer.Configuration.Blobs
{
    /// <summary>
    /// Lee y guarda la configuración de la exportación de XML a la nube (BlobSettings.xml).
    /// </summary>
    public class CLS_BlobConfiguration_BAL
    {
        /// <summary>
        /// All calls go through this DAL. The parameterless constructor leaves the file choice to
        /// the DAL.
        /// </summary>
        private readonly CLS_BlobConfiguration_DAL _Configuration_DAL;

        public CLS_BlobConfiguration_BAL()
        {
            _Configuration_DAL = new CLS_BlobConfiguration_DAL();
        }

        /// <summary>
        /// The DAL receives pathFile, so this instance reads and writes that file.
        /// </summary>
        public CLS_BlobConfiguration_BAL(string pathFile)
        {
            _Configuration_DAL = new CLS_BlobConfiguration_DAL(pathFile);
        }

        public CLS_BlobConfiguration_Info GetConfiguration()
        {
            return _Configuration_DAL.GetConfiguration();
        }

        /// <summary>
        /// This value comes from the DAL's DEFAULT_CONFIGURATION member, not from GetConfiguration
        /// or LoadFromFile.
        /// </summary>
        public CLS_BlobConfiguration_Info GetDefaultConfiguration()
        {
            return _Configuration_DAL.DEFAULT_CONFIGURATION;
        }

        public void SaveToFile(CLS_BlobConfiguration_Info configuration)
        {
            _Configuration_DAL.SaveToFile(configuration);
        }

        public CLS_BlobConfiguration_Info LoadFromFile()
        {
            return _Configuration_DAL.LoadFromFile();
        }
    }
}
