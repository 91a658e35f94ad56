// Stands in for DevExpress (DevExpress.XtraEditors.VistaCalendarViewStyle): which view a date editor's calendar opens in.
namespace DevExpress.XtraEditors
{
    public enum VistaCalendarViewStyle
    {
        Default,
        MonthView,
        YearView,
        YearsGroupView,
        CenturyView
    }
}
