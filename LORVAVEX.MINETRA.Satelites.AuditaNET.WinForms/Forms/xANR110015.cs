using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// La pantalla de la opción ANAI2; con sendMailAuto envía por correo lo de los días que se indican.
    /// </summary>
    public class xANR110015 : eBookGeneralRibbonForm
    {
        public xANR110015()
        {
            Name = "xANR110015";
            Text = "xANR110015";
            FormNameBarStaticItem.Caption = Name;
            Load += xANR110015_Load;
        }

        public string StringConnection { get; set; }

        public bool sendMailAuto { get; set; }

        public int NumeroDias { get; set; }

        private void xANR110015_Load(object sender, System.EventArgs e)
        {
            SetProgramMessage(string.Format("sendMailAuto: {0}; NumeroDias: {1}", sendMailAuto, NumeroDias));
        }
    }
}
