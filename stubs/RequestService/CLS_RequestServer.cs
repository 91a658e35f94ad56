// Stands for the maker's requests web service (Service.asmx): keeps the SAT requests, downloads and
// package copies the installations send it in its data folder (Requests.xml, Downloads.xml,
// Packages/), answers whether a request is already known, and whether a company's packages are kept
// (the RFCs listed in CanBackup.txt of the data folder).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Stubs.Common;
using System.Xml.Linq;

namespace RequestService
{
    public class CLS_RequestServer : IDisposable
    {
        public const string ServicePath = "/Service.asmx";

        private static readonly XNamespace SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace ServiceNs = "http://tempuri.org/";
        private static readonly string[] RequestKey = { "InitialDate", "FinalDate", "RFCRequest", "RFCSender", "RFCReceiver", "RequestType" };

        private readonly CLS_StubListener m_Listener;
        private readonly object m_Lock = new object();
        private readonly string m_DataFolder;

        public CLS_RequestServer(int Port, string DataFolder)
        {
            m_DataFolder = DataFolder;
            Directory.CreateDirectory(Path.Combine(DataFolder, "Packages"));
            Url = string.Format("http://127.0.0.1:{0}{1}", Port, ServicePath);
            m_Listener = new CLS_StubListener(Port, Answer, (context, ex) => Write(context, 500, Fault(ex.Message)));
        }

        public string Url { get; private set; }

        public void Start()
        {
            m_Listener.Start();
        }

        private void Answer(HttpListenerContext Context)
        {
            if (Context.Request.HttpMethod == "GET")
            {
                Write(Context, 200, "<html><body>Service: GetRequestSAT, SaveRequestSAT, SaveDownloadSAT, SavePackageBackSAT, UpdateStatusRequestSAT, CanBackup</body></html>", "text/html");
                return;
            }
            XDocument envelope;
            using (StreamReader reader = new StreamReader(Context.Request.InputStream, Encoding.UTF8))
            {
                envelope = XDocument.Parse(reader.ReadToEnd());
            }
            XElement operation = envelope.Root.Element(SoapNs + "Body").Elements().First();
            string name = operation.Name.LocalName;
            object result;
            lock (m_Lock)
            {
                if (name == "CanBackup")
                {
                    result = CanBackup((string)operation.Element(ServiceNs + "rfc")) ? "true" : "false";
                }
                else
                {
                    XElement call = XDocument.Parse((string)operation.Element(ServiceNs + "xml")).Root;
                    switch (name)
                    {
                        case "GetRequestSAT": result = GetRequest(call); break;
                        case "SaveRequestSAT": result = SaveRequest(call); break;
                        case "UpdateStatusRequestSAT": result = UpdateStatus(call); break;
                        case "SaveDownloadSAT": result = SaveDownload(call); break;
                        case "SavePackageBackSAT": result = SavePackage(call, Convert.FromBase64String((string)operation.Element(ServiceNs + "file") ?? "")); break;
                        default: throw new InvalidOperationException("Operación desconocida: " + name);
                    }
                }
            }
            XElement response = new XElement(ServiceNs + (name + "Response"), new XElement(ServiceNs + (name + "Result"), result.ToString()));
            Write(Context, 200, new XDocument(new XElement(SoapNs + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SoapNs), new XElement(SoapNs + "Body", response))).ToString());
        }

        private string GetRequest(XElement Call)
        {
            XElement request = FindRequest(LoadRequests(), Call);
            return request == null
                ? Result(0, "No existe la solicitud", null)
                : Result((int)request.Attribute("Id"), "Solicitud existente", new XElement("Entity", new XElement("StatusSAT", (string)request.Attribute("StatusSAT")), new XElement("IdRequestSAT", (string)request.Attribute("IdRequestSAT"))));
        }

