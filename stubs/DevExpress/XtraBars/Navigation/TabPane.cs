// Stands in for DevExpress (DevExpress.XtraBars.Navigation.TabPane): pages shown one at a time under tabs.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public class TabPane : TabControl, ISupportInitialize
    {
        public TabPane()
        {
            Pages = new TabPanePageCollection(this);
        }

        public TabPanePageCollection Pages { get; private set; }
        public Size RegularSize { get; set; }

        public NavigationPageBase SelectedPage
        {
            get { return SelectedTab as NavigationPageBase; }
            set { SelectedTab = value; }
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(false);
        }
    }
}
