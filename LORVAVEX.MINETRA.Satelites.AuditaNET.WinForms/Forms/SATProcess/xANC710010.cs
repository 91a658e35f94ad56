using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// La importación manual de los XML de una solicitud (opción ANRI) desde la carpeta que se indica.
    /// </summary>
    public class xANC710010 : eBookGeneralRibbonForm
    {
        public xANC710010()
        {
            Name = "xANC710010";
            Text = "Importación Manual de XML";
            FormNameBarStaticItem.Caption = Name;
            Load += xANC710010_Load;
        }

        public string Path { get; set; }

        public LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudInfo solicitud { get; set; }

        public bool AutoStart { get; set; }

        private void xANC710010_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("Path: {0}; solicitud: {1}; AutoStart: {2}", Path, solicitud, AutoStart));
        }
    }
}
