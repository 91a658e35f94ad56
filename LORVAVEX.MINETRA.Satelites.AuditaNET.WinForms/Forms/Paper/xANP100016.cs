using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// Los filtros nuevos de Paper (opción CANBN).
    /// </summary>
    public class xANP100016 : eBookGeneralRibbonForm
    {
        public xANP100016()
        {
            Name = "xANP100016";
            Text = "Filtros Nuevos";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
