// Stands in for DevExpress (TabPane.Pages): the pages of a tab pane.
namespace DevExpress.XtraBars.Navigation
{
    public class TabPanePageCollection
    {
        private readonly TabPane Pane;

        public TabPanePageCollection(TabPane Pane)
        {
            this.Pane = Pane;
        }

        public void AddRange(NavigationPageBase[] Pages)
        {
            foreach (NavigationPageBase page in Pages)
            {
                if (!Pane.TabPages.Contains(page))
                {
                    Pane.TabPages.Add(page);
                }
            }
        }
    }
}
