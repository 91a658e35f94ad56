// Stands in for DevExpress (DevExpress.DashboardCommon.DashboardConfigureDataConnectionEventArgs): lets
// the program set how a SQL data source of the dashboard connects before its queries run.
using System;
using DevExpress.DataAccess.ConnectionParameters;

namespace DevExpress.DashboardCommon
{
    public class DashboardConfigureDataConnectionEventArgs : EventArgs
    {
        public DashboardConfigureDataConnectionEventArgs(string DataSourceName, string ConnectionName, DataConnectionParametersBase ConnectionParameters)
        {
            this.DataSourceName = DataSourceName;
            this.ConnectionName = ConnectionName;
            this.ConnectionParameters = ConnectionParameters;
        }

        public string DataSourceName { get; private set; }
        public string ConnectionName { get; private set; }
        public DataConnectionParametersBase ConnectionParameters { get; set; }
    }
}
