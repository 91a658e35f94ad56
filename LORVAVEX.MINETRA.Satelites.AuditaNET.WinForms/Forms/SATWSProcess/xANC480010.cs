/*
 * Imports one downloaded SAT request into the books. Importar parses the project code and calls
 * CLS_ImportarCFDISATv2.ImportWeb with NumDoc_Solicitud, then reports success in the program
 * message bar or shows any error in a message box. When AutoStart is set before the form opens,
 * Load runs the import through the button and then closes the form.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.WinForms;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La importación de una solicitud descargada del SAT (opción ANDB): Importar lleva a los
    /// libros los paquetes de la solicitud NumDoc_Solicitud del proyecto (CLS_ImportarCFDISATv2,
    /// la importación del centro de descargas); con AutoStart lo hace al abrirse y se cierra.
    /// </summary>
    public class xANC480010 : eBookGeneralRibbonForm
    {
        private readonly SimpleButton ImportarSimpleButton = new SimpleButton { Name = "ImportarSimpleButton", Text = "Importar", Dock = DockStyle.Top };

        public xANC480010()
        {
            Name = "xANC480010";
            Text = "Importación Individual SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(ImportarSimpleButton);
            ImportarSimpleButton.Click += ImportarSimpleButton_Click;
            Load += xANC480010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public bool ImportAll { get; set; }

        public int NumDoc_Solicitud { get; set; }

        public bool BusquedaCancelado { get; set; }

        private void xANC480010_Load(object sender, EventArgs e)
        {
            SetProgramMessage(string.Format("Solicitud: {0}", NumDoc_Solicitud));
            if (AutoStart)
            {
                // PerformClick runs the click handler synchronously, so the import has ended
                // before Close is called.
                ImportarSimpleButton.PerformClick();
                Close();
            }
        }

        private void ImportarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                int ProjectId;
                // TryParse leaves ProjectId at 0 when ProjectCode is not an integer. Example: "12"
                // gives 12, while "A1" gives 0 and the import still runs with project 0.
                int.TryParse(CONFIG.ProjectCode, out ProjectId);
                new CLS_ImportarCFDISATv2(CONFIG.SystemConnectionString).ImportWeb(ProjectId, NumDoc_Solicitud);
                SetProgramMessage(string.Format("Solicitud {0} importada.", NumDoc_Solicitud));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ImportarSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
