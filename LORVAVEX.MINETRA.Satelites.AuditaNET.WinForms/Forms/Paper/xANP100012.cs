using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// Los reportes de Paper (opción CANBH).
    /// </summary>
    public class xANP100012 : eBookGeneralRibbonForm
    {
        public xANP100012()
        {
            Name = "xANP100012";
            Text = "Reportes Paper";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
