// Stands in for DevExpress (DevExpress.XtraEditors.CheckEdit): a check box; its value is a bool.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox Box = new CheckBox();

        public event EventHandler CheckedChanged;

        public CheckEdit() : base(new RepositoryItemCheckEdit())
        {
            Box.CheckedChanged += (sender, e) => UserChangedValue(Box.Checked);
            Host(Box);
            base.EditValue = false;
        }

        public RepositoryItemCheckEdit Properties
        {
            get { return (RepositoryItemCheckEdit)PropertiesBase; }
        }

        public bool Checked
        {
            get { return (bool)EditValue; }
            set { EditValue = value; }
        }

        public override object EditValue
        {
            get { return base.EditValue; }
            // This stub stores every value as a bool, with null and DBNull as false; DevExpress
            // keeps the value itself.
            set { base.EditValue = value != null && value != DBNull.Value && Convert.ToBoolean(value); }
        }

        public override string Text
        {
            get { return Properties.Caption; }
            set { Properties.Caption = value; ApplyProperties(); }
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            CheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void ShowValue(object Value)
        {
            Box.Checked = (bool)Value;
        }

        public override void ApplyProperties()
        {
            Box.Text = Properties.Caption;
            Box.AutoCheck = !Properties.ReadOnly;
            Box.CheckAlign = Properties.GlyphAlignment == DevExpress.Utils.HorzAlignment.Far ? System.Drawing.ContentAlignment.MiddleRight : System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
