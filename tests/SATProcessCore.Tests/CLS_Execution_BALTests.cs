using System;
using System.Globalization;
using System.IO;
using ServerZeroCore.BusinessLayer;
using ServerZeroCore.EntityObjects;
using ServerZeroCore.Global;
using Xunit;
using static ServerZeroCore.Global.Enumeradores;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The schedule rules of the service's tasks (ServerZeroCore): when a task is due, from its
    /// schedule and its execution file, and the dates of a recurring schedule.
    /// </summary>
    public class CLS_Execution_BALTests
    {
        /// <summary>
        /// Invariant culture makes the "yyyy-MM-dd HH:mm" strings parse the same whatever the
        /// machine's culture.
        /// </summary>
        private static DateTime Date(string Value)
        {
            return DateTime.Parse(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes an execution file under a fresh key and asks whether the task is due at Now. The
        /// file is deleted even when the call throws. A null LastExecution is stored as
        /// DateTime.MinValue, a task never run.
        /// </summary>
        private static bool IsDue(CLS_ScheduledTask_Info Task, string LastExecution, int CurrentAttempt, string Now)
        {
            CLS_Execution_BAL ExecutionBAL = new CLS_Execution_BAL();
            Task.Key = Guid.NewGuid().ToString();
            ExecutionBAL.SaveFile(new CLS_Execution_Info { Key = Task.Key, LastExecution = LastExecution == null ? DateTime.MinValue : Date(LastExecution), CurrentAttempt = CurrentAttempt });
            try
            {
                return ExecutionBAL.IsTimeToExecuteTask(Task, Date(Now)).IsTimeToExecute;
            }
            finally
            {
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TEMP", "TASKEXEC", Task.Key + ".date"));
            }
        }

        /// <summary>
        /// A task at 22:00 on Sundays (3 March 2024) or on day 31, or once on 4 March 2024, or every
        /// 480 minutes.
        /// </summary>
        [Theory]
        [InlineData(ePeriodicidad.Diaria, "2024-03-04 21:59", null, false)]
        [InlineData(ePeriodicidad.Diaria, "2024-03-04 22:01", "2024-03-03 22:00", true)]
        [InlineData(ePeriodicidad.Diaria, "2024-03-04 23:00", "2024-03-04 22:01", false)]
        [InlineData(ePeriodicidad.Semanal, "2024-03-03 22:30", null, true)]
        [InlineData(ePeriodicidad.Semanal, "2024-03-04 22:30", null, false)]
        [InlineData(ePeriodicidad.Mensual, "2024-04-30 22:30", "2024-03-31 22:00", true)]
        [InlineData(ePeriodicidad.Mensual, "2024-04-29 22:30", "2024-03-31 22:00", false)]
        [InlineData(ePeriodicidad.Once, "2024-03-04 22:00", null, true)]
        [InlineData(ePeriodicidad.Once, "2024-03-05 22:00", "2024-03-04 22:00", false)]
        [InlineData(ePeriodicidad.EnMinutos, "2024-03-04 22:00", "2024-03-04 14:01", false)]
        [InlineData(ePeriodicidad.EnMinutos, "2024-03-04 22:00", "2024-03-04 14:00", true)]
        public void IsTimeToExecuteTask_FollowsTheSchedule(ePeriodicidad Periodicity, string Now, string LastExecution, bool Expected)
        {
            // Every schedule field is set and each periodicity reads its own. 3 March 2024 is a
            // Sunday. April has no day 31, so 30 April is due and 29 April is not. For 480
            // minutes, 14:00 + 8 h = 22:00 is due and 14:01 is not.
            CLS_ScheduledTask_Info Task = new CLS_ScheduledTask_Info
            {
                Periodicity = Periodicity,
                Date = Date("2024-03-04"),
                Time = Date("2000-01-01 22:00"),
                DaysOfWeek = new[] { DayOfWeek.Sunday },
                DaysOfMonth = new[] { 31 },
                MonitorTime = 480
            };

            Assert.Equal(Expected, IsDue(Task, LastExecution, 0, Now));
        }

        /// <summary>
        /// A failed run (attempt 1 to 3) is retried 10 minutes after it started; past its retries
        /// it waits for the next day.
        /// </summary>
        [Theory]
        [InlineData(1, "2024-03-04 22:09", false)]
        [InlineData(1, "2024-03-04 22:10", true)]
        [InlineData(4, "2024-03-04 23:00", false)]
        public void IsTimeToExecuteTask_RetriesAFailedRun(int CurrentAttempt, string Now, bool Expected)
        {
            // Attempt 1 began at 22:00 with RetryTime 10, so it is due from 22:10 and not at
            // 22:09. Attempt 4 is past the 3 Retries, so even 23:00 is not due.
            CLS_ScheduledTask_Info Task = new CLS_ScheduledTask_Info { Periodicity = ePeriodicidad.Diaria, Time = Date("2000-01-01 22:00"), Retries = 3, RetryTime = 10 };

            Assert.Equal(Expected, IsDue(Task, "2024-03-04 22:00", CurrentAttempt, Now));
        }

        [Fact]
        public void ExecutionDates_GiveOnePeriodOfRunsAfterTheLast()
        {
            CLS_ScheduledTask_Info Weekly = new CLS_ScheduledTask_Info { Periodicity = ePeriodicidad.Semanal, Time = Date("2000-01-01 06:00"), DaysOfWeek = new[] { DayOfWeek.Sunday, DayOfWeek.Wednesday } };
            DateTime Sunday = Date("2024-03-03 06:00");

            // From Tuesday 5 March 12:00, the last Sunday or Wednesday run is Sunday 3 March
            // 06:00. The next period from it holds Wednesday 6 and Sunday 10.
            Assert.Equal(Sunday, Funciones.GetLastExecutionDateByWeek(Date("2024-03-05 12:00"), Weekly));
            Assert.Equal(new[] { Date("2024-03-06 06:00"), Date("2024-03-10 06:00") }, Funciones.GetNextExecutionDatesByWeekDays(Sunday, Sunday, Weekly, false));

            CLS_ScheduledTask_Info Monthly = new CLS_ScheduledTask_Info { Periodicity = ePeriodicidad.Mensual, Time = Date("2000-01-01 06:00"), DaysOfMonth = new[] { 31 } };
            DateTime January31 = Date("2024-01-31 06:00");
            // Day 31 in February 2024 falls on the 29th, the last day of that leap-year month.
            Assert.Equal(new[] { Date("2024-02-29 06:00") }, Funciones.GetNextExecutionDatesByMonth(January31, January31, Monthly, false));
        }
    }
}
