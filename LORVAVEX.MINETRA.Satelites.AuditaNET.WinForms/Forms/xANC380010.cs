using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANCQ.
    /// </summary>
    public class xANC380010 : eBookGeneralRibbonForm
    {
        public xANC380010()
        {
            Name = "xANC380010";
            Text = "xANC380010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
