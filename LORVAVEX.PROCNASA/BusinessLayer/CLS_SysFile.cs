using System;
using System.IO;
using System.Xml.Linq;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Reads a settings file of the suite (NAME.sys beside the program): an XML document whose
    /// root holds one element per setting, e.g. &lt;Server&gt;host&lt;/Server&gt;.
    /// </summary>
    public abstract class CLS_SysFile
    {
        public string FileSysName { get; set; }
        public string FilePath { get; set; }

        protected CLS_SysFile(string FileSysName, string FilePath)
        {
            this.FileSysName = FileSysName;
            this.FilePath = string.IsNullOrWhiteSpace(FilePath) ? AppDomain.CurrentDomain.BaseDirectory : FilePath;
        }

        public string FullFileName
        {
            get { return Path.Combine(FilePath, FileSysName.EndsWith(".sys", StringComparison.OrdinalIgnoreCase) ? FileSysName : FileSysName + ".sys"); }
        }

        /// <summary>
        /// Loads the file and hands each setting to Apply.
        /// </summary>
        public void Read()
        {
            if (!File.Exists(FullFileName))
            {
                throw new FileNotFoundException(string.Format("No se encontró el archivo de configuración [{0}].", FullFileName));
            }
            XElement root = XDocument.Load(FullFileName).Root;
            foreach (XElement element in root.Elements())
            {
                Apply(element.Name.LocalName, element.Value.Trim());
            }
            AfterRead();
        }

        protected abstract void Apply(string Name, string Value);

        protected virtual void AfterRead()
        {
        }
    }
}
