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
    /// Las nóminas importadas (opción ANFD), del satélite que se indica: el reporte de nóminas
    /// importadas de AuditaNET (GetOrCreateReportReporteNominasImportadas) del año y mes escogidos,
    /// en el visor de reportes; al mostrarse, el del mes en curso. Guardata no tiene ese reporte.
    /// </summary>
    public class xANC680010 : eBookGeneralRibbonForm
    {
        public enum SatelliteId
        {
            AuditaNet, Guardata
        }

        private readonly SpinEdit AnioSpinEdit = new SpinEdit { Name = "AnioSpinEdit", Dock = DockStyle.Top, EditValue = DateTime.Today.Year };
        private readonly SpinEdit MesSpinEdit = new SpinEdit { Name = "MesSpinEdit", Dock = DockStyle.Top, EditValue = DateTime.Today.Month };
        private readonly BarButtonItem ReporteBarButtonItem = new BarButtonItem { Name = "ReporteBarButtonItem", Caption = "Reporte de Nóminas Importadas" };

        public xANC680010()
        {
            Name = "xANC680010";
            Text = "Nóminas Importadas";
            FormNameBarStaticItem.Caption = Name;
            AddRibbonButtons("A. Operación", "Reportes", ReporteBarButtonItem);
            ReporteBarButtonItem.ItemClick += (sender, e) => Reporte();
            ClientPanel.Controls.Add(MesSpinEdit);
            ClientPanel.Controls.Add(AnioSpinEdit);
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
                int ReportId = new CLS_gMaestraSAT_BAL().GetOrCreateReportReporteNominasImportadas();
                // An id of 0 means the report could not be found or created.
                if (ReportId == 0)
                    throw new Exception("No tengo el id del reporte Nominas Importadas.");
                new CLS_Report().PerformReport(ReportId, new ArrayList { Convert.ToInt32(AnioSpinEdit.EditValue), Convert.ToInt32(MesSpinEdit.EditValue) }, 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
