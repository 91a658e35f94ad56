// Stands in for DevExpress (DevExpress.DashboardWin.DashboardItemMouseActionEventHandler).
namespace DevExpress.DashboardWin
{
    public delegate void DashboardItemMouseActionEventHandler(object sender, DashboardItemMouseActionEventArgs e);
}
