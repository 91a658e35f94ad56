using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El visor de facturas emitidas y recibidas (opciones ANAD y ANRT) desde el ejercicio que se le indica.
    /// </summary>
    public class xANC130010 : eBookGeneralRibbonForm
    {
        public xANC130010()
        {
            Name = "xANC130010";
            Text = "Visor de Facturas Emitidas y Recibidas";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC130010_Load;
        }

        public int EjercicioMinYear { get; set; }

        private void xANC130010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("EjercicioMinYear: {0}", EjercicioMinYear));
        }
    }
}
