using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANEO.
    /// </summary>
    public class xCHK100010 : eBookGeneralRibbonForm
    {
        public xCHK100010()
        {
            Name = "xCHK100010";
            Text = "xCHK100010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
