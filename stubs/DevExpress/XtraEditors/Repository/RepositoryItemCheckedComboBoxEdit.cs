// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit): a
// combo box whose items are checked several at a time; its value lists them separated by
// SeparatorChar.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemComboBox
    {
        public char SeparatorChar { get; set; } = ',';

        public new CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();

        public CheckedListBoxItemCollection GetItems()
        {
            return Items;
        }
    }
}
