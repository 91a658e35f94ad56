namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakMxService
{
    /// <summary>
    /// Web reference to the maker's FacturakMxService (SOAP); its address is the setting FacturakMxService_Service1.
    /// </summary>
    public partial class Service1 : global::System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public Service1()
        {
            this.Url = global::LORVAVEX.MINETRA.Satelites.Guardata.Core.My.MySettings.Default.FacturakMxService_Service1;
        }
    }
}
