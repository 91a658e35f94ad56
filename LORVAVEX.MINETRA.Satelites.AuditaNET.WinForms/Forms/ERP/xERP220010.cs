using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// La pantalla de la opción ANFK.
    /// </summary>
    public class xERP220010 : eBookGeneralRibbonForm
    {
        public xERP220010()
        {
            Name = "xERP220010";
            Text = "xERP220010";
            FormNameBarStaticItem.Caption = Name;
        }
    }
}
