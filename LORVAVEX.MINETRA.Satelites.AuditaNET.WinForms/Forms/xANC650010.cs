using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción TESTTILE.
    /// </summary>
    public class xANC650010 : eBookGeneralRibbonForm
    {
        public xANC650010()
        {
            Name = "xANC650010";
            Text = "xANC650010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
