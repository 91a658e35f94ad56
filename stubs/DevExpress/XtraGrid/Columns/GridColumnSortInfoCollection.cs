// Stands in for DevExpress (DevExpress.XtraGrid.Columns.GridColumnSortInfoCollection): the columns a
// view sorts its rows by, first to last.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>
    /// Removing an item does not re-sort the rows in this stub; DevExpress re-sorts them.
    /// </summary>
    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        private readonly Action Changed;

        internal GridColumnSortInfoCollection(Action Changed)
        {
            this.Changed = Changed;
        }

        public void AddRange(GridColumnSortInfo[] Items)
        {
            foreach (GridColumnSortInfo item in Items)
            {
                base.InsertItem(Count, item);
            }
            Changed();
        }

        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            base.InsertItem(index, item);
            Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed();
        }
    }
}
