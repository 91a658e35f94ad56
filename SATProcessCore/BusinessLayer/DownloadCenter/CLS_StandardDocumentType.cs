/*
 * Seeds and maintains document types and their default schedule templates through two injected
 * data interfaces, both keyed by DocumentKey. DocumentType handles the type record and
 * DefaultDocumentTypeSchedules handles its schedules. CreateDocumentsDefault loads each standard
 * type with its saved schedules and builds the type when it is absent. It then merges a hard-coded
 * list of default tasks into the type by name and version, and saves the type followed by its
 * schedules. The merge must run before the save, because SaveDocumentType only writes what
 * DefaultValues holds at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.EntityObjects.DownloadCenter;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Every method goes through the two fields below, and the constructor is the only place in
    /// this class that sets them.
    /// </summary>
    public class CLS_StandardDocumentType
    {
        #region Properties

        /// <summary>
        /// Source of document type records; Save, GetDocumentsTypes and
        /// GetEntityObjectByDocumentKey are called on it.
        /// </summary>
        public IDocumentType DocumentType;
        /// <summary>
        /// Source of the default schedule records, which are read and saved per DocumentKey.
        /// </summary>
        public IDefaultDocumentTypeSchedules DefaultDocumentTypeSchedules;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="DocumentType"></param>
        public CLS_StandardDocumentType(IDocumentType DocumentType, IDefaultDocumentTypeSchedules DefaultDocumentTypeSchedules)
        {
            this.DocumentType = DocumentType;
            this.DefaultDocumentTypeSchedules = DefaultDocumentTypeSchedules;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Método que permite guardar los datos del tipo de documento
        /// y los valores por default de programación de tareas.
        /// </summary>
        /// <param name="DocumentTypeInfo">DocumentTypeInfo -> CLS_DocumentType_Info</param>
        /// <returns>Int</returns>
        public int SaveDocumentType(CLS_DocumentType_Info DocumentTypeInfo)
        {
            try
            {
                // A null argument throws here and is rewrapped by the catch below, so the caller
                // sees "SaveDocumentType: Parametros incompletos.".
                if (DocumentTypeInfo == null)
                {
                    throw new Exception("Parametros incompletos.");
                }

                // The type record is saved first, and its result is both the return value and the
                // gate for saving schedules.
                int intSave = DocumentType.Save(DocumentTypeInfo);
                // Schedules are written only when the save returned a positive value and at least
                // one schedule exists; a result of 0 or less writes none of them.
                if (intSave > 0 && DocumentTypeInfo.DefaultValues != null && DocumentTypeInfo.DefaultValues.Count > 0)
                {
                    foreach (CLS_DefaultDocumentTypeSchedules_Info objDefaultInfo in DocumentTypeInfo.DefaultValues)
                    {
                        // Each schedule is stamped with the parent key before saving, so an entry
                        // whose key differs or is empty is stored under this type.
                        objDefaultInfo.DocumentKey = DocumentTypeInfo.DocumentKey;
                        DefaultDocumentTypeSchedules.Save(objDefaultInfo);
                    }
                }

                return intSave;

            }
            catch (Exception ex)
            {
                // Only the message is kept, prefixed with the method name; nested calls stack the
                // prefixes, e.g. "CreateDocumentsDefault: SaveDocumentType: Parametros
                // incompletos.".
                throw new Exception("SaveDocumentType: " + ex.Message);
            }
        }

        /// <summary>
        /// Ensures three standard types exist with their standard schedules. Each block follows the
        /// same order: load the type with its schedules, build it if missing, make DefaultValues
        /// non-null, merge the defaults, then save. Any failure stops the remaining blocks, so
        /// types handled earlier stay saved and later ones are skipped.
        /// </summary>
        public void CreateDocumentsDefault()
        {
            try
            {
                CLS_DocumentType_Info DocumentTypeInfo = null;

                // Supplies the view id when a type has to be built; its GetOrCreate methods are
                // called only for types that were not found.
                CLS_DownloadCenterTemplateFields_BAL DownloadCenterTemplateFields = new CLS_DownloadCenterTemplateFields_BAL("");

                List<CLS_DefaultDocumentTypeSchedules_Info> defaultTasks = null;

                // Returns null when no record has this key; otherwise the stored schedules come
                // attached in DefaultValues.
                DocumentTypeInfo = GetDocumentsWithDefaultValues("CD_METADATOS");

                // The type is built only when it is missing, so an existing type keeps its stored
                // name, status and view.
                if (DocumentTypeInfo == null)
                {
                    DocumentTypeInfo = new CLS_DocumentType_Info()
                    {
                        DocumentKey = "CD_METADATOS",
                        Name = "Metadatos",
                        Status = true,
                        ViewId = DownloadCenterTemplateFields.GetOrCreateViewDowloadCenterMetadatos(),
                    };
                }

                // Guarantees a list even when no schedules are stored; both null and empty lead
                // the merge to take every template whose key matches.
                if(DocumentTypeInfo.DefaultValues == null)
                {
                    DocumentTypeInfo.DefaultValues = new List<CLS_DefaultDocumentTypeSchedules_Info>();
                }

                // Each template sets ScheduledDocumentTaskVersion, and raising it above the stored
                // version is what makes the merge replace a saved schedule with the same name. The
                // four templates here are daily at 00:30, weekly on Sunday at 14:00, and monthly
                // on day 16 and on day 7 at 15:00. All execution times share one fixed date and
                // differ only in time of day.
                defaultTasks = new List<CLS_DefaultDocumentTypeSchedules_Info>()
                {
                    new CLS_DefaultDocumentTypeSchedules_Info() {
                        // Runs daily with interval 4, rule "Último(s)" and unit "Dia(s)";
                        // DefaultUnitOfTime is one of the pipe-separated options listed in
                        // DefaultData.
                        Name = "Descarga diaria",
                        DocumentKey = "CD_METADATOS",
                        Automatic = true,
                        Manual = true,
                        Status = true,
                        DefaultInterval = 4,
                        DefaultRule = "Último(s)",
                        DefaultUnitOfTime = "Dia(s)",
                        DefaultPeriodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Diaria,
                        DefaultExecutionTime = new DateTime(2000,1,1,0,30,0),
                        DefaultData = "Dia(s)|Semana(s)|Mes(es)|Año(s)",
                        DefaultVoucherType = "2",
                        ScheduledDocumentTaskVersion = "1.0.0.0"
                    },

                    new CLS_DefaultDocumentTypeSchedules_Info() {
                        Name = "Repaso semanal",
                        DocumentKey = "CD_METADATOS",
                        Automatic = true,
                        Manual = true,
                        Status = true,
                        DefaultInterval = 1,
                        DefaultRule = "Último(s)",
                        DefaultUnitOfTime = "Semana(s)",
                        DefaultPeriodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Semanal,
                        DefaultDaysOfWeek = new DayOfWeek[]{ DayOfWeek.Sunday },
                        DefaultExecutionTime = new DateTime(2000,1,1,14,0,0),
                        DefaultData = "Dia(s)|Semana(s)|Mes(es)|Año(s)",
                        DefaultVoucherType = "2",
                        ScheduledDocumentTaskVersion = "1.0.0.0"
                    },

                    new CLS_DefaultDocumentTypeSchedules_Info() {
                        Name = "Repaso quincenal",
                        DocumentKey = "CD_METADATOS",
                        Automatic = true,
                        Manual = true,
                        Status = true,
                        DefaultInterval = 15,
                        DefaultRule = "Último(s)",
                        DefaultUnitOfTime = "Dia(s)",
                        DefaultPeriodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Mensual,
                        DefaultMonthRule = ServerZeroCore.Global.Enumeradores.eReglasMensuales.DiaEspecificoDeCiertosMeses,
                        DefaultDaysOfMonth = new int[]{ 16 },
                        DefaultExecutionTime = new DateTime(2000,1,1,15,0,0),
                        DefaultData = "Dia(s)|Semana(s)|Mes(es)|Año(s)",
                        DefaultVoucherType = "2",
                        ScheduledDocumentTaskVersion = "1.0.0.0"
                    },

                    new CLS_DefaultDocumentTypeSchedules_Info() {
                        Name = "Repaso mensual",
                        DocumentKey = "CD_METADATOS",
                        Automatic = true,
                        Manual = true,
                        Status = true,
                        DefaultInterval = 1,
                        DefaultRule = "Último(s)",
                        DefaultUnitOfTime = "Mes(es)",
                        DefaultPeriodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Mensual,
                        DefaultMonthRule = ServerZeroCore.Global.Enumeradores.eReglasMensuales.DiaEspecificoDeCiertosMeses,
                        DefaultDaysOfMonth = new int[]{ 7 },
                        DefaultExecutionTime = new DateTime(2000,1,1,15,0,0),
                        DefaultData = "Dia(s)|Semana(s)|Mes(es)|Año(s)",
                        DefaultVoucherType = "2",
                        ScheduledDocumentTaskVersion = "1.0.0.0"
                    },
                };

                // Merges the templates into the loaded schedules; this must precede the save,
                // which writes DefaultValues as they stand.
                ValidateDefaultDocumentTasksByDocumentType(DocumentTypeInfo, defaultTasks);

                // If this save returns 0 or less, SaveDocumentType writes none of the merged
                // schedules.
                SaveDocumentType(DocumentTypeInfo);

                // The same variables are reused for the next type, so nothing from the previous
                // block carries over except the template-fields helper.
                DocumentTypeInfo = GetDocumentsWithDefaultValues("CD_CFDI");

                if (DocumentTypeInfo == null)
                {
                    DocumentTypeInfo = new CLS_DocumentType_Info()
                    {
                        DocumentKey = "CD_CFDI",
                        Name = "CFDI",
                        Status = true,
                        ViewId = DownloadCenterTemplateFields.GetOrCreateViewDowloadCenterCFDI(),
                    };
                }

                if (DocumentTypeInfo.DefaultValues == null)
                {
                    DocumentTypeInfo.DefaultValues = new List<CLS_DefaultDocumentTypeSchedules_Info>();
                }

                defaultTasks = new List<CLS_DefaultDocumentTypeSchedules_Info>()
                {
                    new CLS_DefaultDocumentTypeSchedules_Info() {
                        // This is a single daily template at 03:30 with interval 4 and unit
                        // "Dia(s)".
                        Name = "CFDI diario",
                        DocumentKey = "CD_CFDI",
                        Automatic = true,
                        Manual = true,
                        Status = true,
                        DefaultInterval = 4,
                        DefaultRule = "Último(s)",
                        DefaultUnitOfTime = "Dia(s)",
                        DefaultPeriodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Diaria,
                        DefaultExecutionTime = new DateTime(2000,1,1,3,30,0),
                        DefaultData = "Dia(s)|Semana(s)|Mes(es)|Año(s)",
                        DefaultVoucherType = "2",
                        ScheduledDocumentTaskVersion = "1.0.0.0"
                    }
                };

                ValidateDefaultDocumentTasksByDocumentType(DocumentTypeInfo, defaultTasks);
                SaveDocumentType(DocumentTypeInfo);

                // The third type follows the same pattern, with its own view and one daily
                // template.
                DocumentTypeInfo = GetDocumentsWithDefaultValues("CD_VERIFICACION_CANCELADOS");

                if (DocumentTypeInfo == null)
                {
                    DocumentTypeInfo = new CLS_DocumentType_Info()
                    {
                        DocumentKey = "CD_VERIFICACION_CANCELADOS",
                        Name = "Verificacion Cancelados",
                        Status = true,
                        ViewId = DownloadCenterTemplateFields.GetOrCreateViewDowloadCenterVerificacionCancelados()
                    };
                }

                if (DocumentTypeInfo.DefaultValues == null)
                {
                    DocumentTypeInfo.DefaultValues = new List<CLS_DefaultDocumentTypeSchedules_Info>();
                }

                defaultTasks = new List<CLS_DefaultDocumentTypeSchedules_Info>()
                {
                    new CLS_DefaultDocumentTypeSchedules_Info() {
                        // Runs daily at 02:00 with interval 1 and unit "Año(s)".
                        Name = "Verificacion Cancelados Diario",
                        DocumentKey = "CD_VERIFICACION_CANCELADOS",
                        Automatic = true,
                        Manual = true,
                        Status = true,
                        DefaultInterval = 1,
                        DefaultRule = "Último(s)",
                        DefaultUnitOfTime = "Año(s)",
                        DefaultPeriodicity = ServerZeroCore.Global.Enumeradores.ePeriodicidad.Diaria,
                        DefaultExecutionTime = new DateTime(2000,1,1,2,0,0),
                        DefaultData = "Dia(s)|Semana(s)|Mes(es)|Año(s)",
                        DefaultVoucherType = "2",
                        ScheduledDocumentTaskVersion = "1.0.0.0"
                    }
                };

                ValidateDefaultDocumentTasksByDocumentType(DocumentTypeInfo, defaultTasks);

                SaveDocumentType(DocumentTypeInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("CreateDocumentsDefault: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns every stored type with its schedules loaded per key, which costs one schedule
        /// query per type; a null or empty result is returned unchanged.
        /// </summary>
        public List<CLS_DocumentType_Info> GetDocumentsWithDefaultValues()
        {
            List<CLS_DocumentType_Info> lstDocumentTypes = DocumentType.GetDocumentsTypes();

            if(lstDocumentTypes != null && lstDocumentTypes.Any())
            {
                foreach(CLS_DocumentType_Info infoDocument in lstDocumentTypes)
                {
                    infoDocument.DefaultValues = DefaultDocumentTypeSchedules.GetDocumentsByDocumentKey(infoDocument.DocumentKey);
                }
            }

            return lstDocumentTypes;
        }

        /// <summary>
        /// Single-key variant used by CreateDocumentsDefault; it returns null when no type matches,
        /// otherwise the type with its stored schedules.
        /// </summary>
        public CLS_DocumentType_Info GetDocumentsWithDefaultValues(string DocumentKey)
        {
            CLS_DocumentType_Info DocumentTypeInfo = DocumentType.GetEntityObjectByDocumentKey(DocumentKey);

            if (DocumentTypeInfo == null)
            {
                return DocumentTypeInfo;
            }

            // Overwrites whatever DefaultValues the record came with.
            DocumentTypeInfo.DefaultValues = DefaultDocumentTypeSchedules.GetDocumentsByDocumentKey(DocumentKey);

            return DocumentTypeInfo;
        }

        /// <summary>
        /// Merges code-defined default tasks into a type's DefaultValues in place, matching saved
        /// entries by Name and DocumentKey case-insensitively; nothing is saved here.
        /// </summary>
        private void ValidateDefaultDocumentTasksByDocumentType (CLS_DocumentType_Info documentType, List<CLS_DefaultDocumentTypeSchedules_Info> defaultTasks)
        {
            var stringComparison = StringComparison.OrdinalIgnoreCase;

            // Leaves DefaultValues untouched when there are no templates or none carries this
            // type's key; for example, a type key "CD_CFDI " still matches a template key
            // "cd_cfdi" after trimming.
            if (defaultTasks == null || !defaultTasks.Any() || !defaultTasks.Any(x=> x.DocumentKey.Equals(documentType.DocumentKey.Trim(), stringComparison)))
            {
                return;
            }

            // With no stored schedules, DefaultValues becomes just the templates whose key
            // matches, and templates for other keys are dropped.
            if(documentType.DefaultValues == null || !documentType.DefaultValues.Any())
            {
                documentType.DefaultValues = defaultTasks.FindAll(x => x.DocumentKey.Equals(documentType.DocumentKey.Trim(), stringComparison));
                return;
            }

            // Otherwise each template is appended, skipped or swapped in according to the saved
            // entry with the same name and key.
            foreach (var defaultTask in defaultTasks)
            {
                // Only the template's name and key are trimmed before comparing.
                var savedDefaultTask = documentType.DefaultValues.Find(x => x.Name.Equals(defaultTask.Name.Trim(), stringComparison) && x.DocumentKey.Equals(defaultTask.DocumentKey.Trim(), stringComparison));
                // A template with no saved counterpart is appended as a new entry.
                if(savedDefaultTask == null)
                {
                    documentType.DefaultValues.Add(defaultTask);
                    continue;
                }

                var defaultTaskVersion = new Version(defaultTask.ScheduledDocumentTaskVersion);
                var savedDefaultTaskVersionString = string.IsNullOrWhiteSpace(savedDefaultTask.ScheduledDocumentTaskVersion) ? "1.0.0.0" : savedDefaultTask.ScheduledDocumentTaskVersion;
                var savedDefaultTaskVersion = new Version(savedDefaultTaskVersionString);

                if (defaultTaskVersion <= savedDefaultTaskVersion)
                {
                    if (string.IsNullOrWhiteSpace(savedDefaultTask.ScheduledDocumentTaskVersion))
                    {
                        savedDefaultTask.ScheduledDocumentTaskVersion = savedDefaultTaskVersionString;
                    }
                    continue;
                }

                defaultTask.Id = savedDefaultTask.Id;
                documentType.DefaultValues.Remove(savedDefaultTask);
                documentType.DefaultValues.Add(defaultTask);
            }
        }

        #endregion
    }
}
