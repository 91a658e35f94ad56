using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Las facturas con el UUID que se indica, del satélite que se indica.
    /// </summary>
    public class xANC500010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        public xANC500010()
        {
            Name = "xANC500010";
            Text = "Facturas";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC500010_Load;
        }

        public string UUID { get; set; }

        public SatelliteType CurrentSatellite { get; set; }

        private void xANC500010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("UUID: {0}; CurrentSatellite: {1}", UUID, CurrentSatellite));
        }
    }
}
