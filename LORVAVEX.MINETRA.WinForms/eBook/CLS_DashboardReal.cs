using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.WinForms.eBook
{
    /// <summary>
    /// Opens a dashboard of the project (dbDashboards). The dashboard viewer (a DevExpress
    /// engine) is not here, so the window shows the dashboard's name, the parameters it was given
    /// and its design.
    /// </summary>
    public class CLS_DashboardReal
    {
        /// <summary>
        /// The database of the project's dashboards (by default the system's).
        /// </summary>
        public string connectionString = PROCNASA.GLOBAL.CONFIG != null ? PROCNASA.GLOBAL.CONFIG.SystemConnectionString : "";

        public void PerformDashboard(int DashboardId, ArrayList Parameters)
        {
            CLS_DashboardInfo dashboard = new CLS_DashboardBAL { ConnectionString = connectionString }.GetDashboard(DashboardId);
            if (dashboard == null)
            {
                throw new Exception(string.Format("No existe el tablero {0}.", DashboardId));
            }
            using (XtraForm viewer = new XtraForm { Name = "DashboardViewer", Text = dashboard.Name, Width = 800, Height = 600, StartPosition = FormStartPosition.CenterScreen })
            {
                MemoEdit design = new MemoEdit { Dock = DockStyle.Fill, ReadOnly = true, EditValue = dashboard.XMLContent };
                Label parameters = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24, Text = "Parámetros: " + string.Join(", ", (Parameters ?? new ArrayList()).ToArray()) };
                viewer.Controls.Add(design);
                viewer.Controls.Add(parameters);
                viewer.ShowDialog();
            }
        }
    }
}
