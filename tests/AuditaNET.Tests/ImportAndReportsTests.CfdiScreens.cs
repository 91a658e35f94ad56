using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The screens of the imported CFDI that read the procedures of AuditaNET's install: their
    /// taxes (ANAB2), a month by type (ANSD) and the BCI summary (ANSG),
    /// on the invoice issued and the one received in March 2024 (IVA 152 at 16%, IEPS 40 at 8%,
    /// ISR withheld 45).
    /// </summary>
    public partial class ImportAndReportsTests
    {
        /// <summary>
        /// ANAB2 (March 2024, Buscar): each CFDI with a column per tax its procedures give.
        /// </summary>
        [Fact]
        public void CfdiOfTheRangeShowTheirTaxes()
        {
            using (Prepare())
            {
                DataTable rows = null;
                bool searched = false;
                Start("ANAB2", new string[0], form =>
                {
                    if (form.Name != "xANC110011") return true;
                    if (!searched)
                    {
                        searched = true;
                        Field<DateEdit>(form, "AnioSpinEdit").DateTime = new DateTime(2024, 3, 1);
                        Field<DateEdit>(form, "MonthComboBoxEdit").DateTime = new DateTime(2024, 3, 31);
                        Field<SimpleButton>(form, "SearchSimpleButton").PerformClick();
                    }
                    rows = Field<DevExpress.XtraGrid.GridControl>(form, "ImportGrid2Control1").DataSource as DataTable;
                    return rows != null && rows.Columns.Contains("-ISR");
                });
                Assert.Equal(new[] { "AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE|Clientes|152|40|45", "FFFFFFFF-BBBB-CCCC-DDDD-EEEEEEEEEEEE|Proveedores|152|40|45" },
                    rows.Rows.Cast<DataRow>().OrderBy(r => r["UUID"]).Select(r => string.Join("|", r["UUID"], r["Origen"], r["+IVA 16%"], r["+IEPS 8%"], r["-ISR"])));
            }
        }

        /// <summary>
        /// ANSD of the Clientes' invoices of March 2024 in force: the invoice issued with its
        /// amounts and its taxes by rate, and their summary.
        /// </summary>
        [Fact]
        public void InvoicesOfTheMonthShowTheirTaxesByRate()
        {
            using (Prepare())
            {
                DataTable rows = null;
                bool activated = false;
                Start("ANSD", new[] { "1", "2024", "3", "1", "0", "0" }, form =>
                {
                    if (form.Name != "xANC790010") return true;
                    if (!activated)
                    {
                        // Its first search runs when the window is activated, which Xvfb without a window manager doesn't do.
                        activated = true;
                        typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                    }
                    rows = Field<DevExpress.XtraGrid.GridControl>(form, "ImportGrid2Control1").DataSource as DataTable;
                    return rows != null && rows.Rows.Count > 0;
                });
                Assert.Equal(new[] { "AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE|Clientes|950|1102|950|152|40|45|Vigente" },
                    rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r["UUIDSAT"], r["OrigenSAT"], new[] { "Subtotal - Descuento", "TotalSAT_MXN", "Base IVA 16%", "IVA 16%", "IEPS IMPUESTO", "ISR RET" }
                        .Select(c => Convert.ToDecimal(r[c]).ToString("0.##")).Aggregate((a, b) => a + "|" + b), r["Estado"])));
            }
        }

        /// <summary>
        /// ANSG (March 2024, Buscar): the BCI summary counts the invoice issued and the one received.
        /// </summary>
        [Fact]
        public void BciSummaryCountsTheImportedCfdi()
        {
            using (Prepare())
            {
                DataTable rows = null;
                bool searched = false;
                Start("ANSG", new[] { "1" }, form =>
                {
                    if (form.Name != "xANC110112") return true;
                    if (!searched)
                    {
                        searched = true;
                        Field<SpinEdit>(form, "AnioSpinEdit").EditValue = 2024;
                        Field<ComboBoxEdit>(form, "MonthComboBoxEdit").SelectedIndex = 2;
                        Field<SimpleButton>(form, "SearchSimpleButton").PerformClick();
                    }
                    rows = Field<CTRL_GeneralAgrupaciones>(form, "ctrL_GeneralAgrupacion1").pivot.DataSource as DataTable;
                    return rows != null;
                });
                Assert.Equal(new[] { "Clientes|Vigente|1|1102", "Proveedores|Vigente|1|1102" },
                    rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r["Origen"], r["Estatus"], r["Comprobantes"], Convert.ToDecimal(r["Total"]).ToString("0.##"))));
            }
        }
    }
}
