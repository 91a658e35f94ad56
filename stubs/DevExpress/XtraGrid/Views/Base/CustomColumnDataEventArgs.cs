// Stands in for DevExpress (DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs): asks a handler
// for the value of an unbound column in a row (IsGetData), or hands it the value the user typed
// (IsSetData).
using System;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn Column, int ListSourceRowIndex, object Row, object Value, bool IsGetData)
        {
            this.Column = Column;
            this.ListSourceRowIndex = ListSourceRowIndex;
            this.Row = Row;
            this.Value = Value;
            this.IsGetData = IsGetData;
        }

        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }

        /// <summary>
        /// The row's object in the data source (a DataRowView for a table).
        /// </summary>
        public object Row { get; private set; }
        public object Value { get; set; }
        public bool IsGetData { get; private set; }

        public bool IsSetData
        {
            get { return !IsGetData; }
        }
    }
}
