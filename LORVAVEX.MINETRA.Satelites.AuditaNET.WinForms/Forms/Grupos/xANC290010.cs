using System;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Grupos
{
    /// <summary>
    /// Ver grupos: opened from the imported CFDI screen (xANC110012, "Ver grupos") with that screen's
    /// satellite and settings, it lists the satellite's groupings.
    /// </summary>
    public class xANC290010 : eBookGeneralRibbonForm
    {
        private readonly GridControl AgrupacionesGridControl = new GridControl { Name = "AgrupacionesGridControl", Dock = DockStyle.Fill };

        public xANC290010()
        {
            Name = "xANC290010";
            Text = "Grupos";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(AgrupacionesGridControl);
            Load += xANC290010_Load;
        }

        public xANC110012.SatelliteType CurrentSatellite { get; set; }
        public xANC110012.GeneralSettings CurrentSettings { get; set; }

        private void xANC290010_Load(object sender, EventArgs e)
        {
            try
            {
                // The satellite's ToString form is appended to the title, e.g. "Grupos (X)".
                Text = string.Format("{0} ({1})", Text, CurrentSatellite);
                // CurrentSettings must be set before Load; if it is null the exception lands in
                // the catch below and is shown in a message box.
                if (CurrentSettings.AgrupacionesBAL != null)
                {
                    AgrupacionesGridControl.DataSource = CurrentSettings.AgrupacionesBAL.GetEntityObjects();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xANC290010_Load: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
