using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El monitor de las solicitudes al SAT de todas las empresas (opción ANCZ).
    /// </summary>
    public class xANC450010 : eBookGeneralRibbonForm
    {
        public xANC450010()
        {
            Name = "xANC450010";
            Text = "Monitor Solicitudes SAT - Multiempresa";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC450010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int BusquedaCancelado { get; set; }

        private void xANC450010_Load(object sender, System.EventArgs e)
        {
            // Same as the single-company monitor, without NumDoc_Solicitud. Set the values before
            // showing the form.
            SetProgramMessage(string.Format("LoadByUser: {0}; AutoStart: {1}; BusquedaCancelado: {2}", LoadByUser, AutoStart, BusquedaCancelado));
        }
    }
}
