using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANRE, del origen que se indica.
    /// </summary>
    public class xANC730010 : eBookGeneralRibbonForm
    {
        public xANC730010()
        {
            Name = "xANC730010";
            Text = "xANC730010";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC730010_Load;
        }

        public string OrigenSAT { get; set; }

        private void xANC730010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("OrigenSAT: {0}", OrigenSAT));
        }
    }
}
