// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemTextEdit): settings of a text editor.
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
        public string NullText { get; set; } = "";
        public CharacterCasing CharacterCasing { get; set; }
        public char PasswordChar { get; set; }
    }
}
