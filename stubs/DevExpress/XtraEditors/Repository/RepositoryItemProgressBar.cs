// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemProgressBar): a value shown as a progress bar.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar : RepositoryItem
    {
    }
}
