using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// La configuración de Paper (opción CANBG).
    /// </summary>
    public class xANP100011 : eBookGeneralRibbonForm
    {
        public xANP100011()
        {
            Name = "xANP100011";
            Text = "Configuración Paper";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
