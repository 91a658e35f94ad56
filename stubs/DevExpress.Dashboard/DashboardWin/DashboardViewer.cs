// Stands in for DevExpress (DevExpress.DashboardWin.DashboardViewer). The dashboard engine (its
// charts, pivots and cards) is not here, so this plain stand-in shows the data of each of the
// dashboard's data sources in a table, a tab each (titled with the source's name). An object data
// source's rows come from the DataLoading handler; a SQL data source is connected as the
// ConfigureDataConnection handler sets, and its queries given as SQL text are run. Clicking a row
// raises DashboardItemClick, double-clicking it DashboardItemDoubleClick, with that row as the
// underlying data.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.DashboardCommon;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.Utils;

namespace DevExpress.DashboardWin
{
    public class DashboardViewer : UserControl, ISupportInitialize
    {
        private readonly TabControl Tabs = new TabControl { Dock = DockStyle.Fill };
        private Dashboard _Dashboard;
        private int InitCount;

        public event DashboardConfigureDataConnectionEventHandler ConfigureDataConnection;
        public event DataLoadingEventHandler DataLoading;
        public event DashboardItemMouseActionEventHandler DashboardItemClick;
        public event DashboardItemMouseActionEventHandler DashboardItemDoubleClick;

        public DashboardViewer(IContainer Container)
        {
            Container?.Add(this);
            Controls.Add(Tabs);
        }

        public DashboardViewer() : this(null)
        {
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public DataSourceOptionsContainer DataSourceOptions { get; } = new DataSourceOptionsContainer();
        public bool AsyncMode { get; set; }
        public bool UseNeutralFilterMode { get; set; }

        /// <summary>
        /// The dashboard shown; setting it loads its data.
        /// </summary>
        public Dashboard Dashboard
        {
            get { return _Dashboard; }
            set
            {
                _Dashboard = value;
                ReloadData();
            }
        }

        /// <summary>
        /// Shows the dashboard the stream holds (its XML).
        /// </summary>
        public void LoadDashboard(Stream Stream)
        {
            Dashboard dashboard = new Dashboard();
            dashboard.LoadFromXml(Stream);
            Dashboard = dashboard;
        }

        /// <summary>
        /// Loads the data of every data source of the dashboard again and shows it.
        /// </summary>
        public void ReloadData()
        {
            if (InitCount > 0)
            {
                return;
            }
            Tabs.TabPages.Clear();
            if (Dashboard == null)
            {
                return;
            }
            foreach (XElement source in Dashboard.DataSources)
            {
                string componentName = (string)source.Attribute("ComponentName") ?? "";
                string name = (string)source.Element("Name") ?? (string)source.Attribute("Name") ?? componentName;
                DataTable data = source.Name.LocalName == "ObjectDataSource" ? LoadObjectData(componentName, name) : LoadSqlData(source, componentName, name);
                ShowData(componentName, name, data);
            }
        }

        private DataTable LoadObjectData(string ComponentName, string Name)
        {
            DataLoadingEventArgs args = new DataLoadingEventArgs(ComponentName, Name);
            DataLoading?.Invoke(this, args);
            return ToTable(args.Data);
        }

        /// <summary>
        /// Runs the SQL data source's queries given as SQL text (a Sql element), on the connection the
        /// ConfigureDataConnection handler sets, and puts their rows together.
        /// </summary>
        private DataTable LoadSqlData(XElement Source, string ComponentName, string Name)
        {
            MsSqlConnectionParameters parameters = new MsSqlConnectionParameters();
            DashboardConfigureDataConnectionEventArgs args = new DashboardConfigureDataConnectionEventArgs(Name, ComponentName, parameters);
            ConfigureDataConnection?.Invoke(this, args);
            SqlServerConnectionParametersBase connection = args.ConnectionParameters as SqlServerConnectionParametersBase;
            DataTable table = new DataTable(Name);
            if (connection == null)
            {
                return table;
            }
            foreach (string sql in Source.Descendants("Sql").Select(element => element.Value).Where(text => !string.IsNullOrWhiteSpace(text)))
            {
                using (SqlDataAdapter adapter = new SqlDataAdapter(sql, connection.ConnectionString))
                {
                    adapter.Fill(table);
                }
            }
            return table;
        }

        private static DataTable ToTable(object Data)
        {
            DataTable table = Data as DataTable ?? (Data as DataView)?.ToTable() ?? (Data as DataSet)?.Tables.Cast<DataTable>().FirstOrDefault();
            return table ?? new DataTable();
        }

        private void ShowData(string ComponentName, string Name, DataTable Data)
        {
            TabPage page = new TabPage(Name);
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, DataSource = Data };
            grid.CellClick += (sender, e) => RaiseItemEvent(DashboardItemClick, ComponentName, grid, e.RowIndex);
            grid.CellDoubleClick += (sender, e) => RaiseItemEvent(DashboardItemDoubleClick, ComponentName, grid, e.RowIndex);
            page.Controls.Add(grid);
            Tabs.TabPages.Add(page);
        }

        private void RaiseItemEvent(DashboardItemMouseActionEventHandler Handler, string ItemName, DataGridView Grid, int RowIndex)
        {
            DataRowView row = RowIndex >= 0 && RowIndex < Grid.Rows.Count ? Grid.Rows[RowIndex].DataBoundItem as DataRowView : null;
            if (row != null)
            {
                Handler?.Invoke(this, new DashboardItemMouseActionEventArgs(ItemName, new DashboardUnderlyingDataSet(new[] { row.Row })));
            }
        }

        public void BeginInit()
        {
            InitCount++;
        }

        public void EndInit()
        {
            if (InitCount > 0)
            {
                InitCount--;
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Appearance.ApplyTo(this);
        }
    }
}
