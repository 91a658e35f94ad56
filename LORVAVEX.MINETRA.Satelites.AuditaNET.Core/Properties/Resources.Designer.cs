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
    }
}
