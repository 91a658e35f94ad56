using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ConnectorSATCore.Tests;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Global;
using SATProcessCore.Properties;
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
                // The FIEL stored here is removed from Aud_FielTemporal in the finally block.
                MonitorTests.StoreFiel(SAT);
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "svcTasks" + Guid.NewGuid().ToString("N"))).FullName;
                try
                {
                    // The returned document number is the ScheduledDocumentID and NUM_DOC that
                    // every query below filters on.
                    int document = Schedule("CD_METADATOS", true, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31, 23, 59, 59), eDownloadBy.WebService);

                    // The monitor's passes, with their pauses cut short.
                    var tasks = new CLS_TaskConfiguration_BAL(folder);
                    var setting = new CLS_ServiceTaskSetting_Info();
                    // Each of the four tasks the passes consult gets a setting, and the settings
                    // are saved to the temporary folder the task configuration reads.
                    foreach (TaskCode code in new[] { TaskCode.Projects, TaskCode.DownloadCenter, TaskCode.MetadataRequests, TaskCode.ScheduledDocumentStatus })
                        setting.TaskSettings.Add(new CLS_TaskConfiguration_Info(code, new DateTime(2000, 1, 1), new DateTime(2000, 1, 1, 23, 59, 59), 10));
                    tasks.SaveToFile(setting);
                    var monitor = new CLS_MonitorSolicitudesSat_BAL();
                    // The monitor's private fields are replaced so it reads this task
                    // configuration and has an uncancelled token source.
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetField("TaskConfigurationBAL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, tasks);
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetField("MonitoringTokenSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, new CancellationTokenSource());
                    // Only VerifyProjects takes an argument (false); the other passes are invoked
                    // with none.
                    Action<string> pass = name => typeof(CLS_MonitorSolicitudesSat_BAL).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(monitor, name == "VerifyProjects" ? new object[] { false } : null);
                    // Starts from no monitored projects; the finally block clears them again.
                    CLS_ServiceSettings.ProjectsMonitored.Clear();
                    pass("VerifyProjects");
                    pass("ExecuteDownloadCenterTask");
                    pass("CheckMetadataDownloadsToMetadataUserRequests");
                    // The metadata request runs in the background.
                    for (int i = 0; i < 240 && Query("SELECT 1 FROM SolicitudUsuario WHERE EstatusSolicitud NOT IN (1, 2) AND ScheduledDocumentID = " + document).Rows.Count > 0; i++) Thread.Sleep(500);
                    // Runs after the wait above, which makes up to 240 checks 500 ms apart (about
                    // two minutes) until every request of the document has status 1 or 2.
                    pass("VerifyScheduledUserRequests");

                    // Single fails unless the document produced exactly one user request.
                    DataRow request = Query("SELECT IdInterno, EstatusSolicitud, TipoSolicitud, TotalComprobantes FROM SolicitudUsuario WHERE ScheduledDocumentID = " + document).Rows.Cast<DataRow>().Single();
                    // Two comprobantes, matching the two fixture UUIDs.
                    Assert.Equal("2|Metadatos|2", request["EstatusSolicitud"] + "|" + request["TipoSolicitud"] + "|" + request["TotalComprobantes"]);
                    // Every SAT request of the user request is of type Metadatos, so no CFDI were
                    // asked for.
                    Assert.Equal(new[] { "Metadatos" }, Query("SELECT DISTINCT TipoSolicitud FROM SATProcessRequest WHERE IdSolicitudUsuario = '" + request["IdInterno"] + "'").Rows.Cast<DataRow>().Select(x => (string)x[0]));
                    Assert.Equal(SATFixture.Uuids, Query("SELECT UUID FROM gMetadatosSAT WHERE FechaEmision >= '2024-01-01' AND FechaEmision < '2024-02-01' ORDER BY UUID").Rows.Cast<DataRow>().Select(x => (string)x[0]));
                    // One CFDI on each of 11 and 12 January; days with zero count are filtered
                    // out.
                    Assert.Equal(new[] { "2024-01-11|1", "2024-01-12|1" }, Query("SELECT Fecha, Cantidad FROM SAT_CFDI_Diario WHERE Cantidad > 0 AND Fecha >= '2024-01-01' AND Fecha < '2024-02-01' ORDER BY Fecha").Rows.Cast<DataRow>()
                        .Select(x => string.Format("{0:yyyy-MM-dd}|{1}", x[0], Convert.ToInt32(x[1]))));
                    Assert.Equal((int)eStatus.FINISHED, Convert.ToInt32(Query("SELECT Status FROM SchedulingDocument WHERE NUM_DOC = " + document).Rows[0][0]));
                }
                finally
                {
                    Query("DELETE FROM Aud_FielTemporal");
                    CLS_ServiceSettings.ProjectsMonitored.Clear();
                    Directory.Delete(folder, true);
                }
            });
        }

        /// <summary>
        /// A historic metadata request that SAT still has in process once the project's
        /// verifications are spent (ContadorDeVerificaciones, one here) is not sent to SAT again:
        /// the download gives it up (-1), as it gives up a check, instead of sending a new request
        /// on each pass.
        /// </summary>
        [Fact]
        public void Metadatos_HistoricStillInProcessIsNotSentAgain()
        {
            Run(() =>
            {
                MonitorTests.StoreFiel(SAT);
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "svcTasks" + Guid.NewGuid().ToString("N"))).FullName;
                // Kept so the finally block can put the setting back.
                object counter = Settings.Default["VerificationsCounter"];
                // Each parameter row's counter is kept and written back by its NUM_DOC in the
                // finally block.
                DataTable parameters = Query("SELECT NUM_DOC, ContadorDeVerificaciones FROM AutomaticDownloadParams WHERE NUM_DOC > 0");
                // Verifications made before this test are excluded by number; 0 when the table is
                // empty.
                int verified = Convert.ToInt32(Query("SELECT ISNULL(MAX(NUM_DOC), 0) FROM SATProcessVerification").Rows[0][0]);
                // Stays null if setup fails, so the finally block waits only on a download that
                // started.
                Task<int> download = null;
                try
                {
                    Settings.Default["VerificationsCounter"] = 1;
                    Query("UPDATE AutomaticDownloadParams SET ContadorDeVerificaciones = 1 WHERE NUM_DOC > 0");
                    SAT.Server.Processing = TimeSpan.FromMinutes(10);
                    var verification = new CLS_VerificacionCFDIBAL(GLOBAL.CONFIG.SystemConnectionString) { ProjectID = 1, ExecutionPath = folder };
                    var historic = new CLS_SolicitudUsuario_Info
                    {
                        IdInterno = Guid.NewGuid().ToString(), FechaInicial = new DateTime(2024, 1, 1), FechaFinal = new DateTime(2024, 1, 31, 23, 59, 59),
                        TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos, IdProject = 1, IsAHistoric = true
                    };
                    // Run in the background so the wait can be bounded and the download still
                    // ended in the finally block.
                    download = Task.Run(() => verification.DownloadAndImportMetadata(historic));

                    Assert.True(download.Wait(TimeSpan.FromSeconds(90)), "La descarga sigue enviando solicitudes al SAT");
                    // -1 is the give-up result.
                    Assert.Equal(-1, download.Result);
                    // Exactly one verification after the mark, still in process: the request was
                    // checked once and not sent again.
                    Assert.Equal(new[] { (int)SolicitudSAT.Status.EnProceso }, Query("SELECT EstatusAuditaNET FROM SATProcessVerification WHERE NUM_DOC > " + verified).Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[0])));
                }
                finally
                {
                    // A request sent again is then finished at once, which ends the download.
                    SAT.Server.Processing = TimeSpan.Zero;
                    // Waits for a download still running before its folder is deleted.
                    download?.Wait(TimeSpan.FromSeconds(90));
                    Settings.Default["VerificationsCounter"] = counter;
                    // Restores every parameter row's own counter.
                    foreach (DataRow row in parameters.Rows)
                        Query(string.Format("UPDATE AutomaticDownloadParams SET ContadorDeVerificaciones = {0} WHERE NUM_DOC = {1}", Convert.ToInt32(row[1]), Convert.ToInt32(row[0])));
                    Query("DELETE FROM Aud_FielTemporal");
                    Directory.Delete(folder, true);
                }
            });
        }
    }
}
