using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;

namespace SATProcessCore.DataLayer.Configuration.Service
{
    /// <summary>
    /// Reads and writes the service task schedule as XML through XmlSerializer.
    /// CLS_ServiceTaskSetting_Info therefore needs a public parameterless constructor and public
    /// read/write members for its contents to round-trip.
    /// </summary>
    public class CLS_TaskConfiguration_DAL
    {
        #region constants

        /// <summary>
        /// Every instance uses this same file name and varies only the directory, so two instances
        /// pointed at one directory share a single file.
        /// </summary>
        public const string Filename = "TaskSettings.xml";
        private readonly string _ConfigurationFileName;
        public readonly CLS_ServiceTaskSetting_Info DEFAULT_CONFIGURATION;
        #endregion constants
        public CLS_TaskConfiguration_DAL()
        {
            // The default schedule is built from DateTime.Today when the object is created, so the
            // dates written to a new file depend on the day the service first runs. Most tasks
            // span that whole day, from 00:00:00 to 23:59:59, because AddDays(1).AddSeconds(-1)
            // ends one second before the next midnight. Intervals look like milliseconds: 15000 is
            // 15 s, 300000 is 5 min, 3600000 is 1 h.
            DEFAULT_CONFIGURATION = new CLS_ServiceTaskSetting_Info
            {
                TaskSettings = new List<CLS_TaskConfiguration_Info>
                {
                    new CLS_TaskConfiguration_Info(TaskCode.PTTK, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 15000),
                    new CLS_TaskConfiguration_Info(TaskCode.SincronizarCarpetas, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.EnviarXMLApartirDeRFCs, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 3600000),
                    new CLS_TaskConfiguration_Info(TaskCode.DescargarXMLApartirDeRFCs, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 900000),
                    new CLS_TaskConfiguration_Info(TaskCode.DescargarXMLMetadada_Ext, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.ImportarXMLMetadadataPendientes_Ext, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.GenerarArchivosPendientesPorCaratulas, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.RecuperarDBFsQueNoSonGenerados, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.ObtenerDatosParaConciliacionFiscal_Lines, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.ObtenerDatosParaConciliacionFiscal_Binnacle, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.HerramientaRevisionXMLsPendientes_TimbradoPAC, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 30000),
                    new CLS_TaskConfiguration_Info(TaskCode.HerramientaRevisionXMLsPendientes_TimbradoInterno, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 30000),
                    new CLS_TaskConfiguration_Info(TaskCode.HerramientaRevisionXMLsPendientes_ImportacionBitacora, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 30000),
                    new CLS_TaskConfiguration_Info(TaskCode.RelacionesFiscales_Exportar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 600000),
                    new CLS_TaskConfiguration_Info(TaskCode.RelacionesFiscales_Imporar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 600000),
                    new CLS_TaskConfiguration_Info(TaskCode.PTTK3, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.Limpieza, DateTime.Today.AddHours(21), DateTime.Today.AddMonths(23).AddSeconds(-1), 2700000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Exportar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Importar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 900000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Conciliacion, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Notificacion, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.CertificadosPAC_Evaluar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 60000),
                }
            };
            
            // The default location is the application base directory, not the working directory. A
            // service started elsewhere still finds its settings next to its binaries.
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            _ConfigurationFileName = Path.Combine(directory.FullName, Filename);
        }

