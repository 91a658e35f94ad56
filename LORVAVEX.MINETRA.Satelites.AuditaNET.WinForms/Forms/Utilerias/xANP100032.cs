using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDL.
    /// </summary>
    public class xANP100032 : eBookGeneralRibbonForm
    {
        public xANP100032()
        {
            Name = "xANP100032";
            Text = "xANP100032";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
