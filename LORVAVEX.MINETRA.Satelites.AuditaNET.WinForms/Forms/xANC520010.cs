using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANDZ.
    /// </summary>
    public class xANC520010 : eBookGeneralRibbonForm
    {
        public xANC520010()
        {
            Name = "xANC520010";
            Text = "xANC520010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
