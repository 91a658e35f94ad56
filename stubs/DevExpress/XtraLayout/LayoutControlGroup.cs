// Stands in for DevExpress (DevExpress.XtraLayout.LayoutControlGroup): a group of layout items; the
// root group of a layout control holds all the others.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControlGroup : BaseLayoutItem
    {
        private LayoutControl _OwnerControl;

        public LayoutControlGroup()
        {
            Items = new LayoutGroupItemCollection(this);
            Padding = new Utils.Padding(10, 10, 10, 10);
        }

        public LayoutGroupItemCollection Items { get; private set; }
        public bool GroupBordersVisible { get; set; } = true;
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; } = DefaultBoolean.Default;

        /// <summary>
        /// The box a group made in code shows its controls in.
        /// </summary>
        internal GroupBox Box { get; set; }

        /// <summary>
        /// The layout control whose root this group is, or that holds its parent.
        /// </summary>
        public override LayoutControl Owner
        {
            get { return _OwnerControl ?? base.Owner; }
        }

        internal void SetOwnerControl(LayoutControl Control)
        {
            _OwnerControl = Control;
        }

        /// <summary>
        /// Adds an item holding the control under the group's other controls.
        /// </summary>
        public LayoutControlItem AddItem(string Text, Control Control)
        {
            LayoutControlItem item = new LayoutControlItem { Text = Text, Control = Control, TextVisible = !string.IsNullOrEmpty(Text) };
            Items.Add(item);
            Owner?.PlaceInGroup(this, item);
            return item;
        }
    }
}
