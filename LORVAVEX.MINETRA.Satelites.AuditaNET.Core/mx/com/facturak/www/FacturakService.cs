using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.facturak.www
{
    /// <summary>
    /// Web reference to the maker's Facturak service (SOAP): whether RFCs are in the SAT's lists
    /// of article 69 and 69-B of the tax code. Its address is the setting FacturakService.
    /// </summary>
    [WebServiceBinding(Name = "FacturakServiceSoap", Namespace = "http://tempuri.org/")]
    public class FacturakService : SoapHttpClientProtocol
    {
        public FacturakService()
        {
            Url = Properties.Settings.Default.FacturakService;
        }

        /// <summary>
        /// The RFC in the list of article 69 (IsArticulo69 false when it is not).
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/ValidateArticulo69Ex", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Articulo69response ValidateArticulo69Ex(string RFC)
        {
            return (Articulo69response)Invoke("ValidateArticulo69Ex", new object[] { RFC })[0];
        }

        /// <summary>
        /// The RFCs of the list (separated by commas) in the list of article 69.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/ValidateArticulo69ByListEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Articulo69response[] ValidateArticulo69ByListEx(string ListaRFC)
        {
            return (Articulo69response[])Invoke("ValidateArticulo69ByListEx", new object[] { ListaRFC })[0];
        }

        /// <summary>
        /// The RFC in the list of article 69-B.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/ValidateArticulo69BEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Articulo69Bresponse ValidateArticulo69BEx(string RFC)
        {
            return (Articulo69Bresponse)Invoke("ValidateArticulo69BEx", new object[] { RFC })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/ValidateArticulo69BByListEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Articulo69Bresponse[] ValidateArticulo69BByListEx(string ListaRFC)
        {
            return (Articulo69Bresponse[])Invoke("ValidateArticulo69BByListEx", new object[] { ListaRFC })[0];
        }
    }
}
