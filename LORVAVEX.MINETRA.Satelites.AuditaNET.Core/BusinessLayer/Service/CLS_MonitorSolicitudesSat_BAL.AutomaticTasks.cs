/*
 * Runs the monitor's scheduled background work: the configured tasks, the built-in daily tasks,
 * the historical review passes and a daily notification check. Each job is described as a
 * CLS_ScheduledTask_Info and passed to IsTimeToExecuteTask. When it is due, the run time is saved
 * through SaveFile before any work starts. Most work is then started with Task.Factory.StartNew
 * and not awaited. The historical methods share the last CLS_HistoricalExecutionLog_Info entry
 * with each other: ExecuteHistoricTask opens a new pass only after the previous one is solved, and
 * VerifyPendingHistoricalProcesses resumes the analyses of a pass that has not finished.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service
{
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
    using static LORVAVEX.PROCNASA.GLOBAL;
    using SATProcessCore.BusinessLayer;
    using SATProcessCore.BusinessLayer.Historics;
    using SATProcessCore.BusinessLayer.Permissions;
    using SATProcessCore.DataLayer.Permissions;
    using SATProcessCore.EntityObjects;
    using SATProcessCore.EntityObjects.Configuration.Historics;
    using SATProcessCore.EntityObjects.Configuration.Service;
    using SATProcessCore.EntityObjects.DownloadCenter;
    using SATProcessCore.EntityObjects.Enums;
    using SATProcessCore.EntityObjects.Enums.Historics;
    using SATProcessCore.EntityObjects.Historics;
    using SATProcessCore.EntityObjects.Permissions;
    using SATProcessCore.Global;
    using ServerZeroCore.BusinessLayer;
    using ServerZeroCore.EntityObjects;
    using ePeriodicidad = ServerZeroCore.Global.Enumeradores.ePeriodicidad;
    using eReglasMensuales = ServerZeroCore.Global.Enumeradores.eReglasMensuales;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    public partial class CLS_MonitorSolicitudesSat_BAL
    {
        #region Metodos
        #region Metodos de Tareas Automatizables
        /// <summary>
        /// Checks the built-in daily tasks first, then each configured task. Configured tasks run
        /// on background tasks tied to MonitoringTokenSource, and the method returns without
        /// waiting for them.
        /// </summary>
        private void ExecuteDefaultTasks()
        {
            try
            {

                // This guard also covers the built-in tasks below. If the configuration has no
                // tasks, neither built-in task is checked.
                if (this.ConfigurationInfo == null || this.ConfigurationInfo.Tasks == null || this.ConfigurationInfo.Tasks.Count <= 0)
                    return;
                #region Tareas Adicionales Agregadas Dinamicamente
                try
                {
                    // Uses its own CLS_Execution_BAL instance rather than the ExecutionBal field
                    // that the configured tasks use.
                    CLS_Execution_BAL ExecutionBAL = new CLS_Execution_BAL();
                    List<CLS_ScheduledTask_Info> LstAdditionalScheduledTasks = new List<CLS_ScheduledTask_Info>();
                    // Time carries only the time of day that matters to the daily schedule: 23:30
                    // here and 22:00 for the purge task.
                    LstAdditionalScheduledTasks.Add(new CLS_ScheduledTask_Info() { Periodicity = ePeriodicidad.Diaria, Time = new DateTime(2000, 1, 1, 23, 30, 0), Retries = 3, RetryTime = 10, Key = "VERIFY_RECURRENT_SCHEDULED_DOCUMENTS", Enabled = true, TaskKey = "Verify Recurrent Scheduled Documents" });
                    LstAdditionalScheduledTasks.Add(new CLS_ScheduledTask_Info() { Periodicity = ePeriodicidad.Diaria, Time = new DateTime(2000, 1, 1, 22, 00, 0), Retries = 3, RetryTime = 10, Key = "PURGE_HISTORICAL_REGISTERS", Enabled = true, TaskKey = "Purge Historical Registers" });
                    CLS_PerformTask_BAL OPerforTask_BAL = new CLS_PerformTask_BAL();
                    foreach (CLS_ScheduledTask_Info AddTask in LstAdditionalScheduledTasks)
                    {
                        CLS_Execution_Info eExecInfo = ExecutionBAL.IsTimeToExecuteTask(AddTask);
                        if (eExecInfo != null && eExecInfo.IsTimeToExecute)
                        {
                            // Only LastExecution is set for these tasks, not Executing. The run is
                            // saved before the work starts, so a run that fails part way still
                            // counts as done.
                            eExecInfo.LastExecution = DateTime.Now;
                            ExecutionBAL.SaveFile(eExecInfo);

                            // A key that matches neither case does nothing. Both calls run
                            // synchronously on the calling thread, unlike the configured tasks
                            // below.
                            switch (AddTask.Key)
                            {
                                case "VERIFY_RECURRENT_SCHEDULED_DOCUMENTS":
                                    {
                                        OPerforTask_BAL.VerifyRecurrentScheduledDocuments();
                                        break;
                                    }
                                case "PURGE_HISTORICAL_REGISTERS":
                                    {
                                        OPerforTask_BAL.PurgeHistoricalRegisters();
                                        break;
                                    }
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Logging here instead of rethrowing means a failure in a built-in task does
                    // not stop the configured tasks from being checked.
                    Funciones.Log($"VerifyAdditionalTasks: {ex.Message}", "VerifyAdditionalTasks");
                }
                #endregion

                foreach (CLS_Task_Info iTask in this.ConfigurationInfo.Tasks)
                {
                    // Tasks of these two process types get no schedule and never run from this
                    // loop.
                    if (iTask.ProcessType != eProcessType.Cierres_Mensuales && iTask.ProcessType != eProcessType.Verificacion_Cancelados)
                    {
                        // TaskKey joins the process type and the project code with an underscore.
                        // For example, process type X under project code P gives "X_P".
                        CLS_ScheduledTask_Info ScheduledTaskInfo = new CLS_ScheduledTask_Info()
                        {
                            Key = iTask.Key,
                            TaskKey = $"{iTask.ProcessType}_{CONFIG.ProjectCode}",
                            Retries = iTask.Retries,
                            RetryTime = iTask.RetryTime,
                            Time = iTask.Time,
                            Periodicity = iTask.Periodicity,
                            DaysOfWeek = iTask.DaysOfWeek,
                            DaysOfMonth = iTask.DaysOfMonth,
                            MonthRule = eReglasMensuales.DiasMes
                        };

                        // IsTimeToExecuteTask decides from the schedule built above. A null result
                        // is treated the same as not due.
                        CLS_Execution_Info ExecutionInfo = this.ExecutionBal.IsTimeToExecuteTask(ScheduledTaskInfo);
                        if (ExecutionInfo != null && ExecutionInfo.IsTimeToExecute)
                        {
                            ExecutionInfo.LastExecution = DateTime.Now;
                            // Executing and LastExecution are saved before the work is started, so
                            // the stored state marks when the task was dispatched, not when it
                            // finished.
                            ExecutionInfo.Executing = true;
                            ExecutionBal.SaveFile(ExecutionInfo);

                            // Each case creates a new instance. The lambda captures that instance
                            // together with iTask and ExecutionInfo.
                            CLS_PerformTask_BAL PerformTask_BAL = null;
                            switch (ScheduledTaskInfo.Key)
                            {
                                case "178cb3b0-9b6c-41d0-bd45-da5d8a59c301": // Cierre Mensual
                                    {
                                        PerformTask_BAL = new CLS_PerformTask_BAL();
                                        // The token only keeps the task from starting if it is
                                        // already cancelled. Once PerformCierre is running, the
                                        // token is not checked here.
                                        Task.Factory.StartNew(() =>
                                        {
                                            // The two PerformCierre calls run one after the other
                                            // on the same task, first with false and then with
                                            // true.
                                            PerformTask_BAL.PerformCierre(iTask, ExecutionInfo, false);                                           
                                            PerformTask_BAL.PerformCierre(iTask, ExecutionInfo, true);                                            
                                        }, MonitoringTokenSource.Token);
                                        break;
                                    }
                                case "7753e986-a80f-4cfb-bbac-32e81e1356d4": // Cuadratura Diaria
                                    {
                                        PerformTask_BAL = new CLS_PerformTask_BAL();
                                        Task.Factory.StartNew(() =>
                                        {
                                            // The returned log decides whether the follow-up steps
                                            // below run. A null log, or one with no details, ends
                                            // the task after the squaring.
                                            var bitacora = PerformTask_BAL.PerformDailySquares(ScheduledTaskInfo.Key, ExecutionInfo);

                                            if (ScheduledTaskInfo.Key == "7753e986-a80f-4cfb-bbac-32e81e1356d4" && bitacora != null && bitacora.Detalles != null && bitacora.Detalles.Any())
                                            {
                                                var ExecutionKey = "FILL_MISSING_PERIODS";
                                                // Missing periods are filled from the squaring log
                                                // under the fixed execution key. The resulting
                                                // per-project details decide which projects get
                                                // their requests rechecked.
                                                var bitacoraLinkDescargaConsulta = PerformTask_BAL.PerformFillMissingPeriods(bitacora, ExecutionKey);

                                                // The loop goes through every monitored project, but
                                                // only projects with a detail in the fill log are
                                                // processed.
                                                foreach (var project in CLS_ServiceSettings.ProjectsMonitored.Values)
                                                {
                                                    try
                                                    {
                                                        var bitacoraProyecto = bitacoraLinkDescargaConsulta?.Detalles?.Find(x => x.IdProject == project.ProjectId);

                                                        // The request status check runs only for projects
                                                        // whose fill step succeeded.
                                                        if (bitacoraProyecto == null || !bitacoraProyecto.Success)
                                                            continue;

                                                        // The empty catch below swallows any exception for
                                                        // one project, so the remaining projects are still
                                                        // processed.
                                                        VerificateUserRequestsAndSatRequestsStatus(project, true);
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }, MonitoringTokenSource.Token);
                                        break;
                                    }
                                case "6e81c2a4-b7af-4e5d-b055-de8f9f4ac8ff": // Cuadratura Path
                                    {
                                        PerformTask_BAL = new CLS_PerformTask_BAL();
                                        Task.Factory.StartNew(() =>
                                        {
                                            // This key goes through the same PerformDailySquares
                                            // call, but its log is not used and no fill or
                                            // verification follows.
                                            PerformTask_BAL.PerformDailySquares(ScheduledTaskInfo.Key, ExecutionInfo);
                                        }, MonitoringTokenSource.Token);
                                        break;
                                    }
                                case "8255b18d-66da-40cf-94f2-2e8e6f87539b":
                                    {
                                        PerformTask_BAL = new CLS_PerformTask_BAL();
                                        // Downloads parameters by web service for this key. The
                                        // returned log is not read by this method.
                                        Task<CLS_Bitacora_Info>.Factory.StartNew(() =>
                                        {
                                            return PerformTask_BAL.PerformDownloadParametersByWS(iTask, ExecutionInfo);
                                        }, MonitoringTokenSource.Token);
                                        break;
                                    }
                                // Any other key falls through to the general PerformTask, which
                                // also receives the whole configuration.
                                default:
                                    {
                                        PerformTask_BAL = new CLS_PerformTask_BAL();
                                        Task<CLS_Bitacora_Info>.Factory.StartNew(() =>
                                        {
                                            return PerformTask_BAL.PerformTask(iTask, ExecutionInfo, this.ConfigurationInfo);
                                        }, MonitoringTokenSource.Token);
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions thrown inside the started tasks do not reach this catch. A
                // synchronous failure in the loop stops the remaining configured tasks for this
                // pass.
                Funciones.Log("ExecuteDefaultTasks: " + ex.Message, "VerifyTasks");
            }
        }
        /// <summary>
        /// Starts a new historical review pass when the schedule says it is due and the previous
        /// pass is fully solved. It writes a header log entry, a new execution log, and then one
        /// analysis record and detail log entry per processed project before starting each
        /// analysis.
        /// </summary>
        private void ExecuteHistoricTask()
        {
            try
            {

                // The method returns early when there is no configuration, when it is the default
                // configuration, when it is inactive, or when it has no historic projects.
                if (this.HistoricsConfiguration == null || this.HistoricsConfiguration.IsDefaultConfiguration || !this.HistoricsConfiguration.Active || this.HistoricsConfiguration.HistoricProjects == null || (this.HistoricsConfiguration.HistoricProjects != null && !this.HistoricsConfiguration.HistoricProjects.Any()))
                    return;

                // The historic configuration also supplies Frequency, which the default-task
                // schedules do not set.
                CLS_ScheduledTask_Info ScheduledTaskInfo = new CLS_ScheduledTask_Info()
                {
                    Key = HistoricsConfiguration.Key,
                    TaskKey = $"{HistoricsConfiguration.ProcessType}_{CONFIG.ProjectCode}",
                    Retries = this.HistoricsConfiguration.Retries,
                    RetryTime = this.HistoricsConfiguration.RetryTime,
                    Time = this.HistoricsConfiguration.ExecutionTime,
                    Periodicity = this.HistoricsConfiguration.Periodicity,
                    Frequency = this.HistoricsConfiguration.Frequency,
                    DaysOfWeek = this.HistoricsConfiguration.DaysOfWeek,
                    DaysOfMonth = this.HistoricsConfiguration.DaysOfMonth,
                    MonthRule = eReglasMensuales.DiasMes
                };

                CLS_Execution_Info eExecInfo = this.ExecutionBal.IsTimeToExecuteTask(ScheduledTaskInfo);
                if (eExecInfo == null || !eExecInfo.IsTimeToExecute)
                    return;

                // The run is saved before the solved check below. A pass skipped because the
                // previous one is still open still counts as this slot's execution.
                eExecInfo.LastExecution = DateTime.Now;
                eExecInfo.Executing = true;
                ExecutionBal.SaveFile(eExecInfo);

                var HistoricalExecutionLogBAL = new CLS_HistoricalExecutionLog_BAL();
                CLS_HistoricalExecutionLog_Info HistoricalExecutionLog = HistoricalExecutionLogBAL.GetLastEntityObject();

                bool AnalysisSolved = false;
                if (HistoricalExecutionLog != null)
                {
                    // Verificar si termino el repaso anterior, si aun hay repasos pendientes esperar que terminen todos los programados
                    IPermissions source = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();
                    List<CLS_Analysis_Info> AnalysisList = new List<CLS_Analysis_Info>();
                    // Only projects with Process set are considered, the same filter used when a
                    // pass is started.
                    foreach (CLS_HistoricProject_Info HistoricProject in this.HistoricsConfiguration.HistoricProjects.FindAll(x => x.Process))
                    {
                        Project ProjectInfo = source.GetProjectById(HistoricProject.ID, "");
                        if (ProjectInfo != null)
                        {
                            CLS_Analysis_BAL OAnalysis_BAL = new CLS_Analysis_BAL(ProjectInfo.EbookConnectionString);
                            var OAnalysisInfo = OAnalysis_BAL.GetAnalysisByExecutionID(HistoricalExecutionLog.ID, true);
                            // A project with no analysis for the last execution is left out of the
                            // list, so it does not count against the solved check.
                            if (!OAnalysisInfo.IsNullObject)
                            {
                                AnalysisList.Add(OAnalysisInfo);
                            }
                        }
                    }
                    // The previous pass is solved only if its log has Status and SendedEmail set
                    // and every found analysis is Solved. For example, with 3 found and 2 solved,
                    // 3 != 2 gives false and the method returns. With none found, the two log
                    // flags alone decide.
                    AnalysisSolved = HistoricalExecutionLog.Status && HistoricalExecutionLog.SendedEmail && AnalysisList.Count == AnalysisList.Count(x => x.Solved);
                }
                else
                {
                    AnalysisSolved = true; // Primera ejecución del sistema
                }

                if (!AnalysisSolved)
                    return;

                CLS_Bitacora_Info Bitacora = new CLS_Bitacora_Info()
                {
                    GroupName = "Encabezado",
                    ExecutionDate = DateTime.Now,
                    ScheduledTaskKey = ScheduledTaskInfo.Key,
                    ExecutionKey = Funciones.GenerateId(),
                    Description = "Repaso Historico"
                };
                // The header entry's ExecutionKey is reused by every detail entry below, which
                // groups them as one run.
                CLS_Bitacora_BAL.Save(Bitacora);

                HistoricalExecutionLog = new CLS_HistoricalExecutionLog_Info()
                {
                    ExecutionDate = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc),
                    WhoExecuted = gUsuario.Iniciales
                };

                // The ID returned by Save becomes each analysis's ExecutionID.
                // GetAnalysisByExecutionID later uses that ID to find this pass.
                HistoricalExecutionLog.ID = HistoricalExecutionLogBAL.Save(HistoricalExecutionLog);

                foreach (CLS_HistoricProject_Info historicProject in this.HistoricsConfiguration.HistoricProjects.FindAll(x => x.Process))
                {
                    CLS_HistoricProcesses_BAL ostandardHistoricProcess_Bal = new CLS_HistoricProcesses_BAL(historicProject);
                    CLS_HistoricAnalysisFactory_BAL analysisFactoryBal = new CLS_HistoricAnalysisFactory_BAL(ostandardHistoricProcess_Bal);

                    var oStandardAnalysis = analysisFactoryBal.GetAnalysisInstance(AnalysisType.Standard);

                    var EmpresaBal = new CLS_CompaniaBAL() { ConnectionString = ostandardHistoricProcess_Bal.CurrentProject.EbookConnectionString };
                    CLS_CompaniaInfo compania = EmpresaBal.GetCompaniaInfo();
                    // The company's RazonSocial is used unless it is blank, in which case
                    // NombreComercial is used. If no company info is returned, the name is null.
                    var ProjectName = string.IsNullOrWhiteSpace(compania?.RazonSocial) ? compania?.NombreComercial : compania?.RazonSocial;

                    CLS_Analysis_Info analysisInfo = new CLS_Analysis_Info()
                    {
                        ProjectName = ProjectName,
                        ProjectID = ostandardHistoricProcess_Bal.ProjectID,
                        AnalysisMode = AnalysisType.Automatic,
                        ExecutedAnalysis = AnalysisType.Standard,
                        ExecutionID = HistoricalExecutionLog.ID
                    };
                    // The analysis is saved first so that the record passed to StartAnalysis
                    // carries its ID.
                    analysisInfo.ID = ostandardHistoricProcess_Bal.AnalysisBAL.Save(analysisInfo);

                    CLS_Bitacora_BAL.Save(new CLS_Bitacora_Info()
                    {
                        GroupName = "Detalle",
                        ExecutionDate = DateTime.Now,
                        ScheduledTaskKey = ScheduledTaskInfo.Key,
                        ExecutionKey = Bitacora.ExecutionKey,
                        IdProject = historicProject.ID,
                        ProyectName = ProjectName,
                        Description = $"Repaso Historico en {ProjectName}"
                    });

                    // The analysis tasks start without the monitoring token and are not awaited,
                    // so the method returns while they run.
                    Task.Factory.StartNew(() =>
                    {
                        oStandardAnalysis.StartAnalysis(analysisInfo);
                    });
                }
            }
            catch (System.Exception ex)
            {
                Funciones.Log("ExecuteHistoricTask: " + ex.Message, "VerifyTasks");
            }
        }
        /// <summary>
        /// Resumes the analyses of the last historical pass when its log Status is not set. It
        /// reruns each project analysis that is neither stopped nor solved, with FindIncidents
        /// enabled, waits for all of them, and then clears the shared AnalysisList field. The
        /// finally block resets _bCheckHistoricals only after a 5 second pause.
        /// </summary>
        private void VerifyPendingHistoricalProcesses()
        {

            try
            {
                System.Threading.Thread.Sleep(1000);
                if (this.HistoricsConfiguration == null || this.HistoricsConfiguration.IsDefaultConfiguration || !this.HistoricsConfiguration.Active || this.HistoricsConfiguration.HistoricProjects == null || this.HistoricsConfiguration.HistoricProjects.Count <= 0)
                    return;

                var HistoricalExecutionLogBAL = new CLS_HistoricalExecutionLog_BAL();
                CLS_HistoricalExecutionLog_Info HistoricalExecutionLog = HistoricalExecutionLogBAL.GetLastEntityObject();

                // With no log there is no pass to resume, and a log with Status set is treated as
                // finished.
                if (HistoricalExecutionLog == null)
                    return;

                if (HistoricalExecutionLog.Status)
                    return;

                // Unlike ExecuteHistoricTask, this call passes the configured permissions source
                // to the factory.
                IPermissions source = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(CLS_ServiceSettings.SourcePermissions);
                foreach (var historicProject in this.HistoricsConfiguration.HistoricProjects.FindAll(x => x.Process))
                {
                    Project ProjectInfo = source.GetProjectById(historicProject.ID, "");
                    if (ProjectInfo != null)
                    {
                        CLS_Analysis_BAL OAnalysis_BAL = new CLS_Analysis_BAL(ProjectInfo.EbookConnectionString);
                        var OAnalysisInfo = OAnalysis_BAL.GetAnalysisByExecutionID(HistoricalExecutionLog.ID, true);
                        if (!OAnalysisInfo.IsNullObject)
                        {
                            // Stopped and solved analyses are skipped, so only unfinished ones are
                            // rerun.
                            if (OAnalysisInfo.AllStopped)
                                continue;

                            if (OAnalysisInfo.Solved)
                                continue;

                            // AnalysisList is a field, not a local list. The lookup keeps at most
                            // one analysis per project ID, even if an earlier entry is still
                            // present.
                            if (AnalysisList.Find(x => x.ProjectID == historicProject.ID) == null)
                                AnalysisList.Add(OAnalysisInfo);
                        }
                    }
                }

                if (AnalysisList == null || !AnalysisList.Any())
                    return;

                var Tasks = new List<Task>();

                foreach (var analysis in AnalysisList)
                {
                    {
                        // The process object is rebuilt from the processed historic project whose
                        // ID matches the analysis's ProjectID.
                        var analysisBal = new CLS_HistoricAnalysisFactory_BAL(new CLS_HistoricProcesses_BAL(HistoricsConfiguration.HistoricProjects.FindAll(x => x.Process).Find(x => x.ID == analysis.ProjectID)));
                        var oStandardAnalysis = analysisBal.GetAnalysisInstance(AnalysisType.Standard);
                        oStandardAnalysis.FindIncidents = true;
                        Tasks.Add(Task.Factory.StartNew(() =>
                        {
                            oStandardAnalysis.StartAnalysis(analysis);
                        }));
                    }
                    // Each analysis start is followed by a 1 second pause, so n analyses take at
                    // least n seconds to dispatch.
                    System.Threading.Thread.Sleep(1000);
                }
                try
                {
                    // WaitAll blocks until every started analysis ends. If any fails, the
                    // aggregated exception is logged and the remaining results are ignored.
                    Task.WaitAll(Tasks.ToArray());
                }
                catch (System.Exception ex)
                {
                    Funciones.Log("Task.WaitAll: " + ex.Message, "VerifyPendingHistoricalProcesses");
                }
                finally
                {
                    // Clearing the list in finally empties the shared field even when the wait
                    // failed, so the next check starts from an empty list.
                    if (AnalysisList.Count > 0)
                        AnalysisList.Clear();
                }
            }
            catch (System.Exception ex)
            {
                Funciones.Log("VerifyPendingHistoricalProcesses: " + ex.Message, "VerifyPendingHistoricalProcesses");
            }
            finally
            {
                Thread.Sleep(5000);
                // The flag is cleared only after the 5 second pause, and this happens whether the
                // method returned early, failed or finished.
                this._bCheckHistoricals = false;
            }


        }
        /// <summary>
        /// Holds one hard-coded daily schedule, at 23:00, for the download center error
        /// notification. When that schedule is due, the run is saved and the notification check
        /// starts on a background task under the monitoring token.
        /// </summary>
        private void CheckingTaskNotification()
        {
            try
            {
                List<CLS_ScheduledTask_Info> LstScheduledTaskNotifications = new List<CLS_ScheduledTask_Info>();
                CLS_ScheduledTask_Info ScheduledTaskInfo = new CLS_ScheduledTask_Info()
                {
                    Key = "NOTIFICACION_DOWNLOAD_CENTER_ERROR",
                    Time = new DateTime(2000, 1, 1, 23, 00, 0),
                    Periodicity = ePeriodicidad.Diaria,
                };
                LstScheduledTaskNotifications.Add(ScheduledTaskInfo);

                foreach (CLS_ScheduledTask_Info ScheduledTaskInfo_ in LstScheduledTaskNotifications)
                {
                    CLS_Execution_Info eExecInfo = this.ExecutionBal.IsTimeToExecuteTask(ScheduledTaskInfo_);
                    if (eExecInfo != null && eExecInfo.IsTimeToExecute)
                    {
                        eExecInfo.LastExecution = DateTime.Now;
                        eExecInfo.Executing = true;
                        ExecutionBal.SaveFile(eExecInfo);

                        // The loop variable is captured by the lambda. A foreach variable is
                        // scoped to each iteration, so every task receives its own key.
                        Task.Factory.StartNew(() =>
                        {
                            CLS_Notification_BAL NotificationBAL = new CLS_Notification_BAL();
                            NotificationBAL.CheckingSendingNotification(ScheduledTaskInfo_.Key);
                        }, MonitoringTokenSource.Token);
                    }
                }
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingTaskNotification: " + ex.Message, "Notificaciones");
            }
            finally
            {
                // The sleep length comes from the notification task configuration.
                // _bCheckingTaskNotification is cleared only after that sleep, including after a
                // failure.
                Thread.Sleep(TaskConfigurationBAL.GetSleepTime(TaskCode.Notifications));
                this._bCheckingTaskNotification = false;
            }
        }
        /// <summary>
        /// Returns the result of SendNotificationCancellation, or false if that call throws, in
        /// which case the message is logged.
        /// </summary>
        private bool TaskNotificationCancellation(CLS_SchedulingDocument_Info SchedulingDocument)
        {
            try
            {
                CLS_Notification_BAL NotificationBAL = new CLS_Notification_BAL();
                return NotificationBAL.SendNotificationCancellation(SchedulingDocument);
            }
            catch (Exception ex)
            {
                Funciones.Log("CheckingTaskNotification: " + ex.Message, "Notificaciones");
                return false;
            }
            finally
            {
                // This method also clears _bCheckingTaskNotification in every case, with no pause,
                // the same flag that CheckingTaskNotification clears.
                this._bCheckingTaskNotification = false;
            }
        }
        #endregion
        #endregion
    }
}