        private string SaveRequest(XElement Call)
        {
            XDocument requests = LoadRequests();
            XElement request = FindRequest(requests, Call);
            if (request == null)
            {
                request = new XElement("Request", new XAttribute("Id", requests.Root.Elements().Count() + 1), new XAttribute("License", (string)Call.Attribute("License") ?? ""), new XAttribute("ProjectId", (string)Call.Attribute("ProjectId") ?? ""));
                foreach (string key in RequestKey) request.SetAttributeValue(key, Parameter(Call, key));
                requests.Root.Add(request);
            }
            request.SetAttributeValue("IdRequestSAT", Parameter(Call, "IdRequestSAT"));
            request.SetAttributeValue("StatusSAT", Parameter(Call, "StatusSAT"));
            requests.Save(Path.Combine(m_DataFolder, "Requests.xml"));
            return Result((int)request.Attribute("Id"), "Solicitud guardada", null);
        }

        private string UpdateStatus(XElement Call)
        {
            XDocument requests = LoadRequests();
            XElement request = requests.Root.Elements().FirstOrDefault(x => (string)x.Attribute("IdRequestSAT") == Parameter(Call, "IdRequestSAT")) ?? FindRequest(requests, Call);
            if (request == null)
            {
                return Result(0, "No existe la solicitud", null);
            }
            request.SetAttributeValue("StatusSAT", Parameter(Call, "StatusSAT"));
            requests.Save(Path.Combine(m_DataFolder, "Requests.xml"));
            return Result((int)request.Attribute("Id"), "Estatus actualizado", null);
        }

        private string SaveDownload(XElement Call)
        {
            string file = Path.Combine(m_DataFolder, "Downloads.xml");
            XDocument downloads = File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement("Downloads"));
            int id = downloads.Root.Elements().Count() + 1;
            downloads.Root.Add(new XElement("Download", new XAttribute("Id", id), Call.Elements("Parameter").Select(x => new XAttribute((string)x.Attribute("Name"), (string)x.Attribute("Value") ?? ""))));
            downloads.Save(file);
            return Result(id, "Descarga guardada", null);
        }

        private string SavePackage(XElement Call, byte[] Package)
        {
            string package = Parameter(Call, "IdPackageSAT");
            if (string.IsNullOrWhiteSpace(package) || package.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return Result(0, "Paquete no válido", "Falta el identificador del paquete");
            }
            File.WriteAllBytes(Path.Combine(m_DataFolder, "Packages", package + ".zip"), Package);
            return Result(Package.Length, "Paquete respaldado", null);
        }

        private bool CanBackup(string Rfc)
        {
            string file = Path.Combine(m_DataFolder, "CanBackup.txt");
            return File.Exists(file) && File.ReadAllLines(file).Any(x => x.Trim().Equals(Rfc ?? "", StringComparison.OrdinalIgnoreCase));
        }

        private XDocument LoadRequests()
        {
            string file = Path.Combine(m_DataFolder, "Requests.xml");
            return File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement("Requests"));
        }

        private static XElement FindRequest(XDocument Requests, XElement Call)
        {
            return Requests.Root.Elements().FirstOrDefault(x => (string)x.Attribute("License") == ((string)Call.Attribute("License") ?? "")
                && RequestKey.All(key => ((string)x.Attribute(key) ?? "") == Parameter(Call, key)));
        }

        private static string Parameter(XElement Call, string Name)
        {
            return (string)Call.Elements("Parameter").FirstOrDefault(x => (string)x.Attribute("Name") == Name)?.Attribute("Value") ?? "";
        }

        private static string Result(int Value, string Message, object Entity)
        {
            return new XDocument(new XElement("Response",
                new XElement("Answer", new XElement("Result", new XElement("Value", Value), new XElement("Message", Message), new XElement("Comments", Entity as string ?? ""))),
                new XElement("Entities", Entity as XElement))).ToString();
        }

        private static string Fault(string Message)
        {
            return new XDocument(new XElement(SoapNs + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SoapNs),
                new XElement(SoapNs + "Body", new XElement(SoapNs + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", Message))))).ToString();
        }

        private static void Write(HttpListenerContext Context, int Status, string Body, string ContentType = "text/xml; charset=utf-8")
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Body);
            Context.Response.StatusCode = Status;
            Context.Response.ContentType = ContentType;
            Context.Response.ContentLength64 = bytes.Length;
            Context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            Context.Response.OutputStream.Close();
        }

        public void Dispose()
        {
            m_Listener.Dispose();
        }
    }
}
