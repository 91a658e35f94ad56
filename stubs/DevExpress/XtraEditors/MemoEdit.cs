// Stands in for DevExpress (DevExpress.XtraEditors.MemoEdit): a multi-line text editor.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit() : base(new RepositoryItemMemoEdit())
        {
            Box.Multiline = true;
            Box.ScrollBars = ScrollBars.Both;
        }
    }
}
