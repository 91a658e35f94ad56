/*
 * Holds, as plain data, the historic review's schedule, its active and web-service flags, the
 * outcome and time of its last run, the results email and the projects it reviews; it has no
 * behavior of its own.
 */
using System;
using System.Collections.Generic;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.Historics;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.EntityObjects.Configuration.Historics
{
    /// <summary>
    /// Configuración del repaso histórico (HistoricsConfiguration.xml): la tarea programada que lo
    /// lanza, si está activo, a quién se envían los resultados y los proyectos que revisa.
    /// </summary>
    public class CLS_HistoricsConfiguration_Info
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public eProcessType ProcessType { get; set; }
        public int Retries { get; set; }
        public int RetryTime { get; set; }
        public ExecutionType ExecutionType { get; set; }
        public DateTime ExecutionTime { get; set; }
        public ePeriodicidad Periodicity { get; set; }
        public int Frequency { get; set; }
        /// <summary>
        /// The days of the week and the days of the month start as empty arrays, not null, so a
        /// schedule that lists none can be enumerated without a check.
        /// </summary>
        public DayOfWeek[] DaysOfWeek { get; set; } = new DayOfWeek[0];
        public int[] DaysOfMonth { get; set; } = new int[0];
        public bool Active { get; set; }
        public bool ByWS { get; set; }
        public bool IsDefaultConfiguration { get; set; }
        public bool ExecutedCorrectly { get; set; }
        public DateTime LastExecution { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The project list likewise starts empty, and each entry carries its own period and import
        /// setting.
        /// </summary>
        public List<CLS_HistoricProject_Info> HistoricProjects { get; set; } = new List<CLS_HistoricProject_Info>();
    }
}
