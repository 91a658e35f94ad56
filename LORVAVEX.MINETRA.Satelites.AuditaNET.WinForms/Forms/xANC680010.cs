using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Las nóminas importadas, del satélite que se indica.
    /// </summary>
    public class xANC680010 : eBookGeneralRibbonForm
    {
        public enum SatelliteId
        {
            AuditaNet, Guardata
        }

        public xANC680010()
        {
            Name = "xANC680010";
            Text = "Nóminas Importadas";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC680010_Load;
        }

        public SatelliteId Satellite { get; set; }

        private void xANC680010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("Satellite: {0}", Satellite));
        }
    }
}
