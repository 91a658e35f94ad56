using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATConsultaCFDI;
using Tests.Common;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// Guardata.exe's jobs on SQL Server's replacement, each started as the user starts it
    /// ("Guardata.exe USER PASS CODE params", CLS_Execute.Start) and worked through its screen: the
    /// module's install (CHK), the imports of the CFDI files of tests/*/Data, and what the other
    /// screens then read of the CFDI imported. The company is EKU9003173C9, the issuer of the CFDI
    /// 3.3 files; the CFDI of 2021 are the first import's (GAB) alone, the other imports' are of
    /// 2022 and later.
    /// </summary>
    [Collection(CLS_SqlServerCollection.Name)]
    public class GuardataJobsTests
    {
        private const string Login = "guardatajobs", Password = "Clave.20";
        private const string Factura = "AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE", Pagos = "DDDDDDDD-BBBB-CCCC-DDDD-EEEEEEEEEEEE", Nomina = "AAAAAAAA-1111-2222-3333-444444444444", Proveedor = "32323232-AAAA-BBBB-CCCC-000000000001";
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
        private static readonly Dictionary<string, DataTable> Imports = new Dictionary<string, DataTable>();

        private readonly CLS_SqlServerFixture Sql;

        public GuardataJobsTests(CLS_SqlServerFixture Sql)
        {
            this.Sql = Sql;
        }

        [Fact]
        public void InstallMakesTheModulesBooksAndReports()
        {
            Ready();
            Assert.Contains("Informacion|Proceso terminado.", Run("CHK", null));
            Assert.All(new[] { "gMaestra", "gComprobanteENC", "gComprobanteDET", "ComplementosPagosPago", "gRecibos", CLS_CompaniaDAL.BookName }, book => Assert.NotNull(Table(book)));
            Assert.NotNull(SqlHelper.ExecuteScalar("SELECT OBJECT_ID(N'dbo.[usp_RPT_GetVentasCliente80-20_Guardata]', N'P')", Sql.ConnectionString(CLS_SqlServerFixture.DbSystem)));
        }

        /// <summary>
        /// GAC records the company: on the install's empty book it opens a new document, which
        /// Guardar writes (Ready); opened again, it shows that document and saves a change to it.
        /// </summary>
        [Fact]
        public void CompanyIsRecordedThroughItsDocument()
        {
            Ready();
            Company("NombreComercial", "KEMPER");
            DataRow company = Assert.Single(Book(CLS_CompaniaDAL.BookName, "Rfc", "EKU9003173C9"));
            Assert.Equal(new object[] { 1m, "ESCUELA KEMPER URGATE", "KEMPER" }, new[] { company["NUM_DOC"], company["RazonSocial"], company["NombreComercial"] });
        }

        /// <summary>
        /// GAB imports the CFDI of the folder given into the books: an invoice with its lines, a
        /// payment, a payroll receipt and a CFDI 3.2 from a supplier; one of another company and
        /// one without its stamp are refused.
        /// </summary>
        [Fact]
        public void GabImportsTheCfdiOfTheFolder()
        {
            DataTable result = Imported();
            Assert.Equal(new[] { "OK", "OK", "OK", "OK", "El comprobante no es de la empresa (EKU9003173C9).", "El comprobante no tiene timbre fiscal digital." },
                new[] { Factura, Pagos, Nomina, Proveedor, "BBBBBBBB-1111-2222-3333-444444444444", "" }.Select(uuid => result.Select(string.Format("UUID = '{0}'", uuid)).Single()["Resultado"]));
            DataRow factura = Book("gMaestra", "UUID", Factura).Single();
            Assert.Equal(new object[] { "Clientes", 1102m, 152m }, new[] { factura["Origen"], factura["Total"], factura["Iva"] });
            Assert.Equal("Recibos de Nómina", Book("gMaestra", "UUID", Nomina).Single()["Origen"]);
            Assert.Equal(2320m, Book("gMaestra", "UUID", Proveedor).Single()["Total"]);
            DataRow invoice = Book("gComprobanteENC", "IdgMaestra", factura["NUM_DOC"]).Single();
            Assert.Equal(new object[] { 500m, 500m }, Book("gComprobanteDET", "IdComprobante", invoice["NUM_DOC"]).Select(x => x["Importe"]));
        }

        /// <summary>
        /// GIM imports a CFDI of payments into the payments' books (each payment, the documents it
        /// pays, its taxes) and a payroll receipt into the receipts' book.
        /// </summary>
        [Fact]
        public void GimImportsPaymentsAndPayrollIntoTheirBooks()
        {
            Ready();
            string recibidas = Folder(), recibos = Folder();
            Variant("cfdi33_pagos.xml", Pagos, "DDDDDDDD-0000-4000-8000-000000000022", recibidas);
            Variant("nomina12.xml", Nomina.ToLower(), "AAAAAAAA-0000-4000-8000-000000000022", recibos);
            Run("GIM", form => { Set(form, "ImportXMLRecibidasEdit", recibidas); Set(form, "ImportXMLRecibosEdit", recibos); Click(form, "ImportBarButtonItem"); });

            List<DataRow> pagos = Book("gMaestra", "UUID", "DDDDDDDD-0000-4000-8000-000000000022").Concat(Book("gMaestra", "UUID", "DDDDDDDD-0000-4000-8000-000000000022-1")).ToList();
            List<DataRow> pago = pagos.SelectMany(x => Book("ComplementosPagosPago", "OperacionId", x["NUM_DOC"])).ToList();
            Assert.Equal(new object[] { 1160m, 0m }, pago.Select(x => x["Monto"]));
            Assert.Equal(3, pago.SelectMany(x => Book("ComplementosPagosDoctoRelacionado", "OperacionId", x["NUM_DOC"])).Count());
            DataRow recibo = Book("gMaestra", "UUID", "AAAAAAAA-0000-4000-8000-000000000022").Single();
            Assert.Equal("Recibos de Nómina", recibo["Origen"]);
            Assert.Single(Book("gRecibos", "UUID", "AAAAAAAA-0000-4000-8000-000000000022"));
        }

        /// <summary>
        /// GIM imports a CFDI whose issuer and receiver are companies of the multi-company import
        /// (gComCon) kept in the same database once, and shows it imported.
        /// </summary>
        [Fact]
        public void GimImportsOnceTheCfdiOfTwoCompaniesOfOneDatabase()
        {
            Ready();
            string folder = Variant("cfdi33_factura.xml", Factura, "AAAAAAAA-0000-4000-8000-000000000029", Folder());
            string connections = Table("gComCon");
            foreach (string rfc in new[] { "EKU9003173C9", "XAXX010101000" })
                LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook("gComCon", new List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues> {
                    new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("RFC", rfc), new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Servidor", "127.0.0.1," + Sql.Port),
                    new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("BaseDatos", CLS_SqlServerFixture.DbSystem) }, null, Sql.ConnectionString(CLS_SqlServerFixture.DbSystem));
            // The book's Usuario is its documents' USUARIO column, which the insert fills with the user signed in.
            SqlHelper.ExecuteDatatable(string.Format("UPDATE [{0}] SET USUARIO = 'sa' WHERE NUM_DOC > 0", connections), Sql.ConnectionString(CLS_SqlServerFixture.DbSystem));
            DataTable result = null;
            try
            {
                Run("GIM", form => { Set(form, "ImportXMLRecibidasEdit", folder); Click(form, "ImportBarButtonItem"); result = (DataTable)Get<GridControl>(form, "ValidatedFilesGridControl").DataSource; });
            }
            finally
            {
                SqlHelper.ExecuteDatatable(string.Format("UPDATE [{0}] SET NUM_DOC = -NUM_DOC WHERE NUM_DOC > 0", connections), Sql.ConnectionString(CLS_SqlServerFixture.DbSystem));
            }
            Assert.Equal("Importado ok", result.Select("UUID = 'AAAAAAAA-0000-4000-8000-000000000029'").Single()["ResultMessage"]);
            Assert.Single(Book("gMaestra", "UUID", "AAAAAAAA-0000-4000-8000-000000000029"));
        }

        [Fact]
        public void GbdImportsTheFolderOfTheBranch()
        {
            Ready();
            string folder = Folder();
            Variant("cfdi33_factura.xml", Factura, "AAAAAAAA-0000-4000-8000-000000000023", folder);
            Run("GBD", form => { Set(form, "ImportXMLRecibidasEdit", folder); Click(form, "ImportBarButtonItem"); }, "2");
            Assert.Equal(1102m, Book("gMaestra", "UUID", "AAAAAAAA-0000-4000-8000-000000000023").Single()["Total"]);
        }

        /// <summary>
        /// GBL imports the XML kept in a table of another database (ExternalTable.xml, whose
        /// servers GBK configures) and marks the rows it read.
        /// </summary>
        [Fact]
        public void GblImportsTheXmlOfAnExternalTable()
        {
            Ready();
            string estuder = Sql.ConnectionString(CLS_SqlServerFixture.DbEstuder);
            string xml = File.ReadAllText(Path.Combine(Variant("cfdi33_factura.xml", Factura, "AAAAAAAA-0000-4000-8000-000000000024", Folder()), "cfdi33_factura.xml"));
            SqlHelper.ExecuteDatatableWithParameters("CREATE TABLE XmlPorImportar (Nombre NVARCHAR(200), Xml NVARCHAR(MAX), Procesado BIT); INSERT INTO XmlPorImportar VALUES (@Nombre, @Xml, 0)",
                estuder, new System.Data.SqlClient.SqlParameter("@Nombre", "f24.xml"), new System.Data.SqlClient.SqlParameter("@Xml", xml));
            CLS_ExternalTable_Info config = new CLS_ExternalTable_Info();
            config.ServerConfig.Add(new CLS_ExternalTable_InfoServerConfig { Id = 1, Key = "XML", Server = "127.0.0.1," + Sql.Port, UserName = "sa", Password = "", DataBaseName = CLS_SqlServerFixture.DbEstuder, TableName = "XmlPorImportar" });
            config.BindingFields.Add(new CLS_ExternalTable_InfoBindingFields { ConfigId = 1, ConfigKey = "XML" });
            foreach (string[] field in new[] { new[] { "XML", "Xml" }, new[] { "XMLName", "Nombre" }, new[] { "Procesado", "Procesado" } })
                config.BindingFields[0].Field.Add(new CLS_ExternalTable_InfoBindingFieldsField { FieldName = field[0], BindingFieldName = field[1] });
            config.Save(CLS_ExternalTable_Info.DefaultPath);
            try
            {
                DataTable result = null;
                Run("GBL", form => { Click(form, "ImportBarButtonItem"); result = (DataTable)Get<GridControl>(form, "ResultGridControl").DataSource; }, "0", "1");
                Assert.Equal("OK", result.Rows.Cast<DataRow>().Single()["Resultado"]);
            }
            finally
            {
                File.Delete(CLS_ExternalTable_Info.DefaultPath);
            }
            Assert.Single(Book("gMaestra", "UUID", "AAAAAAAA-0000-4000-8000-000000000024"));
            Assert.Equal(true, SqlHelper.ExecuteScalar("SELECT Procesado FROM XmlPorImportar", estuder));
        }

        /// <summary>
        /// GJM (the migration from a database) imports the XML of the unprocessed rows of the
        /// first table of ExternalTable.xml, written to Temp in the working folder, and marks the
        /// rows imported; with a period, a row stamped during its final day too.
        /// </summary>
        [Theory]
        [InlineData(null, "AAAAAAAA-0000-4000-8000-000000000027", "XmlPorMigrar")]
        [InlineData("2022-03-20", "AAAAAAAA-0000-4000-8000-000000000028", "XmlPorMigrarPeriodo")]
        public void GjmMigratesTheXmlOfAnExternalTable(string Day, string Uuid, string Table)
        {
            Ready();
            string estuder = Sql.ConnectionString(CLS_SqlServerFixture.DbEstuder), directory = Environment.CurrentDirectory;
            string xml = File.ReadAllText(Path.Combine(Variant("cfdi33_factura.xml", Factura, Uuid, Folder()), "cfdi33_factura.xml"));
            SqlHelper.ExecuteDatatableWithParameters("CREATE TABLE " + Table + " (Nombre NVARCHAR(200), Xml NVARCHAR(MAX), Pdf VARBINARY(MAX), NombrePdf NVARCHAR(200), Fecha DATETIME, Procesado INT); INSERT INTO " + Table + " VALUES (@Nombre, @Xml, NULL, NULL, '2022-03-20 10:00', NULL)",
                estuder, new System.Data.SqlClient.SqlParameter("@Nombre", "f27.xml"), new System.Data.SqlClient.SqlParameter("@Xml", xml));
            CLS_ExternalTable_Info config = new CLS_ExternalTable_Info();
            config.ServerConfig.Add(new CLS_ExternalTable_InfoServerConfig { Id = 1, Key = "MIGRACION", Server = "127.0.0.1," + Sql.Port, UserName = "sa", Password = "", DataBaseName = CLS_SqlServerFixture.DbEstuder, TableName = Table });
            config.BindingFields.Add(new CLS_ExternalTable_InfoBindingFields { ConfigId = 1, ConfigKey = "MIGRACION" });
            foreach (string[] field in new[] { new[] { "XML", "Xml" }, new[] { "XMLName", "Nombre" }, new[] { "PDF", "Pdf" }, new[] { "PDFName", "NombrePdf" }, new[] { "Fecha", "Fecha" }, new[] { "Procesado", "Procesado" } })
                config.BindingFields[0].Field.Add(new CLS_ExternalTable_InfoBindingFieldsField { FieldName = field[0], BindingFieldName = field[1] });
            config.Save(CLS_ExternalTable_Info.DefaultPath);
            Environment.CurrentDirectory = Folder();
            List<string> shown;
            try
            {
                shown = Run("GJM", form =>
                {
                    if (Day != null) { Set(form, "FInicialDateEdit", "2022-03-01"); Set(form, "FFinalDateEdit", Day); }
                    Click(form, "SearchBarButtonItem");
                    Thread import = Get<LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack>(form, "CallBack").ThreadToRun;
                    while (import.IsAlive) Application.DoEvents();
                    Application.DoEvents();
                });
            }
            finally
            {
                Environment.CurrentDirectory = directory;
                File.Delete(CLS_ExternalTable_Info.DefaultPath);
            }
            Assert.Contains("Información|Proceso finalizado correctamente", shown);
            Assert.Equal(1102m, Book("gMaestra", "UUID", Uuid).Single()["Total"]);
            Assert.Equal(1, Convert.ToInt32(SqlHelper.ExecuteScalar("SELECT Procesado FROM " + Table, estuder)));
        }

        /// <summary>
        /// GKE writes the XML of the CFDI its report finds (the issuer without RegimenFiscal: the
        /// CFDI 3.2) to Temp\REPORT to import them again. Opening that folder for the user, the
        /// step after, fails under Mono (no shell opens a folder).
        /// </summary>
        [Fact]
        public void GkeExportsTheCfdiOfItsReport()
        {
            Imported();
            string report = CLS_ReportsBAL.ReportCFDINoHasRegimenFiscal, directory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Folder();
            try
            {
                Record.Exception(() => Run("GKE", null, report, "2021-03-20", "2021-03-20"));
                Assert.Contains(Proveedor, File.ReadAllText(Path.Combine("Temp", report, Proveedor + ".xml")));
            }
            finally
            {
                Environment.CurrentDirectory = directory;
            }
        }

        /// <summary>
        /// GBG's yearly sales are the invoices of 2021 imported, month by month, as the files say.
        /// </summary>
        [Fact]
        public void ReportTotalsAreThoseOfTheImportedCfdi()
        {
            Imported();
            DataTable rows = Report("GBG", 2021);
            Assert.Equal(new[] { "Marzo|1|1000.00|152.00|1102.00", "Abril|1|0.00|0.00|0.00" },
                rows.Rows.Cast<DataRow>().Select(x => string.Join("|", x.ItemArray.Select(v => v is decimal d ? d.ToString("0.00") : Convert.ToString(v)))));
        }

        /// <summary>
        /// The OLAP screen (GJG) sums the CFDI of the year by origin, party and month.
        /// </summary>
        [Fact]
        public void OlapCubeSumsTheImportedCfdiByParty()
        {
            Imported();
            DataTable rows = Report("GJG", 2021);
            Assert.Equal(new[] { "Clientes|XAXX010101000|Marzo|1102.0000", "Clientes|XAXX010101000|Abril|0.0000", "Proveedores|PRO010101AB1|Marzo|2320.0000" },
                rows.Rows.Cast<DataRow>().Select(x => string.Join("|", x["Origen"], x["RFC"], x["Mes"], Convert.ToDecimal(x["Total"]).ToString("0.0000"))));
        }

        /// <summary>
        /// GAD lists the CFDI of the year and month chosen, in the grouping selected.
        /// </summary>
        [Fact]
        public void ImportedCfdiAreBrowsedByMonth()
        {
            Imported();
            List<CLS_gMaestraInfo> shown = null;
            Run("GAD", form =>
            {
                Get<DevExpress.XtraEditors.SpinEdit>(form, "AnioSpinEdit").EditValue = 2021;
                Get<DevExpress.XtraEditors.ComboBoxEdit>(form, "MonthComboBoxEdit").SelectedIndex = 2;
                Click(form, "SearchBarButtonItem");
                shown = (List<CLS_gMaestraInfo>)Get<GridControl>(form, "ImportGrid1Control").DataSource;
            });
            Assert.Equal(new[] { Factura, Proveedor }, shown.Select(x => x.uuid));
        }

        /// <summary>
        /// The suppliers' subset (GAM) lists the supplier of a CFDI that GIM imported with its
        /// catalog, the clients' payments (GBB) a payment it imported, and the log's (GAJ) the
        /// files of the imports.
        /// </summary>
        [Fact]
        public void SubsetsListWhatTheImportsWrote()
        {
            Imported();
            string folder = Folder();
            Variant("cfdi32_proveedor.xml", Proveedor, "32323232-0000-4000-8000-000000000025", folder);
            Variant("cfdi33_pagos.xml", Pagos, "DDDDDDDD-0000-4000-8000-000000000025", folder);
            Run("GIM", form => { Set(form, "ImportXMLRecibidasEdit", folder); Get<DevExpress.XtraEditors.CheckEdit>(form, "ProveedorCheckEdit").Checked = true; Click(form, "ImportBarButtonItem"); });
            Assert.Contains("PRO010101AB1", Subset("GAM").Rows.Cast<DataRow>().Select(x => x["RFC"]));
            Assert.Contains("DDDDDDDD-0000-4000-8000-000000000025", Subset("GBB").Rows.Cast<DataRow>().Select(x => x["UUID"]));
            Assert.Contains("cfdi32_proveedor.xml", Subset("GAJ").Rows.Cast<DataRow>().Select(x => x["FileName"]));
        }

        /// <summary>
        /// SINF_GRUPOS `GROUP` works on the databases of the group's project of Projects.sys (here
        /// the same server, signed in as another user) and lists the CFDI of its master book.
        /// </summary>
        [Fact]
        public void SinfGruposListsTheCfdiOfTheGroupsProject()
        {
            Imported();
            string projects = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projects.sys"), book = null;
            File.WriteAllText(projects, string.Format("<Projects><Project><ProjectId>5</ProjectId><EbookServer>127.0.0.1,{0}</EbookServer><EbookUser>grupo</EbookUser><EbookDatabase>{1}</EbookDatabase>"
                + "<PasswordServer>127.0.0.1,{0}</PasswordServer><PasswordUser>grupo</PasswordUser><PasswordDatabase>{2}</PasswordDatabase></Project></Projects>", Sql.Port, CLS_SqlServerFixture.DbSystem, CLS_SqlServerFixture.DbPass));
            List<CLS_gMaestraInfo> shown = null;
            try
            {
                Run("SINF_GRUPOS", form => { book = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString; shown = (List<CLS_gMaestraInfo>)Get<GridControl>(form, "ImportGrid1Control").DataSource; }, "5");
            }
            finally
            {
                File.Delete(projects);
            }
            Assert.Contains("grupo", book);
            Assert.Equal(1102d, shown.Single(x => x.uuid == Factura).Total);
            Assert.Contains(Proveedor, shown.Select(x => x.uuid));
        }

        /// <summary>
        /// GBK keeps the servers the user adds in ExternalTable.xml beside the program, where the
        /// import from a database (GBL) reads them.
        /// </summary>
        [Fact]
        public void ServersOfTheXmlImportAreSaved()
        {
            Ready();
            try
            {
                Run("GBK", form =>
                {
                    DataGridView grid = Get<DataGridView>(Get<GridControl>(form, "ServidoresGridControl"), "Grid");
                    grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
                    foreach (string[] value in new[] { new[] { "Key", "XML" }, new[] { "Server", "127.0.0.1," + Sql.Port }, new[] { "TableName", "XmlPorImportar" } })
                        grid.CurrentRow.Cells[grid.Columns.Cast<DataGridViewColumn>().Single(x => x.DataPropertyName == value[0]).Index].Value = value[1];
                    Click(form, "SaveBarButtonItem");
                });
                Assert.Equal("127.0.0.1," + Sql.Port, CLS_ExternalTable_Info.Load(CLS_ExternalTable_Info.DefaultPath).ServerConfig.Single(x => x.TableName == "XmlPorImportar").Server);
            }
            finally
            {
                File.Delete(CLS_ExternalTable_Info.DefaultPath);
            }
        }

        /// <summary>
        /// By its UUID, EXPORTARXMLPAGOS saves the XML of the CFDI in the folder the user picks,
        /// and VERXMLPAGOS shows it by its ID.
        /// </summary>
        [Fact]
        public void TheCfdiIsExportedAndShownByItsUuid()
        {
            Imported();
            string folder = Folder();
            // Mono's file dialog opens in the folder it showed last (MWFConfig, kept in the home folder), and its thread that makes
            // the thumbnails of the images there waits for the screen's thread while holding the lock that Save waits for: it opens
            // in the empty folder instead.
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig")?.GetMethod("SetValue").Invoke(null, new object[] { "FileDialog", "LastFolder", folder });
            List<string> shown = Run("EXPORTARXMLPAGOS", form =>
            {
                ComboBox name = All(form).OfType<ComboBox>().First(x => x.Text == "Save Here");
                name.Text = Path.Combine(folder, "Save Here");
                All(form).OfType<Button>().First(x => x.Text == "Save").PerformClick();
            }, Factura);
            Assert.Contains("Información|Archivo(s) xml guardado(s) correctamente en: " + folder, shown);
            Assert.Contains(Factura, File.ReadAllText(Assert.Single(Directory.GetFiles(folder))));
            string text = null;
            Run("VERXMLPAGOS", form => text = Convert.ToString(Get<DevExpress.XtraEditors.MemoEdit>(form, "XMLMemoEdit").EditValue), Convert.ToString(Book("gMaestra", "UUID", Factura).Single()["NUM_DOC"]));
            Assert.Contains("Total=\"1102.00\"", text);
        }

        /// <summary>
        /// GJR asks SAT's status service (its stand-in) for each CFDI of the dates given and writes
        /// the answer into the master book.
        /// </summary>
        [Fact]
        public void StatusUpdateWritesSatsAnswer()
        {
            Imported();
            TcpPort(out int port);
            using (CLS_ConsultaCFDIServer sat = new CLS_ConsultaCFDIServer(port, new Dictionary<string, string[]> { { Factura, new[] { "Vigente", "Cancelable con aceptación", "" } } }))
            {
                sat.Start();
                ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(CLS_gMaestraBAL).Assembly.GetType("LORVAVEX.MINETRA.Satelites.Guardata.Core.My.MySettings").GetProperty("Default").GetValue(null);
                object address = settings["ConsultaCFDIService"];
                settings["ConsultaCFDIService"] = sat.Url;
                DataTable result = null;
                try
                {
                    Run("GJR", form =>
                    {
                        Get<DevExpress.XtraEditors.DateEdit>(form, "DateEditStartDate").EditValue = new DateTime(2021, 3, 15);
                        Get<DevExpress.XtraEditors.DateEdit>(form, "DateEditFinishDate").EditValue = new DateTime(2021, 3, 15);
                        Click(form, "btnExecuteUpdateCanceled");
                        Thread update = Get<LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack>(form, "CallBack").ThreadToRun;
                        while (update.IsAlive) Application.DoEvents();
                        Application.DoEvents();
                        result = (DataTable)Get<GridControl>(form, "GridControlUpdateStatusCfdi").DataSource;
                    });
                }
                finally
                {
                    settings["ConsultaCFDIService"] = address;
                }
                Assert.Equal(Factura + "|Vigente|Estatus actualizado", string.Join("|", result.Rows.Cast<DataRow>().Single().ItemArray.Where((x, i) => i != 1)));
            }
            Assert.Equal("Vigente", Book("gMaestra", "UUID", Factura).Single()["EstatusSAT"]);
        }

        /// <summary>
        /// GAV imports the TXT layouts of the branch (LayoutTXT\BRANCH beside the program) into the
        /// master book and puts the files read aside.
        /// </summary>
        [Fact]
        public void LayoutImportAddsTheBranchsInvoices()
        {
            Ready();
            string folder = Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CLS_ImportLayoutTxt.LayoutFolderName, "7")).FullName;
            File.WriteAllText(Path.Combine(folder, "ventas.txt"), "LAYOUT00-0000-4000-8000-000000000026|L|26|2023-03-10|EKU9003173C9|ESCUELA KEMPER URGATE|CLI010101AB1|CLIENTE UNO|1000.00|160.00|1160.00|MXN|I|Clientes\n");
            try
            {
                Run("GAV", form => Click(form, "ImportBarButtonItem"), "7");
                Assert.True(File.Exists(Path.Combine(folder, "Procesados", "ventas.txt")));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
            DataRow row = Book("gMaestra", "UUID", "LAYOUT00-0000-4000-8000-000000000026").Single();
            Assert.Equal(new object[] { "Marzo", "7", 1160m }, new[] { row["Mes"], row["Sucursal"], row["Total"] });
        }

        /// <summary>
        /// The classifications (GAE) and the general configuration (GAI) are those the install wrote.
        /// </summary>
        [Theory]
        [InlineData("GAE", "ClasificacionesGridControl", "Nombre", "General")]
        [InlineData("GAI", "ConfiguracionGridControl", "TipoFecha", "Fecha de Timbrado")]
        public void ScreenShowsWhatTheInstallWrote(string Option, string Grid, string Property, string Value)
        {
            Ready();
            System.Collections.IList rows = null;
            Run(Option, form => rows = (System.Collections.IList)Get<GridControl>(form, Grid).DataSource);
            Assert.Equal(Value, Get<string>(Assert.Single(rows.Cast<object>()), Property));
        }

        /// <summary>
        /// The FenreVik import (GIWV, GJB's screen for a multi-company project) makes its work
        /// table in the books' database and then asks the ERP's Oracle server, whose stand-in
        /// answers no one.
        /// </summary>
        [Fact]
        public void FenreVikImportReachesTheErpsServer()
        {
            Ready();
            DataTable conexiones = null;
            Run("GIWV", form =>
            {
                conexiones = Get<DataTable>(form, "Conexiones");
                DataRow row = conexiones.Rows[0];
                row["Servidor"] = "127.0.0.1";
                row["Protocolo"] = "TCP";
                row["Puerto"] = "1521";
                row["ServiceName"] = "ERP";
                row["TablaActiva"] = "FenreVikGuardata";
                Click(form, "ImportBarButtonItem");
            }, "1");
            Assert.Contains("TNS:no listener", Convert.ToString(conexiones.Rows[0]["Resultado"]));
            Assert.NotNull(SqlHelper.ExecuteScalar("SELECT OBJECT_ID(N'dbo.FenreVikGuardata', N'U')", Sql.ConnectionString(CLS_SqlServerFixture.DbSystem)));
        }

        /// <summary>
        /// Guardata.exe, started in the folder the build puts it in (bin/CONFIGURATION at the root), hands
        /// off (EXPORTARXML, XANC220010) to the AuditaNET.exe beside it with the user and its option,
        /// and AuditaNET.exe signs in on the same database (it holds a connection to the same
        /// server); so does AuditaNET.exe's payments load (ANCD) to Guardata.exe. The password goes
        /// through the started program's environment, "" in its place on the command line.
        /// </summary>
        [Theory]
        [InlineData("EXPORTARXML", Factura, "EXPORTARXMLPAGOS " + Factura)]
        [InlineData("XANC220010", null, "xANC220010")]
        [InlineData("ANCD", null, "GBB", "AuditaNET.exe")]
        public void HandOffStartsTheOtherProgramOnTheSameDatabase(string Code, string Parameter, string Option, string Program = "Guardata.exe")
        {
            Ready();
            string root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            while (!File.Exists(Path.Combine(root, "Suite.slnx"))) root = Path.GetDirectoryName(root);
            string folder = Path.Combine(root, "bin", Path.GetFileName(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/')));
            string sys = Path.Combine(folder, "Lorvavex.sys"), original = File.ReadAllText(sys), started = null;
            string[] environment = null;
            bool connected = false;
            File.Copy(Path.Combine(Sql.Folder, "Lorvavex.sys"), sys, true);
            Task watcher = Task.Run(() =>
            {
                for (int i = 0; i < 1200 && started == null; i++, Thread.Sleep(100))
                    foreach (string process in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
                    {
                        string line = "";
                        try { line = File.ReadAllText(Path.Combine(process, "cmdline")).Replace('\0', ' ').Trim(); } catch (IOException) { }
                        if (!line.EndsWith(" " + Option)) continue;
                        environment = File.ReadAllText(Path.Combine(process, "environ")).Split('\0');
                        started = line;
                        for (int j = 0; j < 600 && !connected; j++, Thread.Sleep(100)) connected = ConnectedTo(process, Sql.Port);
                        Process.GetProcessById(int.Parse(Path.GetFileName(process))).Kill();
                    }
            });
            try
            {
                using (Process guardata = Process.Start(new ProcessStartInfo("mono", string.Join(" ", new[] { Program, Login, Password, Code, Parameter }.Where(x => x != null))) { WorkingDirectory = folder, UseShellExecute = false }))
                {
                    watcher.Wait();
                    if (!guardata.WaitForExit(60000)) guardata.Kill();
                }
            }
            finally
            {
                File.WriteAllText(sys, original);
            }
            Assert.EndsWith(string.Format("{0} {1}  {2}", Program == "Guardata.exe" ? "AuditaNET.exe" : "Guardata.exe", Login, Option), started);
            Assert.Contains(LORVAVEX.MINETRA.Satelites.Guardata.WinForms.CLS_BaseWinFormsExecute.PasswordVariable + "=" + Password, environment);
            Assert.True(connected);
        }

        /// <summary>
        /// Whether the process holds a TCP connection to that port of this machine.
        /// </summary>
        private static bool ConnectedTo(string Process, int Port)
        {
            HashSet<string> sockets = new HashSet<string>();
            try
            {
                byte[] target = new byte[256];
                foreach (string fd in Directory.GetFiles(Path.Combine(Process, "fd")))
                    sockets.Add(System.Text.Encoding.ASCII.GetString(target, 0, Math.Max(0, readlink(fd, target, target.Length))));
            }
            catch (Exception) { return false; }
            return File.ReadAllLines("/proc/net/tcp").Concat(File.ReadAllLines("/proc/net/tcp6")).Skip(1).Select(x => x.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Any(x => x[2].EndsWith(":" + Port.ToString("X4")) && sockets.Contains("socket:[" + x[9] + "]"));
        }

        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int readlink(string Path, byte[] Target, int Size);

        /// <summary>
        /// A project with Guardata installed (CHK) and its company configured, once per server.
        /// </summary>
        private void Ready()
        {
            lock (Imports)
            {
                if (Imports.ContainsKey(Sql.Folder + "|ready")) return;
                Sql.AddUser("GJT", Login, Password, "Usuario de los trabajos de Guardata");
                Run("CHK", null);
                Company("Rfc", "EKU9003173C9", "RazonSocial", "ESCUELA KEMPER URGATE");
                Imports[Sql.Folder + "|ready"] = null;
            }
        }

        /// <summary>
        /// Types the fields (name, value, ...) into the company's document that GAC opens and saves it.
        /// </summary>
        private void Company(params string[] Fields)
        {
            Run("GAC", form =>
            {
                for (int i = 0; i < Fields.Length; i += 2) Get<DevExpress.XtraGrid.Views.Grid.GridView>(form, "DocumentGridView").SetRowCellValue(0, Fields[i], Fields[i + 1]);
                Click(form, "SaveBarButtonItem");
            });
        }

        /// <summary>
        /// The project after GAB imported the CFDI files of the tests (once per server): the
        /// import's result, a row per file.
        /// </summary>
        private DataTable Imported()
        {
            Ready();
            lock (Imports)
            {
                if (!Imports.ContainsKey(Sql.Folder))
                {
                    string folder = Folder();
                    foreach (string file in Directory.GetFiles(Data, "*.xml")) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                    Run("GAB", form => { Set(form, "DirectorypathButtonEdit", folder); Click(form, "ImportBarButtonItem"); Imports[Sql.Folder] = (DataTable)Get<GridControl>(form, "ResultGridControl").DataSource; });
                }
                return Imports[Sql.Folder];
            }
        }

        /// <summary>
        /// Starts Guardata.exe as the user does (USER PASS CODE params) while a timer works what it
        /// shows: each message box answered with its first button (Yes, OK), each screen handed
        /// to OnScreen once, on the screen's own message loop, and then closed. Returns the title
        /// and text of all it showed.
        /// </summary>
        private List<string> Run(string Code, Action<Form> OnScreen, params string[] Parameters)
        {
            List<string> shown = new List<string>();
            HashSet<Form> seen = new HashSet<Form>(), busy = new HashSet<Form>();
            Exception error = null;
            using (Sql.UseConfig())
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal);
                    if (top == null || busy.Contains(top)) return;
                    if (!seen.Add(top))
                    {
                        if (top.DialogResult == DialogResult.None) top.Close();
                        return;
                    }
                    FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    shown.Add(top.Text + "|" + text?.GetValue(top));
                    if (text != null)
                    {
                        top.Controls.OfType<Button>().First().PerformClick();
                        return;
                    }
                    busy.Add(top);
                    top.BeginInvoke(new Action(() =>
                    {
                        try { OnScreen?.Invoke(top); }
                        catch (Exception ex) { error = error ?? ex; }
                        finally { busy.Remove(top); }
                    }));
                };
                timer.Start();
                new CLS_Execute().Start(new[] { Login, Password, Code }.Concat(Parameters).ToArray());
            }
            if (error != null) throw new Exception("OnScreen: " + error.Message, error);
            return shown;
        }

        /// <summary>
        /// The rows of a report run from its option (its year asked for), as its screen shows them.
        /// </summary>
        private DataTable Report(string Option, int Year)
        {
            DataTable rows = null;
            Run(Option, form =>
            {
                if (form is LORVAVEX.MINETRA.WinForms.eBook.Forms.xEBR230013)
                {
                    All(form).Single(x => x.Name == "@ANIO").GetType().GetProperty("EditValue").SetValue(All(form).Single(x => x.Name == "@ANIO"), (decimal)Year);
                    All(form).Single(x => x.Name == "AceptarSimpleButton").GetType().GetMethod("PerformClick").Invoke(All(form).Single(x => x.Name == "AceptarSimpleButton"), null);
                }
                else
                {
                    rows = (DataTable)All(form).OfType<GridControl>().Single().DataSource;
                }
            });
            return rows;
        }

        private DataTable Subset(string Option)
        {
            DataTable rows = null;
            Run(Option, form => rows = (DataTable)Get<GridControl>(form, "SubsetGridControl").DataSource);
            return rows;
        }

        /// <summary>
        /// The live documents of the book whose column has that value.
        /// </summary>
        private List<DataRow> Book(string BookName, string Column, object Value)
        {
            return SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND [{1}] = @Value ORDER BY NUM_DOC", Table(BookName), Column),
                Sql.ConnectionString(CLS_SqlServerFixture.DbSystem), new System.Data.SqlClient.SqlParameter("@Value", Value)).Rows.Cast<DataRow>().ToList();
        }

        private string Table(string BookName)
        {
            return new CLS_MAESTRA { ConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem) }.GetHeaderTableName(BookName);
        }

        private static string Folder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "GuardataJobs." + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// A copy of a CFDI file of tests/*/Data in Folder, stamped with another UUID and moved from
        /// 2021 to 2022; returns Folder.
        /// </summary>
        private static string Variant(string File, string Uuid, string NewUuid, string Folder)
        {
            System.IO.File.WriteAllText(Path.Combine(Folder, File), System.IO.File.ReadAllText(Path.Combine(Data, File)).Replace("UUID=\"" + Uuid + "\"", "UUID=\"" + NewUuid + "\"").Replace("\"2021-", "\"2022-"));
            return Folder;
        }

        private static void TcpPort(out int Port)
        {
            System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            Port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }

        private static IEnumerable<Control> All(Control Parent)
        {
            foreach (Control child in Parent.Controls)
            {
                yield return child;
                foreach (Control descendant in All(child)) yield return descendant;
            }
        }

        private static T Get<T>(object Owner, string Name)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            for (Type type = Owner.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(Name, flags);
                if (property != null) return (T)property.GetValue(Owner);
                FieldInfo field = type.GetField(Name, flags);
                if (field != null) return (T)field.GetValue(Owner);
            }
            throw new MissingMemberException(Owner.GetType().Name, Name);
        }

        private static void Set(Form Form, string Editor, string Text)
        {
            Get<Control>(Form, Editor).Text = Text;
        }

        private static void Click(Form Form, string Button)
        {
            object button = Get<object>(Form, Button);
            button.GetType().GetMethod("PerformClick").Invoke(button, null);
        }
    }
}
