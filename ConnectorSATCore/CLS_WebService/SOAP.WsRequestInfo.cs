using System.Net;

namespace CLS_WebService
{
    public partial class SOAP
    {
        /// <summary>
        /// A hand-built SOAP request: its action, operation name, the HTTP request to post it with
        /// (headers set) and the envelope text.
        /// </summary>
        public class WsRequestInfo
        {
            public string SoapAction { get; set; }
            public string MethodName { get; set; }
            public HttpWebRequest CustomHttpRequest { get; set; }
            public string CustomSoapRequestString { get; set; }
        }
    }
}
