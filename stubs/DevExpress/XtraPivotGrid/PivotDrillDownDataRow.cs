// Stands in for DevExpress (DevExpress.XtraPivotGrid.PivotDrillDownDataRow): a source row behind a
// cell of a pivot grid; its fields are read by name.
using System;

namespace DevExpress.XtraPivotGrid
{
    public class PivotDrillDownDataRow
    {
        private readonly Func<string, object> Field;

        internal PivotDrillDownDataRow(Func<string, object> Field)
        {
            this.Field = Field;
        }

        public object this[string FieldName]
        {
            get { return Field(FieldName); }
        }
    }
}
