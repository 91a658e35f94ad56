using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SATProcessCore.BusinessLayer.Configuration.Blobs;
using SATProcessCore.BusinessLayer.Configuration.Historics;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.DownloadCenter.Calculations;
using SATProcessCore.EntityObjects.Configuration.Blobs;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.EntityObjects.DownloadCenter;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Enums.DownloadCenter;
using SATProcessCore.EntityObjects.Permissions;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The rules the download center and the monitor's schedule rest on: the shipped task, blob and
    /// historics settings, the date ranges of a scheduled document and their split into requests.
    /// </summary>
    public class DownloadCenterSchedulingTests
    {
        /// <summary>
        /// Every task the monitor asks for is in the shipped TaskSettings.xml and, with its window
        /// spanning the whole day, may run now; a code the file does not list never runs.
        /// </summary>
        [Theory]
        [InlineData(TaskCode.Monitor, true)]
        [InlineData(TaskCode.Projects, true)]
        [InlineData(TaskCode.MetadataRequests, true)]
        [InlineData(TaskCode.SATRequests, true)]
        [InlineData(TaskCode.Downloads, true)]
        [InlineData(TaskCode.DownloadCenter, true)]
        [InlineData(TaskCode.ScheduledDocumentStatus, true)]
        [InlineData(TaskCode.BlobsImportation, true)]
        [InlineData(TaskCode.CoreTasks, true)]
        [InlineData(TaskCode.PTTK, false)]
        public void IsTimeToExecute_FollowsTheShippedTaskSettings(TaskCode taskCode, bool expected)
        {
            Assert.Equal(expected, new CLS_TaskConfiguration_BAL().IsTimeToExecute(taskCode));
        }

        [Fact]
        public void ShippedTaskSettings_ListEveryTaskTheMonitorAsksFor()
        {
            var shipped = new CLS_TaskConfiguration_BAL().LoadFromFile().TaskSettings.Select(x => x.TaskCode).ToList();
            var monitorTasks = new[] { TaskCode.Monitor, TaskCode.Projects, TaskCode.Integrity, TaskCode.MetadataRequests, TaskCode.RequestFlags,
                TaskCode.ScheduledDocumentStatus, TaskCode.RequestCount, TaskCode.Progress, TaskCode.SATRequests, TaskCode.Downloads,
                TaskCode.Extractions, TaskCode.Importations, TaskCode.GlobalSquares, TaskCode.Statistics, TaskCode.AutomaticTasks,
                TaskCode.GlobalClosings, TaskCode.CanceledVerification, TaskCode.Notifications, TaskCode.DownloadCenter,
                TaskCode.BlobsImportation, TaskCode.CFDIRequests, TaskCode.Tray, TaskCode.CoreTasks };

            Assert.Empty(monitorTasks.Except(shipped));
            Assert.Equal(30000, new CLS_TaskConfiguration_BAL().GetSleepTime(TaskCode.PTTK));
        }

        /// <summary>
        /// A settings file that is missing is written with the defaults and read back; one that
        /// exists is read as it is.
        /// </summary>
        [Fact]
        public void SettingsFiles_AreWrittenWhenMissingAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "svcDownloadSettings" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var tasks = new CLS_TaskConfiguration_BAL(folder);
                Assert.Equal(tasks.GetDefaultConfiguration().TaskSettings.Count, tasks.LoadFromFile().TaskSettings.Count);
                tasks.SaveToFile(new CLS_ServiceTaskSetting_Info { TaskSettings = { new CLS_TaskConfiguration_Info(TaskCode.Monitor, new DateTime(2000, 1, 1, 22, 0, 0), new DateTime(2000, 1, 1, 6, 0, 0), 1000) } });
                var saved = tasks.LoadFromFile().TaskSettings.Single();
                Assert.Equal(new TimeSpan(22, 0, 0), saved.StartTime.TimeOfDay);
                Assert.Equal(1000, saved.SleepTime);

                var blobs = new CLS_BlobConfiguration_BAL(folder).LoadFromFile();
                Assert.Equal(UploadMethods.ConsoftStorageClient, blobs.UploadMethod);
                Assert.Equal("gMaestraSAT", blobs.BookName);

                var historics = new CLS_HistoricsConfiguration_BAL(folder);
                Assert.False(historics.LoadFromFile().Active);
                Assert.Equal(new[] { 5 }, historics.GetConfiguration().DaysOfMonth);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ShippedBlobAndHistoricsSettings_AreRead()
        {
            Assert.Equal("ADM", new CLS_BlobConfiguration_BAL().LoadFromFile().ConsoftUserInitials);
            var historics = new CLS_HistoricsConfiguration_BAL().GetConfiguration();
            Assert.False(historics.Active);
            Assert.Empty(historics.HistoricProjects);
        }

        /// <summary>
        /// The period a recurring document downloads ends before the day, week, month or year of
        /// its execution.
        /// </summary>
        [Theory]
        [InlineData("Dia(s)", 7, "2024-03-06 00:00:00", "2024-03-12 23:59:59")]
        [InlineData("Semana(s)", 1, "2024-03-03 00:00:00", "2024-03-09 23:59:59")]
        [InlineData("Mes(es)", 2, "2024-01-01 00:00:00", "2024-02-29 23:59:59")]
        [InlineData("Año(s)", 2, "2022-01-01 00:00:00", "2023-12-31 23:59:59")]
        public void GetDateRange_EndsBeforeTheExecutionPeriod(string unit, int interval, string start, string end)
        {
            DateTime startDate = DateTime.MinValue, endDate = DateTime.MinValue;
            new CLS_StandardSchedulingDocument(null, null, "x").GetDateRange(new DateTime(2024, 3, 13, 10, 0, 0), unit, interval, ref startDate, ref endDate);
            Assert.Equal(DateTime.Parse(start), startDate);
            Assert.Equal(DateTime.Parse(end), endDate);
        }

        /// <summary>
        /// A recurring document is skipped for a company only when an existing one runs the same
        /// day and its period holds the new one whole.
        /// </summary>
        [Theory]
        [InlineData("2024-03-01", "2024-03-31", true)]
        [InlineData("2024-03-02", "2024-03-31", false)]
        public void ValidateDateCollision_OnlyWhenTheExistingRangeHoldsTheNewOne(string existingStart, string existingEnd, bool expected)
        {
            var existing = new DataTable();
            existing.Columns.Add("ExecutionDate", typeof(DateTime));
            existing.Columns.Add("FechaInicial", typeof(DateTime));
            existing.Columns.Add("FechaFinal", typeof(DateTime));
            existing.Columns.Add("CompanyId", typeof(double));
            existing.Rows.Add(new DateTime(2024, 4, 10, 6, 0, 0), DateTime.Parse(existingStart), DateTime.Parse(existingEnd), 7d);

            bool collides = new CLS_StandardSchedulingDocument(null, null, "x").ValidateDateCollisionOfRecurringRequests(new DateTime(2024, 4, 10, 8, 0, 0), existing,
                new CLS_SchedulingCompanies_Info { CompanyId = 7, Company = "Empresa" },
                new CLS_RecalculatedValuesScheduledDocuments_Info { DefaultUnitOfTime = "Mes(es)", DefaultInterval = 1 });

            Assert.Equal(expected, collides);
        }

        /// <summary>
        /// The template's period is cut into calendar months for every project; metadata always goes
        /// through the web service and CFDI follow the template's download method.
        /// </summary>
        [Theory]
        [InlineData(eDownloadBy.WebScraping, true, true)]
        [InlineData(eDownloadBy.WebScraping, false, false)]
        [InlineData(eDownloadBy.NA, false, false)]
        [InlineData(eDownloadBy.Recommended, false, true)]
        public void IsPossibleByDownloadType_SplitsByMonthAndPicksTheMethod(eDownloadBy method, bool isMetadata, bool byWebService)
        {
            var template = new CLS_DownloadCenterTemplateFields_Info { FechaInicial = new DateTime(2024, 1, 20, 8, 0, 0), FechaFinal = new DateTime(2024, 3, 5, 17, 0, 0), MetodoDescarga = method };

            var ranges = new CLS_ProcessRange_BAL("x").IsPossibleByDownloadType(new List<Project> { new Project { Id = 3 }, new Project { Id = 4 } }, template, isMetadata);

            Assert.Equal(new[] { 3, 4 }, ranges.Select(x => x.ProjectId));
            var months = ranges[0].DateRanges;
            Assert.Equal(new[] { new DateTime(2024, 1, 20, 8, 0, 0), new DateTime(2024, 2, 1), new DateTime(2024, 3, 1) }, months.Select(x => x.StartDate));
            Assert.Equal(new[] { new DateTime(2024, 1, 31, 23, 59, 59), new DateTime(2024, 2, 29, 23, 59, 59), new DateTime(2024, 3, 5, 17, 0, 0) }, months.Select(x => x.EndDate));
            Assert.All(months, x => Assert.Equal(byWebService, x.ByWebService));
        }
    }
}
