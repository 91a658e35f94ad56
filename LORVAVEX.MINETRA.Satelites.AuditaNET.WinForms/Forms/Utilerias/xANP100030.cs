using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La pantalla de la opción ANDK.
    /// </summary>
    public class xANP100030 : eBookGeneralRibbonForm
    {
        public xANP100030()
        {
            Name = "xANP100030";
            Text = "xANP100030";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
