using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDT2.
    /// </summary>
    public class xANU210011 : eBookGeneralRibbonForm
    {
        public xANU210011()
        {
            Name = "xANU210011";
            Text = "xANU210011";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
