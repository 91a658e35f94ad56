using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using Tests.Common;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// AuditaNET.exe's ERP hand-over and Paper's jobs on the same install and import.
    /// </summary>
    public partial class ImportAndReportsTests
    {
        /// <summary>
        /// ANFH C (the procedure the install creates) hands over the payment CFDI of April 2024
        /// with its two payments and the three documents they pay.
        /// </summary>
        [Fact]
        public void ErpHandOverGivesThePaymentsOfThePeriod()
        {
            using (Prepare())
            {
                List<DataTable> tables = null;
                Start("ANFH", new[] { "C" }, form =>
                {
                    if (form.Name != "xANR190010") return true;
                    Field<DateEdit>(form, "FechaInicialDateEdit").DateTime = new System.DateTime(2024, 4, 1);
                    Field<DateEdit>(form, "FechaFinalDateEdit").DateTime = new System.DateTime(2024, 4, 30);
                    Field<DevExpress.XtraBars.BarButtonItem>(form, "BuscarBarButtonItem").PerformClick();
                    tables = All(form).OfType<GridControl>().Select(g => (DataTable)g.DataSource).ToList();
                    return true;
                });
                Assert.Equal(new[] { 1, 2, 3 }, tables.Select(t => t.Rows.Count));
                Assert.Equal("DDDDDDDD-BBBB-CCCC-DDDD-EEEEEEEEEEEE", tables[0].Rows[0]["UUIDSAT"]);
                Assert.Equal(1660m, tables[2].Rows.Cast<DataRow>().Sum(r => System.Convert.ToDecimal(r["ImpPagadoSAT"])));
            }
        }

        /// <summary>
        /// ANDC AUTOSTART reads the layouts of the folder of the ERP configuration (a book the
        /// install makes) and keeps each payment line in the book PagosERP, which ANFE then reconciles.
        /// A file with an incomplete line is moved to the errors folder, though its last line is valid.
        /// Imported by hand, the same file then opens the report of its payments.
        /// </summary>
        [Fact]
        public void ErpPaymentLayoutIsImportedIntoItsBook()
        {
            using (Prepare())
            {
                string ebook = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem);
                string root = Directory.CreateDirectory(Path.Combine(Sql.Folder, "erp")).FullName;
                string input = Directory.CreateDirectory(Path.Combine(root, "in")).FullName;
                Functions.InsertinBook("ConfiguracionERP", new List<CLS_FieldValues> { new CLS_FieldValues("TxtPath", input), new CLS_FieldValues("ExitososPath", Path.Combine(root, "ok")),
                    new CLS_FieldValues("ErroresPath", Path.Combine(root, "err")) }, null, ebook);
                string[] layout = { "2.0|" + Rfc + "|C|P|DOC0", "2.0|" + Rfc + "|C|P|DOC1|A|1||CLI1|XAXX010101000|PUBLICO EN GENERAL|2024-04-01|03|MXN|1|1160.00|2024-04-02|A|101|" +
                    "AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE|2024-03-15|MXN|1|1|2320.00|1160.00|1160.00|Ventas|REF|PPD|Nota" };
                File.WriteAllLines(Path.Combine(input, "pagos.txt"), layout);
                Start("ANDC", new[] { "0", "0", "0", "AUTOSTART" });
                string moved = "TXT_" + System.DateTime.Today.ToString("yyyyMMdd");
                Assert.Equal(new[] { true, false }, new[] { File.Exists(Path.Combine(root, "err", moved, "pagos.txt")), Directory.Exists(Path.Combine(root, "ok", moved)) });
                Assert.Equal(new[] { "DOC1|AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE|1160|OK" }, Query("SELECT NoDocumentoPago, UUIDFactura, ImportePagado, Observaciones FROM [" +
                    new CLS_MAESTRA { ConnectionString = ebook }.GetHeaderTableName("PagosERP") + "] WHERE NUM_DOC > 0").Rows.Cast<DataRow>()
                    .Select(r => string.Join("|", r[0], r[1], System.Convert.ToDecimal(r[2]).ToString("0.##"), r[3])));
                // ANFE (clients, at once) reconciles the line with the imported payment of that invoice.
                Start("ANFE", new[] { "0", "0", "0", "1", "0", "1", "AUTOSTART" });
                Assert.Equal(new[] { "DOC1|AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE|EXISTE" }, Query("SELECT NoDocumentoPago, UUIDFactura, ExisteSAT FROM [" +
                    new CLS_MAESTRA { ConnectionString = ebook }.GetHeaderTableName("PagosConciliados") + "] WHERE NUM_DOC > 0").Rows.Cast<DataRow>().Select(r => string.Join("|", r[0], r[1], r[2])));
                // By hand the same file, loaded and imported with its errors, opens the report of its payments.
                File.WriteAllLines(Path.Combine(input, "pagos.txt"), layout);
                int clicks = 0;
                List<string> shown = Start("ANDC", new[] { "0", "0", "0" }, form =>
                {
                    if (form.Name != "xERP120010" || clicks == 2) return true;
                    Field<DevExpress.XtraBars.BarButtonItem>(form, clicks++ == 0 ? "CargarbarButtonItem" : "ImportarbarButtonItem").PerformClick();
                    return false;
                }, true);
                Assert.Contains("Complementos de Pagos|", shown);
            }
        }

        /// <summary>
        /// CANBL (answered yes) installs Paper's books, and ANDS shows the supplier kept in them.
        /// </summary>
        [Fact]
        public void PaperInstallMakesTheBooksItsSubsetsShow()
        {
            using (Prepare())
            {
                Assert.Contains("Información|Proceso de verificación terminado correctamente.", Start("CANBL", new[] { "0" }, null, true));
                Functions.InsertinBook(CLS_Paper_DAL.BookProveedores, new List<CLS_FieldValues> { new CLS_FieldValues("RFC", "EKU9003173C9"), new CLS_FieldValues("RazonSocial", "PROVEEDOR SA") },
                    null, Sql.ConnectionString(CLS_SqlServerFixture.DbSystem));
                DataTable rows = null;
                Start("ANDS", new string[0], form =>
                {
                    rows = All(form).OfType<GridControl>().Select(g => g.DataSource as DataTable).FirstOrDefault(t => t != null);
                    return true;
                });
                Assert.Equal(new[] { "EKU9003173C9|PROVEEDOR SA" }, rows.Rows.Cast<DataRow>().Select(r => r["RFC"] + "|" + r["RazonSocial"]));
            }
        }

        /// <summary>
        /// RPAPER 2024 4 removes a document read in twice for the same payment and instalment,
        /// keeping the first.
        /// </summary>
        [Fact]
        public void PaperCorrectionRemovesTheRepeatedDocumentOfThePayment()
        {
            using (Prepare())
            {
                string ebook = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem);
                string docs = "[" + new CLS_MAESTRA { ConnectionString = ebook }.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT") + "]";
                DataRow first = Query("SELECT TOP 1 OperacionIdSAT, IdDocumentoSAT, NumParcialidadSAT, ImpPagadoSAT FROM " + docs + " WHERE NUM_DOC > 0 ORDER BY NUM_DOC").Rows[0];
                int copy = Functions.InsertinBook("ComplementosPagosDoctoRelacionadoSAT", new[] { "OperacionIdSAT", "IdDocumentoSAT", "NumParcialidadSAT", "ImpPagadoSAT" }
                    .Select(c => new CLS_FieldValues(c, System.Convert.ToString(first[c], System.Globalization.CultureInfo.InvariantCulture), c == "IdDocumentoSAT" ? ModEnums.FieldType.Text : ModEnums.FieldType.Number)).ToList(), null, ebook);
                try
                {
                    Assert.Equal(4, Query("SELECT COUNT(*) FROM " + docs + " WHERE NUM_DOC > 0").Rows[0][0]);
                    Start("RPAPER", new[] { "2024", "4" });
                    Assert.Equal(0, Query("SELECT COUNT(*) FROM " + docs + " WHERE NUM_DOC = @Copy", new SqlParameter("@Copy", copy)).Rows[0][0]);
                    Assert.Equal(1660m, Query("SELECT SUM(ImpPagadoSAT) FROM " + docs + " WHERE NUM_DOC > 0").Rows[0][0]);
                }
                finally
                {
                    // The other tests read the payments as imported.
                    Query("DELETE FROM " + docs + " WHERE NUM_DOC = @Copy", new SqlParameter("@Copy", copy));
                }
            }
        }
    }
}
