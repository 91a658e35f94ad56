using System.Collections.Generic;
using System.Linq;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter.Calculations;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Permissions;

namespace SATProcessCore.BusinessLayer.DownloadCenter.Calculations
{
    /// <summary>
    /// Calcula, para cada proyecto de un documento programado, los rangos mensuales del periodo de
    /// la plantilla y si cada uno se solicita por el web service del SAT o por web scraping.
    /// </summary>
    public class CLS_ProcessRange_BAL
    {
        public string ConnectionString { get; set; }

        public CLS_ProcessRange_BAL(string connectionString = "")
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Los metadatos solo se descargan por el web service. Los CFDI siguen el método de la
        /// plantilla: web service o recomendado van por el web service; web scraping o sin método
        /// (NA) van por web scraping.
        /// </summary>
        public List<CLS_ProcessRange_Info> IsPossibleByDownloadType(List<Project> projects, CLS_DownloadCenterTemplateFields_Info templateFields, bool isMetadata)
        {
            var result = new List<CLS_ProcessRange_Info>();
            if (projects == null || templateFields == null)
                return result;

            bool byWebService = isMetadata || templateFields.MetodoDescarga == eDownloadBy.WebService || templateFields.MetodoDescarga == eDownloadBy.Recommended;

            var monthlyRanges = new CLS_StandardSchedulingDocument(null, null, ConnectionString)
                .GenerateDateRangeByMonth(templateFields.FechaInicial, templateFields.FechaFinal);

            foreach (Project project in projects)
            {
                result.Add(new CLS_ProcessRange_Info
                {
                    ProjectId = project.Id,
                    DateRanges = monthlyRanges.Select(x => new RequestRange(x.StartDate, x.EndDate, byWebService)).ToList()
                });
            }

            return result;
        }
    }
}
