using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.EntityObjects.Permissions;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// La búsqueda de comprobantes cancelados por descarga masiva (opción ANBQWS): Verificar pide
    /// al SAT, mes por mes desde hace MesesAtras meses hasta hoy, los metadatos de los emitidos y
    /// recibidos del proyecto y marca cancelados los que el SAT tiene cancelados
    /// (CLS_VerificarCancelados_BAL.RequestCanceledMetadata, en segundo plano); con IsAuto lo hace
    /// al abrirse.
    /// </summary>
    public class xANC770010 : eBookGeneralRibbonForm
    {
        private readonly SimpleButton VerificarSimpleButton = new SimpleButton { Name = "VerificarSimpleButton", Text = "Verificar", Dock = DockStyle.Top };
        private readonly SpinEdit MesesSpinEdit = new SpinEdit { Name = "MesesSpinEdit", Dock = DockStyle.Top };
        private CLS_BackgroundCallBack CallBack;

        public xANC770010()
        {
            Name = "xANC770010";
            Text = "Búsqueda de Cancelados (WS)";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(VerificarSimpleButton);
            ClientPanel.Controls.Add(MesesSpinEdit);
            VerificarSimpleButton.Click += VerificarSimpleButton_Click;
            Load += xANC770010_Load;
        }

        public bool IsAuto { get; set; }

        public int Emitidos { get; set; }

        public int Recibidos { get; set; }

        public int MesesAtras { get; set; }

        public int DivisionMes { get; set; }

        private void xANC770010_Load(object sender, EventArgs e)
        {
            // MesesAtras is copied into the spin edit first so that an automatic run uses it too.
            MesesSpinEdit.Value = MesesAtras;
            if (IsAuto)
                VerificarSimpleButton.PerformClick();
        }

        private void VerificarSimpleButton_Click(object sender, EventArgs e)
        {
            // Inicial is day 1 of the month MesesSpinEdit months back. For example, any day of
            // month M with a value of 3 gives day 1 of month M-3, and 0 gives day 1 of the current
            // month. It is read here, on the UI thread, before the worker starts.
            DateTime Inicial = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-(int)MesesSpinEdit.Value);
            // Each run gets a fresh callback, so handlers never pile up on one instance.
            CallBack = new CLS_BackgroundCallBack();
            CallBack.GralCallBack += CallBack_GralCallBack;
            CallBack.RunMethod(new Thread(() =>
            {
                try
                {
                    // CONFIG.ProjectCode must be an integer. Otherwise Convert throws, and the
                    // catch below reports it as ERROR.
                    int ProjectId = Convert.ToInt32(CONFIG.ProjectCode);
                    List<Project> Proyectos = new List<Project> { CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetProjectById(ProjectId) };
                    new CLS_VerificarCancelados_BAL(ProjectId, CONFIG.SystemConnectionString, CONFIG.SystemConnectionString).RequestCanceledMetadata(Proyectos, Inicial, DateTime.Today, CallBack);
                }
                catch (Exception ex)
                {
                    // The exception is turned into an ERROR step because an exception left
                    // unhandled on this thread would end the process.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ERROR", MssgError = string.Format("VerificarSimpleButton_Click: {0}", ex.Message) });
                }
            }));
        }

        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            // Steps other than these four are ignored.
            switch (e.Response.StepCustom)
            {
                case "CONTROLS":
                    // BoolValue decides whether Verificar can be pressed.
                    VerificarSimpleButton.Enabled = e.Response.BoolValue;
                    break;
                case "SHOWLOADING":
                    SetProgramMessage(string.Format("{0}: {1}", e.Response.MssgGral, e.Response.MssgDet));
                    break;
                case "FINISHED":
                    SetProgramMessage(string.Empty);
                    MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case "ERROR":
                    MessageBox.Show(e.Response.MssgError);
                    break;
            }
        }
    }
}
