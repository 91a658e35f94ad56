// Stands in for DevExpress (DevExpress.XtraBars.Navigation.TabNavigationPage): a tab of a tab pane.
namespace DevExpress.XtraBars.Navigation
{
    public class TabNavigationPage : NavigationPageBase
    {
    }
}
