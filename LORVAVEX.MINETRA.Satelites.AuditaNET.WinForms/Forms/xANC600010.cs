using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANEF.
    /// </summary>
    public class xANC600010 : eBookGeneralRibbonForm
    {
        public xANC600010()
        {
            Name = "xANC600010";
            Text = "xANC600010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
