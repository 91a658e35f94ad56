extern alias StatisticalServiceStandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using LORVAVEX.PROCNASA;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Global;
using Xunit;
using ProductCheck = SATProcessCore.StatisticalService.CLS_ProductCheck_Info;

namespace SATProcessCore.Tests
{
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// The monitor as its start leaves it for its tasks, the tasks of Codes pausing 10 ms
        /// after each pass (TaskSettings.xml) and a pass over the requests waiting 10 ms.
        /// </summary>
        private static CLS_MonitorSolicitudesSat_BAL Monitor(params TaskCode[] Codes)
        {
            var tasks = new CLS_TaskConfiguration_BAL(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "svcTasksMonitor")).FullName);
            var settings = new CLS_ServiceTaskSetting_Info();
            settings.TaskSettings.AddRange(Codes.Select(x => new CLS_TaskConfiguration_Info(x, new DateTime(2000, 1, 1), new DateTime(2000, 1, 1, 23, 59, 59), 10)));
            tasks.SaveToFile(settings);
            var monitor = new CLS_MonitorSolicitudesSat_BAL();
            typeof(CLS_MonitorSolicitudesSat_BAL).GetField("TaskConfigurationBAL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, tasks);
            typeof(CLS_MonitorSolicitudesSat_BAL).GetField("MonitoringTokenSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, new CancellationTokenSource());
            typeof(CLS_MonitorSolicitudesSat_BAL).GetField("TiempoEspera", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, 10);
            return monitor;
        }

        /// <summary>
        /// One pass of the monitor's task Task. The task settings read last are kept for every
        /// monitor (read again after 5 minutes): the pass reads its monitor's, the next reader its own.
        /// </summary>
        private static void Pass(CLS_MonitorSolicitudesSat_BAL Monitor, string Task, params object[] Arguments)
        {
            FieldInfo read = typeof(CLS_TaskConfiguration_BAL).GetField("_LastVerification", BindingFlags.NonPublic | BindingFlags.Static);
            read.SetValue(null, DateTime.MinValue);
            try
            {
                typeof(CLS_MonitorSolicitudesSat_BAL).GetMethod(Task, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Monitor, Arguments);
            }
            finally
            {
                read.SetValue(null, DateTime.MinValue);
            }
        }

        /// <summary>
        /// The monitor's statistics pass (CheckStatistics) sends a check of the installed satellite
        /// (DBSATELLITES) to the statistics service; while the service is down the check is kept
        /// (StatisticsErrors.xml) and a later pass sends it again.
        /// </summary>
        [Fact]
        public void Statistics_SendsTheProductCheckAndResendsTheFailedOnes()
        {
            string data = Path.Combine(Path.GetTempPath(), "Statistical-" + Guid.NewGuid().ToString("N"));
            string kept = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StatisticsErrors.xml");
            File.Delete(kept);
            Run(() =>
            {
                Query("DELETE FROM DBSATELLITES; INSERT INTO DBSATELLITES (NAME, VERSION, SERIALKEY) VALUES ('SatProcess', '1.0', 'SERIE-PRUEBA')");
                GLOBAL.SateliteProductName = "SatProcess";
                // The first pass finds no service to ask for the last check; the second sends it, and keeps it.
                CLS_MonitorSolicitudesSat_BAL monitor = Monitor(TaskCode.Statistics);
                Pass(monitor, "CheckStatistics");
                Pass(monitor, "CheckStatistics");
                Assert.True(File.Exists(kept));
                // On the next start: the check of the hour, then the one kept.
                using (ServiceHost host = StatisticalServiceStandIn::StatisticalService.Program.Start(8661, data))
                    Pass(Monitor(TaskCode.Statistics), "CheckStatistics");

                Assert.False(File.Exists(kept));
                List<ProductCheck> checks;
                using (FileStream stream = File.OpenRead(Path.Combine(data, "ProductChecks.xml")))
                    checks = (List<ProductCheck>)new DataContractSerializer(typeof(List<ProductCheck>)).ReadObject(stream);
                Assert.Equal(new[] { "SatProcess|SERIE-PRUEBA|" + CLS_ServiceSettings.ServiceAlias, "SatProcess|SERIE-PRUEBA|" + CLS_ServiceSettings.ServiceAlias }, checks.Select(x => x.Producto + "|" + x.Hash + "|" + x.Referencia));
            });
            Directory.Delete(data, true);
        }
    }
}
