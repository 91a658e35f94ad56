using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANSF.
    /// </summary>
    public class xANC810010 : eBookGeneralRibbonForm
    {
        public xANC810010()
        {
            Name = "xANC810010";
            Text = "xANC810010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
