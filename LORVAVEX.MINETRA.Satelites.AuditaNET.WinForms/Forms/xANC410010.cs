using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANCV.
    /// </summary>
    public class xANC410010 : eBookGeneralRibbonForm
    {
        public xANC410010()
        {
            Name = "xANC410010";
            Text = "xANC410010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
