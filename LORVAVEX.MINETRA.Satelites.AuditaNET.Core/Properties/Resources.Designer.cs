namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties
{
    /// <summary>
    /// The module's resources (Properties/Resources.resx): the T-SQL texts that its data layer
    /// runs after filling in their placeholders.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// CFDI of gMaestraSAT billed in a date range (CLS_gMaestraSAT_DAL.GetRangofechas).
        /// </summary>
        internal static string usp_RPT_AUDITANET_RANGOFECHA
        {
            get { return ResourceManager.GetString("usp_RPT_AUDITANET_RANGOFECHA", Culture); }
        }

        /// <summary>
        /// Payments of a month, one row per payment (CLS_RecepcionPagosDAO).
        /// </summary>
        internal static string SP_RPT_PAGOSAUDITANET
        {
            get { return ResourceManager.GetString("SP_RPT_PAGOSAUDITANET", Culture); }
        }

        /// <summary>
        /// Payments received in a month, one row per paid document, for a spreadsheet
        /// (CLS_RecepcionPagosDAO).
        /// </summary>
        internal static string SP_RPT_PAGOSRECIBIDOSEXCEL_AUDITANET
        {
            get { return ResourceManager.GetString("SP_RPT_PAGOSRECIBIDOSEXCEL_AUDITANET", Culture); }
        }

        /// <summary>
        /// Paged advanced search of the CFDI imported in gMaestra (CLS_Reports_BAL).
        /// </summary>
        internal static string scr_Guardata_BusquedaAvanzadaMejorada
        {
            get { return ResourceManager.GetString("scr_Guardata_BusquedaAvanzadaMejorada", Culture); }
        }

        /// <summary>
        /// Paged advanced search of the CFDI of gMaestraSAT (CLS_Reports_BAL).
        /// </summary>
        internal static string scr_AuditaNet_BusquedaAvanzadaMejorada
        {
            get { return ResourceManager.GetString("scr_AuditaNet_BusquedaAvanzadaMejorada", Culture); }
        }

        /// <summary>
        /// Monthly summary of the advanced search over gMaestraSAT (CLS_Reports_BAL).
        /// </summary>
        internal static string scr_AuditaNet_ResumenMensualBusquedaAvanzadaMejorada
        {
            get { return ResourceManager.GetString("scr_AuditaNet_ResumenMensualBusquedaAvanzadaMejorada", Culture); }
        }

        /// <summary>
        /// Monthly summary of the advanced search over gMaestra (CLS_Reports_BAL).
        /// </summary>
        internal static string scr_Guardata_ResumenMensualBusquedaAvanzadaMejorada
        {
            get { return ResourceManager.GetString("scr_Guardata_ResumenMensualBusquedaAvanzadaMejorada", Culture); }
        }

        /// <summary>
        /// Autocomplete of the advanced search fields over gMaestraSAT (CLS_Reports_BAL).
        /// </summary>
        internal static string SP_AuditaNet_AutoayudaBusquedaAvanzadaMejorada
        {
            get { return ResourceManager.GetString("SP_AuditaNet_AutoayudaBusquedaAvanzadaMejorada", Culture); }
        }

        /// <summary>
        /// Autocomplete of the advanced search fields over gMaestra (CLS_Reports_BAL).
        /// </summary>
        internal static string SP_GUARDATA_AutoayudaBusquedaAvanzadaMejorada
        {
            get { return ResourceManager.GetString("SP_GUARDATA_AutoayudaBusquedaAvanzadaMejorada", Culture); }
        }

        /// <summary>
        /// Fiscal analysis of the CFDI of a grouping (CLS_Reports_BAL).
        /// </summary>
        internal static string ReporteAnalisisCFDI_Solsavel
        {
            get { return ResourceManager.GetString("ReporteAnalisisCFDI_Solsavel", Culture); }
        }

        /// <summary>
        /// Comparison of the month's CFDI with the SAT metadata; @CompanyRFC, @Year and @Month are replaced in the text (CLS_AnalisisCFDI_DAL).
        /// </summary>
        internal static string SP_Get_SumarryCFDIAndMetadatos
        {
            get { return ResourceManager.GetString("SP_Get_SumarryCFDIAndMetadatos", Culture); }
        }

        /// <summary>
        /// Template of the SAT-viewer style analysis, filled by string.Format with the function and table names {0} to {13} (CLS_AnalisisCFDI_DAL).
        /// </summary>
        internal static string Get_VisoresSAT_Analisis
        {
            get { return ResourceManager.GetString("Get_VisoresSAT_Analisis", Culture); }
        }

        /// <summary>
        /// The SAT's UsoCFDI catalogue (CFDI 4.0) as a workbook: use, description, whether it applies
        /// to individuals and to companies, and the tax regimes it admits (CLS_CFDIUsoCfdiDAL).
        /// </summary>
        internal static byte[] UsoCFDI4_0
        {
            get { return (byte[])ResourceManager.GetObject("UsoCFDI4_0", Culture); }
        }

        /// <summary>
        /// Body of the report AuditaNet_ComprobantesConPagoLineal: the paid documents of a month with their payment and invoice (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string Auditanet_ComprobanteConPagoLineal
        {
            get { return ResourceManager.GetString("Auditanet_ComprobanteConPagoLineal", Culture); }
        }

        /// <summary>
        /// Report ReporteFacturasResumen: the CFDI of a date range, one row each (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_ReporteFacturasResumen
        {
            get { return ResourceManager.GetString("scr_ReporteFacturasResumen", Culture); }
        }

        /// <summary>
        /// Report ReporteFacturasDetallado: the concepts of the invoices of a date range (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_ReporteFacturasDetallado
        {
            get { return ResourceManager.GetString("scr_ReporteFacturasDetallado", Culture); }
        }

        /// <summary>
        /// Report GetVentasCliente_100: the 100 customers with most sales of a date range (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_GetVentasCliente_100
        {
            get { return ResourceManager.GetString("scr_GetVentasCliente_100", Culture); }
        }

        /// <summary>
        /// Report GetVentasProducto_100: the 100 products most sold in a date range (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_GetVentasProducto_100
        {
            get { return ResourceManager.GetString("scr_GetVentasProducto_100", Culture); }
        }

        /// <summary>
        /// Report GetComprasProveedor_100: the 100 suppliers with most purchases of a date range (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_GetComprasProveedor_100
        {
            get { return ResourceManager.GetString("scr_GetComprasProveedor_100", Culture); }
        }

        /// <summary>
        /// Report GetComprasProducto_100: the 100 products most bought in a date range (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_GetComprasProducto_100
        {
            get { return ResourceManager.GetString("scr_GetComprasProducto_100", Culture); }
        }

        /// <summary>
        /// Report FacturasDuplicadas: valid CFDI sharing issuer, series, folio and total (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_FacturasDuplicadas
        {
            get { return ResourceManager.GetString("scr_FacturasDuplicadas", Culture); }
        }

        /// <summary>
        /// Report HistorialdeSolicitudesXUsuario: the SAT download requests of each user (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_HistorialdeSolicitudesXUsuario
        {
            get { return ResourceManager.GetString("scr_HistorialdeSolicitudesXUsuario", Culture); }
        }

        /// <summary>
        /// Report RecibosdeNmina: the payroll receipts paid in a date range, one row each (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_RecibosdeNmina
        {
            get { return ResourceManager.GetString("scr_RecibosdeNmina", Culture); }
        }

        /// <summary>
        /// Report RecibosdeNominaDetallado: the movements of the payroll receipts paid in a date range (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_RecibosdeNominaDetallado
        {
            get { return ResourceManager.GetString("scr_RecibosdeNominaDetallado", Culture); }
        }

        /// <summary>
        /// Report ReporteNomina3: payroll by employee and period with taxes and net (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_ReporteNomina3
        {
            get { return ResourceManager.GetString("scr_ReporteNomina3", Culture); }
        }

        /// <summary>
        /// Report RecibosDuplicados: payroll receipts of one employee and period in more than one CFDI (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_RecibosDuplicados
        {
            get { return ResourceManager.GetString("scr_RecibosDuplicados", Culture); }
        }

        /// <summary>
        /// Report NominasImportadas: the payrolls imported for a month, by period (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_NominasImportadas
        {
            get { return ResourceManager.GetString("scr_NominasImportadas", Culture); }
        }

        /// <summary>
        /// Report NominasImportadasSAT: the SAT's payroll CFDI of a month and whether their receipts are imported (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_NominasImportadasSAT
        {
            get { return ResourceManager.GetString("scr_NominasImportadasSAT", Culture); }
        }

        /// <summary>
        /// Report ReportePagosDetallado: the paid documents of a month with their payment taxes (CLS_gMaestraSAT_BAL).
        /// </summary>
        internal static string scr_ReportePagosDetallado
        {
            get { return ResourceManager.GetString("scr_ReportePagosDetallado", Culture); }
        }

        /// <summary>
        /// CREATE PROCEDURE of the CFDI of a period with their concepts (CLS_gMaestraSAT_DAL.VerifyStoredProcedureComprobantesSAT).
        /// </summary>
        internal static string usp_AuditaNet_ObtenerComprobantesSAT
        {
            get { return ResourceManager.GetString("usp_AuditaNet_ObtenerComprobantesSAT", Culture); }
        }

        /// <summary>
        /// CREATE PROCEDURE of the payment CFDI of a period with their payments and paid documents (CLS_gMaestraSAT_DAL.VerifyStoredProcedureComprobantesSAT).
        /// </summary>
        internal static string usp_AuditaNet_ObtenerComplementosPagoSAT
        {
            get { return ResourceManager.GetString("usp_AuditaNet_ObtenerComplementosPagoSAT", Culture); }
        }

        /// <summary>
        /// Layout (XML) of the OLAP cube ResumenAnualClientSupplier (CLS_gMaestraSAT_BAL.CreateClientSupplierCube).
        /// </summary>
        internal static string OlapCube20150804171813
        {
            get { return ResourceManager.GetString("OlapCube20150804171813", Culture); }
        }
    }
}
