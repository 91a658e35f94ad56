using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Principal;
using System.Threading;
using ServerZeroCore.EntityObjects;
using static ServerZeroCore.Global.Enumeradores;

namespace ServerZeroCore.Global
{
    public static class Funciones
    {
        #region Usuarios y procesos

        public static string GetWindowsCurrentUserName()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// The local user accounts of this machine, as WMI lists them; empty where WMI cannot answer.
        /// </summary>
        public static List<string> GetWindowsUsersNames()
        {
            List<string> UsersNames = new List<string>();
            try
            {
                using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_UserAccount WHERE LocalAccount = True"))
                {
                    foreach (ManagementObject User in Searcher.Get())
                        UsersNames.Add(User["Name"].ToString());
                }
            }
            catch (Exception)
            {
            }
            return UsersNames;
        }

        /// <summary>
        /// DOMAIN\User that owns the process, as WMI reports it; empty when the process or its owner
        /// cannot be read.
        /// </summary>
        public static string GetProcessUserName(int ProcessId)
        {
            try
            {
                using (ManagementObjectSearcher Searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE ProcessId = " + ProcessId))
                {
                    foreach (ManagementObject Process in Searcher.Get())
                    {
                        string[] Owner = new string[2];
                        if (Convert.ToInt32(Process.InvokeMethod("GetOwner", Owner)) == 0)
                            return string.IsNullOrWhiteSpace(Owner[1]) ? Owner[0] : Owner[1] + "\\" + Owner[0];
                    }
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        #endregion

        #region Archivos

        /// <summary>
        /// The file operations below retry while another process or thread holds the file, for up
        /// to TimeOut milliseconds, and then throw the last error.
        /// </summary>
        private static T RetryWhileLocked<T>(Func<T> Operation, double TimeOut)
        {
            DateTime Limit = DateTime.Now.AddMilliseconds(TimeOut);
            while (true)
            {
                try
                {
                    return Operation();
                }
                catch (IOException) when (DateTime.Now < Limit)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public static void FileAppendAllText(string FilePath, string Content, double TimeOut = 10000)
        {
            RetryWhileLocked(() => { File.AppendAllText(FilePath, Content); return true; }, TimeOut);
        }

        public static void FileWriteAllText(string FilePath, string Content, double TimeOut = 10000)
        {
            RetryWhileLocked(() => { File.WriteAllText(FilePath, Content); return true; }, TimeOut);
        }

        public static string FileReadAllText(string FilePath, double TimeOut = 10000)
        {
            return RetryWhileLocked(() => File.ReadAllText(FilePath), TimeOut);
        }

        #endregion

        #region Fechas

        /// <summary>
        /// The month's name in Spanish, capitalized: 1 gives "Enero".
        /// </summary>
        public static string GetMonthString(int month)
        {
            CultureInfo Culture = new CultureInfo("es-MX");
            return Culture.TextInfo.ToTitleCase(Culture.DateTimeFormat.GetMonthName(month));
        }

        /// <summary>
        /// Days of the week are stored as their numbers with no separator: Sunday and Wednesday are
        /// "03".
        /// </summary>
        public static List<int> ConvertSelectedDaysOfWeek(DayOfWeek[] DaysOfWeek)
        {
            return (DaysOfWeek ?? new DayOfWeek[0]).Select(x => (int)x).ToList();
        }

        public static List<DayOfWeek> GetSelectedDaysOfWeek(string DaysOfWeek)
        {
            return DaysOfWeek.Where(char.IsDigit).Select(x => (DayOfWeek)(x - '0')).ToList();
        }

        /// <summary>
        /// Days of the month are stored separated by commas: "1,15".
        /// </summary>
        public static List<int> GetSelectedDaysOfMonth(string DaysOfMonth)
        {
            return DaysOfMonth.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => Convert.ToInt32(x.Trim())).ToList();
        }

        /// <summary>
        /// Whether the task runs on that day: every day when daily, on its DaysOfWeek when weekly,
        /// on its DaysOfMonth when monthly, where a day past the end of a short month (31 in April)
        /// falls on the month's last day.
        /// </summary>
        internal static bool IsExecutionDay(DateTime Day, CLS_ScheduledTask_Info ScheduledTask)
        {
            switch (ScheduledTask.Periodicity)
            {
                case ePeriodicidad.Diaria:
                    return true;
                case ePeriodicidad.Semanal:
                    return ScheduledTask.DaysOfWeek != null && ScheduledTask.DaysOfWeek.Contains(Day.DayOfWeek);
                case ePeriodicidad.Mensual:
                    int LastDay = DateTime.DaysInMonth(Day.Year, Day.Month);
                    return ScheduledTask.DaysOfMonth != null && ScheduledTask.DaysOfMonth.Any(x => Math.Min(x, LastDay) == Day.Day);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The latest run of the task at or before Now, within the period that ends at Now;
        /// DateTime.MinValue when it has no day in it.
        /// </summary>
        private static DateTime GetLastExecutionDate(DateTime Now, CLS_ScheduledTask_Info ScheduledTask, DateTime PeriodStart)
        {
            for (DateTime Day = Now.Date; Day >= PeriodStart.Date; Day = Day.AddDays(-1))
            {
                DateTime Execution = Day + ScheduledTask.Time.TimeOfDay;
                if (Execution <= Now && IsExecutionDay(Day, ScheduledTask))
                    return Execution;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// The runs of the task in the period that follows LastExecution (LastExecution itself only
        /// when IncludeLastExecution), leaving out those before From.
        /// </summary>
        private static List<DateTime> GetNextExecutionDates(DateTime From, DateTime LastExecution, DateTime PeriodEnd, CLS_ScheduledTask_Info ScheduledTask, bool IncludeLastExecution)
        {
            List<DateTime> Executions = new List<DateTime>();
            for (DateTime Day = LastExecution.Date; Day <= PeriodEnd.Date; Day = Day.AddDays(1))
            {
                DateTime Execution = Day + ScheduledTask.Time.TimeOfDay;
                bool AfterLast = Execution > LastExecution || (IncludeLastExecution && Execution == LastExecution);
                if (AfterLast && Execution <= PeriodEnd && Execution >= From && IsExecutionDay(Day, ScheduledTask))
                    Executions.Add(Execution);
            }
            return Executions;
        }

        public static DateTime GetLastExecutionDateByWeek(DateTime Now, CLS_ScheduledTask_Info ScheduledTask)
        {
            return GetLastExecutionDate(Now, ScheduledTask, Now.AddDays(-7));
        }

        /// <summary>
        /// One week of runs: those after LastExecution up to the same time a week later. Sundays at
        /// 06:00 after Sunday the 3rd at 06:00 give Sunday the 10th at 06:00.
        /// </summary>
        public static List<DateTime> GetNextExecutionDatesByWeekDays(DateTime From, DateTime LastExecution, CLS_ScheduledTask_Info ScheduledTask, bool IncludeLastExecution)
        {
            return GetNextExecutionDates(From, LastExecution, LastExecution.AddDays(7), ScheduledTask, IncludeLastExecution);
        }

        public static DateTime GetLastExecutionDateByMonth(DateTime Now, CLS_ScheduledTask_Info ScheduledTask)
        {
            return GetLastExecutionDate(Now, ScheduledTask, Now.AddMonths(-1));
        }

        /// <summary>
        /// One month of runs: those after LastExecution up to the same time a month later.
        /// </summary>
        public static List<DateTime> GetNextExecutionDatesByMonth(DateTime From, DateTime LastExecution, CLS_ScheduledTask_Info ScheduledTask, bool IncludeLastExecution)
        {
            return GetNextExecutionDates(From, LastExecution, LastExecution.AddMonths(1), ScheduledTask, IncludeLastExecution);
        }

        #endregion
    }
}
