using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Divisas;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ImpLocal;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.PROCNASA.BackgroundTask;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// Currency complement (CLS_Divisas_BAL), local taxes (ImpLocal), payments report (CLS_RecepcionPagosDAO)
    /// and the date range of the summaries (CLS_gMaestraSAT_DAL), as far as they run without SQL Server: reading
    /// and saving the complements, the summaries and the report themselves need it.
    /// </summary>
    public class DivisasImpLocalResumenTests
    {
        // Nothing listens on port 1: every call that reaches the server fails at once.
        private const string NoServer = "Data Source=127.0.0.1,1;Initial Catalog=AuditaNET;User ID=sa;Password=x;Connect Timeout=2";

        // LoadData reports a failure of the database through the callback and its task still ends.
        [Fact]
        public void LoadData_ReportsDatabaseFailureThroughCallback()
        {
            var responses = new List<CLS_BackgroundResponseInfo>();
            var callBack = new CLS_BackgroundCallBack();
            callBack.GralCallBack += (s, e) => responses.Add(e.Response);

            var divisas = new CLS_Divisas_BAL { ConnectionString = NoServer };
            Assert.True(divisas.LoadData(callBack, new DateTime(2024, 3, 1), new DateTime(2024, 3, 2)).Wait(TimeSpan.FromSeconds(60)));

            Assert.Equal("Procesando Fecha... 2024 - 03 - 01", responses[0].MssgGral);
            CLS_BackgroundResponseInfo error = Assert.Single(responses, r => r.StepCustom == "MessageShowError");
            Assert.StartsWith("LoadData: ", error.MssgGral);
            Assert.Same(error, responses.Last());
        }

        // The Divisas book holds every column that LoadDivisas fills, under the table name that
        // ReadXml gives the extension element.
        [Fact]
        public void DivisasBook_HoldsTheColumnsTheLoaderFills()
        {
            CLS_BookStructure book = new CLS_Divisas_BAL().GetBookStructure("AuditaNET.Core");
            DataTable loaded = CLS_SchemaTables.StructureGenericDataset().Tables[CLS_Divisas_BAL.BookName];

            Assert.Equal("Divisas", book.BookInfo.Name);
            Assert.All(book.Template.Fields, f => Assert.True(loaded.Columns.Contains(f.FieldName), f.FieldName));
        }

        public static IEnumerable<object[]> LocalTaxBooks()
        {
            yield return new object[] { new CLS_ImpuestosLocalesBAL().GetBookStructure("AuditaNET.Core"), "ImpuestoLocalesSAT", "TotaldeTraslados" };
            yield return new object[] { new CLS_TrasladosLocalesBAL().GetBookStructure("AuditaNET.Core"), "ImpuestosTrasladosLocalesSAT", "TextAlias" };
            yield return new object[] { new CLS_RetencionesLocalesBAL().GetBookStructure("AuditaNET.Core"), "ImpuestosRetencionesLocalesSAT", "TextAlias" };
        }

        // AuditaNET's local tax books are Guardata's under the names NameBook gives, with the
        // columns their readers use (the tax totals by IdgMaestra; TextAlias, widened by the check).
        [Theory]
        [MemberData(nameof(LocalTaxBooks))]
        public void LocalTaxBook_IsInstalledUnderTheSatelliteName(CLS_BookStructure book, string name, string field)
        {
            Assert.Equal(name, book.BookInfo.Name);
            Assert.NotNull(book.Template.Fields.GetField("IdgMaestra", 'E'));
            Assert.NotNull(book.Template.Fields.GetField(field, 'E'));
        }

        // A date that does not parse is refused before it is put into the range query.
        [Theory]
        [InlineData("2024-13-45", "2024-01-31", "FechaInicial")]
        [InlineData("2024-01-01", "01-01'; DROP TABLE x --", "FechaFinal")]
        public void Rangofechas_RefusesDatesThatDoNotParse(string inicial, string final, string parameter)
        {
            var dal = new CLS_gMaestraSAT_DAL { ConnectionString = NoServer };
            Assert.Equal(parameter, Assert.Throws<ArgumentException>(() => dal.GetRangofechas(inicial, final, false, null)).ParamName);
        }

        // Year and month go into the report's SQL only as plain digits.
        [Theory]
        [InlineData("2024 OR 1=1", "3")]
        [InlineData("2024", "-1")]
        [InlineData("", "3")]
        public void PagosReport_RefusesYearOrMonthThatIsNotDigits(string anio, string mes)
        {
            var dao = new CLS_RecepcionPagosDAO { ConnectionString = NoServer };
            Assert.Throws<FormatException>(() => dao.GetStoredProcedurePagAnt(anio, mes, "XAXX010101000", "true", "false"));
        }
    }
}
