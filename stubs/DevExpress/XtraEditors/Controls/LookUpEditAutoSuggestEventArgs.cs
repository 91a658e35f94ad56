// Stands in for DevExpress (DevExpress.XtraEditors.Controls.LookUpEditAutoSuggestEventArgs): the
// text typed in a look-up editor, for which suggestions are asked.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class LookUpEditAutoSuggestEventArgs : EventArgs
    {
        public LookUpEditAutoSuggestEventArgs(string Text)
        {
            this.Text = Text;
        }

        public string Text { get; private set; }
    }
}
