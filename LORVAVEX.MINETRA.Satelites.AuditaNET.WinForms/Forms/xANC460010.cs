using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANRF.
    /// </summary>
    public class xANC460010 : eBookGeneralRibbonForm
    {
        public xANC460010()
        {
            Name = "xANC460010";
            Text = "xANC460010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
