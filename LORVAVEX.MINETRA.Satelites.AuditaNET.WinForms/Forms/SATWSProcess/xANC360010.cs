using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// Las descargas de las solicitudes al SAT (opción ANCO).
    /// </summary>
    public class xANC360010 : eBookGeneralRibbonForm
    {
        public xANC360010()
        {
            Name = "xANC360010";
            Text = "Descargas SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC360010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int NumDoc_Solicitud { get; set; }

        public bool BusquedaCancelado { get; set; }

        private void xANC360010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("LoadByUser: {0}; AutoStart: {1}; NumDoc_Solicitud: {2}; BusquedaCancelado: {3}", LoadByUser, AutoStart, NumDoc_Solicitud, BusquedaCancelado));
        }
    }
}
