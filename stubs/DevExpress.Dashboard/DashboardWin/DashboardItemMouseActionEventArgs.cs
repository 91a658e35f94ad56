// Stands in for DevExpress (DevExpress.DashboardWin.DashboardItemMouseActionEventArgs): the dashboard
// item clicked and the data rows under the click.
using System;
using DevExpress.DashboardCommon;

namespace DevExpress.DashboardWin
{
    public class DashboardItemMouseActionEventArgs : EventArgs
    {
        private readonly DashboardUnderlyingDataSet Underlying;

        public DashboardItemMouseActionEventArgs(string DashboardItemName, DashboardUnderlyingDataSet Underlying)
        {
            this.DashboardItemName = DashboardItemName;
            this.Underlying = Underlying;
        }

        public string DashboardItemName { get; private set; }

        public DashboardUnderlyingDataSet GetUnderlyingData()
        {
            return Underlying;
        }
    }
}
