// Stands in for DevExpress (DevExpress.XtraGrid.Columns.OptionsColumnFilter): how the user filters
// a column; the find panel of the stand-in matches by Contains.
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumnFilter
    {
        public AutoFilterCondition AutoFilterCondition { get; set; }
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public DefaultBoolean ShowEmptyDateFilter { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean FilterBySortField { get; set; } = DefaultBoolean.Default;
    }
}
