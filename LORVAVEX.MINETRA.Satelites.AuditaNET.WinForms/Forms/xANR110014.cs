using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANAI.
    /// </summary>
    public class xANR110014 : eBookGeneralRibbonForm
    {
        public xANR110014()
        {
            Name = "xANR110014";
            Text = "xANR110014";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
