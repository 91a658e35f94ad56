using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Crear grupo: opened from the imported CFDI screen (xANC110012, "Crear grupo") with the CFDI
    /// selected there, the screen's satellite and settings and the month and year in process; it
    /// shows those CFDI.
    /// </summary>
    public class xANC300010 : eBookGeneralRibbonForm
    {
        private readonly GridControl ComprobantesGridControl = new GridControl { Name = "ComprobantesGridControl", Dock = DockStyle.Fill };

        public xANC300010()
        {
            Name = "xANC300010";
            Text = "Crear Grupo";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(ComprobantesGridControl);
            Load += xANC300010_Load;
        }

        public xANC110012.SatelliteType CurrentSatellite { get; set; }
        public xANC110012.GeneralSettings CurrentSettings { get; set; }
        public List<CLS_gMaestraInfo> gMaestraList { get; set; }
        public int MesProceso { get; set; }
        public int AnioProceso { get; set; }

        private void xANC300010_Load(object sender, EventArgs e)
        {
            Text = string.Format("{0} ({1} {2:00}/{3})", Text, CurrentSatellite, MesProceso, AnioProceso);
            ComprobantesGridControl.DataSource = gMaestraList;
        }
    }
}
