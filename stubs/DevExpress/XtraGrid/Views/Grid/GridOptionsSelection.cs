// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.GridOptionsSelection): whether several rows can be selected.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsSelection
    {
        private readonly Action Changed;
        private bool _MultiSelect;

        public GridOptionsSelection(Action Changed)
        {
            this.Changed = Changed;
        }

        public bool MultiSelect
        {
            get { return _MultiSelect; }
            set { _MultiSelect = value; Changed(); }
        }
    }
}
