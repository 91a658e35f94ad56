extern alias SATProcessWSStandIn;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.AutomaticDownloadParams;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.SATWSProcess;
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

        /// <summary>
        /// The lightweight squares of the task Cuadres Globales, as the task runs them after the
        /// full ones (PerformCierre in lightweight mode): the month's CFDI that SAT counted by day
        /// (SAT_CFDI_Diario, issued and received) against the CFDI of gMaestraSAT, stored in
        /// CuadresGlobalesLigeros_AUD, logged in BitacoraCuadreLigero_AUD and sent to the central service.
        /// </summary>
        [Fact]
        public void CuadresGlobalesLigeros_SquareSatDailyCountsAgainstTheCfdi()
        {
            const string key = "178cb3b0-9b6c-41d0-bd45-da5d8a59c301";
            DateTime day = new DateTime(2023, 5, 3);
            string data = Path.Combine(Path.GetTempPath(), "SATProcessWS-" + Guid.NewGuid().ToString("N"));
            string books = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "libros" + Guid.NewGuid().ToString("N"))).FullName;
            Cfdi(books, "00000031-0000-4000-8000-000000000031", day, "31");
            Cfdi(books, "00000032-0000-4000-8000-000000000032", day, "32");
            Run(() =>
            {
                Import(books);
                CLS_SatCfdiDiario_BAL daily = new CLS_SatCfdiDiario_BAL("");
                daily.Save(new CLS_SatCfdiDiarioInfo { Fecha = day, TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitidos, Cantidad = 2 });
                daily.Save(new CLS_SatCfdiDiarioInfo { Fecha = day.AddDays(1), TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibidos, Cantidad = 1 });

                using (ServiceHost host = StandIn.Program.Start(8660, data))
                    new CLS_PerformTask_BAL().PerformCierre(new CLS_Task_Info { Key = key }, new ServerZeroCore.EntityObjects.CLS_Execution_Info { Key = key }, true);

                DataRow square = Query("SELECT Metadatos, CFDI, CuadraCantidad, Cerrado FROM CuadresGlobalesLigeros_AUD WHERE NUM_DOC > 0 AND Anio = 2023 AND NumeroMes = 5 AND ProjectId = 1").Rows[0];
                Assert.Equal(new[] { 3, 2, 0, 0 }, square.ItemArray.Select(Convert.ToInt32));
                DataRow log = Query("SELECT Resultado, Metadatos, CFDI, Cuadrado FROM BitacoraCuadreLigero_AUD WHERE NUM_DOC > 0 AND Anio = 2023 AND Mes = '05. Mayo' AND ProjectId = 1").Rows[0];
                Assert.Equal("Ok|3|2|False", string.Join("|", log["Resultado"], Convert.ToInt32(log["Metadatos"]), Convert.ToInt32(log["CFDI"]), Convert.ToBoolean(log["Cuadrado"])));
                Assert.Contains(new StandIn.CLS_Store(data).Load<string>("CuadresGlobalesLigeros"), x => x.Contains("|1|2023|5|05. Mayo|"));
            });
            Directory.Delete(books, true);
            Directory.Delete(data, true);
        }
    }
}
