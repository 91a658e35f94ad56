extern alias SATProcessWSStandIn;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using SATProcessCore.BusinessLayer;
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.Global;
using Xunit;
using StandIn = SATProcessWSStandIn::SATProcessWS;
using Limits = SATProcessWSStandIn::SATProcessCore.SATProcessWS.CLS_AutomaticDownloadParameters_Info;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The tasks that take from or send to the central SAT Process service, served by its stand-in
    /// (stubs/SATProcessWS) on the port of the tests' configuration.
    /// </summary>
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// The task Parametros descarga WS as the monitor runs it (PerformDownloadParametersByWS):
        /// the limits of the central service are stored as the project's automatic download
        /// parameters (AutomaticDownloadParams), where the downloads read them.
        /// </summary>
        [Fact]
        public void ParametrosDescargaWS_StoresTheCentralServiceLimits()
        {
            const string key = "8255b18d-66da-40cf-94f2-2e8e6f87539b";
            string data = Path.Combine(Path.GetTempPath(), "SATProcessWS-" + Guid.NewGuid().ToString("N"));
            new StandIn.CLS_Store(data).Save("CLS_AutomaticDownloadParameters_Info", new List<Limits> { new Limits { Id = 1, LimiteCfdi = 150000, LimiteSolicitud = 200000, TotalDivisiones = 6 } });
            Run(() =>
            {
                using (ServiceHost host = StandIn.Program.Start(8660, data))
                    new CLS_PerformTask_BAL().PerformDownloadParametersByWS(new CLS_Task_Info { Key = key }, new ServerZeroCore.EntityObjects.CLS_Execution_Info { Key = key });

                IAutomaticDownloadParamsInfo stored = CLS_ServiceSettings.DownloadParametersByProjectId(1);
                Assert.Equal(new[] { 150000, 200000, 6, 1 }, new[] { stored.LimiteCfdi, stored.LimiteSolicitud, stored.TotalDivisiones, stored.ProjectId });
            });
            Directory.Delete(data, true);
        }
    }
}
