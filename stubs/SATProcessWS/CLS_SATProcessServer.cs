// Stands for the maker's central SAT Process service: answers ISATProcessService from what it was
// sent before (kept by CLS_Store in its data folder). The automatic download parameters, projects
// and custom configurations it hands out are the records of its data folder
// (CLS_AutomaticDownloadParameters_Info.xml, CLS_ProjectConfiguration_Info.xml, ...).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.Text;
using SATProcessCore.SATProcessWS;

namespace SATProcessWS
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class CLS_SATProcessServer : ISATProcessServer
    {
        private readonly object m_Lock = new object();
        private readonly CLS_Store m_Store;

        public CLS_SATProcessServer(CLS_Store Store)
        {
            m_Store = Store;
        }

        /// <summary>
        /// The global reconciliations: GZip text in Base64, a header line of column names and one
        /// "&lt;EOL&gt;" block per record with its values separated by "|". Each record is kept; the
        /// answer is the number given to each one.
        /// </summary>
        public int[] SaveCuadresGlobales(string datos)
        {
            return SaveRecords("CuadresGlobales", datos);
        }

        public int[] SaveCuadresGlobalesLigeros(string datos)
        {
            return SaveRecords("CuadresGlobalesLigeros", datos);
        }

        public static string[] ReadRecords(string Datos)
        {
            if (string.IsNullOrEmpty(Datos))
            {
                return new string[0];
            }
            using (GZipStream zip = new GZipStream(new MemoryStream(Convert.FromBase64String(Datos)), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
            {
                string[] blocks = reader.ReadToEnd().Split(new[] { "<EOL>" }, StringSplitOptions.None);
                return blocks.Skip(1).ToArray();
            }
        }

        private int[] SaveRecords(string Name, string Datos)
        {
            lock (m_Lock)
            {
                string[] records = ReadRecords(Datos);
                List<string> kept = m_Store.Load<string>(Name);
                int first = kept.Count + 1;
                kept.AddRange(records);
                m_Store.Save(Name, kept);
                return Enumerable.Range(first, records.Length).ToArray();
            }
        }

        public int SaveSolicitudUsuario(CLS_SolicitudUsuario_Info SolicitudUsuarioInfo)
        {
            return Upsert(SolicitudUsuarioInfo, x => x.Id, (x, id) => x.Id = id, x => x.IdInterno == SolicitudUsuarioInfo.IdInterno && x.IdProject == SolicitudUsuarioInfo.IdProject);
        }

        public int SaveDefaultEmail(CLS_DefaultEmails_Info defaultEmailInfo)
        {
            return Upsert(defaultEmailInfo, x => x.Id, (x, id) => x.Id = id, x => x.Alias == defaultEmailInfo.Alias);
        }

        public CLS_DefaultEmails_Info GetDefaultEmailByAlias(string alias)
        {
            return Load<CLS_DefaultEmails_Info>().FirstOrDefault(x => x.Alias == alias);
        }

        public int SaveHistoricalConfiguration(CLS_HistoricalConfiguration_Info verificacionCliente)
        {
            return Upsert(verificacionCliente, x => x.Id, (x, id) => x.Id = id, x => x.License == verificacionCliente.License && x.CentralProjectID == verificacionCliente.CentralProjectID);
        }

        public CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicense(string license)
        {
            return Load<CLS_HistoricalConfiguration_Info>().FirstOrDefault(x => x.License == license);
        }

        public CLS_HistoricalConfiguration_Info GetHistoricalConfigurationByLicenseAndProjectID(string license, int projectID)
        {
            return Load<CLS_HistoricalConfiguration_Info>().FirstOrDefault(x => x.License == license && x.CentralProjectID == projectID);
        }

        public CLS_AutomaticDownloadParameters_Info findAutomaticDownloadParameters()
        {
            return Load<CLS_AutomaticDownloadParameters_Info>().FirstOrDefault();
        }

        public CLS_ProjectConfiguration_Info GetProject(int projectId)
        {
            return Load<CLS_ProjectConfiguration_Info>().FirstOrDefault(x => x.ProjectId == projectId);
        }

        public CLS_ProjectConfiguration_Info[] GetProjects(int centralProjectId, bool onlyMonitored)
        {
            return Load<CLS_ProjectConfiguration_Info>().Where(x => x.CentralProjectId == centralProjectId && (!onlyMonitored || x.Monitored)).ToArray();
        }

        public CLS_ProjectConfiguration_Info[] GetProjectsInCentralWeb(int centralProjectId)
        {
            return GetProjects(centralProjectId, false);
        }

        public int SaveProject(CLS_ProjectConfiguration_Info projectConfig)
        {
            return Upsert(projectConfig, x => x.Id, (x, id) => x.Id = id, x => x.ProjectId == projectConfig.ProjectId);
        }

        public bool SaveProjectInCentralWeb(CLS_ProjectConfiguration_Info projectConfig)
        {
            return SaveProject(projectConfig) > 0;
        }

        public bool ChangeProjectMonitoringStatus(int projectId, bool status)
        {
            lock (m_Lock)
            {
                List<CLS_ProjectConfiguration_Info> projects = Load<CLS_ProjectConfiguration_Info>();
                CLS_ProjectConfiguration_Info project = projects.FirstOrDefault(x => x.ProjectId == projectId);
                if (project == null)
                {
                    return false;
                }
                project.Monitored = status;
                Save(projects);
                return true;
            }
        }

        public CLS_CentralCustomConfigurations_Info[] GetConfigurationsByProjectsId(int LicenseProjectId, int[] ids)
        {
            return Load<CLS_CentralCustomConfigurations_Info>().Where(x => x.LicenseProjectId == LicenseProjectId && (ids ?? new int[0]).Contains(x.ProjectId)).ToArray();
        }

        public CLS_CentralCustomConfigurations_Info GetConfigurationsByProjectId(int LicenseProjectId, int projectId)
        {
            return Load<CLS_CentralCustomConfigurations_Info>().FirstOrDefault(x => x.LicenseProjectId == LicenseProjectId && x.ProjectId == projectId);
        }

        /// <summary>
        /// A document is known by its scheduling key and execution date; its template fields are
        /// kept under the document's number.
        /// </summary>
        public int SaveScheduledDocument(CLS_SchedulingDocument_Info SchedulingDocumentInfo, CLS_DownloadCenterTemplateFields_Info templateFieldsInfo)
        {
            lock (m_Lock)
            {
                int id = Upsert(SchedulingDocumentInfo, x => x.Id, (x, n) => x.Id = n, x => x.SchedulingKey == SchedulingDocumentInfo.SchedulingKey && x.ExecutionDate == SchedulingDocumentInfo.ExecutionDate);
                if (templateFieldsInfo != null)
                {
                    templateFieldsInfo.IdDocumentoProgramado = id;
                    Upsert(templateFieldsInfo, x => x.Id, (x, n) => x.Id = n, x => x.IdDocumentoProgramado == id);
                }
                return id;
            }
        }

        public CLS_SchedulingDocument_Info GetScheduledDocument(int documentId)
        {
            return Load<CLS_SchedulingDocument_Info>().FirstOrDefault(x => x.Id == documentId);
        }

        public CLS_SchedulingDocument_Info[] GetAllScheduledDocuments()
        {
            return Load<CLS_SchedulingDocument_Info>().ToArray();
        }

        public CLS_DownloadCenterTemplateFields_Info GetTemplateFields(int documentId)
        {
            return Load<CLS_DownloadCenterTemplateFields_Info>().FirstOrDefault(x => x.IdDocumentoProgramado == documentId);
        }

        public CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKey(string scheduledKey)
        {
            return Load<CLS_SchedulingDocument_Info>().Where(x => x.SchedulingKey == scheduledKey).OrderBy(x => x.ExecutionDate).FirstOrDefault();
        }

        public CLS_SchedulingDocument_Info GetScheduledDocumentByScheduledKeyAndExecutionDate(string scheduledKey, DateTime executionDate)
        {
            return Load<CLS_SchedulingDocument_Info>().FirstOrDefault(x => x.SchedulingKey == scheduledKey && x.ExecutionDate == executionDate);
        }

        /// <summary>
        /// Deletes the documents of that key and execution date, with their template fields;
        /// returns how many.
        /// </summary>
        public int DeleteScheduledDocument(string scheduledKey, DateTime originalExecutionDate)
        {
            lock (m_Lock)
            {
                List<CLS_SchedulingDocument_Info> documents = Load<CLS_SchedulingDocument_Info>();
                List<int> ids = documents.Where(x => x.SchedulingKey == scheduledKey && x.ExecutionDate == originalExecutionDate).Select(x => x.Id).ToList();
                documents.RemoveAll(x => ids.Contains(x.Id));
                Save(documents);
                List<CLS_DownloadCenterTemplateFields_Info> fields = Load<CLS_DownloadCenterTemplateFields_Info>();
                fields.RemoveAll(x => ids.Contains(x.IdDocumentoProgramado));
                Save(fields);
                return ids.Count;
            }
        }

        private List<T> Load<T>()
        {
            return m_Store.Load<T>(typeof(T).Name);
        }

        private void Save<T>(List<T> Records)
        {
            m_Store.Save(typeof(T).Name, Records);
        }

        /// <summary>
        /// Replaces the record that Same finds (keeping its number) or adds it with the next
        /// number; returns its number.
        /// </summary>
        private int Upsert<T>(T Record, Func<T, int> GetId, Action<T, int> SetId, Func<T, bool> Same)
        {
            lock (m_Lock)
            {
                List<T> records = Load<T>();
                int index = records.FindIndex(x => Same(x));
                if (index >= 0)
                {
                    SetId(Record, GetId(records[index]));
                    records[index] = Record;
                }
                else
                {
                    SetId(Record, records.Count == 0 ? 1 : records.Max(GetId) + 1);
                    records.Add(Record);
                }
                Save(records);
                return GetId(Record);
            }
        }
    }
}
