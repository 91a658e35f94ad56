using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.WinForms;
using static LORVAVEX.PROCNASA.GLOBAL;
using CLS_Solicitud_BAL = SATProcessCore.BusinessLayer.SATWSProcess.CLS_Solicitud_BAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// El análisis de metadatos del SAT (opciones ANIA y ANRG): Descargar metadatos pide al SAT los
    /// metadatos del periodo, emitidos y/o recibidos, los importa y deja las solicitudes de CFDI
    /// que les corresponden (CLS_Solicitud_BAL.DescargarMetadatos). ANIA lo da por DiasAtras (hasta
    /// ayer) y Tipo (0 emitidos, 1 recibidos); ANRG por CLS_SATProcess.CurrentSettings; con IsAuto
    /// descarga al abrirse y se cierra.
    /// </summary>
    public class xANC610010 : eBookGeneralRibbonForm
    {
        private readonly PanelControl CapturaPanelControl = new PanelControl { Name = "CapturaPanelControl", Dock = DockStyle.Top, Height = 26 };
        private readonly DateEdit InicialDateEdit = new DateEdit { Name = "InicialDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly DateEdit FinalDateEdit = new DateEdit { Name = "FinalDateEdit", Dock = DockStyle.Left, Width = 120 };
        private readonly CheckEdit EmitidosCheckEdit = new CheckEdit { Name = "EmitidosCheckEdit", Text = "Emitidos", Dock = DockStyle.Left, Checked = true };
        private readonly CheckEdit RecibidosCheckEdit = new CheckEdit { Name = "RecibidosCheckEdit", Text = "Recibidos", Dock = DockStyle.Left, Checked = true };
        private readonly SimpleButton DescargarSimpleButton = new SimpleButton { Name = "DescargarSimpleButton", Text = "Descargar metadatos", Dock = DockStyle.Left, Width = 140 };

        public xANC610010()
        {
            Name = "xANC610010";
            Text = "Análisis de Metadatos";
            FormNameBarStaticItem.Caption = Name;
            CapturaPanelControl.Controls.AddRange(new Control[] { DescargarSimpleButton, RecibidosCheckEdit, EmitidosCheckEdit, FinalDateEdit, InicialDateEdit });
            ClientPanel.Controls.Add(CapturaPanelControl);
            DescargarSimpleButton.Click += DescargarSimpleButton_Click;
            Load += xANC610010_Load;
        }

        public bool IsAuto { get; set; }

        public int Tipo { get; set; }

        public int DiasAtras { get; set; }

        public bool showMessages { get; set; }

        private void xANC610010_Load(object sender, EventArgs e)
        {
            // Default range: yesterday only.
            InicialDateEdit.DateTime = DateTime.Today.AddDays(-1);
            FinalDateEdit.DateTime = DateTime.Today.AddDays(-1);
            // DiasAtras takes precedence over the settings. For example, DiasAtras 3 on the 10th
            // gives the 7th through the 9th. Only the type given by Tipo is checked, so a Tipo
            // matching neither type downloads nothing.
            if (DiasAtras > 0)
            {
                InicialDateEdit.DateTime = DateTime.Today.AddDays(-DiasAtras);
                EmitidosCheckEdit.Checked = Tipo == (int)CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos;
                RecibidosCheckEdit.Checked = Tipo == (int)CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos;
            }
            else if (IsAuto)
            {
                // The settings apply only when IsAuto is set and DiasAtras is not positive.
                InicialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                FinalDateEdit.DateTime = CLS_SATProcess.CurrentSettings.FinalDate;
                EmitidosCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                RecibidosCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;
            }
            if (IsAuto)
            {
                // The download runs synchronously inside Load, then the form closes. Errors still
                // show a blocking message box from the click handler.
                DescargarSimpleButton.PerformClick();
                Close();
            }
        }

        private void DescargarSimpleButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Emitidos runs before Recibidos. Both share one try, so a failure in the first
                // skips the second.
                if (EmitidosCheckEdit.Checked)
                    Descargar(CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos);
                if (RecibidosCheckEdit.Checked)
                    Descargar(CLS_SolicitudUsuario_Info.Tipo_Comprobante.Recibidos);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("DescargarSimpleButton_Click: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Downloads and imports the period's metadata of the type for the project open.
        /// </summary>
        private void Descargar(CLS_SolicitudUsuario_Info.Tipo_Comprobante TipoComprobante)
        {
            int ProjectId;
            // A ProjectCode that is not a number leaves ProjectId at 0.
            int.TryParse(CONFIG.ProjectCode, out ProjectId);
            // Each call builds its own request with a new IdInterno. FechaFinal is pushed to the
            // last second of the final day, e.g. a final date of the 9th becomes the 9th at
            // 23:59:59.
            int Total = new CLS_Solicitud_BAL().DescargarMetadatos(new CLS_SolicitudUsuario_Info
            {
                IdInterno = Guid.NewGuid().ToString(),
                Fecha = DateTime.Now,
                FechaInicial = InicialDateEdit.DateTime.Date,
                FechaFinal = FinalDateEdit.DateTime.Date.AddDays(1).AddSeconds(-1),
                TipoComprobante = TipoComprobante,
                TipoSolicitud = CLS_SolicitudUsuario_Info.Tipo_Solicitud.Metadatos.ToString(),
                ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.Usuario,
                IdProject = ProjectId
            });
            SetProgramMessage(string.Format("Metadatos {0}: {1}", TipoComprobante, Total));
            // showMessages is false unless set, so automatic runs report only in the status bar.
            if (showMessages)
                MessageBox.Show(string.Format("Metadatos {0}: {1}", TipoComprobante, Total), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
