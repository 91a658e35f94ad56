using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El reporte de resultados (opción ANBK).
    /// </summary>
    public class xANR130010 : eBookGeneralRibbonForm
    {
        public xANR130010()
        {
            Name = "xANR130010";
            Text = "Reporte de Resultados";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
