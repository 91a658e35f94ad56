using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La descarga de una solicitud al SAT (opción ANDA).
    /// </summary>
    public class xANC470010 : eBookGeneralRibbonForm
    {
        public xANC470010()
        {
            Name = "xANC470010";
            Text = "Descarga Individual SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC470010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public bool DownloadAll { get; set; }

        public int NumDoc_Solicitud { get; set; }

        private void xANC470010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("LoadByUser: {0}; AutoStart: {1}; DownloadAll: {2}; NumDoc_Solicitud: {3}", LoadByUser, AutoStart, DownloadAll, NumDoc_Solicitud));
        }
    }
}
