using DevExpress.XtraGrid;
using LORVAVEX.MINETRA.WinForms;
using System.Data;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// El resumen de una solicitud al SAT (opción ANCP): muestra la tabla de resultados que se le entrega.
    /// </summary>
    public class xANC370010 : eBookGeneralRibbonForm
    {
        private readonly GridControl ResultGridControl = new GridControl { Name = "ResultGridControl", Dock = DockStyle.Fill };

        public xANC370010()
        {
            Name = "xANC370010";
            Text = "Resumen de la Solicitud SAT (WS)";
            FormNameBarStaticItem.Caption = Name;
            ClientPanel.Controls.Add(ResultGridControl);
            Load += xANC370010_Load;
        }

        /// <summary>
        /// dtResult must be set before the form is shown. Load binds it to the grid once, so a
        /// later assignment does not reach the grid.
        /// </summary>
        public int IdSolicitud { get; set; }

        public DataTable dtResult { get; set; }

        public System.DateTime FechaInicial { get; set; }

        public System.DateTime FechaFinal { get; set; }

        private void xANC370010_Load(object sender, System.EventArgs e)
        {
            // {1:d} and {2:d} print the dates in the current culture's short date format.
            SetProgramMessage(string.Format("IdSolicitud: {0}; FechaInicial: {1:d}; FechaFinal: {2:d}", IdSolicitud, FechaInicial, FechaFinal));
            ResultGridControl.DataSource = dtResult;
        }
    }
}
