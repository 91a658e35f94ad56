/*
 * Keeps the blob export settings in an XML file, next to the program or in a given folder, and
 * reads and writes it with XmlSerializer. LoadFromFile is the entry point. If the file is missing
 * it first writes DEFAULT_CONFIGURATION, then reads the file back through GetConfiguration and
 * Deserialize. When the loaded upload method is AzCopy, it searches PATH and then a fixed list of
 * install folders for azcopy.exe; if one is found, it stores that location and rewrites the file.
 * Every file error is rethrown wrapped, with the failing method's name added to the front of the
 * message.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using SATProcessCore.EntityObjects.Configuration.Blobs;

namespace SATProcessCore.DataLayer.Configuration.Blobs
{
    public class CLS_BlobConfiguration_DAL
    {
        /// <summary>
        /// Full path of the XML file, fixed at construction; every read and write uses it.
        /// </summary>
        private readonly string _ConfigurationFileName;

        /// <summary>
        /// A field initializer, so it is built for each instance before the constructor body runs.
        /// The initials come from the global user when it is set and are empty otherwise. Its
        /// upload method is not AzCopy, so a freshly written default skips the AzCopy search.
        /// </summary>
        public readonly CLS_BlobConfiguration_Info DEFAULT_CONFIGURATION = new CLS_BlobConfiguration_Info
        {
            ConsoftUserInitials = LORVAVEX.PROCNASA.GLOBAL.gUsuario != null ? LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales : string.Empty,
            StartTimeOfExport = new DateTime(2000, 1, 1, 17, 0, 0),
            EndTimeOfExport = new DateTime(2000, 1, 1, 23, 30, 0),
            MaxRetries = 5,
            MaxHours = 2,
            NumberOfRows = 1000,
            //Archivos XML de SAT a exportar
            BookName = "gMaestraSAT",
            FieldName = "XmlSAT",

            UploadMethod = UploadMethods.ConsoftStorageClient,
            AzCopyPath = "",
            FilesToUploadPath = ""
        };

        public CLS_BlobConfiguration_DAL()
        {
            // The file name comes from application settings, and the folder is the application's
            // base directory.
            string fileName = Properties.Settings.Default.BlobConfigurationFileName;
            DirectoryInfo currentDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            _ConfigurationFileName = Path.Combine(currentDir.FullName, fileName);
        }

        public CLS_BlobConfiguration_DAL(string pathFile)
        {
            string fileName = Properties.Settings.Default.BlobConfigurationFileName;
            // FullName resolves a relative pathFile against the current working directory.
            DirectoryInfo currentDir = new DirectoryInfo(pathFile);
            _ConfigurationFileName = Path.Combine(currentDir.FullName, fileName);
        }

        internal CLS_BlobConfiguration_Info GetConfiguration()
        {
            return Deserialize();
        }

        private void Serialize(CLS_BlobConfiguration_Info configuration)
        {
            try
            {
                // StreamWriter creates the file or truncates an existing one, so each save
                // replaces the whole file.
                using (StreamWriter Wr = new StreamWriter(_ConfigurationFileName))
                {
                    XmlSerializer xmlWr = new XmlSerializer(typeof(CLS_BlobConfiguration_Info));
                    xmlWr.Serialize(Wr, configuration);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Serialize: " + ex.Message, ex);
            }
        }        

        private CLS_BlobConfiguration_Info Deserialize()
        {
            try
            {
                XmlSerializer xmlWr = new XmlSerializer(typeof(CLS_BlobConfiguration_Info));
                using (StreamReader Wr = new StreamReader(_ConfigurationFileName))
                {
                    return (CLS_BlobConfiguration_Info)xmlWr.Deserialize(Wr);
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException; a missing file surfaces here
                // as a wrapped FileNotFoundException.
                throw new Exception("Deserialize: " + ex.Message, ex);
            }
        }

        public void SaveToFile(CLS_BlobConfiguration_Info configuration)
        {
            // A null configuration is ignored and nothing is written.
            if (configuration == null)
                return;

            Serialize(configuration);
        }

        public CLS_BlobConfiguration_Info LoadFromFile()
        {
            try
            {
                if (!File.Exists(_ConfigurationFileName))
                {
                    // Writing the default first means the read below finds a file on the first
                    // run.
                    SaveToFile(DEFAULT_CONFIGURATION);
                }
                var configuration = GetConfiguration();

                if (configuration.UploadMethod == UploadMethods.AzCopy)
                {
                    configuration = ValidateConfigAzCopy(ref configuration);
                }

                return configuration;
            }
            catch (Exception ex)
            {
                // Errors from the inner steps arrive already prefixed, so a read failure gives a
                // message starting "LoadFromFile: Deserialize: ".
                throw new Exception("LoadFromFile: " + ex.Message, ex);
            }
        }
        /// <summary>
        /// Changes the passed object in place and returns it. If azcopy.exe is not found, the
        /// configuration comes back unchanged and the file is left as it was.
        /// </summary>
        private CLS_BlobConfiguration_Info ValidateConfigAzCopy(ref CLS_BlobConfiguration_Info configuration)
        {
            // Buscar AzCopy en el PATH del sistema
            string azCopyPath = GetAzCopyPathFromPathVariable();

            if (!string.IsNullOrEmpty(azCopyPath))
            {
                configuration.UploadMethod = UploadMethods.AzCopy;
                configuration.AzCopyPath = azCopyPath;
                configuration.FilesToUploadPath = "azcopy-filestoupload";

                // Guardar la configuración actualizada
                File.Delete(_ConfigurationFileName);
                // The old file is deleted and then written again from the updated object;
                // File.Delete does not throw when the file is already absent.
                if (!File.Exists(_ConfigurationFileName))
                {
                    SaveToFile(configuration);
                }
            }

            return configuration;
        }

        private string GetAzCopyPathFromPathVariable()
        {
            string azCopyExe = null;

            // Obtener todos los directorios en la variable PATH
            string pathVariable = Environment.GetEnvironmentVariable("PATH");
            if (pathVariable != null)
            {
                // Entries are checked in PATH order and the first folder holding azcopy.exe wins;
                // Path.PathSeparator is ';' on Windows.
                foreach (string dir in pathVariable.Split(Path.PathSeparator))
                {
                    // Verificar si existe azcopy.exe en este directorio
                    if (File.Exists(Path.Combine(dir, "azcopy.exe")))
                    {
                        azCopyExe = Path.Combine(dir, "azcopy.exe");
                        break;
                    }
                }
            }

            // Si no se encuentra en el PATH, buscar en ubicaciones comunes
            if (string.IsNullOrEmpty(azCopyExe))
            {
                // Reached only when PATH is unset or holds no azcopy.exe; the result may still be
                // null.
                azCopyExe = FindAzCopyInCommonLocations();
            }

            return azCopyExe;
        }

        private string FindAzCopyInCommonLocations()
        {
            // Lugares comunes donde suele estar AzCopy
            string[] commonPaths = new string[]
            {
                @"C:\Program Files (x86)\Microsoft SDKs\Azure\AzCopy",
                @"C:\Program Files\Microsoft SDKs\Azure\AzCopy",
                @"C:\Program Files (x86)\Microsoft Azure Storage Tools",
                @"C:\Program Files\Microsoft Azure Storage Tools",
                @"C:\Program Files (x86)\AZCopy",
                @"C:\Program Files\AZCopy"
            };

            // Folders are tried in array order, with the x86 Program Files folder before the other
            // one in each pair, and the first existing azcopy.exe is returned.
            foreach (var path in commonPaths)
            {
                string exePath = Path.Combine(path, "azcopy.exe");
                if (File.Exists(exePath))
                {
                    return exePath;
                }
            }

            return null; // No se pudo encontrar azcopy.exe
        }
    }
}
