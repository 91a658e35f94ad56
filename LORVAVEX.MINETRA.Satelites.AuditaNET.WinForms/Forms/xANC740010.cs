using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción CEEP.
    /// </summary>
    public class xANC740010 : eBookGeneralRibbonForm
    {
        public xANC740010()
        {
            Name = "xANC740010";
            Text = "xANC740010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
