using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// La importación B2B de Paper (opción CANBJ).
    /// </summary>
    public class xANP100014 : eBookGeneralRibbonForm
    {
        public xANP100014()
        {
            Name = "xANP100014";
            Text = "Importación B2B Paper";
            FormNameBarStaticItem.Caption = Name;
            Load += xANP100014_Load;
        }

        public bool InicioAutomatico { get; set; }

        private void xANP100014_Load(object sender, System.EventArgs e)
        {
            // Load only reports the flag in the status bar, for example "InicioAutomatico: True".
            SetProgramMessage(string.Format("InicioAutomatico: {0}", InicioAutomatico));
        }
    }
}
