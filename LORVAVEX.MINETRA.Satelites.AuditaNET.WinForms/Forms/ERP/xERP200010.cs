using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// El historial de la conciliación manual de un pago que se le entrega (dsGeneral).
    /// </summary>
    public class xERP200010 : eBookGeneralRibbonForm
    {
        private readonly GridControl HistorialGridControl = new GridControl { Name = "HistorialGridControl", Dock = DockStyle.Fill };

        public xERP200010()
        {
            Name = "xERP200010";
            Text = "Historial de la conciliación manual";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(HistorialGridControl);
            // The grid is bound on Load, so dsGeneral must be assigned before the form is shown.
            Load += xERP200010_Load;
        }

        public DataSet dsGeneral { get; set; }

        private void xERP200010_Load(object sender, System.EventArgs e)
        {
            // Only the first table of dsGeneral is shown; a null or empty set leaves the grid
            // unbound.
            if (dsGeneral != null && dsGeneral.Tables.Count > 0)
                HistorialGridControl.DataSource = dsGeneral.Tables[0];
        }
    }
}
