// Stands in for DevExpress (DevExpress.XtraEditors.Controls.CheckedListBoxItem): an item of a checked
// list (a value, the text shown for it, whether it is checked and whether it can be checked).
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItem
    {
        private CheckState _CheckState;
        private bool _Enabled = true;

        public CheckedListBoxItem(object Value, string Description, CheckState CheckState, bool Enabled)
        {
            this.Value = Value;
            this.Description = Description;
            _CheckState = CheckState;
            _Enabled = Enabled;
        }

        public CheckedListBoxItem(object Value, string Description) : this(Value, Description, CheckState.Unchecked, true)
        {
        }

        public CheckedListBoxItem(object Value) : this(Value, null)
        {
        }

        /// <summary>
        /// Raised when the check or the enabled state changes, so the editor showing the item shows it.
        /// </summary>
        internal event EventHandler Changed;

        public object Value { get; set; }
        public string Description { get; set; }

        public CheckState CheckState
        {
            get { return _CheckState; }
            set
            {
                _CheckState = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                _Enabled = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Description) ? Convert.ToString(Value) : Description;
        }
    }
}
