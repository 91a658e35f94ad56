// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior): whether the user can edit a grid view's cells.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        private readonly Action Changed;
        private bool _Editable = true;
        private bool _ReadOnly;

        public GridOptionsBehavior(Action Changed)
        {
            this.Changed = Changed;
        }

        private bool _AutoPopulateColumns = true;
        private DevExpress.Utils.DefaultBoolean _AllowAddRows = DevExpress.Utils.DefaultBoolean.Default;
        private DevExpress.Utils.DefaultBoolean _AllowDeleteRows = DevExpress.Utils.DefaultBoolean.Default;

        public DevExpress.Utils.DefaultBoolean AlignGroupSummaryInGroupRow { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public DevExpress.Utils.DefaultBoolean AllowSortAnimation { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public bool KeepFocusedRowOnUpdate { get; set; } = true;

        /// <summary>
        /// A view with no columns gets one for each field of its data source.
        /// </summary>
        public bool AutoPopulateColumns
        {
            get { return _AutoPopulateColumns; }
            set { _AutoPopulateColumns = value; Changed(); }
        }

        /// <summary>
        /// The user may add rows (True), or not.
        /// </summary>
        public DevExpress.Utils.DefaultBoolean AllowAddRows
        {
            get { return _AllowAddRows; }
            set { _AllowAddRows = value; Changed(); }
        }

        public DevExpress.Utils.DefaultBoolean AllowDeleteRows
        {
            get { return _AllowDeleteRows; }
            set { _AllowDeleteRows = value; Changed(); }
        }

        public bool Editable
        {
            get { return _Editable; }
            set { _Editable = value; Changed(); }
        }

        public bool ReadOnly
        {
            get { return _ReadOnly; }
            set { _ReadOnly = value; Changed(); }
        }
    }
}
