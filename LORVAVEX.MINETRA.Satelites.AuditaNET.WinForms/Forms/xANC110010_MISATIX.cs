namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los comprobantes importados de MISATIX (opción COMP_IMP_MISATIX), del satélite que se indica;
    /// xANC110010_MISATIX.Types.cs holds its nested types.
    /// </summary>
    public partial class xANC110010_MISATIX
    {
        public xANC110010_MISATIX()
        {
            Name = "xANC110010_MISATIX";
            Text = "Comprobantes Importados MISATIX";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC110010_MISATIX_Load;
        }

        public SatelliteType CurrentSatellite_MISATIX { get; set; }

        private void xANC110010_MISATIX_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("CurrentSatellite: {0}", CurrentSatellite_MISATIX));
        }
    }
}
