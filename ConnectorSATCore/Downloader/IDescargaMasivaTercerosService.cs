using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ConnectorSATCore.Downloader
{
    /// <summary>
    /// Contract of the package download service; its endpoint comes from the configuration
    /// (system.serviceModel/client, contract "Downloader.IDescargaMasivaTercerosService"). The
    /// client reads the reply message itself, because Mono's WCF reads no header of an
    /// XmlSerializer message contract and the status comes in a header.
    /// </summary>
    [ServiceContract(Namespace = "http://DescargaMasivaTerceros.sat.gob.mx", ConfigurationName = "Downloader.IDescargaMasivaTercerosService")]
    public interface IDescargaMasivaTercerosService
    {
        [OperationContract(Action = "http://DescargaMasivaTerceros.sat.gob.mx/IDescargaMasivaTercerosService/Descargar", ReplyAction = "*")]
        Message Descargar(Message request);
    }
}
