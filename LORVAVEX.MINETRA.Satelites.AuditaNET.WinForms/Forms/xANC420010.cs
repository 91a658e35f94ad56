using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANCU.
    /// </summary>
    public class xANC420010 : eBookGeneralRibbonForm
    {
        public xANC420010()
        {
            Name = "xANC420010";
            Text = "xANC420010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
