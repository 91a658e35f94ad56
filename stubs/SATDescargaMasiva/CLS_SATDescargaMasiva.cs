// Stand-in for SAT's mass-download web services (Autenticacion, SolicitaDescarga,
// VerificaSolicitudDescarga and DescargaMasiva), written from what ConnectorSATCore sends and reads.
// It serves all four on http://127.0.0.1:PORT/ with the CFDI XML files of one folder: it checks the
// signed authentication request against the certificate it carries and hands out a token, records
// each download request with the CFDIs that match it, answers the verification with the packages it
// made (a zip of those CFDIs, or of their metadata) and serves each package base64 in SOAP. The CFDIs
// that SAT holds cancelled are those of Cancelados.txt in the folder, a line "UUID|cancellation date"
// each: a request of vigentes leaves them out, one of cancelled ones takes only them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace SATDescargaMasiva
{
    /// <summary>
    /// The four services on one port. A request stays in process (EstadoSolicitud 2) for the
    /// processing time in force when it came, then is finished (3) with its package, if any CFDI
    /// matched it.
    /// </summary>
    public class CLS_SATDescargaMasiva : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Des = "http://DescargaMasivaTerceros.sat.gob.mx";
        private static readonly XNamespace Auth = "http://DescargaMasivaTerceros.gob.mx";
        private static readonly XNamespace Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private static readonly XNamespace Wsu = WsuSignedXml.Wsu;
        private static readonly XNamespace Dsig = "http://www.w3.org/2000/09/xmldsig#";

        private readonly HttpListener listener = new HttpListener();
        private readonly string cfdiFolder;
        private readonly Dictionary<string, Tuple<X509Certificate2, DateTime>> tokens = new Dictionary<string, Tuple<X509Certificate2, DateTime>>();
        private readonly Dictionary<string, CLS_Solicitud> solicitudes = new Dictionary<string, CLS_Solicitud>();
        private readonly object sync = new object();

        public CLS_SATDescargaMasiva(int port, string cfdiFolder, TimeSpan processing)
        {
            // The stub serves plain HTTP on the loopback address only, while SAT's own
            // mass-download services are reached over HTTPS.
            BaseAddress = string.Format("http://127.0.0.1:{0}/", port);
            listener.Prefixes.Add(BaseAddress);
            this.cfdiFolder = cfdiFolder;
            Processing = processing;
        }

        public string BaseAddress { get; }

        public TimeSpan Processing { get; set; }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>
        /// Dispatches on the operation element of the body; an error becomes a SOAP fault.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            if (context.Request.HttpMethod == "GET")
            {
                // A service's address opened as a page, as SAT's answer it (the service checks it to
                // know it is reachable).
                context.Response.StatusCode = 200;
                context.Response.Close();
                return;
            }
            int status = 200;
            XElement header = null, body;
            try
            {
                string text;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    text = reader.ReadToEnd();
                }
                XElement operation = XDocument.Parse(text).Root.Element(Soap + "Body").Elements().First();
                X509Certificate2 certificate = Session(context.Request.Headers["Authorization"]);
                switch (operation.Name.LocalName)
                {
                    case "Autentica": body = Autentica(text); break;
                    case "SolicitaDescargaEmitidos":
                    case "SolicitaDescargaRecibidos": body = SolicitaDescarga(operation, certificate); break;
                    case "VerificaSolicitudDescarga": body = VerificaSolicitudDescarga(operation, certificate); break;
                    case "PeticionDescargaMasivaTercerosEntrada": body = Descargar(operation, certificate, out header); break;
                    default: throw new InvalidOperationException("Operación desconocida: " + operation.Name);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                header = null;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", ex.Message));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                new XElement(Soap + "Header", header), new XElement(Soap + "Body", body));
            byte[] bytes = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The certificate a live token was given for, or null.
        /// </summary>
        private X509Certificate2 Session(string authorization)
        {
            Match token = Regex.Match(authorization ?? string.Empty, "access_token=\"([^\"]+)\"");
            lock (sync)
            {
                return token.Success && tokens.TryGetValue(token.Groups[1].Value, out var session) && session.Item2 > DateTime.UtcNow ? session.Item1 : null;
            }
        }

        /// <summary>
        /// The RFC in the certificate's subject (x500UniqueIdentifier), or null.
        /// </summary>
        private static string Rfc(X509Certificate2 certificate)
        {
            Match rfc = Regex.Match(certificate.Subject, @"(?:x500UniqueIdentifier|OID\.2\.5\.4\.45|2\.5\.4\.45)=""?([A-ZÑ&0-9]{12,13})\b", RegexOptions.IgnoreCase);
            return rfc.Success ? rfc.Groups[1].Value.ToUpperInvariant() : null;
        }

        /// <summary>
        /// Checks that the WS-Security signature covers the timestamp and verifies with the key of
        /// the certificate sent beside it, that the timestamp and the certificate are in force and
        /// that the certificate names an RFC; then gives a token for five minutes.
        /// </summary>
        private XElement Autentica(string text)
        {
            var document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(text);
            var names = new XmlNamespaceManager(document.NameTable);
            names.AddNamespace("o", Wsse.NamespaceName);
            names.AddNamespace("u", Wsu.NamespaceName);
            names.AddNamespace("d", Dsig.NamespaceName);
            var timestamp = (XmlElement)document.SelectSingleNode("//o:Security/u:Timestamp", names);
            var token = (XmlElement)document.SelectSingleNode("//o:Security/o:BinarySecurityToken", names);
            var signature = (XmlElement)document.SelectSingleNode("//o:Security/d:Signature", names);
            if (timestamp == null || token == null || signature == null)
            {
                throw new InvalidOperationException("La solicitud de autenticación no trae sello.");
            }

            var certificate = new X509Certificate2(Convert.FromBase64String(token.InnerText));
            var signedXml = new WsuSignedXml(document);
            signedXml.LoadXml(signature);
            bool signsTimestamp = signedXml.SignedInfo.References.Cast<Reference>().Any(r => r.Uri == "#" + timestamp.GetAttribute("Id", Wsu.NamespaceName));
            if (!signsTimestamp || !signedXml.CheckSignature(certificate.PublicKey.Key))
            {
                throw new InvalidOperationException("El sello de la solicitud de autenticación no corresponde al certificado.");
            }

            DateTime now = DateTime.UtcNow;
            DateTime created = XmlConvert.ToDateTime(timestamp["Created", Wsu.NamespaceName].InnerText, XmlDateTimeSerializationMode.Utc);
            DateTime expires = XmlConvert.ToDateTime(timestamp["Expires", Wsu.NamespaceName].InnerText, XmlDateTimeSerializationMode.Utc);
            if (created > now.AddMinutes(5) || expires < now)
            {
                throw new InvalidOperationException("La solicitud de autenticación está vencida.");
            }
            if (certificate.NotBefore > DateTime.Now || certificate.NotAfter < DateTime.Now)
            {
                throw new InvalidOperationException("Certificado Revocado o Caduco");
            }
            if (Rfc(certificate) == null)
            {
                throw new InvalidOperationException("Certificado Inválido");
            }

            byte[] random = new byte[32];
            using (var generator = RandomNumberGenerator.Create())
            {
                generator.GetBytes(random);
            }
            // The token is just 32 random bytes in base64, used as a key into the in-memory token
            // table. SAT instead hands out a signed token (a JSON Web Token), which this stub does
            // not imitate.
            string value = Convert.ToBase64String(random);
            lock (sync)
            {
                tokens[value] = Tuple.Create(certificate, now.AddMinutes(5));
            }

            return new XElement(Auth + "AutenticaResponse", new XElement(Auth + "AutenticaResult", value));
        }

        /// <summary>
        /// Records a request of issued (Emitidos) or received (Recibidos) CFDIs of the signer's RFC
        /// and makes its package from the CFDIs of the folder that match it.
        /// </summary>
        private XElement SolicitaDescarga(XElement operation, X509Certificate2 certificate)
        {
            string name = operation.Name.LocalName;
            Func<string, string, string, XElement> answer = (id, code, message) =>
                new XElement(Des + (name + "Response"), new XElement(Des + (name + "Result"),
                    new XAttribute("IdSolicitud", id), new XAttribute("CodEstatus", code), new XAttribute("Mensaje", message)));
            if (certificate == null) { return answer(string.Empty, "300", "Usuario No Válido"); }

            XElement solicitud = operation.Element(Des + "solicitud");
            bool emitidos = name.EndsWith("Emitidos");
            string rfc = (string)solicitud.Attribute("RfcSolicitante");
            string sello = solicitud.Element(Dsig + "Signature")?.Descendants(Dsig + "X509Certificate").FirstOrDefault()?.Value.Trim();
            // Only the certificate embedded in the request's Signature is compared with the one
            // the session was opened with. The signature itself is never checked here, unlike SAT,
            // which verifies the seal of each download request.
            if (sello != Convert.ToBase64String(certificate.RawData)) { return answer(string.Empty, "302", "Sello Mal Formado"); }
            if (rfc != Rfc(certificate)) { return answer(string.Empty, "303", "Sello no corresponde con RfcSolicitante"); }

            string emisor = (string)solicitud.Attribute("RfcEmisor") ?? string.Empty;
            string receptor = (emitidos ? solicitud.Element(Des + "RfcReceptores")?.Element(Des + "RfcReceptor")?.Value : (string)solicitud.Attribute("RfcReceptor")) ?? string.Empty;
            if ((emitidos ? emisor : receptor) != rfc) { return answer(string.Empty, "5001", "Tercero no autorizado"); }

            DateTime inicial = DateTime.Parse((string)solicitud.Attribute("FechaInicial"), CultureInfo.InvariantCulture);
            DateTime final = DateTime.Parse((string)solicitud.Attribute("FechaFinal"), CultureInfo.InvariantCulture);
            string estado = (string)solicitud.Attribute("EstadoComprobante");
            Dictionary<string, string> cancelados = ReadCancelados();
            var cfdis = ReadCfdis().Where(c => (estado == "Cancelado" ? cancelados.ContainsKey(Uuid(c.Item2)) : estado != "Vigente" || !cancelados.ContainsKey(Uuid(c.Item2)))
                && (emitidos ? Dato(c.Item2, "Emisor", "Rfc") == emisor && (receptor.Length == 0 || Dato(c.Item2, "Receptor", "Rfc") == receptor)
                             : Dato(c.Item2, "Receptor", "Rfc") == receptor)
                && DateTime.Parse(Dato(c.Item2, null, "Fecha"), CultureInfo.InvariantCulture) >= inicial
                && DateTime.Parse(Dato(c.Item2, null, "Fecha"), CultureInfo.InvariantCulture) <= final).ToList();

            var registro = new CLS_Solicitud { IdSolicitud = Guid.NewGuid().ToString().ToUpperInvariant(), RfcSolicitante = rfc, Terminada = DateTime.UtcNow + Processing, NumeroCFDIs = cfdis.Count };
            // A request here yields at most one package, named IdSolicitud_01, however many CFDIs
            // match it. SAT splits a large result over several packages, each listed in
            // IdsPaquetes.
            if (cfdis.Count > 0)
            {
                registro.Paquetes[registro.IdSolicitud + "_01"] = Zip(registro.IdSolicitud, cfdis, (string)solicitud.Attribute("TipoSolicitud") == "Metadata", cancelados);
            }
            lock (sync)
            {
                solicitudes[registro.IdSolicitud] = registro;
            }
            return answer(registro.IdSolicitud, "5000", "Solicitud Aceptada");
        }

        /// <summary>
        /// The state of a request of the signer's RFC and, once finished, its packages.
        /// </summary>
        private XElement VerificaSolicitudDescarga(XElement operation, X509Certificate2 certificate)
        {
            XElement solicitud = operation.Element(Des + "solicitud");
            var result = new XElement(Des + "VerificaSolicitudDescargaResult");
            CLS_Solicitud registro = null;
            lock (sync)
            {
                solicitudes.TryGetValue((string)solicitud.Attribute("IdSolicitud") ?? string.Empty, out registro);
            }
            string rfc = (string)solicitud.Attribute("RfcSolicitante");
            if (certificate == null || rfc != Rfc(certificate))
            {
                result.Add(new XAttribute("CodEstatus", "300"), new XAttribute("EstadoSolicitud", "0"), new XAttribute("Mensaje", "Usuario No Válido"));
            }
            else if (registro == null || registro.RfcSolicitante != rfc)
            {
                result.Add(new XAttribute("CodEstatus", "5004"), new XAttribute("EstadoSolicitud", "0"), new XAttribute("Mensaje", "No se encontró la solicitud"));
            }
            else if (!EstaTerminada(registro))
            {
                result.Add(new XAttribute("CodEstatus", "5000"), new XAttribute("EstadoSolicitud", "2"), new XAttribute("CodigoEstadoSolicitud", "5000"),
                    new XAttribute("NumeroCFDIs", "0"), new XAttribute("Mensaje", "Solicitud Aceptada"));
            }
            else
            {
                result.Add(new XAttribute("CodEstatus", "5000"), new XAttribute("EstadoSolicitud", "3"),
                    new XAttribute("CodigoEstadoSolicitud", registro.NumeroCFDIs > 0 ? "5000" : "5004"),
                    new XAttribute("NumeroCFDIs", registro.NumeroCFDIs), new XAttribute("Mensaje", "Solicitud Aceptada"),
                    registro.Paquetes.Keys.Select(id => new XElement(Des + "IdsPaquetes", id)));
            }
            return new XElement(Des + "VerificaSolicitudDescargaResponse", result);
        }

        /// <summary>
        /// A package of a finished request of the signer's RFC: its status goes in the respuesta
        /// header, the zip base64 in the body.
        /// </summary>
        private XElement Descargar(XElement operation, X509Certificate2 certificate, out XElement header)
        {
            XElement peticion = operation.Element(Des + "peticionDescarga");
            string rfc = (string)peticion.Attribute("RfcSolicitante");
            string id = (string)peticion.Attribute("IdPaquete") ?? string.Empty;
            byte[] zip = null;
            string code = "5000", message = "Solicitud Aceptada";
            if (certificate == null || rfc != Rfc(certificate))
            {
                code = "300";
                message = "Usuario No Válido";
            }
            else
            {
                lock (sync)
                {
                    zip = solicitudes.Values.Where(s => s.RfcSolicitante == rfc && EstaTerminada(s) && s.Paquetes.ContainsKey(id)).Select(s => s.Paquetes[id]).FirstOrDefault();
                }
                if (zip == null)
                {
                    code = "5007";
                    message = "No existe el paquete solicitado";
                }
            }
            header = new XElement(Des + "respuesta", new XAttribute("CodEstatus", code), new XAttribute("Mensaje", message));
            return new XElement(Des + "RespuestaDescargaMasivaTercerosSalida",
                new XElement(Des + "Paquete", zip == null ? string.Empty : Convert.ToBase64String(zip)));
        }

        private static bool EstaTerminada(CLS_Solicitud registro)
        {
            return DateTime.UtcNow >= registro.Terminada;
        }

        /// <summary>
        /// The CFDIs (Comprobante root) of the folder, with their file.
        /// </summary>
        private IEnumerable<Tuple<string, XElement>> ReadCfdis()
        {
            foreach (string file in Directory.GetFiles(cfdiFolder, "*.xml"))
            {
                XElement root = XDocument.Load(file).Root;
                if (root.Name.LocalName == "Comprobante") { yield return Tuple.Create(file, root); }
            }
        }

        /// <summary>
        /// The cancelled CFDIs of Cancelados.txt: UUID to its cancellation date ("yyyy-MM-dd HH:mm:ss").
        /// </summary>
        private Dictionary<string, string> ReadCancelados()
        {
            string file = Path.Combine(cfdiFolder, "Cancelados.txt");
            var cancelados = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] fields = line.Split('|');
                if (fields.Length > 1) { cancelados[fields[0].Trim()] = fields[1].Trim().Replace('T', ' '); }
            }
            return cancelados;
        }

        private static string Uuid(XElement comprobante)
        {
            return (string)comprobante.Descendants().First(e => e.Name.LocalName == "TimbreFiscalDigital").Attribute("UUID");
        }

        /// <summary>
        /// An attribute of the Comprobante (element null) or of its first child of that name.
        /// </summary>
        private static string Dato(XElement comprobante, string element, string attribute)
        {
            XElement source = element == null ? comprobante : comprobante.Elements().FirstOrDefault(e => e.Name.LocalName == element);
            return (string)source?.Attribute(attribute) ?? string.Empty;
        }

        /// <summary>
        /// A zip of the CFDIs as UUID.xml, or of one metadata text file (a line per CFDI, Estatus 0
        /// with its cancellation date for a cancelled one, else 1).
        /// </summary>
        private static byte[] Zip(string idSolicitud, List<Tuple<string, XElement>> cfdis, bool metadata, Dictionary<string, string> cancelados)
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
                {
                    if (metadata)
                    {
                        var text = new StringBuilder("Uuid~RfcEmisor~NombreEmisor~RfcReceptor~NombreReceptor~RfcPac~FechaEmision~FechaCertificacionSat~Monto~EfectoComprobante~Estatus~FechaCancelacion\r\n");
                        foreach (var cfdi in cfdis)
                        {
                            XElement timbre = cfdi.Item2.Descendants().First(e => e.Name.LocalName == "TimbreFiscalDigital");
                            string cancelacion;
                            bool cancelado = cancelados.TryGetValue((string)timbre.Attribute("UUID"), out cancelacion);
                            text.AppendFormat("{0}~{1}~{2}~{3}~{4}~{5}~{6}~{7}~{8}~{9}~{10}~{11}\r\n", (string)timbre.Attribute("UUID"),
                                Dato(cfdi.Item2, "Emisor", "Rfc"), Dato(cfdi.Item2, "Emisor", "Nombre"), Dato(cfdi.Item2, "Receptor", "Rfc"), Dato(cfdi.Item2, "Receptor", "Nombre"),
                                (string)timbre.Attribute("RfcProvCertif"), Dato(cfdi.Item2, null, "Fecha").Replace('T', ' '), ((string)timbre.Attribute("FechaTimbrado"))?.Replace('T', ' '),
                                Dato(cfdi.Item2, null, "Total"), Dato(cfdi.Item2, null, "TipoDeComprobante"), cancelado ? 0 : 1, cancelado ? cancelacion : "");
                        }
                        using (var writer = new StreamWriter(zip.CreateEntry(idSolicitud + "_01.txt").Open(), new UTF8Encoding(false)))
                        {
                            writer.Write(text.ToString());
                        }
                    }
                    else
                    {
                        foreach (var cfdi in cfdis)
                        {
                            string uuid = (string)cfdi.Item2.Descendants().First(e => e.Name.LocalName == "TimbreFiscalDigital").Attribute("UUID");
                            using (Stream entry = zip.CreateEntry(uuid.ToUpperInvariant() + ".xml").Open())
                            {
                                byte[] bytes = File.ReadAllBytes(cfdi.Item1);
                                entry.Write(bytes, 0, bytes.Length);
                            }
                        }
                    }
                }
                return memory.ToArray();
            }
        }
    }
}
