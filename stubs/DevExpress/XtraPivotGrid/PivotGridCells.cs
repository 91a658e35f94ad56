// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotGridCells): the cells of a pivot grid.
using System.Drawing;

namespace DevExpress.XtraPivotGrid
{
    public class PivotGridCells
    {
        private readonly PivotGridControl Owner;

        internal PivotGridCells(PivotGridControl Owner)
        {
            this.Owner = Owner;
        }

        /// <summary>
        /// The focused cell (null when none is).
        /// </summary>
        public PivotCellEventArgs GetFocusedCellInfo()
        {
            Point cell = Owner.FocusedCell;
            return cell.Y < 0 ? null : new PivotCellEventArgs(Owner, cell.X, cell.Y);
        }
    }
}
