using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// The configuration of the imports of CFDI kept in tables of other databases (the file
    /// ExternalTable.xml beside the program): the servers and tables (ServerConfig) and, for each,
    /// which of its columns hold the CFDI's fields (BindingFields).
    /// </summary>
    [XmlRoot("ExternalTable")]
    public class CLS_ExternalTable_Info
    {
        public const string FileName = "ExternalTable.xml";

        [XmlElement("ServerConfig")]
        public List<CLS_ExternalTable_InfoServerConfig> ServerConfig { get; set; } = new List<CLS_ExternalTable_InfoServerConfig>();

        [XmlElement("BindingFields")]
        public List<CLS_ExternalTable_InfoBindingFields> BindingFields { get; set; } = new List<CLS_ExternalTable_InfoBindingFields>();

        /// <summary>
        /// The configuration in the file; an empty one when there is no file.
        /// </summary>
        public static CLS_ExternalTable_Info Load(string Path)
        {
            if (!File.Exists(Path))
                return new CLS_ExternalTable_Info();
            using (StreamReader reader = new StreamReader(Path))
            {
                return (CLS_ExternalTable_Info)new XmlSerializer(typeof(CLS_ExternalTable_Info)).Deserialize(reader);
            }
        }

        public void Save(string Path)
        {
            using (StreamWriter writer = new StreamWriter(Path))
            {
                new XmlSerializer(typeof(CLS_ExternalTable_Info)).Serialize(writer, this);
            }
        }

        /// <summary>
        /// The configuration in the file; when there is no file, an empty one, written to it.
        /// </summary>
        public CLS_ExternalTable_Info LoadOrSaveFromFile(string Path)
        {
            CLS_ExternalTable_Info Info = Load(Path);
            if (!File.Exists(Path))
                Info.Save(Path);
            return Info;
        }

        public void SaveToFile(string Path)
        {
            Save(Path);
        }

        /// <summary>
        /// The path of the configuration file beside the program.
        /// </summary>
        public static string DefaultPath
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName); }
        }
    }
}
