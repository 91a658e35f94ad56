// Stands in for DevExpress (DevExpress.DashboardWin.DataSourceOptionsContainer): how the viewer loads
// the dashboard's data sources.
using DevExpress.DataAccess;

namespace DevExpress.DashboardWin
{
    public class DataSourceOptionsContainer
    {
        public DocumentLoadingBehavior ObjectDataSourceLoadingBehavior { get; set; }
    }
}
