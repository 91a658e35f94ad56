extern alias SATProcessWSStandIn;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using ConnectorSATCore.Tests;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.PROCNASA;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.Global;
using ServerZeroCore.EntityObjects;
using Xunit;

namespace SATProcessCore.Tests
{
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// The tasks Cuadres Globales and Cierres Mensuales of DownloadServiceSettings.xml as the
        /// monitor runs them: two CFDI of last month imported into gMaestraSAT with their metadata
        /// (gMetadatosSAT) give the month's square (CuadresGlobales_AUD: counts and totals matching,
        /// closed), its log row (BitacoraCuadre_AUD) and the squares sent to the central service's
        /// stand-in (PerformCierre's full squares); the monthly closings then
        /// close last month with its totals (GlobalClosings), once.
        /// </summary>
        [Fact]
        public void CuadresGlobales_SquareLastMonthAndCierresMensualesCloseIt()
        {
            DateTime month = SATProcessCore.Global.Funciones.GetDateTimeNow().AddMonths(-1), day = new DateTime(month.Year, month.Month, 7);
            string books = Directory.CreateDirectory(Path.Combine(SAT.Folder, "libros" + Guid.NewGuid().ToString("N"))).FullName, metadata = Path.Combine(books, "metadatos.txt");
            string[] uuids = { "00000021-0000-4000-8000-000000000021", "00000022-0000-4000-8000-000000000022" };
            File.WriteAllText(metadata, "Uuid~RfcEmisor~NombreEmisor~RfcReceptor~NombreReceptor~RfcPac~FechaEmision~FechaCertificacionSat~Monto~EfectoComprobante~Estatus~FechaCancelacion\r\n" + string.Concat(uuids.Select((x, i) =>
                string.Format("{0}~{1}~EMPRESA PRUEBA~XAXX010101000~PUBLICO EN GENERAL~SAT970701NN3~{2:yyyy-MM-dd} 10:00:00~{2:yyyy-MM-dd} 10:01:00~232.00~I~1~\r\n", x, SATFixture.Rfc, day.AddDays(i)))));
            string central = Path.Combine(Path.GetTempPath(), "SATProcessWS-" + Guid.NewGuid().ToString("N"));
            Run(() =>
            {
                // Last month holds only these metadata (the other tests' have no CFDI).
                Query(string.Format("DELETE FROM gMetadatosSAT WHERE YEAR(FechaEmision) = {0} AND MONTH(FechaEmision) = {1}", month.Year, month.Month));
                new CLS_MetadatosSAT_BAL(GLOBAL.CONFIG.SystemConnectionString).ImportMetadata(new CLS_AnalisisMetadatos(GLOBAL.CONFIG.SystemConnectionString).FileToTable2(metadata), 1);
                File.Delete(metadata);
                Cfdi(books, uuids[0], day, "21");
                Cfdi(books, uuids[1], day.AddDays(1), "22");
                Import(books);

                var task = CLS_ServiceSettings.ConfigurationInfo.Tasks.Find(x => x.ProcessType == eProcessType.Cuadres_Globales);
                var execution = new CLS_Execution_Info { Key = task.Key };
                using (ServiceHost host = SATProcessWSStandIn::SATProcessWS.Program.Start(8660, central))
                {
                    new CLS_PerformTask_BAL().PerformCierre(task, execution, false);
                }

                DataRow square = Query(string.Format("SELECT Metadatos, CFDI, TotalMetadatos, TotalCFDI, Cerrado FROM CuadresGlobales_AUD WHERE NUM_DOC > 0 AND Anio = {0} AND NumeroMes = {1}", month.Year, month.Month)).Rows.Cast<DataRow>().Single();
                Assert.Equal("2|2|464|464|True", string.Join("|", square.ItemArray.Select(x => x is bool ? x : Convert.ToInt32(x))));
                DataRow log = Query(string.Format("SELECT Metadatos, CFDI, Cuadrado, Resultado FROM BitacoraCuadre_AUD WHERE NUM_DOC > 0 AND Anio = {0} AND Mes LIKE '{1:00}.%'", month.Year, month.Month)).Rows.Cast<DataRow>().Single();
                Assert.Equal("2|2|True|Ok", string.Join("|", log.ItemArray.Select(x => x is string || x is bool ? x : Convert.ToInt32(x))));
                Assert.Contains("|" + month.Year + "|" + month.Month + "|", File.ReadAllText(Directory.GetFiles(central, "CuadresGlobales*").Single()));
                Directory.Delete(central, true);

                // The monthly closings of the monitored project, checked from the first of the month (its DaysOfMonth).
                CLS_ServiceSettings.ProjectsMonitored[1] = new ProjectSettings(1, CLS_ServiceSettings.PathExecute, GLOBAL.CONFIG.SystemConnectionString, CLS_ServiceSettings.CentralConnectionString);
                try
                {
                    var closing = new CLS_CierreMensual(CLS_ServiceSettings.CentralConnectionString) { DiaVerificacion = 1 };
                    closing.VerificarCierresMensuales();
                    closing.VerificarCierresMensuales(); // a month with its closing is left as it is
                }
                finally
                {
                    CLS_ServiceSettings.ProjectsMonitored.Remove(1); // the monitor's test monitors its own
                }
                string closings = string.Format("SELECT ProjectID, ProjectName, TotalCFDI, TotalMetadata, IsClosed FROM GlobalClosings WHERE NUM_DOC > 0 AND ClosedYear = {0} AND ClosedMonth = {1}", month.Year, month.Month);
                Assert.Equal("1|Pruebas|464|464|True", string.Join("|", Query(closings).Rows.Cast<DataRow>().Single().ItemArray.Select(x => x is string || x is bool ? x : Convert.ToInt32(x))));
            });
        }
    }
}
