using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// La importación de Excel de Paper (opción CANBO).
    /// </summary>
    public class xANP100018 : eBookGeneralRibbonForm
    {
        public xANP100018()
        {
            Name = "xANP100018";
            Text = "Importar Excel Paper";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
