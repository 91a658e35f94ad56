using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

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
        public const string ReportComprobantesConPagoLineal = "Guardata_ComprobantesConPagoLineal";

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
        /// GKE brings up to date (GKE asks for the dates @FECHA_INICIAL and @FECHA_FINAL).
        /// </summary>
        public int GetOrCreateReportCFDINoHasRegimenFiscal()
        {
            CLS_gMaestraInfo.FieldNames F = new CLS_gMaestraInfo.FieldNames();
            return Report(ReportCFDINoHasRegimenFiscal, "Comprobantes sin régimen fiscal",
                string.Format("SELECT M.NUM_DOC AS Id, M.{1} AS UUID, M.{2} AS RFCEmisor, M.{3} AS RazonSocialEmisor, M.{4} AS FechaFacturacion, M.{5} AS Origen FROM [{0}] M " +
                    "WHERE M.NUM_DOC > 0 AND M.{6} NOT LIKE '%RegimenFiscal=%' AND CONVERT(DATE, M.{4}) BETWEEN @FECHA_INICIAL AND @FECHA_FINAL ORDER BY M.{4}",
                    Table(CLS_gMaestraDAL.m_BookName), F.uuid, F.RFCEmisor, F.RazonSocialEmisor, F.FechaFacturacion, F.Origen, F.XML),
                CLS_gMaestraBAL.Question("@FECHA_INICIAL", "Fecha Inicio", "FECHA"), CLS_gMaestraBAL.Question("@FECHA_FINAL", "Fecha Fin", "FECHA"));
        }

        /// <summary>
        /// The documents paid in the payments of a year and month (by payment date), one row each,
        /// with the payment CFDI and the invoice paid of the master book.
        /// </summary>
        public int GetOrCreateReportComprobantesConPagoLineal()
        {
            CLS_gMaestraInfo.FieldNames F = new CLS_gMaestraInfo.FieldNames();
            CLS_Pago.FieldNames P = new CLS_Pago.FieldNames();
            CLS_DoctoRelacionado.FieldNames D = new CLS_DoctoRelacionado.FieldNames();
            return Report(ReportComprobantesConPagoLineal, "Reporte que obtiene los comprobantes de pago por año y mes determinado",
                string.Format("SELECT cfdiPago.{3} AS Origen, cfdiPago.{4} AS UUIDPago, cfdiPago.{5} AS SeriePago, cfdiPago.{6} AS FolioPago, cfdiPago.{7} AS RFCEmisor, " +
                    "cfdiPago.{8} AS RazonSocialEmisor, cfdiPago.{9} AS RFCReceptor, cfdiPago.{10} AS RazonSocialReceptor, pago.{11} AS FechaPago, pago.{12} AS FormaDePago, " +
                    "pago.{13} AS MonedaPago, pago.{14} AS MontoPago, pago.{15} AS NumOperacion, doc.{16} AS UUIDFactura, doc.{17} AS SerieFactura, doc.{18} AS FolioFactura, " +
                    "factura.{19} AS FechaFactura, factura.{20} AS TotalFactura, doc.{21} AS MonedaFactura, doc.{22} AS MetodoDePago, doc.{23} AS NumParcialidad, " +
                    "doc.{24} AS ImpSaldoAnt, doc.{25} AS ImpPagado, doc.{26} AS ImpSaldoInsoluto, CASE WHEN ISNULL(cfdiPago.{27}, 0) = 0 THEN 'Vigente' ELSE 'Cancelado' END AS Estatus " +
                    "FROM [{1}] pago INNER JOIN [{0}] cfdiPago ON cfdiPago.NUM_DOC = pago.{28} AND cfdiPago.NUM_DOC > 0 " +
                    "INNER JOIN [{2}] doc ON doc.{29} = pago.NUM_DOC AND doc.NUM_DOC > 0 LEFT OUTER JOIN [{0}] factura ON factura.{4} = doc.{16} AND factura.NUM_DOC > 0 " +
                    "WHERE pago.NUM_DOC > 0 AND YEAR(pago.{11}) = @ANIO AND MONTH(pago.{11}) = @MES ORDER BY pago.{11}, cfdiPago.NUM_DOC, doc.{23}",
                    Table(CLS_gMaestraDAL.m_BookName), Table(CLS_ComplementosPagosDAL.m_BookName2), Table(CLS_ComplementosPagosDAL.m_BookName3),
                    F.Origen, F.uuid, F.Serie, F.Folio, F.RFCEmisor, F.RazonSocialEmisor, F.RFCReceptor, F.RazonSocialReceptor, P.FechaPago, P.FormaDePagoP, P.MonedaP, P.Monto, P.NumOperacion,
                    D.IdDocumento, D.Serie, D.Folio, F.FechaFacturacion, F.Total, D.MonedaDR, D.MetodoDePagoDR, D.NumParcialidad, D.ImpSaldoAnt, D.ImpPagado, D.ImpSaldoInsoluto, F.Cancelado,
                    P.OperacionId, D.OperacionId),
                CLS_gMaestraBAL.Question("@ANIO", "ANIO", "NUMERO"), CLS_gMaestraBAL.Question("@MES", "MES", "NUMERO"));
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
