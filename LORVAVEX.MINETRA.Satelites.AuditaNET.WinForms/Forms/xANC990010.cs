using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.WinForms;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Los metadatos del SAT contra los comprobantes descargados (opciones ANEZ y ANE99): Consultar
    /// compara los metadatos de la empresa en el periodo con sus comprobantes en gMaestraSAT
    /// (CLS_MetadatosSAT_DAL.ExecuteSpSatMetadataVsCfidsGmaestra), o solo los que faltan; con
    /// IsAuto consulta al abrirse el periodo de CLS_SATProcess.CurrentSettings (hasta hoy con
    /// IsToDate).
    /// </summary>
    public class xANC990010 : eBookGeneralRibbonForm
    {
        private readonly GridControl ResultadoGridControl = new GridControl { Name = "ResultadoGridControl", Dock = DockStyle.Fill };
        private readonly PanelControl CapturaPanelControl = new PanelControl { Name = "CapturaPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly DateEdit InicialDateEdit = new DateEdit { Name = "InicialDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly DateEdit FinalDateEdit = new DateEdit { Name = "FinalDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly CheckEdit FaltantesCheckEdit = new CheckEdit { Name = "FaltantesCheckEdit", Text = "Solo faltantes", Dock = DockStyle.Left };
        private readonly SimpleButton ConsultarSimpleButton = new SimpleButton { Name = "ConsultarSimpleButton", Text = "Consultar", Dock = DockStyle.Left };

        public xANC990010()
        {
            Name = "xANC990010";
            Text = "Metadatos vs Descargados";
            FormNameBarStaticItem.Caption = Name;
            // Left-docked controls line up in reverse of the order added, so the initial date ends
            // up leftmost and the button rightmost.
            CapturaPanelControl.Controls.AddRange(new Control[] { ConsultarSimpleButton, FaltantesCheckEdit, FinalDateEdit, InicialDateEdit });
            // The grid goes in before the top panel so that it docks last and fills only what the
            // panel leaves.
            ClientPanel.Controls.Add(ResultadoGridControl);
            ClientPanel.Controls.Add(CapturaPanelControl);
            ConsultarSimpleButton.Click += ConsultarSimpleButton_Click;
            Load += xANC990010_Load;
        }

        public bool IsToDate { get; set; }

        public bool IsAuto { get; set; }

        private void xANC990010_Load(object sender, EventArgs e)
        {
            // These defaults run from the 1st of the current month to today, e.g. on the 17th,
            // from the 1st to the 17th.
            InicialDateEdit.DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            FinalDateEdit.DateTime = DateTime.Today;
            if (IsAuto)
            {
                // IsAuto replaces both defaults with the stored period, and IsToDate then moves
                // only the end back to today.
                InicialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                FinalDateEdit.DateTime = IsToDate ? DateTime.Today : CLS_SATProcess.CurrentSettings.FinalDate;
                // This runs inside Load, before the form is shown, so any error message appears
                // first.
                ConsultarSimpleButton.PerformClick();
            }
        }

        private void ConsultarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                CLS_MetadatosSAT_DAL MetadatosDAL = new CLS_MetadatosSAT_DAL();
                // Both times of day are dropped and the end is moved to 23:59:59 of the final day,
                // so that whole day is included.
                ResultadoGridControl.DataSource = MetadatosDAL.ExecuteSpSatMetadataVsCfidsGmaestra(InicialDateEdit.DateTime.Date, FinalDateEdit.DateTime.Date.AddDays(1).AddSeconds(-1),
                    new CLS_CompaniaBAL().GetCompaniaInfo().Rfc, CONFIG.SystemConnectionString, FaltantesCheckEdit.Checked);
            }
            catch (Exception ex)
            {
                // Any failure, including reading the company, only shows this message and leaves
                // the grid as it was.
                MessageBox.Show(string.Format("ConsultarSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
