using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDQ.
    /// </summary>
    public class xANP100038 : eBookGeneralRibbonForm
    {
        public xANP100038()
        {
            Name = "xANP100038";
            Text = "xANP100038";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
