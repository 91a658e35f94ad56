// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotDrillDownDataSource): the source rows behind
// a cell of a pivot grid.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraPivotGrid
{
    public class PivotDrillDownDataSource : IEnumerable<PivotDrillDownDataRow>
    {
        private readonly List<PivotDrillDownDataRow> Rows;

        internal PivotDrillDownDataSource(List<PivotDrillDownDataRow> Rows)
        {
            this.Rows = Rows;
        }

        public int RowCount
        {
            get { return Rows.Count; }
        }

        public PivotDrillDownDataRow this[int Index]
        {
            get { return Rows[Index]; }
        }

        public IEnumerator<PivotDrillDownDataRow> GetEnumerator()
        {
            return Rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
