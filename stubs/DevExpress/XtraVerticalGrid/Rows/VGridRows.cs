// Stands in for DevExpress (DevExpress.XtraVerticalGrid.Rows.VGridRows): the rows of a vertical grid
// or under a row; adding or removing one shows the grid again.
using System;
using System.Collections.ObjectModel;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class VGridRows : Collection<BaseRow>
    {
        internal event Action Changed;

        protected override void InsertItem(int index, BaseRow item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke();
        }
    }
}
