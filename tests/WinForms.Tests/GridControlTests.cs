using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace WinForms.Tests
{
    public class GridControlTests
    {
        /// <summary>
        /// Two rows; the assertions read back the first row's UUID and the second row's RFCEmisor.
        /// Total is typed decimal.
        /// </summary>
        private static DataTable Comprobantes()
        {
            DataTable table = new DataTable();
            table.Columns.Add("UUID");
            table.Columns.Add("RFCEmisor");
            table.Columns.Add("Total", typeof(decimal));
            table.Rows.Add("A-1", "AAA010101AAA", 100m);
            table.Rows.Add("B-2", "BBB020202BBB", 250m);
            return table;
        }

        /// <summary>
        /// A view with designer columns shows those that are visible, in VisibleIndex order, with
        /// their captions; a view without columns shows every field of the source. Rows added to the
        /// bound table later show too (the import screens add their results that way).
        /// </summary>
        [Theory]
        [InlineData(true, "Emisor|UUID")]
        [InlineData(false, "UUID|RFCEmisor|Total")]
        public void ShowsTheRowsAndColumnsOfItsDataSource(bool DesignerColumns, string Headers)
        {
            GridControl grid = new GridControl();
            GridView view = new GridView();
            grid.MainView = view;
            if (DesignerColumns)
            {
                // Added as UUID, Emisor, Total, but VisibleIndex puts Emisor first. Total gets no
                // VisibleIndex, so it is left out of the expected headers.
                view.Columns.AddRange(new[]
                {
                    new GridColumn { FieldName = "UUID", Caption = "UUID", VisibleIndex = 1 },
                    new GridColumn { FieldName = "RFCEmisor", Caption = "Emisor", VisibleIndex = 0 },
                    new GridColumn { FieldName = "Total", Caption = "Total" }
                });
            }
            using (Form form = new Form())
            {
                form.Controls.Add(grid);
                form.Show();
                DataTable table = Comprobantes();
                grid.DataSource = table;
                DataGridView shown = grid.Controls.OfType<DataGridView>().Single();

                // Ordered by DisplayIndex, because that is the on-screen order, not the position
                // in Columns.
                Assert.Equal(Headers, string.Join("|", shown.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText)));
                Assert.Equal(2, view.RowCount);
                Assert.Equal("BBB020202BBB", view.GetRowCellValue(1, "RFCEmisor"));
                Assert.Equal("A-1", view.GetDataRow(0)["UUID"]);

                // Added after binding without setting DataSource again, so the view has to pick up
                // the new row. With no sort, handle 3 - 1 = 2 is that row.
                table.Rows.Add("C-3", "CCC030303CCC", 1m);
                view.FocusedRowHandle = table.Rows.Count - 1;
                Assert.Equal(3, view.RowCount);
                Assert.Equal("C-3", view.GetFocusedDataRow()["UUID"]);
            }
        }
    }
}
