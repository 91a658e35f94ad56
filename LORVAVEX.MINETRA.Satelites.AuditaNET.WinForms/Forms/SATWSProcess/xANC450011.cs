using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El monitor de las solicitudes de descarga masiva de todas las empresas (opción ANFC).
    /// </summary>
    public class xANC450011 : eBookGeneralRibbonForm
    {
        public xANC450011()
        {
            Name = "xANC450011";
            Text = "Monitor Solicitudes SAT (WS) - Multiempresa";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC450011_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int BusquedaCancelado { get; set; }

        private void xANC450011_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("LoadByUser: {0}; AutoStart: {1}; BusquedaCancelado: {2}", LoadByUser, AutoStart, BusquedaCancelado));
        }
    }
}
