using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper
{
    /// <summary>
    /// La bitácora Paper de los recibos emitidos (opción CANBS).
    /// </summary>
    public class xANP100024 : eBookGeneralRibbonForm
    {
        public xANP100024()
        {
            Name = "xANP100024";
            Text = "Bitácora Paper";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
