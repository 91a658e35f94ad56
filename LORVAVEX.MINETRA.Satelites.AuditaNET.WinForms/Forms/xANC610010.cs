using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El análisis de metadatos del SAT (opciones ANIA y ANRG).
    /// </summary>
    public class xANC610010 : eBookGeneralRibbonForm
    {
        public xANC610010()
        {
            Name = "xANC610010";
            Text = "Análisis de Metadatos";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC610010_Load;
        }

        public bool IsAuto { get; set; }

        public int Tipo { get; set; }

        public int DiasAtras { get; set; }

        public bool showMessages { get; set; }

        private void xANC610010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("IsAuto: {0}; Tipo: {1}; DiasAtras: {2}; showMessages: {3}", IsAuto, Tipo, DiasAtras, showMessages));
        }
    }
}
