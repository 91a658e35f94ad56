// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit): settings of a check box.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; } = "";
        public CheckStyles CheckStyle { get; set; }
        public string DisplayValueChecked { get; set; } = "";
        public string DisplayValueUnchecked { get; set; } = "";

        public override DataGridViewColumn CreateGridColumn()
        {
            return new DataGridViewCheckBoxColumn();
        }
    }
}
