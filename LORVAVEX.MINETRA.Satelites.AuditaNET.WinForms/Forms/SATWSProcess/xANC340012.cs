using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El envío de solicitudes de descarga masiva al SAT (opciones ANFA y ANFA2): Enviar guarda la
    /// solicitud de usuario del periodo y tipo elegidos (CLS_EnvioSolicitudUsuario.Start, en
    /// segundo plano) para que el servicio la envíe al SAT; Total de CFDI pregunta al SAT cuántos
    /// comprobantes tiene el periodo (GetTotalCFDIs). Automático con los parámetros que se le
    /// entregan (fecha inicial y final): envía emitidos y recibidos del periodo.
    /// </summary>
    public class xANC340012 : eBookGeneralRibbonForm
    {
        private readonly PanelControl CapturaPanelControl = new PanelControl { Name = "CapturaPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly DateEdit InicialDateEdit = new DateEdit { Name = "InicialDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly DateEdit FinalDateEdit = new DateEdit { Name = "FinalDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly ComboBoxEdit TipoComboBoxEdit = new ComboBoxEdit { Name = "TipoComboBoxEdit", Dock = DockStyle.Left, Width = 150 };
        private readonly SimpleButton EnviarSimpleButton = new SimpleButton { Name = "EnviarSimpleButton", Text = "Enviar", Dock = DockStyle.Left };
        private readonly SimpleButton TotalSimpleButton = new SimpleButton { Name = "TotalSimpleButton", Text = "Total de CFDI", Dock = DockStyle.Left };
        private CLS_BackgroundCallBack CallBack;

        public xANC340012()
        {
            Name = "xANC340012";
            Text = "Envío de Solicitudes SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            // The items are the enum names in declaration order, so SelectedIndex casts straight
            // back to Tipo_Comprobante. This holds only while the enum values run 0, 1, 2 in that
            // order.
            TipoComboBoxEdit.Properties.Items.AddRange(Enum.GetNames(typeof(CLS_SolicitudUsuario_Info.Tipo_Comprobante)));
            TipoComboBoxEdit.SelectedIndex = (int)CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos;
            // Left-docked controls lay out in reverse of the add order, so from left to right the
            // panel shows initial date, final date, type, Enviar and Total.
            CapturaPanelControl.Controls.AddRange(new Control[] { TotalSimpleButton, EnviarSimpleButton, TipoComboBoxEdit, FinalDateEdit, InicialDateEdit });
            ClientPanel.Controls.Add(CapturaPanelControl);
            EnviarSimpleButton.Click += EnviarSimpleButton_Click;
            TotalSimpleButton.Click += TotalSimpleButton_Click;
            Load += xANC340012_Load;
        }

        public bool IsAuto { get; set; }

        public List<string> ParameterList { get; set; }

        private void xANC340012_Load(object sender, EventArgs e)
        {
            // Both dates default to yesterday, a period of one day.
            InicialDateEdit.DateTime = DateTime.Today.AddDays(-1);
            FinalDateEdit.DateTime = DateTime.Today.AddDays(-1);
            if (IsAuto)
            {
                // Automatic start needs the initial and final dates as the first two parameters.
                // With fewer, the form stays open on yesterday and nothing is sent.
                if (ParameterList.Count < 2)
                {
                    MessageBox.Show("No se recibieron todos los parámetros necesarios", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // Convert.ToDateTime parses with the current culture. A text it cannot read throws
                // out of Load.
                InicialDateEdit.DateTime = Convert.ToDateTime(ParameterList[0]);
                FinalDateEdit.DateTime = Convert.ToDateTime(ParameterList[1]);
                // This runs Enviar as if clicked. The type stays at the default
                // Emitidos_Recibidos, so issued and received are both sent.
                EnviarSimpleButton.PerformClick();
            }
        }

        /// <summary>
        /// The user request of the period and type chosen, for the project open.
        /// </summary>
        private CLS_SolicitudUsuario_Info Solicitud()
        {
            int ProjectId;
            // A ProjectCode that is not a whole number leaves ProjectId at 0 rather than failing.
            int.TryParse(CONFIG.ProjectCode, out ProjectId);
            // Each call gets a new IdInterno, so every Enviar or Total builds a distinct request.
            return new CLS_SolicitudUsuario_Info
            {
                IdInterno = Guid.NewGuid().ToString(),
                Fecha = DateTime.Now,
                FechaInicial = InicialDateEdit.DateTime.Date,
                FechaFinal = FinalDateEdit.DateTime.Date.AddDays(1).AddSeconds(-1),
                TipoComprobante = (CLS_SolicitudUsuario_Info.Tipo_Comprobante)TipoComboBoxEdit.SelectedIndex,
                TipoSolicitud = CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI.ToString(),
                ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.Usuario,
                EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                IdProject = ProjectId,
                NombreProyecto = CONFIG.ProjectName
            };
        }

        private void EnviarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A fresh callback is made per send, and the field keeps only the latest one.
                CallBack = new CLS_BackgroundCallBack();
                new CLS_EnvioSolicitudUsuario(CallBack, EnvioSolicitud_GralCallBack, CONFIG.SystemConnectionString, CONFIG.SystemConnectionString)
                    .Start(Solicitud(), TipoComboBoxEdit.SelectedIndex == (int)CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos);
            }
            catch (Exception ex)
            {
                // This catches only what fails while building or starting the send. What the
                // sending reports later arrives through EnvioSolicitud_GralCallBack.
                MessageBox.Show(string.Format("EnviarSimpleButton_Click: {0}", ex.Message));
            }
        }

        private void TotalSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // GetTotalCFDIs returns its count directly, so the form waits on the SAT's answer.
                int Total = new CLS_EnvioSolicitudUsuario(CONFIG.SystemConnectionString, CONFIG.SystemConnectionString).GetTotalCFDIs(Solicitud());
                MessageBox.Show(string.Format("Total de CFDI: {0}", Total), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("TotalSimpleButton_Click: {0}", ex.Message));
            }
        }

        /// <summary>
        /// What the sending reports: its step in the status bar, its error in a message.
        /// </summary>
        private void EnvioSolicitud_GralCallBack(object sender, CLS_BackgroundResponseInfo e)
        {
            // StepCustom values other than these two are ignored.
            switch (e.StepCustom)
            {
                case "SHOW_LOADING":
                    SetProgramMessage(e.MssgDet);
                    break;
                case "ERROR":
                    MessageBox.Show(e.MssgError);
                    break;
            }
        }
    }
}
