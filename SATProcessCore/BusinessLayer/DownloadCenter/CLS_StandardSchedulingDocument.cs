/*
 * Manages scheduled download documents and their per-company rows: creating them, expanding a
 * recurring schedule into dated occurrences, deleting, retrying and rescheduling them, computing
 * the date ranges their requests cover, building notification messages, and copying documents to a
 * remote service. Rows are tied together by the document Id: company rows carry it as
 * SchedulingDocumentId, template field rows as IdDocumentoProgramado, and scheduled task rows as
 * Key in string form. Occurrences of one recurring schedule share a SchedulingKey, which is how
 * cleanup, refill and sequence deletion find them. Notification paths start a process, fill a
 * CLS_ResultadoProceso_Info and end it in finally, and most then set the document's sent flag.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.DataLayer.SATProcess;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter.Calculations;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Miscellaneous;
using RequestRange = SATProcessCore.EntityObjects.DownloadCenter.Calculations.RequestRange;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.EntityObjects.SATProcess;
using SATProcessCore.Global;
using SATProcessCore.SATProcessWS;
using eProcessAs = SATProcessCore.EntityObjects.Enums.DownloadCenter.eProcessAs;
using eStatus = SATProcessCore.EntityObjects.Enums.DownloadCenter.eStatus;
using eExecutionType = SATProcessCore.EntityObjects.Enums.DownloadCenter.eExecutionType;
using CLS_SchedulingDocument_Info = SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info;
using CLS_SchedulingCompanies_Info = SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info;
using CLS_DownloadCenterTemplateFields_Info = SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info;
using CLS_SolicitudUsuario_Info = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;
using ServerZeroCore.EntityObjects;
using ServerZeroCore.Global;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    /// <summary>
    /// Besides the two injected stores and ConnectionString, the methods keep no state on the
    /// instance; every other BAL object is created inside the method that uses it, so each call
    /// builds its own helpers.
    /// </summary>
    public class CLS_StandardSchedulingDocument
    {

        #region Propiedades
        /// <summary>
        /// Store for scheduled document rows; every read and write of a document goes through it,
        /// including the sent flag checked by IsSent and the sent-to-service flag set by
        /// MarkAsSentToWS.
        /// </summary>
        public SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.ISchedulingDocument SchedulingDocument;
        /// <summary>
        /// Store for the company rows of a document, looked up by SchedulingDocumentId; the list
        /// methods in this class attach these rows to a loaded document's Companies themselves.
        /// </summary>
        public SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.ISchedulingCompanies SchedulingCompanies;
        /// <summary>
        /// Passed to some of the BAL objects created in this class; others in the same methods are
        /// built with an empty string, so changing this value does not redirect those.
        /// </summary>
        public string ConnectionString { get; set; }


        #endregion

        #region Constructores

        public CLS_StandardSchedulingDocument(SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.ISchedulingDocument SchedulingDocument, SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.ISchedulingCompanies SchedulingCompanies, string connectionString = "")
        {
            // A null, empty or whitespace argument is replaced by the system connection string
            // from the global configuration.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
            this.SchedulingDocument = SchedulingDocument;
            this.SchedulingCompanies = SchedulingCompanies;
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// Guarda la información del documento programado.
        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        /// <returns></returns>
        public int SaveSchedulingDocument(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            // Every failure, including the validation errors below, is rethrown as a new Exception
            // carrying only this method's name plus the inner message. Nested calls stack the
            // prefixes, so an empty company list reached through NewSchedulingDocumentRecurrente
            // surfaces as "NewSchedulingDocumentRecurrente: SaveSchedulingDocument:
            // SaveSchedulingDocument: Parametros incompletos.".
            try
            {
                if (SchedulingDocumentInfo == null)
                {
                    // A null argument stops the method before anything is written.
                    throw new Exception("Parametros incompletos.");
                }

                // Verifica si el documento tiene una clave de programación.
                if (string.IsNullOrWhiteSpace(SchedulingDocumentInfo.SchedulingKey))
                {
                    // Only when no key was supplied: the key becomes DocumentKey, an underscore,
                    // the current time as ddMMyyyyHHmmss, another underscore and the first four
                    // characters of a fresh GUID; a CD_CFDI document created at 14:07:09 gets
                    // "CD_CFDI_", fourteen digits ending in 140709, "_" and four hex characters.
                    // The key is written back onto the caller's object, so any later call with the
                    // same object keeps it instead of generating another.
                    var tempGuid = Guid.NewGuid();
                    SchedulingDocumentInfo.SchedulingKey = string.Format("{0}_{1:ddMMyyyyHHmmss}_{2}", SchedulingDocumentInfo.DocumentKey, SATProcessCore.Global.Funciones.GetDateTimeNow(), tempGuid.ToString().Substring(0, 4));
                }

                // Guarda el documento.
                var idDocumentoProgramado = SchedulingDocument.Save(SchedulingDocumentInfo);
                // When the object already carries a positive Id, that Id is returned instead of
                // Save's result; RetryDocumentDownload relies on this because it passes a loaded
                // document whose Id is still set.
                if (SchedulingDocumentInfo.Id > 0)
                {
                    idDocumentoProgramado = SchedulingDocumentInfo.Id;
                }

                // Guarda las empresas del documento.
                if (idDocumentoProgramado > 0)
                {
                    // The company list is checked only after the document row has been saved, so
                    // an empty list raises the error once that row exists; when no positive Id was
                    // obtained the check is skipped and no company is written.
                    if (SchedulingDocumentInfo.Companies == null || SchedulingDocumentInfo.Companies.Count <= 0)
                    {
                        throw new Exception("Parametros incompletos.");
                    }

                    foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info iCompany in SchedulingDocumentInfo.Companies)
                    {
                        // Stamping the document Id onto each company, in place on the caller's
                        // objects, is what ties the company rows to the document;
                        // GetSchedulingCompaniesBySchedulingDocumentId finds them by this value.
                        iCompany.SchedulingDocumentId = idDocumentoProgramado;
                        SchedulingCompanies.Save(iCompany);
                    }
                }

                // Zero or less means no document Id was obtained, and in that case no company rows
                // were saved either.
                return idDocumentoProgramado;
            }
            catch (Exception ex)
            {
                throw new Exception("SaveSchedulingDocument: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves one document shared by every company whose range is not already covered among the
        /// recurring documents of the same DocumentKey; colliding companies are skipped. The
        /// document row is written lazily, on the first company that passes, so when every company
        /// collides nothing is saved and 0 is returned. RecalculatedValuesScheduledDocument must be
        /// non-null, since the collision check reads its unit of time and interval.
        /// SaveSchedulingDocumentRecurrente uses this path for weekly CD_METADATOS schedules.
        /// </summary>
        public int SavingOfRecurringScheduledDocuments(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo, SATProcessCore.EntityObjects.DownloadCenter.CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocument)
        {
            try
            {
                // Here the company list is validated before any row is written, so an empty or
                // null list writes nothing.
                if (SchedulingDocumentInfo.Companies == null || SchedulingDocumentInfo.Companies.Count <= 0)
                {
                    throw new Exception("Parametros incompletos.");
                }

                int schedulingDocumentId = 0;

                DataTable recurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields = null;

                var companiesId = SchedulingDocumentInfo.Companies.Select(c => c.CompanyId).ToList();

                // One query covers all companies of the document; each company is then tested
                // against the same table in memory by ValidateDateCollisionOfRecurringRequests.
                recurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields =
                    SchedulingDocument.GetRecurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields(
                        SchedulingDocumentInfo.DocumentKey, companiesId);

                foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info iCompany in SchedulingDocumentInfo.Companies)
                {

                    if (ValidateDateCollisionOfRecurringRequests(SchedulingDocumentInfo.ExecutionDate,
                        recurrentScheduledDocumentsAndDatesDownloadCenterTemplateFields, iCompany,
                        RecalculatedValuesScheduledDocument))
                    {
                        continue;
                    }

                    // schedulingDocumentId stays 0 until the first non-colliding company, so in
                    // the normal case the document row is saved once per call and later companies
                    // reuse its Id.
                    if (schedulingDocumentId == 0)
                    {
                        schedulingDocumentId = SchedulingDocument.Save(SchedulingDocumentInfo);
                        if (SchedulingDocumentInfo.Id > 0)
                        {
                            schedulingDocumentId = SchedulingDocumentInfo.Id;
                        }
                    }

                    // If the save produced no positive Id and the object has none, this company is
                    // not saved, and because schedulingDocumentId is still 0 the next
                    // non-colliding company attempts the document save again.
                    if (schedulingDocumentId > 0)
                    {
                        iCompany.SchedulingDocumentId = schedulingDocumentId;
                        SchedulingCompanies.Save(iCompany);
                    }
                }

                return schedulingDocumentId;
            }
            catch (Exception ex)
            {
                throw new Exception("SaveSchedulingDocument: " + ex.Message);
            }
        }

        /// <summary>
        /// Guarda la información del documento programado recurrente.        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        /// <returns></returns>
        public void SaveSchedulingDocumentRecurrente(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo, ServerZeroCore.EntityObjects.CLS_ScheduledTask_Info ScheduledTaskInfo, SATProcessCore.EntityObjects.DownloadCenter.CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocument)
        {
            // Builds the list of execution dates for the task's periodicity, then saves one
            // document per date together with its template fields and a scheduled task row keyed
            // by the new document Id. The same SchedulingDocumentInfo object is reused for every
            // date; only ExecutionDate changes between iterations. Within this class it is called
            // by NewSchedulingDocumentRecurrente and CheckPreregistrationsExist.
            try
            {
                // Valida los parametros.
                if (!SchedulingDocumentInfo.DocumentKey.Equals("CD_OPINION_DE_CUMPLIMIENTO") && !SchedulingDocumentInfo.DocumentKey.Equals("CD_SITUACION_FISCAL") && RecalculatedValuesScheduledDocument == null)
                {
                    throw new Exception("No recibí los parámetros para la descarga automática");
                }

                // Obtiene las fechas en las que se realizarán las descargas.
                CLS_ScheduledTask_BAL ScheduledTask_AL = new CLS_ScheduledTask_BAL(ConnectionString);
                var iDateExecutions = new List<DateTime>();
                // dtNow is taken once and used for every comparison below; the weekly and monthly
                // branches read the clock again only when they step the search to the next day.
                DateTime dtNow = SATProcessCore.Global.Funciones.GetDateTimeNow();
                DateTime lastExecutionDate = DateTime.MinValue;
                switch (ScheduledTaskInfo.Periodicity)
                {
                    case ServerZeroCore.Global.Enumeradores.ePeriodicidad.Diaria:
                        #region Periodicidad diaria

                        // Daily schedules always get 30 dates. If the task time is still ahead
                        // today, today's run counts as one and 29 more follow; otherwise days +1
                        // to +30 are used. At 10:00 with a task time of 18:00 the list is today
                        // 18:00 and the next 29 days at 18:00; at 20:00 it starts tomorrow. A task
                        // time equal to the current time of day counts as passed because the
                        // comparison is strict.
                        int totalScheduledDays = 30;
                        var dailyExecutionDate = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day,
                            ScheduledTaskInfo.Time.Hour, ScheduledTaskInfo.Time.Minute, ScheduledTaskInfo.Time.Second);

                        if (ScheduledTaskInfo.Time.TimeOfDay > dtNow.TimeOfDay)
                        {
                            // Same value as dailyExecutionDate, today at the task's hour, minute
                            // and second, built again from its parts.
                            iDateExecutions.Add(
                                new DateTime(dailyExecutionDate.Year, dailyExecutionDate.Month, dailyExecutionDate.Day,
                                    ScheduledTaskInfo.Time.Hour, ScheduledTaskInfo.Time.Minute,
                                    ScheduledTaskInfo.Time.Second)
                            );
                            totalScheduledDays = 29;
                        }

                        for (int offset = 1; offset <= totalScheduledDays; offset++)
                        {
                            iDateExecutions.Add(dailyExecutionDate.AddDays(offset));
                        }
                        break;
                    #endregion

                    case ServerZeroCore.Global.Enumeradores.ePeriodicidad.Semanal:

                        #region Periodicidad semanal

                        // Four rounds: each asks GetNextExecutionDatesByWeekDays for the dates
                        // following the last one collected, appends them and re-sorts, so Last()
                        // is the latest date found so far. The first round starts from an empty
                        // list and seeds lastExecutionDate from GetLastExecutionDateByWeek. Dates
                        // are not de-duplicated here; any overlap returned by the helper stays in
                        // the list.
                        for (int i = 1; i <= 4; i++)
                        {

                            // Reset every round, so the MinValue test below only succeeds while
                            // nothing has been collected yet.
                            lastExecutionDate = DateTime.MinValue;

                            List<DateTime> dtExecutions = null;
                            if (iDateExecutions != null && iDateExecutions.Count > 0)
                            {
                                lastExecutionDate = iDateExecutions.Last();
                                // When the latest collected date is today and its time is not yet
                                // past, the search starts from tomorrow so today's run is not
                                // produced again; otherwise dtExecutions stays null and the search
                                // below starts from dtNow with that latest date.
                                if (lastExecutionDate.Date == dtNow.Date &
                                    lastExecutionDate.TimeOfDay >= dtNow.TimeOfDay)
                                {
                                    dtExecutions = ServerZeroCore.Global.Funciones.GetNextExecutionDatesByWeekDays(
                                        SATProcessCore.Global.Funciones.GetDateTimeNow().AddDays(1),
                                        lastExecutionDate, ScheduledTaskInfo, false);
                                }
                            }

                            if (dtExecutions == null)
                            {
                                // Only true on the first round, when the list is still empty.
                                if (lastExecutionDate == DateTime.MinValue)
                                {
                                    lastExecutionDate = ServerZeroCore.Global.Funciones.GetLastExecutionDateByWeek(dtNow, ScheduledTaskInfo);
                                }

                                dtExecutions = ServerZeroCore.Global.Funciones.GetNextExecutionDatesByWeekDays(dtNow, lastExecutionDate,
                                    ScheduledTaskInfo, false);
                            }

                            // Re-sorting after each append keeps Last() pointing at the latest
                            // date for the next round.
                            if (dtExecutions != null && dtExecutions.Count > 0)
                            {
                                iDateExecutions.AddRange(dtExecutions);
                                iDateExecutions = iDateExecutions.OrderBy(x => x).ToList();
                            }
                        }

                        break;

                    #endregion

                    case ServerZeroCore.Global.Enumeradores.ePeriodicidad.Mensual:
                        #region Periodicidad mensual

                        // Same scheme as the weekly branch, with three rounds and the month-based
                        // helpers of ServerZeroCore.
                        for (int i = 1; i <= 3; i++)
                        {
                            lastExecutionDate = DateTime.MinValue;

                            List<DateTime> dtExecutions = null;
                            if (iDateExecutions != null && iDateExecutions.Count > 0)
                            {
                                lastExecutionDate = iDateExecutions.Last();
                                if (lastExecutionDate.Date == dtNow.Date & lastExecutionDate.TimeOfDay >= dtNow.TimeOfDay)
                                {
                                    dtExecutions = ServerZeroCore.Global.Funciones.GetNextExecutionDatesByMonth(SATProcessCore.Global.Funciones.GetDateTimeNow().AddDays(1),
                                        lastExecutionDate, ScheduledTaskInfo, false);
                                }
                            }

                            if (dtExecutions == null)
                            {
                                if (lastExecutionDate == DateTime.MinValue)
                                {
                                    lastExecutionDate = ServerZeroCore.Global.Funciones.GetLastExecutionDateByMonth(dtNow, ScheduledTaskInfo);
                                }
                                dtExecutions = ServerZeroCore.Global.Funciones.GetNextExecutionDatesByMonth(dtNow, lastExecutionDate,
                                    ScheduledTaskInfo, false);
                            }

                            if (dtExecutions != null && dtExecutions.Count > 0)
                            {
                                iDateExecutions.AddRange(dtExecutions);
                                iDateExecutions = iDateExecutions.OrderBy(x => x).ToList();
                            }
                        }
                        break;
                    #endregion

                    // Any other periodicity leaves the date list empty: the key and the
                    // recalculated values below are still handled, but no document, template field
                    // or task row is saved.
                    default:
                        break;
                }

                // Guarda los campos del centro de descargas.
                SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields objCLS_DownloadCenterTemplateFields = new CLS_DownloadCenterTemplateFields_BAL(ConnectionString);

                // Genera la clave de programación.
                var tempId = Guid.NewGuid();
                // The key is generated once, before the loop, so every occurrence saved below
                // shares it, and SaveSchedulingDocument keeps it rather than creating its own.
                // UpdateRecurrentDocuments, CheckPreregistrationsExist and
                // DeleteScheduledDocuments find the occurrences of one schedule through this
                // shared key.
                if (string.IsNullOrWhiteSpace(SchedulingDocumentInfo.SchedulingKey))
                {
                    SchedulingDocumentInfo.SchedulingKey = SchedulingDocumentInfo.DocumentKey + "_" + SATProcessCore.Global.Funciones.GetDateTimeNow().ToString("dMMyyyyHHmmss") + "_" +
                                                           tempId.ToString().Substring(0, 4);
                }

                // The recalculated values are stored once per schedule under the same key, and
                // only when they carry no key yet; CheckPreregistrationsExist reloads them by that
                // key when no default schedule is stored for it.
                if (RecalculatedValuesScheduledDocument != null && string.IsNullOrWhiteSpace(RecalculatedValuesScheduledDocument.SchedulingKey))
                {
                    SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IRecalculatedValuesScheduledDocuments objCLS_RecalculatedValuesScheduledDocuments = new CLS_RecalculatedValuesScheduledDocuments_BAL(ConnectionString);
                    RecalculatedValuesScheduledDocument.SchedulingKey = SchedulingDocumentInfo.SchedulingKey;
                    objCLS_RecalculatedValuesScheduledDocuments.Save(RecalculatedValuesScheduledDocument);
                }

                foreach (DateTime i in iDateExecutions)
                {
                    int idDocumentoProgramado = 0;
                    // Setting ExecutionDate on the shared object is what gives each saved
                    // occurrence its own date; the template range below is computed from it as
                    // well.
                    SchedulingDocumentInfo.ExecutionDate = i;
                    // Weekly CD_METADATOS schedules (key compared case-insensitively) go through
                    // the collision check, which may skip companies or a whole date; every other
                    // schedule uses SaveSchedulingDocument, which throws on an empty company list
                    // and so stops the remaining dates.
                    if (SchedulingDocumentInfo.DocumentKey.Equals("CD_METADATOS", StringComparison.CurrentCultureIgnoreCase)
                             && ScheduledTaskInfo.Periodicity == ServerZeroCore.Global.Enumeradores.ePeriodicidad.Semanal)
                    {
                        idDocumentoProgramado = SavingOfRecurringScheduledDocuments(SchedulingDocumentInfo, RecalculatedValuesScheduledDocument);
                    }

                    else
                    {
                        idDocumentoProgramado = SaveSchedulingDocument(SchedulingDocumentInfo);
                    }


                    // Nothing more is written for a date whose save produced no Id, for example
                    // when every company collided on the metadata path.
                    if (idDocumentoProgramado > 0)
                    {
                        // Obtiene los campos de acuerdo al tipo de documento programado en el centro de descargas.
                        SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info = GetDataDownloadCenterTemplateFieldsInfo(SchedulingDocumentInfo.DocumentKey, RecalculatedValuesScheduledDocument, SchedulingDocumentInfo.ExecutionDate);
                        if (objCLS_DownloadCenterTemplateFields_Info != null)
                        {
                            objCLS_DownloadCenterTemplateFields_Info.IdDocumentoProgramado = idDocumentoProgramado;
                            objCLS_DownloadCenterTemplateFields.Save(objCLS_DownloadCenterTemplateFields_Info);
                        }

                        // The task row is keyed by the document Id as a string;
                        // DeleteScheduledDocuments, UpdateRecurrentDocuments,
                        // CheckPreregistrationsExist and the reschedule methods look it up or
                        // delete it with that same string. Id is zeroed after each save, so the
                        // next date's task is saved with Id 0 instead of the Id this one carried.
                        ScheduledTaskInfo.Key = idDocumentoProgramado.ToString();
                        ScheduledTaskInfo.TaskKey = SchedulingDocumentInfo.DocumentKey;
                        ScheduledTask_AL.Save(ScheduledTaskInfo);
                        ScheduledTaskInfo.Id = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("SaveSchedulingDocument: " + ex.Message);
            }
        }


        /// <summary>
        /// Returns true, and logs the skip, when the table already holds a row for the same company
        /// on the same execution day whose FechaInicial to FechaFinal range contains the range
        /// computed for iDate. The table and RecalculatedValuesScheduledDocument must be non-null;
        /// a null is reported as a wrapped exception with this method's prefix.
        /// </summary>
        public bool ValidateDateCollisionOfRecurringRequests(DateTime iDate, DataTable recurringMonthlyDocuments,
            SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info iSchedulingCompany,
            CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocument)
        {
            try
            {
                var startingDate = DateTime.MinValue;
                var finishDate = DateTime.MinValue;

                // Computed exactly as for template fields: unit Semana(s) with interval 1 on a
                // Wednesday gives the previous week's Sunday 00:00:00 to Saturday 23:59:59. An
                // unknown unit leaves both dates at MinValue, and then only rows whose
                // FechaInicial is also MinValue can match, since any end date satisfies the second
                // bound.
                GetDateRange(iDate, RecalculatedValuesScheduledDocument.DefaultUnitOfTime,
                    RecalculatedValuesScheduledDocument.DefaultInterval,
                    ref startingDate, ref finishDate);

                // Containment test compared by date only: the existing range must start on or
                // before and end on or after the new one. CompanyId is read as double and the
                // dates as DateTime, so Field<T> throws when the table supplies another type or
                // DBNull in those columns.
                var isRepeated = recurringMonthlyDocuments.AsEnumerable().Any(row =>
                    row.Field<DateTime>("ExecutionDate").Date == iDate.Date &&
                    startingDate.Date >= row.Field<DateTime>("FechaInicial").Date &&
                    finishDate.Date <= row.Field<DateTime>("FechaFinal").Date &&
                    row.Field<double>("CompanyId") == iSchedulingCompany.CompanyId);

                // Only logs; the caller is the one that skips the company.
                if (isRepeated)
                {
                    SATProcessCore.Global.Funciones.Log(string.Format("Se omitió la programación de un documento. Detalles: [ Compañía: {0} | Fecha de ejecución: {1} | Rango de fechas: {2:yyyy-MM-dd} a {3:yyyy-MM-dd} ]. Ya existe un documento programado en el mismo rango de fechas.",
                        iSchedulingCompany.Company, iDate, startingDate, finishDate), "SavingOfRecurringScheduledDocuments_LOGS");
                }

                return isRepeated;
            }
            catch (Exception ex)
            {
                throw new Exception("ValidateDateCollisionOfRecurringRequests: " + ex.Message);
            }
        }


        /// <summary>
        /// Replaces a recurring schedule in three steps: clears the occurrences sharing this
        /// DocumentKey and SchedulingKey, removes the companies in ProjectsToDelete from the
        /// documents returned for the DocumentKey, then saves the new occurrences. Cleanup runs
        /// first, so its queries only see rows that existed before this call and never the
        /// occurrences it is about to create.
        /// </summary>
        public void NewSchedulingDocumentRecurrente(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo, ServerZeroCore.EntityObjects.CLS_ScheduledTask_Info ScheduledTaskInfo, SATProcessCore.EntityObjects.DownloadCenter.CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocument, List<Project> ProjectsToDelete)
        {
            try
            {
                UpdateRecurrentDocuments(SchedulingDocumentInfo, ScheduledTaskInfo, RecalculatedValuesScheduledDocument, ProjectsToDelete);
                UpdateUniqueDocuments(SchedulingDocumentInfo, ProjectsToDelete);

                // Realiza el registro.
                SaveSchedulingDocumentRecurrente(SchedulingDocumentInfo, ScheduledTaskInfo, RecalculatedValuesScheduledDocument);
            }
            catch (Exception ex)
            {
                throw new Exception("NewSchedulingDocumentRecurrente: " + ex.Message);
            }
        }

        /// <summary>
        /// For each document the store returns for this DocumentKey and SchedulingKey: one still in
        /// TOSTART is removed completely with its template fields, task and companies; one in any
        /// other status only loses the companies listed in ProjectsToDelete. Failures are swallowed
        /// per document and per project, so a partial cleanup still lets the caller go on to the
        /// save.
        /// </summary>
        private void UpdateRecurrentDocuments(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo, ServerZeroCore.EntityObjects.CLS_ScheduledTask_Info ScheduledTaskInfo, SATProcessCore.EntityObjects.DownloadCenter.CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocument, List<Project> ProjectsToDelete)
        {
            try
            {
                // Verifica los documentos para la reprogamación de éstos.
                SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields objCLS_DownloadCenterTemplateFields = new CLS_DownloadCenterTemplateFields_BAL("");
                CLS_ScheduledTask_BAL objCLS_ScheduledTask_BAL = new CLS_ScheduledTask_BAL("");

                // Read before any new occurrence is saved, so the rows deleted below are only the
                // ones that existed when the call began.
                List<CLS_SchedulingDocument_Info> objCLS_SchedulingDocument_Info_List = SchedulingDocument.GetDocumentScheduling(SchedulingDocumentInfo.DocumentKey, SchedulingDocumentInfo.SchedulingKey, true);
                if (objCLS_SchedulingDocument_Info_List != null && objCLS_SchedulingDocument_Info_List.Count > 0)
                {
                    foreach (CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info in objCLS_SchedulingDocument_Info_List)
                    {
                        try
                        {
                            var tempStatus = objCLS_SchedulingDocument_Info.Status;
                            var tempCompanies = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                            if (tempCompanies == null && !tempCompanies.Any())
                            {
                                continue;
                            }

                            // A document that has not started is deleted outright, dependants
                            // first (template fields, the task keyed by the document Id string,
                            // each company) and the document last; a company delete that fails is
                            // ignored and the document delete is still attempted.
                            if (tempStatus == eStatus.TOSTART)
                            {

                                SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info = objCLS_DownloadCenterTemplateFields.GetEntityObjectByIdDocumentoProgramado(objCLS_SchedulingDocument_Info.Id);
                                if (objCLS_DownloadCenterTemplateFields_Info != null)
                                {
                                    objCLS_DownloadCenterTemplateFields.Delete(objCLS_DownloadCenterTemplateFields_Info.Id);

                                }

                                objCLS_ScheduledTask_BAL.Delete(objCLS_SchedulingDocument_Info.Id.ToString());

                                foreach (var tempCompany in tempCompanies)
                                {
                                    try
                                    {
                                        SchedulingCompanies.Delete(tempCompany.Id);
                                    }
                                    catch { }
                                }
                                SchedulingDocument.Delete(objCLS_SchedulingDocument_Info.Id);
                            }
                            else
                            {
                                // Started or finished documents are kept; with nothing in
                                // ProjectsToDelete there is nothing to take off them.
                                if (ProjectsToDelete == null || !ProjectsToDelete.Any())
                                {
                                    continue;
                                }

                                foreach (var iProject in ProjectsToDelete)
                                {
                                    try
                                    {
                                        var tempCompany = tempCompanies.Find(x => x.CompanyId == iProject.Id);
                                        if (tempCompany == null)
                                        {
                                            continue;
                                        }

                                        // Evaluated against the current list, which shrinks as
                                        // companies are removed below. With two companies on a
                                        // document and both listed in ProjectsToDelete, the first
                                        // pass removes only its company row, and the second sees a
                                        // count of one and also removes the template fields, task
                                        // and document.
                                        var documentHasOnlyOneCompany = tempCompanies.Count == 1;
                                        CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info = null;
                                        if (documentHasOnlyOneCompany)
                                        {
                                            objCLS_DownloadCenterTemplateFields_Info = objCLS_DownloadCenterTemplateFields.GetEntityObjectByIdDocumentoProgramado(objCLS_SchedulingDocument_Info.Id);
                                        }

                                        // Finished documents are only marked deleted through
                                        // LogicallyDelete, for the company and, on the last
                                        // company, for the template fields, task and document; any
                                        // other status deletes those rows outright.
                                        if (tempStatus == eStatus.FINISHED)
                                        {
                                            SchedulingCompanies.LogicallyDelete(tempCompany.Id);
                                            if (documentHasOnlyOneCompany)
                                            {
                                                if (objCLS_DownloadCenterTemplateFields_Info != null)
                                                {
                                                    objCLS_DownloadCenterTemplateFields.LogicallyDelete(objCLS_DownloadCenterTemplateFields_Info.Id);
                                                }
                                                objCLS_ScheduledTask_BAL.LogicallyDelete(objCLS_SchedulingDocument_Info.Id.ToString());
                                                SchedulingDocument.LogicallyDelete(objCLS_SchedulingDocument_Info.Id);
                                            }
                                        }
                                        else
                                        {
                                            SchedulingCompanies.Delete(tempCompany.Id);
                                            if (documentHasOnlyOneCompany)
                                            {
                                                if (objCLS_DownloadCenterTemplateFields_Info != null)
                                                {
                                                    objCLS_DownloadCenterTemplateFields.Delete(objCLS_DownloadCenterTemplateFields_Info.Id);
                                                }
                                                objCLS_ScheduledTask_BAL.Delete(objCLS_SchedulingDocument_Info.Id.ToString());
                                                SchedulingDocument.Delete(objCLS_SchedulingDocument_Info.Id);
                                            }
                                        }

                                        // Keeps the in-memory list in step with the store so the
                                        // one-company test is right for the next project.
                                        tempCompanies.Remove(tempCompany);
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("NewSchedulingDocumentRecurrente: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the companies listed in ProjectsToDelete from the documents returned for this
        /// DocumentKey (queried with false), following the same rules as the non-TOSTART branch of
        /// UpdateRecurrentDocuments; a document is never removed here just for being in TOSTART. It
        /// returns at once when there is nothing to delete, the info is null, or no documents come
        /// back.
        /// </summary>
        private void UpdateUniqueDocuments(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info SchedulingDocumentInfo, List<Project> ProjectsToDelete)
        {
            try
            {
                #region Verifica la eliminación de proyectos en las programaciones.

                if (ProjectsToDelete == null || !ProjectsToDelete.Any() || SchedulingDocumentInfo == null)
                {
                    return;
                }

                // Verifica los documentos para la reprogamación de éstos.
                SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields objCLS_DownloadCenterTemplateFields = new CLS_DownloadCenterTemplateFields_BAL("");
                CLS_ScheduledTask_BAL objCLS_ScheduledTask_BAL = new CLS_ScheduledTask_BAL("");

                List<CLS_SchedulingDocument_Info> objCLS_SchedulingDocument_Info_List = SchedulingDocument.GetDocumentScheduling(SchedulingDocumentInfo.DocumentKey, false);
                if (objCLS_SchedulingDocument_Info_List == null || !objCLS_SchedulingDocument_Info_List.Any())
                {
                    return;
                }

                foreach (CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info in objCLS_SchedulingDocument_Info_List)
                {
                    try
                    {
                        var tempStatus = objCLS_SchedulingDocument_Info.Status;
                        var tempCompanies = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                        if (tempCompanies == null && !tempCompanies.Any())
                        {
                            continue;
                        }


                        foreach (var iProject in ProjectsToDelete)
                        {
                            try
                            {
                                var tempCompany = tempCompanies.Find(x => x.CompanyId == iProject.Id);
                                if (tempCompany == null)
                                {
                                    continue;
                                }

                                // Same shrinking-count rule as in UpdateRecurrentDocuments: a
                                // document and its dependants are removed together with its last
                                // remaining company, logically when FINISHED and outright
                                // otherwise.
                                var documentHasOnlyOneCompany = tempCompanies.Count == 1;
                                CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info = null;
                                if (documentHasOnlyOneCompany)
                                {
                                    objCLS_DownloadCenterTemplateFields_Info = objCLS_DownloadCenterTemplateFields.GetEntityObjectByIdDocumentoProgramado(objCLS_SchedulingDocument_Info.Id);
                                }

                                if (tempStatus == eStatus.FINISHED)
                                {
                                    SchedulingCompanies.LogicallyDelete(tempCompany.Id);
                                    if (documentHasOnlyOneCompany)
                                    {
                                        if (objCLS_DownloadCenterTemplateFields_Info != null)
                                        {
                                            objCLS_DownloadCenterTemplateFields.LogicallyDelete(objCLS_DownloadCenterTemplateFields_Info.Id);
                                        }

                                        objCLS_ScheduledTask_BAL.LogicallyDelete(objCLS_SchedulingDocument_Info.Id.ToString());

                                        SchedulingDocument.LogicallyDelete(objCLS_SchedulingDocument_Info.Id);
                                    }
                                }
                                else
                                {
                                    SchedulingCompanies.Delete(tempCompany.Id);
                                    if (documentHasOnlyOneCompany)
                                    {
                                        if (objCLS_DownloadCenterTemplateFields_Info != null)
                                        {
                                            objCLS_DownloadCenterTemplateFields.Delete(objCLS_DownloadCenterTemplateFields_Info.Id);
                                        }
                                        objCLS_ScheduledTask_BAL.Delete(objCLS_SchedulingDocument_Info.Id.ToString());
                                        SchedulingDocument.Delete(objCLS_SchedulingDocument_Info.Id);
                                    }
                                }

                                tempCompanies.Remove(tempCompany);
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
                #endregion
            }
            catch (Exception ex)
            {
                throw new Exception("NewSchedulingDocumentRecurrente: " + ex.Message);
            }
        }

        /// <summary>
        /// Refills a recurring schedule: unless the given occurrence is a reschedule, and when
        /// GetDocumentSchedulingWithOutExecuting returns nothing for its DocumentKey, SchedulingKey
        /// and ExecutionDate, a new batch of occurrences is generated through
        /// SaveSchedulingDocumentRecurrente from the stored task and schedule values.
        /// </summary>
        public void CheckPreregistrationsExist(CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            try
            {
                // Reschedule documents never trigger a refill.
                if (SchedulingDocumentInfo.RescheduledDocumentId > 0)
                {
                    return;
                }

                var tempSchedulingDocumentList = SchedulingDocument.GetDocumentSchedulingWithOutExecuting(
                    SchedulingDocumentInfo.DocumentKey, SchedulingDocumentInfo.SchedulingKey,
                    SchedulingDocumentInfo.ExecutionDate);
                // Any returned occurrence stops the refill; nothing is generated.
                if (tempSchedulingDocumentList != null && tempSchedulingDocumentList.Count() > 0)
                {
                    return;
                }

                // The task row is looked up by this occurrence's Id as a string, the key it was
                // saved under; if none is found, SaveSchedulingDocumentRecurrente fails when it
                // reads the periodicity and the error surfaces wrapped with this method's name.
                CLS_ScheduledTask_BAL objCLS_ST_BAL = new CLS_ScheduledTask_BAL("");
                CLS_ScheduledTask_Info objCLS_ST_Info =
                    objCLS_ST_BAL.GetEntityObject(SchedulingDocumentInfo.Id.ToString());

                SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDefaultDocumentTypeSchedules objCLS_DDTS_BAL =
                    new CLS_DefaultDocumentTypeSchedules_BAL("");
                SATProcessCore.EntityObjects.DownloadCenter.CLS_DefaultDocumentTypeSchedules_Info
                    objCLS_DDTS_Info =
                        objCLS_DDTS_BAL.GetEntityObjectBySchedulingKey(SchedulingDocumentInfo.SchedulingKey);

                CLS_RecalculatedValuesScheduledDocuments_Info objCLS_RVSD_Info = null;
                // Values from a default schedule stored under this key take precedence; the copy
                // is not given a SchedulingKey here, so SaveSchedulingDocumentRecurrente stores it
                // under the document's key when the key arrives empty. Otherwise the recalculated
                // values saved earlier under the key are reloaded, and are saved again only if
                // their key came back empty.
                if (objCLS_DDTS_Info != null)
                {
                    objCLS_RVSD_Info = new CLS_RecalculatedValuesScheduledDocuments_Info
                    {
                        DefaultData = objCLS_DDTS_Info.DefaultData,
                        DefaultDayOrDate = objCLS_DDTS_Info.DefaultDayOrDate,
                        DefaultDaysOfMonth = objCLS_DDTS_Info.DefaultDaysOfMonth,
                        DefaultDaysOfWeek = objCLS_DDTS_Info.DefaultDaysOfWeek,
                        DefaultExecutionTime = objCLS_DDTS_Info.DefaultExecutionTime,
                        DefaultInterval = objCLS_DDTS_Info.DefaultInterval,
                        DefaultMonthRule = objCLS_DDTS_Info.DefaultMonthRule,
                        DefaultPeriodicity = objCLS_DDTS_Info.DefaultPeriodicity,
                        DefaultRule = objCLS_DDTS_Info.DefaultRule,
                        DefaultUnitOfTime = objCLS_DDTS_Info.DefaultUnitOfTime,
                        DefaultVoucherType = objCLS_DDTS_Info.DefaultVoucherType,
                    };
                }
                else
                {
                    SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IRecalculatedValuesScheduledDocuments
                        objCLS_RVSD_BAL = new CLS_RecalculatedValuesScheduledDocuments_BAL("");
                    objCLS_RVSD_Info = objCLS_RVSD_BAL.GetEntityObjectBySchedulingKey(
                        SchedulingDocumentInfo.SchedulingKey);
                }

                // A fresh object carries the schedule into the next batch: same DocumentKey,
                // flags, execution type and SchedulingKey, status TOSTART and no Id assigned, so
                // each occurrence of the new batch is written as a new row under the existing key.
                CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info = new CLS_SchedulingDocument_Info
                {
                    DocumentKey = SchedulingDocumentInfo.DocumentKey,
                    Automatic = SchedulingDocumentInfo.Automatic,
                    Manual = SchedulingDocumentInfo.Manual,
                    ExecutionDate = SchedulingDocumentInfo.ExecutionDate,
                    ExecutionType = SchedulingDocumentInfo.ExecutionType,
                    SchedulingKey = SchedulingDocumentInfo.SchedulingKey,
                    Status = eStatus.TOSTART,
                };


                // Companies are copied without their row Ids, results or progress, so new company
                // rows are created for the new occurrences.
                if (SchedulingDocumentInfo.Companies != null && SchedulingDocumentInfo.Companies.Any())
                {
                    objCLS_SchedulingDocument_Info.Companies = new List<CLS_SchedulingCompanies_Info>();
                    foreach (var itemCompanies in SchedulingDocumentInfo.Companies)
                    {
                        SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info
                            objCLS_SchedulingCompanies_Info = new CLS_SchedulingCompanies_Info()
                            {
                                Company = itemCompanies.Company,
                                CompanyId = itemCompanies.CompanyId,
                                Rfc = itemCompanies.Rfc,
                                Status = eStatus.TOSTART
                            };

                        objCLS_SchedulingDocument_Info.Companies.Add(objCLS_SchedulingCompanies_Info);
                    }
                }

                // The ExecutionDate copied above is overwritten with each generated date inside
                // this call.
                SaveSchedulingDocumentRecurrente(objCLS_SchedulingDocument_Info,
                    objCLS_ST_Info, objCLS_RVSD_Info);
            }
            catch (Exception ex)
            {
                throw new Exception("CheckPreregistrationsExist: " + ex.Message);
            }
        }

        /// <summary>
        /// Elimina los documentos programados.
        /// </summary>
        /// <param name="SchedulingDocumentId"></param>
        public void DeleteScheduledDocuments(int SchedulingDocumentId, DateTime Date, bool deleteSequence)
        {
            // Deletes a document with its template fields, task and companies; for a recurring
            // document with deleteSequence set, it also deletes the occurrences
            // GetDocumentSchedulingWithOutExecuting returns for its key and Date. Failures while
            // deleting a document are swallowed, so only a missing document is reported to the
            // caller.
            try
            {
                SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info =
                    SchedulingDocument.GetEntityObject(SchedulingDocumentId);
                // The only case that raises an error to the caller.
                if (objCLS_SchedulingDocument_Info == null)
                {
                    throw new Exception("No se pudo encontrar el documento programado");
                }

                SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields
                    objCLS_DownloadCenterTemplateFields = new CLS_DownloadCenterTemplateFields_BAL("");
                CLS_ScheduledTask_BAL objCLS_ScheduledTask_BAL = new CLS_ScheduledTask_BAL("");

                List<CLS_SchedulingDocument_Info> docs = null;
                // With deleteSequence false, or for a non-recurring document, just this document
                // is deleted.
                if (objCLS_SchedulingDocument_Info.ExecutionType == eExecutionType.RECURRENTE & deleteSequence)
                {
                    
                    docs = SchedulingDocument.GetDocumentSchedulingWithOutExecuting(objCLS_SchedulingDocument_Info.DocumentKey, objCLS_SchedulingDocument_Info.SchedulingKey, Date);
                    if (docs == null)
                    {
                        docs = new List<CLS_SchedulingDocument_Info>();
                    }

                    // The requested document is added when the query did not return it, so it is
                    // deleted in every case.
                    if (docs.Find(x => x.Id == SchedulingDocumentId) == null)
                    {
                        docs.Add(objCLS_SchedulingDocument_Info);
                    }
                }
                else
                {
                    docs = new List<CLS_SchedulingDocument_Info>() { objCLS_SchedulingDocument_Info };
                }

                if (docs != null && docs.Count > 0)
                {
                    foreach (var doc in docs)
                    {
                        try
                        {
                            // Dependants go before the document: template fields, then the task
                            // row keyed by the document Id string, then each company, each company
                            // failure ignored on its own.
                            CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info =
                                objCLS_DownloadCenterTemplateFields.GetEntityObjectByIdDocumentoProgramado(doc.Id);
                            if (objCLS_DownloadCenterTemplateFields_Info != null)
                            {
                                objCLS_DownloadCenterTemplateFields.Delete(objCLS_DownloadCenterTemplateFields_Info.Id);
                            }

                            objCLS_ScheduledTask_BAL.Delete(doc.Id.ToString());

                            List<CLS_SchedulingCompanies_Info> schedulingCompaniesBySchedulingDocumentId =
                                SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(doc.Id);
                            if (schedulingCompaniesBySchedulingDocumentId != null && schedulingCompaniesBySchedulingDocumentId.Count > 0)
                            {
                                foreach (var tempCompany in schedulingCompaniesBySchedulingDocumentId)

                                {
                                    try
                                    {
                                        SchedulingCompanies.Delete(tempCompany.Id);
                                    }
                                    catch { }
                                }
                            }

                            SchedulingDocument.Delete(doc.Id);

                            // The remote copy is removed synchronously, only for the requested
                            // document, and only when it ended in DOWNLOAD_ERROR and was marked as
                            // sent to the service; the other occurrences of a sequence are not
                            // touched remotely.
                            if (SchedulingDocumentId == doc.Id && doc.Status == eStatus.DOWNLOAD_ERROR && doc.SentToWS)
                            {
                                DeleteWSScheduledDocument(doc.Id, doc.SchedulingKey, Date);
                            }
                        }
                        catch { }
                    }
                }



            }
            catch (Exception ex)
            {
                throw new Exception("DeleteScheduledDocuments: " + ex.Message);
            }
        }


        /// <summary>
        /// Obtiene la información del CLS_DownloadCenterTemplateFields_Info.
        /// </summary>
        /// <param name="DocumentKey"></param>
        /// <param name="DocumentTypeSchedulesInfo"></param>
        /// <param name="CurrentDate"></param>
        /// <returns></returns>
        public SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info GetDataDownloadCenterTemplateFieldsInfo(string DocumentKey, SATProcessCore.EntityObjects.DownloadCenter.CLS_RecalculatedValuesScheduledDocuments_Info DocumentTypeSchedulesInfo, DateTime CurrentDate)
        {
            // Builds the template fields that set what a download covers, relative to CurrentDate.
            // Only CD_METADATOS, CD_CFDI, CD_VERIFICACION_CANCELADOS and CD_VISORES produce an
            // object; every other type returns null, and the callers then save no template row.
            try
            {
                int intervalo = 0;
                DateTime fechaInicial = DateTime.MinValue;
                DateTime fechaFinal = DateTime.MinValue;
                SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info objCLS_DTF_Info = null;
                // Parsing is case-insensitive and also accepts numeric strings; a key that is
                // neither a member name nor a number throws ArgumentException, reported with this
                // method's prefix.
                SATProcessCore.EntityObjects.Enums.eDocumentType eDocumentoTipo = (SATProcessCore.EntityObjects.Enums.eDocumentType)Enum.Parse(typeof(SATProcessCore.EntityObjects.Enums.eDocumentType), DocumentKey, true);

                switch (eDocumentoTipo)
                {
                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_METADATOS:
                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_CFDI:
                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_VERIFICACION_CANCELADOS:
                        // These types require a positive interval and a non-empty rule and unit;
                        // the rule is only validated, while the range comes from the unit and
                        // interval. A null DocumentTypeSchedulesInfo fails here with a
                        // NullReferenceException.
                        intervalo = DocumentTypeSchedulesInfo.DefaultInterval;
                        if (intervalo <= 0)
                        {
                            throw new Exception("Debe seleccionar el intervalo.");
                        }

                        if (string.IsNullOrWhiteSpace(DocumentTypeSchedulesInfo.DefaultRule))
                        {
                            throw new Exception("Debe seleccionar la regla del intervalo de tiempo.");
                        }

                        if (string.IsNullOrWhiteSpace(DocumentTypeSchedulesInfo.DefaultUnitOfTime))
                        {
                            throw new Exception("Debe seleccionar la unidad de tiempo.");
                        }

                        // Generic range, e.g. unit Mes(es) and interval 3 gives the first day of
                        // the month three months back through the last second of the previous
                        // month.
                        GetDateRange(CurrentDate, DocumentTypeSchedulesInfo.DefaultUnitOfTime, intervalo,
                            ref fechaInicial, ref fechaFinal);

                        if (eDocumentoTipo == SATProcessCore.EntityObjects.Enums.eDocumentType.CD_VERIFICACION_CANCELADOS)
                        {

                            // Cancellation checks end at the last second of the day before
                            // CurrentDate instead of at the end of the previous month or year.
                            // With Mes(es) and interval 2 the range runs from the first day of two
                            // months back to yesterday 23:59:59. Dia(s) and Semana(s) keep the
                            // generic range.
                            switch (DocumentTypeSchedulesInfo.DefaultUnitOfTime.ToUpper())
                            {
                                case "MES(ES)":
                                    fechaFinal = CurrentDate.Date.AddSeconds(-1);
                                    break;

                                case "AÑO(S)":

                                    // Validación de mayo, para solicitar el fin de año desde enero
                                    // El servicio de cancelados solo deja descargar del 1 de enero a la fecha actual, pues el resto del año que está pasado el estado no cambia.
                                    if (CurrentDate.Month >= 5 && intervalo == 1)
                                    {
                                        // With CurrentDate in July and interval 1 the range is 1
                                        // January of the current year to yesterday; in March it
                                        // keeps the generic start, 1 January of the previous year,
                                        // and still ends yesterday. Intervals above 1 always keep
                                        // the generic start.
                                        fechaInicial = new DateTime(CurrentDate.Year, 1, 1);
                                    }
                                    fechaFinal = CurrentDate.Date.AddSeconds(-1);
                                    break;
                            }
                        }

                        // TipoComprobante is copied as given; SendRequest and SendCheckRequests
                        // later read it back and fall back to 2 when it is blank.
                        objCLS_DTF_Info = new SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info()
                        {
                            FechaInicial = fechaInicial,
                            FechaFinal = fechaFinal,
                            TipoComprobante = DocumentTypeSchedulesInfo.DefaultVoucherType
                        };

                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_VISORES:
                        intervalo = DocumentTypeSchedulesInfo.DefaultInterval;
                        if (intervalo <= 0)
                        {
                            throw new Exception("Debe seleccionar el intervalo.");
                        }

                        if (string.IsNullOrWhiteSpace(DocumentTypeSchedulesInfo.DefaultRule))
                        {
                            throw new Exception("Debe seleccionar la regla del intervalo de tiempo.");
                        }

                        if (string.IsNullOrWhiteSpace(DocumentTypeSchedulesInfo.DefaultUnitOfTime))
                        {
                            throw new Exception("Debe seleccionar la unidad de tiempo.");
                        }

                        // Ejercicio lists interval years counting back from the current one,
                        // joined by semicolons, e.g. interval 3 in year Y gives "Y;Y-1;Y-2".
                        var year1 = CurrentDate.Year;
                        var year2 = CurrentDate.Year - (intervalo - 1);
                        var anios = new List<int>();

                        for (int year = year1; year >= year2; year--)
                        {
                            if (!anios.Contains(year))
                                anios.Add(year);
                        }

                        string ejercicio = string.Join(";", anios);

                        objCLS_DTF_Info = new SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info()
                        {
                            Ejercicio = ejercicio
                        };

                        break;

                    // These document types store no template fields; returning null makes the
                    // callers skip the template save.
                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_SITUACION_FISCAL:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_OPINION_DE_CUMPLIMIENTO:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_REPS:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_RETENCIONES:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_DECLARACION_ANUAL:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_DECLARACION_PROVISIONAL:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_DECLARACION_MENSUAL:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_DECLARACION_RIF:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_DEVOLUCIONES:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_CONTABILIDAD_ELECTRONICA:
                        break;

                    case SATProcessCore.EntityObjects.Enums.eDocumentType.CD_ACUSE_DE_CANCELACION:
                        break;

                    default:
                        objCLS_DTF_Info = null;
                        break;
                }

                // DocumentKey is stamped exactly as passed in, not in the parsed enum spelling.
                if (objCLS_DTF_Info != null)
                {
                    objCLS_DTF_Info.DocumentKey = DocumentKey;
                }

                return objCLS_DTF_Info;
            }
            catch (Exception ex)
            {
                throw new Exception("GetDataDownloadCenterTemplateFieldsInfo: " + ex.Message);
            }
        }

        /// <summary>
        /// Rango de fechas de busqueda.
        /// </summary>
        /// <param name="CurrentDate"></param>
        /// <param name="UnidadTiempo"></param>
        /// <param name="Intervalo"></param>
        /// <param name="FechaInicial"></param>
        /// <param name="FechaFinal"></param>
        public void GetDateRange(DateTime CurrentDate, string UnidadTiempo, int Intervalo, ref DateTime FechaInicial, ref DateTime FechaFinal)
        {
            // Upper-cases the unit and dispatches on DIA(S), SEMANA(S), MES(ES) and AÑO(S). Any
            // other unit leaves both ref dates as the caller passed them, usually MinValue; a null
            // unit throws and is reported with the "GetStartDate:" prefix.
            try
            {
                switch (UnidadTiempo.ToUpper())
                {
                    case "DIA(S)":
                        CalculateDatesByDaysAgo(CurrentDate, Intervalo, ref FechaInicial, ref FechaFinal);
                        break;
                    case "SEMANA(S)":
                        CalculateDatesByWeeksAgo(CurrentDate, Intervalo, ref FechaInicial, ref FechaFinal);
                        break;
                    case "MES(ES)":
                        CalculateDatesByMonthsAgo(CurrentDate, Intervalo, ref FechaInicial, ref FechaFinal);
                        break;
                    case "AÑO(S)":
                        CalculateDatesByYearsAgo(CurrentDate, Intervalo, ref FechaInicial, ref FechaFinal);
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetStartDate: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene rango de fechas en dias por defecto.
        /// </summary>
        /// <param name="CurrentDate"></param>
        /// <param name="DaysBack"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        public void CalculateDatesByDaysAgo(DateTime CurrentDate, int DaysBack, ref DateTime StartDate, ref DateTime EndDate)
        {
            try
            {
                // The range ends yesterday, so today is never included. DaysBack 3 on the 10th
                // gives the 7th at 00:00:00 to the 9th at 23:59:59; DaysBack 0 would give a start
                // (today) after the end (yesterday).
                StartDate = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day).AddDays(-DaysBack);
                EndDate = new DateTime(CurrentDate.Year, CurrentDate.Month, CurrentDate.Day, 23, 59, 59).AddDays(-1);
            }
            catch (Exception ex)
            {
                throw new Exception("CalculateDatesByDaysAgo: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene rango de fechas en semanas por defecto.
        /// </summary>
        /// <param name="CurrentDate"></param>
        /// <param name="WeeksBack"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        public void CalculateDatesByWeeksAgo(DateTime CurrentDate, int WeeksBack, ref DateTime StartDate, ref DateTime EndDate)
        {
            try
            {
                // DayOfWeek counts Sunday as 0, so subtracting it lands on this week's Sunday and
                // each further 7 days goes one full week back. On a Wednesday with WeeksBack 1,
                // the start is ten days back, the previous Sunday at 00:00:00, and the end four
                // days back, the Saturday just before this week, at 23:59:59. On a Sunday with
                // WeeksBack 1 the range is the seven days ending yesterday.
                StartDate = CurrentDate.AddDays(-((7 * WeeksBack) + (int)CurrentDate.DayOfWeek));
                StartDate = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0);
                EndDate = CurrentDate.AddDays(-((int)CurrentDate.DayOfWeek + 1));
                EndDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);
            }
            catch (Exception ex)
            {
                throw new Exception("CalculateDatesByWeeksAgo: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene rango de fechas en meses por defecto.
        /// </summary>
        /// <param name="CurrentDate"></param>
        /// <param name="MonthsBack"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        public void CalculateDatesByMonthsAgo(DateTime CurrentDate, int MonthsBack, ref DateTime StartDate, ref DateTime EndDate)
        {
            try
            {
                // The start is the first of the current month moved back MonthsBack months; the
                // end is the last second of the previous month, reached by taking its last day,
                // adding a day and stepping back one second. MonthsBack 2 in May gives 1 March
                // 00:00:00 to 30 April 23:59:59.
                StartDate = new DateTime(CurrentDate.Year, CurrentDate.Month, 1).AddMonths(-MonthsBack);
                DateTime aux = new DateTime(CurrentDate.Year, CurrentDate.Month, 1).AddMonths(-1);
                EndDate = new DateTime(aux.Year, aux.Month, DateTime.DaysInMonth(aux.Year, aux.Month)).AddDays(1).AddSeconds(-1);
            }

            catch (Exception ex)
            {
                throw new Exception("CalculateDatesByMonthsAgo: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene rango de fechas en años por defecto.
        /// </summary>
        /// <param name="CurrentDate"></param>
        /// <param name="YearsBack"></param>
        /// <param name="StartDate"></param>
        /// <param name="EndDate"></param>
        public static void CalculateDatesByYearsAgo(DateTime CurrentDate, int YearsBack, ref DateTime StartDate, ref DateTime EndDate)
        {
            try
            {
                // Whole calendar years ending with the previous year: YearsBack 2 covers 1 January
                // two years back through 31 December 23:59:59 of last year. This is the only
                // static method here; GetDateRange calls it the same way as the others.
                StartDate = new DateTime(CurrentDate.Year, 1, 1).AddYears(-YearsBack);
                EndDate = new DateTime(CurrentDate.Year, 12, 31, 23, 59, 59).AddYears(-1);
            }
            catch (Exception ex)
            {
                throw new Exception("CalculateDatesByYearsAgo: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene la lista de los documentos programados.
        /// </summary>
        /// <returns></returns>
        public List<CLS_SchedulingDocument_Info> GetSchedulingDocuments()
        {
            try
            {
                // Loads the documents the store returns for the current date and attaches each
                // one's company rows; a document with no company rows keeps whatever Companies the
                // store filled in, and a null store result is returned as null.
                List<CLS_SchedulingDocument_Info> objCLS_SchedulingDocument_Info_List = SchedulingDocument.GetDocumentSchedulingByCurrentDate();
                if (objCLS_SchedulingDocument_Info_List != null)
                {
                    if (objCLS_SchedulingDocument_Info_List.Count() > 0)
                    {
                        foreach (CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info in objCLS_SchedulingDocument_Info_List)
                        {
                            List<CLS_SchedulingCompanies_Info> companiesByDocument = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                            if (companiesByDocument == null)
                            {
                                continue;
                            }

                            if (companiesByDocument.Count() <= 0)
                            {
                                continue;
                            }

                            objCLS_SchedulingDocument_Info.Companies = companiesByDocument;
                        }
                    }
                }

                return objCLS_SchedulingDocument_Info_List;
            }
            catch (Exception ex)
            {
                throw new Exception("GetSchedulingDocuments: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene la lista de los documentos programados de Verificación de Cancelados.
        /// </summary>
        /// <returns></returns>
        public List<CLS_SchedulingDocument_Info> GetSchedulingDocumentsVerificationCancellations()
        {
            try
            {
                // Only documents still in TOSTART are kept; the null-conditional calls turn a null
                // store result into a null return.
                List<CLS_SchedulingDocument_Info> objCLS_SchedulingDocument_Info_List =
                    SchedulingDocument.GetDocumentSchedulingVerificationCancellationsByCurrentDate()?
                        .FindAll(x => x.Status == eStatus.TOSTART)?
                        .ToList();
                if (objCLS_SchedulingDocument_Info_List != null)
                {
                    if (objCLS_SchedulingDocument_Info_List.Count() > 0)
                    {
                        foreach (CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info in
                            objCLS_SchedulingDocument_Info_List)
                        {
                            List<CLS_SchedulingCompanies_Info> companiesByDocument =
                                SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                            if (companiesByDocument == null)
                            {
                                continue;
                            }

                            if (companiesByDocument.Count() <= 0)
                            {
                                continue;
                            }

                            objCLS_SchedulingDocument_Info.Companies = companiesByDocument;
                        }
                    }
                }

                return objCLS_SchedulingDocument_Info_List;
            }
            catch (Exception ex)
            {
                throw new Exception("GetSchedulingDocumentsVerificationCancellations: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene la lista de los documentos programados de Verificación de Cancelados entre un rango de fechas.
        /// </summary>
        /// <returns></returns>
        public List<CLS_SchedulingDocument_Info> GetSchedulingDocumentsVerificationCancellations(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Unlike the parameterless overload, no status filter is applied to the range
                // query.
                List<CLS_SchedulingDocument_Info> objCLS_SchedulingDocument_Info_List = SchedulingDocument.GetDocumentSchedulingVerificationCancellationsByDateRange(startDate, endDate);
                if (objCLS_SchedulingDocument_Info_List != null)
                {
                    if (objCLS_SchedulingDocument_Info_List.Count() > 0)
                    {
                        foreach (CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info in objCLS_SchedulingDocument_Info_List)
                        {
                            List<CLS_SchedulingCompanies_Info> companiesByDocument = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                            if (companiesByDocument == null)
                            {
                                continue;
                            }

                            if (companiesByDocument.Count() <= 0)
                            {
                                continue;
                            }

                            objCLS_SchedulingDocument_Info.Companies = companiesByDocument;
                        }
                    }
                }

                return objCLS_SchedulingDocument_Info_List;
            }
            catch (Exception ex)
            {
                throw new Exception("GetSchedulingDocumentsVerificationCancellations: " + ex.Message);
            }
        }

        public CLS_SchedulingDocument_Info GetScheduledDocument(int documentId)
        {
            try
            {
                // An unknown Id returns null, but a found document with no company rows is
                // reported as an error.
                CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info =
                       SchedulingDocument.GetEntityObject(documentId);
                if (objCLS_SchedulingDocument_Info != null)
                {
                    var companiesByDocument =
                        SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                    if (companiesByDocument == null || !companiesByDocument.Any())
                    {
                        throw new Exception("La lista de empresas no puede estar vacia");
                    }

                    objCLS_SchedulingDocument_Info.Companies = companiesByDocument;
                }

                return objCLS_SchedulingDocument_Info;
            }
            catch (Exception ex)
            {
                throw new Exception("GetScheduledDocument: " + ex.Message);
            }
        }

        public CLS_SchedulingDocument_Info GetRescheduledDocument(int parentScheduledDocumentId)
        {
            try
            {
                // Looks up the reschedule created from the given document; the same company rule
                // as GetScheduledDocument applies.
                CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info =
                       SchedulingDocument.GetRescheduledDocumentByScheduledDocumentID(parentScheduledDocumentId);
                if (objCLS_SchedulingDocument_Info != null)
                {
                    var companiesByDocument =
                        SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                    if (companiesByDocument == null || !companiesByDocument.Any())
                    {
                        throw new Exception("La lista de empresas no puede estar vacia");
                    }

                    objCLS_SchedulingDocument_Info.Companies = companiesByDocument;
                }

                return objCLS_SchedulingDocument_Info;
            }
            catch (Exception ex)
            {
                throw new Exception("GetRescheduledDocument: " + ex.Message);
            }
        }

        /// <summary>
        /// Obtiene la lista de todos los documentos programados.
        /// </summary>
        /// <returns></returns>
        public List<CLS_SchedulingDocument_Info> GetAllScheduledDocuments()
        {
            try
            {
                // Loads every document from the store and attaches company rows the same way as
                // the other list methods.
                List<CLS_SchedulingDocument_Info> objCLS_SchedulingDocument_Info_List = SchedulingDocument.GetEntityObjects();
                if (objCLS_SchedulingDocument_Info_List != null)
                {
                    if (objCLS_SchedulingDocument_Info_List.Count() > 0)
                    {
                        foreach (CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info in objCLS_SchedulingDocument_Info_List)
                        {
                            List<CLS_SchedulingCompanies_Info> companiesByDocument = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                            if (companiesByDocument == null)
                            {
                                continue;
                            }

                            if (companiesByDocument.Count() <= 0)
                            {
                                continue;
                            }

                            objCLS_SchedulingDocument_Info.Companies = companiesByDocument;
                        }
                    }
                }

                return objCLS_SchedulingDocument_Info_List;
            }
            catch (Exception ex)
            {
                throw new Exception("GetAllScheduledDocuments: " + ex.Message);
            }
        }

        /// <summary>
        /// Reintento para las descargas fallidas.
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public int RetryDocumentDownload(int Id, bool IsCentral)
        {
            // Puts an unfinished document back in progress, resets the companies that can be
            // retried, and saves it in place. Returns 0 for a finished document, -1 when no
            // company that was in DOWNLOAD_ERROR ends up reset, and otherwise the document Id.
            try
            {
                CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info = SchedulingDocument.GetEntityObject(Id);
                if (objCLS_SchedulingDocument_Info == null)
                {
                    throw new Exception("Error al reintentar la descarga.");
                }

                if (objCLS_SchedulingDocument_Info.Status == eStatus.FINISHED)
                {
                    return 0;
                }

                // These changes are made in memory on the loaded document and persisted by the
                // save at the end.
                objCLS_SchedulingDocument_Info.ExecutionDate = SATProcessCore.Global.Funciones.GetDateTimeNow();
                objCLS_SchedulingDocument_Info.Result = string.Empty;
                objCLS_SchedulingDocument_Info.Status = eStatus.INPROGRESS;
                objCLS_SchedulingDocument_Info.DownloadStatus = eStatus.TOSTART;
                objCLS_SchedulingDocument_Info.VerificationStatus = eStatus.TOSTART;
                objCLS_SchedulingDocument_Info.Information = LORVAVEX.PROCNASA.Funciones.GetEnumDescription(eStatus.RETRY);

                var tempCompanies = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(Id);
                CLS_SolicitudUsuario_BAL objCLS_SolicitudUsuario_BAL = null;
                SATProcessCore.EntityObjects.Enums.eDocumentType eDocumentoTipo = (SATProcessCore.EntityObjects.Enums.eDocumentType)Enum.Parse(typeof(SATProcessCore.EntityObjects.Enums.eDocumentType), objCLS_SchedulingDocument_Info.DocumentKey, true);

                // Only CFDI documents need the user-request store, to retry their stopped
                // requests.
                if (eDocumentoTipo == SATProcessCore.EntityObjects.Enums.eDocumentType.CD_CFDI)
                {
                    objCLS_SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL(ConnectionString);
                }

                List<CLS_SchedulingCompanies_Info> tempReSchedulingCompanies = new List<CLS_SchedulingCompanies_Info>();
                // Snapshot of the companies in DOWNLOAD_ERROR before any is reset, compared after
                // the loop.
                tempReSchedulingCompanies.AddRange(tempCompanies.FindAll(x => x.Status == eStatus.DOWNLOAD_ERROR));

                foreach (var company in tempCompanies)
                {
                    try
                    {
                        if (company.Status == eStatus.FINISHED)
                        {
                            continue;
                        }

                        // An errored CFDI company is reset only if it has stopped (Detenido)
                        // requests for this document and at least one retry does not report
                        // discarded requests, a retry that throws included. With no such requests,
                        // or when every retry response contains the discarded text, it keeps
                        // DOWNLOAD_ERROR. Other unfinished companies, and all unfinished companies
                        // of other document types, are reset unconditionally.
                        if (eDocumentoTipo == SATProcessCore.EntityObjects.Enums.eDocumentType.CD_CFDI && objCLS_SolicitudUsuario_BAL != null &&
                            company.Status == eStatus.DOWNLOAD_ERROR)
                        { //Only Retry cfdis that give a status error reconcile
                            // IsCentral picks the project source: the default permissions
                            // instance, or the one built for eSourceData.ABCP. A project not found
                            // there leaves the company untouched.
                            var project = (IsCentral
                                ? SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance()
                                : SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.eSourceData.ABCP)).GetProjectById(company.CompanyId, "");

                            if (project == null)
                            {
                                continue;
                            }
                            var tempBitacoraSolicitudCFDI = objCLS_SolicitudUsuario_BAL
                                .GetUserRequestsBySheduledDocument(objCLS_SchedulingDocument_Info.Id, project.Id)
                                .FindAll(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.Detenido);
                            if (!tempBitacoraSolicitudCFDI.Any())
                            {
                                continue;
                            }

                            var number = 0;
                            foreach (var iBitacoraSolicitudCFDI in tempBitacoraSolicitudCFDI)
                            {
                                try
                                {
                                    var solicitudUpdate = objCLS_SolicitudUsuario_BAL.ReintentarSolicitud(iBitacoraSolicitudCFDI.IdInterno, company.CompanyId, IsCentral);
                                    if (solicitudUpdate.Contains("Solicitudes [CFDI] descartadas:"))
                                    {
                                        number++;
                                    }
                                }
                                catch { }
                            }

                            if (number == tempBitacoraSolicitudCFDI.Count())
                            {
                                continue;
                            }
                        }

                        company.Status = eStatus.INPROGRESS;
                        company.DownloadStatus = eStatus.TOSTART;
                        company.VerificationStatus = eStatus.TOSTART;
                        company.Result = string.Empty;
                        company.Information = LORVAVEX.PROCNASA.Funciones.GetEnumDescription(eStatus.RESCHEDULE);
                    }
                    catch { }
                }

                // If no errored company was reset the error count is unchanged and -1 is returned
                // without saving. With two errored CFDI companies and one retried, 1 remains
                // against 2 in the snapshot and the save goes ahead. A document with no company in
                // DOWNLOAD_ERROR gives 0 against 0 and also returns -1, even when other companies
                // were reset above.
                if (tempCompanies.Count(x => x.Status == eStatus.DOWNLOAD_ERROR) ==
                    tempReSchedulingCompanies.Count())
                {
                    return -1;
                }

                objCLS_SchedulingDocument_Info.Companies = tempCompanies;

                // The loaded document still has its Id, so SaveSchedulingDocument returns that Id
                // and the company rows are saved with their own Ids.
                int newSchedulingDocumentId = SaveSchedulingDocument(objCLS_SchedulingDocument_Info);

                return newSchedulingDocumentId;
            }
            catch (Exception ex)
            {
                throw new Exception("RetryDocumentDownload: " + ex.Message);
            }
        }

        /// <summary>
        /// Reagenda las descargas de los documentos.
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ExecutionDate"></param>
        /// <returns></returns>
        public int RescheduleDownload(int Id, DateTime ExecutionDate)
        {
            // Copies an unfinished document, with all its unfinished companies, to a new execution
            // date, links the copy to the original through RescheduledDocumentId, marks the
            // original RESCHEDULE, duplicates its template fields and recurring task, and sends a
            // notification. A document is rescheduled at most once: it fails when it is itself a
            // reschedule or already has one. Returns 0 when the document or all of its companies
            // are finished.
            CLS_Notifications_BAL objCLS_Notifications_BAL = null;
            CLS_StartProcess_Info objCLS_StartProcess_Info = null;
            CLS_ResultadoProceso_Info objCLS_ResultadoProceso_Info = null;
            try
            {
                objCLS_Notifications_BAL = new CLS_Notifications_BAL();
                if (!string.IsNullOrWhiteSpace(ConnectionString))
                {
                    objCLS_Notifications_BAL.ConnectionString = ConnectionString;
                }
                // The notification process starts before any check; it is ended in finally only
                // when the reschedule succeeded.
                objCLS_StartProcess_Info = objCLS_Notifications_BAL.StartProcess();
                objCLS_ResultadoProceso_Info = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_RESCHEDULING");

                CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info = SchedulingDocument.GetEntityObject(Id);
                if (objCLS_SchedulingDocument_Info == null)
                {
                    throw new Exception("Error al reagendar la descarga.");
                }

                if (objCLS_SchedulingDocument_Info.Status == eStatus.FINISHED)
                {
                    return 0;
                }

                var docRescheduled = SchedulingDocument.GetRescheduledDocumentByScheduledDocumentID(Id);
                if (objCLS_SchedulingDocument_Info.RescheduledDocumentId > 0 || docRescheduled != null)
                {
                    throw new Exception("El documento no se puede reagendar mas de una vez.");
                }

                // The original execution date is captured before the object is turned into the
                // copy below.
                objCLS_ResultadoProceso_Info.Data5 = objCLS_SchedulingDocument_Info.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                // Zeroing the Id and clearing SchedulingKey make SaveSchedulingDocument write a
                // new document under a newly generated key instead of returning the original Id.
                objCLS_SchedulingDocument_Info.Id = 0;
                objCLS_SchedulingDocument_Info.ExecutionDate = ExecutionDate;
                objCLS_SchedulingDocument_Info.Result = string.Empty;
                objCLS_SchedulingDocument_Info.Status = eStatus.TOSTART;
                objCLS_SchedulingDocument_Info.DownloadStatus = eStatus.TOSTART;
                objCLS_SchedulingDocument_Info.VerificationStatus = eStatus.TOSTART;
                objCLS_SchedulingDocument_Info.Information = "Documento de reagenda";
                objCLS_SchedulingDocument_Info.RescheduledDocumentId = Id;
                objCLS_SchedulingDocument_Info.SchedulingKey = string.Empty;

                var list = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(Id);
                // Finished companies are not carried over; when none remains, 0 is returned before
                // anything is saved and no notification is sent.
                list.RemoveAll(x => x.Status == eStatus.FINISHED);
                if (list.Count == 0)
                {
                    return 0;
                }

                System.Text.StringBuilder strProjects = new System.Text.StringBuilder();
                foreach (var schedulingCompany in list)
                {
                    if (schedulingCompany.Status != eStatus.FINISHED)
                    {
                        // Company Id 0 so the rows are saved for the new document rather than
                        // reusing the original's rows; the same names fill the HTML list in the
                        // message.
                        schedulingCompany.Id = 0;
                        schedulingCompany.Status = eStatus.TOSTART;
                        schedulingCompany.DownloadStatus = eStatus.TOSTART;
                        schedulingCompany.VerificationStatus = eStatus.TOSTART;
                        schedulingCompany.Result = string.Empty;
                        schedulingCompany.StartDate = DateTime.MinValue;
                        schedulingCompany.EndDate = DateTime.MinValue;
                        schedulingCompany.Information = LORVAVEX.PROCNASA.Funciones.GetEnumDescription(eStatus.RESCHEDULE);
                        strProjects.AppendFormat("<li>{0}</li>", schedulingCompany.Company);
                    }
                }

                objCLS_SchedulingDocument_Info.Companies = list;

                int schedulingDocumentId = SaveSchedulingDocument(objCLS_SchedulingDocument_Info);

                if (schedulingDocumentId > 0)
                {
                    // The original is only marked and annotated once the copy has been saved.
                    SchedulingDocument.UpdateStatus(Id, eStatus.RESCHEDULE);
                    SchedulingDocument.UpdateInformationById(Id, "Documento reagendado");

                    string tempStrTranslate = string.Empty;
                    SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields objCLS_DownloadCenterTemplateFields = new CLS_DownloadCenterTemplateFields_BAL(ConnectionString);
                    SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info = objCLS_DownloadCenterTemplateFields.GetEntityObjectByIdDocumentoProgramado(Id);
                    if (objCLS_DownloadCenterTemplateFields_Info != null)
                    {
                        // The template row is duplicated for the new document with Id 0; its range
                        // is copied unchanged, not recomputed for the new date.
                        objCLS_DownloadCenterTemplateFields_Info.Id = 0;

                        if (objCLS_DownloadCenterTemplateFields_Info.FechaInicial != DateTime.MinValue &&
                            objCLS_DownloadCenterTemplateFields_Info.FechaFinal != DateTime.MinValue)
                        {
                            objCLS_ResultadoProceso_Info.Data3 = objCLS_DownloadCenterTemplateFields_Info.FechaInicial.ToString("dd-MM-yyy");
                            objCLS_ResultadoProceso_Info.Data4 = objCLS_DownloadCenterTemplateFields_Info.FechaFinal.ToString("dd-MM-yyy");
                            tempStrTranslate = "Período de descarga del [DATA3] al [DATA4].";
                        }

                        objCLS_DownloadCenterTemplateFields_Info.IdDocumentoProgramado = schedulingDocumentId;
                        objCLS_DownloadCenterTemplateFields.Save(objCLS_DownloadCenterTemplateFields_Info);
                    }

                    // Only recurring documents have a task row keyed by document Id; a copy keyed
                    // by the new Id is saved so the reschedule has its own task.
                    if (objCLS_SchedulingDocument_Info.ExecutionType == eExecutionType.RECURRENTE)
                    {
                        CLS_ScheduledTask_BAL objCLS_ST_BAL = new CLS_ScheduledTask_BAL(ConnectionString);
                        CLS_ScheduledTask_Info objCLS_ST_Info = objCLS_ST_BAL.GetEntityObject(Id.ToString());
                        if (objCLS_ST_Info != null)
                        {
                            objCLS_ST_Info.Id = 0;
                            objCLS_ST_Info.Key = schedulingDocumentId.ToString();
                            objCLS_ST_Info.TaskKey = objCLS_SchedulingDocument_Info.DocumentKey;
                            objCLS_ST_BAL.Save(objCLS_ST_Info);
                        }
                    }

                    SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType
                        objCLS_DocumentType_BAL = new CLS_DocumentType_BAL(ConnectionString);
                    SATProcessCore.EntityObjects.DownloadCenter.CLS_DocumentType_Info
                        objCLS_DocumentType_Info =
                            objCLS_DocumentType_BAL.GetEntityObjectByDocumentKey(objCLS_SchedulingDocument_Info
                                .DocumentKey);
                    if (objCLS_DocumentType_Info != null)
                    {
                        objCLS_ResultadoProceso_Info.Data0 = objCLS_DocumentType_Info.Name;
                    }

                    objCLS_ResultadoProceso_Info.Caption = "Reagenda de descarga " + objCLS_ResultadoProceso_Info.Data0;
                    objCLS_ResultadoProceso_Info.Data1 = objCLS_SchedulingDocument_Info.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                    // The [DATA0], [DATA1], [DATA5] and, when a range exists, [DATA3] and [DATA4]
                    // tokens name the Data fields filled above.
                    objCLS_ResultadoProceso_Info.Description = "Estimado usuario se ha reagendado la descarga de [DATA0] que estaba programado el día [DATA5], el siguiente intento se realizara el [DATA1].<br/>" + tempStrTranslate;

                    if (strProjects.Length > 0)
                    {
                        objCLS_ResultadoProceso_Info.Description = objCLS_ResultadoProceso_Info.Description +
                            "<br/><ul align=\"left\"><h4 style=\"margin-left:5%\">Empresas</h4>" +
                            strProjects.ToString() + "</ul><br/>";
                    }

                    // Only this flag lets the finally block end the notification process.
                    objCLS_ResultadoProceso_Info.SuccessExecution = true;
                }

                return schedulingDocumentId;
            }
            catch (Exception ex)
            {
                objCLS_ResultadoProceso_Info.Description = ex.Message;
                objCLS_ResultadoProceso_Info.SuccessExecution = false;

                throw new Exception("RescheduleDownload: " + ex.Message);
            }
            finally
            {
                if (objCLS_Notifications_BAL != null && objCLS_ResultadoProceso_Info != null && objCLS_ResultadoProceso_Info.SuccessExecution)
                {
                    objCLS_Notifications_BAL.EndProcess(objCLS_StartProcess_Info, objCLS_ResultadoProceso_Info, true);
                }
            }
        }

        /// <summary>
        /// Reagenda las descargas de las solicitudes de una companía.
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="ExecutionDate"></param>
        /// <returns></returns>
        public int RescheduleDownload(int Id, DateTime ExecutionDate, int CompanyId, bool SendEmail)
        {
            // Reschedules a single company of a document. The first call for a document creates a
            // reschedule holding only that company; later calls find that reschedule and add their
            // company to it, so companies rescheduled one by one end up on one copy. The
            // notification is optional; once it is sent the original Id is marked sent, and
            // further calls for it return 0 at the IsSent check.
            CLS_Notifications_BAL objCLS_Notifications_BAL = null;
            CLS_StartProcess_Info objCLS_StartProcess_Info = null;
            CLS_ResultadoProceso_Info objCLS_ResultadoProceso_Info = null;
            CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info = null;
            try
            {
                // Checked against the original document Id, the same Id that finally marks as
                // sent.
                var sent = SchedulingDocument.IsSent(Id);
                if (sent)
                {
                    return 0;
                }

                if (SendEmail)
                {
                    objCLS_Notifications_BAL = new CLS_Notifications_BAL();
                    objCLS_StartProcess_Info = objCLS_Notifications_BAL.StartProcess();
                    objCLS_ResultadoProceso_Info = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_RESCHEDULING");
                }

                // When a reschedule already exists the work goes onto it; otherwise onto the
                // original.
                var objCLS_SchedulingDocument_Info2 = SchedulingDocument.GetRescheduledDocumentByScheduledDocumentID(Id);
                objCLS_SchedulingDocument_Info = objCLS_SchedulingDocument_Info2 != null
                    ? objCLS_SchedulingDocument_Info2
                    : SchedulingDocument.GetEntityObject(Id);

                if (objCLS_SchedulingDocument_Info == null)
                {
                    throw new Exception("Error al reagendar la descarga.");
                }

                if (objCLS_SchedulingDocument_Info.Status == eStatus.FINISHED)
                {
                    return 0;
                }

                int programacionId = 0;
                
                // True only for an original with no reschedule yet. An existing reschedule carries
                // the original's Id here, and an Id that is itself a reschedule also goes to the
                // else branch, where its own row is extended.
                if (objCLS_SchedulingDocument_Info.RescheduledDocumentId <= 0)
                {

                    objCLS_SchedulingDocument_Info.Id = 0;
                    objCLS_SchedulingDocument_Info.ExecutionDate = ExecutionDate;
                    objCLS_SchedulingDocument_Info.Result = string.Empty;
                    objCLS_SchedulingDocument_Info.Status = eStatus.TOSTART;
                    objCLS_SchedulingDocument_Info.DownloadStatus = eStatus.TOSTART;
                    objCLS_SchedulingDocument_Info.VerificationStatus = eStatus.TOSTART;
                    objCLS_SchedulingDocument_Info.Information = "Documento de reagenda";
                    objCLS_SchedulingDocument_Info.RescheduledDocumentId = Id;
                    objCLS_SchedulingDocument_Info.SchedulingKey = string.Empty;


                    // Only this company is carried into the new document.
                    var schedulingCompany = SchedulingCompanies.GetEntityObject(Id, CompanyId);
                    if (schedulingCompany.Status != eStatus.FINISHED)
                    {

                        schedulingCompany.Id = 0;
                        schedulingCompany.Status = eStatus.TOSTART;
                        schedulingCompany.DownloadStatus = eStatus.TOSTART;
                        schedulingCompany.VerificationStatus = eStatus.TOSTART;
                        schedulingCompany.Result = string.Empty;
                        schedulingCompany.StartDate = DateTime.MinValue;
                        schedulingCompany.EndDate = DateTime.MinValue;
                        schedulingCompany.Information = "Se reagendaron las solicitudes.";
                        objCLS_SchedulingDocument_Info.Companies =
                            new List<CLS_SchedulingCompanies_Info>() { schedulingCompany };

                        programacionId = SaveSchedulingDocument(objCLS_SchedulingDocument_Info);
                    }
                    else
                    {
                        // A finished company leaves nothing to copy, so the document row is saved
                        // alone through SchedulingDocument.Save; SaveSchedulingDocument would
                        // reject the empty company list.
                        programacionId = SchedulingDocument.Save(objCLS_SchedulingDocument_Info);
                    }

                    if (programacionId > 0)
                    {
                        SchedulingDocument.UpdateStatus(Id, eStatus.RESCHEDULE);
                        SchedulingDocument.UpdateInformationById(Id, "Documento reagendado");

                        SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields
                            objCLS_DownloadCenterTemplateFields =
                                new CLS_DownloadCenterTemplateFields_BAL("");
                        CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info =
                            objCLS_DownloadCenterTemplateFields.GetEntityObjectByIdDocumentoProgramado(Id);
                        if (objCLS_DownloadCenterTemplateFields_Info != null)
                        {
                            // Same duplication as in the other overload: the template range and,
                            // for recurring documents, the task are copied to the new Id.
                            objCLS_DownloadCenterTemplateFields_Info.Id = 0;

                            objCLS_DownloadCenterTemplateFields_Info.IdDocumentoProgramado = programacionId;
                            objCLS_DownloadCenterTemplateFields.Save(objCLS_DownloadCenterTemplateFields_Info);
                        }


                        if (objCLS_SchedulingDocument_Info.ExecutionType == eExecutionType.RECURRENTE)
                        {
                            CLS_ScheduledTask_BAL objCLS_ST_BAL = new CLS_ScheduledTask_BAL("");
                            CLS_ScheduledTask_Info objCLS_ST_Info =
                                objCLS_ST_BAL.GetEntityObject(Id.ToString());
                            if (objCLS_ST_Info != null)
                            {
                                objCLS_ST_Info.Id = 0;
                                objCLS_ST_Info.Key = programacionId.ToString();
                                objCLS_ST_Info.TaskKey = objCLS_SchedulingDocument_Info.DocumentKey;
                                objCLS_ST_BAL.Save(objCLS_ST_Info);
                            }
                        }

                    }
                }
                else
                {
                    // A reschedule exists: the company is added to it only if it is not there yet
                    // and is not finished in the parent; the returned Id is the reschedule's own.
                    programacionId = objCLS_SchedulingDocument_Info.Id;
                    var company =
                       SchedulingCompanies.GetEntityObject(programacionId, CompanyId);

                    if (company == null)
                    {
                        // The company row is read from the parent, identified by
                        // RescheduledDocumentId, and re-pointed at the reschedule with Id 0.
                        var rescheduledCompany = SchedulingCompanies.GetEntityObject(objCLS_SchedulingDocument_Info.RescheduledDocumentId, CompanyId);
                        if (rescheduledCompany.Status != eStatus.FINISHED)
                        {
                            rescheduledCompany.Id = 0;
                            rescheduledCompany.Status = eStatus.TOSTART;
                            rescheduledCompany.DownloadStatus = eStatus.TOSTART;
                            rescheduledCompany.VerificationStatus = eStatus.TOSTART;
                            rescheduledCompany.Result = string.Empty;
                            rescheduledCompany.StartDate = DateTime.MinValue;
                            rescheduledCompany.EndDate = DateTime.MinValue;
                            rescheduledCompany.Information = "Se reagendaron las solicitudes.";
                            rescheduledCompany.SchedulingDocumentId = programacionId;
                            SchedulingCompanies.Save(rescheduledCompany);
                        }
                    }

                }

                if (SendEmail)
                {
                    // When a new document was created, the object's Id was zeroed before saving;
                    // programacionId supplies it so the company and template lookups below read
                    // the new rows.
                    if (objCLS_SchedulingDocument_Info.Id <= 0)
                    {
                        objCLS_SchedulingDocument_Info.Id = programacionId;
                    }

                    var list = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(objCLS_SchedulingDocument_Info.Id);
                    list.RemoveAll(x => x.Status == eStatus.FINISHED);

                    System.Text.StringBuilder strProjects = new System.Text.StringBuilder();
                    foreach (var schedulingCompany in list)
                    {
                        strProjects.AppendFormat("<li>{0}</li>", schedulingCompany.Company);
                    }

                    // Data5 shows the parent's original execution date.
                    var rescheduledDocument = SchedulingDocument.GetEntityObject(objCLS_SchedulingDocument_Info.RescheduledDocumentId);
                    if (rescheduledDocument != null)
                    {
                        objCLS_ResultadoProceso_Info.Data5 = rescheduledDocument.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                    }

                    var tempStrTranslate = string.Empty;
                    var documentTemplateFields = ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL("")).GetEntityObjectByIdDocumentoProgramado(objCLS_SchedulingDocument_Info.Id);
                    if (documentTemplateFields != null && documentTemplateFields.FechaInicial != DateTime.MinValue &&
                        documentTemplateFields.FechaFinal != DateTime.MinValue)
                    {
                        objCLS_ResultadoProceso_Info.Data3 = documentTemplateFields.FechaInicial.ToString("dd-MM-yyy");
                        objCLS_ResultadoProceso_Info.Data4 = documentTemplateFields.FechaFinal.ToString("dd-MM-yyy");
                        tempStrTranslate = "Período de descarga del [DATA3] al [DATA4].";
                    }

                    CLS_DocumentType_Info
                        objCLS_DocumentType_Info =
                            ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType)new CLS_DocumentType_BAL(""))
                                .GetEntityObjectByDocumentKey(objCLS_SchedulingDocument_Info.DocumentKey);
                    if (objCLS_DocumentType_Info != null)
                    {
                        objCLS_ResultadoProceso_Info.Data0 = objCLS_DocumentType_Info.Name;
                    }

                    objCLS_ResultadoProceso_Info.Caption = "Reagenda de descarga " + objCLS_ResultadoProceso_Info.Data0;
                    objCLS_ResultadoProceso_Info.Data1 = objCLS_SchedulingDocument_Info.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                    objCLS_ResultadoProceso_Info.Description = "Estimado usuario se ha reagendado la descarga de [DATA0] que estaba programado el día [DATA5], el siguiente intento se realizara el [DATA1].<br/>" + tempStrTranslate;

                    if (strProjects.Length > 0)
                    {
                        objCLS_ResultadoProceso_Info.Description = objCLS_ResultadoProceso_Info.Description +
                            "<br/><ul align=\"left\"><h4 style=\"margin-left:5%\">Empresas</h4>" +
                            strProjects.ToString() + "</ul><br/>";
                    }

                    objCLS_ResultadoProceso_Info.SuccessExecution = true;
                }

                return programacionId;
            }
            catch (Exception ex)
            {
                if (objCLS_ResultadoProceso_Info != null)
                {
                    objCLS_ResultadoProceso_Info.Description = ex.Message;
                    objCLS_ResultadoProceso_Info.SuccessExecution = false;
                }

                throw new Exception("RescheduleDownload: " + ex.Message);
            }
            finally
            {
                if (SendEmail && objCLS_Notifications_BAL != null && objCLS_ResultadoProceso_Info != null && objCLS_ResultadoProceso_Info.SuccessExecution)
                {
                    objCLS_Notifications_BAL.EndProcess(objCLS_StartProcess_Info, objCLS_ResultadoProceso_Info, true);

                    if (objCLS_SchedulingDocument_Info != null)
                    {
                        // The Id is set back to the original before the sent flag is written,
                        // which is what makes the IsSent check at the top return true for later
                        // calls with this Id.
                        objCLS_SchedulingDocument_Info.Id = Id;
                        SchedulingDocument.UpdateSentField(objCLS_SchedulingDocument_Info, true);
                    }
                }
            }
        }

        public bool NotificationsRescheduleNotExecuted(int Id)
        {
            // Notifies, once per document, that a reschedule will not run because its documents
            // were already downloaded. Returns true when the notification is sent or was sent
            // before, and false when the document is not a reschedule; in that case the started
            // process is not ended, since SuccessExecution is still false.
            CLS_Notifications_BAL objCLS_Notifications_BAL = null;
            CLS_StartProcess_Info objCLS_StartProcess_Info = null;
            CLS_ResultadoProceso_Info objCLS_ResultadoProceso_Info = null;
            CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info = null;

            try
            {
                var sent = SchedulingDocument.IsSent(Id);
                if (sent)
                {
                    return true;
                }


                objCLS_Notifications_BAL = new CLS_Notifications_BAL();
                objCLS_StartProcess_Info = objCLS_Notifications_BAL.StartProcess();
                objCLS_ResultadoProceso_Info = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_RESCHEDULING_NOT_EXECUTED");

                objCLS_SchedulingDocument_Info = SchedulingDocument.GetEntityObject(Id);
                if (objCLS_SchedulingDocument_Info == null)
                {
                    throw new Exception("Error al reagendar la descarga.");
                }

                if (objCLS_SchedulingDocument_Info.RescheduledDocumentId <= 0)
                {
                    return false;
                }
                
                // Lists the reschedule's unfinished companies.
                var list = SchedulingCompanies.GetSchedulingCompaniesBySchedulingDocumentId(Id);
                list.RemoveAll(x => x.Status == eStatus.FINISHED);

                System.Text.StringBuilder strProjects = new System.Text.StringBuilder();
                foreach (var schedulingCompany in list)
                {
                    strProjects.AppendFormat("<li>{0}</li>", schedulingCompany.Company);
                }

                string tempStrTranslate = string.Empty;
                var documentTemplateFields = ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL("")).GetEntityObjectByIdDocumentoProgramado(Id);
                if (documentTemplateFields != null && documentTemplateFields.FechaInicial != DateTime.MinValue &&
                    documentTemplateFields.FechaFinal != DateTime.MinValue)
                {
                    objCLS_ResultadoProceso_Info.Data3 = documentTemplateFields.FechaInicial.ToString("dd-MM-yyy");
                    objCLS_ResultadoProceso_Info.Data4 = documentTemplateFields.FechaFinal.ToString("dd-MM-yyy");
                    tempStrTranslate = "Período de descarga del [DATA3] al [DATA4].";
                }

                CLS_DocumentType_Info
                    objCLS_DocumentType_Info =
                        ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType)new CLS_DocumentType_BAL(""))
                            .GetEntityObjectByDocumentKey(objCLS_SchedulingDocument_Info.DocumentKey);
                if (objCLS_DocumentType_Info != null)
                {
                    objCLS_ResultadoProceso_Info.Data0 = objCLS_DocumentType_Info.Name;
                }

                objCLS_ResultadoProceso_Info.Caption = "No se pudo descargar el documento reagendado de " + objCLS_ResultadoProceso_Info.Data0;
                objCLS_ResultadoProceso_Info.Data1 = objCLS_SchedulingDocument_Info.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                objCLS_ResultadoProceso_Info.Description = "Estimado usuario la reagenda de descarga de [DATA0] que estaba programado el día [DATA1] no se ejecutara ya que los comprobantes han sido descargados.<br/>" + tempStrTranslate;

                if (strProjects.Length > 0)
                {
                    objCLS_ResultadoProceso_Info.Description = objCLS_ResultadoProceso_Info.Description +
                        "<br/><ul align=\"left\"><h4 style=\"margin-left:5%\">Empresas</h4>" +
                        strProjects.ToString() + "</ul><br/>";
                }

                objCLS_ResultadoProceso_Info.SuccessExecution = true;

                return true;
            }
            catch (Exception ex)
            {
                objCLS_ResultadoProceso_Info.Description = ex.Message;
                objCLS_ResultadoProceso_Info.SuccessExecution = false;

                throw new Exception("NotificationsRescheduleNotExecuted: " + ex.Message);
            }
            finally
            {
                if (objCLS_Notifications_BAL != null && objCLS_ResultadoProceso_Info != null && objCLS_ResultadoProceso_Info.SuccessExecution)
                {
                    objCLS_Notifications_BAL.EndProcess(objCLS_StartProcess_Info, objCLS_ResultadoProceso_Info, true);

                    if (objCLS_SchedulingDocument_Info != null)
                    {
                        SchedulingDocument.UpdateSentField(objCLS_SchedulingDocument_Info, true);
                    }
                }
            }
        }

        /// <summary>
        /// Envia a notificar la descarga de reagenda.
        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        public void SendRescheduleNotification(CLS_SchedulingDocument_Info SchedulingDocumentInfo, bool SendDetails = false)
        {
            try
            {
                // FINISHED gets the success message and DOWNLOAD_ERROR the error message, with
                // per-company log details when SendDetails is set; any other status sends nothing.
                switch (SchedulingDocumentInfo.Status)
                {
                    case eStatus.FINISHED:
                        SendRescheduleCorrectNotification(SchedulingDocumentInfo);
                        break;

                    case eStatus.DOWNLOAD_ERROR:
                        if (SendDetails)
                        {
                            SendRescheduleErrorDetNotification(SchedulingDocumentInfo);
                        }
                        else
                        {
                            SendRescheduleErrorNotification(SchedulingDocumentInfo);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("SendRescheduleNotification: " + ex.Message);
            }
        }

        /// <summary>
        /// Genera la notificación de descarga erronea de un documento reagendado.
        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        public void SendRescheduleErrorNotification(CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            // Sends the error message for a reschedule once. Unlike the reschedule methods,
            // finally ends the process and marks the document sent whenever the process was
            // started, even when SuccessExecution stayed false because the document had no
            // companies or an exception occurred.
            CLS_Notifications_BAL objCLS_Notifications_BAL = null;
            CLS_StartProcess_Info objCLS_StartProcess_Info = null;
            CLS_ResultadoProceso_Info objCLS_ResultadoProceso_Info = null;

            try
            {
                var sent = SchedulingDocument.IsSent(SchedulingDocumentInfo.Id);
                if (sent)
                {
                    return;
                }

                objCLS_Notifications_BAL = new CLS_Notifications_BAL();
                objCLS_StartProcess_Info = objCLS_Notifications_BAL.StartProcess();
                objCLS_ResultadoProceso_Info = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_RESCHEDULING_ERROR");

                SATProcessCore.EntityObjects.DownloadCenter.CLS_DocumentType_Info
                    objCLS_DocumentType_Info =
                        ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType)new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DocumentType_BAL(""))
                            .GetEntityObjectByDocumentKey(SchedulingDocumentInfo.DocumentKey);
                if (objCLS_DocumentType_Info != null)
                {
                    objCLS_ResultadoProceso_Info.Data0 = " " + objCLS_DocumentType_Info.Name;
                }

                string tempStrTranslate = string.Empty;

                SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info template =
                    ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL(""))
                        .GetEntityObjectByIdDocumentoProgramado(SchedulingDocumentInfo.Id);
                if (template != null && template.FechaInicial != DateTime.MinValue &&
                     template.FechaFinal != DateTime.MinValue)
                {
                    objCLS_ResultadoProceso_Info.Data3 = template.FechaInicial.ToString("dd-MM-yyy");
                    objCLS_ResultadoProceso_Info.Data4 = template.FechaFinal.ToString("dd-MM-yyy");
                    tempStrTranslate = "Período de descarga del [DATA3] al [DATA4].";
                }

                objCLS_ResultadoProceso_Info.Data5 =
                    SchedulingDocumentInfo.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                objCLS_ResultadoProceso_Info.Data2 = SchedulingDocumentInfo.SchedulingKey;
                objCLS_ResultadoProceso_Info.Caption = "No se pudo descargar el documento de " +
                                                       objCLS_ResultadoProceso_Info.Data0;
                objCLS_ResultadoProceso_Info.Description =
                    "Lo sentimos se ha producido un error inesperado al intentar descargar el documento [DATA0] (Reagenda) con la fecha programada del [DATA5].<br/>" +
                    tempStrTranslate;

                if (SchedulingDocumentInfo.Companies != null)
                {
                    if (SchedulingDocumentInfo.Companies.Count > 0)
                    {
                        System.Text.StringBuilder strProjects = new System.Text.StringBuilder();
                        foreach (CLS_SchedulingCompanies_Info iCompany in SchedulingDocumentInfo.Companies)
                        {
                            // Only companies in DOWNLOAD_ERROR are listed.
                            if (iCompany.Status == eStatus.DOWNLOAD_ERROR)
                            {
                                strProjects.AppendFormat("<li>{0}</li>", iCompany.Company);
                            }
                        }

                        objCLS_ResultadoProceso_Info.Description = objCLS_ResultadoProceso_Info.Description +
                            "<br/><ul align=\"left\"><h4 style=\"margin-left:5%\">Empresas</h4>" +
                            strProjects.ToString() + "</ul><br/>";
                        objCLS_ResultadoProceso_Info.SuccessExecution = true;
                    }
                }
            }
            catch (Exception ex)
            {

                objCLS_ResultadoProceso_Info.Description = ex.Message;
                objCLS_ResultadoProceso_Info.SuccessExecution = false;

                throw new Exception("SendRescheduleErrorNotification: " + ex.Message);
            }
            finally
            {
                if (objCLS_Notifications_BAL != null)
                {
                    objCLS_Notifications_BAL.EndProcess(objCLS_StartProcess_Info, objCLS_ResultadoProceso_Info, true);
                    SchedulingDocument.UpdateSentField(SchedulingDocumentInfo, true);
                }
            }
        }

        /// <summary>
        /// Genera la notificación de descarga erronea de un documento reagendado.
        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        public void SendRescheduleErrorDetNotification(CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            // Same message as SendRescheduleErrorNotification plus a detail table: for each
            // company in DOWNLOAD_ERROR it reads the fiscal situation and compliance opinion logs
            // of this document from that company's project database and adds their rows as field
            // relations. The sent-flag handling in finally is the same.
            CLS_Notifications_BAL objCLS_Notifications_BAL = null;
            CLS_StartProcess_Info objCLS_StartProcess_Info = null;
            CLS_ResultadoProceso_Info objCLS_ResultadoProceso_Info = null;

            try
            {
                var sent = SchedulingDocument.IsSent(SchedulingDocumentInfo.Id);
                if (sent)
                {
                    return;
                }

                objCLS_Notifications_BAL = new CLS_Notifications_BAL();
                objCLS_StartProcess_Info = objCLS_Notifications_BAL.StartProcess();
                objCLS_ResultadoProceso_Info = new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_RESCHEDULING_ERROR_DET");

                SATProcessCore.EntityObjects.DownloadCenter.CLS_DocumentType_Info objCLS_DocumentType_Info = ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType)new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DocumentType_BAL("")).GetEntityObjectByDocumentKey(SchedulingDocumentInfo.DocumentKey);
                if (objCLS_DocumentType_Info != null)
                {
                    objCLS_ResultadoProceso_Info.Data0 = " " + objCLS_DocumentType_Info.Name;
                }

                string tempStrTranslate = string.Empty;
                SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info objCLS_DownloadCenterTemplateFields_Info =
                    ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DownloadCenterTemplateFields_BAL("")).GetEntityObjectByIdDocumentoProgramado(SchedulingDocumentInfo.Id);
                if (objCLS_DownloadCenterTemplateFields_Info != null)
                {
                    if (objCLS_DownloadCenterTemplateFields_Info.FechaInicial != DateTime.MinValue &&
                        objCLS_DownloadCenterTemplateFields_Info.FechaFinal != DateTime.MinValue)
                    {
                        objCLS_ResultadoProceso_Info.Data3 = objCLS_DownloadCenterTemplateFields_Info.FechaInicial.ToString("dd-MM-yyy");
                        objCLS_ResultadoProceso_Info.Data4 = objCLS_DownloadCenterTemplateFields_Info.FechaFinal.ToString("dd-MM-yyy");
                        tempStrTranslate = "Período de descarga del [DATA3] al [DATA4].";
                    }
                }

                objCLS_ResultadoProceso_Info.Data5 = SchedulingDocumentInfo.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                objCLS_ResultadoProceso_Info.Data2 = SchedulingDocumentInfo.SchedulingKey;

                objCLS_ResultadoProceso_Info.Caption = "No se pudo descargar el documento de " + objCLS_ResultadoProceso_Info.Data0;
                objCLS_ResultadoProceso_Info.Description = "Lo sentimos se ha producido un error inesperado al intentar descargar el documento [DATA0] (Reagenda) con la fecha programada del [DATA5].<br/>" + tempStrTranslate;

                if (SchedulingDocumentInfo.Companies != null)
                {
                    if (SchedulingDocumentInfo.Companies.Count > 0)
                    {
                        SATProcessCore.BusinessLayer.Configuration.Service.CLS_Configuration_BAL aux = new SATProcessCore.BusinessLayer.Configuration.Service.CLS_Configuration_BAL();
                        // The service configuration read from file selects the permission source
                        // and, through ConsoftUserInitials, whose project list resolves companies
                        // to projects; without initials no project is resolved and only the
                        // company names are listed.
                        CLS_Configuration_Info auxInfo = aux.LoadFromFile();
                        if (auxInfo == null)
                        {
                            auxInfo = new CLS_Configuration_Info();
                        }

                        IPermissions DataPermissions = SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance(((SATProcessCore.BusinessLayer.Permissions.CLS_ProjectPermissionFactory_BAL.eSourceData)(auxInfo.SourceData)));
                        ProjectPermission ProjectPermissionInfo = null;
                        if (!string.IsNullOrWhiteSpace(auxInfo.ConsoftUserInitials))
                        {
                            ProjectPermissionInfo = DataPermissions.GetByUserInitials(auxInfo.ConsoftUserInitials, "");
                        }

                        // Fixed columns for the merged logs; DataTable.Merge appends the rows of
                        // each log table and adds any columns it lacks, so rows from both logs and
                        // all companies collect in this one table.
                        DataTable ErrorResultTable = new DataTable();
                        ErrorResultTable.Columns.Add("NUM_DOC", typeof(decimal));
                        ErrorResultTable.Columns.Add("RFC", typeof(string));
                        ErrorResultTable.Columns.Add("Date", typeof(DateTime));
                        ErrorResultTable.Columns.Add("ErrorMessage", typeof(string));
                        ErrorResultTable.Columns.Add("DescriptionStep", typeof(string));
                        ErrorResultTable.Columns.Add("NumberAttempt", typeof(double));

                        System.Text.StringBuilder strProjects = new System.Text.StringBuilder();
                        foreach (CLS_SchedulingCompanies_Info iCompany in SchedulingDocumentInfo.Companies)
                        {
                            try
                            {
                                if (iCompany.Status != eStatus.DOWNLOAD_ERROR)
                                {
                                    continue;
                                }
                                strProjects.AppendFormat("<li>{0}</li>", iCompany.Company);

                                // The company is already in the message list; only its log details
                                // depend on the project lookup below.
                                if (ProjectPermissionInfo == null)
                                {
                                    continue;
                                }

                                if (ProjectPermissionInfo.Projects == null || ProjectPermissionInfo.Projects.Count <= 0)
                                {
                                    continue;
                                }

                                var tempProject = ProjectPermissionInfo.Projects.Find(x => x.Id == iCompany.CompanyId);
                                if (tempProject == null)
                                {
                                    continue;
                                }

                                // Obtiene los errores de cfdi.
                                var iBitacoraSituacionFiscalBAL = new SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes.BitacoraSituacionFiscalBAL(tempProject.EbookConnectionString);
                                // Logs are read with the project's own connection string and
                                // filtered by this scheduled document Id.
                                var tempResultSituacionFiscal = iBitacoraSituacionFiscalBAL.GetLogBySchedulingDocumentId(SchedulingDocumentInfo.Id);

                                // Obtiene los errores de opiniones de cumplimiento.
                                var iBitacoraOpinionCumplimientoBAL = new SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes.BitacoraOpinionCumplimientoBAL(tempProject.EbookConnectionString);
                                var tempResultOpinionCumplimiento = iBitacoraOpinionCumplimientoBAL.GetLogBySchedulingDocumentId(SchedulingDocumentInfo.Id);

                                // Obtiene los errores.
                                if (tempResultSituacionFiscal != null && tempResultSituacionFiscal.Rows.Count > 0)
                                {
                                    ErrorResultTable.Merge(tempResultSituacionFiscal);
                                }

                                if (tempResultOpinionCumplimiento != null && tempResultOpinionCumplimiento.Rows.Count > 0)
                                {
                                    ErrorResultTable.Merge(tempResultOpinionCumplimiento);
                                }
                            }
                            catch { }
                        }

                        objCLS_ResultadoProceso_Info.Description = objCLS_ResultadoProceso_Info.Description +
                            "<br/><ul align=\"left\"><h4 style=\"margin-left:5%\">Empresas</h4>" +
                            strProjects.ToString() + "</ul><br/>";
                        objCLS_ResultadoProceso_Info.SuccessExecution = true;

                        if (ErrorResultTable.Rows.Count > 0)
                        {
                            objCLS_ResultadoProceso_Info.FieldsRelations =
                                new List<CLS_ResultadoProceso_Info.CLS_FieldRelation_Info>();

                            // Each row becomes one detail entry: RFC, Date, ErrorMessage,
                            // DescriptionStep and NumberAttempt map to DetData0 through DetData4;
                            // NUM_DOC is not copied.
                            foreach (DataRow iRow in ErrorResultTable.Rows)
                            {
                                var objCLS_FieldRelation_Info =
                                    new CLS_ResultadoProceso_Info.CLS_FieldRelation_Info();
                                objCLS_FieldRelation_Info.DetData0 = iRow["RFC"].ToString();
                                objCLS_FieldRelation_Info.DetData1 = iRow["Date"].ToString();
                                objCLS_FieldRelation_Info.DetData2 = iRow["ErrorMessage"].ToString();
                                objCLS_FieldRelation_Info.DetData3 = iRow["DescriptionStep"].ToString();
                                objCLS_FieldRelation_Info.DetData4 = iRow["NumberAttempt"].ToString();
                                objCLS_ResultadoProceso_Info.FieldsRelations.Add(objCLS_FieldRelation_Info);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                objCLS_ResultadoProceso_Info.Description = ex.Message;
                objCLS_ResultadoProceso_Info.SuccessExecution = false;

                throw new Exception("SendRescheduleErrorNotification: " + ex.Message);
            }
            finally
            {
                if (objCLS_Notifications_BAL != null)
                {
                    objCLS_Notifications_BAL.EndProcess(objCLS_StartProcess_Info, objCLS_ResultadoProceso_Info, true);
                    SchedulingDocument.UpdateSentField(SchedulingDocumentInfo, true);
                }
            }
        }

        /// <summary>
        /// Genera la notificación de descarga correcta de un documento reagendado.
        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        public void SendRescheduleCorrectNotification(CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            // Status and IsSent are checked before the process starts, so a document that is not
            // finished or already sent causes neither a notification nor a sent-flag update.
            if (SchedulingDocumentInfo.Status != eStatus.FINISHED)
            {
                return;
            }

            var sent = SchedulingDocument.IsSent(SchedulingDocumentInfo.Id);
            if (sent)
            {
                return;
            }

            CLS_Notifications_BAL objCLS_Notifications_BAL = null;
            CLS_StartProcess_Info objCLS_StartProcess_Info = null;
            CLS_ResultadoProceso_Info objCLS_ResultadoProceso_Info = null;

            try
            {

                objCLS_Notifications_BAL = new CLS_Notifications_BAL();
                objCLS_StartProcess_Info = objCLS_Notifications_BAL.StartProcess();
                objCLS_ResultadoProceso_Info =
                    new CLS_ResultadoProceso_Info("DOWNLOAD_CENTER_RESCHEDULING_CORRECT");

                SATProcessCore.EntityObjects.DownloadCenter.CLS_DocumentType_Info
                    objCLS_DocumentType_Info =
                        ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType)new SATProcessCore.BusinessLayer.DownloadCenter.CLS_DocumentType_BAL(""))
                            .GetEntityObjectByDocumentKey(SchedulingDocumentInfo.DocumentKey);
                if (objCLS_DocumentType_Info != null)
                {
                    objCLS_ResultadoProceso_Info.Data0 = " " + objCLS_DocumentType_Info.Name;
                }

                string tempStrTranslate = string.Empty;

                SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info template =
                    ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL(""))
                        .GetEntityObjectByIdDocumentoProgramado(SchedulingDocumentInfo.Id);
                if (template != null && template.FechaInicial != DateTime.MinValue && template.FechaFinal != DateTime.MinValue)
                {
                    objCLS_ResultadoProceso_Info.Data3 = template.FechaInicial.ToString("dd-MM-yyy");
                    objCLS_ResultadoProceso_Info.Data4 = template.FechaFinal.ToString("dd-MM-yyy");
                    tempStrTranslate = "Período de descarga del [DATA3] al [DATA4].";
                }

                objCLS_ResultadoProceso_Info.Data5 =
                    SchedulingDocumentInfo.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                objCLS_ResultadoProceso_Info.Data2 = SchedulingDocumentInfo.SchedulingKey;

                objCLS_ResultadoProceso_Info.Caption = objCLS_ResultadoProceso_Info.Data0 + " descargado correctamente";
                objCLS_ResultadoProceso_Info.Description =
                    "Estimado usuario el documento [DATA0] ha sido descargado correctamente en la reagenda con la fecha programada [DATA5].<br/>" +
                    tempStrTranslate;

                if (SchedulingDocumentInfo.Companies != null)
                {
                    if (SchedulingDocumentInfo.Companies.Count > 0)
                    {
                        System.Text.StringBuilder strProjects = new System.Text.StringBuilder();
                        foreach (CLS_SchedulingCompanies_Info iCompany in SchedulingDocumentInfo.Companies)
                        {
                            // Only finished companies are listed.
                            if (iCompany.Status == eStatus.FINISHED)
                            {
                                strProjects.AppendFormat("<li>{0}</li>", iCompany.Company);
                            }
                        }

                        objCLS_ResultadoProceso_Info.Description = objCLS_ResultadoProceso_Info.Description +
                                                                   "<br/><ul align=\"left\"><h4 style=\"margin-left:5%\">Empresas</h4>" +
                                                                   strProjects.ToString() + "</ul><br/>";
                        objCLS_ResultadoProceso_Info.SuccessExecution = true;
                    }
                }
            }
            catch (Exception ex)
            {

                objCLS_ResultadoProceso_Info.Description = ex.Message;
                objCLS_ResultadoProceso_Info.SuccessExecution = false;

                throw new Exception("SendRescheduleCorrectNotification: " + ex.Message);
            }
            finally
            {
                if (objCLS_Notifications_BAL != null)
                {
                    objCLS_Notifications_BAL.EndProcess(objCLS_StartProcess_Info, objCLS_ResultadoProceso_Info, true);
                    SchedulingDocument.UpdateSentField(SchedulingDocumentInfo, true);
                }
            }
        }

        /// <summary>
        /// Genera la notificación de que la verificación de la descarga del documento reagendado no se pudo completar.
        /// </summary>
        /// <param name="SchedulingDocumentInfo"></param>
        public void SendNotificationOfIncorrectDocumentVerification(CLS_SchedulingDocument_Info SchedulingDocumentInfo)
        {
            // Sent once per document when verification did not complete; the finally block marks
            // it sent whenever the process was started, as in the error notification.
            CLS_Notifications_BAL objCLS_Notifications_BAL = null;
            CLS_StartProcess_Info objCLS_StartProcess_Info = null;
            CLS_ResultadoProceso_Info objCLS_ResultadoProceso_Info = null;

            try
            {
                var sent = SchedulingDocument.IsSent(SchedulingDocumentInfo.Id);
                if (sent)
                {
                    return;
                }

                objCLS_Notifications_BAL = new CLS_Notifications_BAL();
                objCLS_StartProcess_Info = objCLS_Notifications_BAL.StartProcess();
                objCLS_ResultadoProceso_Info = new CLS_ResultadoProceso_Info("METADATA_VERIFICATION_NOT_COMPLETED");

                CLS_DocumentType_Info objCLS_DocumentType_Info =
                    ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDocumentType)new CLS_DocumentType_BAL(""))
                        .GetEntityObjectByDocumentKey(SchedulingDocumentInfo.DocumentKey);
                if (objCLS_DocumentType_Info != null)
                {
                    objCLS_ResultadoProceso_Info.Data0 = " " + objCLS_DocumentType_Info.Name;
                }

                string tempStrTranslate = string.Empty;

                CLS_DownloadCenterTemplateFields_Info template =
                    ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL(""))
                        .GetEntityObjectByIdDocumentoProgramado(SchedulingDocumentInfo.Id);
                if (template != null && template.FechaInicial != DateTime.MinValue &&
                    template.FechaFinal != DateTime.MinValue)
                {
                    objCLS_ResultadoProceso_Info.Data3 = template.FechaInicial.ToString("dd-MM-yyy");
                    objCLS_ResultadoProceso_Info.Data4 = template.FechaFinal.ToString("dd-MM-yyy");
                    tempStrTranslate = "Período de descarga del [DATA3] al [DATA4].";
                }

                objCLS_ResultadoProceso_Info.Data5 =
                    SchedulingDocumentInfo.ExecutionDate.ToString("dd-MM-yyy hh:mm:ss tt");
                objCLS_ResultadoProceso_Info.Data2 = SchedulingDocumentInfo.SchedulingKey;

                objCLS_ResultadoProceso_Info.Caption = "No se pudo finalizar la verificación de " +
                                                       objCLS_ResultadoProceso_Info.Data0;
                objCLS_ResultadoProceso_Info.Description =
                    "Lo sentimos, no se pudo concluir la verificación de la descarga de [DATA0] con la fecha programada del [DATA5].<br/>" +
                    tempStrTranslate;

                if (SchedulingDocumentInfo.Companies != null)
                {
                    if (SchedulingDocumentInfo.Companies.Count > 0)
                    {
                        System.Text.StringBuilder strProjects = new System.Text.StringBuilder();
                        foreach (CLS_SchedulingCompanies_Info iCompany in SchedulingDocumentInfo.Companies)
                        {
                            // Lists companies by VerificationStatus alone, whatever their overall
                            // Status.
                            if (iCompany.VerificationStatus != eStatus.FINISHED)
                            {
                                strProjects.AppendFormat("<li>{0}</li>", iCompany.Company);
                            }
                        }

                        objCLS_ResultadoProceso_Info.Description = objCLS_ResultadoProceso_Info.Description +
                                                                   "<br/><ul align=\"left\"><h4 style=\"margin-left:5%\">Empresas</h4>" +
                                                                   strProjects.ToString() + "</ul><br/>";
                        objCLS_ResultadoProceso_Info.SuccessExecution = true;
                    }
                }
            }
            catch (Exception ex)
            {
                objCLS_ResultadoProceso_Info.Description = ex.Message;
                objCLS_ResultadoProceso_Info.SuccessExecution = false;

                throw new Exception("SendNotificationOfIncorrectDocumentVerification: " + ex.Message);
            }
            finally
            {
                if (objCLS_Notifications_BAL != null)
                {
                    objCLS_Notifications_BAL.EndProcess(objCLS_StartProcess_Info, objCLS_ResultadoProceso_Info, true);
                    SchedulingDocument.UpdateSentField(SchedulingDocumentInfo, true);
                }
            }
        }

        public List<DateRange> GenerateDateRangeByMonth(DateTime startDate, DateTime endDate)
        {
            try
            {
                // Splits a range into calendar-month slices: the first keeps the start's day and
                // time, the last keeps the end's day and time, and each month in between runs from
                // day 1 00:00:00 to its last day 23:59:59. From 15 November 10:00 to 10 February
                // of the next year gives four slices: 15–30 November, December, January, and 1–10
                // February ending at the end's time. An end in an earlier month gives an empty
                // list.
                List<DateRange> list = new List<DateRange>();
                int yearStart = startDate.Year;
                int yearEnd = endDate.Year;
                for (int year = yearStart; year <= yearEnd; year++)
                {
                    int monthStart = year == yearStart ? startDate.Month : 1;
                    int monthEnd = year == yearEnd ? endDate.Month : 12;

                    for (int month = monthStart; month <= monthEnd; month++)
                    {
                        bool isFirstMonth = month == monthStart && year == yearStart;
                        int day = isFirstMonth ? startDate.Day : 1;
                        DateTime iStartDate = isFirstMonth ? new DateTime(year, month, day, startDate.Hour, startDate.Minute, startDate.Second) : new DateTime(year, month, day, 0, 0, 0);

                        bool isLastMonth = month == monthEnd && year == yearEnd;
                        int lastDay = isLastMonth ? endDate.Day : DateTime.DaysInMonth(iStartDate.Year, iStartDate.Month);
                        DateTime iEndDate = isLastMonth ? new DateTime(year, month, lastDay, endDate.Hour, endDate.Minute, endDate.Second) : new DateTime(year, month, lastDay, 23, 59, 59);

                        list.Add(new DateRange(iStartDate, iEndDate));
                    }
                }
                return list;
            }
            catch (Exception ex)
            {
                throw new Exception("GenerateDateRangeByMonth: " + ex.Message);
            }
        }

        public Project ValidaSolicitudProject(Project project, DateTime FechaInicial, DateTime FechaFinal)
        {
            // Returns null for a null project, or when the global closing of the start's month or
            // the end's month for that project is closed; otherwise the project itself. Only year
            // and month of both dates matter, one lookup serves both when they share a month, and
            // a month with no closing record counts as open.
            if (project == null)
            {
                return null;
            }

            DateTime FechaInicial2 = FechaInicial.Date;
            DateTime FechaFinal2 = FechaFinal;

            SATProcessCore.BusinessLayer.SATProcess.CLS_GlobalClosings_BAL
                    Databalance = new SATProcessCore.BusinessLayer.SATProcess.CLS_GlobalClosings_BAL(ConnectionString);

            SATProcessCore.EntityObjects.SATProcess.CLS_GlobalClosings_Info
                Info_IniDate = Databalance.GetEntityObjectByYearMonthAndProjectID(FechaInicial2.Year, FechaInicial2.Month,
                    project.Id);
            SATProcessCore.EntityObjects.SATProcess.CLS_GlobalClosings_Info Info_FinalDate;
            if (FechaInicial2.Year == FechaFinal2.Year && FechaInicial2.Month == FechaFinal2.Month)
            {
                Info_FinalDate = Info_IniDate;
            }
            else
            {
                Info_FinalDate = Databalance.GetEntityObjectByYearMonthAndProjectID(FechaFinal2.Year,
                    FechaFinal2.Month,
                    project.Id);
            }

            if ((Info_IniDate != null && Info_IniDate.IsClosed) ||
                (Info_FinalDate != null && Info_FinalDate.IsClosed))
            {
                return null;
            }

            return project;
        }

        public void SendRequest(List<Project> Projects, List<CLS_ProcessRange_Info> processedRanges, CLS_SchedulingDocument_Info document, DateTime startDate, DateTime endDate, bool metadataRequest = false)
        {
            // IsCentral defaults to true.
            SendRequest(Projects, processedRanges, document, startDate, endDate, metadataRequest, true);
        }

        public void SendRequest(List<Project> Projects, List<CLS_ProcessRange_Info> processedRanges, CLS_SchedulingDocument_Info document, DateTime startDate, DateTime endDate, bool metadataRequest, bool IsCentral)
        {
            // Sends one batch of user requests per project for startDate..endDate, using that
            // project's entry in processedRanges, optionally split by day, and marks a company
            // failed in memory when its requests come back all waiting with messages. Errors are
            // only logged, never rethrown, and an error ends the loop for the remaining projects.
            try
            {
                SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams.CLS_AutomaticDownloadParams2_BAL AutomaticParamsBAL = new SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams.CLS_AutomaticDownloadParams2_BAL(ConnectionString);
                List<CLS_SolicitudUsuario_Info> listado = new List<CLS_SolicitudUsuario_Info>();

                var tempSchedulingDocumentFields = ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL(ConnectionString)).GetEntityObjectByIdDocumentoProgramado(document.Id);
                // Voucher type from the template fields; a missing row or blank value defaults to
                // 2, and a non-numeric value makes Convert.ToInt32 throw, which the outer catch
                // logs before any project is processed.
                int tempIdTipoComprobante = 0;
                if (tempSchedulingDocumentFields == null || string.IsNullOrWhiteSpace(tempSchedulingDocumentFields.TipoComprobante?.Trim()))
                {
                    tempIdTipoComprobante = 2;
                }
                else
                {
                    tempIdTipoComprobante = Convert.ToInt32(tempSchedulingDocumentFields.TipoComprobante?.Trim());
                }

                CLS_SolicitudUsuario_Info.Tipo_Comprobante iTipoComprobante =
                           (CLS_SolicitudUsuario_Info.Tipo_Comprobante)tempIdTipoComprobante;
                // Passed as the second argument of the sender's SendRequest; true only for
                // Emitidos_Recibidos.
                bool TieneMetadata = iTipoComprobante ==
                                     CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos;

                foreach (Project project in Projects)
                {
                    var processRange = processedRanges?.Find(x => x.ProjectId == project.Id);

                    // The range must match startDate and endDate exactly; without a match
                    // dateRange is null, SplitDateRangesByDay throws, and the outer catch logs it
                    // with no further project processed.
                    var dateRange = processRange?.DateRanges?.Find(x => x.StartDate == startDate && x.EndDate == endDate);

                    // SplitByDay is false when the project has no automatic download parameters.
                    bool splitByDay = AutomaticParamsBAL.findOneByProjectId(project.Id)?.SplitByDay ?? false;

                    var compania =
                       new CLS_CompaniaBAL{ConnectionString = project.EbookConnectionString}.GetCompaniaInfo();

                    var processedDateRanges = SplitDateRangesByDay(splitByDay, document.Manual, dateRange);

                    listado.Clear();

                    foreach (RequestRange dateR in processedDateRanges)
                    {
                        CLS_SolicitudUsuario_Info sol = CreateUserRequest(document, dateR, project.Id, metadataRequest);
                        sol.TipoComprobante = iTipoComprobante;
                        // Set after CreateUserRequest, replacing its default voucher type;
                        // RazonSocial falls back to NombreComercial when blank.
                        sol.NombreProyecto = !string.IsNullOrWhiteSpace(compania.RazonSocial) ? compania.RazonSocial : compania.NombreComercial;
                        // The list is cleared for each project, so only this project's requests
                        // are sent.
                        listado.Add(sol);
                    }

                    CLS_EnvioSolicitudUsuario CLS_EnvioSolicitudUsuario_BAL = new CLS_EnvioSolicitudUsuario(project.EbookConnectionString, ConnectionString);
                    CLS_EnvioSolicitudUsuario_BAL.ExecutionPath = AppDomain.CurrentDomain.BaseDirectory;

                    SATProcessCore.Global.Funciones.Log(string.Format("Generando solicitudes en proyecto [{0} - {1}]", project.Id, project.Name), string.Format("ScheduledDocument-{0}-{1}-{2}", document.Id, document.DocumentKey, document.SchedulingKey));

                    var regexPattern = "Existe una solicitud del mismo rango en el (proyecto|central).";
                    // The sender's result text is matched case-insensitively against the pattern
                    // for an existing request of the same range in the project or central; a match
                    // counts as blocked, and a blocked project never has its company marked
                    // failed.
                    var isBlocked = System.Text.RegularExpressions.Regex.IsMatch(CLS_EnvioSolicitudUsuario_BAL.SendRequest(listado, TieneMetadata, IsCentral), regexPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                    // When every request is still EnEspera after sending and nothing was blocked,
                    // the messages they carry are joined and recorded on the company with
                    // DOWNLOAD_ERROR statuses. Only the in-memory company object changes; nothing
                    // here saves it.
                    if (listado.All(x => x.EstatusSolicitud == CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera) && !isBlocked)
                    {
                        StringBuilder strb = new StringBuilder();
                        listado.FindAll(x => !string.IsNullOrWhiteSpace(x.Mensaje))
                            .ForEach(x => strb.AppendLine(x.Mensaje));

                        var tempStrError = strb.ToString();
                        if (!string.IsNullOrWhiteSpace(tempStrError))
                        {
                            CLS_SchedulingCompanies_Info errorCompany = document.Companies.Find(x => x.CompanyId == project.Id);
                            errorCompany.Status = eStatus.DOWNLOAD_ERROR;
                            errorCompany.DownloadStatus = eStatus.DOWNLOAD_ERROR;
                            errorCompany.VerificationStatus = eStatus.DOWNLOAD_ERROR;
                            errorCompany.Information = tempStrError;
                        }
                    }


                    if (document.Companies != null)
                    {
                        var tempCompany = document.Companies.Find(x => x.CompanyId == project.Id);
                        if (tempCompany != null && tempCompany.StartDate == DateTime.MinValue)
                        {
                            // The start date is written to the store only the first time, while
                            // the in-memory value is still MinValue.
                            SchedulingCompanies.UpdateStartDate(tempCompany.Id, SATProcessCore.Global.Funciones.GetDateTimeNow());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SATProcessCore.Global.Funciones.Log("SendRequest: " + ex.Message, string.Format("ScheduledDocument-{0}-{1}", document.Id, document.SchedulingKey));
            }
        }

        /// <summary>
        /// Obtiene el valor del Enum de eProcessAs en base a los valores por defecto.
        /// Si existe un DefaultValue.Name, se compara con un Switch y se define la opción, caso contrario se hace una comparación en base a DefaultValue.DefaultUnitOfTime.
        /// </summary>
        /// <param name="DocumentKey"></param>
        /// <param name="RecalculatedValuesScheduledDocument"></param>
        /// <returns></returns>
        public eProcessAs GetEnumProcessAs(string DocumentKey, CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocument)
        {
            try
            {
                // Copies the recalculated values without a Name, so for CD_METADATOS the other
                // overload always decides by DefaultUnitOfTime.
                var tempInfo = new CLS_DefaultDocumentTypeSchedules_Info()
                {
                    DocumentKey = DocumentKey,
                    DefaultInterval = RecalculatedValuesScheduledDocument.DefaultInterval,
                    DefaultRule = RecalculatedValuesScheduledDocument.DefaultRule,
                    DefaultUnitOfTime = RecalculatedValuesScheduledDocument.DefaultUnitOfTime,
                    DefaultExecutionTime = RecalculatedValuesScheduledDocument.DefaultExecutionTime,
                    DefaultDaysOfMonth = RecalculatedValuesScheduledDocument.DefaultDaysOfMonth,
                    DefaultDaysOfWeek = RecalculatedValuesScheduledDocument.DefaultDaysOfWeek,
                    DefaultMonthRule = RecalculatedValuesScheduledDocument.DefaultMonthRule,
                    DefaultPeriodicity = RecalculatedValuesScheduledDocument.DefaultPeriodicity,
                    DefaultVoucherType = RecalculatedValuesScheduledDocument.DefaultVoucherType,
                };

                return GetEnumProcessAs(tempInfo);
            }
            catch (Exception ex)
            {
                throw new Exception("GetEnumProcessAs: " + ex.Message);
            }
        }

        public eProcessAs GetEnumProcessAs(CLS_DefaultDocumentTypeSchedules_Info DefaultValue)
        {
            // Every document type other than CD_METADATOS resolves to ORDINARIA.
            eProcessAs ProcessAs = eProcessAs.ORDINARIA;
            try
            {
                if (DefaultValue.DocumentKey.Equals("CD_METADATOS", StringComparison.CurrentCultureIgnoreCase))
                {
                    if (string.IsNullOrWhiteSpace(DefaultValue.Name))
                    {
                        // Units are matched with exact case here: "Dia(s)" gives ORDINARIA,
                        // "Semana(s)" and "Mes(es)" give REPASO_ESPECIAL, "Año(s)" gives
                        // HISTORICO, and any other spelling, "AÑO(S)" included, falls to
                        // ORDINARIA.
                        switch (DefaultValue.DefaultUnitOfTime)
                        {
                            case "Dia(s)":
                                ProcessAs = eProcessAs.ORDINARIA;
                                break;
                            case "Semana(s)":
                            case "Mes(es)":
                                ProcessAs = eProcessAs.REPASO_ESPECIAL;
                                break;
                            case "Año(s)":
                                ProcessAs = eProcessAs.HISTORICO;
                                break;
                            default:
                                ProcessAs = eProcessAs.ORDINARIA;
                                break;
                        }
                    }
                    else
                    {
                        // Names are upper-cased before matching. "DESCARGA DIARIA" becomes
                        // HISTORICO only when the unit is Año(s) in any case; otherwise it keeps
                        // the initial ORDINARIA.
                        switch (DefaultValue.Name.ToUpper())
                        {
                            case "REPASO SEMANAL":
                                ProcessAs = eProcessAs.REPASO_SEMANAL;
                                break;
                            case "REPASO QUINCENAL":
                                ProcessAs = eProcessAs.REPASO_ESPECIAL;
                                break;
                            case "REPASO MENSUAL":
                                ProcessAs = eProcessAs.REPASO_MENSUAL;
                                break;
                            case "DESCARGA DIARIA":
                                if (DefaultValue.DefaultUnitOfTime.Equals("Año(s)", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    ProcessAs = eProcessAs.HISTORICO;
                                }
                                break;
                            default:
                                ProcessAs = eProcessAs.ORDINARIA;
                                break;
                        }
                    }
                }
                else
                {
                    ProcessAs = eProcessAs.ORDINARIA;
                }

                return ProcessAs;
            }
            catch (Exception ex)
            {
                throw new Exception("GetEnumProcessAs: " + ex.Message);
            }
        }

        public void SendCheckRequests(List<Project> projects, CLS_SchedulingDocument_Info document, DateTime startDate, DateTime endDate)
        {
            // Saves check requests for each project over startDate..endDate, each linked to a
            // repaso record obtained from GenerateCheckRegisters. A null document returns at once.
            // Errors are logged and rethrown, so a failure stops the remaining projects and
            // reaches the caller.
            try
            {
                if (document == null)
                {
                    return;
                }

                var tempSchedulingDocumentFields = ((SATProcessCore.BusinessLayer.DownloadCenter.Interfaces.IDownloadCenterTemplateFields)new CLS_DownloadCenterTemplateFields_BAL(ConnectionString)).GetEntityObjectByIdDocumentoProgramado(document.Id);
                int tempIdTipoComprobante = 0;
                if (tempSchedulingDocumentFields == null || string.IsNullOrWhiteSpace(tempSchedulingDocumentFields.TipoComprobante?.Trim()))
                {
                    tempIdTipoComprobante = 2;
                }
                else
                {
                    tempIdTipoComprobante = Convert.ToInt32(tempSchedulingDocumentFields.TipoComprobante?.Trim());
                }

                int tipoComprobanteInt = tempIdTipoComprobante;

                CLS_SolicitudUsuario_BAL objCLS_SolicitudUsuario_BAL = new CLS_SolicitudUsuario_BAL(ConnectionString);

                foreach (Project project in projects)
                {

                    // Called once per project, so each project gets its own repaso record, reused
                    // when one already exists for the same dates and type.
                    var resultGeneration = GenerateCheckRegisters(document, project, startDate, endDate);

                    CLS_SolicitudUsuario_Info.Tipo_Repaso tipoRepasoIni = resultGeneration.Item1;
                    int iIdRepaso = resultGeneration.Item2;

                    CLS_CompaniaInfo infoCompany =
                        new CLS_CompaniaBAL {ConnectionString = project.EbookConnectionString}.GetCompaniaInfo();

                    // Voucher type 2 expands into separate requests for types 0 and 1; 0 or 1
                    // gives one request of that type; a value above 2 runs the loop only for
                    // itself, and the test below then saves nothing.
                    for (
                        int tipoComprobanteActual = (tipoComprobanteInt == 2 ? 0 : tipoComprobanteInt);
                        tipoComprobanteActual <= tipoComprobanteInt;
                        tipoComprobanteActual++)
                    {
                        if (tipoComprobanteActual < 2)
                        {
                            CLS_SolicitudUsuario_Info objSolicitud_Info = new CLS_SolicitudUsuario_Info()
                            {
                                Fecha = SATProcessCore.Global.Funciones.GetDateTimeNow(),
                                FechaInicial = startDate,
                                FechaFinal = endDate,
                                IdInterno = Guid.NewGuid().ToString(),
                                TipoComprobante = (CLS_SolicitudUsuario_Info.Tipo_Comprobante)tipoComprobanteActual,
                                TipoSolicitud =
                                    string.Format("{0}",
                                        LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
                                            .CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI),
                                ModoEnvio = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
                                    .CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService,
                                EstatusSolicitud = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
                                    .CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                                Metadatos = true,
                                CFDI = true,
                                CheckMetadatos = false,
                                CheckCFDI = false,
                                CheckSolicitudesSAT = false,
                                PorcentajeDescarga = 0,
                                IdProject = project.Id,
                                NombreProyecto =
                                    !string.IsNullOrWhiteSpace(infoCompany.RazonSocial)
                                        ? infoCompany.RazonSocial
                                        : infoCompany.NombreComercial,
                                IsACheck = true,
                                IsScheduled = true,
                                ScheduledDocumentID = document.Id,
                                TipoRepaso = tipoRepasoIni,
                                Priority =
                                    LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
                                        .CLS_SolicitudUsuario_Info.RequestPriority.Medium,
                                Status =
                                    LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
                                        .CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata,
                            };

                            // IdRepaso links the saved request to the project's repaso record.
                            objSolicitud_Info.IdRepaso = iIdRepaso;

                            objCLS_SolicitudUsuario_BAL.Save(objSolicitud_Info);
                        }
                    }
                    
                    if (document.Companies != null)
                    {
                        CLS_SchedulingCompanies_Info tempCompany = document.Companies.Find(x => x.CompanyId == project.Id);
                        if (tempCompany != null && tempCompany.StartDate == DateTime.MinValue)
                        {
                            SchedulingCompanies.UpdateStartDate(tempCompany.Id, SATProcessCore.Global.Funciones.GetDateTimeNow());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SATProcessCore.Global.Funciones.Log("SendCheckRequests: " + ex.Message, string.Format("ScheduledDocument-{0}-{1}", document.Id, document.SchedulingKey));
                throw;
            }
        }
        
        private (LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Repaso, int) GenerateCheckRegisters(CLS_SchedulingDocument_Info document, Project project, DateTime startDate, DateTime endDate)
        {
            try
            {
                // Maps ProcessAs to a repaso type in both enums the two record types use:
                // REPASO_SEMANAL and REPASO_MENSUAL to Semanal and Mensual, anything else to
                // Especial. An existing repaso for the same project, dates and type is reused by
                // ID; otherwise a new one in Procesando is saved and its returned ID used.
                SATProcessCore.BusinessLayer.SATWSProcess.CLS_Repaso_BAL objCLS_Repaso = new SATProcessCore.BusinessLayer.SATWSProcess.CLS_Repaso_BAL(ConnectionString);

                SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Tipo_Repaso tipoRepasoIni = SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Tipo_Repaso.Especial;
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Repaso tipoRepasoIni2 = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Repaso.Especial;

                switch (document.ProcessAs)
                {
                    case eProcessAs.REPASO_ESPECIAL:
                        break;

                    case eProcessAs.REPASO_SEMANAL:
                        tipoRepasoIni = SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Tipo_Repaso.Semanal;
                        tipoRepasoIni2 = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Repaso.Semanal;
                        break;

                    case eProcessAs.REPASO_MENSUAL:
                        tipoRepasoIni = SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Tipo_Repaso.Mensual;
                        tipoRepasoIni2 = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Repaso.Mensual;
                        break;

                    default:
                        tipoRepasoIni = SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Tipo_Repaso.Especial;
                        tipoRepasoIni2 = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info.Tipo_Repaso.Especial;
                        break;
                }

                var tempModoEnvioIni =
                    SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Modo_Envio.AuditaNetService;

                SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info objCLS_Repaso_Info =
                    objCLS_Repaso.GetEntityObjectByDatesTypeAndProjectID(startDate, endDate, tipoRepasoIni, project.Id);

                SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info repasoToProcessIni =
                    new SATProcessCore.EntityObjects.
                        SATWSProcess.CLS_Repaso_Info()
                        {
                            IdInterno = Guid.NewGuid().ToString(),
                            FechaInicial = startDate,
                            FechaFinal = endDate,
                            Fecha = SATProcessCore.Global.Funciones.GetDateTimeNow(),
                            EstatusSolicitud =
                                SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Estatus_Solicitud.Procesando,
                            ModoEnvio = tempModoEnvioIni,
                            TipoCFDI = SATProcessCore.EntityObjects.SATWSProcess.CLS_Repaso_Info.Tipo_Comprobante.Emitidos_Recibidos,
                            TipoRepaso = tipoRepasoIni,
                            IDProyecto = project.Id
                        };

                // The new record is built either way but only saved when no existing one was
                // found.
                int iIdRepaso = objCLS_Repaso_Info == null ? objCLS_Repaso.Save(repasoToProcessIni) : objCLS_Repaso_Info.ID;
                return (tipoRepasoIni2, iIdRepaso);

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends a metadata request and, optionally, a CFDI request for the project's historical download.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="document"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="generateCfdiRequest"></param>
        public void SendHistoricalRequests(Project project, CLS_SchedulingDocument_Info document, DateTime startDate, DateTime endDate, bool generateCfdiRequest)
        {
            try
            {
                // Builds a metadata request ready for metadata download and, when asked, a CFDI
                // request that waits for metadata (EsperandoMetadatos) with DownloadedMetadata and
                // CheckMetadatos set; both carry low priority and go to the sender in one call.
                // Errors are logged and rethrown.
                var accountRequests = new List<CLS_SolicitudUsuario_Info>();
                var companyDetails = new CLS_CompaniaBAL{ConnectionString = project.EbookConnectionString}.GetCompaniaInfo();
                var metadataRequest = new CLS_SolicitudUsuario_Info
                {
                    Fecha = SATProcessCore.Global.Funciones.GetDateTimeNow(),
                    FechaInicial = startDate,
                    FechaFinal = endDate,
                    IdInterno = Guid.NewGuid().ToString(),
                    TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos,
                    TipoSolicitud = string.Format("{0}", CLS_SolicitudUsuario_Info.Tipo_Solicitud.Metadatos),
                    ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService,
                    EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                    Metadatos = true,
                    CFDI = true,
                    CheckMetadatos = false,
                    CheckCFDI = true,
                    CheckSolicitudesSAT = true,
                    PorcentajeDescarga = 0,
                    IdProject = project.Id,
                    NombreProyecto = !string.IsNullOrWhiteSpace(companyDetails.RazonSocial) ? companyDetails.RazonSocial : companyDetails.NombreComercial,
                    IsScheduled = true,
                    ScheduledDocumentID = document.Id,
                    ByWebScraping = false,
                    Priority = CLS_SolicitudUsuario_Info.RequestPriority.Low,
                    Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata,
                };

                accountRequests.Add(metadataRequest);

                // Without the CFDI request only the metadata request is sent.
                if (generateCfdiRequest)
                {
                    var cfdiRequest = new CLS_SolicitudUsuario_Info
                    {
                        Fecha = SATProcessCore.Global.Funciones.GetDateTimeNow(),
                        FechaInicial = startDate,
                        FechaFinal = endDate,
                        IdInterno = Guid.NewGuid().ToString(),
                        TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos,
                        TipoSolicitud = string.Format("{0}", CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI),
                        ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService,
                        EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EsperandoMetadatos,
                        Metadatos = true,
                        CFDI = true,
                        CheckMetadatos = true,
                        CheckCFDI = false,
                        CheckSolicitudesSAT = false,
                        PorcentajeDescarga = 0,
                        IdProject = project.Id,
                        NombreProyecto = !string.IsNullOrWhiteSpace(companyDetails.RazonSocial) ? companyDetails.RazonSocial : companyDetails.NombreComercial,
                        IsScheduled = true,
                        ScheduledDocumentID = document.Id,
                        ByWebScraping = false,
                        Priority = CLS_SolicitudUsuario_Info.RequestPriority.Low,
                        DownloadedMetadata = true,
                        Status = CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess,
                    };

                    accountRequests.Add(cfdiRequest);
                }

                CLS_EnvioSolicitudUsuario CLS_EnvioSolicitudUsuario_BAL = new CLS_EnvioSolicitudUsuario(project.EbookConnectionString, "") { ExecutionPath = AppDomain.CurrentDomain.BaseDirectory };
                SATProcessCore.Global.Funciones.Log(string.Format("Generando solicitudes en proyecto [{0} - {1}]", project.Id, project.Name), string.Format("ScheduledDocument-{0}-{1}-{2}", document.Id, document.DocumentKey, document.SchedulingKey));
                CLS_EnvioSolicitudUsuario_BAL.SendRequest(accountRequests, true, true);
            }
            catch (Exception ex)
            {
                SATProcessCore.Global.Funciones.Log("SendHistoricalRequests: " + ex.Message, string.Format("ScheduledDocument-{0}-{1}", document.Id, document.SchedulingKey));
                throw;
            }

        }

        private List<RequestRange> SplitDateRangesByDay(bool splitByDay, bool isManual, RequestRange requestRange)
        {
            try
            {
                // Returns one slice for the whole range unless splitByDay, isManual and the
                // range's ByWebService are all true; then one slice per day-of-month number from
                // the start's day to the end's day. Day 3 08:00 to day 5 18:00 gives day 3
                // 08:00–23:59:59, day 4 00:00:00–23:59:59 and day 5 00:00:00–18:00. An end day
                // lower than the start day yields no slices, and a null range throws.
                var iRequestRanges = new List<RequestRange>();
                DateTime rangeStartDate = requestRange.StartDate;
                DateTime rangeEndDate = requestRange.EndDate;
                bool isByWebService = requestRange.ByWebService;

                void AddOneSingleRangeRequestAndExit()
                {
                    iRequestRanges.Add(new RequestRange(rangeStartDate, rangeEndDate, isByWebService));
                }

                void IterateAndAddSeveralRequestRanges()
                {
                    int rangeStartDay = rangeStartDate.Day;
                    int rangeEndDay = rangeEndDate.Day;
                    int year = rangeStartDate.Year;
                    int month = rangeEndDate.Month;

                    for (var i = rangeStartDay; i <= rangeEndDay; i++)
                    {
                        bool firstDayInRange = i == rangeStartDay;
                        bool lastDayInRange = i == rangeEndDay;

                        DateTime startDate = firstDayInRange ? rangeStartDate :
                            new DateTime(year, month, i, 0, 0, 0);

                        DateTime endDate = lastDayInRange ? rangeEndDate :
                            startDate.Date.AddDays(1).AddSeconds(-1);

                        iRequestRanges.Add(new RequestRange(startDate, endDate, isByWebService));
                    }
                }

                // The local functions only append to iRequestRanges; this test picks which one
                // runs.
                if (!(splitByDay && isManual && isByWebService))
                {
                    AddOneSingleRangeRequestAndExit();
                }
                else
                {
                    IterateAndAddSeveralRequestRanges();
                }

                return iRequestRanges;
            }
            catch (Exception ex)
            {
                throw new Exception("SplitDateRangesByDay: " + ex.Message);
            }
        }

        private CLS_SolicitudUsuario_Info CreateUserRequest(CLS_SchedulingDocument_Info document, RequestRange requestRange, int projectId, bool metadataRequest)
        {
            // metadataRequest switches the type to Metadatos and turns on CheckCFDI and
            // CheckSolicitudesSAT; the status is ReadyForDownloadMetadata for metadata requests or
            // automatic documents and ReadyForProcess otherwise. ByWebScraping is true only when
            // ByWebService is false, and the default TipoComprobante is replaced by SendRequest
            // after this returns.
            var userRequest = new CLS_SolicitudUsuario_Info
            {
                Fecha = SATProcessCore.Global.Funciones.GetDateTimeNow(),
                FechaInicial = requestRange.StartDate,
                FechaFinal = requestRange.EndDate,
                IdInterno = Guid.NewGuid().ToString(),
                TipoComprobante = CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos_Recibidos,
                TipoSolicitud = !metadataRequest ? string.Format("{0}", CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI) :
                    string.Format("{0}", CLS_SolicitudUsuario_Info.Tipo_Solicitud.Metadatos),
                ModoEnvio = CLS_SolicitudUsuario_Info.Modo_Envio.AuditaNetService,
                EstatusSolicitud = CLS_SolicitudUsuario_Info.Estatus_Solicitud.EnEspera,
                Metadatos = true,
                CFDI = true,
                CheckMetadatos = false,
                CheckCFDI = metadataRequest,
                CheckSolicitudesSAT = metadataRequest,
                PorcentajeDescarga = 0,
                IdProject = projectId,
                IsScheduled = true,
                ScheduledDocumentID = document.Id,
                ByWebScraping = requestRange?.ByWebService == false,
                Priority = CLS_SolicitudUsuario_Info.RequestPriority.High,
                Status = metadataRequest || document.Automatic
                    ? CLS_SolicitudUsuario_Info.InternalStatus.ReadyForDownloadMetadata
                    : CLS_SolicitudUsuario_Info.InternalStatus.ReadyForProcess
            };

            return userRequest;
        }

        /// <summary>
        /// Generates the schedulingKey "{DocumentKey}_{CreationDate in ddmmyyyy}HHmmss_{random guid}" value for a metadata or cfdi request.
        /// </summary>
        /// <param name="SchedulingDocument"></param>
        /// <returns></returns>
        public string GenerateSchedulingKey(CLS_SchedulingDocument_Info SchedulingDocument)
        {
            // Same key format as SaveSchedulingDocument, with only the first four characters of
            // the GUID string as the random part; the key is returned but not stored on the
            // document, so two calls on a document without a key give different keys.
            if (string.IsNullOrWhiteSpace(SchedulingDocument.SchedulingKey))
            {
                var tempGuid = Guid.NewGuid();
                return string.Format("{0}_{1:ddMMyyyyHHmmss}_{2}", SchedulingDocument.DocumentKey, SATProcessCore.Global.Funciones.GetDateTimeNow(), tempGuid.ToString().Substring(0, 4));
            }
            else
            {
                return SchedulingDocument.SchedulingKey;
            }
        }

        #region WS
        /// <summary>
        /// Guarda el documento programado en el servicio.
        /// </summary>
        /// <param name="scheduledDocument"></param>
        /// <param name="downloadFields"></param>
        public void SaveWSScheduledDocumentAsync(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info
            scheduledDocument, SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info
            downloadFields)
        {
            // Fire-and-forget: the task is neither returned nor awaited, and
            // SaveWSScheduledDocument logs its own errors, so the caller never sees a failure.
            System.Threading.Tasks.Task.Factory.StartNew(() => SaveWSScheduledDocument(scheduledDocument, downloadFields));
        }

        /// <summary>
        /// Guarda el documento programado en el servicio.
        /// </summary>
        /// <param name="scheduledDocument"></param>
        /// <param name="downloadFields"></param>
        public void SaveWSScheduledDocument(SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingDocument_Info
            scheduledDocument, SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info
            downloadFields)
        {
            try
            {
                // A null document is ignored without logging.
                if (scheduledDocument == null)
                {
                    return;
                }

                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization.SATProcessWSCredentials objCredentials =
                    new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization.SATProcessWSCredentials();
                SATProcessCore.BusinessLayer.Service.CLS_SATProcessWS clsSatProcessWS =
                    new SATProcessCore.BusinessLayer.Service.CLS_SATProcessWS
                        (objCredentials.Username, objCredentials.Password);

                // Prepara los datos del SchedulingDocument.
                SATProcessCore.SATProcessWS.CLS_SchedulingDocument_Info objCLS_SchedulingDocument_Info = new SATProcessCore.SATProcessWS.CLS_SchedulingDocument_Info()
                {
                    Id = 0,
                    Automatic = scheduledDocument.Automatic,
                    DocumentKey = scheduledDocument.DocumentKey,
                    DownloadStatus = (SATProcessCore.SATProcessWS.eStatus)scheduledDocument.DownloadStatus,
                    ExecutionDate = scheduledDocument.ExecutionDate,
                    ExecutionType = (SATProcessCore.SATProcessWS.eExecutionType)scheduledDocument.ExecutionType,
                    Information = scheduledDocument.Information,
                    LicenseSerial = LORVAVEX.PROCNASA.GLOBAL.CONFIG.LicenseSerial,
                    Manual = scheduledDocument.Manual,
                    ProcessAs = (SATProcessCore.SATProcessWS.eProcessAs)scheduledDocument.ProcessAs,
                    ProgressPorcentage = scheduledDocument.ProgressPorcentage,
                    RescheduledDocumentId = scheduledDocument.RescheduledDocumentId,
                    Result = scheduledDocument.Result,
                    VerificationStatus = (SATProcessCore.SATProcessWS.eStatus)scheduledDocument.VerificationStatus,
                    ScheduledDocumentCentralId = scheduledDocument.ScheduledDocumentCentralId,
                    SchedulingKey = scheduledDocument.SchedulingKey,
                    Sent = scheduledDocument.Sent,
                    Status = (SATProcessCore.SATProcessWS.eStatus)scheduledDocument.Status,
                };

                // Prepara los datos de las compañias.
                List<SATProcessCore.SATProcessWS.CLS_SchedulingCompanies_Info> ListCLS_SchedulingCompanies_Info = new List<SATProcessCore.SATProcessWS.CLS_SchedulingCompanies_Info>();
                // Every Id and SchedulingDocumentId is sent as 0, so the remote copy carries no
                // local row Ids; the local enums are cast to the service enums by numeric value,
                // which depends on both sharing those values. A null Companies list throws and is
                // only logged.
                foreach (SATProcessCore.EntityObjects.DownloadCenter.CLS_SchedulingCompanies_Info iCompany in scheduledDocument.Companies)
                {
                    SATProcessCore.SATProcessWS.CLS_SchedulingCompanies_Info tempCompany = new SATProcessCore.SATProcessWS.CLS_SchedulingCompanies_Info()
                    {
                        Id = 0,
                        Company = iCompany.Company,
                        CompanyId = iCompany.CompanyId,
                        DownloadStatus = (SATProcessCore.SATProcessWS.eStatus)iCompany.DownloadStatus,
                        EndDate = iCompany.EndDate,
                        Information = iCompany.Information,
                        SchedulingDocumentId = 0,
                        ProgressPorcentage = iCompany.ProgressPorcentage,
                        Result = iCompany.Result,
                        Rfc = iCompany.Rfc,
                        StartDate = iCompany.StartDate,
                        Status = (SATProcessCore.SATProcessWS.eStatus)iCompany.Status,
                        VerificationStatus = (SATProcessCore.SATProcessWS.eStatus)iCompany.VerificationStatus
                    };

                    ListCLS_SchedulingCompanies_Info.Add(tempCompany);
                }

                // Agrega la lista de compañias al documento programado.
                objCLS_SchedulingDocument_Info.Companies = ListCLS_SchedulingCompanies_Info.ToArray();

                // Se preparan los campos de SATProcessCore.EntityObjects.DownloadCenter.CLS_DownloadCenterTemplateFields_Info en SATProcessCore.SATProcessWS.CLS_DownloadCenterTemplateFields_Info
                SATProcessCore.SATProcessWS.CLS_DownloadCenterTemplateFields_Info tempDownloadCenterTemplateFields = null;
                if (downloadFields != null)
                {
                    tempDownloadCenterTemplateFields = new SATProcessCore.SATProcessWS.CLS_DownloadCenterTemplateFields_Info()
                    {
                        Id = 0,
                        IdDocumentoProgramado = 0,
                        ConsultaFactura = downloadFields.ConsultaFactura,
                        DocumentKey = downloadFields.DocumentKey,
                        Ejercicio = downloadFields.Ejercicio,
                        Estatus = downloadFields.Estatus,
                        FechaInicial = downloadFields.FechaInicial,
                        FechaFinal = downloadFields.FechaFinal,
                        FolioAviso = downloadFields.FolioAviso,
                        MesInicio = downloadFields.MesInicio,
                        MesFinal = downloadFields.MesFinal,
                        MostrarSolicitud = downloadFields.MostrarSolicitud,
                        NumeroControl = downloadFields.NumeroControl,
                        Periodicidad = downloadFields.Periodicidad,
                        Periodo = downloadFields.Periodo,
                        TipoArchivo = downloadFields.TipoArchivo,
                        TipoComplemento = downloadFields.TipoComplemento,
                        TipoComprobante = downloadFields.TipoComprobante,
                        TipoDocumento = downloadFields.TipoDocumento,
                        TipoSolicitud = downloadFields.TipoSolicitud,
                        Motivo = downloadFields.Motivo,
                        CriterioDescarga = downloadFields.CriterioDescarga,
                    };
                }

                // Realiza el guardado en el servicio.
                clsSatProcessWS.SaveScheduledDocument(objCLS_SchedulingDocument_Info, tempDownloadCenterTemplateFields);
                // Marked as sent only after the service call returns; on failure the flag is left
                // as it was and the error is logged under the document's key.
                SchedulingDocument.MarkAsSentToWS(scheduledDocument.Id, true);
            }
            catch (Exception ex)
            {
                SATProcessCore.Global.Funciones.Log(scheduledDocument.SchedulingKey + ": " + ex.Message, "SaveWSScheduledDocument");
            }
        }

        /// <summary>
        /// Fire-and-forget like SaveWSScheduledDocumentAsync; failures are only logged.
        /// </summary>
        public void DeleteWSScheduledDocumentAsync(int documentId, string scheduledKey, DateTime originalExecutionDate)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() => DeleteWSScheduledDocument(documentId, scheduledKey, originalExecutionDate));
        }

        public void DeleteWSScheduledDocument(int documentId, string scheduledKey, DateTime originalExecutionDate)
        {
            try
            {
                LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization.SATProcessWSCredentials objCredentials =
                    new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Global.Authorization.SATProcessWSCredentials();
                SATProcessCore.BusinessLayer.Service.CLS_SATProcessWS clsSatProcessWS =
                    new SATProcessCore.BusinessLayer.Service.CLS_SATProcessWS
                        (objCredentials.Username, objCredentials.Password);

                // The remote copy is identified by key and original execution date; the
                // sent-to-service flag is cleared only after that call succeeds.
                clsSatProcessWS.DeleteScheduledDocument(scheduledKey, originalExecutionDate);
                SchedulingDocument.MarkAsSentToWS(documentId, false);
            }
            catch (Exception ex)
            {
                SATProcessCore.Global.Funciones.Log(scheduledKey + ": " + ex.Message, "DeleteWSScheduledDocument");
            }
        }
        #endregion

        #endregion
    }
}
