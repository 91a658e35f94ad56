// Stands for the maker's article 69 / 69-B list services: Facturak (ValidateArticulo69Ex,
// ValidateArticulo69ByListEx, ValidateArticulo69BEx, ValidateArticulo69BByListEx) and Dalvatix
// (GetFull69, GetFull69B, GetHistorialArticulo69Ex, GetHistorialArticulo69BEx), SOAP 1.1 on
// 127.0.0.1, answering from a list file it is given.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Stubs.Common;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace FacturakService
{
    public class CLS_ListasNegrasServer : IDisposable
    {
        public const int DefaultPort = 8669;

        private static readonly XNamespace SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace ServiceNs = "http://tempuri.org/";

        /// <summary>
        /// The fields of a line of each list after the list and the RFC, named as the lists'
        /// tables have them (the full lists and the histories).
        /// </summary>
        public static readonly string[] Campos69 = { "RFC", "Nombre", "Tipo", "Persona", "FechaIni", "FechaPub", "Fha_Cambio_SAT", "Fha_Cambio_Doc", "Fha_Cambio" };
        public static readonly string[] Campos69B = { "RFC", "Nombre", "Tipo", "Infosatpresunto", "Infodofpresunto", "Infodesvirtuaron", "Infodefinitivo", "fhasatpresunto", "fhadofpresunto", "fhasatdesvirtuaron", "fhadofdesvirtuaron", "fhasatdefinitivos", "fhadofdefinitivos", "FHA_CAMBIO_SAT", "FHA_CAMBIO_DOC", "FHA_CAMBIO" };

        private readonly CLS_StubListener m_Listener;
        private readonly DataTable m_Lista69;
        private readonly DataTable m_Lista69B;

        public CLS_ListasNegrasServer(int Port, string FileName)
        {
            m_Lista69 = NewTable("Articulo69", Campos69);
            m_Lista69B = NewTable("Articulo69B", Campos69B);
            ReadListFile(FileName);
            Url = string.Format("http://127.0.0.1:{0}/", Port);
            m_Listener = new CLS_StubListener(Port, Answer, (context, ex) => Console.Error.WriteLine("FacturakService: {0}", ex.Message));
        }

        public string Url { get; private set; }

        /// <summary>
        /// Reads the list file: one line per listing, 69|RFC|Nombre|Tipo|Persona|FechaIni|FechaPub|
        /// Fha_Cambio_SAT|Fha_Cambio_Doc|Fha_Cambio or 69B|RFC|Nombre|Tipo|Infosatpresunto|
        /// Infodofpresunto|Infodesvirtuaron|Infodefinitivo|fhasatpresunto|fhadofpresunto|
        /// fhasatdesvirtuaron|fhadofdesvirtuaron|fhasatdefinitivos|fhadofdefinitivos|FHA_CAMBIO_SAT|
        /// FHA_CAMBIO_DOC|FHA_CAMBIO (dates yyyy-MM-dd; trailing fields may be left out), in the order
        /// of the changes: the lines of an RFC are its history, its last one its situation today.
        /// Blank lines and lines starting with # are skipped.
        /// </summary>
        private void ReadListFile(string FileName)
        {
            foreach (string line in File.ReadAllLines(FileName))
            {
                if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                string[] fields = line.Split('|').Select(f => f.Trim()).ToArray();
                DataTable lista = fields[0].Equals("69B", StringComparison.OrdinalIgnoreCase) ? m_Lista69B : fields[0] == "69" ? m_Lista69 : null;
                if (lista == null)
                {
                    throw new FormatException("Lista desconocida (69 o 69B): " + line);
                }
                DataRow row = lista.NewRow();
                for (int i = 0; i < lista.Columns.Count; i++)
                {
                    row[i] = i + 1 < fields.Length ? fields[i + 1] : string.Empty;
                }
                row["RFC"] = row["RFC"].ToString().ToUpperInvariant();
                lista.Rows.Add(row);
            }
        }

        private static DataTable NewTable(string Name, string[] Columns)
        {
            var table = new DataTable(Name);
            foreach (string column in Columns)
            {
                table.Columns.Add(column, typeof(string));
            }
            return table;
        }

        public void Start()
        {
            m_Listener.Start();
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = context.Request.Url.AbsolutePath;
            if (context.Request.HttpMethod != "POST" || !(path.EndsWith("/FacturakService.asmx", StringComparison.OrdinalIgnoreCase) || path.EndsWith("/DalvatixService.asmx", StringComparison.OrdinalIgnoreCase)))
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
            XElement operation = request.Root.Element(SoapNs + "Body")?.Elements().FirstOrDefault();
            XElement result;
            try
            {
                result = Execute(operation);
                response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                result = new XElement(SoapNs + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message));
                response.StatusCode = 500;
            }
            XDocument envelope = new XDocument(new XElement(SoapNs + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SoapNs), new XElement(SoapNs + "Body", result)));
            byte[] body = Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting));
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        /// <summary>
        /// The answer of one operation: OPERATIONResponse holding OPERATIONResult.
        /// </summary>
        private XElement Execute(XElement Operation)
        {
            string name = Operation?.Name.LocalName;
            string rfc = Operation?.Element(ServiceNs + "RFC")?.Value;
            IEnumerable<string> listaRfc = (Operation?.Element(ServiceNs + "ListaRFC")?.Value ?? string.Empty).Split(',');
            object result;
            switch (name)
            {
                case "ValidateArticulo69Ex":
                    result = Respuesta69(rfc);
                    break;
                case "ValidateArticulo69ByListEx":
                    result = listaRfc.Where(r => Actual(m_Lista69, r) != null).Select(Respuesta69).ToArray();
                    break;
                case "ValidateArticulo69BEx":
                    result = Respuesta69B(rfc);
                    break;
                case "ValidateArticulo69BByListEx":
                    result = listaRfc.Where(r => Actual(m_Lista69B, r) != null).Select(Respuesta69B).ToArray();
                    break;
                case "GetFull69":
                    result = Vigentes(m_Lista69);
                    break;
                case "GetFull69B":
                    result = Vigentes(m_Lista69B);
                    break;
                case "GetHistorialArticulo69Ex":
                    result = Historial(m_Lista69, rfc);
                    break;
                case "GetHistorialArticulo69BEx":
                    result = Historial(m_Lista69B, rfc);
                    break;
                default:
                    throw new InvalidOperationException("Operación desconocida: " + name);
            }
            XElement response = new XElement(ServiceNs + (name + "Response"), new XElement(ServiceNs + (name + "Result")));
            XElement resultElement = response.Elements().First();
            if (result is DataTable table)
            {
                var document = new XDocument();
                using (XmlWriter writer = document.CreateWriter())
                {
                    writer.WriteStartElement("Result");
                    ((IXmlSerializable)table).WriteXml(writer);
                    writer.WriteEndElement();
                }
                resultElement.Add(document.Root.Nodes());
            }
            else if (result is XElement single)
            {
                resultElement.Add(single.Elements());
            }
            else if (result is XElement[] several)
            {
                resultElement.Add(several);
            }
            return response;
        }

        /// <summary>
        /// The RFC's listing today in a list: its last line there, or null when it is in none.
        /// </summary>
        private static DataRow Actual(DataTable Lista, string RFC)
        {
            string key = (RFC ?? string.Empty).Trim().ToUpperInvariant();
            return Lista.Rows.Cast<DataRow>().LastOrDefault(r => (string)r["RFC"] == key);
        }

        /// <summary>
        /// Articulo69response of the RFC (IsArticulo69 false when it is not in the list of article 69).
        /// </summary>
        private XElement Respuesta69(string RFC)
        {
            DataRow row = Actual(m_Lista69, RFC);
            if (row == null)
            {
                return Response("Articulo69response", Campo("RFC", RFC), Campo("IsArticulo69", false));
            }
            return Response("Articulo69response", Campo("RFC", row["RFC"]), Campo("RazonSocial", row["Nombre"]), Campo("Tipo", row["Tipo"]), Campo("Persona", row["Persona"]),
                Fecha("FechaInicial", row["FechaIni"]), Fecha("FechaPublicacion", row["FechaPub"]), Campo("Fha_Cambio_SAT", row["Fha_Cambio_SAT"]), Campo("Fha_Cambio_Doc", row["Fha_Cambio_Doc"]), Campo("IsArticulo69", true));
        }

        private XElement Respuesta69B(string RFC)
        {
            DataRow row = Actual(m_Lista69B, RFC);
            if (row == null)
            {
                return Response("Articulo69Bresponse", Campo("RFC", RFC), Campo("IsArticulo69", false));
            }
            return Response("Articulo69Bresponse", Campo("RFC", row["RFC"]), Campo("RazonSocial", row["Nombre"]), Campo("Tipo", row["Tipo"]),
                Campo("InfoSATpresunto", row["Infosatpresunto"]), Campo("InfoDOFpresunto", row["Infodofpresunto"]), Campo("InfoDesvirtuaron", row["Infodesvirtuaron"]), Campo("InfoDefinitivo", row["Infodefinitivo"]),
                Fecha("FechaSATpresunto", row["fhasatpresunto"]), Fecha("FechaDOFpresunto", row["fhadofpresunto"]), Fecha("FechaSATdesvirtuaron", row["fhasatdesvirtuaron"]),
                Fecha("FechaDOFdesvirtuaron", row["fhadofdesvirtuaron"]), Fecha("FechaSATdefinitivo", row["fhasatdefinitivos"]), Fecha("FechaDOFdefinitivo", row["fhadofdefinitivos"]),
                Campo("Fha_Cambio_SAT", row["FHA_CAMBIO_SAT"]), Campo("Fha_Cambio_Doc", row["FHA_CAMBIO_DOC"]), Campo("IsArticulo69", true));
        }

        /// <summary>
        /// A single answer is the result element itself (its fields); in a list each one is an
        /// element named after its type. The Validate*ByListEx operations leave out what is in no list.
        /// </summary>
        private static XElement Response(string TypeName, params XElement[] Fields)
        {
            return new XElement(ServiceNs + TypeName, Fields.Where(f => f != null));
        }

        private static XElement Campo(string Name, object Value)
        {
            if (Value is bool flag)
            {
                return new XElement(ServiceNs + Name, flag ? "true" : "false");
            }
            string text = Value?.ToString();
            return string.IsNullOrEmpty(text) ? null : new XElement(ServiceNs + Name, text);
        }

        /// <summary>
        /// A date of the file as xs:dateTime; left out when empty (the client keeps it unset).
        /// </summary>
        private static XElement Fecha(string Name, object Value)
        {
            string text = Value?.ToString();
            return string.IsNullOrEmpty(text) ? null : new XElement(ServiceNs + Name, XmlConvert.ToString(DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture), "yyyy-MM-ddTHH:mm:ss"));
        }

        /// <summary>
        /// The whole list today: the last line of each RFC.
        /// </summary>
        private static DataTable Vigentes(DataTable Lista)
        {
            DataTable table = Lista.Clone();
            foreach (DataRow row in Lista.Rows.Cast<DataRow>().GroupBy(r => (string)r["RFC"]).Select(g => g.Last()))
            {
                table.ImportRow(row);
            }
            return table;
        }

        /// <summary>
        /// Every listing of the RFC in the list, in the order of the changes.
        /// </summary>
        private static DataTable Historial(DataTable Lista, string RFC)
        {
            string key = (RFC ?? string.Empty).Trim().ToUpperInvariant();
            DataTable table = Lista.Clone();
            foreach (DataRow row in Lista.Rows.Cast<DataRow>().Where(r => (string)r["RFC"] == key))
            {
                table.ImportRow(row);
            }
            return table;
        }

        public void Dispose()
        {
            m_Listener.Dispose();
        }
    }
}
