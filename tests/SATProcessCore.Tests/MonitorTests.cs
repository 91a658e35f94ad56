using System;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ConnectorSATCore.Tests;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.Properties;
using Tests.Common;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The service's monitor (CLS_MonitorSolicitudesSat_BAL, started as the service starts it) on a
    /// project its installs made on SQL Server's replacement, with the FIEL and the company of
    /// SATFixture, whose two CFDI of January 2024 SAT's stand-in serves.
    /// </summary>
    [Collection(MonitorCollection.Name)]
    public class MonitorTests : IClassFixture<SATFixture>
    {
        private readonly CLS_SqlServerFixture Sql;
        private readonly SATFixture SAT;

        public MonitorTests(CLS_SqlServerFixture Sql, SATFixture SAT)
        {
            this.Sql = Sql;
            this.SAT = SAT;
        }

        /// <summary>
        /// A download-center document of the period's CFDI (CD_CFDI, scheduled automatically) for
        /// the project: the monitor makes its user request, asks SAT for the period's metadata,
        /// downloads and imports them (gMetadatosSAT, the daily counts of SAT_CFDI_Diario) and counts
        /// them on the request; then it requests the CFDI, verifies, downloads, extracts and imports
        /// them into gMaestraSAT, and squares each day's metadata against its CFDI (CuadresDiarios).
        /// </summary>
        [Fact]
        public void ScheduledCfdiDocumentBringsThePeriodsCfdiIntoTheBooks()
        {
            // Under the runner Settings.Default gives its built-in address (SAT's), not the configuration's.
            var settings = (ClientSettingsSection)ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection("applicationSettings/SATProcessCore.Properties.Settings");
            Settings.Default["SolicitaDescargaServiceUrl"] = settings.Settings.Get("SolicitaDescargaServiceUrl").Value.ValueXml.InnerText;
            MonitorTasksTests.Run(Sql, initializer =>
            {
                CLS_MonitorSolicitudesSat_BAL monitor = null;
                try
                {
                    StoreFiel(SAT);

                    CLS_StandardSchedulingDocument scheduling = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(), new CLS_SchedulingCompanies_BAL(), "");
                    int document = scheduling.SaveSchedulingDocument(new CLS_SchedulingDocument_Info
                    {
                        DocumentKey = "CD_CFDI", ExecutionDate = SATProcessCore.Global.Funciones.GetDateTimeNow().AddMinutes(-1), ExecutionType = eExecutionType.UNICA, Automatic = true, ProcessAs = eProcessAs.ORDINARIA,
                        Companies = { new CLS_SchedulingCompanies_Info { CompanyId = 1, Rfc = SATFixture.Rfc, Company = "EMPRESA PRUEBA" } }
                    });
                    new CLS_DownloadCenterTemplateFields_BAL().Save(new CLS_DownloadCenterTemplateFields_Info
                    {
                        IdDocumentoProgramado = document, FechaInicial = new DateTime(2024, 1, 1), FechaFinal = new DateTime(2024, 1, 31, 23, 59, 59), TipoComprobante = "0", MetodoDescarga = eDownloadBy.WebService, DocumentKey = "CD_CFDI"
                    });

                    // Each task of the monitor pauses as TaskSettings.xml says, also once the monitor
                    // stops, and the test's domain unloads only when they wake: five seconds; each pass
                    // over the SAT requests first waits TiempoEspera (30 s): one second. The check of
                    // the documents' statuses keeps its minute, so that its saves wait less often on
                    // the monitor's other writers.
                    CLS_TaskConfiguration_BAL tasks = new CLS_TaskConfiguration_BAL();
                    CLS_ServiceTaskSetting_Info schedule = tasks.LoadFromFile();
                    schedule.TaskSettings.ForEach(x => x.SleepTime = x.TaskCode == SATProcessCore.EntityObjects.Enums.TaskCode.ScheduledDocumentStatus ? 60000 : 5000);
                    tasks.SaveToFile(schedule);
                    typeof(CLS_TaskConfiguration_BAL).GetField("_LastVerification", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, DateTime.MinValue); // read by every monitor for 5 minutes
                    monitor = new CLS_MonitorSolicitudesSat_BAL { Initializer = initializer };
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetField("TiempoEspera", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, 1000);
                    monitor.Start();
                    Stopwatch waited = Stopwatch.StartNew();
                    while (waited.Elapsed < TimeSpan.FromMinutes(10) && Query("SELECT Fecha FROM CuadresDiarios WHERE NUM_DOC > 0 AND EmitidasCFDI > 0").Rows.Count < 2)
                    {
                        Thread.Sleep(5000);
                    }

                    Assert.Equal(SATFixture.Uuids, Query("SELECT UUIDSAT FROM gMaestraSAT WHERE NUM_DOC > 0 ORDER BY UUIDSAT").Rows.Cast<DataRow>().Select(r => (string)r[0]));
                    Assert.Equal(new[] { "2024-01-11|1|1|0", "2024-01-12|1|1|0" }, Query("SELECT Fecha, EmitidasMeta, EmitidasCFDI, DiferenciaEmitidasMetaVsCFDI FROM CuadresDiarios WHERE NUM_DOC > 0 AND EmitidasMeta + EmitidasCFDI > 0 ORDER BY Fecha")
                        .Rows.Cast<DataRow>().Select(r => string.Format("{0:yyyy-MM-dd}|{1}|{2}|{3}", r[0], Convert.ToInt32(r[1]), Convert.ToInt32(r[2]), Convert.ToInt32(r[3]))));
                    Assert.Equal(SATFixture.Uuids, Query("SELECT UUID FROM gMetadatosSAT WHERE NUM_DOC > 0 ORDER BY UUID").Rows.Cast<DataRow>().Select(r => (string)r[0]));
                    Assert.Equal(new[] { "2024-01-11|1", "2024-01-12|1" }, Query("SELECT Fecha, Cantidad FROM SAT_CFDI_Diario WHERE NUM_DOC > 0 AND Cantidad > 0 ORDER BY Fecha").Rows.Cast<DataRow>()
                        .Select(r => string.Format("{0:yyyy-MM-dd}|{1}", r[0], Convert.ToInt32(r[1]))));
                    DataRow request = Query("SELECT IdInterno, CheckMetadatos, TotalComprobantes FROM SolicitudUsuario WHERE NUM_DOC > 0 AND ScheduledDocumentID = " + document).Rows.Cast<DataRow>().Single();
                    Assert.True(Convert.ToBoolean(request["CheckMetadatos"]));
                    Assert.Equal(2, Convert.ToInt32(request["TotalComprobantes"]));
                    Assert.Equal(new[] { "Metadatos|" + request["IdInterno"], "CFDI|" + request["IdInterno"] },
                        Query("SELECT TipoSolicitud, IdSolicitudUsuario FROM SATProcessRequest WHERE NUM_DOC > 0 ORDER BY NUM_DOC").Rows.Cast<DataRow>().Select(r => r[0] + "|" + r[1]));

                    // The count of the period's CFDI, as the monitor runs it for a project that is
                    // not automatic, records one more request of them, with no parent (""). None of
                    // the user request's requests is divided, also once another project's requests
                    // were asked for (a database of a server of its own, whose installs have not
                    // made the book yet).
                    var requests = new SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL(GLOBAL.CONFIG.SystemConnectionString);
                    var count = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info
                    {
                        IdInterno = (string)request["IdInterno"], Fecha = DateTime.Now, FechaInicial = new DateTime(2024, 1, 1), FechaFinal = new DateTime(2024, 1, 31, 23, 59, 59),
                        TipoComprobante = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos
                    };
                    Assert.Equal(1, requests.StartConteoComprobantes(count));
                    var userRequest = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo { IdSolicitudUsuario = (string)request["IdInterno"] };
                    Assert.Equal(0, requests.GetCantidadSolicitudesDivididasBySolicitud(userRequest));
                    using (CLS_SqlServerFixture other = new CLS_SqlServerFixture())
                    {
                        Assert.ThrowsAny<Exception>(() => requests.GetSolicitudesByProject(2, other.ConnectionString(CLS_SqlServerFixture.DbSystem)));
                    }
                    Assert.Equal(0, requests.GetCantidadSolicitudesDivididasBySolicitud(userRequest));

                    // Over the limit of CFDIs of one SAT request the count splits the period in date
                    // ranges, each a request of its own; with the book of the requests gone, the
                    // count fails rather than pass as done.
                    int limit = CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT;
                    CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT = 1;
                    try
                    {
                        Query("DROP TABLE SATProcessRequest");
                        Assert.Contains("SATProcessRequest", Assert.ThrowsAny<Exception>(() => requests.StartConteoComprobantes(count)).Message);
                    }
                    finally
                    {
                        CLS_EnvioSolicitudUsuario._LimiteCFDIsSAT = limit;
                    }
                }
                finally
                {
                    monitor?.Stop();
                }
            });
        }

        private static DataTable Query(string Sql)
        {
            return SqlHelper.ExecuteDatatable(Sql, GLOBAL.CONFIG.SystemConnectionString);
        }

        /// <summary>
        /// The project's FIEL, stored as its screen (ANBF) stores it: the document and its files.
        /// </summary>
        internal static void StoreFiel(SATFixture SAT)
        {
            string cer = Path.Combine(SAT.Folder, SATFixture.Rfc + ".cer");
            string key = Path.Combine(SAT.Folder, SATFixture.Rfc + ".key");
            File.WriteAllBytes(cer, SAT.Cer);
            File.WriteAllBytes(key, SAT.Key);
            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(cer);
            int id = new CLS_FielTemporal_DAL().Insert(new CLS_FielTemporalInfo { RutaCertificado = cer, RutaKey = key, ClavePrivada = SATFixture.Password, RFC = SATFixture.Rfc, ValidoDe = certificate.NotBefore, ValidoHasta = certificate.NotAfter });
            int book = new CLS_Book().GetBook(CLS_FielTemporal_DAL.BookName).Id;
            CLS_FileFieldAttachmentBAL attachments = new CLS_FileFieldAttachmentBAL();
            attachments.SaveFile(book, "E", id, CLS_FielTemporalInfo.FieldNames.RutaCertificado, Path.GetFileName(cer), SAT.Cer);
            attachments.SaveFile(book, "E", id, CLS_FielTemporalInfo.FieldNames.RutaKey, Path.GetFileName(key), SAT.Key);
        }
    }

    /// <summary>
    /// The monitor's run on a replacement of its own, whose project its installs make once, run
    /// alone as the tests of the shared replacement are.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class MonitorCollection : ICollectionFixture<CLS_SqlServerFixture>
    {
        public const string Name = "SQL Server (monitor)";
    }
}
