// Stands in for DevExpress (DevExpress.XtraBars.ItemClickEventArgs): the bar item that was clicked.
using System;

namespace DevExpress.XtraBars
{
    public class ItemClickEventArgs : EventArgs
    {
        public BarItem Item { get; private set; }

        public ItemClickEventArgs(BarItem Item)
        {
            this.Item = Item;
        }
    }
}
