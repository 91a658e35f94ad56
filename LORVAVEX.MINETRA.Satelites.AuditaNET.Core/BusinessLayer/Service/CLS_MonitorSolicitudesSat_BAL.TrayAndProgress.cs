/*
 * Runs two monitoring passes: one verifies the tray, the other starts one long-running task per
 * monitored project to check download progress and waits for all of them. Each pass logs its
 * exceptions instead of rethrowing, then sleeps for the interval configured for its task code and
 * clears its own busy flag.
 */
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{ 
    using Funciones = SATProcessCore.Global.Funciones;

    #region MonitorSolicitudesSat

    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region Metodos

        #region Vigilar Bandeja

        private void CheckingTray()
        {
            try
            {
                Thread.Sleep(100);

                CLS_Tray_BAL.VerifyTray();
            }
            catch (Exception ex)
            {
                Funciones.Log(string.Concat("CheckingTray: ", ex.Message), EventLogEntryType.Error, 0);
            }
            finally
            {
                // The flag is cleared only after this pause, even after a failure.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Tray));
                _bCheckingTray = false;
            }
        }

        #endregion

        #region Vigilar Avance de Descarga

        private void CheckingAvanceDescarga()
        {
            try
            {
                List<Task> TaskList = new List<Task>();

                foreach (var ProjectSettings in CLS_ServiceSettings.ProjectsMonitored.Values)
                {
                    // Each iteration captures its own project. A token already cancelled leaves
                    // that task cancelled, which makes WaitAll throw.
                    TaskList.Add(Task.Factory.StartNew(() =>
                    {
                        ExecutePorcentajeDescarga(ProjectSettings);
                    }, MonitoringTokenSource.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default));
                }

                try
                {
                    // Waits for every task even if some fail, then throws one AggregateException.
                    // Only its message is logged.
                    Task.WaitAll(TaskList.ToArray());
                }
                catch(Exception ex)
                {
                    Funciones.Log("Task.WaitAll: " + ex.Message, "CheckingPorcentajeDescarga");
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingPorcentajeDescarga: " + ex.Message, "CheckingAvanceDescarga");
            }
            finally
            {
                // As with the tray, the flag is cleared only after the pause.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Progress));
                _bCheckingPorcentajeDescarga = false;
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
