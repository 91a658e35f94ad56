using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
    /// <summary>
    /// Shows Guardata's options and their parameters (option GAZ of Guardata.exe).
    /// </summary>
    public class xGDC280010 : eBookGeneralRibbonForm
    {
        internal GridControl ParametrosGridControl;

        public xGDC280010()
        {
            Name = "xGDC280010";
            Text = "Parámetros de Guardata";
            FormNameBarStaticItem.Caption = Name;
            ParametrosGridControl = new GridControl { Name = "ParametrosGridControl", Dock = DockStyle.Fill };
            ParametrosGridControl.MainView = new GridView(ParametrosGridControl);
            ClientPanel.Controls.Add(ParametrosGridControl);
        }

        /// <summary>
        /// The form loads nothing itself; the caller supplies the table, and each call replaces
        /// what the grid shows.
        /// </summary>
        public void SetDataSource(DataTable Parametros)
        {
            ParametrosGridControl.DataSource = Parametros;
        }
    }
}
