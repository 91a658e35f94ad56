// Stands in for DevExpress (DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs): lets a
// handler change the text a cell shows for its value.
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn Column, int ListSourceRowIndex, object Value, string DisplayText)
        {
            this.Column = Column;
            this.ListSourceRowIndex = ListSourceRowIndex;
            this.Value = Value;
            this.DisplayText = DisplayText;
        }

        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }
}
