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
