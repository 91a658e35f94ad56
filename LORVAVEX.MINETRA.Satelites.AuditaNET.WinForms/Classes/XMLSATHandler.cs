using System;
using System.Data;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    /// <summary>
    /// Downloads the XML of the CFDIs the SAT portal lists, with the session of the browser
    /// signed in to it (its cookies, which the browser keeps in the system's Internet settings).
    /// </summary>
    public class XMLSATHandler
    {
        private const int INTERNET_COOKIE_HTTPONLY = 0x00002000;

        [DllImport("wininet.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool InternetGetCookieEx(string Url, string CookieName, StringBuilder CookieData, ref int Size, int Flags, IntPtr Reserved);

        /// <summary>
        /// Seconds to wait for the XML of a CFDI.
        /// </summary>
        public int Timeout { get; set; } = 60;

        /// <summary>
        /// The cookies the browser holds for the address (those of the session too); empty when
        /// there are none or the system keeps no browser cookies.
        /// </summary>
        public static string getCookie(string Url)
        {
            try
            {
                int Size = 0;
                if (!InternetGetCookieEx(Url, null, null, ref Size, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero) || Size <= 0)
                {
                    return string.Empty;
                }
                StringBuilder Cookie = new StringBuilder(Size + 1);
                return InternetGetCookieEx(Url, null, Cookie, ref Size, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero) ? Cookie.ToString() : string.Empty;
            }
            catch (DllNotFoundException)
            {
                return string.Empty;
            }
            catch (EntryPointNotFoundException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Saves the XML of the CFDI the link gives as UUID.xml in the folder.
        /// </summary>
        public void downloadXML(string UUID, string Folder, string Url, string Cookie)
        {
            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(Url);
            Request.Method = "GET";
            Request.Timeout = Timeout * 1000;
            Request.ReadWriteTimeout = Timeout * 1000;
            if (!string.IsNullOrEmpty(Cookie))
            {
                Request.Headers[HttpRequestHeader.Cookie] = Cookie;
            }
            byte[] Content;
            try
            {
                using (WebResponse Response = Request.GetResponse())
                using (Stream Body = Response.GetResponseStream())
                using (MemoryStream Buffer = new MemoryStream())
                {
                    Body.CopyTo(Buffer);
                    Content = Buffer.ToArray();
                }
            }
            catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
            {
                throw new TimeoutException(string.Format("El SAT no entregó a tiempo el XML de {0}.", UUID), ex);
            }
            string Text = Encoding.UTF8.GetString(Content).TrimStart('\uFEFF', ' ', '\r', '\n', '\t');
            if (!Text.StartsWith("<") || Text.IndexOf("Comprobante", StringComparison.OrdinalIgnoreCase) < 0)
            {
                throw new Exception(string.Format("El SAT no entregó el XML de {0}; la sesión pudo haber expirado.", UUID));
            }
            File.WriteAllBytes(Path.Combine(Folder, UUID + ".xml"), Content);
        }

        /// <summary>
        /// Downloads, a few at a time, the XML of every row of the list that has a link (column
        /// XML) to the folder; a CFDI that cannot be downloaded is left out.
        /// </summary>
        public void ParallelDownload(DataTable Table, string Folder, string Cookie)
        {
            DataRow[] Rows = Table.Select("XML IS NOT NULL AND XML <> ''");
            Parallel.ForEach(Rows, new ParallelOptions { MaxDegreeOfParallelism = 4 }, Row =>
            {
                try
                {
                    downloadXML(Row["UUID"].ToString(), Folder, Row["XML"].ToString(), Cookie);
                }
                catch (Exception)
                {
                    // The row stays not downloaded; the caller tells them apart by its file.
                }
            });
        }
    }
}
