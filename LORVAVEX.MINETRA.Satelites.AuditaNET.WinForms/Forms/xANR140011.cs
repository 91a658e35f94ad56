using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El resumen anual de pagos (opción ANBS2), del satélite que se indica.
    /// </summary>
    public class xANR140011 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        public xANR140011()
        {
            Name = "xANR140011";
            Text = "Resumen Anual de Pagos";
            FormNameBarStaticItem.Caption = Name;
            Load += xANR140011_Load;
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void xANR140011_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
        }
    }
}
