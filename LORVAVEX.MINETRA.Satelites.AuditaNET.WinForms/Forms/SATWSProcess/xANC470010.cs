using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La descarga de una solicitud al SAT (opción ANDA): Descargar baja los paquetes de la
    /// solicitud NumDoc_Solicitud por el centro de descargas (CLS_DownloadCFDIs); con AutoStart lo
    /// hace al abrirse y se cierra.
    /// </summary>
    public class xANC470010 : eBookGeneralRibbonForm
    {
        private readonly SimpleButton DescargarSimpleButton = new SimpleButton { Name = "DescargarSimpleButton", Text = "Descargar", Dock = DockStyle.Top };

        public xANC470010()
        {
            Name = "xANC470010";
            Text = "Descarga Individual SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(DescargarSimpleButton);
            DescargarSimpleButton.Click += DescargarSimpleButton_Click;
            Load += xANC470010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public bool DownloadAll { get; set; }

        public int NumDoc_Solicitud { get; set; }

        private void xANC470010_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.Format("Solicitud: {0}", NumDoc_Solicitud));
            // With AutoStart the click runs synchronously inside Load, and the form closes right
            // after, whether the download succeeded or not. A failure still shows its message box
            // before closing.
            if (AutoStart)
            {
                DescargarSimpleButton.PerformClick();
                Close();
            }
        }

        private void DescargarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The object is created only for its constructor's work and is not kept. The
                // success message runs only if that constructor does not throw.
                new CLS_DownloadCFDIs(NumDoc_Solicitud);
                SetProgramMessage(string.Format("Solicitud {0} descargada.", NumDoc_Solicitud));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("DescargarSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
