using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El monitor de las solicitudes de descarga masiva al SAT (opción ANFB).
    /// </summary>
    public class xANC350011 : eBookGeneralRibbonForm
    {
        public xANC350011()
        {
            Name = "xANC350011";
            Text = "Monitor Solicitudes SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC350011_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int NumDoc_Solicitud { get; set; }

        public int BusquedaCancelado { get; set; }

        private void xANC350011_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("LoadByUser: {0}; AutoStart: {1}; NumDoc_Solicitud: {2}; BusquedaCancelado: {3}", LoadByUser, AutoStart, NumDoc_Solicitud, BusquedaCancelado));
        }
    }
}
