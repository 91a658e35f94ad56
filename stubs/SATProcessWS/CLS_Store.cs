// Part of the stand-in for the maker's central SAT Process service: keeps what the service is sent
// in a data folder, one XML file per kind of record, so a stopped stand-in starts again with its data.
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace SATProcessWS
{
    public class CLS_Store
    {
        private readonly object m_Lock = new object();

        public CLS_Store(string DataFolder)
        {
            this.DataFolder = DataFolder;
            Directory.CreateDirectory(DataFolder);
        }

        public string DataFolder { get; private set; }

        /// <summary>
        /// The records of that kind; an empty list when none was kept yet.
        /// </summary>
        public List<T> Load<T>(string Name)
        {
            lock (m_Lock)
            {
                string file = Path.Combine(DataFolder, Name + ".xml");
                if (!File.Exists(file))
                {
                    return new List<T>();
                }
                using (FileStream stream = File.OpenRead(file))
                {
                    return (List<T>)new DataContractSerializer(typeof(List<T>)).ReadObject(stream);
                }
            }
        }

        public void Save<T>(string Name, List<T> Records)
        {
            lock (m_Lock)
            {
                using (FileStream stream = File.Create(Path.Combine(DataFolder, Name + ".xml")))
                {
                    new DataContractSerializer(typeof(List<T>)).WriteObject(stream, Records);
                }
            }
        }

        /// <summary>
        /// Appends lines to a text file of the data folder.
        /// </summary>
        public void Append(string Name, IEnumerable<string> Lines)
        {
            lock (m_Lock)
            {
                File.AppendAllLines(Path.Combine(DataFolder, Name + ".txt"), Lines);
            }
        }
    }
}
