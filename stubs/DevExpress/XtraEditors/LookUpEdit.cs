// Stands in for DevExpress (DevExpress.XtraEditors.LookUpEdit): picks a row of Properties.DataSource
// in a drop-down list; its value is the row's ValueMember, its text the DisplayMember. Without a
// data source it takes the text typed in it.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class LookUpEdit : BaseEdit
    {
        private readonly ComboBox List = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public LookUpEdit() : base(new RepositoryItemLookUpEdit())
        {
            List.SelectionChangeCommitted += (sender, e) => UserChangedValue(List.SelectedIndex < 0 ? null : SelectedValue());
            List.TextChanged += (sender, e) =>
            {
                if (Typed)
                    UserChangedValue(List.Text);
            };
            Host(List);
        }

        public RepositoryItemLookUpEdit Properties
        {
            get { return (RepositoryItemLookUpEdit)PropertiesBase; }
        }

        /// <summary>
        /// True while there is no data source, so the text is typed rather than picked.
        /// </summary>
        private bool Typed
        {
            get { return Properties.DataSource == null; }
        }

        public override string Text
        {
            get { return Typed ? List.Text : List.SelectedIndex < 0 ? "" : List.Text; }
            set { base.Text = value; }
        }

        private object SelectedValue()
        {
            return string.IsNullOrEmpty(Properties.ValueMember) ? List.SelectedItem : List.SelectedValue;
        }

        protected override void ShowValue(object Value)
        {
            if (Typed)
            {
                List.Text = Convert.ToString(Value);
            }
            else if (Value == null || List.Items.Count == 0)
            {
                List.SelectedIndex = -1;
            }
            else if (string.IsNullOrEmpty(Properties.ValueMember))
            {
                List.SelectedItem = Value;
            }
            else
            {
                List.SelectedValue = Value;
            }
        }

        public override void ApplyProperties()
        {
            List.Enabled = !Properties.ReadOnly;
            List.DropDownStyle = Typed ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            if (!ReferenceEquals(List.DataSource, Properties.DataSource))
            {
                List.DataSource = null;
                List.DisplayMember = Properties.DisplayMember;
                List.ValueMember = Properties.ValueMember;
                List.DataSource = Properties.DataSource;
            }
            Show(EditValue);
        }
    }
}
