using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La exportación a Excel (opción ANEXPORTEXCEL).
    /// </summary>
    public class xANP300110 : eBookGeneralRibbonForm
    {
        public xANP300110()
        {
            Name = "xANP300110";
            Text = "Exportar a Excel";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
