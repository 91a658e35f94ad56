using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// Las plantillas de Paper (opción CANBQ).
    /// </summary>
    public class xANP100019 : eBookGeneralRibbonForm
    {
        public xANP100019()
        {
            Name = "xANP100019";
            Text = "Plantillas Paper";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
