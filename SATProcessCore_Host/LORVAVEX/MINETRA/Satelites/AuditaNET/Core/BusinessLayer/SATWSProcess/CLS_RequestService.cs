using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// The SAT requests, downloads and packages of a project kept on the maker's requests service
    /// (SATProcessCore.RequestService1), so every installation of the licence knows what the others
    /// already asked SAT. A call is a document
    /// &lt;Call Action=".." License=".." ProjectId=".." Database=".."&gt;&lt;Parameter Name=".." Value=".." /&gt;...&lt;/Call&gt;;
    /// the service answers &lt;Response&gt;&lt;Answer&gt;&lt;Result&gt;&lt;Value/&gt;&lt;Message/&gt;&lt;Comments/&gt;&lt;/Result&gt;&lt;/Answer&gt;&lt;Entities&gt;&lt;Entity&gt;...&lt;/Entity&gt;&lt;/Entities&gt;&lt;/Response&gt;.
    /// </summary>
    public class CLS_RequestService
    {
        /// <summary>
        /// The project's Estuder database, which names the installation in every call.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// The current project's (GLOBAL.CONFIG) Estuder database.
        /// </summary>
        public CLS_RequestService() : this(LORVAVEX.PROCNASA.GLOBAL.CONFIG?.EstuderConnectionString)
        {
        }

        public CLS_RequestService(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        /// <summary>
        /// A call for the current project (GLOBAL.CONFIG.ProjectCode; 0 when it has none).
        /// </summary>
        public XDocument CreateXML_Call(string Action, Dictionary<string, string> Parameters)
        {
            int ProjectId;
            int.TryParse(LORVAVEX.PROCNASA.GLOBAL.CONFIG?.ProjectCode, out ProjectId);
            return CreateXML_Call(Action, Parameters, ProjectId);
        }

        public XDocument CreateXML_Call(string Action, Dictionary<string, string> Parameters, int ProjectId)
        {
            string database = string.Empty;
            if (!string.IsNullOrWhiteSpace(ConnectionString))
            {
                database = new SqlConnectionStringBuilder(ConnectionString).InitialCatalog;
            }
            return new XDocument(new XElement("Call",
                new XAttribute("Action", Action ?? ""),
                new XAttribute("License", LORVAVEX.PROCNASA.GLOBAL.CONFIG?.LicenseSerial ?? ""),
                new XAttribute("ProjectId", ProjectId),
                new XAttribute("Database", database),
                (Parameters ?? new Dictionary<string, string>()).Select(x => new XElement("Parameter", new XAttribute("Name", x.Key), new XAttribute("Value", x.Value ?? "")))));
        }

        /// <summary>
        /// The request the service already has with the call's dates, RFCs and type.
        /// </summary>
        public XDocument GetRequestSAT(XDocument Call)
        {
            return Invoke(x => x.GetRequestSAT(Call.ToString()));
        }

        public XDocument SaveRequestSAT(XDocument Call)
        {
            return Invoke(x => x.SaveRequestSAT(Call.ToString()));
        }

        public XDocument SaveDownloadSAT(XDocument Call)
        {
            return Invoke(x => x.SaveDownloadSAT(Call.ToString()));
        }

        /// <summary>
        /// Keeps a copy of a downloaded package (its ZIP) on the service.
        /// </summary>
        public XDocument SavePackageBackSAT(XDocument Call, byte[] File)
        {
            return Invoke(x => x.SavePackageBackSAT(Call.ToString(), File));
        }

        /// <summary>
        /// The service's id of the request (its Value); 0 when the service does not have it.
        /// </summary>
        public int GetRequestIdOnServer(CLS_SolicitudInfo SolicitudInfo)
        {
            XDocument answer = GetRequestSAT(CreateXML_Call("Solicitud", RequestParameters(SolicitudInfo), SolicitudInfo.ProjectId));
            int id;
            return int.TryParse(GetValueAttrib(answer, "Response", "Answer", "Result", "Value"), out id) ? id : 0;
        }

        /// <summary>
        /// Gives the request the status on the service; returns the service's answer.
        /// </summary>
        public XDocument UpdateStatusRequestOnServer(CLS_SolicitudInfo SolicitudInfo, string Status)
        {
            Dictionary<string, string> parameters = RequestParameters(SolicitudInfo);
            parameters["IdRequestSAT"] = SolicitudInfo.IdSolicitud;
            parameters["StatusSAT"] = Status;
            return Invoke(x => x.UpdateStatusRequestSAT(CreateXML_Call("ActualizaEstatus", parameters, SolicitudInfo.ProjectId).ToString()));
        }

        /// <summary>
        /// Whether the service keeps packages of that company; false (logged) when it cannot be
        /// asked.
        /// </summary>
        public static bool CanBackupOnServer(string Rfc, string LogIdentifier)
        {
            try
            {
                using (SATProcessCore.RequestService1.Service service = new SATProcessCore.RequestService1.Service())
                {
                    return service.CanBackup(Rfc);
                }
            }
            catch (Exception ex)
            {
                SATProcessCore.Global.Funciones.Log("CanBackupOnServer: " + ex.Message, LogIdentifier);
                return false;
            }
        }

        /// <summary>
        /// The text of the element at that path of the answer (e.g. Response, Answer, Result,
        /// Value); empty when it is not there.
        /// </summary>
        public string GetValueAttrib(XDocument Document, params string[] Path)
        {
            XElement element = Document?.Root;
            if (element == null || Path.Length == 0 || element.Name.LocalName != Path[0])
            {
                return string.Empty;
            }
            foreach (string name in Path.Skip(1))
            {
                element = element.Elements().FirstOrDefault(x => x.Name.LocalName == name);
                if (element == null)
                {
                    return string.Empty;
                }
            }
            return element.Value;
        }

        private static Dictionary<string, string> RequestParameters(CLS_SolicitudInfo SolicitudInfo)
        {
            return new Dictionary<string, string>
            {
                { "InitialDate", SolicitudInfo.FechaInicial.ToString("s") },
                { "FinalDate", SolicitudInfo.FechaFinal.ToString("s") },
                { "RFCRequest", SolicitudInfo.RFCSolicitante },
                { "RFCSender", SolicitudInfo.RFCEmisor },
                { "RFCReceiver", SolicitudInfo.RFCReceptor },
                { "RequestType", SolicitudInfo.TipoSolicitud }
            };
        }

        private static XDocument Invoke(Func<SATProcessCore.RequestService1.Service, string> Call)
        {
            using (SATProcessCore.RequestService1.Service service = new SATProcessCore.RequestService1.Service())
            {
                return XDocument.Parse(Call(service));
            }
        }
    }
}
