// Stands in for DevExpress (DevExpress.Data.SelectionChangedEventArgs): how a view's selection
// changed (Refresh: the selection as a whole).
using System;
using System.ComponentModel;

namespace DevExpress.Data
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(CollectionChangeAction Action, int ControllerRow)
        {
            this.Action = Action;
            this.ControllerRow = ControllerRow;
        }

        public CollectionChangeAction Action { get; private set; }
        public int ControllerRow { get; private set; }
    }
}
