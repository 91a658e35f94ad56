using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El gestor de agrupaciones SAT (opción ANCH): lists AuditaNET's groupings (CLS_AgrupacionesSAT_BAL).
    /// Opened from the CFDI screen (xANC110112, "Ver grupos") with that screen's satellite and
    /// settings, it lists that satellite's groupings.
    /// </summary>
    public class xANC290010 : eBookGeneralRibbonForm
    {
        private readonly GridControl AgrupacionesGridControl = new GridControl { Name = "AgrupacionesGridControl", Dock = DockStyle.Fill };

        public xANC290010()
        {
            Name = "xANC290010";
            Text = "Gestor de Agrupaciones SAT";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(AgrupacionesGridControl);
            Load += xANC290010_Load;
        }

        public xANC110112.SatelliteType CurrentSatellite_BCI { get; set; }
        public xANC110112.GeneralSettings CurrentSettings_BCI { get; set; }

        private void xANC290010_Load(object sender, EventArgs e)
        {
            try
            {
                // Opened from ANCH with no settings, it manages AuditaNET's (SAT) groupings.
                Text = string.Format("{0} ({1})", Text, CurrentSettings_BCI.AgrupacionesBAL != null ? CurrentSatellite_BCI : xANC110112.SatelliteType.AuditaNET);
                AgrupacionesGridControl.DataSource = (CurrentSettings_BCI.AgrupacionesBAL ?? new CLS_AgrupacionesSAT_BAL()).GetEntityObjects();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xANC290010_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
