using System.Collections.Generic;
using System.IO;
using System.Resources;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// The T-SQL that CLS_Reports_BAL and CLS_AnalisisCFDI_DAL send to SQL Server (SQL Server
    /// 2008 syntax), as their readers fill it in.
    /// </summary>
    public class ReportScriptsTests
    {
        /// <summary>
        /// Report scripts are read by name from the resources of the assembly that holds
        /// CLS_Reports_BAL.
        /// </summary>
        private static string Resource(string name)
        {
            return new ResourceManager("LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources", typeof(CLS_Reports_BAL).Assembly).GetString(name);
        }

        private static void AssertParses(string sql)
        {
            // TSql100Parser follows SQL Server 2008 syntax, and true turns quoted identifiers on.
            // Errors are collected rather than thrown, so the script passes only when the list is
            // empty.
            new TSql100Parser(true).Parse(new StringReader(sql), out IList<ParseError> errors);
            Assert.Empty(errors);
        }

        // Each report body becomes the stored procedure usp_RPT_Name.
        [Theory]
        [InlineData("scr_Guardata_BusquedaAvanzadaMejorada")]
        [InlineData("scr_AuditaNet_ResumenMensualBusquedaAvanzadaMejorada")]
        [InlineData("scr_Guardata_ResumenMensualBusquedaAvanzadaMejorada")]
        [InlineData("SP_AuditaNet_AutoayudaBusquedaAvanzadaMejorada")]
        [InlineData("SP_GUARDATA_AutoayudaBusquedaAvanzadaMejorada")]
        [InlineData("ReporteAnalisisCFDI_Solsavel")]
        public void ReportBody_IsAStoredProcedureBody(string name)
        {
            // The body is wrapped as CREATE PROCEDURE usp_RPT_ plus the resource name, so it must
            // parse as a procedure body.
            AssertParses(CLS_ReportDAL.GetCreateProcedure("usp_RPT_" + name, Resource(name), null));
        }

        [Fact]
        public void VisoresSatTemplate_FilledWithItsNames_IsAStoredProcedureBody()
        {
            // The names fill {0} to {13} in order. A placeholder past {13} would make
            // string.Format throw FormatException.
            string body = string.Format(Resource("Get_VisoresSAT_Analisis"), "PROC_VISORES_SAT_LIMIT_PRECISION", "PROC_VISORES_SAT_STYLE_ROUND_VISORES",
                "gMaestraSAT", "gComprobanteSATEnc", "gComprobanteSATDet", "Pago", "Docto", "PagoRet", "Ret", "PagoTras", "Tras", "Diesel", "UsoCfdi", "Meses");
            AssertParses(CLS_ReportDAL.GetCreateProcedure("usp_RPT_RPT_VISORES_SAT_ANALISIS", body, null));
        }

        [Fact]
        public void CfdiAndMetadataSummary_FilledWithCompanyYearAndMonth_IsOneScript()
        {
            // The parameters are replaced with literals, so the script must parse without
            // declaring them.
            AssertParses(Resource("SP_Get_SumarryCFDIAndMetadatos").Replace("@CompanyRFC", "'AAA010101AAA'").Replace("@Year", "2024").Replace("@Month", "5"));
        }
    }
}
