using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDT.
    /// </summary>
    public class xANU210010 : eBookGeneralRibbonForm
    {
        public xANU210010()
        {
            Name = "xANU210010";
            Text = "xANU210010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
