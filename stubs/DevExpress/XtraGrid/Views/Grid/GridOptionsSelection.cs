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

        public int CheckBoxSelectorColumnWidth { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public DevExpress.Utils.DefaultBoolean ShowCheckBoxSelectorInPrintExport { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public bool UseIndicatorForSelection { get; set; } = true;

        public bool MultiSelect
        {
            get { return _MultiSelect; }
            set { _MultiSelect = value; Changed(); }
        }
    }
}
