using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// La pantalla de la opción ANFG, de los meses atrás que se indican.
    /// </summary>
    public class xANC700010 : eBookGeneralRibbonForm
    {
        public xANC700010()
        {
            Name = "xANC700010";
            Text = "xANC700010";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC700010_Load;
        }

        public int NumMesAtras { get; set; }

        private void xANC700010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("NumMesAtras: {0}", NumMesAtras));
        }
    }
}
