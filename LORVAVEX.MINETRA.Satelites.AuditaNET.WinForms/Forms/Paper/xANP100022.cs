using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// El envío de correos automático de Paper (opción CANBR).
    /// </summary>
    public class xANP100022 : eBookGeneralRibbonForm
    {
        public xANP100022()
        {
            Name = "xANP100022";
            Text = "Bandeja de Correos";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