        public CLS_TaskConfiguration_DAL(string pathFile) 
        {
            // This is the same default list as in the parameterless constructor, so any change to
            // one must be made to the other or the two defaults will differ.
            DEFAULT_CONFIGURATION = new CLS_ServiceTaskSetting_Info
            {
                TaskSettings = new List<CLS_TaskConfiguration_Info>
                {
                    new CLS_TaskConfiguration_Info(TaskCode.PTTK, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 15000),
                    new CLS_TaskConfiguration_Info(TaskCode.SincronizarCarpetas, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.EnviarXMLApartirDeRFCs, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 3600000),
                    new CLS_TaskConfiguration_Info(TaskCode.DescargarXMLApartirDeRFCs, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 900000),
                    new CLS_TaskConfiguration_Info(TaskCode.DescargarXMLMetadada_Ext, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.ImportarXMLMetadadataPendientes_Ext, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.GenerarArchivosPendientesPorCaratulas, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.RecuperarDBFsQueNoSonGenerados, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.ObtenerDatosParaConciliacionFiscal_Lines, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.ObtenerDatosParaConciliacionFiscal_Binnacle, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.HerramientaRevisionXMLsPendientes_TimbradoPAC, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 30000),
                    new CLS_TaskConfiguration_Info(TaskCode.HerramientaRevisionXMLsPendientes_TimbradoInterno, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 30000),
                    new CLS_TaskConfiguration_Info(TaskCode.HerramientaRevisionXMLsPendientes_ImportacionBitacora, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 30000),
                    new CLS_TaskConfiguration_Info(TaskCode.RelacionesFiscales_Exportar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 600000),
                    new CLS_TaskConfiguration_Info(TaskCode.RelacionesFiscales_Imporar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 600000),
                    new CLS_TaskConfiguration_Info(TaskCode.PTTK3, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.Limpieza, DateTime.Today.AddHours(21), DateTime.Today.AddMonths(23).AddSeconds(-1), 2700000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Exportar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Importar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 900000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Conciliacion, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.DBFBC_Empresa_Notificacion, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 300000),
                    new CLS_TaskConfiguration_Info(TaskCode.CertificadosPAC_Evaluar, DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1), 60000),
                }
            };
            // The argument is taken as a directory and the fixed Filename is appended to it.
            // Passing a full file path gives "<path>\TaskSettings.xml", not the file itself. A
            // relative path resolves against the current working directory.
            var directory = new DirectoryInfo(pathFile);
            _ConfigurationFileName = Path.Combine(directory.FullName, Filename);
        }
        #region methods
        #region interfaz

        internal CLS_ServiceTaskSetting_Info GetConfiguration()
        {
            return Deserialize();
        }

        #endregion interfaz

        #region logic

        private void Serialize(CLS_ServiceTaskSetting_Info configuration)
        {
            try
            {
                // StreamWriter creates the file or overwrites it completely. An exception partway
                // through the write can leave a truncated file, and the next Deserialize would
                // then fail on it.
                using (var writer = new StreamWriter(_ConfigurationFileName))
                {
                    var serializer = new XmlSerializer(typeof(CLS_ServiceTaskSetting_Info));
                    serializer.Serialize(writer, configuration);
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException. The prefix records which step
                // failed.
                throw new Exception("Serialize: " + ex.Message, ex);
            }
        }

        private CLS_ServiceTaskSetting_Info Deserialize()
        {
            try
            {
                var deserializer = new XmlSerializer(typeof(CLS_ServiceTaskSetting_Info));
                // Throws when the file is missing or malformed. Only LoadFromFile creates the file
                // first, so calling GetConfiguration directly on a new install fails.
                using (var reader = new StreamReader(_ConfigurationFileName))
                {
                    return (CLS_ServiceTaskSetting_Info)deserializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Deserialize: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// A null configuration is ignored silently and the existing file is left unchanged.
        /// </summary>
        public void SaveToFile(CLS_ServiceTaskSetting_Info configuration)
        {
            if (configuration == null) return;
            Serialize(configuration);
        }

        /// <summary>
        /// Reads the schedule, first writing DEFAULT_CONFIGURATION to disk when no file exists, so
        /// a fresh install always ends up with a file on disk that can be edited by hand. The
        /// defaults are written and then read back rather than returned directly, so the caller
        /// always gets what the file holds. Any failure is rethrown with a "LoadFromFile: " prefix
        /// added ahead of the inner "Serialize: " or "Deserialize: " message.
        /// </summary>
        public CLS_ServiceTaskSetting_Info LoadFromFile()
        {
            try
            {
                if (!File.Exists(_ConfigurationFileName))
                {
                    // Between this write and the read that follows, nothing else is checked. If
                    // the write throws, the whole load fails and no defaults are returned.
                    SaveToFile(DEFAULT_CONFIGURATION);
                }
                return GetConfiguration();
            }
            catch (Exception ex)
            {
                throw new Exception("LoadFromFile: " + ex.Message, ex);
            }
        }

        #endregion logic
        #endregion methods
    }
}
