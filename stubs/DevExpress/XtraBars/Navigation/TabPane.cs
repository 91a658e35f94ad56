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

        /// <summary>
        /// The pane's colours; the stand-in puts them on its pages when it is laid out.
        /// </summary>
        public new DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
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
            foreach (Control page in Controls)
            {
                Appearance.ApplyTo(page);
            }
            ResumeLayout(false);
        }
    }
}
