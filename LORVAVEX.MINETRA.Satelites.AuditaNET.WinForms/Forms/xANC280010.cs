using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes cancelados (opción ANCG), del satélite que se indica: el resumen mensual de
    /// los cancelados (GetResumenMensualCancelados) del año, mes y origen escogidos (al abrirse, el
    /// mes en curso y todos los orígenes), de los libros de AuditaNET o de Guardata. Su reporte es
    /// el procedimiento USP_RPT_ del satélite, nombrado como sus resúmenes hermanos
    /// (usp_RPT_AuditaNet_ResumenMensual, usp_RPT_Guardata_ResumenMensual).
    /// </summary>
    public class xANC280010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        private readonly SpinEdit AnioSpinEdit = new SpinEdit { Name = "AnioSpinEdit", Dock = DockStyle.Top, EditValue = DateTime.Today.Year };
        private readonly ComboBoxEdit MonthComboBoxEdit = new ComboBoxEdit { Name = "MonthComboBoxEdit", Dock = DockStyle.Top };
        private readonly ComboBoxEdit OrigenComboBoxEdit = new ComboBoxEdit { Name = "OrigenComboBoxEdit", Dock = DockStyle.Top };
        private readonly GridControl CanceladosGridControl = new GridControl { Name = "CanceladosGridControl", Dock = DockStyle.Fill };
        private readonly BarButtonItem BuscarBarButtonItem = new BarButtonItem { Name = "BuscarBarButtonItem", Caption = "Buscar" };

        public xANC280010()
        {
            Name = "xANC280010";
            Text = "Comprobantes Cancelados";
            FormNameBarStaticItem.Caption = Name;
            MonthComboBoxEdit.Properties.Items.AddRange(new object[] { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" });
            MonthComboBoxEdit.SelectedIndex = DateTime.Today.Month - 1;
            OrigenComboBoxEdit.Properties.Items.AddRange(new object[] { "Clientes", "Proveedores", "Recibos de Nómina" });
            AddRibbonButtons("A. Operación", "Procesos", BuscarBarButtonItem);
            BuscarBarButtonItem.ItemClick += (sender, e) => Buscar();
            // Docking is laid out from the last added control. The grid (Fill) therefore goes in
            // first and the year spinner last, so the order on screen is year, month, origin, then
            // grid.
            ClientPanel.Controls.Add(CanceladosGridControl);
            ClientPanel.Controls.Add(OrigenComboBoxEdit);
            ClientPanel.Controls.Add(MonthComboBoxEdit);
            ClientPanel.Controls.Add(AnioSpinEdit);
            // The search runs as soon as the form loads, so CurrentSatellite must be set before
            // the form is shown. If it is never set, it stays Guardata.
            Load += (sender, e) => Buscar();
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void Buscar()
        {
            try
            {
                SetProgramMessage(CurrentSatellite.ToString());
                // Only AuditaNET gets the SAT business class. Every other value falls back to
                // Guardata's CLS_gMaestraBAL.
                CLS_gMaestraBAL gMaestraBAL = CurrentSatellite == SatelliteType.AuditaNET ? new CLS_gMaestraSAT_BAL() : new CLS_gMaestraBAL();
                // With no origin selected, all three origins go as one quoted, comma-separated
                // list. Otherwise only the chosen text goes, e.g. 'Proveedores'.
                string Origen = OrigenComboBoxEdit.SelectedIndex < 0 ? "'Clientes','Proveedores','Recibos de Nómina'" : string.Format("'{0}'", OrigenComboBoxEdit.Text);
                // The month is sent 1-based, so index 0 becomes 1. The procedure name must match
                // the chosen satellite.
                CanceladosGridControl.DataSource = gMaestraBAL.GetResumenMensualCancelados(Convert.ToInt32(AnioSpinEdit.EditValue), MonthComboBoxEdit.SelectedIndex + 1,
                    Origen, CurrentSatellite == SatelliteType.AuditaNET ? "AuditaNet_ResumenMensualCancelados" : "Guardata_ResumenMensualCancelados");
            }
            catch (Exception ex)
            {
                // On failure the grid keeps its previous data.
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
