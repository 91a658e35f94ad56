using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.dalvatix.www
{
    /// <summary>
    /// Web reference to the maker's Dalvatix service (SOAP): the whole lists of article 69 and 69-B
    /// and the history of an RFC in them. Its address is the setting DalvatixService.
    /// </summary>
    [WebServiceBinding(Name = "DalvatixServiceSoap", Namespace = "http://tempuri.org/")]
    public class DalvatixService : SoapHttpClientProtocol
    {
        public DalvatixService()
        {
            Url = Properties.Settings.Default.DalvatixService;
        }

        [SoapDocumentMethod("http://tempuri.org/GetFull69", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataTable GetFull69()
        {
            return (DataTable)Invoke("GetFull69", new object[0])[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetFull69B", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataTable GetFull69B()
        {
            return (DataTable)Invoke("GetFull69B", new object[0])[0];
        }

        /// <summary>
        /// The listings of the RFC in the list of article 69 over time.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/GetHistorialArticulo69Ex", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataTable GetHistorialArticulo69Ex(string RFC)
        {
            return (DataTable)Invoke("GetHistorialArticulo69Ex", new object[] { RFC })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetHistorialArticulo69BEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataTable GetHistorialArticulo69BEx(string RFC)
        {
            return (DataTable)Invoke("GetHistorialArticulo69BEx", new object[] { RFC })[0];
        }
    }
}
