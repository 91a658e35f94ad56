using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ConnectorSATCore.Tests;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using SATProcessCore.Properties;
using Tests.Common;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The monitor's download center and scheduled tasks on SQL Server's replacement, each run as
    /// the monitor runs it, for the project of Permisos.cfg whose books the installs made
    /// (ChkAuditaNET, ChkSATProcess, CHKAuditaNET) with the company AAA010101AAA, the service user
    /// signed in by the service's initializer.
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public partial class MonitorTasksTests : IClassFixture<SATFixture>
    {
        private static readonly HashSet<CLS_SqlServerFixture> Installed = new HashSet<CLS_SqlServerFixture>();
        private readonly CLS_SqlServerFixture Sql;
        private readonly SATFixture SAT;

        public MonitorTasksTests(CLS_SqlServerFixture Sql, SATFixture SAT)
        {
            this.Sql = Sql;
            this.SAT = SAT;
        }

        private static DataTable Query(string Sql)
        {
            return SqlHelper.ExecuteDatatable(Sql, GLOBAL.CONFIG.SystemConnectionString);
        }

        private void Run(Action Job)
        {
            Run(Sql, initializer => Job());
        }

        /// <summary>
        /// Runs Job as the service does it on the replacement Sql: Permisos.cfg written as the
        /// service writes it, the service user signed in by the service's initializer (handed to
        /// Job), the project's books installed once for the replacement.
        /// </summary>
        internal static void Run(CLS_SqlServerFixture Sql, Action<CLS_Initializer_BAL> Job)
        {
            ServiceSignInTests.SetEncryptionKey();
            if (!Installed.Contains(Sql)) Sql.AddUser("MON", "monitor", "Clave.9", "Usuario del monitor");
            string permissions = Path.Combine(CLS_ProjectPermissionFile_DAL.Directory, "Permisos.cfg");
            byte[] shipped = File.ReadAllBytes(permissions);
            try
            {
                using (Sql.UseConfig())
                {
                    Assert.True(new CLS_ProjectPermissionFile_DAL().Save(new ProjectPermission { UserInitials = "MON",
                        Projects = { new Project { Id = 1, Name = "Pruebas", Key = "PRUEBAS", EbookConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem),
                            PasswordConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbPass), EstuderConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbEstuder) } } }));
                    CLS_Initializer_BAL initializer = new CLS_Initializer_BAL(Resources.ConfigMonitorSatFileName);
                    initializer.OnSATProcessPortChange += (sender, e) => { };
                    Assert.True(initializer.Verify());
                    if (!Installed.Contains(Sql))
                    {
                        // The books' wait form installs WinForms' SynchronizationContext on this thread, to which Mono's HttpWebRequest
                        // then posts the completions of the job's synchronous WCF calls while the thread waits in them: the test's own is put back.
                        SynchronizationContext context = SynchronizationContext.Current;
                        new ChkAuditaNET().ExecuteAssemblyBookStructure();
                        new ChkSATProcess().ExecuteAssemblyBookStructure();
                        new CHKAuditaNET { EBookConnectionString = GLOBAL.CONFIG.SystemConnectionString, PasswordConnectionString = GLOBAL.CONFIG.PassConnectionString, EstuderConnectionString = GLOBAL.CONFIG.EstuderConnectionString, ProjectID = 1 }.ExecuteAssemblyBookStructure();
                        CLS_AssemblyStructure.VerifyBook(new CLS_CompaniaBAL().GetCompanyInfoBookStructure("Guardata"), GLOBAL.CONFIG.SystemConnectionString);
                        if (new CLS_CompaniaBAL().GetCompaniaInfo() == null)
                            LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks.CLS_CompaniaDAL.BookName,
                                new List<CLS_FieldValues> { new CLS_FieldValues("Rfc", SATFixture.Rfc), new CLS_FieldValues("RazonSocial", "EMPRESA PRUEBA") }, null, GLOBAL.CONFIG.SystemConnectionString);
                        SynchronizationContext.SetSynchronizationContext(context);
                        Installed.Add(Sql);
                    }
                    Job(initializer);
                }
            }
            finally
            {
                // A task the job started may still be reading the file (the daily squares' fill of
                // missing periods runs after their log): the write waits for it a few seconds.
                for (int i = 0; ; i++)
                    try { File.WriteAllBytes(permissions, shipped); break; }
                    catch (IOException) when (i < 20) { Thread.Sleep(500); }
            }
        }

        /// <summary>
        /// A CD_CFDI document of the company, active since a minute ago, with the period of its
        /// template and, when given, the UUIDs to download (as the missing-CFDI check stores them).
        /// </summary>
        private static int Schedule(bool Automatic, DateTime Start, DateTime End, params string[] Uuids)
        {
            return Schedule("CD_CFDI", Automatic, Start, End, eDownloadBy.NA, Uuids);
        }

        private static int Schedule(string Key, bool Automatic, DateTime Start, DateTime End, eDownloadBy Method, params string[] Uuids)
        {
            var standard = new CLS_StandardSchedulingDocument(new CLS_SchedulingDocument_BAL(""), new CLS_SchedulingCompanies_BAL(""), "");
            var document = new CLS_SchedulingDocument_Info
            {
                Automatic = Automatic, Manual = !Automatic, DocumentKey = Key, ExecutionDate = SATProcessCore.Global.Funciones.GetDateTimeNow().AddMinutes(-1),
                ExecutionType = Automatic ? eExecutionType.RECURRENTE : eExecutionType.UNICA, ProcessAs = eProcessAs.RELLENO_DIARIO,
                Status = eStatus.TOSTART, DownloadStatus = eStatus.TOSTART, VerificationStatus = eStatus.TOSTART,
                Companies = { new CLS_SchedulingCompanies_Info { CompanyId = 1, Company = "Pruebas", Rfc = SATFixture.Rfc, Status = eStatus.TOSTART, DownloadStatus = eStatus.TOSTART, VerificationStatus = eStatus.TOSTART } }
            };
            document.Id = standard.SaveSchedulingDocument(document);
            int fields = new CLS_DownloadCenterTemplateFields_BAL("").Save(new CLS_DownloadCenterTemplateFields_Info { IdDocumentoProgramado = document.Id, FechaInicial = Start, FechaFinal = End,
                TipoDocumento = Key, TipoComprobante = "0", MetodoDescarga = Method, CriterioDescarga = Uuids.Length > 0 ? "1" : "0" });
            if (Uuids.Length > 0) new CLS_UUIDToDownload_BAL("").BulkInsertUUIDs(fields, Uuids.ToList());
            return document.Id;
        }

        /// <summary>
        /// A CFDI the company issued on Day (series A, folio Folio), its XML written to Folder.
        /// </summary>
        private static string Cfdi(string Folder, string Uuid, DateTime Day, string Folio)
        {
            string file = Path.Combine(Folder, Uuid + ".xml");
            File.WriteAllText(file, string.Format("<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" Version=\"4.0\" Serie=\"A\" Folio=\"{3}\" Fecha=\"{0:yyyy-MM-dd}T10:00:00\" " +
                "SubTotal=\"200.00\" Moneda=\"MXN\" Total=\"232.00\" TipoDeComprobante=\"I\" LugarExpedicion=\"64000\"><cfdi:Emisor Rfc=\"{1}\" Nombre=\"EMPRESA PRUEBA\" RegimenFiscal=\"601\"/>" +
                "<cfdi:Receptor Rfc=\"XAXX010101000\" Nombre=\"PUBLICO EN GENERAL\" UsoCFDI=\"S01\"/><cfdi:Conceptos><cfdi:Concepto ClaveProdServ=\"01010101\" Cantidad=\"1\" ClaveUnidad=\"H87\" " +
                "Descripcion=\"Producto\" ValorUnitario=\"200.00\" Importe=\"200.00\"/></cfdi:Conceptos><cfdi:Complemento><tfd:TimbreFiscalDigital Version=\"1.1\" UUID=\"{2}\" " +
                "FechaTimbrado=\"{0:yyyy-MM-dd}T10:01:00\" RfcProvCertif=\"SAT970701NN3\" SelloCFD=\"c2VsbG8=\" NoCertificadoSAT=\"30001000000400002495\" SelloSAT=\"c2VsbG9TQVQ=\"/></cfdi:Complemento></cfdi:Comprobante>",
                Day, SATFixture.Rfc, Uuid, Folio));
            return file;
        }

        /// <summary>
        /// Imports the XML of Folder into the project's books (gMaestraSAT) with the CFDI import
        /// of the service's CFDI requests (ImportCFDI's CLS_ImportCFDI), as issued CFDI.
        /// </summary>
        private static void Import(string Folder)
        {
            Assert.Equal("", new ImportCFDI.BusinessLayer.CLS_ImportCFDI(GLOBAL.CONFIG.SystemConnectionString, "AuditaNET", 1, false) { ProductName = ImportCFDI.BusinessLayer.CLS_ImportCFDI.Product.SAT }
                .ImportCFDI(Folder, new ReaderCFDI.Loader.LoaderSettingsDto { ImportType = ReaderCFDI.Import.TypesEnums.TypeImport.ImportarXML, KeepFiles = true, RFCCompany = SATFixture.Rfc, User = "MON", Emitidos = true }));
        }

        /// <summary>
        /// The download center's pass (ExecuteDownloadCenterTask) starts each active document: one
        /// scheduled automatically records the user request that first asks SAT for the period's
        /// metadata; one scheduled manually (as the missing-CFDI check makes them) records the
        /// request of the CFDI at once; one by UUID logs each step (LogUUIDs) and stops where the
        /// project has no FIEL stored, leaving its UUID to download.
        /// </summary>
        [Fact]
        public void DownloadCenter_StartsTheScheduledDocuments()
        {
            Run(() =>
            {
                int automatic = Schedule(true, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31, 23, 59, 59));
                int manual = Schedule(false, new DateTime(2024, 2, 1), new DateTime(2024, 2, 29, 23, 59, 59));
                int byUuid = Schedule(false, new DateTime(2024, 1, 10), new DateTime(2024, 1, 10, 23, 59, 59), SATFixture.Uuids[0]);

                // The monitor's pass, with its pause after the pass cut short.
                string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "svcTasks" + Guid.NewGuid().ToString("N"))).FullName;
                var tasks = new CLS_TaskConfiguration_BAL(folder);
                tasks.SaveToFile(new CLS_ServiceTaskSetting_Info { TaskSettings = { new CLS_TaskConfiguration_Info(TaskCode.DownloadCenter, new DateTime(2000, 1, 1), new DateTime(2000, 1, 1, 23, 59, 59), 10) } });
                var monitor = new CLS_MonitorSolicitudesSat_BAL();
                typeof(CLS_MonitorSolicitudesSat_BAL).GetField("TaskConfigurationBAL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, tasks);
                typeof(CLS_MonitorSolicitudesSat_BAL).GetMethod("ExecuteDownloadCenterTask", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, null);
                // The download by UUID runs in the background.
                for (int i = 0; i < 120 && Query("SELECT 1 FROM SchedulingCompanies WHERE SchedulingDocumentId = " + byUuid + " AND EndDate IS NOT NULL").Rows.Count == 0; i++) Thread.Sleep(500);
                Directory.Delete(folder, true);

                DataTable requests = Query("SELECT ScheduledDocumentID, InternalStatus FROM SolicitudUsuario WHERE IsScheduled = 1 ORDER BY ScheduledDocumentID");
                Assert.Equal(new[] { automatic + ":2", manual + ":3" }, requests.Rows.Cast<DataRow>().Select(x => Convert.ToInt32(x[0]) + ":" + Convert.ToInt32(x[1])));
                Assert.Equal(new[] { 1, 1 }, new[] { automatic, manual }.Select(x => Convert.ToInt32(Query("SELECT Status FROM SchedulingDocument WHERE NUM_DOC = " + x).Rows[0][0])));

                DataRow company = Query("SELECT Status, Information FROM SchedulingCompanies WHERE SchedulingDocumentId = " + byUuid).Rows[0];
                Assert.Equal((int)eStatus.PARTIAL_FINISHED, Convert.ToInt32(company["Status"]));
                Assert.Equal("No se pudieron procesar 1 de 1 UUIDs.", company["Information"]);
                Assert.Equal(new[] { "Iniciando proceso de descarga de UUIDs [AAA010101AAA]", "Recuperando lista UUIDs [AAA010101AAA]", "Descargando UUIDs [AAA010101AAA]", "Proceso de descarga [AAA010101AAA]" },
                    Query("SELECT DescriptionStep FROM LogUUIDs WHERE SchedulingDocumentId = " + byUuid + " ORDER BY NUM_DOC").Rows.Cast<DataRow>().Select(x => (string)x[0]));
                Assert.Equal(false, Query("SELECT IsDownloaded FROM UUIDToDownload WHERE UUID = '" + SATFixture.Uuids[0] + "'").Rows[0][0]);
            });
        }

        /// <summary>
        /// The task Repaso diario of DownloadServiceSettings.xml as the monitor runs it (the daily
        /// reconciliation, then the missing-CFDI check on its result): a CFDI whose metadata the
        /// project imported (its own import of a metadata file) and whose XML it lacks leaves its
        /// day unreconciled, is listed missing, and gets a manual document of the download center
        /// that downloads it by UUID.
        /// </summary>
        [Fact]
        public void RepasoDiario_SchedulesTheMissingCFDI()
        {
            Run(() =>
            {
                const string uuid = "00000009-0000-4000-8000-000000000009";
                DateTime lastMonth = SATProcessCore.Global.Funciones.GetDateTimeNow().AddMonths(-1);
                DateTime day = new DateTime(lastMonth.Year, lastMonth.Month, 10);
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
                File.WriteAllText(file, "Uuid~RfcEmisor~NombreEmisor~RfcReceptor~NombreReceptor~RfcPac~FechaEmision~FechaCertificacionSat~Monto~EfectoComprobante~Estatus~FechaCancelacion\r\n" +
                    string.Format("{0}~{1}~EMPRESA PRUEBA~XAXX010101000~PUBLICO EN GENERAL~SAT970701NN3~{2:yyyy-MM-dd} 10:00:00~{2:yyyy-MM-dd} 10:01:00~116.00~I~1~\r\n", uuid, SATFixture.Rfc, day));
                new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_MetadatosSAT_BAL(GLOBAL.CONFIG.SystemConnectionString)
                    .ImportMetadata(new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_AnalisisMetadatos(GLOBAL.CONFIG.SystemConnectionString).FileToTable2(file), 1);
                File.Delete(file);

                const string key = "7753e986-a80f-4cfb-bbac-32e81e1356d4";
                CLS_PerformTask_BAL task = new CLS_PerformTask_BAL();
                var squares = task.PerformDailySquares(key, new ServerZeroCore.EntityObjects.CLS_Execution_Info { Key = key });
                var filling = task.PerformFillMissingPeriods(squares, "FILL_MISSING_PERIODS");

                Assert.True(squares.Success);
                DataRow square = Query(string.Format("SELECT EmitidasMeta, EmitidasCFDI, Estatus FROM CuadresDiarios WHERE Fecha = '{0:yyyy-MM-dd}'", day)).Rows[0];
                Assert.Equal(new[] { 1, 0, 0 }, square.ItemArray.Select(Convert.ToInt32));
                Assert.Contains(uuid, Query("SELECT UUID FROM CFDIsFaltantes").Rows.Cast<DataRow>().Select(x => (string)x[0]));
                Assert.True(filling.Success);
                DataRow scheduled = Query("SELECT D.Manual, D.DocumentKey, F.CriterioDescarga FROM UUIDToDownload U INNER JOIN DownloadCenterTemplateFields F ON F.NUM_DOC = U.DownloadCenterTemplateFieldId " +
                    "INNER JOIN SchedulingDocument D ON D.NUM_DOC = F.IdDocumentoProgramado WHERE U.UUID = '" + uuid + "'").Rows[0];
                Assert.Equal(new object[] { true, "CD_CFDI", "1" }, scheduled.ItemArray);
            });
        }

        /// <summary>
        /// The monitor's check of cancelled CFDI (ExecuteVerificationCancellationsTask) runs a
        /// CD_VERIFICACION_CANCELADOS document of today: it asks SAT for the metadata of the
        /// document's month and logs in BitacoraCanceladosSAT the CFDI of the books (imported into
        /// gMaestraSAT, with its series and folio) that SAT holds cancelled, with its cancellation date.
        /// </summary>
        [Fact]
        public void VerificacionCancelados_LogsTheCfdiSatHoldsCancelled()
        {
            const string uuid = "00000011-0000-4000-8000-000000000011";
            DateTime month = SATProcessCore.Global.Funciones.GetDateTimeNow().AddMonths(-3), day = new DateTime(month.Year, month.Month, 5);
            string cancelled = Path.Combine(SAT.Folder, "cfdi", "Cancelados.txt"), books = Directory.CreateDirectory(Path.Combine(SAT.Folder, "libros" + Guid.NewGuid().ToString("N"))).FullName;
            File.Copy(Cfdi(books, uuid, day, "11"), Path.Combine(SAT.Folder, "cfdi", uuid + ".xml"));
            File.WriteAllText(cancelled, string.Format("{0}|{1:yyyy-MM-dd}T12:00:00\n", uuid, day.AddDays(2)));
            Run(() =>
            {
                // The project's FIEL, as ANBF stores it, for the requests to SAT.
                MonitorTests.StoreFiel(SAT);
                try
                {
                    Import(books);
                    int document = Schedule("CD_VERIFICACION_CANCELADOS", false, new DateTime(day.Year, day.Month, 1), new DateTime(day.Year, day.Month, 1).AddMonths(1).AddSeconds(-1), eDownloadBy.WebService);

                    // The monitor's pass, with its pause after the pass cut short; the document runs in the background.
                    string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "svcTasks" + Guid.NewGuid().ToString("N"))).FullName;
                    var tasks = new CLS_TaskConfiguration_BAL(folder);
                    tasks.SaveToFile(new CLS_ServiceTaskSetting_Info { TaskSettings = { new CLS_TaskConfiguration_Info(TaskCode.CanceledVerification, new DateTime(2000, 1, 1), new DateTime(2000, 1, 1, 23, 59, 59), 10) } });
                    var monitor = new CLS_MonitorSolicitudesSat_BAL();
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetField("TaskConfigurationBAL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, tasks);
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetField("MonitoringTokenSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(monitor, new CancellationTokenSource());
                    typeof(CLS_MonitorSolicitudesSat_BAL).GetMethod("ExecuteVerificationCancellationsTask", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, null);
                    for (int i = 0; i < 240 && Convert.ToInt32(Query("SELECT Status FROM SchedulingDocument WHERE NUM_DOC = " + document).Rows[0][0]) < (int)eStatus.FINISHED; i++) Thread.Sleep(500);
                    Directory.Delete(folder, true);

                    Assert.Equal((int)eStatus.FINISHED, Convert.ToInt32(Query("SELECT Status FROM SchedulingCompanies WHERE SchedulingDocumentId = " + document).Rows[0][0]));
                    DataRow logged = Assert.Single(Query("SELECT Serie, Folio, RFCEmisor, FechaCancelacion, SchedulingDocumentId FROM BitacoraCanceladosSAT WHERE NUM_DOC > 0 AND UUID = '" + uuid + "'").Rows.Cast<DataRow>());
                    Assert.Equal("A|11|" + SATFixture.Rfc + "|" + day.AddDays(2).AddHours(12) + "|" + document, string.Join("|", logged["Serie"], logged["Folio"], logged["RFCEmisor"], (DateTime)logged["FechaCancelacion"], Convert.ToInt32(logged["SchedulingDocumentId"])));
                }
                finally
                {
                    Query("DELETE FROM Aud_FielTemporal");
                    File.Delete(cancelled);
                    File.Delete(Path.Combine(SAT.Folder, "cfdi", uuid + ".xml"));
                }
            });
        }
    }
}
