// Stands in for DevExpress (DevExpress.DashboardCommon.DashboardConfigureDataConnectionEventHandler).
namespace DevExpress.DashboardCommon
{
    public delegate void DashboardConfigureDataConnectionEventHandler(object sender, DashboardConfigureDataConnectionEventArgs e);
}
