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

        private bool _AllowSort = true;

        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean AllowMergedGrouping { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public bool AllowQuickHideColumns { get; set; } = true;

        /// <summary>
        /// The user may sort the rows by clicking a column's header.
        /// </summary>
        public bool AllowSort
        {
            get { return _AllowSort; }
            set { _AllowSort = value; Changed(); }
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
