using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los pagos del periodo que se le entrega; xERP140011 la abre con el de su reporte: los
    /// comprobantes de pago del SAT (gMaestraSAT) de esas fechas.
    /// </summary>
    public class xANC660010 : eBookGeneralRibbonForm
    {
        private readonly GridControl PagosGridControl = new GridControl { Name = "PagosGridControl", Dock = DockStyle.Fill };

        public xANC660010()
        {
            Name = "xANC660010";
            Text = "Pagos";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(PagosGridControl);
            Load += xANC660010_Load;
        }

        public DateTime FechaInicio { get; set; }

        public DateTime FechaFin { get; set; }

        private void xANC660010_Load(object sender, EventArgs e)
        {
            try
            {
                SetProgramMessage(string.Format("{0:dd/MM/yyyy} - {1:dd/MM/yyyy}", FechaInicio, FechaFin));
                PagosGridControl.DataSource = new CLS_gMaestraSAT_BAL().GetEntityObjectsByFechas(FechaInicio, FechaFin, "pago", string.Empty);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xANC660010_Load: {0}", ex.Message));
            }
        }
    }
}
