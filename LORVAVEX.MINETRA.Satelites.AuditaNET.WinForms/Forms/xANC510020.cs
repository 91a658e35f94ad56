using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using SATProcessCore.BusinessLayer.Procesos;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El cuadre diario ligero (opción ANRS) del mes de hace MesAtras meses: muestra los cuadres
    /// ligeros del año del proyecto (SAT CFDI Diario vs CFDI, CLS_CuadreMetaVsCFDI_BAL.SearchYear
    /// con LightweightMode); Cuadrar cuadra ese mes (StartReconcileMetaVsCFDI, en segundo plano) y
    /// vuelve a mostrarlos.
    /// </summary>
    public class xANC510020 : eBookGeneralRibbonForm
    {
        private readonly GridControl CuadresGridControl = new GridControl { Name = "CuadresGridControl", Dock = DockStyle.Fill };
        private readonly SimpleButton CuadrarSimpleButton = new SimpleButton { Name = "CuadrarSimpleButton", Text = "Cuadrar", Dock = DockStyle.Top };
        private readonly CLS_CuadreMetaVsCFDI_BAL CuadreBAL = new CLS_CuadreMetaVsCFDI_BAL { LightweightMode = true };
        private DateTime Mes;

        public xANC510020()
        {
            Name = "xANC510020";
            Text = "Cuadre Diario (Ligero)";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(CuadresGridControl);
            ClientPanel.Controls.Add(CuadrarSimpleButton);
            CuadreBAL.SetWithForm(true);
            CuadreBAL.OnCallback += CuadreBAL_OnCallback;
            CuadrarSimpleButton.Click += CuadrarSimpleButton_Click;
            Load += xANC510020_Load;
        }

        public int MesAtras { get; set; }

        private void xANC510020_Load(object sender, EventArgs e)
        {
            Mes = DateTime.Today.AddMonths(-MesAtras);
            SetProgramMessage(string.Format("{0} {1}", CuadreBAL.ConverMes(Mes.Month), Mes.Year));
            Buscar();
        }

        /// <summary>
        /// Shows the year's light reconciliations of the project; what failed, in a message.
        /// </summary>
        private void Buscar()
        {
            bool Result = true;
            CuadresGridControl.DataSource = CuadreBAL.SearchYear(Mes.Year, Convert.ToInt32(CONFIG.ProjectCode), ref Result);
            if (!Result)
            {
                MessageBox.Show(string.Concat(CuadreBAL.ErrorList));
                CuadreBAL.ErrorList.Clear();
            }
        }

        private void CuadrarSimpleButton_Click(object sender, EventArgs e)
        {
            // The reconciliation clears its year, month and project after each run.
            CuadreBAL.Year = Mes.Year;
            CuadreBAL.Month = Mes.Month;
            CuadreBAL.ProjectID = Convert.ToInt32(CONFIG.ProjectCode);
            CuadreBAL.StartReconcileMetaVsCFDI(() => { });
        }

        /// <summary>
        /// What the reconciliation reports: its step in the status bar, its end (the grid shown
        /// again) and its errors in a message.
        /// </summary>
        private void CuadreBAL_OnCallback(object sender, CLS_BackgroundResponseInfo e)
        {
            switch (e.StepCustom)
            {
                case "CONTROLS":
                    CuadrarSimpleButton.Enabled = e.BoolValue;
                    break;
                case "SHOWLOADING":
                    SetProgramMessage(e.MssgDet);
                    break;
                case "FINISHED":
                    Buscar();
                    break;
                case "SHOWERROR":
                    MessageBox.Show(e.MssgGral);
                    break;
            }
        }
    }
}
