using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANCI.
    /// </summary>
    public class xANR110114 : eBookGeneralRibbonForm
    {
        public xANR110114()
        {
            Name = "xANR110114";
            Text = "xANR110114";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
