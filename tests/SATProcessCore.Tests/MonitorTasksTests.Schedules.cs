using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using LORVAVEX.PROCNASA;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using ServerZeroCore.BusinessLayer;
using ServerZeroCore.EntityObjects;
using Xunit;

namespace SATProcessCore.Tests
{
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// ChkSATProcess's install, run again on the project it installed, reads back the download
        /// center's default schedules it stored (DefaultDocumentTypeSchedules, monthly rules among
        /// them) and installs again, keeping one row a schedule.
        /// </summary>
        [Fact]
        public void SATProcessInstall_RunsAgainOnItsStoredSchedules()
        {
            Run(() =>
            {
                const string schedules = "SELECT COUNT(*) FROM DefaultDocumentTypeSchedules WHERE NUM_DOC > 0 AND DefaultMonthRule > 0";
                int stored = Convert.ToInt32(Query(schedules).Rows[0][0]);
                Assert.True(stored > 0);
                new ChkSATProcess().ExecuteAssemblyBookStructure();
                Assert.Equal(stored, Convert.ToInt32(Query(schedules).Rows[0][0]));
            });
        }

        /// <summary>
        /// CHKAuditaNET's install widens a book's NUM_DOC of precision 9 and builds the indexes on it
        /// again as they were (here one unique index of two columns).
        /// </summary>
        [Fact]
        public void AuditaNETInstall_WidensNumDocKeepingItsIndexes()
        {
            Run(() =>
            {
                Query("CREATE TABLE NumDocPrueba (CVE_ENC numeric(18,0) PRIMARY KEY, NUM_DOC numeric(9,0), RFC nvarchar(13)); CREATE UNIQUE INDEX IX_NumDocPrueba ON NumDocPrueba (NUM_DOC, RFC);");
                try
                {
                    typeof(CHKAuditaNET).GetMethod("AlterFieldSizeNumDocAndCveEnc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new CHKAuditaNET(), new object[] { "NumDocPrueba", "", GLOBAL.CONFIG.SystemConnectionString });

                    Assert.Equal(18, Convert.ToInt32(Query("SELECT NUMERIC_PRECISION FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'NumDocPrueba' AND COLUMN_NAME = 'NUM_DOC'").Rows[0][0]));
                    DataRow index = Query("SELECT i.is_unique, COUNT(*) FROM sys.indexes i INNER JOIN sys.index_columns k ON k.object_id = i.object_id AND k.index_id = i.index_id WHERE i.object_id = OBJECT_ID('NumDocPrueba') AND i.name = 'IX_NumDocPrueba' GROUP BY i.is_unique").Rows[0];
                    Assert.Equal("True|2", Convert.ToBoolean(index[0]) + "|" + Convert.ToInt32(index[1]));
                }
                finally
                {
                    Query("DROP TABLE NumDocPrueba");
                }
            });
        }

        /// <summary>
        /// The monitor's automatic tasks (ExecuteDefaultTasks, on the tasks of the shipped
        /// DownloadServiceSettings.xml) start a task whose time of the day has come and that has not
        /// run since (Cuadre diario, whose daily squares log the project's run) and record its run
        /// in its execution file; a task that already ran after its time today (Parametros
        /// descarga WS) is not started.
        /// </summary>
        [Fact]
        public void AutomaticTasks_StartTheSettingsTasksThatAreDue()
        {
            Run(() =>
            {
                CLS_Configuration_Info settings = new CLS_Configuration_BAL().LoadFromFile();
                CLS_Task_Info due = settings.Tasks.Single(x => x.ProcessType == eProcessType.Cuadre_diario), done = settings.Tasks.Single(x => x.ProcessType == eProcessType.Parametros_descarga_WS);
                due.Time = done.Time = new DateTime(2000, 1, 1);
                settings.Tasks = new List<CLS_Task_Info> { due, done };
                var executions = new CLS_Execution_BAL();
                DateTime start = DateTime.Now;
                executions.SaveFile(new CLS_Execution_Info { Key = due.Key, LastExecution = start.Date.AddSeconds(-1) });
                executions.SaveFile(new CLS_Execution_Info { Key = done.Key, LastExecution = start });

                var monitor = new CLS_MonitorSolicitudesSat_BAL();
                typeof(CLS_MonitorSolicitudesSat_BAL).GetField("ConfigurationInfo", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, settings);
                typeof(CLS_MonitorSolicitudesSat_BAL).GetField("MonitoringTokenSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, new CancellationTokenSource());
                typeof(CLS_MonitorSolicitudesSat_BAL).GetMethod("ExecuteDefaultTasks", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, null);
                Func<bool> logged = () => new SATProcessCore.DataLayer.CLS_Bitacora_DAL().Load(start).Rows.Cast<DataRow>()
                    .Any(r => r["GroupName"].Equals("Detalle") && r["ScheduledTaskKey"].Equals(due.Key) && (DateTime)r["ExecutionDate"] >= start);
                for (int i = 0; i < 120 && !logged(); i++) Thread.Sleep(500);

                Assert.True(logged());
                Assert.True(executions.LoadFile(due.Key).LastExecution >= start);
                Assert.False(executions.LoadFile(done.Key).Executing);
            });
        }
    }
}
