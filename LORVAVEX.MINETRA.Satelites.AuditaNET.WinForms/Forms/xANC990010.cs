using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los metadatos del SAT contra los comprobantes descargados (opciones ANEZ y ANE99).
    /// </summary>
    public class xANC990010 : eBookGeneralRibbonForm
    {
        public xANC990010()
        {
            Name = "xANC990010";
            Text = "Metadatos vs Descargados";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC990010_Load;
        }

        public bool IsToDate { get; set; }

        public bool IsAuto { get; set; }

        private void xANC990010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("IsToDate: {0}; IsAuto: {1}", IsToDate, IsAuto));
        }
    }
}
