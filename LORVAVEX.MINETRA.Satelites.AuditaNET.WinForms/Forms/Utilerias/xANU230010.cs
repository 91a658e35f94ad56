using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANFJ.
    /// </summary>
    public class xANU230010 : eBookGeneralRibbonForm
    {
        public xANU230010()
        {
            Name = "xANU230010";
            Text = "xANU230010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
