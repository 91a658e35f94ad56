using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;
using System.Data;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Las opciones de AuditaNET y sus parámetros (opción ANCC): muestra la tabla que se le entrega.
    /// </summary>
    public class xANC270010 : eBookGeneralRibbonForm
    {
        private readonly GridControl ResultGridControl = new GridControl { Name = "ResultGridControl", Dock = DockStyle.Fill };

        public xANC270010()
        {
            Name = "xANC270010";
            Text = "Parámetros de AuditaNET";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(ResultGridControl);
        }

        /// <summary>
        /// Shows the table in the grid.
        /// </summary>
        public void setDataSource(DataTable Source)
        {
            ResultGridControl.DataSource = Source;
        }
    }
}
