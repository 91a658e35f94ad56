using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes importados con su estatus ante el SAT, del satélite que se indica.
    /// </summary>
    public class xANC260012 : eBookGeneralRibbonForm
    {
        public enum SatelliteType
        {
            Guardata, AuditaNET
        }

        public xANC260012()
        {
            Name = "xANC260012";
            Text = "Comprobantes Importados con Estatus";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC260012_Load;
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void xANC260012_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
        }
    }
}
