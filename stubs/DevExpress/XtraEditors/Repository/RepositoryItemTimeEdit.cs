// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit): settings of a time editor.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }
}
