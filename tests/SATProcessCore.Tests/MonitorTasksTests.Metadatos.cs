using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ConnectorSATCore.Tests;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;
using Xunit;

namespace SATProcessCore.Tests
{
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// A CD_METADATOS document scheduled automatically for January 2024: the download center's
        /// pass records its metadata request, the monitor's pass over metadata requests asks SAT for
        /// the period's metadata and imports them (gMetadatosSAT, SAT_CFDI_Diario), and the pass over
        /// the scheduled requests ends the document; no CFDI are asked for.
        /// </summary>
        [Fact]
        public void Metadatos_BringsThePeriodsMetadataOnly()
        {
            Run(() =>
            {
                MonitorTests.StoreFiel(SAT);
                // A unique folder holds this test's task configuration file and is removed in
                // finally.
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "svcTasks" + Guid.NewGuid().ToString("N"))).FullName;
                try
                {
                    int document = Schedule("CD_METADATOS", true, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31, 23, 59, 59), eDownloadBy.WebService);

                    // The monitor's passes, with their pauses cut short.
                    var tasks = new CLS_TaskConfiguration_BAL(folder);
                    var setting = new CLS_ServiceTaskSetting_Info();
                    // Each of the four passes gets a window from 00:00 to 23:59:59, covering the
                    // whole day.
                    foreach (TaskCode code in new[] { TaskCode.Projects, TaskCode.DownloadCenter, TaskCode.MetadataRequests, TaskCode.ScheduledDocumentStatus })
                        setting.TaskSettings.Add(new CLS_TaskConfiguration_Info(code, new DateTime(2000, 1, 1), new DateTime(2000, 1, 1, 23, 59, 59), 10));
                    tasks.SaveToFile(setting);
                    var monitor = new CLS_MonitorSolicitudesSat_BAL();
                    // The monitor is never started. Its task configuration and token source are
                    // set by reflection, and its private passes are called directly in the order
                    // the flow needs.
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetField("TaskConfigurationBAL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, tasks);
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetField("MonitoringTokenSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, new CancellationTokenSource());
                    // VerifyProjects is the only pass that takes an argument.
                    Action<string> pass = name => typeof(CLS_MonitorSolicitudesSat_BAL).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(monitor, name == "VerifyProjects" ? new object[] { false } : null);
                    // The list is cleared before and after the run, so projects from other tests
                    // neither feed this run nor outlive it.
                    CLS_ServiceSettings.ProjectsMonitored.Clear();
                    pass("VerifyProjects");
                    pass("ExecuteDownloadCenterTask");
                    pass("CheckMetadataDownloadsToMetadataUserRequests");
                    // The metadata request runs in the background.
                    for (int i = 0; i < 240 && Query("SELECT 1 FROM SolicitudUsuario WHERE EstatusSolicitud NOT IN (1, 2) AND ScheduledDocumentID = " + document).Rows.Count > 0; i++) Thread.Sleep(500);
                    pass("VerifyScheduledUserRequests");

                    DataRow request = Query("SELECT IdInterno, EstatusSolicitud, TipoSolicitud, TotalComprobantes FROM SolicitudUsuario WHERE ScheduledDocumentID = " + document).Rows.Cast<DataRow>().Single();
                    // Expects status 2, type Metadatos and 2 comprobantes, matching the two days
                    // of one CFDI each checked below.
                    Assert.Equal("2|Metadatos|2", request["EstatusSolicitud"] + "|" + request["TipoSolicitud"] + "|" + request["TotalComprobantes"]);
                    // Only metadata requests reached SAT; none asked for CFDI.
                    Assert.Equal(new[] { "Metadatos" }, Query("SELECT DISTINCT TipoSolicitud FROM SATProcessRequest WHERE IdSolicitudUsuario = '" + request["IdInterno"] + "'").Rows.Cast<DataRow>().Select(x => (string)x[0]));
                    Assert.Equal(SATFixture.Uuids, Query("SELECT UUID FROM gMetadatosSAT WHERE FechaEmision >= '2024-01-01' AND FechaEmision < '2024-02-01' ORDER BY UUID").Rows.Cast<DataRow>().Select(x => (string)x[0]));
                    Assert.Equal(new[] { "2024-01-11|1", "2024-01-12|1" }, Query("SELECT Fecha, Cantidad FROM SAT_CFDI_Diario WHERE Cantidad > 0 AND Fecha >= '2024-01-01' AND Fecha < '2024-02-01' ORDER BY Fecha").Rows.Cast<DataRow>()
                        .Select(x => string.Format("{0:yyyy-MM-dd}|{1}", x[0], Convert.ToInt32(x[1]))));
                    Assert.Equal((int)eStatus.FINISHED, Convert.ToInt32(Query("SELECT Status FROM SchedulingDocument WHERE NUM_DOC = " + document).Rows[0][0]));
                }
                finally
                {
                    // Removes what StoreFiel left at the start, so it does not stay for other
                    // tests.
                    Query("DELETE FROM Aud_FielTemporal");
                    CLS_ServiceSettings.ProjectsMonitored.Clear();
                    Directory.Delete(folder, true);
                }
            });
        }
    }
}
