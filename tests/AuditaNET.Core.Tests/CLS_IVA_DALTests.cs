using System;
using System.Collections.Generic;
using System.Xml.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Declaracion;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using Xunit;

namespace AuditaNET.Core.Tests
{
    public class CLS_IVA_DALTests
    {
        /// <summary>
        /// GLOBAL.CONFIG is static, so this setting holds for every test in the process.
        /// </summary>
        public CLS_IVA_DALTests()
        {
            // Never opened by these tests: the checks they cover come before any query.
            GLOBAL.CONFIG.SystemConnectionString = "Data Source=127.0.0.1;Initial Catalog=EBOOK;User ID=sa;Password=x";
        }

        [Fact]
        public void UpdateDashboardDataSources_SwapsTheSourceAndKeepsItsCalculatedFields()
        {
            // The old SQL source carries query q1 and a calculated field, and the grid is bound to
            // it through DataMember.
            string design = "<Dashboard><DataSources><SqlDataSource ComponentName=\"dashboardSqlDataSource1\"><Query Name=\"q1\" />" +
                "<CalculatedFields><CalculatedField Name=\"Neto\" Expression=\"[Total] - [IVA]\" /></CalculatedFields></SqlDataSource></DataSources>" +
                "<Items><Grid ComponentName=\"grid1\" DataSource=\"dashboardSqlDataSource1\" DataMember=\"q1\" /></Items></Dashboard>";
            var newSource = XElement.Parse("<ObjectDataSource ComponentName=\"dashboardObjectDataSource1\"><Name>Data Source 1</Name></ObjectDataSource>");

            string result = new CLS_IVA_DAL().UpdateDashboardDataSources(design,
                new List<ReplaceDataSource> { new ReplaceDataSource { OldDataSource = "dashboardSqlDataSource1", NewDataSource = "dashboardObjectDataSource1" } },
                new List<XElement> { newSource });

            XElement dashboard = XElement.Parse(result);
            XElement source = dashboard.Element("DataSources").Element("ObjectDataSource");
            Assert.Equal("Neto", source.Element("CalculatedFields").Element("CalculatedField").Attribute("Name").Value);
            XElement grid = dashboard.Element("Items").Element("Grid");
            Assert.Equal("dashboardObjectDataSource1", grid.Attribute("DataSource").Value);
            // Items bound to the replaced source are pointed at the new one and lose DataMember.
            Assert.Null(grid.Attribute("DataMember"));
            // The old source is removed, and the new one carries its calculated fields.
            Assert.Null(dashboard.Element("DataSources").Element("SqlDataSource"));
        }

        [Theory]
        [InlineData(null, "C:\\x", "No hay elementos a exportar")]
        [InlineData("uuid", "", "Ruta no válida")]
        public void ExportXML_RejectsBeforeQuerying(string uuid, string saveTo, string message)
        {
            var steps = new List<string>();
            var callback = new CLS_BackgroundCallBack();
            // Every step reported through the callback is collected, and a rejected export still
            // reports exactly "DONE".
            callback.GralCallBack += (s, e) => steps.Add(e.Response.StepCustom);
            // A null uuid stands for an empty list, which fails the first check.
            var data = uuid == null ? new List<string>() : new List<string> { uuid };

            // The checks throw before the export task starts.
            Action export = () => new CLS_IVA_DAL { Callback = callback }.ExportXML(data, saveTo, CLS_IVA_DAL.ColumnBy.UUIDSAT);

            Exception ex = Assert.Throws<Exception>(export);
            Assert.Contains(message, ex.Message);
            Assert.Equal(new[] { "DONE" }, steps);
        }

        [Fact]
        public void StartProcessIVA_InitialDateAfterFinal_Throws()
        {
            // An initial date after the final one is rejected here, with its own message.
            Exception ex = Assert.Throws<Exception>(() => new CLS_IVA_DAL().StartProcessIVA(new DateTime(2024, 2, 1), new DateTime(2024, 1, 1)));
            Assert.Contains("La fecha inicial no puede ser mayor a la fecha final", ex.Message);
        }
    }
}
