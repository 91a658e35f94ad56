using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANDX.
    /// </summary>
    public class xANR110214 : eBookGeneralRibbonForm
    {
        public xANR110214()
        {
            Name = "xANR110214";
            Text = "xANR110214";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
