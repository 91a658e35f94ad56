// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemHyperLinkEdit): a value shown as a link.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public bool SingleClick { get; set; }

        public override DataGridViewColumn CreateGridColumn()
        {
            return new DataGridViewLinkColumn();
        }
    }
}
