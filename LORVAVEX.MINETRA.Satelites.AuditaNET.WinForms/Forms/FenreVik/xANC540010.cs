using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.FenreVik
{
    /// <summary>
    /// La importación de FenreVik (opción ANEA), de una empresa o de todas.
    /// </summary>
    public class xANC540010 : eBookGeneralRibbonForm
    {
        public xANC540010()
        {
            Name = "xANC540010";
            Text = "Importación FenreVik";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC540010_Load;
        }

        public int m_MultiEmpresa { get; set; }

        private void xANC540010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("m_MultiEmpresa: {0}", m_MultiEmpresa));
        }
    }
}
