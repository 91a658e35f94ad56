using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANEP.
    /// </summary>
    public class xANC670010 : eBookGeneralRibbonForm
    {
        public xANC670010()
        {
            Name = "xANC670010";
            Text = "xANC670010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
