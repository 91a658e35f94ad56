/*
 * Shows the rows of a supplied DataTable in a grid, placed in a layout group captioned RESULTADOS,
 * on a control with a fixed 800 by 400 size.
 */
using DevExpress.XtraGrid.Views.Base;
using System.Data;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms.DIOT
{
    public class PreviewGlosa : DevExpress.XtraEditors.XtraUserControl
    {
        public PreviewGlosa(DataTable dt)
        {
            DevExpress.XtraLayout.LayoutControl layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            layoutControl1.Dock = DockStyle.Fill;

            // Setup 'gridControl1'.
            DevExpress.XtraGrid.GridControl gridControl1 = new DevExpress.XtraGrid.GridControl();
            gridControl1.DataSource = dt;

            // Setup 'gridView1'.
            DevExpress.XtraGrid.Views.Grid.GridView gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView(gridControl1);
            gridControl1.MainView = gridView1;
            // With auto width off, columns keep their own widths and the grid scrolls sideways
            // instead of squeezing every column into the visible area.
            gridView1.OptionsView.ColumnAutoWidth = false;

            var layoutControlGroup1 = layoutControl1.AddGroup("RESULTADOS");
            // The empty caption leaves the group title as the grid's only label.
            var child = layoutControlGroup1.AddItem(string.Empty, gridControl1);

            // Setup 'this'.
            this.Dock = DockStyle.None;
            this.Height = 400;
            this.Width = 800;
            this.Controls.Add(layoutControl1);
            // Runs last, once the grid is bound to the table and the layout is attached, so widths
            // fit the loaded cell contents.
            gridView1.BestFitColumns();
        }
    }
}
