using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.ActualizarComprobantes;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// Rules of Guardata.exe's screens xGDP100010 and EspiritImportForm (GJR's status update, SINF's documents).
    /// </summary>
    public class GuardataScreensTests
    {
        /// <summary>
        /// Runs Open while a timer closes, one a tick, the topmost open form (message boxes
        /// included); returns the title and text of each form it closed.
        /// </summary>
        internal static List<string> WhileClosingForms(Action Open)
        {
            List<string> closed = new List<string>();
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (top == null) return;
                    FieldInfo message = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    closed.Add(top.Text + "|" + message?.GetValue(top));
                    top.Close();
                };
                closer.Start();
                Open();
            }
            return closed;
        }

        private static T Member<T>(object Form, string Name)
        {
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            PropertyInfo property = Form.GetType().GetProperty(Name, flags);
            return (T)(property != null ? property.GetValue(Form) : Form.GetType().GetField(Name, flags).GetValue(Form));
        }

        /// <summary>
        /// The update runs only on a range whose start is not after its end (GuardataJobsTests runs
        /// one). Whatever the update ends in, the range and the button are usable again.
        /// </summary>
        [Theory]
        [InlineData(null, "2021-03-15", "Exception btnExecuteUpdateCanceled_ItemClick")]
        [InlineData("2021-03-16", "2021-03-15", "La fecha inicial no debe ser mayor a la fecha final")]
        public void UpdateRunsOnAnOrderedRange(string Start, string End, string Message)
        {
            using (xGDP100010 form = new xGDP100010())
            {
                form.Show();
                Member<DateEdit>(form, "DateEditStartDate").EditValue = Start == null ? (object)null : DateTime.Parse(Start);
                Member<DateEdit>(form, "DateEditFinishDate").EditValue = DateTime.Parse(End);
                BarButtonItem button = Member<BarButtonItem>(form, "btnExecuteUpdateCanceled");
                List<string> closed = WhileClosingForms(() =>
                {
                    button.PerformClick();
                    Thread update = Member<LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack>(form, "CallBack").ThreadToRun;
                    while (update != null && update.IsAlive)
                    {
                        Application.DoEvents();
                    }
                    Application.DoEvents();
                });

                Assert.Contains(closed, text => text.Contains(Message));
                Assert.True(button.Enabled && Member<DateEdit>(form, "DateEditStartDate").Enabled);
            }
        }

        /// <summary>
        /// A column the user resizes on SINF's screen is saved as the layout of the selected source
        /// and comes back the next time the screen opens.
        /// </summary>
        [Fact]
        public void GridKeepsTheLayoutOfTheSelectedSource()
        {
            string directory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                int[] widths = new int[2];
                for (int opening = 0; opening < 2; opening++)
                {
                    using (EspiritImportForm form = new EspiritImportForm())
                    {
                        WhileClosingForms(form.Show);
                        GridControl grid = Member<GridControl>(form, "ImportGrid1Control");
                        if (opening == 0)
                        {
                            grid.DataSource = new DataTable();
                            grid.Controls.OfType<DataGridView>().Single().Columns["UUIDGridColumn"].Width = 333;
                        }
                        widths[opening] = Member<GridView>(form, "ImportGrid1View").Columns.ColumnByFieldName("uuid").Width;
                    }
                }
                Assert.Equal(new[] { 333, 333 }, widths);
                Assert.True(File.Exists(Path.Combine("Temp", "vEspiritImportForm_Clientes.xml")));
            }
            finally
            {
                Environment.CurrentDirectory = directory;
            }
        }
    }
}
