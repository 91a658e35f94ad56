using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANRL.
    /// </summary>
    public class xANR110016 : eBookGeneralRibbonForm
    {
        public xANR110016()
        {
            Name = "xANR110016";
            Text = "xANR110016";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
