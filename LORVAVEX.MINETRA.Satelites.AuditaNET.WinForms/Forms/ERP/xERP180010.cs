using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// La pantalla de la opción CNML; xERP140011 la abre con el pago que se concilia a mano
    /// (origen, RFC, documento y fecha de pago).
    /// </summary>
    public class xERP180010 : eBookGeneralRibbonForm
    {
        public xERP180010()
        {
            Name = "xERP180010";
            Text = "xERP180010";
            FormNameBarStaticItem.Caption = Name;
            Load += xERP180010_Load;
        }

        public string Origen { get; set; }
        public string RFC { get; set; }
        public string NoDocumento { get; set; }
        public string FPago { get; set; }
        public bool AutoFind { get; set; }

        private void xERP180010_Load(object sender, System.EventArgs e)
        {
            if (AutoFind)
                SetProgramMessage(string.Format("{0}; RFC: {1}; Documento: {2}; Fecha de pago: {3}", Origen, RFC, NoDocumento, FPago));
        }
    }
}
