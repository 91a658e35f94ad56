using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias
{
    /// <summary>
    /// La bitácora de cancelaciones (opción ANSA).
    /// </summary>
    public class xANU250010 : eBookGeneralRibbonForm
    {
        public xANU250010()
        {
            Name = "xANU250010";
            Text = "Bitácora de Cancelaciones";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
