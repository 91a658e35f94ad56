using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El monitor de las solicitudes al SAT (opción ANCN).
    /// </summary>
    public class xANC350010 : eBookGeneralRibbonForm
    {
        public xANC350010()
        {
            Name = "xANC350010";
            Text = "Monitor Solicitudes SAT";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC350010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int NumDoc_Solicitud { get; set; }

        public int BusquedaCancelado { get; set; }

        private void xANC350010_Load(object sender, System.EventArgs e)
        {
            // This only echoes the start parameters in the status bar. They must be set before the
            // form is shown, or their defaults are echoed.
            SetProgramMessage(string.Format("LoadByUser: {0}; AutoStart: {1}; NumDoc_Solicitud: {2}; BusquedaCancelado: {3}", LoadByUser, AutoStart, NumDoc_Solicitud, BusquedaCancelado));
        }
    }
}
