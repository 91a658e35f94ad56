using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace CLS_WebService
{
    /// <summary>
    /// Sends a hand-built SOAP request (WsRequestInfo) and reads the reply as XML (WsResponseInfo).
    /// </summary>
    public partial class SOAP
    {
        /// <summary>
        /// Address of the service; the request is posted through its own HttpWebRequest.
        /// </summary>
        public string Url { get; }

        public SOAP(string url)
        {
            Url = url;
        }

        /// <summary>
        /// Posts the request's envelope (parsed first, so it is sent as well-formed UTF-8 XML) and
        /// returns it with the reply. A SOAP fault or HTTP error is thrown as a WebException
        /// carrying the fault text.
        /// </summary>
        public WsResponseInfo Invoke(WsRequestInfo request)
        {
            var response = new WsResponseInfo { RequestXml = XDocument.Parse(request.CustomSoapRequestString) };

            HttpWebRequest http = request.CustomHttpRequest;
            using (Stream stream = http.GetRequestStream())
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                response.RequestXml.Save(writer);
            }

            try
            {
                using (var web = (HttpWebResponse)http.GetResponse())
                {
                    response.ResponseXml = XDocument.Load(web.GetResponseStream());
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                string body;
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    body = reader.ReadToEnd();
                }
                throw new WebException(string.Format("{0}: {1}", request.MethodName, GetFaultString(body) ?? ex.Message), ex, ex.Status, ex.Response);
            }

            return response;
        }

        /// <summary>
        /// The faultstring of a SOAP fault, or null when the text is no fault.
        /// </summary>
        public static string GetFaultString(string body)
        {
            try
            {
                return XDocument.Parse(body).Descendants("faultstring").Select(x => x.Value).FirstOrDefault();
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
