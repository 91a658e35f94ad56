using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    /// <summary>
    /// Reportes de un grupo: opened from the imported CFDI screen (xANC110012, "Reportes") with the
    /// grouping selected there, the month and year and the program. "Análisis fiscal" shows the
    /// fiscal analysis of the group's CFDI (GetOrCreateReportCFDIfiscal_SOLSAVEL) for that year,
    /// month and grouping in the report viewer, which asks for the CFDI type and cancellation.
    /// </summary>
    public class xANC320010 : eBookGeneralRibbonForm
    {
        private readonly BarButtonItem AnalisisFiscalBarButtonItem = new BarButtonItem { Name = "AnalisisFiscalBarButtonItem", Caption = "Análisis fiscal" };

        public xANC320010()
        {
            Name = "xANC320010";
            Text = "Reportes del Grupo";
            FormNameBarStaticItem.Caption = Name;
            AddRibbonButtons("A. Operación", "Reportes", AnalisisFiscalBarButtonItem);
            AnalisisFiscalBarButtonItem.ItemClick += AnalisisFiscalBarButtonItem_ItemClick;
            Load += xANC320010_Load;
        }

        public int AgrupacionId { get; set; }
        public string GroupName { get; set; }
        public bool ShowConfigurationButtons { get; set; }
        public int Anio { get; set; }
        public int Mes { get; set; }
        public string _ProgramName { get; set; }

        private void xANC320010_Load(object sender, EventArgs e)
        {
            Text = string.Format("{0}: {1} ({2:00}/{3})", Text, GroupName, Mes, Anio);
            SetProgramMessage(string.Format("{0} - Grupo {1}", _ProgramName, AgrupacionId));
        }

        private void AnalisisFiscalBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                new CLS_Report().PerformReport(new CLS_Reports_BAL().GetOrCreateReportCFDIfiscal_SOLSAVEL(), new ArrayList { Anio.ToString(), Mes.ToString(), AgrupacionId }, 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
