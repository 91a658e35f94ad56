using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.WinForms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El monitor de las solicitudes de descarga masiva al SAT (opción ANFB): muestra las
    /// solicitudes de usuario del proyecto que no han terminado, con su avance
    /// (CLS_SolicitudUsuario_BAL.GetSolicitudes); Historial, las completadas (GetHistorial).
    /// </summary>
    public class xANC350011 : eBookGeneralRibbonForm
    {
        private readonly GridControl SolicitudesGridControl = new GridControl { Name = "SolicitudesGridControl", Dock = DockStyle.Fill };
        private readonly PanelControl BotonesPanelControl = new PanelControl { Name = "BotonesPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly SimpleButton ActualizarSimpleButton = new SimpleButton { Name = "ActualizarSimpleButton", Text = "Actualizar", Dock = DockStyle.Left };
        private readonly SimpleButton HistorialSimpleButton = new SimpleButton { Name = "HistorialSimpleButton", Text = "Historial", Dock = DockStyle.Left };

        public xANC350011()
        {
            Name = "xANC350011";
            Text = "Monitor Solicitudes SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            BotonesPanelControl.Controls.AddRange(new Control[] { HistorialSimpleButton, ActualizarSimpleButton });
            // The grid is added before the Top panel so that the panel docks first and takes the
            // top strip. The grid then fills the rest.
            ClientPanel.Controls.Add(SolicitudesGridControl);
            ClientPanel.Controls.Add(BotonesPanelControl);
            ActualizarSimpleButton.Click += ActualizarSimpleButton_Click;
            HistorialSimpleButton.Click += HistorialSimpleButton_Click;
            // Load reuses the Actualizar handler, so the form opens showing the unfinished
            // requests.
            Load += ActualizarSimpleButton_Click;
        }

        public bool LoadByUser { get; set; }

        public bool AutoStart { get; set; }

        public int NumDoc_Solicitud { get; set; }

        public int BusquedaCancelado { get; set; }

        private void ActualizarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Each refresh replaces the DataSource. On an error the grid keeps what it showed
                // before.
                SolicitudesGridControl.DataSource = new CLS_SolicitudUsuario_BAL().GetSolicitudes();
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
                // The history takes over the same grid, and Actualizar brings back the unfinished
                // list.
                SolicitudesGridControl.DataSource = new CLS_SolicitudUsuario_BAL().GetHistorial();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("HistorialSimpleButton_Click: {0}", ex.Message));
            }
        }
    }
}
