using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.WinForms;
using static LORVAVEX.PROCNASA.GLOBAL;
using CLS_Solicitud_BAL = SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El monitor de las solicitudes de descarga masiva de todas las empresas del usuario (opción
    /// ANFC): sus solicitudes de usuario en cada proyecto que tiene permitido
    /// (CLS_SolicitudUsuario_BAL.GetSolicitudesCorp); Historial, las completadas
    /// (GetHistorialCorp); Solicitudes SAT, las solicitudes al SAT de esos proyectos
    /// (CLS_Solicitud_BAL.GetSolicitudesSATCorp).
    /// </summary>
    public class xANC450011 : eBookGeneralRibbonForm
    {
        private readonly GridControl SolicitudesGridControl = new GridControl { Name = "SolicitudesGridControl", Dock = DockStyle.Fill };
        private readonly PanelControl BotonesPanelControl = new PanelControl { Name = "BotonesPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly SimpleButton ActualizarSimpleButton = new SimpleButton { Name = "ActualizarSimpleButton", Text = "Actualizar", Dock = DockStyle.Left };
        private readonly SimpleButton HistorialSimpleButton = new SimpleButton { Name = "HistorialSimpleButton", Text = "Historial", Dock = DockStyle.Left };
        private readonly SimpleButton SolicitudesSATSimpleButton = new SimpleButton { Name = "SolicitudesSATSimpleButton", Text = "Solicitudes SAT", Dock = DockStyle.Left };

        public xANC450011()
        {
            Name = "xANC450011";
            Text = "Monitor Solicitudes SAT (WS) - Multiempresa";
            FormNameBarStaticItem.Caption = Name;
            // Left-docked controls dock in reverse of their collection order, so the last one
            // added takes the far left. The buttons read Actualizar, Historial, Solicitudes SAT
            // from left to right.
            BotonesPanelControl.Controls.AddRange(new Control[] { SolicitudesSATSimpleButton, HistorialSimpleButton, ActualizarSimpleButton });
            // The Fill grid is added before the Top panel so it docks last and takes only the
            // space the panel leaves.
            ClientPanel.Controls.Add(SolicitudesGridControl);
            ClientPanel.Controls.Add(BotonesPanelControl);
            ActualizarSimpleButton.Click += ActualizarSimpleButton_Click;
            HistorialSimpleButton.Click += HistorialSimpleButton_Click;
            SolicitudesSATSimpleButton.Click += SolicitudesSATSimpleButton_Click;
            // Loading runs the Actualizar handler, so the form opens showing the user's requests.
            // Here the sender is the form, not the button.
            Load += ActualizarSimpleButton_Click;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int BusquedaCancelado { get; set; }

        private void ActualizarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Each button replaces the grid's source. On failure the error is shown with the
                // handler's name, and the grid keeps what it showed before.
                SolicitudesGridControl.DataSource = new CLS_SolicitudUsuario_BAL().GetSolicitudesCorp(gUsuario.Iniciales);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ActualizarSimpleButton_Click: {0}", ex.Message));
            }
        }

        private void HistorialSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                SolicitudesGridControl.DataSource = new CLS_SolicitudUsuario_BAL().GetHistorialCorp(gUsuario.Iniciales);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("HistorialSimpleButton_Click: {0}", ex.Message));
            }
        }

        private void SolicitudesSATSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                SolicitudesGridControl.DataSource = new CLS_Solicitud_BAL().GetSolicitudesSATCorp(gUsuario.Iniciales);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("SolicitudesSATSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
