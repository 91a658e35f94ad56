// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit): settings of a multi-line text editor.
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public override DataGridViewColumn CreateGridColumn()
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            return column;
        }
    }
}
