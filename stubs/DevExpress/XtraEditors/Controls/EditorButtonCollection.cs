// Stands in for DevExpress (DevExpress.XtraEditors.Controls.EditorButtonCollection): the buttons of an editor.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] Buttons)
        {
            foreach (EditorButton button in Buttons)
            {
                Add(button);
            }
        }
    }
}
