using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANAI3.
    /// </summary>
    public class xANR110314 : eBookGeneralRibbonForm
    {
        public xANR110314()
        {
            Name = "xANR110314";
            Text = "xANR110314";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
