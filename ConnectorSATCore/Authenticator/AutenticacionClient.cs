using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ConnectorSATCore.Authenticator
{
    /// <summary>
    /// Client of the authentication service (Autentica). The request carries, in its WS-Security
    /// header, a timestamp signed with the client certificate (the FIEL) and the certificate
    /// itself; the answer is the token that the other services take in their Authorization header.
    /// The message is written here instead of by a WCF channel, because Mono's BasicHttpBinding
    /// builds no channel for TransportWithMessageCredential; the binding gives the timeout.
    /// </summary>
    public class AutenticacionClient
    {
        private const string Tns = "http://DescargaMasivaTerceros.gob.mx";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private static readonly XNamespace Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string X509v3 = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3";

        private readonly Binding binding;
        private readonly EndpointAddress remoteAddress;

        public AutenticacionClient(Binding binding, EndpointAddress remoteAddress)
        {
            this.binding = binding;
            this.remoteAddress = remoteAddress;
        }

        /// <summary>
        /// The certificate set here must carry its private key, because Autentica signs the
        /// timestamp with it.
        /// </summary>
        public ClientCredentials ClientCredentials { get; } = new ClientCredentials();

        /// <summary>
        /// Returns the token; a SOAP fault from the service is thrown as a FaultException.
        /// </summary>
        public string Autentica()
        {
            X509Certificate2 certificate = ClientCredentials.ClientCertificate.Certificate;
            DateTime created = DateTime.UtcNow;
            // The same id goes on the BinarySecurityToken and in the signature's
            // SecurityTokenReference, which is how the signature points at the certificate.
            string tokenId = "uuid-" + Guid.NewGuid().ToString() + "-1";

            // The Timestamp's Id "_0" is what the Reference "#_0" below signs. The window runs
            // five minutes from creation in UTC with milliseconds, e.g. 10:00:00.000Z to
            // 10:05:00.000Z.
            var envelope = new XElement(Soap + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", Soap), new XAttribute(XNamespace.Xmlns + "u", Wsu),
                new XElement(Soap + "Header",
                    new XElement(Wsse + "Security", new XAttribute(XNamespace.Xmlns + "o", Wsse), new XAttribute(Soap + "mustUnderstand", "1"),
                        new XElement(Wsu + "Timestamp", new XAttribute(Wsu + "Id", "_0"),
                            new XElement(Wsu + "Created", created.ToString("yyyy-MM-ddTHH:mm:ss.fffZ")),
                            new XElement(Wsu + "Expires", created.AddMinutes(5).ToString("yyyy-MM-ddTHH:mm:ss.fffZ"))),
                        new XElement(Wsse + "BinarySecurityToken", new XAttribute(Wsu + "Id", tokenId),
                            new XAttribute("ValueType", X509v3),
                            new XAttribute("EncodingType", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary"),
                            Convert.ToBase64String(certificate.RawData)))),
                new XElement(Soap + "Body", new XElement(XName.Get("Autentica", Tns))));

            // PreserveWhitespace and unformatted output keep the loaded text equal to what is
            // digested and what is sent, so the digest still matches on arrival.
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(envelope.ToString(SaveOptions.DisableFormatting));

            // The signature covers the timestamp and names the certificate by its token id.
            var signedXml = new WsuSignedXml(document) { SigningKey = certificate.PrivateKey };
            // These algorithm URIs are written into SignedInfo, and the signature has to be
            // verified with exactly them.
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            // Only the Timestamp is referenced; the Body is not covered by the signature.
            var reference = new Reference("#_0") { DigestMethod = SignedXml.XmlDsigSHA1Url };
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);
            var tokenReference = new XElement(Wsse + "SecurityTokenReference",
                new XElement(Wsse + "Reference", new XAttribute("ValueType", X509v3), new XAttribute("URI", "#" + tokenId)));
            // KeyInfo takes an XmlElement, hence the separate document for the token reference.
            var keyDocument = new XmlDocument();
            keyDocument.LoadXml(tokenReference.ToString(SaveOptions.DisableFormatting));
            signedXml.KeyInfo = new KeyInfo();
            signedXml.KeyInfo.AddClause(new KeyInfoNode(keyDocument.DocumentElement));
            signedXml.ComputeSignature();
            // The Signature is added after ComputeSignature, so the signed Timestamp is left
            // unchanged. It goes last inside Security, after the timestamp and the token.
            var security = (XmlElement)document.GetElementsByTagName("Security", Wsse.NamespaceName)[0];
            security.AppendChild(document.ImportNode(signedXml.GetXml(), true));

            var request = (HttpWebRequest)WebRequest.Create(remoteAddress.Uri);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // The quoted action URI of the Autentica operation.
            request.Headers.Add("SOAPAction", "\"" + Tns + "/IAutenticacion/Autentica\"");
            // The binding's SendTimeout in milliseconds is the request timeout, e.g. one minute
            // gives 60000.
            request.Timeout = (int)binding.SendTimeout.TotalMilliseconds;
            using (Stream stream = request.GetRequestStream())
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                document.WriteTo(writer);
            }

            XDocument answer;
            try
            {
                using (WebResponse response = request.GetResponse())
                {
                    answer = XDocument.Load(response.GetResponseStream());
                }
            }
            catch (WebException ex) when (ex.Response != null)
            {
                string fault;
                using (var reader = new StreamReader(ex.Response.GetResponseStream()))
                {
                    fault = reader.ReadToEnd();
                }
                throw new FaultException(CLS_WebService.SOAP.GetFaultString(fault) ?? ex.Message);
            }

            // The token is the text of the first AutenticaResult element. Without one, a
            // CommunicationException is thrown instead of returning null.
            return answer.Descendants(XName.Get("AutenticaResult", Tns)).Select(x => x.Value).FirstOrDefault()
                ?? throw new CommunicationException("La respuesta de autenticación no trae el token.");
        }
    }
}
