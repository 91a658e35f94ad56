namespace SATProcessCore.ProductsService
{
    /// <summary>
    /// Client of the maker's products web service (ASMX, address in the setting
    /// SATProcessCore_ProductsService_Service): the products a licence project may install, with
    /// their latest version. The credentials go in the AuthSoapHd header.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public class Service : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public AuthSoapHd AuthSoapHdValue { get; set; }

        public Service()
        {
            this.Url = global::SATProcessCore.Properties.Settings.Default.SATProcessCore_ProductsService_Service;
        }

        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthSoapHdValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetProductos", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CLS_ProductoInfo[] GetProductos(string license, int projectId)
        {
            object[] results = this.Invoke("GetProductos", new object[] { license, projectId });
            return (CLS_ProductoInfo[])results[0];
        }
    }
}
