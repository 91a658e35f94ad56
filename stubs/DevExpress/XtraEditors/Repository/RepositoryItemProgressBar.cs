// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemProgressBar): a value shown as a progress bar.
namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public bool ShowTitle { get; set; }
    }
}
