using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// El reporte de complementos de pagos del tipo que se indica (opción ANFF).
    /// </summary>
    public class xERP130011 : eBookGeneralRibbonForm
    {
        public xERP130011()
        {
            Name = "xERP130011";
            Text = "Reporte de Complementos de Pagos";
            FormNameBarStaticItem.Caption = Name;
            Load += xERP130011_Load;
        }

        public string Tipo { get; set; }

        public bool AutoConciliacion { get; set; }

        private void xERP130011_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("Tipo: {0}; AutoConciliacion: {1}", Tipo, AutoConciliacion));
        }
    }
}
