using System;
using static ServerZeroCore.Global.Enumeradores;

namespace ServerZeroCore.EntityObjects
{
    /// <summary>
    /// A scheduled task: its key (which names its execution file), the date and time of day it
    /// runs, its periodicity with the days of the week or month it runs on, and how often and how
    /// many minutes apart a failed run is retried.
    /// </summary>
    public class CLS_ScheduledTask_Info
    {
        public int Id { get; set; }
        public string Key { get; set; }
        public string TaskKey { get; set; }
        public DateTime Date { get; set; }
        public DateTime Time { get; set; }
        public ePeriodicidad Periodicity { get; set; }
        /// <summary>
        /// Runs every Frequency days, weeks or months.
        /// </summary>
        public int Frequency { get; set; } = 1;
        /// <summary>
        /// Minutes between runs of an EnMinutos task.
        /// </summary>
        public int MonitorTime { get; set; }
        public eReglasMensuales MonthRule { get; set; }
        public int[] DaysOfMonth { get; set; } = new int[0];
        public DayOfWeek[] DaysOfWeek { get; set; } = new DayOfWeek[0];
        public int Retries { get; set; }
        public int RetryTime { get; set; }
        public bool Enabled { get; set; } = true;
    }
}
