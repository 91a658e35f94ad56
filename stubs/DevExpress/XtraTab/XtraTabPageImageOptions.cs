// Stands in for DevExpress (DevExpress.XtraTab.XtraTabPageImageOptions): the image of a tab; the
// stand-in's tabs show their captions only.
using System.Drawing;

namespace DevExpress.XtraTab
{
    public class XtraTabPageImageOptions
    {
        public Image Image { get; set; }
    }
}
