using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// La pantalla de la opción ANDW.
    /// </summary>
    public class xERP100010 : eBookGeneralRibbonForm
    {
        public xERP100010()
        {
            Name = "xERP100010";
            Text = "xERP100010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
