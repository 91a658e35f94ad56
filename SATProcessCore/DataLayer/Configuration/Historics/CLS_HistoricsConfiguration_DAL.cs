/*
 * Keeps the historics process settings in HistoricsConfiguration.xml, stored in the application's
 * base directory or a given folder, using XmlSerializer. LoadFromFile writes the private built-in
 * default when the file is missing and then reads the file back. SaveToFile overwrites the file
 * with the caller's settings and ignores null. File errors are rethrown wrapped, with the failing
 * method's name added to the front of the message.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.Historics;
using ServerZeroCore.Global;

namespace SATProcessCore.DataLayer.Configuration.Historics
{
    public class CLS_HistoricsConfiguration_DAL
    {
        private const string FILENAME = "HistoricsConfiguration.xml";

        private readonly string _ConfigurationFileName;

        /// <summary>
        /// Private, unlike in the other configuration classes, so callers see these values only
        /// through the file written on the first load. The default starts inactive and runs monthly
        /// on day 5 at 06:00, with 3 retries and a RetryTime of 60.
        /// </summary>
        private readonly CLS_HistoricsConfiguration_Info DEFAULT_CONFIGURATION = new CLS_HistoricsConfiguration_Info
        {
            Key = "1310ea6cf-475e-499d-8eb8-a647e1e075c9",
            Name = "Proceso de Historicos",
            ProcessType = eProcessType.Analisis_Historico,
            Retries = 3,
            RetryTime = 60,
            ExecutionType = ExecutionType.Monthly,
            ExecutionTime = new DateTime(2000, 1, 1, 6, 0, 0), // Horario del proceso
            Periodicity = Enumeradores.ePeriodicidad.Mensual,
            DaysOfMonth = new int[] { 5 },
            Active = false,
            ByWS = false
        };

        public CLS_HistoricsConfiguration_DAL()
        {
            // The file name is the fixed constant, not an application setting.
            _ConfigurationFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FILENAME);
        }

        public CLS_HistoricsConfiguration_DAL(string pathFile)
        {
            // FullName resolves a relative pathFile against the current working directory.
            DirectoryInfo currentDir = new DirectoryInfo(pathFile);
            _ConfigurationFileName = Path.Combine(currentDir.FullName, FILENAME);
        }

        internal CLS_HistoricsConfiguration_Info GetConfiguration()
        {
            return Deserialize();
        }

        private void Serialize(CLS_HistoricsConfiguration_Info historicsConfig)
        {
            try
            {
                // StreamWriter creates the file or truncates an existing one, so each save
                // replaces the whole file.
                using (StreamWriter Wr = new StreamWriter(_ConfigurationFileName))
                {
                    XmlSerializer xmlWr = new XmlSerializer(typeof(CLS_HistoricsConfiguration_Info));
                    xmlWr.Serialize(Wr, historicsConfig);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Serialize: " + ex.Message, ex);
            }
        }

        private CLS_HistoricsConfiguration_Info Deserialize()
        {
            try
            {
                // Unlike the read paths of the other configuration classes, a missing file gives
                // null here instead of an exception.
                if (!File.Exists(_ConfigurationFileName))
                    return null;

               
                XmlSerializer xmlWr = new XmlSerializer(typeof(CLS_HistoricsConfiguration_Info));
                using (StreamReader Wr = new StreamReader(_ConfigurationFileName))
                {
                    return (CLS_HistoricsConfiguration_Info)xmlWr.Deserialize(Wr);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Deserialize: " + ex.Message, ex);
            }
        }

        public void SaveToFile(CLS_HistoricsConfiguration_Info historicsConfig)
        {
            // A null configuration is ignored and nothing is written.
            if (historicsConfig == null)
                return;

            Serialize(historicsConfig);
        }

        public CLS_HistoricsConfiguration_Info LoadFromFile()
        {
            try
            {
                if (!File.Exists(_ConfigurationFileName))
                {
                    // Makes sure the read below finds a file, so the first run returns the default
                    // values.
                    SaveToFile(DEFAULT_CONFIGURATION);
                }

                return GetConfiguration();

            }
            catch (Exception ex)
            {
                // Errors from Serialize or Deserialize arrive already prefixed, so messages read
                // like "LoadFromFile: Serialize: ...".
                throw new Exception("LoadFromFile: " + ex.Message, ex);
            }
        }
    }
}
