namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.FacturakService
{
    /// <summary>
    /// Web reference to the maker's FacturakService (SOAP); its address is the setting FacturakService_Service1.
    /// </summary>
    public partial class Service1 : global::System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        public Service1()
        {
            this.Url = global::LORVAVEX.MINETRA.Satelites.Guardata.Core.My.MySettings.Default.FacturakService_Service1;
        }
    }
}
