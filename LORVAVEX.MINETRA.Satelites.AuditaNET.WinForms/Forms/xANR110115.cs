using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANEJ.
    /// </summary>
    public class xANR110115 : eBookGeneralRibbonForm
    {
        public xANR110115()
        {
            Name = "xANR110115";
            Text = "xANR110115";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
