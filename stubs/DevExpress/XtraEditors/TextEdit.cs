// Stands in for DevExpress (DevExpress.XtraEditors.TextEdit): a text editor on a TextBox.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class TextEdit : BaseEdit
    {
        protected readonly TextBox Box = new TextBox();

        public TextEdit() : this(new RepositoryItemTextEdit())
        {
        }

        protected TextEdit(RepositoryItemTextEdit Properties) : base(Properties)
        {
            Box.TextChanged += (sender, e) => UserChangedValue(Box.Text);
            Host(Box);
        }

        public RepositoryItemTextEdit Properties
        {
            get { return (RepositoryItemTextEdit)PropertiesBase; }
        }

        protected override void ShowValue(object Value)
        {
            Box.Text = Properties.GetDisplayText(Value);
        }

        public override void ApplyProperties()
        {
            Box.ReadOnly = Properties.ReadOnly;
            Box.CharacterCasing = Properties.CharacterCasing;
            Box.PasswordChar = Properties.PasswordChar;
        }
    }
}
