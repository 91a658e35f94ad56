using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes cancelados (opción ANCG), del satélite que se indica.
    /// </summary>
    public class xANC280010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        public xANC280010()
        {
            Name = "xANC280010";
            Text = "Comprobantes Cancelados";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC280010_Load;
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void xANC280010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
        }
    }
}
