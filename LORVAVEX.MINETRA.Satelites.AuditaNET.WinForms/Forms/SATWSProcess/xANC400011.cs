using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El análisis de metadatos del SAT en modo de prueba.
    /// </summary>
    public class xANC400011 : eBookGeneralRibbonForm
    {
        public xANC400011()
        {
            Name = "xANC400011";
            Text = "Análisis de Metadatos (Prueba)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC400011_Load;
        }

        /// <summary>
        /// Set IsAuto before showing the form. Load reads it once, only to report it in the program
        /// message.
        /// </summary>
        public bool IsAuto { get; set; }

        private void xANC400011_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("IsAuto: {0}", IsAuto));
        }
    }
}
