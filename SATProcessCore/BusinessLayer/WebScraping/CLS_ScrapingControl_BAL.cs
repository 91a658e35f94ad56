/*
 * Keeps a per-project, per-day count of downloaded XML by delegating to the data-access class.
 * GetCurrentEntityObject hands back today's stored row, or a new unsaved one. The caller changes
 * that object and passes it to Save, which picks insert or update by its Id.
 * DeleteHistoricalRegisters prunes old days, and GetBookStructure describes the same table as a
 * book with a four-field form.
 */
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using SATProcessCore.DataLayer.WebScraping;
using SATProcessCore.EntityObjects.WebScraping;
using SATProcessCore.Global;

namespace SATProcessCore.BusinessLayer.WebScraping
{
    /// <summary>
    /// How many XML each project downloaded today through SAT's portal (web scraping), against the
    /// daily limit of its automatic download parameters.
    /// </summary>
    public class CLS_ScrapingControl_BAL
    {
        /// <summary>
        /// Set as the Version of the template that GetBookStructure builds.
        /// </summary>
        private const string TemplateVersion = "1.0.0";

        private readonly CLS_ScrapingControl_DAL ScrapingControlDAL;

        public CLS_ScrapingControl_BAL(string connectionString)
        {
            ScrapingControlDAL = new CLS_ScrapingControl_DAL(connectionString);
        }

        /// <summary>
        /// Today's counter of the project (Id 0, nothing downloaded, when it has none yet).
        /// </summary>
        public CLS_ScrapingControl_Info GetCurrentEntityObject(int projectId)
        {
            // Date drops the time of day, so a call at any hour looks up and creates the counter
            // under that day's midnight.
            DateTime today = Funciones.GetDateTimeNow().Date;
            // A null from the data layer means the project has no row for today. The new object
            // stays unstored until it goes through Save.
            return ScrapingControlDAL.GetEntityObject(projectId, today) ?? new CLS_ScrapingControl_Info { ProjectId = projectId, Fecha = today };
        }

        /// <summary>
        /// Adds the counter or writes it over the stored one; returns its Id.
        /// </summary>
        public int Save(CLS_ScrapingControl_Info info)
        {
            // An Id above zero marks a stored row. Zero or a negative Id goes to Insert, and the
            // Id that Insert returns is passed back.
            if (info.Id > 0)
            {
                ScrapingControlDAL.Update(info);
                // Update's outcome is not used here, so the Id passed in is returned unchanged.
                return info.Id;
            }
            return ScrapingControlDAL.Insert(info);
        }

        /// <summary>
        /// Deletes the counters of the days up to that date.
        /// </summary>
        public int DeleteHistoricalRegisters(DateTime date)
        {
            // Returns whatever count DeleteUntil reports for the removed rows.
            return ScrapingControlDAL.DeleteUntil(date);
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            // The book name and its header table name are the same constant, so the book points at
            // the counters table itself.
            CLS_BookInfo bookInfo = new CLS_BookInfo
            {
                Name = CLS_ScrapingControl_DAL.BookName,
                Description = "Control diario de descargas por Web Scraping",
                HeaderTableName = CLS_ScrapingControl_DAL.BookName,
                IsForModule = true,
                Status = CLS_BookInfo.eStatus.Busy
            };
            CLS_Template template = new CLS_Template { Version = TemplateVersion, Description = CLS_ScrapingControl_DAL.BookName };
            // The four fields all sit in section 'E', stacked 25 units apart from Y 30 to Y 105,
            // with tab order running top to bottom. The two NUMERO fields are limited to a length
            // of 10.
            template.Fields.Add(new CLS_Template_Fields { SectionType = 'E', FieldType = "NUMERO", FieldName = CLS_ScrapingControl_Info.FieldNames.ProjectId, Description = "Proyecto", Coord_X = 5, Coord_Y = 30, Width = 112, TabIndex = 1, Length = 10 });
            template.Fields.Add(new CLS_Template_Fields { SectionType = 'E', FieldType = "FECHA", FieldName = CLS_ScrapingControl_Info.FieldNames.Fecha, Description = "Fecha", Coord_X = 5, Coord_Y = 55, Width = 112, TabIndex = 2 });
            template.Fields.Add(new CLS_Template_Fields { SectionType = 'E', FieldType = "NUMERO", FieldName = CLS_ScrapingControl_Info.FieldNames.TotalDownloaded, Description = "Total descargado", Coord_X = 5, Coord_Y = 80, Width = 112, TabIndex = 3, Length = 10 });
            template.Fields.Add(new CLS_Template_Fields { SectionType = 'E', FieldType = "SINO", FieldName = CLS_ScrapingControl_Info.FieldNames.Available, Description = "Disponible", Coord_X = 5, Coord_Y = 105, Width = 112, TabIndex = 4 });
            // The book's description is passed a second time as the description of the structure.
            return new CLS_BookStructure(AssemblyName, bookInfo, bookInfo.Description, template);
        }
    }
}
