using System;
using System.Xml.Serialization;

namespace ServerZeroCore.EntityObjects
{
    /// <summary>
    /// The execution file of a scheduled task (TEMP\TASKEXEC\Key.date): when it last ran, whether
    /// a run is going on and how many failed runs in a row it has had. IsTimeToExecute is the
    /// answer of CLS_Execution_BAL.IsTimeToExecuteTask and is not saved.
    /// </summary>
    public class CLS_Execution_Info
    {
        public string Key { get; set; }
        public DateTime LastExecution { get; set; }
        public bool Executing { get; set; }
        public int CurrentAttempt { get; set; }

        [XmlIgnore]
        public bool IsTimeToExecute { get; set; }
    }
}
