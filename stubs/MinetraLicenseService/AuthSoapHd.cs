// Stands for the SOAP header of the maker's licence server (MinetraLicenseService): the
// credentials the client sends with each call.
using System.Web.Services.Protocols;

namespace LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService
{
    public class AuthSoapHd : SoapHeader
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
