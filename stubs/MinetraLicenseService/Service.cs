// Stands for the client of the maker's licence server (MinetraLicenseService). The licence server
// is not here: this stand-in refuses every request, so no project or licence is ever granted by
// it.
using System;
using System.Web.Services.Protocols;

namespace LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService
{
    public class Service : IDisposable
    {
        public AuthSoapHd AuthSoapHdValue { get; set; }

        /// <summary>
        /// The project with that id: refused.
        /// </summary>
        public CLS_ProjectInfo GetProject(int ProjectId)
        {
            throw Refused(string.Format("GetProject({0})", ProjectId));
        }

        /// <summary>
        /// The licence of that serial: refused.
        /// </summary>
        public void GetLicense(string LicenseSerial)
        {
            throw Refused("GetLicense");
        }

        private static SoapException Refused(string Request)
        {
            return new SoapException(string.Format("El servidor de licencias rechazó la solicitud {0}.", Request), SoapException.ClientFaultCode);
        }

        public void Dispose()
        {
        }
    }
}
