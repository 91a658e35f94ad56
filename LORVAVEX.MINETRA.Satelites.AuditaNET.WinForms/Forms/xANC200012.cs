using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Descarga de comprobantes del portal del SAT (opción ANAQ).
    /// </summary>
    public class xANC200012 : eBookGeneralRibbonForm
    {
        public xANC200012()
        {
            Name = "xANC200012";
            Text = "Descarga de Comprobantes del SAT";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
