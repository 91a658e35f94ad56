// Stands in for DevExpress (DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection): the items of
// a checked list.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        /// <summary>
        /// Raised when an item is added, removed, checked or unchecked.
        /// </summary>
        internal event EventHandler Changed;

        public int Add(object Value, string Description, CheckState CheckState, bool Enabled)
        {
            Add(new CheckedListBoxItem(Value, Description, CheckState, Enabled));
            return Count - 1;
        }

        public int Add(object Value, string Description)
        {
            return Add(Value, Description, CheckState.Unchecked, true);
        }

        public int Add(object Value, bool IsChecked)
        {
            return Add(Value, null, IsChecked ? CheckState.Checked : CheckState.Unchecked, true);
        }

        public void AddRange(CheckedListBoxItem[] Items)
        {
            foreach (CheckedListBoxItem item in Items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// The values of the checked items, in their order.
        /// </summary>
        public List<object> GetCheckedValues()
        {
            return this.Where(item => item.CheckState == CheckState.Checked).Select(item => item.Value).ToList();
        }

        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            base.InsertItem(index, item);
            item.Changed += ItemChanged;
            ItemChanged(item, EventArgs.Empty);
        }

        protected override void SetItem(int index, CheckedListBoxItem item)
        {
            this[index].Changed -= ItemChanged;
            base.SetItem(index, item);
            item.Changed += ItemChanged;
            ItemChanged(item, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= ItemChanged;
            base.RemoveItem(index);
            ItemChanged(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (CheckedListBoxItem item in this)
            {
                item.Changed -= ItemChanged;
            }
            base.ClearItems();
            ItemChanged(this, EventArgs.Empty);
        }

        private void ItemChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
