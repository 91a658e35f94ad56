namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakCFDIService
{
    /// <summary>
    /// Web reference to the maker's FacturakCFDIService (SOAP); its address is the setting FacturakCFDIService_Service.
    /// </summary>
    public partial class Service : global::System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public Service()
        {
            this.Url = global::LORVAVEX.MINETRA.Satelites.Guardata.Core.My.MySettings.Default.FacturakCFDIService_Service;
        }
    }
}
