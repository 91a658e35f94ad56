using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El resumen anual de pagos (opción ANBS), del satélite que se indica.
    /// </summary>
    public class xANR140010 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        public xANR140010()
        {
            Name = "xANR140010";
            Text = "Resumen Anual de Pagos";
            FormNameBarStaticItem.Caption = Name;
            Load += xANR140010_Load;
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void xANR140010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
        }
    }
}
