// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit): settings
// of a text editor with buttons beside it.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>
        /// Whether the text box can be typed in; the stand-ins' pickers (combo, date, look-up) are
        /// picked from either way.
        /// </summary>
        public TextEditStyles TextEditStyle { get; set; }
    }
}
