using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// Los filtros de Paper (opción CANBI).
    /// </summary>
    public class xANP100013 : eBookGeneralRibbonForm
    {
        public xANP100013()
        {
            Name = "xANP100013";
            Text = "Filtros Paper";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
