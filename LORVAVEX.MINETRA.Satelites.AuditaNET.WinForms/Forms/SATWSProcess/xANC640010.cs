using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using SATProcessCore.BusinessLayer.SATWSProcess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// Las solicitudes automáticas de descarga masiva (opción ANEI): cuenta los metadatos y los
    /// comprobantes del proyecto en el periodo y genera las solicitudes de usuario de lo que falta
    /// (CLS_VerificacionCFDIBAL.Start, en segundo plano). El periodo se da por días atrás, por año,
    /// por mes (CalcularFechaByDiasAtras, CalcularFechaByAnio, CalcularFechaByMesAnio, con los días
    /// de respaldo que se indican) o por las fechas elegidas: un botón cada uno.
    /// </summary>
    public class xANC640010 : eBookGeneralRibbonForm
    {
        private readonly PanelControl CapturaPanelControl = new PanelControl { Name = "CapturaPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly DateEdit InicialDateEdit = new DateEdit { Name = "InicialDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly DateEdit FinalDateEdit = new DateEdit { Name = "FinalDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly SpinEdit DiasSpinEdit = new SpinEdit { Name = "DiasSpinEdit", Dock = DockStyle.Left, Width = 60 };
        private readonly SpinEdit RespaldoSpinEdit = new SpinEdit { Name = "RespaldoSpinEdit", Dock = DockStyle.Left, Width = 60, Value = 3 };
        private readonly PanelControl BotonesPanelControl = new PanelControl { Name = "BotonesPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly SimpleButton DiasAtrasSimpleButton = new SimpleButton { Name = "DiasAtrasSimpleButton", Text = "Días atrás", Dock = DockStyle.Left };
        private readonly SimpleButton AnioSimpleButton = new SimpleButton { Name = "AnioSimpleButton", Text = "Por año", Dock = DockStyle.Left };
        private readonly SimpleButton MesSimpleButton = new SimpleButton { Name = "MesSimpleButton", Text = "Por mes", Dock = DockStyle.Left };
        private readonly SimpleButton FechasSimpleButton = new SimpleButton { Name = "FechasSimpleButton", Text = "Por fechas", Dock = DockStyle.Left };
        private CLS_BackgroundCallBack CallBack;

        public xANC640010()
        {
            Name = "xANC640010";
            Text = "Solicitudes Automáticas (WS)";
            FormNameBarStaticItem.Caption = Name;
            // Both dates start at yesterday.
            InicialDateEdit.DateTime = DateTime.Today.AddDays(-1);
            FinalDateEdit.DateTime = DateTime.Today.AddDays(-1);
            // Reverse of on-screen order: with Dock Left the last added sits leftmost, so the row
            // reads dates, days back, then backup days.
            CapturaPanelControl.Controls.AddRange(new Control[] { RespaldoSpinEdit, new LabelControl { Text = "Días de respaldo", Dock = DockStyle.Left }, DiasSpinEdit,
                new LabelControl { Text = "Días atrás", Dock = DockStyle.Left }, FinalDateEdit, InicialDateEdit });
            BotonesPanelControl.Controls.AddRange(new Control[] { FechasSimpleButton, MesSimpleButton, AnioSimpleButton, DiasAtrasSimpleButton });
            // Added in reverse of their stacking: with Dock Top the last added, the capture row,
            // sits above the buttons.
            ClientPanel.Controls.Add(BotonesPanelControl);
            ClientPanel.Controls.Add(CapturaPanelControl);
            DiasAtrasSimpleButton.Click += (sender, e) => Generar(CLS_VerificacionCFDIBAL.TipoEjecucion.DiasAtras);
            AnioSimpleButton.Click += (sender, e) => Generar(CLS_VerificacionCFDIBAL.TipoEjecucion.PorAnio);
            MesSimpleButton.Click += (sender, e) => Generar(CLS_VerificacionCFDIBAL.TipoEjecucion.PorMesAnio);
            FechasSimpleButton.Click += (sender, e) => Generar(CLS_VerificacionCFDIBAL.TipoEjecucion.PorFechas);
        }

        /// <summary>
        /// Works out the period the way asked and generates its user requests in the background.
        /// </summary>
        private void Generar(CLS_VerificacionCFDIBAL.TipoEjecucion Tipo)
        {
            try
            {
                // A new callback each run; the field keeps only the latest one.
                CallBack = new CLS_BackgroundCallBack();
                CLS_VerificacionCFDIBAL VerificacionCFDIBAL = new CLS_VerificacionCFDIBAL(CONFIG.SystemConnectionString, CallBack, VerificacionCFDI_GralCallBack, CONFIG.SystemConnectionString)
                {
                    ModoDeEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.Usuario,
                    TipoDeEjecucion = Tipo,
                    ProjectID = Convert.ToInt32(CONFIG.ProjectCode),
                    FechaInicial = InicialDateEdit.DateTime.Date,
                    FechaFinal = FinalDateEdit.DateTime.Date.AddDays(1).AddSeconds(-1)
                };
                // The cast drops any fraction typed in the spin edit.
                int Respaldo = (int)RespaldoSpinEdit.Value;
                switch (Tipo)
                {
                    case CLS_VerificacionCFDIBAL.TipoEjecucion.DiasAtras:
                        // Only the day counts are passed; the chosen dates play no part here.
                        VerificacionCFDIBAL.CalcularFechaByDiasAtras((int)DiasSpinEdit.Value, Respaldo);
                        break;
                    case CLS_VerificacionCFDIBAL.TipoEjecucion.PorAnio:
                        // Only the years of the two dates are passed; their months and days are
                        // ignored.
                        VerificacionCFDIBAL.CalcularFechaByAnio(InicialDateEdit.DateTime.Year, FinalDateEdit.DateTime.Year, Respaldo);
                        break;
                    case CLS_VerificacionCFDIBAL.TipoEjecucion.PorMesAnio:
                        // Only the year and month of the initial date are passed; the final date
                        // is ignored.
                        VerificacionCFDIBAL.CalcularFechaByMesAnio(InicialDateEdit.DateTime.Year, InicialDateEdit.DateTime.Month, Respaldo);
                        break;
                }
                // The properties are read back after the switch, so the period started is whatever
                // the Calcular call left in them; for PorFechas it stays the chosen dates. The
                // catch sees only what Start throws directly, while errors reported later arrive
                // as the callback's ERROR step.
                VerificacionCFDIBAL.Start(VerificacionCFDIBAL.FechaInicial, VerificacionCFDIBAL.FechaFinal);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Generar: {0}", ex.Message));
            }
        }

        /// <summary>
        /// What the generation reports: its step in the status bar, its end and its error in a
        /// message.
        /// </summary>
        private void VerificacionCFDI_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            // The step names must match these strings exactly; any other step is ignored.
            switch (e.StepCustom)
            {
                case "SHOWLOADING":
                    SetProgramMessage(e.MssgDet);
                    break;
                case "HIDELOADING":
                    // An empty message clears the status bar text.
                    SetProgramMessage(string.Empty);
                    break;
                case "SEND_COMPLETED":
                    MessageBox.Show(e.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;
                case "ERROR":
                    MessageBox.Show(e.MssgError);
                    break;
            }
        }
    }
}
