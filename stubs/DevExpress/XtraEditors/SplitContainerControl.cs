// Stands in for DevExpress (DevExpress.XtraEditors.SplitContainerControl): two panels with a
// splitter between them; a SplitContainer whose panels each hold a SplitGroupPanel. Horizontal
// puts the panels side by side.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        private int _SplitterPosition;
        private int InitCount;

        public SplitContainerControl()
        {
            Panel1 = new SplitGroupPanel();
            Panel2 = new SplitGroupPanel();
            base.Panel1.Controls.Add(Panel1);
            base.Panel2.Controls.Add(Panel2);
        }

        /// <summary>
        /// The first panel (left, or top when not Horizontal).
        /// </summary>
        public new SplitGroupPanel Panel1 { get; private set; }

        public new SplitGroupPanel Panel2 { get; private set; }

        public SplitCollapsePanel CollapsePanel { get; set; }

        public bool Horizontal
        {
            get { return Orientation == Orientation.Vertical; }
            set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; }
        }

        /// <summary>
        /// The size of the first panel; kept until the container has its size.
        /// </summary>
        public int SplitterPosition
        {
            get { return InitCount > 0 ? _SplitterPosition : SplitterDistance; }
            set
            {
                _SplitterPosition = value;
                ApplySplitterPosition();
            }
        }

        /// <summary>
        /// The CollapsePanel panel is hidden.
        /// </summary>
        public bool Collapsed
        {
            get { return CollapsePanel == SplitCollapsePanel.Panel2 ? Panel2Collapsed : Panel1Collapsed; }
            set
            {
                if (CollapsePanel == SplitCollapsePanel.Panel2)
                {
                    Panel2Collapsed = value;
                }
                else if (CollapsePanel == SplitCollapsePanel.Panel1)
                {
                    Panel1Collapsed = value;
                }
            }
        }

        private void ApplySplitterPosition()
        {
            int length = Orientation == Orientation.Vertical ? Width : Height;
            if (InitCount == 0 && _SplitterPosition > 0 && _SplitterPosition < length - Panel2MinSize)
            {
                SplitterDistance = _SplitterPosition;
            }
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            ApplySplitterPosition();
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
            ApplySplitterPosition();
        }
    }
}
