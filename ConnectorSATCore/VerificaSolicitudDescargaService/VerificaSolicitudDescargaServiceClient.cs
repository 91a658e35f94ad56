using System.ServiceModel;

namespace ConnectorSATCore.VerificaSolicitudDescargaService
{
    /// <summary>
    /// WCF client of the verification service, built from the default endpoint configuration.
    /// </summary>
    public class VerificaSolicitudDescargaServiceClient : ClientBase<IVerificaSolicitudDescargaService>, IVerificaSolicitudDescargaService
    {
        public VerificaSolicitudDescargaServiceClient()
        {
        }

        public RespuestaVerificaSolicitudDescMasTercero VerificaSolicitudDescarga(VerificaSolicitudDescargaMasivaTercero solicitud)
        {
            return base.Channel.VerificaSolicitudDescarga(solicitud);
        }
    }
}
