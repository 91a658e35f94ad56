using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Las nóminas importadas en un rango de fechas, del satélite que se indica.
    /// </summary>
    public class xANC680011 : eBookGeneralRibbonForm
    {
        public enum SatelliteId
        {
            AuditaNet, Guardata
        }

        public xANC680011()
        {
            Name = "xANC680011";
            Text = "Nóminas Importadas por Rango de Fechas";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC680011_Load;
        }

        public SatelliteId Satellite { get; set; }

        private void xANC680011_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("Satellite: {0}", Satellite));
        }
    }
}
