// Stands in for DevExpress (DevExpress.XtraLayout.LayoutControl): a panel that lays out controls in
// the cells of its Root group. The designer has already placed each control; the layout control
// adds each cell's caption beside its control, hides the cells set not to show, and lets the
// controls whose cell reaches the right or bottom edge of their group grow with it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel, ISupportInitialize
    {
        private const int EdgeTolerance = 30;
        private readonly Dictionary<BaseLayoutItem, Label> Captions = new Dictionary<BaseLayoutItem, Label>();
        private LayoutControlGroup _Root;
        private int InitCount;

        public LayoutControl()
        {
            Root = new LayoutControlGroup { Name = "Root", TextVisible = false, GroupBordersVisible = false };
        }

        public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
        public OptionsView OptionsView { get; } = new OptionsView();
        public LayoutGroupItemCollection HiddenItems { get; } = new LayoutGroupItemCollection(null);
        public OptionsFocus OptionsFocus { get; } = new OptionsFocus();

        public LayoutControlGroup Root
        {
            get { return _Root; }
            set
            {
                _Root = value;
                _Root.SetOwnerControl(this);
                Arrange();
            }
        }

        /// <summary>
        /// Adds a group under the root, shown as a box filling the layout control.
        /// </summary>
        public LayoutControlGroup AddGroup(string Text)
        {
            LayoutControlGroup group = new LayoutControlGroup { Text = Text };
            Root.Items.Add(group);
            group.Box = new GroupBox { Text = Text, Dock = DockStyle.Fill };
            Controls.Add(group.Box);
            return group;
        }

        /// <summary>
        /// Puts the control of an item added in code into its group, filling what the group's
        /// other controls leave.
        /// </summary>
        internal void PlaceInGroup(LayoutControlGroup Group, LayoutControlItem Item)
        {
            Control container = (Control)Group.Box ?? this;
            foreach (Control placed in container.Controls)
            {
                placed.Dock = DockStyle.Top;
            }
            Item.Control.Dock = DockStyle.Fill;
            container.Controls.Add(Item.Control);
            Item.Control.BringToFront();
        }

        public void BeginInit()
        {
            InitCount++;
        }

        public void EndInit()
        {
            if (InitCount > 0)
            {
                InitCount--;
            }
            Arrange();
        }

        /// <summary>
        /// Shows the items as they are set now.
        /// </summary>
        internal void Arrange()
        {
            if (InitCount > 0 || Root == null)
            {
                return;
            }
            foreach (Label caption in Captions.Values)
            {
                Controls.Remove(caption);
                caption.Dispose();
            }
            Captions.Clear();
            Arrange(Root, true);
        }

        private void Arrange(LayoutControlGroup Group, bool Shown)
        {
            foreach (BaseLayoutItem item in Group.Items)
            {
                bool shown = Shown && item.IsShown;
                TabbedControlGroup tabbed = Group as TabbedControlGroup;
                if (tabbed?.SelectedTabPage != null && item != tabbed.SelectedTabPage)
                {
                    shown = false;
                }
                if (shown && item is SimpleLabelItem && !string.IsNullOrEmpty(item.Text))
                {
                    AddLabel(item);
                }
                LayoutControlGroup inner = item as LayoutControlGroup;
                if (inner != null)
                {
                    Arrange(inner, shown);
                    continue;
                }
                LayoutControlItem controlItem = item as LayoutControlItem;
                if (controlItem?.Control == null || controlItem.Control.Parent != this)
                {
                    continue;
                }
                Control control = controlItem.Control;
                control.Visible = shown;
                if (!Group.Size.IsEmpty)
                {
                    control.Anchor = AnchorFor(Group, item);
                }
                if (shown && item.TextVisible && !string.IsNullOrEmpty(item.Text))
                {
                    AddCaption(controlItem);
                }
            }
        }

        private static AnchorStyles AnchorFor(LayoutControlGroup Group, BaseLayoutItem Item)
        {
            AnchorStyles anchor = AnchorStyles.Top | AnchorStyles.Left;
            if (Item.Location.X + Item.Size.Width >= Group.Size.Width - EdgeTolerance)
            {
                anchor |= AnchorStyles.Right;
            }
            if (Item.Location.Y + Item.Size.Height >= Group.Size.Height - EdgeTolerance)
            {
                anchor |= AnchorStyles.Bottom;
            }
            return anchor;
        }

        /// <summary>
        /// Shows the text of a label item where the item stands.
        /// </summary>
        private void AddLabel(BaseLayoutItem Item)
        {
            Label label = new Label { Text = Item.Text, AutoSize = true, Location = Item.AbsoluteLocation };
            Item.AppearanceItemCaption.ApplyTo(label);
            Controls.Add(label);
            Captions.Add(Item, label);
        }

        private void AddCaption(LayoutControlItem Item)
        {
            Label caption = new Label { Text = Item.Text, AutoSize = true };
            Item.AppearanceItemCaption.ApplyTo(caption);
            int width = Item.TextSize.Width > 0 ? Item.TextSize.Width : caption.PreferredWidth;
            int distance = Item.TextToControlDistance > 0 ? Item.TextToControlDistance : 5;
            switch (Item.TextLocation)
            {
                case DevExpress.Utils.Locations.Top:
                    caption.Location = new Point(Item.Control.Left, Item.Control.Top - caption.PreferredHeight - distance);
                    break;
                case DevExpress.Utils.Locations.Right:
                    caption.Location = new Point(Item.Control.Right + distance, Item.Control.Top + 3);
                    break;
                default:
                    caption.Location = new Point(Item.Control.Left - width - distance, Item.Control.Top + 3);
                    break;
            }
            Controls.Add(caption);
            Captions.Add(Item, caption);
        }
    }
}
