using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La búsqueda de comprobantes cancelados por descarga masiva (opción ANBQWS).
    /// </summary>
    public class xANC770010 : eBookGeneralRibbonForm
    {
        public xANC770010()
        {
            Name = "xANC770010";
            Text = "Búsqueda de Cancelados (WS)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC770010_Load;
        }

        public bool IsAuto { get; set; }

        public int Emitidos { get; set; }

        public int Recibidos { get; set; }

        public int MesesAtras { get; set; }

        public int DivisionMes { get; set; }

        private void xANC770010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("IsAuto: {0}; Emitidos: {1}; Recibidos: {2}; MesesAtras: {3}; DivisionMes: {4}", IsAuto, Emitidos, Recibidos, MesesAtras, DivisionMes));
        }
    }
}
