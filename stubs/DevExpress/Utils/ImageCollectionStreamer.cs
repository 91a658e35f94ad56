// Stands in for DevExpress (DevExpress.Utils.ImageCollectionStreamer): the images of an
// ImageCollection as a designer stores them in a form's .resx.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace DevExpress.Utils
{
    [Serializable]
    public class ImageCollectionStreamer
    {
        private readonly List<byte[]> PngImages = new List<byte[]>();

        public ImageCollectionStreamer(IEnumerable<Image> Images)
        {
            foreach (Image image in Images)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    PngImages.Add(stream.ToArray());
                }
            }
        }

        public IEnumerable<Image> GetImages()
        {
            foreach (byte[] png in PngImages)
            {
                yield return Image.FromStream(new MemoryStream(png));
            }
        }
    }
}
