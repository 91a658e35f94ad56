using System.ServiceModel;
using System.ServiceModel.Description;
using LORVAVEX.PROCNASA.BusinessLayer;

namespace ConnectorSATCore.VerificaSolicitudDescargaService
{
    /// <summary>
    /// WCF client of the verification service, built from its endpoint in the program's
    /// configuration (CLS_CustomChannelFactory reads it from the file).
    /// </summary>
    public class VerificaSolicitudDescargaServiceClient : ClientBase<IVerificaSolicitudDescargaService>, IVerificaSolicitudDescargaService
    {
        public VerificaSolicitudDescargaServiceClient() : this(new CLS_CustomChannelFactory<IVerificaSolicitudDescargaService>().Endpoint)
        {
        }

        private VerificaSolicitudDescargaServiceClient(ServiceEndpoint Endpoint) : base(Endpoint.Binding, Endpoint.Address)
        {
        }

        public RespuestaVerificaSolicitudDescMasTercero VerificaSolicitudDescarga(VerificaSolicitudDescargaMasivaTercero solicitud)
        {
            return base.Channel.VerificaSolicitudDescarga(solicitud);
        }
    }
}
