// Stands in for DevExpress (DevExpress.XtraBars.Navigation.NavigationPage): a page of a navigation
// pane; its SuperTip shows as the tab's tool tip.
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
    public class NavigationPage : NavigationPageBase
    {
        private SuperToolTip _SuperTip;

        public SuperToolTip SuperTip
        {
            get { return _SuperTip; }
            set
            {
                _SuperTip = value;
                ToolTipText = value?.ToString() ?? "";
            }
        }
    }
}
