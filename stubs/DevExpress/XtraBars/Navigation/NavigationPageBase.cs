// Stands in for DevExpress (DevExpress.XtraBars.Navigation.NavigationPageBase): a page of a tab pane.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public class NavigationPageBase : TabPage
    {
        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
