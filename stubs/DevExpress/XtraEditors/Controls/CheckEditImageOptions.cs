// Stands in for DevExpress (DevExpress.XtraEditors.Controls.CheckEditImageOptions): the pictures a
// user-defined check box shows for its two states.
using System.Drawing;

namespace DevExpress.XtraEditors.Controls
{
    public class CheckEditImageOptions
    {
        public Image ImageChecked { get; set; }
        public Image ImageUnchecked { get; set; }
    }
}
