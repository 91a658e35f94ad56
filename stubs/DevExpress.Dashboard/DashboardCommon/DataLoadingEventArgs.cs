// Stands in for DevExpress (DevExpress.DashboardCommon.DataLoadingEventArgs): asks the program for the
// rows of an object data source; the handler puts them in Data.
using System;

namespace DevExpress.DashboardCommon
{
    public class DataLoadingEventArgs : EventArgs
    {
        public DataLoadingEventArgs(string DataSourceComponentName, string DataSourceName)
        {
            this.DataSourceComponentName = DataSourceComponentName;
            this.DataSourceName = DataSourceName;
        }

        public string DataSourceComponentName { get; private set; }
        public string DataSourceName { get; private set; }
        public object Data { get; set; }
    }
}
