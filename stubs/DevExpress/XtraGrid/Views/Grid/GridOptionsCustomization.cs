// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsCustomization): whether the
// user may move and size the view's columns.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsCustomization
    {
        private readonly Action Changed;
        private bool _AllowColumnMoving = true;
        private bool _AllowColumnResizing = true;

        public GridOptionsCustomization(Action Changed)
        {
            this.Changed = Changed;
        }

        public bool AllowColumnMoving
        {
            get { return _AllowColumnMoving; }
            set { _AllowColumnMoving = value; Changed(); }
        }

        public bool AllowColumnResizing
        {
            get { return _AllowColumnResizing; }
            set { _AllowColumnResizing = value; Changed(); }
        }
    }
}
