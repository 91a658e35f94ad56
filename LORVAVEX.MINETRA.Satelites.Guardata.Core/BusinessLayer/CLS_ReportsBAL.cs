using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The module's reports that are not over the master book alone: the helps (lists of values)
    /// of the report filters, the reports the dashboards of SAT's viewers run and the CFDI whose
    /// issuer gives no tax regime.
    /// </summary>
    public class CLS_ReportsBAL
    {
        public const string ReportCFDINoHasRegimenFiscal = "RPT_CFDI_NO_HAS_REGIMEN_FISCAL_GUARDATA";
        public const string ReportVisorIngreso = "VisorIngresoSAT_Guardata";
        public const string ReportVisorEgreso = "VisorEgresoSAT_Guardata";
        public const string ReportVisoresSAT = "VisoresSAT_Guardata";

        public string ConnectionString { get; set; }

        public CLS_ReportsBAL()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The helps of the origins (AYUDA-gOrigen) and kinds of CFDI (AYUDA-gTipoComprobante)
        /// the filters of the reports offer, over their catalogs; created when missing.
        /// </summary>
        public void CreateGroupHelpers()
        {
            CreateHelp("AYUDA-gOrigen", CLS_gOrigen.BookName, "ORIGEN", "DESCRIPCION");
            CreateHelp("AYUDA-gTipoComprobante", CLS_gTipoComprobante.BookName, "TIPO", "DESCRIPCION");
        }

        /// <summary>
        /// The reports of the income and expense dashboards of the viewer of SAT's portal: the
        /// CFDI the portal lists for a year, by month.
        /// </summary>
        public void GetOrCreateGroupReportsDashboardVisorSAT()
        {
            string table = Table(CLS_VisorPortalSATBAL.BookName);
            foreach (string[] report in new[] { new[] { ReportVisorIngreso, "Clientes", "Ingresos del portal del SAT" }, new[] { ReportVisorEgreso, "Proveedores", "Egresos del portal del SAT" } })
            {
                Report(report[0], report[2], string.Format("SELECT Mes, EfectoComprobante, Estatus, COUNT(*) AS Comprobantes, SUM(Total) AS Total FROM [{0}] " +
                    "WHERE NUM_DOC > 0 AND Anio = @ANIO AND Origen = '{1}' GROUP BY Mes, EfectoComprobante, Estatus ORDER BY Mes", table, report[1]),
                    CLS_gMaestraBAL.Question("@ANIO", "Año", "NUMERO"));
            }
        }

        /// <summary>
        /// The report of the dashboard of SAT's viewers: their data of a company and year by month
        /// and origin.
        /// </summary>
        public void CreateGroupReportsDashboardVisoresSAT()
        {
            Report(ReportVisoresSAT, "Visores del SAT", string.Format("SELECT Mes, Origen, TipoComprobante, COUNT(*) AS Comprobantes, SUM(Subtotal) AS Subtotal, SUM(Iva) AS Iva, SUM(Total) AS Total FROM [{0}] " +
                "WHERE NUM_DOC > 0 AND Anio = @ANIO AND RFC = @RFC GROUP BY Mes, Origen, TipoComprobante ORDER BY Mes, Origen", Table(CLS_VisoresSATDataBAL.BookName)),
                CLS_gMaestraBAL.Question("@ANIO", "Año", "NUMERO"), CLS_gMaestraBAL.Question("@RFC", "RFC", "TEXTO"));
        }

        /// <summary>
        /// The CFDI of a period whose issuer gives no tax regime (RegimenFiscal), the ones option
        /// GKE brings up to date.
        /// </summary>
        public int GetOrCreateReportCFDINoHasRegimenFiscal()
        {
            CLS_gMaestraInfo.FieldNames F = new CLS_gMaestraInfo.FieldNames();
            return Report(ReportCFDINoHasRegimenFiscal, "Comprobantes sin régimen fiscal",
                string.Format("SELECT M.NUM_DOC AS Id, M.{1} AS UUID, M.{2} AS RFCEmisor, M.{3} AS RazonSocialEmisor, M.{4} AS FechaFacturacion, M.{5} AS Origen FROM [{0}] M " +
                    "WHERE M.NUM_DOC > 0 AND M.{6} NOT LIKE '%RegimenFiscal=%' AND CONVERT(DATE, M.{4}) BETWEEN @FECHA_I AND @FECHA_F ORDER BY M.{4}",
                    Table(CLS_gMaestraDAL.m_BookName), F.uuid, F.RFCEmisor, F.RazonSocialEmisor, F.FechaFacturacion, F.Origen, F.XML),
                CLS_gMaestraBAL.Question("@FECHA_I", "Fecha Inicio", "FECHA"), CLS_gMaestraBAL.Question("@FECHA_F", "Fecha Fin", "FECHA"));
        }

        private int CreateHelp(string Description, string BookName, string Header1, string Header2)
        {
            CLS_HELP help = new CLS_HELP();
            int id = help.GetHelpId(Description);
            if (id > 0)
                return id;
            CLS_MAESTRA maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            string table = Table(BookName);
            return help.Save(new CLS_TabEstInfo
            {
                Description = Description, Code = string.Format("AF4-{0}", maestra.GetBookIdbyTableName(table)), TableName = table,
                Header1 = Header1, Field1 = "Nombre", Header2 = Header2, Field2 = "Descripcion"
            });
        }

        private int Report(string Name, string Description, string SQLStatement, params CLS_ReportQuestionInfo[] Questions)
        {
            return new CLS_ReportsDAL { ConnectionString = ConnectionString }.GetOrCreateReport(Name, SQLStatement, new List<CLS_ReportQuestionInfo>(Questions), Description);
        }

        private string Table(string BookName)
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return table;
        }
    }
}
