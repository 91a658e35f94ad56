using System.IO;
using System.IO.Compression;
using System.Text;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    /// <summary>
    /// GZip compression of texts that travel to the suite's services.
    /// </summary>
    public static class CLS_GZip
    {
        /// <summary>
        /// The UTF-8 bytes of Text, GZip-compressed.
        /// </summary>
        public static byte[] CompressString(string Text)
        {
            byte[] Data = Encoding.UTF8.GetBytes(Text ?? string.Empty);
            using (MemoryStream Output = new MemoryStream())
            {
                using (GZipStream Zip = new GZipStream(Output, CompressionMode.Compress))
                {
                    Zip.Write(Data, 0, Data.Length);
                }
                return Output.ToArray();
            }
        }
    }
}
