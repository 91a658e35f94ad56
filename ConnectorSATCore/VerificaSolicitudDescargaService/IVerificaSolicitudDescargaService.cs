using System.ServiceModel;

namespace ConnectorSATCore.VerificaSolicitudDescargaService
{
    /// <summary>
    /// Contract of the verification service; its endpoint comes from the configuration
    /// (system.serviceModel/client, contract "VerificaSolicitudDescargaService.IVerificaSolicitudDescargaService").
    /// </summary>
    [ServiceContract(Namespace = "http://DescargaMasivaTerceros.sat.gob.mx", ConfigurationName = "VerificaSolicitudDescargaService.IVerificaSolicitudDescargaService")]
    public interface IVerificaSolicitudDescargaService
    {
        /// <summary>
        /// Action and ReplyAction must match the service's SOAP actions exactly.
        /// XmlSerializerFormat with SupportFaults makes the XmlSerializer, not the
        /// DataContractSerializer, read the message and its declared faults.
        /// </summary>
        [OperationContract(Action = "http://DescargaMasivaTerceros.sat.gob.mx/IVerificaSolicitudDescargaService/VerificaSolicitudDescarga", ReplyAction = "http://DescargaMasivaTerceros.sat.gob.mx/IVerificaSolicitudDescargaService/VerificaSolicitudDescargaResponse")]
        [XmlSerializerFormat(SupportFaults = true)]
        RespuestaVerificaSolicitudDescMasTercero VerificaSolicitudDescarga(VerificaSolicitudDescargaMasivaTercero solicitud);
    }
}
