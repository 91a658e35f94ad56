// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotCellEventArgs): a cell of a pivot grid.
using System;

namespace DevExpress.XtraPivotGrid
{
    public class PivotCellEventArgs : EventArgs
    {
        private readonly PivotGridControl Owner;

        internal PivotCellEventArgs(PivotGridControl Owner, int ColumnIndex, int RowIndex)
        {
            this.Owner = Owner;
            this.ColumnIndex = ColumnIndex;
            this.RowIndex = RowIndex;
        }

        public int ColumnIndex { get; private set; }
        public int RowIndex { get; private set; }

        /// <summary>
        /// The source rows the cell sums.
        /// </summary>
        public PivotDrillDownDataSource CreateDrillDownDataSource()
        {
            return Owner.DrillDown(RowIndex, ColumnIndex);
        }
    }
}
