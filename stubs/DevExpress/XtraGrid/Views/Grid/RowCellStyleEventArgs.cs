// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs): lets a handler give
// a cell its colours (Appearance) before it is drawn.
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int RowHandle, GridColumn Column, object CellValue, AppearanceObject Appearance)
        {
            this.RowHandle = RowHandle;
            this.Column = Column;
            this.CellValue = CellValue;
            this.Appearance = Appearance;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
}
