// Stands in for DevExpress (DevExpress.XtraBars.Navigation.NavigationPane): pages picked from a
// column of tabs at its side.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public class NavigationPane : TabPane
    {
        public NavigationPane()
        {
            Alignment = TabAlignment.Left;
        }
    }
}
