using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Las nóminas importadas en un rango de fechas (opción ANFD2), del satélite que se indica: el
    /// reporte de recibos de nómina de AuditaNET (GetOrCreateReportReporteRecibosNomina), uno por
    /// renglón, de las fechas escogidas, en el visor de reportes; al mostrarse, los del mes en
    /// curso. Guardata no tiene ese reporte.
    /// </summary>
    public class xANC680011 : eBookGeneralRibbonForm
    {
        public enum SatelliteId
        {
            AuditaNet, Guardata
        }

        private readonly DateEdit FechaInicialDateEdit = new DateEdit { Name = "FechaInicialDateEdit", Dock = DockStyle.Top, DateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1) };
        private readonly DateEdit FechaFinalDateEdit = new DateEdit { Name = "FechaFinalDateEdit", Dock = DockStyle.Top, DateTime = DateTime.Today };
        private readonly BarButtonItem ReporteBarButtonItem = new BarButtonItem { Name = "ReporteBarButtonItem", Caption = "Reporte de Recibos de Nómina" };

        public xANC680011()
        {
            Name = "xANC680011";
            Text = "Nóminas Importadas por Rango de Fechas";
            FormNameBarStaticItem.Caption = Name;
            AddRibbonButtons("A. Operación", "Reportes", ReporteBarButtonItem);
            ReporteBarButtonItem.ItemClick += (sender, e) => Reporte();
            ClientPanel.Controls.Add(FechaFinalDateEdit);
            ClientPanel.Controls.Add(FechaInicialDateEdit);
            Shown += (sender, e) => Reporte();
        }

        public SatelliteId Satellite { get; set; }

        private void Reporte()
        {
            SetProgramMessage(string.Format("Satellite: {0}", Satellite));
            if (Satellite != SatelliteId.AuditaNet)
                return;
            try
            {
                int ReportId = new CLS_gMaestraSAT_BAL().GetOrCreateReportReporteRecibosNomina();
                // An id of 0 means the report could not be found or created.
                if (ReportId == 0)
                    throw new Exception("No tengo el id del reporte Recibos de Nomina.");
                new CLS_Report().PerformReport(ReportId, new ArrayList { FechaInicialDateEdit.DateTime.Date, FechaFinalDateEdit.DateTime.Date }, 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
