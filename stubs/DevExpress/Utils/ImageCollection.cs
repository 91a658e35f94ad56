// Stands in for DevExpress (DevExpress.Utils.ImageCollection): a list of images of one size that
// bar items and columns pick by index.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList List = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        public ImageCollection()
        {
        }

        public ImageCollection(IContainer Container) : this()
        {
            Container?.Add(this);
        }

        public ImageList.ImageCollection Images
        {
            get { return List.Images; }
        }

        public Size ImageSize
        {
            get { return List.ImageSize; }
            set { List.ImageSize = value; }
        }

        /// <summary>
        /// Loads the images the designer stored (the form's .resx).
        /// </summary>
        public ImageCollectionStreamer ImageStream
        {
            get { return new ImageCollectionStreamer(System.Linq.Enumerable.Cast<Image>(List.Images)); }
            set
            {
                List.Images.Clear();
                if (value != null)
                {
                    foreach (Image image in value.GetImages())
                    {
                        List.Images.Add(image);
                    }
                }
            }
        }

        // The images are loaded as they are set; nothing waits for the end of the designer's setup.
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                List.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
