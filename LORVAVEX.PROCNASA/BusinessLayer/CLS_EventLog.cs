using System;
using System.IO;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// The program's event log: a text file a day (Logs\EventLog_yyyyMMdd.log beside the program),
    /// a line per event with its time.
    /// </summary>
    public static class CLS_EventLog
    {
        private static readonly object Lock = new object();

        public static void AppendToLogFile(string Message)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
            lock (Lock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, string.Format("EventLog_{0:yyyyMMdd}.log", DateTime.Now)), string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, Message, Environment.NewLine));
            }
        }
    }
}
