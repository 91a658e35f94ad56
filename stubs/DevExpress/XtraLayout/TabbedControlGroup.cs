// Stands in for DevExpress (DevExpress.XtraLayout.TabbedControlGroup): groups shown one at a time;
// the layout control shows the items of SelectedTabPage and hides those of the other pages.
namespace DevExpress.XtraLayout
{
    public class TabbedControlGroup : LayoutControlGroup
    {
        private LayoutControlGroup _SelectedTabPage;

        /// <summary>
        /// The pages: the groups the tabbed group holds.
        /// </summary>
        public LayoutGroupItemCollection TabPages
        {
            get { return Items; }
        }

        public LayoutControlGroup SelectedTabPage
        {
            get { return _SelectedTabPage; }
            set
            {
                _SelectedTabPage = value;
                Owner?.Arrange();
            }
        }
    }
}
