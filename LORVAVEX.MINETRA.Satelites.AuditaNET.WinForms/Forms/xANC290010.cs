using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El gestor de agrupaciones SAT (opción ANCH). Opened from the CFDI screen (xANC110112, "Ver
    /// grupos") with that screen's satellite and settings, it lists the satellite's groupings.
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
                if (CurrentSettings_BCI.AgrupacionesBAL != null)
                {
                    Text = string.Format("{0} ({1})", Text, CurrentSatellite_BCI);
                    AgrupacionesGridControl.DataSource = CurrentSettings_BCI.AgrupacionesBAL.GetEntityObjects();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xANC290010_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
