// Stands in for DevExpress (DevExpress.XtraEditors.CheckedComboBoxEdit): checks several of
// Properties.Items at a time (on a CheckedListBox); its value is the checked items' values separated
// by Properties.SeparatorChar, its text their descriptions.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckedComboBoxEdit : BaseEdit
    {
        private readonly CheckedListBox List = new CheckedListBox { CheckOnClick = true, IntegralHeight = false };

        public CheckedComboBoxEdit() : base(new RepositoryItemCheckedComboBoxEdit())
        {
            List.ItemCheck += List_ItemCheck;
            Properties.Items.Changed += (sender, e) => ItemsChanged();
            Host(List);
            Height = List.ItemHeight * 4;
        }

        public RepositoryItemCheckedComboBoxEdit Properties
        {
            get { return (RepositoryItemCheckedComboBoxEdit)PropertiesBase; }
        }

        /// <summary>
        /// The descriptions of the checked items, as the editor's box shows them.
        /// </summary>
        public override string Text
        {
            get { return string.Join(Properties.SeparatorChar + " ", Properties.Items.Where(item => item.CheckState == CheckState.Checked).Select(item => item.ToString())); }
            set { SetEditValue(value); }
        }

        /// <summary>
        /// The text shown in the editor's box.
        /// </summary>
        public string SelectedText
        {
            get { return Text; }
        }

        /// <summary>
        /// Checks the items whose values are listed.
        /// </summary>
        public void SetEditValue(object Value)
        {
            string[] values = Convert.ToString(Value).Split(Properties.SeparatorChar).Select(value => value.Trim()).ToArray();
            foreach (CheckedListBoxItem item in Properties.Items)
            {
                item.CheckState = values.Contains(Convert.ToString(item.Value)) ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        public override object EditValue
        {
            get { return string.Join(Properties.SeparatorChar.ToString(), Properties.Items.GetCheckedValues()); }
            set { SetEditValue(value); }
        }

        private void ItemsChanged()
        {
            Show(null);
            OnEditValueChanged();
        }

        private void List_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (Showing)
            {
                return;
            }
            CheckedListBoxItem item = Properties.Items[e.Index];
            if (!item.Enabled || Properties.ReadOnly)
            {
                e.NewValue = e.CurrentValue;
                return;
            }
            BeginInvoke(new Action(() => item.CheckState = e.NewValue));
        }

        protected override void ShowValue(object Value)
        {
            List.Items.Clear();
            foreach (CheckedListBoxItem item in Properties.Items)
            {
                List.Items.Add(item, item.CheckState);
            }
        }

        public override void ApplyProperties()
        {
            Show(null);
        }
    }
}
