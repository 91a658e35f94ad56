// Stands for SAT's CFDI status service (ConsultaCFDIService.svc, operation Consulta): a SOAP 1.1
// endpoint on 127.0.0.1 that answers each query from a list of UUIDs and statuses it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Stubs.Common;
using System.Xml.Linq;

namespace SATConsultaCFDI
{
    public class CLS_ConsultaCFDIServer : IDisposable
    {
        public const string ServicePath = "/ConsultaCFDIService.svc";

        private static readonly XNamespace SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace ServiceNs = "http://tempuri.org/";
        private static readonly XNamespace AcuseNs = "http://schemas.datacontract.org/2004/07/Sat.Cfdi.Negocio.ConsultaCfdi.Servicio";

        private readonly CLS_StubListener m_Listener;
        private readonly Dictionary<string, string[]> m_Estatus;

        /// <summary>
        /// Estatus: UUID -> { Estado, EsCancelable, EstatusCancelacion }.
        /// </summary>
        public CLS_ConsultaCFDIServer(int Port, Dictionary<string, string[]> Estatus)
        {
            m_Estatus = new Dictionary<string, string[]>(Estatus, StringComparer.OrdinalIgnoreCase);
            Url = string.Format("http://127.0.0.1:{0}{1}", Port, ServicePath);
            m_Listener = new CLS_StubListener(Port, Answer, (context, ex) => Console.Error.WriteLine("ConsultaCFDI: {0}", ex.Message));
        }

        public string Url { get; private set; }

        /// <summary>
        /// Reads a list file: one line per invoice, UUID|Estado|EsCancelable|EstatusCancelacion
        /// (the last two may be left out); blank lines and lines starting with # are skipped.
        /// </summary>
        public static Dictionary<string, string[]> ReadEstatusFile(string FileName)
        {
            var result = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in File.ReadAllLines(FileName))
            {
                if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                string[] fields = line.Split('|');
                result[fields[0].Trim()] = new[] { Field(fields, 1), Field(fields, 2), Field(fields, 3) };
            }
            return result;
        }

        public void Start()
        {
            m_Listener.Start();
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (context.Request.HttpMethod != "POST" || !context.Request.Url.AbsolutePath.Equals(ServicePath, StringComparison.OrdinalIgnoreCase))
            {
                response.StatusCode = 404;
                response.Close();
                return;
            }
            XDocument request;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                request = XDocument.Parse(reader.ReadToEnd());
            }
            XElement expresion = request.Root.Element(SoapNs + "Body")?.Element(ServiceNs + "Consulta")?.Element(ServiceNs + "expresionImpresa");
            byte[] body = Encoding.UTF8.GetBytes(BuildResponse(expresion?.Value).ToString(SaveOptions.DisableFormatting));
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>
        /// Answers as SAT does: S for a listed UUID, N - 602 for an unlisted one, N - 601 when the
        /// expression carries no id.
        /// </summary>
        private XDocument BuildResponse(string ExpresionImpresa)
        {
            // Only id is read from the expression here; re, rr and tt are ignored in this stub,
            // unlike SAT's service, which also matches them against the invoice before answering
            // S.
            string uuid = GetParameter(ExpresionImpresa, "id");
            string[] estatus;
            string codigo;
            if (string.IsNullOrEmpty(uuid))
            {
                codigo = "N - 601: La expresión impresa proporcionada no es válida.";
                estatus = new[] { "No Encontrado", null, null };
            }
            else if (m_Estatus.TryGetValue(uuid, out estatus))
            {
                codigo = "S - Comprobante obtenido satisfactoriamente.";
            }
            else
            {
                codigo = "N - 602: Comprobante no encontrado.";
                estatus = new[] { "No Encontrado", null, null };
            }
            return new XDocument(
                new XElement(SoapNs + "Envelope", new XAttribute(XNamespace.Xmlns + "s", SoapNs),
                    new XElement(SoapNs + "Body",
                        new XElement(ServiceNs + "ConsultaResponse",
                            new XElement(ServiceNs + "ConsultaResult",
                                new XAttribute(XNamespace.Xmlns + "a", AcuseNs),
                                new XElement(AcuseNs + "CodigoEstatus", codigo),
                                new XElement(AcuseNs + "EsCancelable", estatus[1]),
                                new XElement(AcuseNs + "Estado", estatus[0]),
                                new XElement(AcuseNs + "EstatusCancelacion", estatus[2]))))));
        }

        /// <summary>
        /// Value of one parameter of the printed expression (?re=..&amp;rr=..&amp;tt=..&amp;id=..).
        /// </summary>
        private static string GetParameter(string ExpresionImpresa, string Name)
        {
            if (string.IsNullOrEmpty(ExpresionImpresa))
            {
                return null;
            }
            string query = ExpresionImpresa.Substring(ExpresionImpresa.IndexOf('?') + 1);
            foreach (string pair in query.Split('&'))
            {
                int equal = pair.IndexOf('=');
                if (equal > 0 && pair.Substring(0, equal).Trim().Equals(Name, StringComparison.OrdinalIgnoreCase))
                {
                    return WebUtility.UrlDecode(pair.Substring(equal + 1)).Trim();
                }
            }
            return null;
        }

        private static string Field(string[] Fields, int Index)
        {
            return Fields.Length > Index ? Fields[Index].Trim() : string.Empty;
        }

        public void Dispose()
        {
            m_Listener.Dispose();
        }
    }
}
