// Stands in for DevExpress (DevExpress.XtraTab.XtraTabControl): pages shown one at a time under
// tabs; a TabControl. ShowTabHeader False hides the tabs (the selected page fills the control).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        private DefaultBoolean _ShowTabHeader = DefaultBoolean.Default;
        private TabHeaderLocation _HeaderLocation;

        /// <summary>
        /// HeaderOrientation is only stored here, while in DevExpress it turns the text of the tab
        /// headers.
        /// </summary>
        public TabOrientation HeaderOrientation { get; set; }

        public XtraTabPage SelectedTabPage
        {
            get { return SelectedTab as XtraTabPage; }
            set { SelectedTab = value; }
        }

        public int SelectedTabPageIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public TabHeaderLocation HeaderLocation
        {
            get { return _HeaderLocation; }
            set
            {
                _HeaderLocation = value;
                Alignment = value == TabHeaderLocation.Bottom ? TabAlignment.Bottom : value == TabHeaderLocation.Left ? TabAlignment.Left : value == TabHeaderLocation.Right ? TabAlignment.Right : TabAlignment.Top;
            }
        }

        public DefaultBoolean ShowTabHeader
        {
            get { return _ShowTabHeader; }
            set
            {
                _ShowTabHeader = value;
                bool hidden = value == DefaultBoolean.False;
                Appearance = hidden ? TabAppearance.FlatButtons : TabAppearance.Normal;
                SizeMode = hidden ? TabSizeMode.Fixed : TabSizeMode.Normal;
                ItemSize = hidden ? new Size(0, 1) : new Size(0, 18);
            }
        }

        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout(false);
        }
    }
}
