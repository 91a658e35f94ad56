// Stands in for DevExpress (DevExpress.XtraEditors.SimpleButtonImageOptions): the image a button
// shows before its caption.
using System.Drawing;

namespace DevExpress.XtraEditors
{
    public class SimpleButtonImageOptions
    {
        public Image Image { get; set; }
    }
}
