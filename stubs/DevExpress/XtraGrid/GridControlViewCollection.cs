// Stands in for DevExpress (GridControl.ViewCollection): the views of a grid control.
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControlViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] Views)
        {
            foreach (BaseView view in Views)
            {
                if (!Contains(view))
                {
                    Add(view);
                }
            }
        }
    }
}
