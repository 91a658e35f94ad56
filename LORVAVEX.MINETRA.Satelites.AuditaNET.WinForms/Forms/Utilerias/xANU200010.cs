using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La utilería de índices (opción ANDR), del satélite que se indica.
    /// </summary>
    public class xANU200010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        public xANU200010()
        {
            Name = "xANU200010";
            Text = "Utilería de Índices";
            FormNameBarStaticItem.Caption = Name;
            Load += xANU200010_Load;
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void xANU200010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
        }
    }
}
