using System;
using SATProcessCore.EntityObjects.Enums;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.EntityObjects.Configuration.Service
{
    /// <summary>
    /// A task of the service settings file: its name, the time of day it runs, the job it runs,
    /// its key and how often and how long apart a failed run is retried.
    /// </summary>
    public class CLS_Task_Info
    {
        public string TaskKey { get; set; }
        public DateTime Time { get; set; }
        public eProcessType ProcessType { get; set; }
        public string Key { get; set; }
        public int Retries { get; set; }
        public int RetryTime { get; set; }
        public int[] DaysOfMonth { get; set; }
        /// <summary>
        /// The service's tasks run daily unless the settings file says otherwise.
        /// </summary>
        public ePeriodicidad Periodicity { get; set; } = ePeriodicidad.Diaria;
        public DayOfWeek[] DaysOfWeek { get; set; }
        /// <summary>
        /// Days back (counting yesterday) the daily download asks for.
        /// </summary>
        public int DaysAgo { get; set; }

        public CLS_Task_Info()
        {
        }

        public CLS_Task_Info(string TaskKey, DateTime Time, eProcessType ProcessType)
        {
            this.TaskKey = TaskKey;
            this.Time = Time;
            this.ProcessType = ProcessType;
        }
    }
}
