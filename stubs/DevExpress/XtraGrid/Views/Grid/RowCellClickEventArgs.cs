// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.RowCellClickEventArgs): the cell clicked.
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowCellClickEventArgs : MouseEventArgs
    {
        public RowCellClickEventArgs(MouseEventArgs Mouse, int RowHandle, GridColumn Column, object CellValue) : base(Mouse.Button, Mouse.Clicks, Mouse.X, Mouse.Y, Mouse.Delta)
        {
            this.RowHandle = RowHandle;
            this.Column = Column;
            this.CellValue = CellValue;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
    }
}
