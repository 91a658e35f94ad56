// Stands in for DevExpress (DevExpress.XtraEditors.SplitGroupPanel): a panel of a split container.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitGroupPanel : Panel
    {
        private DevExpress.XtraEditors.Controls.BorderStyles _BorderStyle;

        public SplitGroupPanel()
        {
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// NoBorder shows no border; the other styles a single line.
        /// </summary>
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get { return _BorderStyle; }
            set
            {
                _BorderStyle = value;
                base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }
    }
}
