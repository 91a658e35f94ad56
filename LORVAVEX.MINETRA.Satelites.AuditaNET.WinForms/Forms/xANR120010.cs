using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes de una descarga del portal del SAT con lo que pasó con cada uno
    /// (descargado, importado, resultado): muestra la tabla que se le entrega.
    /// </summary>
    public class xANR120010 : eBookGeneralRibbonForm
    {
        private readonly GridControl ResultGridControl = new GridControl { Name = "ResultGridControl", Dock = DockStyle.Fill };

        public xANR120010()
        {
            Name = "xANR120010";
            Text = "Comprobantes de la descarga";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(ResultGridControl);
        }

        public void setDatasource(DataTable Source)
        {
            ResultGridControl.DataSource = Source;
        }
    }
}
