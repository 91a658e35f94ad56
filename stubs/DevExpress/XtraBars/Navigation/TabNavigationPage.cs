// Stands in for DevExpress (DevExpress.XtraBars.Navigation.TabNavigationPage): a tab of a tab pane.
namespace DevExpress.XtraBars.Navigation
{
    public class TabNavigationPage : NavigationPageBase
    {
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Appearance.ApplyTo(this);
        }
    }
}
