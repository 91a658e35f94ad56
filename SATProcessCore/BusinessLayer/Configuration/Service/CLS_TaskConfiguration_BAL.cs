/*
 * Reads per-task scheduling settings to decide whether a task may run now and how long it waits
 * between runs. The settings are cached in static fields shared by all instances and reloaded from
 * file at most every five minutes. IsTimeToExecute and GetSleepTime both read through that cache.
 */
using SATProcessCore.DataLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Global;
using System;
using System.Linq;

namespace SATProcessCore.BusinessLayer.Configuration.Service
{
    public class CLS_TaskConfiguration_BAL
    {
        private const int SleepTime = 30000;
        private readonly CLS_TaskConfiguration_DAL _Configuration_DAL;
        private static CLS_ServiceTaskSetting_Info _ServiceTaskSetting;
        private static DateTime _LastVerification;
        public CLS_TaskConfiguration_BAL()
        {
            _Configuration_DAL = new CLS_TaskConfiguration_DAL();
        }

        public CLS_TaskConfiguration_BAL(string pathFile)
        {
            _Configuration_DAL = new CLS_TaskConfiguration_DAL(pathFile);
        }

        public CLS_ServiceTaskSetting_Info GetConfiguration()
        {
            return _Configuration_DAL.GetConfiguration();
        }

        public CLS_ServiceTaskSetting_Info GetDefaultConfiguration()
        {
            return _Configuration_DAL.DEFAULT_CONFIGURATION;
        }

        public void SaveToFile(CLS_ServiceTaskSetting_Info configuration)
        {
            _Configuration_DAL.SaveToFile(configuration);
        }

        public CLS_ServiceTaskSetting_Info LoadFromFile()
        {
            return _Configuration_DAL.LoadFromFile();
        }

        public CLS_TaskConfiguration_Info GetTaskConfiguration(TaskCode taskCode)
        {
            // _LastVerification starts at DateTime.MinValue, so the first call always loads.
            // Because the cache is static, whichever instance triggers a reload decides which file
            // is read.
            if ((DateTime.Now - _LastVerification).TotalMinutes >= 5)
            {
                _ServiceTaskSetting = LoadFromFile();
                _LastVerification = DateTime.Now;
            }

            // Returns null when no setting has that task code.
            return _ServiceTaskSetting.TaskSettings.FirstOrDefault(x => x.TaskCode == taskCode);
        }

        public bool IsTimeToExecute(TaskCode taskCode)
        {
            // CoreTasks run at any time without reading the settings.
            if (taskCode == TaskCode.CoreTasks)
                return true;

            var taskConfiguration = GetTaskConfiguration(taskCode);

            if (taskConfiguration == null)
                return false;

            var timeNow = Funciones.GetDateTimeNow().TimeOfDay;

            var timeStart = taskConfiguration.StartTime.TimeOfDay;
            var timeEnd = taskConfiguration.EndTime.TimeOfDay;

            // When start is before end the window lies within one day: 08:00–18:00 allows 12:00.
            // Otherwise it wraps midnight: 22:00–06:00 allows 03:00 but not 12:00. Equal start and
            // end fall into the wrapping case and always allow running.
            return timeStart < timeEnd ?
                timeNow.TotalHours >= timeStart.TotalHours && timeNow.TotalHours <= timeEnd.TotalHours :
                timeNow.TotalHours >= timeStart.TotalHours || timeNow.TotalHours <= timeEnd.TotalHours;
        }

        /// <summary>
        /// Tasks without a setting get the default of 30000.
        /// </summary>
        public int GetSleepTime(TaskCode taskCode)
        {
            var taskConfiguration = GetTaskConfiguration(taskCode);
            if (taskConfiguration == null)
                return SleepTime;

            return taskConfiguration.SleepTime;
        }
    }
}
