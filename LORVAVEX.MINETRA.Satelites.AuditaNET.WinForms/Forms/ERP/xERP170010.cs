using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// La pantalla de la opción ANFI; xERP140011 la abre para el libro que indica
    /// (BookNameToValidate).
    /// </summary>
    public class xERP170010 : eBookGeneralRibbonForm
    {
        public xERP170010()
        {
            Name = "xERP170010";
            Text = "xERP170010";
            FormNameBarStaticItem.Caption = Name;
            Load += xERP170010_Load;
        }

        public string BookNameToValidate { get; set; }

        private void xERP170010_Load(object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(BookNameToValidate))
                SetProgramMessage(string.Format("Libro: {0}", BookNameToValidate));
        }
    }
}
