/*
 * Loads and saves the service configuration through CLS_Configuration_DAL, using either its
 * default location or a given path. Saving also stores the project-level Estuder configuration.
 */
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using SATProcessCore.DataLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using System;

namespace SATProcessCore.BusinessLayer.Configuration.Service
{
    public class CLS_Configuration_BAL
    {
        private CLS_Configuration_DAL _Configuration_DAL;

        public CLS_Configuration_BAL()
        {
            _Configuration_DAL = new CLS_Configuration_DAL();
        }

        public CLS_Configuration_BAL(string pathFile)
        {
            _Configuration_DAL = new CLS_Configuration_DAL(pathFile);
        }
        public CLS_Configuration_Info GetConfiguration()
        {
            return _Configuration_DAL.GetConfiguration();
        }

        public CLS_Configuration_Info GetDefaultConfiguration()
        {
            return _Configuration_DAL.DEFAULT_CONFIGURATION;
        }

        /// <summary>
        /// The service file is written first; if that fails, the project configuration is not
        /// saved. Any failure is rethrown as a new Exception prefixed with "SaveToFile: " that
        /// keeps the original as its inner exception.
        /// </summary>
        public void SaveToFile(CLS_Configuration_Info configuration, CLS_EstuderConfigurationInfo _ProjectConfiguration)
        {
            try
            {
                _Configuration_DAL.SaveToFile(configuration);

                CLS_ClientConfiguration _ClientConfiguration_BAL = new CLS_ClientConfiguration();
                _ClientConfiguration_BAL.Save(_ProjectConfiguration);
            }
            catch (Exception ex)
            {
                throw new Exception("SaveToFile: " + ex.Message, ex);
            }
        }

        public CLS_Configuration_Info LoadFromFile()
        {
            return _Configuration_DAL.LoadFromFile();
        }

    }
}
