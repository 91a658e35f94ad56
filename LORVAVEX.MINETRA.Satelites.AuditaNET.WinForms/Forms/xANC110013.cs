namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes importados, con sus impuestos (opción ANAB3), del satélite que se indica;
    /// xANC110013.Types.cs holds its nested types.
    /// </summary>
    public partial class xANC110013
    {
        public xANC110013()
        {
            Name = "xANC110013";
            Text = "Comprobantes Importados (Impuestos)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC110013_Load;
        }

        public SatelliteType CurrentSatellite { get; set; }

        private void xANC110013_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite));
        }
    }
}
