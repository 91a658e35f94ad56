using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANDY.
    /// </summary>
    public class xANC530010 : eBookGeneralRibbonForm
    {
        public xANC530010()
        {
            Name = "xANC530010";
            Text = "xANC530010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
