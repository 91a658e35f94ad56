using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDO.
    /// </summary>
    public class xANP100034 : eBookGeneralRibbonForm
    {
        public xANP100034()
        {
            Name = "xANP100034";
            Text = "xANP100034";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
