// Stands in for DevExpress (DevExpress.XtraLayout.BaseLayoutItem): a cell of a layout control, at
// Location with Size inside its group, with an optional caption (Text).
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class BaseLayoutItem : Component, ISupportInitialize
    {
        private LayoutVisibility _Visibility;

        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string CustomizationFormText { get; set; } = "";
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Padding Padding { get; set; } = new Padding(2, 2, 2, 2);
        public bool AllowHotTrack { get; set; } = true;
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public Padding Spacing { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        public Locations TextLocation { get; set; }
        public int TextToControlDistance { get; set; }

        /// <summary>
        /// Where the item stands in the layout control: its Location within its group, plus the
        /// group's own place.
        /// </summary>
        public Point AbsoluteLocation
        {
            get
            {
                Point parent = Parent == null || Parent == Owner?.Root ? Point.Empty : Parent.AbsoluteLocation;
                return new Point(parent.X + Location.X, parent.Y + Location.Y);
            }
        }

        /// <summary>
        /// The group that holds the item.
        /// </summary>
        public LayoutControlGroup Parent { get; internal set; }

        public LayoutVisibility Visibility
        {
            get { return _Visibility; }
            set
            {
                _Visibility = value;
                Owner?.Arrange();
            }
        }

        /// <summary>
        /// Shown at run time: Always or OnlyInRuntime.
        /// </summary>
        public bool IsShown
        {
            get { return Visibility == LayoutVisibility.Always || Visibility == LayoutVisibility.OnlyInRuntime; }
        }

        /// <summary>
        /// The layout control the item is in.
        /// </summary>
        public virtual LayoutControl Owner
        {
            get { return Parent?.Owner; }
        }

        public void BeginInit()
        {
            Owner?.BeginInit();
        }

        public void EndInit()
        {
            Owner?.EndInit();
        }
    }
}
