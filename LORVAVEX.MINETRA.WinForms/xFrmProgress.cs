using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace LORVAVEX.MINETRA.WinForms
{
    /// <summary>
    /// Shows the progress of a long process: the rows of the table it keeps up to date.
    /// </summary>
    public class xFrmProgress : XtraForm
    {
        internal GridControl ProgressGridControl;

        public xFrmProgress(DataTable ProgressTable)
        {
            Name = "xFrmProgress";
            Text = "Progreso";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(520, 320);
            ProgressGridControl = new GridControl { Name = "ProgressGridControl", Dock = DockStyle.Fill };
            ProgressGridControl.MainView = new GridView(ProgressGridControl);
            ProgressGridControl.DataSource = ProgressTable;
            Controls.Add(ProgressGridControl);
        }
    }
}
