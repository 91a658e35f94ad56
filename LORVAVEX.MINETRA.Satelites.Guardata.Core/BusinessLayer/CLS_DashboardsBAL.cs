using System.Security;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The dashboards of SAT's viewers: their designs (dbDashboards), each over the report it runs
    /// (CLS_ReportsBAL), and the subsets of the viewers' books whose buttons open them.
    /// </summary>
    public class CLS_DashboardsBAL
    {
        public const string DashboardVisorIngreso = "Dashboard_Visor_Ingreso_SAT_Guardata";
        public const string DashboardVisorEgreso = "Dashboard_Visor_Egreso_SAT_Guardata";
        public const string DashboardVisoresSAT = "Dashboard_VisoresSAT_Guardata";

        public string ConnectionString { get; set; }

        public CLS_DashboardsBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The income and expense dashboards of the viewer of SAT's portal.
        /// </summary>
        public void CreateGroupDashboardsVisorSAT()
        {
            GetOrCreateDashboard(DashboardVisorIngreso, "Visor detalle ingreso", CLS_ReportsBAL.ReportVisorIngreso);
            GetOrCreateDashboard(DashboardVisorEgreso, "Visor detalle egreso", CLS_ReportsBAL.ReportVisorEgreso);
        }

        /// <summary>
        /// The subset of the portal viewer's book with a button per dashboard of its group.
        /// </summary>
        public void CreateGroupProcessesDashboardsVisorSAT()
        {
            CreateProcesses("Guardata_VisorPortalSAT", "Visor del portal del SAT", CLS_VisorPortalSATBAL.BookName, DashboardVisorIngreso, DashboardVisorEgreso);
        }

        /// <summary>
        /// The dashboard of SAT's viewers.
        /// </summary>
        public void CreateGroupDashboardsVisoresSAT()
        {
            GetOrCreateDashboard(DashboardVisoresSAT, "Visores del SAT", CLS_ReportsBAL.ReportVisoresSAT);
        }

        /// <summary>
        /// The subset of the viewers' data with a button that opens their dashboard.
        /// </summary>
        public void CreateGroupProcessesDashboardsVisoresSAT()
        {
            CreateProcesses("Guardata_VisoresSAT", "Visores del SAT", CLS_VisoresSATDataBAL.BookName, DashboardVisoresSAT);
        }

        /// <summary>
        /// The dashboard of that name, created when missing with a design over that report;
        /// returns its Id.
        /// </summary>
        public int GetOrCreateDashboard(string Name, string Title, string ReportName)
        {
            CLS_DashboardBAL dashboardBAL = new CLS_DashboardBAL { ConnectionString = ConnectionString };
            int id = dashboardBAL.GetId(Name);
            if (id > 0)
                return id;
            return new CLS_DashboardDAL { ConnectionString = ConnectionString }.Insert(new CLS_DashboardInfo
            {
                Name = Name,
                XMLContent = string.Format("<Dashboard><Title Text=\"{0}\" /><DataSources><DataSource Report=\"{1}\" /></DataSources></Dashboard>",
                    SecurityElement.Escape(Title), SecurityElement.Escape(ReportName))
            });
        }

        private void CreateProcesses(string SubsetName, string Description, string BookName, params string[] Dashboards)
        {
            CLS_SubSet subSet = new CLS_SubSet { ConnectionString = ConnectionString };
            string table = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            CLS_SubsetInfo subset = subSet.GetOrCreateSubset(SubsetName, Description, string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", table));
            CLS_DashboardBAL dashboardBAL = new CLS_DashboardBAL { ConnectionString = ConnectionString };
            foreach (string dashboard in Dashboards)
                subSet.GetOrCreateProcess(subset.Id, dashboard, "DASHBOARD", dashboardBAL.GetId(dashboard).ToString(), "");
        }
    }
}
