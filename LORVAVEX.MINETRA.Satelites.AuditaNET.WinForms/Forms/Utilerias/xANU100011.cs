using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDI.
    /// </summary>
    public class xANU100011 : eBookGeneralRibbonForm
    {
        public xANU100011()
        {
            Name = "xANU100011";
            Text = "xANU100011";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
