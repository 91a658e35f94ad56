// Stands in for DevExpress (DevExpress.XtraEditors.ToggleSwitch): an on/off switch; a check box in
// button look showing Properties.OnText or OffText. Its value is a bool.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ToggleSwitch : BaseEdit
    {
        private readonly CheckBox Box = new CheckBox { Appearance = Appearance.Button, TextAlign = ContentAlignment.MiddleCenter };

        public event EventHandler Toggled;

        public ToggleSwitch() : base(new RepositoryItemToggleSwitch())
        {
            Box.CheckedChanged += (sender, e) => UserChangedValue(Box.Checked);
            Host(Box);
            base.EditValue = false;
        }

        public RepositoryItemToggleSwitch Properties
        {
            get { return (RepositoryItemToggleSwitch)PropertiesBase; }
        }

        public bool IsOn
        {
            get { return (bool)EditValue; }
            set { EditValue = value; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            set { base.EditValue = value != null && value != DBNull.Value && Convert.ToBoolean(value); }
        }

        protected override void OnEditValueChanged()
        {
            ApplyProperties();
            base.OnEditValueChanged();
            Properties.RaiseEditValueChanged(this);
            Toggled?.Invoke(this, EventArgs.Empty);
        }

        protected override void ShowValue(object Value)
        {
            Box.Checked = (bool)Value;
        }

        public override void ApplyProperties()
        {
            Box.Text = IsOn ? Properties.OnText : Properties.OffText;
            Box.AutoCheck = !Properties.ReadOnly;
        }
    }
}
