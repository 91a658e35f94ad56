using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANFH, de facturas o de complementos de pago.
    /// </summary>
    public class xANR190010 : eBookGeneralRibbonForm
    {
        public enum TypeCFDI
        {
            Facturas, ComplementosDePago
        }

        public xANR190010()
        {
            Name = "xANR190010";
            Text = "xANR190010";
            FormNameBarStaticItem.Caption = Name;
            Load += xANR190010_Load;
        }

        public TypeCFDI TypeData { get; set; }

        public bool Multiempresa { get; set; }

        private void xANR190010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("TypeData: {0}; Multiempresa: {1}", TypeData, Multiempresa));
        }
    }
}
