// Stands in for DevExpress (DevExpress.XtraBars.BarItemImageOptions): the images of a bar item,
// given as images or as indexes in the bar's image collections.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public class BarItemImageOptions
    {
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int LargeImageIndex { get; set; } = -1;
        public DefaultBoolean AllowGlyphSkinning { get; set; } = DefaultBoolean.Default;

        /// <summary>
        /// A vector image; the stand-in draws none, so an item with only this image shows its caption.
        /// </summary>
        public DevExpress.Utils.Svg.SvgImage SvgImage { get; set; }

        /// <summary>
        /// The image to show: the large one first, then the small one; null when there is none.
        /// </summary>
        public Image Resolve(ImageCollection Images, ImageCollection LargeImages)
        {
            if (LargeImage != null)
            {
                return LargeImage;
            }
            if (LargeImages != null && LargeImageIndex >= 0 && LargeImageIndex < LargeImages.Images.Count)
            {
                return LargeImages.Images[LargeImageIndex];
            }
            if (Image != null)
            {
                return Image;
            }
            if (Images != null && ImageIndex >= 0 && ImageIndex < Images.Images.Count)
            {
                return Images.Images[ImageIndex];
            }
            return null;
        }
    }
}
