/*
 * Keeps the service settings, including its list of scheduled tasks, in an XML file. The file name
 * comes from application settings, and the file sits in the base directory or a given folder.
 * LoadFromFile writes DEFAULT_CONFIGURATION when the file is missing and then deserializes the
 * file. SaveToFile replaces the file with a given configuration and ignores null. Read and write
 * errors are rethrown wrapped, with each layer adding its method name, so a read failure reads
 * "LoadFromFile: Deserialize: ...".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.DataLayer.Configuration.Service
{
    public class CLS_Configuration_DAL
    {
        private readonly string _ConfigurationFileName;

        /// <summary>
        /// A field initializer, so the user initials, user name and Windows user name are captured
        /// when the DAL is constructed; the first two are empty when the global user is not set.
        /// The install path is a SATProcessService folder under the base directory. Each of the six
        /// default tasks retries 3 times with a RetryTime of 60. Only Cierres Mensuales carries
        /// DaysOfMonth, set to day 5.
        /// </summary>
        public readonly CLS_Configuration_Info DEFAULT_CONFIGURATION = new CLS_Configuration_Info
        {
            MinetraUserInitials = LORVAVEX.PROCNASA.GLOBAL.gUsuario != null ? LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales : string.Empty,
            MinetraUserName = LORVAVEX.PROCNASA.GLOBAL.gUsuario != null ? LORVAVEX.PROCNASA.GLOBAL.gUsuario.Nombre : string.Empty,
            WindowsUser = Global.Funciones.GetWindowsCurrentUserName(),
            InstallationPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SATProcessService"),
            Port = 3600,
            SourceData = 0,
            ServiceType = eServiceType.Productive,
            ExpirationHours = 72,
            ParallelDownloads = 5,
            ParallelExtractions = 5,
            ParallelImportations = 5,
            Tasks = new List<CLS_Task_Info>
            {
                new CLS_Task_Info("Repaso diario", new DateTime(2000, 1, 1, 0, 5, 0), eProcessType.Repaso_diario) { Key = "7753e986-a80f-4cfb-bbac-32e81e1356d4", Retries = 3, RetryTime = 60},
                new CLS_Task_Info("Cuadre diario", new DateTime(2000, 1, 1, 8, 0, 0), eProcessType.Cuadre_diario) { Key = "6e81c2a4-b7af-4e5d-b055-de8f9f4ac8ff", Retries = 3, RetryTime = 60},
                new CLS_Task_Info("Verificacion Cancelados", new DateTime(2000, 1, 1, 2, 0, 0), eProcessType.Verificacion_Cancelados) { Key = "c9ec27dc-3a6c-40af-a06f-813041d5fd6c", Retries = 3, RetryTime = 60},
                new CLS_Task_Info("Cuadres Globales", new DateTime(2000, 1, 1, 8, 30, 0), eProcessType.Cuadres_Globales) { Key = "178cb3b0-9b6c-41d0-bd45-da5d8a59c301", Retries = 3, RetryTime = 60},
                new CLS_Task_Info("Cierres Mensuales", new DateTime(2000, 1, 1, 3, 0, 0), eProcessType.Cierres_Mensuales) { Key = "d900bd82-811d-49dc-8684-5a23b4abcaae", DaysOfMonth = new int[] { 5 }, Retries = 3, RetryTime = 60},
                new CLS_Task_Info("Parametros descarga WS", new DateTime(2000, 1, 1, 0, 5, 0), eProcessType.Parametros_descarga_WS) { Key = "8255b18d-66da-40cf-94f2-2e8e6f87539b", Retries = 3, RetryTime = 60},
            }
        };

        public CLS_Configuration_DAL()
        {
            // The file name comes from application settings, and the folder is the application's
            // base directory.
            string fileName = Properties.Settings.Default.ServiceConfigurationFileName;
            DirectoryInfo currentDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            _ConfigurationFileName = Path.Combine(currentDir.FullName, fileName);
        }

        public CLS_Configuration_DAL(string pathFile)
        {
            // FullName resolves a relative pathFile against the current working directory.
            string fileName = Properties.Settings.Default.ServiceConfigurationFileName;
            DirectoryInfo currentDir = new DirectoryInfo(pathFile);
            _ConfigurationFileName = Path.Combine(currentDir.FullName, fileName);
        }

        internal CLS_Configuration_Info GetConfiguration()
        {
            return Deserialize();
        }

        private void Serialize(CLS_Configuration_Info configuration)
        {
            try
            {
                // StreamWriter creates the file or truncates an existing one, so each save
                // replaces the whole file.
                using (StreamWriter Wr = new StreamWriter(_ConfigurationFileName))
                {
                    XmlSerializer xmlWr = new XmlSerializer(typeof(CLS_Configuration_Info));
                    xmlWr.Serialize(Wr, configuration);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Serialize: " + ex.Message, ex);
            }
        }

        private CLS_Configuration_Info Deserialize()
        {
            try
            {
                XmlSerializer xmlWr = new XmlSerializer(typeof(CLS_Configuration_Info));
                // A missing file throws here and is wrapped with the "Deserialize: " prefix;
                // LoadFromFile normally avoids this by writing the default first.
                using (StreamReader Wr = new StreamReader(_ConfigurationFileName))
                {
                    return (CLS_Configuration_Info)xmlWr.Deserialize(Wr);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Deserialize: " + ex.Message, ex);
            }
        }

        public void SaveToFile(CLS_Configuration_Info configuration)
        {
            // A null configuration is ignored and nothing is written.
            if (configuration == null)
                return;

            Serialize(configuration);
        }

        public CLS_Configuration_Info LoadFromFile()
        {
            try
            {
                if (!File.Exists(_ConfigurationFileName))
                {
                    // Saves the defaults captured at construction, including the user names of
                    // that moment, so later loads read those names from the file rather than from
                    // the current user.
                    SaveToFile(DEFAULT_CONFIGURATION);
                }

                return GetConfiguration();

            }
            catch (Exception ex)
            {
                throw new Exception("LoadFromFile: " + ex.Message, ex);
            }
        }
    }
}
