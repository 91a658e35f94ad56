using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// La pantalla de la opción ANEM; xERP140011 la abre con los pagos de su reporte (dtPagos) y
    /// su periodo, para compararlos.
    /// </summary>
    public class xERP150010 : eBookGeneralRibbonForm
    {
        private readonly GridControl PagosGridControl = new GridControl { Name = "PagosGridControl", Dock = DockStyle.Fill };

        public xERP150010()
        {
            Name = "xERP150010";
            Text = "xERP150010";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(PagosGridControl);
            Load += xERP150010_Load;
        }

        public string FInicio { get; set; }

        public string FFin { get; set; }

        public DataTable dtPagos { get; set; }

        private void xERP150010_Load(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(FInicio) || !string.IsNullOrEmpty(FFin))
                SetProgramMessage(string.Format("{0} - {1}", FInicio, FFin));
            PagosGridControl.DataSource = dtPagos;
        }
    }
}
