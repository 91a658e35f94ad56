// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemDateEdit): settings of a date editor.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
        public VistaCalendarViewStyle VistaCalendarViewStyle { get; set; }
    }
}
