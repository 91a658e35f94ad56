using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ConnectorSATCore.Tests;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer;
using Tests.Common;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The SAT request screens run as a user starts them (AuditaNET.exe USER PASS CODE [params],
    /// through CLS_Execute.Start) on a project that its installs made on SQL Server's replacement:
    /// AuditaNET's (ChkAuditaNET) and the SAT requests' (ChkSATProcess, CHKAuditaNET), with the
    /// company AAA010101AAA. SAT's stand-in serves the two CFDI that company issued in January 2024
    /// (the FIEL and the CFDI of SATFixture).
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class SATRequestsTests : IClassFixture<SATFixture>
    {
        private const string Login = "solicitudes";
        private const string Password = "Clave.5";

        private static CLS_SqlServerFixture Installed;
        private static bool FielStored;

        private readonly CLS_SqlServerFixture Sql;
        private readonly SATFixture SAT;

        public SATRequestsTests(CLS_SqlServerFixture Sql, SATFixture SAT)
        {
            this.Sql = Sql;
            this.SAT = SAT;
        }

        /// <summary>
        /// The user and the project, once for the replacement the collection shares; the user
        /// signed in on it, as the program's start leaves it.
        /// </summary>
        private void Install()
        {
            if (Installed != Sql) Sql.AddUser("SOL", Login, Password, "Usuario de solicitudes");
            CLS_Execute execute = new CLS_Execute();
            execute.LoadConfig();
            execute.Login(Login, Password);
            if (Installed == Sql) return;
            new ChkAuditaNET().ExecuteAssemblyBookStructure();
            new ChkSATProcess().ExecuteAssemblyBookStructure();
            new CHKAuditaNET { EBookConnectionString = GLOBAL.CONFIG.SystemConnectionString, PasswordConnectionString = GLOBAL.CONFIG.PassConnectionString, EstuderConnectionString = GLOBAL.CONFIG.EstuderConnectionString, ProjectID = 1 }.ExecuteAssemblyBookStructure();
            // The company's book, as Guardata's install makes it, with the company a user records in it.
            CLS_AssemblyStructure.VerifyBook(new CLS_CompaniaBAL().GetCompanyInfoBookStructure("Guardata"), GLOBAL.CONFIG.SystemConnectionString);
            if (new CLS_CompaniaBAL().GetCompaniaInfo() == null)
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks.CLS_CompaniaDAL.BookName,
                    new List<CLS_FieldValues> { new CLS_FieldValues("Rfc", SATFixture.Rfc), new CLS_FieldValues("RazonSocial", "EMPRESA PRUEBA") }, null, GLOBAL.CONFIG.SystemConnectionString);
            Installed = Sql;
            FielStored = false;
        }

        /// <summary>
        /// Starts AuditaNET.exe with the option and its parameters as the user; Fill, when given,
        /// acts once on the first screen shown. Each form shown is closed once its loading thread
        /// is done; returns them, each with its title and message.
        /// </summary>
        private static List<Tuple<Form, string>> Start(string Option, Action<Form> Fill, params string[] Parameters)
        {
            List<Tuple<Form, string>> closed = new List<Tuple<Form, string>>();
            // Mono's HttpWebRequest now and then posts its completion to the caller's
            // SynchronizationContext: on the screen's thread, blocked in SAT's download (a synchronous
            // WCF call), that hangs the call until its timeout. The downloads run without one.
            WindowsFormsSynchronizationContext.AutoInstall = Option != "ANRG" && Option != "ANDA";
            if (!WindowsFormsSynchronizationContext.AutoInstall) System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is DevExpress.XtraWaitForm.WaitForm));
                    if (top == null || Screens.Loading(top) || Working(top)) return;
                    if (Fill != null && Screens.Message(top) == null)
                    {
                        Action<Form> fill = Fill;
                        Fill = null;
                        fill(top);
                        return;
                    }
                    closed.Add(Tuple.Create(top, top.Text + "|" + Screens.Message(top)));
                    top.Close();
                };
                closer.Start();
                try
                {
                    new CLS_Execute().Start(new[] { Login, Password, Option }.Concat(Parameters).ToArray());
                }
                finally
                {
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                }
            }
            return closed;
        }

        /// <summary>
        /// Whether the screen's check still runs (its timer1 ticks until it is done; an automatic
        /// check then closes the screen itself), or its reconciliation's thread.
        /// </summary>
        private static bool Working(Form Form)
        {
            object reconcile = Form.GetType().GetField("CuadreBAL", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(Form);
            if ((reconcile?.GetType().GetField("callback", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(reconcile) as LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack)?.ThreadToRun?.IsAlive == true) return true;
            return (Form.GetType().GetField("timer1", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(Form) as Timer)?.Enabled == true;
        }

        private static DataTable Grid(Form Form, string Name)
        {
            return (DataTable)((GridControl)Form.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).DataSource;
        }

        private static DataTable Query(string Sql, string ConnectionString = null)
        {
            return SqlHelper.ExecuteDatatable(Sql, ConnectionString ?? GLOBAL.CONFIG.SystemConnectionString);
        }

        /// <summary>
        /// Runs Job with one of the maker's servers' stand-ins as the build leaves it
        /// (stubs/NAME/bin/Release/NAME.exe PORT DATAFOLDER) started under mono, once it takes
        /// connections; it is stopped afterwards.
        /// </summary>
        private static void WithStandIn(string Name, int Port, string Data, Action Job)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Suite.slnx"))) root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            System.Diagnostics.Process server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(root, "stubs", Name, "bin", "Release", Name + ".exe"), Port, Data)) { UseShellExecute = false, RedirectStandardOutput = true });
            for (int i = 0; i < 100; i++)
            {
                try { new System.Net.Sockets.TcpClient("127.0.0.1", Port).Close(); break; }
                catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(200); }
            }
            try
            {
                Job();
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                server.Dispose();
            }
        }

        /// <summary>
        /// The project's e.firma, stored once through its screen (ANBF) from the FIEL's files.
        /// </summary>
        private List<Tuple<Form, string>> StoreFiel()
        {
            string cer = Path.Combine(SAT.Folder, SATFixture.Rfc + ".cer");
            string key = Path.Combine(SAT.Folder, SATFixture.Rfc + ".key");
            File.WriteAllBytes(cer, SAT.Cer);
            File.WriteAllBytes(key, SAT.Key);
            FielStored = true;
            return Start("ANBF", screen =>
            {
                screen.Controls.Find("CertificadoTextEdit", true)[0].Text = cer;
                screen.Controls.Find("KeyTextEdit", true)[0].Text = key;
                screen.Controls.Find("ClaveTextEdit", true)[0].Text = SATFixture.Password;
                screen.Controls.Find("RFCTextEdit", true)[0].Text = SATFixture.Rfc;
                ((Button)screen.Controls.Find("GuardarSimpleButton", true)[0]).PerformClick();
            });
        }

        /// <summary>
        /// Runs Job with Permisos.cfg beside the program written as the service writes it
        /// (CLS_ProjectPermissionFile_DAL.Save): the user's projects, this one on the tests'
        /// replacement; the file shipped is put back afterwards.
        /// </summary>
        private static void WithPermissions(Action Job)
        {
            string file = Path.Combine(SATProcessCore.DataLayer.Permissions.CLS_ProjectPermissionFile_DAL.Directory, "Permisos.cfg");
            byte[] shipped = File.ReadAllBytes(file);
            try
            {
                Assert.True(new SATProcessCore.DataLayer.Permissions.CLS_ProjectPermissionFile_DAL().Save(new SATProcessCore.EntityObjects.Permissions.ProjectPermission
                {
                    UserInitials = "SOL",
                    Projects = { new SATProcessCore.EntityObjects.Permissions.Project { Id = 1, Name = "Pruebas", Key = "PRUEBAS", EbookConnectionString = GLOBAL.CONFIG.SystemConnectionString,
                        PasswordConnectionString = GLOBAL.CONFIG.PassConnectionString, EstuderConnectionString = GLOBAL.CONFIG.EstuderConnectionString } }
                }));
                Job();
            }
            finally
            {
                File.WriteAllBytes(file, shipped);
            }
        }

        /// <summary>
        /// ANFA records the user's request of the period, issued and received, waiting for the
        /// service to send it.
        /// </summary>
        [Fact]
        public void Anfa_RecordsTheRequestsOfThePeriodForTheService()
        {
            using (Sql.UseConfig())
            {
                Install();
                Assert.Contains(Start("ANFA", null, "2024-03-01", "2024-03-31"), c => c.Item2 == "Envío de Solicitudes SAT (WS)|");
                DataTable requests = Query("SELECT TipoComprobante, TipoSolicitud, EstatusSolicitud, FechaFinal, idProyecto FROM SolicitudUsuario WHERE NUM_DOC > 0 AND FechaInicial = '2024-03-01'");
                Assert.Equal(new[] { "0|CFDI|3|2024-03-31 23:59:59|1", "1|CFDI|3|2024-03-31 23:59:59|1" },
                    requests.Rows.Cast<DataRow>().Select(r => string.Format("{0}|{1}|{2}|{3:yyyy-MM-dd HH:mm:ss}|{4}", r[0], r[1], r[2], r[3], r[4])).OrderBy(x => x));
            }
        }

        /// <summary>
        /// The automatic requests (ANEI) by the dates chosen generate the period's user requests,
        /// issued and received, for the service, and say how many.
        /// </summary>
        [Fact]
        public void Anei_GeneratesTheRequestsOfTheDatesChosen()
        {
            using (Sql.UseConfig())
            {
                Install();
                List<Tuple<Form, string>> closed = Start("ANEI", screen =>
                {
                    screen.Controls.Find("InicialDateEdit", true)[0].Text = "2024-05-01";
                    screen.Controls.Find("FinalDateEdit", true)[0].Text = "2024-05-31";
                    ((Button)screen.Controls.Find("FechasSimpleButton", true)[0]).PerformClick();
                });
                Assert.Contains(closed, c => c.Item2 == "Información|Se generaron 2 solicitud(es) usuario");
                DataTable requests = Query("SELECT TipoComprobante, TipoSolicitud, EstatusSolicitud, FechaFinal FROM SolicitudUsuario WHERE NUM_DOC > 0 AND FechaInicial = '2024-05-01'");
                Assert.Equal(new[] { "0|CFDI|3|2024-05-31 23:59:59", "1|CFDI|3|2024-05-31 23:59:59" },
                    requests.Rows.Cast<DataRow>().Select(r => string.Format("{0}|{1}|{2}|{3:yyyy-MM-dd HH:mm:ss}", r[0], r[1], r[2], r[3])).OrderBy(x => x));
            }
        }

        /// <summary>
        /// The monitor (ANFB) shows the project's requests to a user who holds AuditaNET's
        /// permission over it; to anyone else it says so and shows nothing.
        /// </summary>
        [Fact]
        public void Anfb_ShowsTheRequestsOnlyWithItsPermission()
        {
            using (Sql.UseConfig())
            {
                Install();
                Start("ANFA", null, "2024-04-01", "2024-04-30");
                // The issued request expects 5 CFDI and none is imported yet.
                Query("UPDATE SolicitudUsuario SET TotalComprobantes = 5 WHERE FechaInicial = '2024-04-01' AND TipoComprobante = 0");
                Query("DELETE FROM dbtabpermit WHERE cvesist = 2 AND permiso = 6", GLOBAL.CONFIG.PassConnectionString);
                Assert.Equal(new[] { "Información|Este usuario no tiene permisos para ejecutar el Monitor de Solicitudes SAT" }, Start("ANFB", null, "0", "0").Select(c => c.Item2));

                Query("INSERT INTO dbtabpermit (cveuser, cvesist, permiso) SELECT ID, 2, 6 FROM dbtabpass WHERE LOGINPW = '" + Login + "'", GLOBAL.CONFIG.PassConnectionString);
                Form monitor = Start("ANFB", null, "0", "0").Single().Item1;
                Assert.Equal("Monitor Solicitudes SAT (WS) - 1", monitor.Text);
                Assert.Equal(2, Grid(monitor, "SolicitudesGridControl").Rows.Cast<DataRow>().Count(r => (DateTime)r["FechaInicial"] == new DateTime(2024, 4, 1)));
                Assert.Equal(0.0, Grid(monitor, "SolicitudesGridControl").Rows.Cast<DataRow>().Single(r => (DateTime)r["FechaInicial"] == new DateTime(2024, 4, 1) && Convert.ToInt32(r["TipoComprobante"]) == 0)["Avance"]);
                Assert.Equal(3, Convert.ToInt32(Query("SELECT EstatusSolicitud FROM SolicitudUsuario WHERE FechaInicial = '2024-04-01' AND TipoComprobante = 0").Rows[0][0]));
            }
        }

        /// <summary>
        /// The multi-company monitor (ANFC) shows the user requests of each project the user's
        /// Permisos.cfg grants, with the project's key.
        /// </summary>
        [Fact]
        public void Anfc_ShowsTheRequestsOfTheProjectsPermitted()
        {
            using (Sql.UseConfig())
            {
                Install();
                Start("ANFA", null, "2024-06-01", "2024-06-30");
                Query("INSERT INTO dbtabpermit (cveuser, cvesist, permiso) SELECT ID, 2, 6 FROM dbtabpass WHERE LOGINPW = '" + Login + "'", GLOBAL.CONFIG.PassConnectionString);
                WithPermissions(() =>
                {
                    Form monitor = Start("ANFC", null, "0", "0").Single().Item1;
                    Assert.Equal("Monitor Solicitudes SAT (WS) - Multiempresa", monitor.Text);
                    Assert.Equal(new[] { "PRUEBAS", "PRUEBAS" }, Grid(monitor, "SolicitudesGridControl").Rows.Cast<DataRow>().Where(r => (DateTime)r["FechaInicial"] == new DateTime(2024, 6, 1)).Select(r => r["PROJECT_KEY"]));
                });
            }
        }

        /// <summary>
        /// The light daily reconciliation (ANRS, months back) of the projects Permisos.cfg grants:
        /// Cuadrar reconciles the month's SAT daily counts with its CFDI, stores the result
        /// (CuadresGlobalesLigeros_AUD), sends it to the maker's service (its stand-in) and the
        /// screen then shows it.
        /// </summary>
        [Fact]
        public void Anrs_StoresTheMonthsReconciliationAndShowsIt()
        {
            string data = Path.Combine(SAT.Folder, "SATProcessWS");
            using (Sql.UseConfig())
            {
                Install();
                string back = ((DateTime.Today.Year - 2024) * 12 + DateTime.Today.Month - 1).ToString();
                WithStandIn("SATProcessWS", 8660, data, () => WithPermissions(() =>
                {
                    Assert.Equal(new[] { "Cuadre Diario (Ligero)|" }, Start("ANRS", screen => ((Button)screen.Controls.Find("CuadrarSimpleButton", true)[0]).PerformClick(), back).Select(c => c.Item2));
                    DataRow month = Assert.Single(Grid(Start("ANRS", null, back).Single().Item1, "CuadresGridControl").Rows.Cast<DataRow>());
                    Assert.Equal("1|Pruebas|2024|01. Enero", string.Join("|", Convert.ToInt32(month["ProjectId"]), month["Proyecto"], Convert.ToInt32(month["Anio"]), month["Mes"]));
                }));
                // What the service received, as its stand-in keeps it (a record per reconciliation).
                using (FileStream kept = File.OpenRead(Path.Combine(data, "CuadresGlobalesLigeros.xml")))
                {
                    string sent = Assert.Single((List<string>)new System.Runtime.Serialization.DataContractSerializer(typeof(List<string>)).ReadObject(kept));
                    Assert.StartsWith("1|2024|1|01. Enero|", sent.Substring(sent.IndexOf('|') + 1));
                }
            }
        }

        /// <summary>
        /// ANBF stores the e.firma with its certificate and key attached, and shows it; the SAT
        /// requests sign with it.
        /// </summary>
        [Fact]
        public void Anbf_StoresTheFielTheRequestsSignWith()
        {
            using (Sql.UseConfig())
            {
                Install();
                Form screen = StoreFiel().Single().Item1;
                Assert.Contains(Grid(screen, "FielGridControl").Rows.Cast<DataRow>(), r => (string)r["RFC"] == SATFixture.Rfc);
                ConnectorSATCore.EntityObjects.CLS_FIEL_Info fiel = new ConnectorSATCore.CLS_FIEL_BAL(GLOBAL.CONFIG.SystemConnectionString, 1).GetFiel();
                Assert.Equal(SAT.Cer, fiel.DataCer);
                Assert.Equal(SAT.Key, fiel.DataKey);
                Assert.Equal(SATFixture.Password, fiel.Password);
            }
        }

        /// <summary>
        /// ANRG asks SAT for the metadata of the period, imports them and records the request of
        /// their CFDI for the service; the metadata against CFDI check (ANE99) then counts them by
        /// day with no CFDI yet, and the search of missing UUIDs (ANEH) lists them.
        /// </summary>
        [Fact]
        public void Anrg_BringsTheMetadataThatTheChecksThenShow()
        {
            using (Sql.UseConfig())
            {
                Install();
                if (!FielStored) StoreFiel();
                Assert.DoesNotContain(Start("ANRG", null, "2024-01-01", "2024-01-31", "1", "0", "0"), c => c.Item1.GetType().Name == "MessageBoxForm");
                Assert.Equal(SATFixture.Uuids, Query("SELECT UUID FROM gMetadatosSAT WHERE NUM_DOC > 0 AND RFCEmisor = 'AAA010101AAA' ORDER BY UUID").Rows.Cast<DataRow>().Select(r => (string)r[0]));
                Assert.Equal(1, Query("SELECT COUNT(*) FROM SATProcessRequest WHERE NUM_DOC > 0 AND TipoSolicitud = 'CFDI' AND RFCEmisor = 'AAA010101AAA' AND FechaInicial = '2024-01-01'").Rows[0][0]);

                DataTable check = Grid(Start("ANE99", null, "2024", "1", "2024", "2").Single(c => c.Item1.Name == "xANC990010").Item1, "ResultadoGridControl");
                Assert.Equal(new[] { "2024-01-11|1|0|1", "2024-01-12|1|0|1" }, check.Rows.Cast<DataRow>().Where(r => ((DateTime)r["Fecha"]).Day < 13)
                    .Select(r => string.Format("{0:yyyy-MM-dd}|{1}|{2}|{3}", r["Fecha"], r["Metadatos"], r["CFDI"], r["Faltantes"])));

                DataTable missing = Grid(Start("ANEH", null, "2024-01-01", "2024-01-31", "1", "1").Single(c => c.Item1.Name == "xANC630010").Item1, "FaltantesGridControl");
                Assert.Equal(SATFixture.Uuids, missing.Rows.Cast<DataRow>().Select(r => (string)r["UUID"]).OrderBy(x => x));
            }
        }

        /// <summary>
        /// Once the service has sent and verified a request of the period's CFDI (done here with
        /// its classes), ANDA downloads the request's package from SAT and records it, and the
        /// downloads screen (ANCO) shows it. ANDB then extracts it and gives the request the status
        /// Importada, sending its statuses to the maker's requests service (its stand-in): the first
        /// commit's import step (Execute_Importacion) imports no CFDI.
        /// </summary>
        [Fact]
        public void Anda_DownloadsTheRequestThatAncoShowsAndAndbMarksImported()
        {
            using (Sql.UseConfig())
            {
                Install();
                if (!FielStored) StoreFiel();
                SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL requests = new SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL(GLOBAL.CONFIG.SystemConnectionString);
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo request = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo
                {
                    IdSolicitudUsuario = Guid.NewGuid().ToString(), FechaSolicitud = DateTime.Today, FechaInicial = new DateTime(2024, 1, 10), FechaFinal = new DateTime(2024, 1, 20, 23, 59, 59), RFCSolicitante = SATFixture.Rfc, RFCEmisor = SATFixture.Rfc,
                    RFCReceptor = "", TipoSolicitud = "CFDI", Padre = ""
                };
                request.Id = requests.Save(request);
                ConnectorSATCore.BusinessLayer.CLS_SATWS_Peticiones service = new ConnectorSATCore.BusinessLayer.CLS_SATWS_Peticiones(new SATProcessCore.BusinessLayer.SATWSProcess.CLS_Certificate_BAL().GetByConnection(GLOBAL.CONFIG.SystemConnectionString, 1));
                Assert.Equal("", service.SendRequestWSSAT(request, ConnectorSATCore.SolicitaDescargaService.TipoDescargaMasivaTerceros.CFDI, ConnectorSATCore.EntityObjects.Enumeradores.Estado_Comprobante.Vigente, ConnectorSATCore.EntityObjects.Enumeradores.Complemento.NoAplica));
                requests.Save(request);
                new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess.CLS_Verificacion_BAL("").Save(new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_VerificacionInfo(
                    service.VerifyRequestWSSATNew(request, ConnectorSATCore.Requester.TipoDescargaMasivaTerceros.CFDI, ConnectorSATCore.EntityObjects.Enumeradores.Estado_Comprobante.Todos, ConnectorSATCore.EntityObjects.Enumeradores.Complemento.NoAplica)));

                Assert.DoesNotContain(Start("ANDA", null, "0", "1", "0", request.Id.ToString()), c => c.Item1.GetType().Name == "MessageBoxForm");
                DataTable downloads = Grid(Start("ANCO", null, "0", "0").Single().Item1, "DescargasGridControl");
                DataRow download = Assert.Single(downloads.Rows.Cast<DataRow>(), r => (string)r["IdSolicitud"] == request.IdSolicitud);
                using (Ionic.Zip.ZipFile package = Ionic.Zip.ZipFile.Read((string)download["RutaZip"]))
                {
                    Assert.Equal(SATFixture.Uuids.Select(u => u + ".xml"), package.EntryFileNames.OrderBy(x => x));
                }

                // Mono's settings provider reads only the entry program's file (AuditaNET.exe.config
                // for the program, the runner's here): the address this assembly's file gives.
                SATProcessCore.Properties.Settings.Default["SATProcessCore_RequestService1_Service"] = ((System.Configuration.ClientSettingsSection)System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None)
                    .GetSection("applicationSettings/SATProcessCore.Properties.Settings")).Settings.Get("SATProcessCore_RequestService1_Service").Value.ValueXml.InnerText;
                WithStandIn("RequestService", 8662, Path.Combine(SAT.Folder, "RequestService"), () => WithPermissions(() =>
                    Assert.DoesNotContain(Start("ANDB", null, "0", "1", "0", request.Id.ToString()), c => c.Item1.GetType().Name == "MessageBoxForm")));
                Assert.Equal(SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Importada, requests.GetEntityObject(request.Id).EstatusAuditaNET);
            }
        }

        /// <summary>
        /// ANBQWS (issued and received, this month, at once) asks SAT for the metadata of the
        /// month and records in the log of cancelled CFDI (BitacoraCanceladosSAT) the CFDI SAT holds
        /// cancelled (given to its stand-in in Cancelados.txt), with its cancellation date.
        /// </summary>
        [Fact]
        public void Anbqws_RecordsTheCfdiSatHoldsCancelled()
        {
            string uuid = "00000003-0000-4000-8000-000000000003";
            DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            string cfdi = Path.Combine(SAT.Folder, "cfdi", uuid + ".xml"), cancelled = Path.Combine(SAT.Folder, "cfdi", "Cancelados.txt");
            File.WriteAllText(cfdi, string.Format("<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" Version=\"4.0\" Fecha=\"{0:yyyy-MM-dd}T00:00:00\" Total=\"232.00\" TipoDeComprobante=\"I\">"
                + "<cfdi:Emisor Rfc=\"{1}\" Nombre=\"EMPRESA PRUEBA\"/><cfdi:Receptor Rfc=\"XAXX010101000\" Nombre=\"PUBLICO EN GENERAL\"/>"
                + "<cfdi:Complemento><tfd:TimbreFiscalDigital UUID=\"{2}\" FechaTimbrado=\"{0:yyyy-MM-dd}T00:01:00\" RfcProvCertif=\"SAT970701NN3\"/></cfdi:Complemento></cfdi:Comprobante>", first, SATFixture.Rfc, uuid));
            File.WriteAllText(cancelled, string.Format("{0}|{1:yyyy-MM-dd}T12:00:00\n", uuid, first));
            try
            {
                using (Sql.UseConfig())
                {
                    Install();
                    if (!FielStored) StoreFiel();
                    WithPermissions(() => Assert.Contains(Start("ANBQWS", null, "1", "1", "0", "0", "AUTOSTART"), c => c.Item2 == "Información|Proceso finalizado correctamente."));
                    DataRow row = Assert.Single(Query("SELECT RFCEmisor, FechaCancelacion FROM BitacoraCanceladosSAT WHERE NUM_DOC > 0 AND UUID = '" + uuid + "'").Rows.Cast<DataRow>());
                    Assert.Equal(SATFixture.Rfc + "|" + first.AddHours(12), row[0] + "|" + (DateTime)row[1]);
                }
            }
            finally
            {
                File.Delete(cfdi);
                File.Delete(cancelled);
            }
        }

        /// <summary>
        /// The automatic check of article 69 (ANCJ 0 START) asks the list service (its stand-in)
        /// for the company's clients and suppliers, stores those listed in the article's book with
        /// their origin, logs the verification and shows them.
        /// </summary>
        [Fact]
        public void Ancj_StoresTheClientsFoundInTheList()
        {
            string list = Path.GetTempFileName();
            File.WriteAllText(list, "69|XAXX010101000|Publico en general|Firmes|Moral|2020-01-15|2020-02-01|2020-02-01|2020-02-02|2020-02-03\n69|CCC010101CCC|Empresa Tres|No localizados|Moral|2022-03-01|2022-03-15\n");
            using (FacturakService.CLS_ListasNegrasServer service = new FacturakService.CLS_ListasNegrasServer(FacturakService.CLS_ListasNegrasServer.DefaultPort, list))
            using (Sql.UseConfig())
            {
                service.Start();
                Install();
                // A client of the company, as the import of its issued CFDI leaves it (the other tests
                // of the database may have imported others, not in the list).
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook("gMaestraSAT", new List<CLS_FieldValues>
                {
                    new CLS_FieldValues("UUIDSAT", SATFixture.Uuids[0]), new CLS_FieldValues("RFCEmisorSAT", SATFixture.Rfc), new CLS_FieldValues("RFCReceptorSAT", "XAXX010101000"),
                    new CLS_FieldValues("RazonSocialReceptorSAT", "PUBLICO EN GENERAL"), new CLS_FieldValues("OrigenSAT", "Clientes")
                }, null, GLOBAL.CONFIG.SystemConnectionString);

                OpenedForms opened = new OpenedForms();
                try { Start("ANCJ", null, "0", "START"); }
                finally { opened.Dispose(); }
                Form screen = opened.Forms.OfType<LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69.xANP200111>().Single();
                DataRow found = Assert.Single(Grid(screen, "gridControl1").Rows.Cast<DataRow>());
                Assert.Equal("XAXX010101000|Firmes|Clientes", string.Join("|", found["RFC"], found["Tipo"], found["Origen"]));
                DataRow stored = Assert.Single(new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69BAL().GetListaRFC().Rows.Cast<DataRow>());
                Assert.Equal("XAXX010101000|Firmes|Clientes", string.Join("|", stored["RFC"], stored["Tipo"], stored["Origen"]));
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69.CLS_HistorialVerificacionArticulo69Info log = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_HistorialVerificacionArticulo69BAL().GetLasHistorial("69");
                int partners = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.CLS_Articulo69BAL().GetSuppliersAndClient().Rows.Count;
                Assert.Equal(new[] { partners, 1 }, new[] { log.TotalVericacion, log.CantidadEncontrados });
            }
            File.Delete(list);
        }
    }
}
