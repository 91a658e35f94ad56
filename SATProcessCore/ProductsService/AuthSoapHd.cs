namespace SATProcessCore.ProductsService
{
    /// <summary>
    /// The SOAP header with the (encrypted) user name and password of the products service.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", IsNullable = false)]
    public class AuthSoapHd : System.Web.Services.Protocols.SoapHeader
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
