// Stands in for DevExpress (DevExpress.XtraEditors.PanelControl): a panel.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel, ISupportInitialize
    {
        private DevExpress.XtraEditors.Controls.BorderStyles _BorderStyle;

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
