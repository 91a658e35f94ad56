using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.WinForms;
using CLS_Solicitud_BAL = SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// Las descargas de las solicitudes al SAT (opción ANCO): los paquetes descargados de las
    /// solicitudes del tipo elegido hechas en el periodo (CLS_Solicitud_BAL.GetDescargasBySolicitudSAT),
    /// del mes en curso al abrirse; Consultar, las del periodo y tipo elegidos.
    /// </summary>
    public class xANC360010 : eBookGeneralRibbonForm
    {
        private readonly GridControl DescargasGridControl = new GridControl { Name = "DescargasGridControl", Dock = DockStyle.Fill };
        private readonly PanelControl CapturaPanelControl = new PanelControl { Name = "CapturaPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly DateEdit InicialDateEdit = new DateEdit { Name = "InicialDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly DateEdit FinalDateEdit = new DateEdit { Name = "FinalDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly ComboBoxEdit TipoComboBoxEdit = new ComboBoxEdit { Name = "TipoComboBoxEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly SimpleButton ConsultarSimpleButton = new SimpleButton { Name = "ConsultarSimpleButton", Text = "Consultar", Dock = DockStyle.Left };

        public xANC360010()
        {
            Name = "xANC360010";
            Text = "Descargas SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            // The combo lists the Tipo_Solicitud names and starts on CFDI. Its Text is passed to
            // the query exactly as shown.
            TipoComboBoxEdit.Properties.Items.AddRange(Enum.GetNames(typeof(CLS_SolicitudUsuario_Info.Tipo_Solicitud)));
            TipoComboBoxEdit.EditValue = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI.ToString();
            CapturaPanelControl.Controls.AddRange(new Control[] { ConsultarSimpleButton, TipoComboBoxEdit, FinalDateEdit, InicialDateEdit });
            // The grid is added before the Top panel so that the panel docks first and the grid
            // fills the rest.
            ClientPanel.Controls.Add(DescargasGridControl);
            ClientPanel.Controls.Add(CapturaPanelControl);
            ConsultarSimpleButton.Click += ConsultarSimpleButton_Click;
            Load += xANC360010_Load;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int NumDoc_Solicitud { get; set; }

        public bool BusquedaCancelado { get; set; }

        private void xANC360010_Load(object sender, EventArgs e)
        {
            // The form opens on the current month to date: from the first of the month through
            // today.
            InicialDateEdit.DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            FinalDateEdit.DateTime = DateTime.Today;
            // Runs Consultar at once so the grid is filled on opening.
            ConsultarSimpleButton.PerformClick();
        }

        private void ConsultarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The dates go as picked, time part included. The final date is not widened to
                // 23:59:59 here, and Today opens it at midnight.
                DescargasGridControl.DataSource = new CLS_Solicitud_BAL().GetDescargasBySolicitudSAT(InicialDateEdit.DateTime, FinalDateEdit.DateTime, TipoComboBoxEdit.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ConsultarSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
