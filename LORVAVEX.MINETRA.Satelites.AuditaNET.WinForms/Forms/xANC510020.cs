using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El cuadre diario ligero (opción ANRS) de los meses atrás que se indican.
    /// </summary>
    public class xANC510020 : eBookGeneralRibbonForm
    {
        public xANC510020()
        {
            Name = "xANC510020";
            Text = "Cuadre Diario (Ligero)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC510020_Load;
        }

        public int MesAtras { get; set; }

        private void xANC510020_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("MesAtras: {0}", MesAtras));
        }
    }
}
