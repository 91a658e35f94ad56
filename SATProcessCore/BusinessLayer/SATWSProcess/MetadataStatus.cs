using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

namespace SATProcessCore.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Progress of the metadata requests of one user request, kept in a small XML file
    /// (MetadataStatus\{IdInterno}.xml under the service folder) so that a later run resumes where
    /// the last one stopped. One entry per SAT request, keyed by its IdSolicitud.
    /// </summary>
    public class MetadataStatus
    {
        public const string FolderName = "MetadataStatus";

        /// <summary>
        /// Folder of the status files; the service folder's MetadataStatus by default.
        /// </summary>
        public string Folder { get; set; }

        public string IDRequest { get; set; }
        public int Total { get; set; }
        public bool Sent { get; set; }
        public bool Verified { get; set; }
        public bool Downloaded { get; set; }
        public bool Imported { get; set; }
        public bool Processed { get; set; }
        public bool IsValid { get; set; }

        public MetadataStatus()
        {
            Folder = Path.Combine(SATProcessCore.Global.Funciones.ExecPath ?? AppDomain.CurrentDomain.BaseDirectory, FolderName);
        }

        public MetadataStatus(string Folder)
        {
            this.Folder = Folder;
        }

        private string GetFileName(string IdUserRequest)
        {
            string Name = string.IsNullOrWhiteSpace(IdUserRequest) ? "_" : IdUserRequest.Trim();
            foreach (char c in Path.GetInvalidFileNameChars()) Name = Name.Replace(c, '_');
            return Path.Combine(Folder, Name + ".xml");
        }

        public bool ExistFile(string IdUserRequest)
        {
            return File.Exists(GetFileName(IdUserRequest));
        }

        public void DropFile(string IdUserRequest)
        {
            string FileName = GetFileName(IdUserRequest);
            if (File.Exists(FileName)) File.Delete(FileName);
        }

        /// <summary>
        /// Writes the entry of the SAT request into the file of its user request
        /// (Request.IdSolicitudUsuario), replacing the one it had.
        /// </summary>
        public void WriteStatus(CLS_SolicitudInfo Request, MetadataStatus Status)
        {
            if (Request == null) throw new ArgumentNullException(nameof(Request));
            if (Status == null) throw new ArgumentNullException(nameof(Status));
            if (string.IsNullOrWhiteSpace(Status.IDRequest)) Status.IDRequest = Request.IdSolicitud;
            WriteStatus(Request.IdSolicitudUsuario, Status);
        }

        /// <summary>
        /// Writes the entry into the file of the user request, replacing the one with the same IDRequest.
        /// </summary>
        public void WriteStatus(string IdUserRequest, MetadataStatus Status)
        {
            List<MetadataStatus> Entries = RestoreStatus(IdUserRequest);
            Entries.RemoveAll(x => string.Equals(x.IDRequest, Status.IDRequest, StringComparison.OrdinalIgnoreCase));
            Entries.Add(Status);
            Directory.CreateDirectory(Folder);
            new XDocument(new XElement("MetadataStatus", new XAttribute("IdUserRequest", IdUserRequest ?? string.Empty),
                Entries.Select(e => new XElement("Request",
                    new XAttribute("IDRequest", e.IDRequest ?? string.Empty),
                    new XAttribute("Total", e.Total),
                    new XAttribute("Sent", e.Sent),
                    new XAttribute("Verified", e.Verified),
                    new XAttribute("Downloaded", e.Downloaded),
                    new XAttribute("Imported", e.Imported),
                    new XAttribute("Processed", e.Processed),
                    new XAttribute("IsValid", e.IsValid))))).Save(GetFileName(IdUserRequest));
        }

        /// <summary>
        /// The entries kept for the user request; empty when there is no file or it can't be read.
        /// </summary>
        public List<MetadataStatus> RestoreStatus(string IdUserRequest)
        {
            List<MetadataStatus> Entries = new List<MetadataStatus>();
            string FileName = GetFileName(IdUserRequest);
            if (!File.Exists(FileName)) return Entries;
            XDocument Document;
            try
            {
                Document = XDocument.Load(FileName);
            }
            catch (System.Xml.XmlException)
            {
                return Entries;
            }
            foreach (XElement e in Document.Root.Elements("Request"))
            {
                Entries.Add(new MetadataStatus(Folder)
                {
                    IDRequest = (string)e.Attribute("IDRequest"),
                    Total = (int?)e.Attribute("Total") ?? 0,
                    Sent = (bool?)e.Attribute("Sent") ?? false,
                    Verified = (bool?)e.Attribute("Verified") ?? false,
                    Downloaded = (bool?)e.Attribute("Downloaded") ?? false,
                    Imported = (bool?)e.Attribute("Imported") ?? false,
                    Processed = (bool?)e.Attribute("Processed") ?? false,
                    IsValid = (bool?)e.Attribute("IsValid") ?? false
                });
            }
            return Entries;
        }

        /// <summary>
        /// Puts the kept flags back on the SAT requests of the list with the same IdSolicitud;
        /// the others are left as they are. NumeroCFDIs is only restored where the request has none.
        /// </summary>
        public void RestoreStatus(string IdUserRequest, List<CLS_SolicitudInfo> Requests)
        {
            if (Requests == null) return;
            foreach (MetadataStatus Entry in RestoreStatus(IdUserRequest))
            {
                foreach (CLS_SolicitudInfo Request in Requests.Where(r => r != null && string.Equals(r.IdSolicitud, Entry.IDRequest, StringComparison.OrdinalIgnoreCase)))
                {
                    if (Request.NumeroCFDIs == 0) Request.NumeroCFDIs = Entry.Total;
                    Request.Sent = Entry.Sent;
                    Request.Verified = Entry.Verified;
                    Request.Downloaded = Entry.Downloaded;
                    Request.Imported = Entry.Imported;
                    Request.Processed = Entry.Processed;
                    Request.IsValid = Entry.IsValid;
                }
            }
        }
    }
}
