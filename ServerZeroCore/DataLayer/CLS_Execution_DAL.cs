using System;
using System.IO;
using System.Xml.Serialization;
using ServerZeroCore.EntityObjects;
using ServerZeroCore.Global;

namespace ServerZeroCore.DataLayer
{
    /// <summary>
    /// Reads and writes the execution files of the scheduled tasks, one XML file per task key in
    /// TEMP\TASKEXEC under the application folder.
    /// </summary>
    public class CLS_Execution_DAL
    {
        private readonly string _ExecutionPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP", "TASKEXEC");

        private string GetFileName(string Key)
        {
            return Path.Combine(_ExecutionPath, Key + ".date");
        }

        /// <summary>
        /// A task that never ran has no file yet: it gets a new execution with no last run.
        /// </summary>
        public CLS_Execution_Info LoadFile(string Key)
        {
            string fileName = GetFileName(Key);
            if (!File.Exists(fileName))
                return new CLS_Execution_Info { Key = Key, LastExecution = DateTime.MinValue };

            try
            {
                using (StringReader Rd = new StringReader(Funciones.FileReadAllText(fileName)))
                {
                    CLS_Execution_Info ExecutionInfo = (CLS_Execution_Info)new XmlSerializer(typeof(CLS_Execution_Info)).Deserialize(Rd);
                    ExecutionInfo.Key = Key;
                    return ExecutionInfo;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("LoadFile: " + ex.Message, ex);
            }
        }

        public void SaveFile(CLS_Execution_Info ExecutionInfo)
        {
            try
            {
                Directory.CreateDirectory(_ExecutionPath);
                using (StringWriter Wr = new StringWriter())
                {
                    new XmlSerializer(typeof(CLS_Execution_Info)).Serialize(Wr, ExecutionInfo);
                    Funciones.FileWriteAllText(GetFileName(ExecutionInfo.Key), Wr.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new Exception("SaveFile: " + ex.Message, ex);
            }
        }
    }
}
