// Stands in for DevExpress (DevExpress.DashboardCommon.DashboardDataRow): a row of the data under a
// dashboard item; its values by field name.
using System.Data;

namespace DevExpress.DashboardCommon
{
    public class DashboardDataRow
    {
        private readonly DataRow Row;

        internal DashboardDataRow(DataRow Row)
        {
            this.Row = Row;
        }

        /// <summary>
        /// The field's value; null for a field the row does not have.
        /// </summary>
        public object this[string FieldName]
        {
            get { return Row.Table.Columns.Contains(FieldName) ? Row[FieldName] : null; }
        }
    }
}
