// Stands in for DevExpress (DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs): the editor
// (RepositoryItem) a cell of a row is edited with.
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int RowHandle, GridColumn Column, object CellValue, RepositoryItem RepositoryItem)
        {
            this.RowHandle = RowHandle;
            this.Column = Column;
            this.CellValue = CellValue;
            this.RepositoryItem = RepositoryItem;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }
}
