using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// Images kept in the database (menu icons): turned into bytes in a given format.
    /// </summary>
    public class CLS_Image
    {
        /// <summary>
        /// Null for no image.
        /// </summary>
        public static byte[] ConvertImageToByteArray(Image Image, ImageFormat Format)
        {
            if (Image == null)
            {
                return null;
            }
            using (MemoryStream stream = new MemoryStream())
            {
                Image.Save(stream, Format);
                return stream.ToArray();
            }
        }
    }
}
