namespace SATProcessCore.RequestService1
{
    /// <summary>
    /// Client of the maker's requests web service (ASMX, address in the setting
    /// SATProcessCore_RequestService1_Service), where the projects of a licence keep the SAT requests,
    /// downloads and packages of every installation. Every call takes and answers an XML document
    /// as text.
    /// </summary>
    [System.Web.Services.WebServiceBindingAttribute(Name = "ServiceSoap", Namespace = "http://tempuri.org/")]
    public class Service : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public Service()
        {
            // The address is read from settings on each construction, so a changed setting only
            // affects instances created afterwards.
            this.Url = global::SATProcessCore.Properties.Settings.Default.SATProcessCore_RequestService1_Service;
        }

        /// <summary>
        /// The SOAP action and namespaces must match the service's contract, or the call fails.
        /// Document/literal wrapped means the parameter goes inside an element named after the
        /// method.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetRequestSAT", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetRequestSAT(string xml)
        {
            // Invoke returns the result values, and [0] is the method's return value. A SOAP fault
            // from the service surfaces as a SoapException here.
            return (string)this.Invoke("GetRequestSAT", new object[] { xml })[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SaveRequestSAT", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SaveRequestSAT(string xml)
        {
            return (string)this.Invoke("SaveRequestSAT", new object[] { xml })[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SaveDownloadSAT", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SaveDownloadSAT(string xml)
        {
            return (string)this.Invoke("SaveDownloadSAT", new object[] { xml })[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SavePackageBackSAT", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SavePackageBackSAT(string xml, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] file)
        {
            return (string)this.Invoke("SavePackageBackSAT", new object[] { xml, file })[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UpdateStatusRequestSAT", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string UpdateStatusRequestSAT(string xml)
        {
            return (string)this.Invoke("UpdateStatusRequestSAT", new object[] { xml })[0];
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CanBackup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool CanBackup(string rfc)
        {
            // This is the only call here whose answer is a bool rather than XML text.
            return (bool)this.Invoke("CanBackup", new object[] { rfc })[0];
        }
    }
}
