using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDP.
    /// </summary>
    public class xANP100036 : eBookGeneralRibbonForm
    {
        public xANP100036()
        {
            Name = "xANP100036";
            Text = "xANP100036";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
