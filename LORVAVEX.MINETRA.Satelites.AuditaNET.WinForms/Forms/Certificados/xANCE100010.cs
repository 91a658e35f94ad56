using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Certificados
{
    /// <summary>
    /// La configuración de la e.firma (opción ANBF): muestra las e.firmas del proyecto (libro
    /// Aud_FielTemporal, CLS_FielTemporal_DAL.GetData) y Guardar agrega la del certificado, la
    /// llave, su contraseña y el RFC que se capturan, con la vigencia del certificado, y le adjunta
    /// los archivos del certificado y de la llave.
    /// </summary>
    public class xANCE100010 : eBookGeneralRibbonForm
    {
        private readonly GridControl FielGridControl = new GridControl { Name = "FielGridControl", Dock = DockStyle.Fill };
        private readonly PanelControl CapturaPanelControl = new PanelControl { Name = "CapturaPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly TextEdit CertificadoTextEdit = new TextEdit { Name = "CertificadoTextEdit", Dock = DockStyle.Left, Width = 220 };
        private readonly TextEdit KeyTextEdit = new TextEdit { Name = "KeyTextEdit", Dock = DockStyle.Left, Width = 220 };
        private readonly TextEdit ClaveTextEdit = new TextEdit { Name = "ClaveTextEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly TextEdit RFCTextEdit = new TextEdit { Name = "RFCTextEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly SimpleButton GuardarSimpleButton = new SimpleButton { Name = "GuardarSimpleButton", Text = "Guardar", Dock = DockStyle.Left };

        public xANCE100010()
        {
            Name = "xANCE100010";
            Text = "Configuración de la e.firma";
            FormNameBarStaticItem.Caption = Name;
            // Left-docked controls are laid out from the last added to the first, so this list
            // runs right to left. On screen the certificate label comes first and the Guardar
            // button last.
            CapturaPanelControl.Controls.AddRange(new Control[] { GuardarSimpleButton, RFCTextEdit, new LabelControl { Text = "RFC", Dock = DockStyle.Left }, ClaveTextEdit,
                new LabelControl { Text = "Contraseña", Dock = DockStyle.Left }, KeyTextEdit, new LabelControl { Text = "Llave (.key)", Dock = DockStyle.Left },
                CertificadoTextEdit, new LabelControl { Text = "Certificado (.cer)", Dock = DockStyle.Left } });
            // The Fill grid goes in before the Top panel so that it is docked last and takes only
            // the space left below the panel.
            ClientPanel.Controls.Add(FielGridControl);
            ClientPanel.Controls.Add(CapturaPanelControl);
            GuardarSimpleButton.Click += GuardarSimpleButton_Click;
            Load += xANCE100010_Load;
        }

        private void xANCE100010_Load(object sender, EventArgs e)
        {
            try
            {
                FielGridControl.DataSource = new CLS_FielTemporal_DAL().GetData();
            }
            catch (Exception ex)
            {
                // On failure the grid keeps whatever data source it had.
                MessageBox.Show(string.Format("xANCE100010_Load: {0}", ex.Message));
            }
        }

        private void GuardarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The certificate is opened first, so a missing or unreadable .cer file throws
                // before any row is inserted. NotBefore and NotAfter become ValidoDe and
                // ValidoHasta.
                X509Certificate2 Certificado = new X509Certificate2(CertificadoTextEdit.Text);
                int Id = new CLS_FielTemporal_DAL().Insert(new CLS_FielTemporalInfo
                {
                    RutaCertificado = CertificadoTextEdit.Text,
                    RutaKey = KeyTextEdit.Text,
                    ClavePrivada = ClaveTextEdit.Text,
                    RFC = RFCTextEdit.Text,
                    ValidoDe = Certificado.NotBefore,
                    ValidoHasta = Certificado.NotAfter
                });
                // The certificate and the key travel with the document, attached to their fields,
                // where the requests to the SAT read them (CLS_FIEL_BAL).
                int BookId = new CLS_Book().GetBook(CLS_FielTemporal_DAL.BookName).Id;
                CLS_FileFieldAttachmentBAL Attachments = new CLS_FileFieldAttachmentBAL();
                // The attachments are keyed by the book, the new row's Id and the field name.
                // Insert has already run, so if a file cannot be read here the row stays and the
                // error is only shown.
                Attachments.SaveFile(BookId, "E", Id, CLS_FielTemporalInfo.FieldNames.RutaCertificado, Path.GetFileName(CertificadoTextEdit.Text), File.ReadAllBytes(CertificadoTextEdit.Text));
                Attachments.SaveFile(BookId, "E", Id, CLS_FielTemporalInfo.FieldNames.RutaKey, Path.GetFileName(KeyTextEdit.Text), File.ReadAllBytes(KeyTextEdit.Text));
                // Reloads the grid so that it shows the new row.
                xANCE100010_Load(sender, e);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("GuardarSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
