using System.Xml.Linq;

namespace CLS_WebService
{
    public partial class SOAP
    {
        /// <summary>
        /// The envelope that was sent and the envelope that came back.
        /// </summary>
        public class WsResponseInfo
        {
            public XDocument RequestXml { get; set; }
            public XDocument ResponseXml { get; set; }
        }
    }
}
