// Stands in for DevExpress (DevExpress.XtraEditors.Repository.RepositoryItemToggleSwitch): the
// captions of a switch's two states; EditValueChanged is raised when the switch turns.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemToggleSwitch : RepositoryItemCheckEdit
    {
        public event EventHandler EditValueChanged;

        public string OnText { get; set; } = "On";
        public string OffText { get; set; } = "Off";

        internal void RaiseEditValueChanged(object Editor)
        {
            EditValueChanged?.Invoke(Editor, EventArgs.Empty);
        }
    }
}
