using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El navegador del programa (opción ANAA).
    /// </summary>
    public class xANC100010 : eBookGeneralRibbonForm
    {
        public xANC100010()
        {
            Name = "xANC100010";
            Text = "Navegador";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
