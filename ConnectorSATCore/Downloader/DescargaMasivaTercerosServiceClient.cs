using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using LORVAVEX.PROCNASA.BusinessLayer;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ConnectorSATCore.Downloader
{
    /// <summary>
    /// WCF client of the package download service, built from its endpoint in the program's
    /// configuration (CLS_CustomChannelFactory reads it from the file).
    /// </summary>
    public class DescargaMasivaTercerosServiceClient : ClientBase<IDescargaMasivaTercerosService>
    {
        private const string Tns = "http://DescargaMasivaTerceros.sat.gob.mx";

        public DescargaMasivaTercerosServiceClient() : this(new CLS_CustomChannelFactory<IDescargaMasivaTercerosService>().Endpoint)
        {
        }

        private DescargaMasivaTercerosServiceClient(ServiceEndpoint Endpoint) : base(Endpoint.Binding, Endpoint.Address)
        {
        }

        /// <summary>
        /// Downloads one package: sends PeticionDescargaMasivaTercerosEntrada, returns the
        /// respuesta header (null when the reply has none) and hands out the Paquete element
        /// decoded, as a stream (null when the reply has none). A SOAP fault is thrown.
        /// </summary>
        public RespuestaDescargaMasivaTerceros Descargar(PeticionDescargaMasivaTerceros peticionDescarga, out Stream Paquete)
        {
            var peticion = new StringWriter();
            new XmlSerializer(typeof(PeticionDescargaMasivaTerceros), new XmlRootAttribute("peticionDescarga") { Namespace = Tns }).Serialize(peticion, peticionDescarga);
            var body = new XElement(XName.Get("PeticionDescargaMasivaTercerosEntrada", Tns), XElement.Parse(peticion.ToString()));
            Message request = Message.CreateMessage(Endpoint.Binding.MessageVersion, Tns + "/IDescargaMasivaTercerosService/Descargar", body.CreateReader());
            Message reply = Channel.Descargar(request);
            if (reply.IsFault)
            {
                throw new FaultException(MessageFault.CreateFault(reply, int.MaxValue));
            }

            RespuestaDescargaMasivaTerceros respuesta = null;
            int index = reply.Headers.FindHeader("respuesta", Tns);
            if (index >= 0)
            {
                respuesta = (RespuestaDescargaMasivaTerceros)new XmlSerializer(typeof(RespuestaDescargaMasivaTerceros), new XmlRootAttribute("respuesta") { Namespace = Tns })
                    .Deserialize(reply.Headers.GetReaderAtHeader(index));
            }
            XElement paquete = ((XElement)XNode.ReadFrom(reply.GetReaderAtBodyContents())).Element(XName.Get("Paquete", Tns));
            Paquete = paquete == null ? null : new MemoryStream(Convert.FromBase64String(paquete.Value));
            return respuesta;
        }
    }
}
