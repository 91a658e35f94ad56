using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El reporte de restricciones (opción xANC220010).
    /// </summary>
    public class xANC220010 : eBookGeneralRibbonForm
    {
        public xANC220010()
        {
            Name = "xANC220010";
            Text = "Reporte de Restricciones";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
