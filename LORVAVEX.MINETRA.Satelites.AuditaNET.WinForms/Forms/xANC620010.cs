using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANEG.
    /// </summary>
    public class xANC620010 : eBookGeneralRibbonForm
    {
        public xANC620010()
        {
            Name = "xANC620010";
            Text = "xANC620010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
