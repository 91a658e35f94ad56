// Stands in for DevExpress (DevExpress.DashboardCommon.DataLoadingEventHandler).
namespace DevExpress.DashboardCommon
{
    public delegate void DataLoadingEventHandler(object sender, DataLoadingEventArgs e);
}
