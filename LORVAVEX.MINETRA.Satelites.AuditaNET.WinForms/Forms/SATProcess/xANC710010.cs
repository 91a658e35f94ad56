using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.WinForms;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess
{
    /// <summary>
    /// La importación manual de los XML de una solicitud (opción ANRI) desde la carpeta que se
    /// indica: Importar los lleva a los libros como lo pide la solicitud (sobrescribir, conservar
    /// los archivos, catálogos) con CLS_ImportarCFDISATv2.StartImport; con AutoStart lo hace al
    /// abrirse y se cierra.
    /// </summary>
    public class xANC710010 : eBookGeneralRibbonForm
    {
        private readonly TextEdit PathTextEdit = new TextEdit { Name = "PathTextEdit", Dock = DockStyle.Top };
        private readonly SimpleButton ImportarSimpleButton = new SimpleButton { Name = "ImportarSimpleButton", Text = "Importar", Dock = DockStyle.Top };

        public xANC710010()
        {
            Name = "xANC710010";
            Text = "Importación Manual de XML";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(ImportarSimpleButton);
            ClientPanel.Controls.Add(PathTextEdit);
            ImportarSimpleButton.Click += ImportarSimpleButton_Click;
            Load += xANC710010_Load;
        }

        public string Path { get; set; }

        public CLS_SolicitudInfo solicitud { get; set; }

        public bool AutoStart { get; set; }

        private void xANC710010_Load(object sender, EventArgs e)
        {
            PathTextEdit.Text = Path;
            if (AutoStart)
            {
                ImportarSimpleButton.PerformClick();
                Close();
            }
        }

        private void ImportarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                new CLS_ImportarCFDISATv2(CONFIG.SystemConnectionString).StartImport(solicitud, PathTextEdit.Text);
                SetProgramMessage(string.Format("Importación de {0} terminada.", PathTextEdit.Text));
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ImportarSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
