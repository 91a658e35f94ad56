using System;
using ServerZeroCore.DataLayer;
using ServerZeroCore.EntityObjects;
using ServerZeroCore.Global;
using static ServerZeroCore.Global.Enumeradores;

namespace ServerZeroCore.BusinessLayer
{
    /// <summary>
    /// Decides from a task's schedule and its execution file whether the task is due. The caller
    /// that runs it records LastExecution (and Executing, CurrentAttempt) with SaveFile.
    /// </summary>
    public class CLS_Execution_BAL
    {
        private readonly CLS_Execution_DAL ExecutionDAL = new CLS_Execution_DAL();

        public CLS_Execution_Info LoadFile(string Key)
        {
            return ExecutionDAL.LoadFile(Key);
        }

        public void SaveFile(CLS_Execution_Info ExecutionInfo)
        {
            ExecutionDAL.SaveFile(ExecutionInfo);
        }

        public CLS_Execution_Info IsTimeToExecuteTask(CLS_ScheduledTask_Info ScheduledTaskInfo)
        {
            return IsTimeToExecuteTask(ScheduledTaskInfo, DateTime.Now);
        }

        /// <summary>
        /// Null for a task without key. Otherwise its execution file, with IsTimeToExecute set when
        /// the task is enabled and either a failed run is due to be retried or its next run is due.
        /// </summary>
        public CLS_Execution_Info IsTimeToExecuteTask(CLS_ScheduledTask_Info ScheduledTaskInfo, DateTime Now)
        {
            if (ScheduledTaskInfo == null || string.IsNullOrWhiteSpace(ScheduledTaskInfo.Key))
                return null;

            CLS_Execution_Info ExecutionInfo = LoadFile(ScheduledTaskInfo.Key);
            ExecutionInfo.IsTimeToExecute = ScheduledTaskInfo.Enabled &&
                (IsTimeToRetry(ScheduledTaskInfo, ExecutionInfo, Now) || IsTimeToRun(ScheduledTaskInfo, ExecutionInfo.LastExecution, Now));
            return ExecutionInfo;
        }

        /// <summary>
        /// A failed run (CurrentAttempt 1 to Retries) is retried RetryTime minutes after it started.
        /// </summary>
        private static bool IsTimeToRetry(CLS_ScheduledTask_Info ScheduledTaskInfo, CLS_Execution_Info ExecutionInfo, DateTime Now)
        {
            return ExecutionInfo.CurrentAttempt > 0 && ExecutionInfo.CurrentAttempt <= ScheduledTaskInfo.Retries
                && Now >= ExecutionInfo.LastExecution.AddMinutes(ScheduledTaskInfo.RetryTime);
        }

        /// <summary>
        /// EnMinutos: MonitorTime minutes after the last run. Once: at Date and Time, if it never ran.
        /// Daily, weekly, monthly: on a day of the task, once its time has come and it has not run
        /// since, and (when Frequency is more than 1) Frequency days, weeks or months after the last run.
        /// </summary>
        private static bool IsTimeToRun(CLS_ScheduledTask_Info ScheduledTaskInfo, DateTime LastExecution, DateTime Now)
        {
            switch (ScheduledTaskInfo.Periodicity)
            {
                case ePeriodicidad.EnMinutos:
                    return (Now - LastExecution).TotalMinutes >= ScheduledTaskInfo.MonitorTime;
                case ePeriodicidad.Once:
                    return LastExecution == DateTime.MinValue && Now >= ScheduledTaskInfo.Date.Date + ScheduledTaskInfo.Time.TimeOfDay;
                case ePeriodicidad.Diaria:
                case ePeriodicidad.Semanal:
                case ePeriodicidad.Mensual:
                    DateTime Scheduled = Now.Date + ScheduledTaskInfo.Time.TimeOfDay;
                    return Funciones.IsExecutionDay(Now, ScheduledTaskInfo) && Now >= Scheduled && LastExecution < Scheduled
                        && (ScheduledTaskInfo.Frequency <= 1 || PeriodsSince(LastExecution, Scheduled, ScheduledTaskInfo.Periodicity) >= ScheduledTaskInfo.Frequency);
                default:
                    return false;
            }
        }

        private static int PeriodsSince(DateTime LastExecution, DateTime Scheduled, ePeriodicidad Periodicity)
        {
            if (LastExecution == DateTime.MinValue)
                return int.MaxValue;
            int Days = (Scheduled.Date - LastExecution.Date).Days;
            switch (Periodicity)
            {
                case ePeriodicidad.Semanal:
                    return Days / 7;
                case ePeriodicidad.Mensual:
                    return (Scheduled.Year - LastExecution.Year) * 12 + Scheduled.Month - LastExecution.Month;
                default:
                    return Days;
            }
        }
    }
}
