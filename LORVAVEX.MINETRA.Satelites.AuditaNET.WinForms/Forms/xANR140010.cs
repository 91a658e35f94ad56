using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El resumen anual de pagos (opción ANBS), del satélite que se indica: el del año, origen y
    /// fecha de pago escogidos (al abrirse, el año en curso y todos los orígenes), de los libros de
    /// AuditaNET (GetResumenAnualPagos) o de Guardata (GetResumenAnualPagosG).
    /// </summary>
    public class xANR140010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        private readonly SpinEdit AnioSpinEdit = new SpinEdit { Name = "AnioSpinEdit", Dock = DockStyle.Top, EditValue = DateTime.Today.Year };
        private readonly ComboBoxEdit OrigenComboBoxEdit = new ComboBoxEdit { Name = "OrigenComboBoxEdit", Dock = DockStyle.Top };
        private readonly TextEdit FechaPagoTextEdit = new TextEdit { Name = "FechaPagoTextEdit", Dock = DockStyle.Top };
        private readonly GridControl ResumenGridControl = new GridControl { Name = "ResumenGridControl", Dock = DockStyle.Fill };
        private readonly BarButtonItem BuscarBarButtonItem = new BarButtonItem { Name = "BuscarBarButtonItem", Caption = "Buscar" };

        public xANR140010()
        {
            Name = "xANR140010";
            Text = "Resumen Anual de Pagos";
            FormNameBarStaticItem.Caption = Name;
            OrigenComboBoxEdit.Properties.Items.AddRange(new object[] { "Clientes", "Proveedores", "Recibos de Nómina" });
            AddRibbonButtons("A. Operación", "Procesos", BuscarBarButtonItem);
            BuscarBarButtonItem.ItemClick += (sender, e) => Buscar();
            ClientPanel.Controls.Add(ResumenGridControl);
            ClientPanel.Controls.Add(FechaPagoTextEdit);
            ClientPanel.Controls.Add(OrigenComboBoxEdit);
            ClientPanel.Controls.Add(AnioSpinEdit);
            Load += (sender, e) => Buscar();
        }

        public SatelliteType CurrentSatellite { get; set; }

        /// <summary>
        /// The origin chosen as the summaries take it (a quoted list); all of them when none is.
        /// </summary>
        private string Origen
        {
            get { return OrigenComboBoxEdit.SelectedIndex < 0 ? "'Clientes','Proveedores','Recibos de Nómina'" : string.Format("'{0}'", OrigenComboBoxEdit.Text); }
        }

        private DataTable GetResumen(int Anio, string Origen, string FechaPago)
        {
            return CurrentSatellite == SatelliteType.AuditaNET ? new CLS_gMaestraSAT_BAL().GetResumenAnualPagos(Anio, Origen, FechaPago)
                : new CLS_gMaestraSAT_BAL().GetResumenAnualPagosG(Anio, Origen, FechaPago);
        }

        private void Buscar()
        {
            try
            {
                SetProgramMessage(CurrentSatellite.ToString());
                ResumenGridControl.DataSource = GetResumen(Convert.ToInt32(AnioSpinEdit.EditValue), Origen, FechaPagoTextEdit.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
