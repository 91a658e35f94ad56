using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using Tests.Common;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// ANRW's advanced search of March 2024 over AuditaNET's and Guardata's books and its export to Excel;
    /// ANAB2's column of a local tax.
    /// </summary>
    public partial class ImportAndReportsTests
    {
        /// <summary>
        /// Opens ANRW with the satellite given, chooses March 2024 once its settings are loaded and
        /// hands the screen to Act until Act says it is done.
        /// </summary>
        private static List<string> AdvancedSearch(string Satellite, Action<Form> Search, Func<Form, bool> Act)
        {
            bool chosen = false;
            return Start("ANRW", new[] { Satellite }, form =>
            {
                if (form.Name != "xANC780010") return Act(form);
                // Its settings load on a thread of its own after it is shown; the groupings last.
                if (Field<object>(form, "AgrupacionesList") == null) return false;
                SearchFilters filters = Field<SearchFilters>(form, "searchFilters1");
                if (!chosen)
                {
                    chosen = true;
                    filters.AñoSpinEdit.EditValue = 2024;
                    for (int i = 0; i < 12; i++)
                        filters.MesCheckedComboBoxEdit.Properties.Items[i].CheckState = i == 2 ? CheckState.Checked : CheckState.Unchecked;
                    Search(form);
                }
                return Act(form);
            });
        }

        /// <summary>
        /// ANRW's advanced search of March 2024 (Buscar) over AuditaNET's books (1) and Guardata's
        /// (0), once the invoice issued is classified (a grouping of the Clientes' invoices): its
        /// summary by origin and type (that invoice and the one received), and the page of the CFDI
        /// of the grouping's origin and type.
        /// </summary>
        [Theory]
        [InlineData("1", "gAgrupacionesSAT", "gMaestraSAT", "AgrupacionIdSAT", "UUIDSAT")]
        [InlineData("0", "gAgrupaciones", "gMaestra", "AgrupacionId", "UUID")]
        public void AdvancedSearchSummarizesAndListsTheImportedCfdi(string Satellite, string Groupings, string Master, string GroupingColumn, string UuidColumn)
        {
            using (Prepare())
            {
                DataTable summary = null, page = null;
                string ebook = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem);
                CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = ebook };
                string groupings = maestra.GetHeaderTableName(Groupings), master = maestra.GetHeaderTableName(Master);
                int grouping = Functions.InsertinBook(Groupings, new List<CLS_FieldValues> { new CLS_FieldValues("DESCRIPCION", "Ventas"),
                    new CLS_FieldValues("Origen", "Clientes"), new CLS_FieldValues("TipoComprobante", "ingreso") }, null, ebook);
                string invoice = string.Format(" WHERE {0} = 'AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE'", UuidColumn);
                Query("UPDATE [" + master + "] SET " + GroupingColumn + " = @Id" + invoice, new SqlParameter("@Id", grouping));
                List<string> shown;
                try
                {
                    shown = AdvancedSearch(Satellite, form => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Field<DevExpress.XtraEditors.DropDownButton>(form, "BuscarDropDownButton"), new object[] { EventArgs.Empty }), form =>
                    {
                        summary = Field<CTRL_GeneralAgrupaciones>(form, "ctrL_GeneralAgrupaciones1").pivot.DataSource as DataTable;
                        page = Field<DevExpress.XtraGrid.GridControl>(form, "ComprobantesGridControl").DataSource as DataTable;
                        return page != null;
                    });
                }
                finally
                {
                    Query("UPDATE [" + master + "] SET " + GroupingColumn + " = 0" + invoice);
                    Query("UPDATE [" + groupings + "] SET NUM_DOC = -NUM_DOC WHERE NUM_DOC = @Id", new SqlParameter("@Id", grouping));
                }
                Assert.True(page != null, string.Join(";", shown));
                Assert.Equal(new[] { "Clientes|ingreso|Vigente|1|1102", "Proveedores|ingreso|Vigente|1|1102" },
                    summary.Rows.Cast<DataRow>().OrderBy(r => r["Origen"]).Select(r => string.Join("|", r["Origen"], r["TipoComprobante"], r["Estatus"], r["Comprobantes"], Convert.ToDecimal(r["Total"]).ToString("0.##"))));
                Assert.Equal(new[] { "AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE|Clientes|1102" },
                    page.Rows.Cast<DataRow>().Select(r => string.Join("|", r["UUID"], r["Origen"], Convert.ToDecimal(r["TotalMXN"]).ToString("0.##"))));
            }
        }

        /// <summary>
        /// ANRW 1's "Buscar y Exportar EXCEL" writes the CFDI of March 2024 to the file chosen in
        /// its save dialog.
        /// </summary>
        [Fact]
        public void AdvancedSearchExportsItsCfdiToExcel()
        {
            using (Prepare())
            {
                string file = Path.Combine(Sql.Folder, "Busqueda.xlsx");
                // Posted: the button opens the save dialog, whose loop must not run inside the timer's tick.
                AdvancedSearch("1", form => form.BeginInvoke(new Action(Field<DevExpress.XtraBars.BarButtonItem>(form, "BuscaryExportarEXCELbarButtonItem").PerformClick)), form =>
                {
                    if (form.GetType().Name != "DialogForm") return File.Exists(file);
                    ComboBox name = All(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name != null && name.Text != file)
                    {
                        name.Text = file;
                        All(form).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                    }
                    return false;
                });
                using (ClosedXML.Excel.XLWorkbook book = new ClosedXML.Excel.XLWorkbook(file))
                {
                    List<string> cells = book.Worksheet(1).CellsUsed().Select(c => c.GetString()).ToList();
                    Assert.Contains("AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE", cells);
                    Assert.Contains("FFFFFFFF-BBBB-CCCC-DDDD-EEEEEEEEEEEE", cells);
                    Assert.DoesNotContain("EEEEEEEE-BBBB-CCCC-DDDD-EEEEEEEEEEEE", cells);
                }
            }
        }

        /// <summary>
        /// ANAB2 (May 2023, Buscar) on an invoice issued with the local lodging tax (implocal, ISH
        /// at 3%, 28.50) imported by ANRI: its column of that tax at its rate.
        /// </summary>
        [Fact]
        public void LocalTaxOfTheImportedCfdiShowsInItsColumn()
        {
            using (Prepare())
            {
                string folder = Directory.CreateDirectory(Path.Combine(Sql.Folder, "implocal")).FullName;
                File.WriteAllText(Path.Combine(folder, "implocal.xml"), Data("cfdi33_factura.xml").Replace("EKU9003173C9", Rfc).Replace("2021-03-15", "2023-05-20")
                    .Replace("AAAAAAAA-BBBB", "CCCCCCCC-BBBB").Replace("<cfdi:Complemento>", "<cfdi:Complemento>\n    <implocal:ImpuestosLocales xmlns:implocal=\"http://www.sat.gob.mx/implocal\" " +
                    "version=\"1.0\" TotaldeRetenciones=\"0\" TotaldeTraslados=\"28.50\"><implocal:TrasladosLocales ImpLocTrasladado=\"ISH\" TasadeTraslado=\"3.00\" Importe=\"28.50\"/></implocal:ImpuestosLocales>"));
                DataTable rows = null;
                bool searched = false;
                try
                {
                    Start("ANRI", new[] { folder, "1", "1", "0", "0", "0", "0", "0", "0", "1" });
                    Start("ANAB2", new string[0], form =>
                    {
                        if (form.Name != "xANC110011") return true;
                        if (!searched)
                        {
                            searched = true;
                            Field<DateEdit>(form, "AnioSpinEdit").DateTime = new DateTime(2023, 5, 1);
                            Field<DateEdit>(form, "MonthComboBoxEdit").DateTime = new DateTime(2023, 5, 31);
                            Field<SimpleButton>(form, "SearchSimpleButton").PerformClick();
                        }
                        rows = Field<DevExpress.XtraGrid.GridControl>(form, "ImportGrid2Control1").DataSource as DataTable;
                        return rows != null && rows.Rows.Count > 0;
                    });
                }
                finally
                {
                    // Out of the books again, for the other tests: the CFDI and its taxes.
                    CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = Sql.ConnectionString(CLS_SqlServerFixture.DbSystem) };
                    foreach (string book in new[] { "Aud_ImpuestosTraslados", "Aud_ImpuestosRetenciones" })
                        Query("DELETE FROM [" + maestra.GetHeaderTableName(book) + "] WHERE IdComprobante IN (SELECT NUM_DOC FROM gMaestraSAT WHERE UUIDSAT = 'CCCCCCCC-BBBB-CCCC-DDDD-EEEEEEEEEEEE')");
                    Query("DELETE FROM gMaestraSAT WHERE UUIDSAT = 'CCCCCCCC-BBBB-CCCC-DDDD-EEEEEEEEEEEE'");
                }
                Assert.Equal(new[] { "CCCCCCCC-BBBB-CCCC-DDDD-EEEEEEEEEEEE|152|28.5" },
                    rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r["UUID"], r["+IVA 16%"], Convert.ToDecimal(r["+ISH 3%"]).ToString("0.##"))));
            }
        }
    }
}
