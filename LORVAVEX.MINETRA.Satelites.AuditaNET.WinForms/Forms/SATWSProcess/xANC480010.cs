using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La importación de una solicitud descargada del SAT (opción ANDB).
    /// </summary>
    public class xANC480010 : eBookGeneralRibbonForm
    {
        public xANC480010()
        {
            Name = "xANC480010";
            Text = "Importación Individual SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC480010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public bool ImportAll { get; set; }

        public int NumDoc_Solicitud { get; set; }

        public bool BusquedaCancelado { get; set; }

        private void xANC480010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("LoadByUser: {0}; AutoStart: {1}; ImportAll: {2}; NumDoc_Solicitud: {3}; BusquedaCancelado: {4}", LoadByUser, AutoStart, ImportAll, NumDoc_Solicitud, BusquedaCancelado));
        }
    }
}
