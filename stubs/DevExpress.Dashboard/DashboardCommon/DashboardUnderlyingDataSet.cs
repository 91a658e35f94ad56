// Stands in for DevExpress (DevExpress.DashboardCommon.DashboardUnderlyingDataSet): the data source
// rows under what the user clicked in a dashboard item.
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DevExpress.DashboardCommon
{
    public class DashboardUnderlyingDataSet
    {
        private readonly List<DashboardDataRow> Rows;

        internal DashboardUnderlyingDataSet(IEnumerable<DataRow> Rows)
        {
            this.Rows = Rows.Select(row => new DashboardDataRow(row)).ToList();
        }

        public int RowCount
        {
            get { return Rows.Count; }
        }

        public DashboardDataRow this[int Index]
        {
            get { return Rows[Index]; }
        }
    }
}
