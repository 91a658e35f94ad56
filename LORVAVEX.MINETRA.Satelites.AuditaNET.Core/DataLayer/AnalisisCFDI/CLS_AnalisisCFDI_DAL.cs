/*
 * Reads CFDI analysis data from SQL Server for the SAT viewer style reports. Two summary queries
 * build SQL text directly: one takes a script from resources and swaps its @CompanyRFC, @Year and
 * @Month markers for literal values, and the other sums columns of VisoresSAT_ENC.
 * GetOrCreateReportVisoresSATAnalisis registers a report with ten parameters whose order matches
 * the positional arguments GetStoredDetailPerCFDI passes to a procedure named from the same report
 * constant. Every string value placed inside quotes first goes through EscapeSql. All queries run
 * against the ConnectionString property, which the constructor fills from the global configuration
 * when one is set.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.AnalisisCFDI
{
    public class CLS_AnalisisCFDI_DAL
    {
        #region constantes
        public const string BookNameMaestraSAT = "gMaestraSAT";
        public const string BookNameMetadatosSAT = "gMetadatosSATENC";
        /// <summary>
        /// Serves both as the report name and, with the usp_RPT_ prefix added in
        /// GetStoredDetailPerCFDI, as the procedure name, which gives
        /// usp_RPT_RPT_VISORES_SAT_ANALISIS.
        /// </summary>
        public const string ReportVisoresSATAnalisis = "RPT_VISORES_SAT_ANALISIS";
        #endregion

        #region Properties
        /// <summary>
        /// Stays null unless the global configuration supplies a non-empty system connection string
        /// or a caller assigns one after construction.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Resolves book names to the physical table names that are substituted into the report SQL
        /// template.
        /// </summary>
        CLS_MAESTRA MaestraDAL;
        #endregion

        #region constructor
        public CLS_AnalisisCFDI_DAL()
        {
            if (GLOBAL.CONFIG != null && !string.IsNullOrEmpty(GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = GLOBAL.CONFIG.SystemConnectionString;
            }
            MaestraDAL = new CLS_MAESTRA();
        }
        #endregion

        /// <summary>
        /// Obtiene el resumen de navegación comprativo entre CFDI y Metadatos ARS
        /// </summary>
        /// <param name="CompanyRFC">RFC de empresa para filtrar informacion</param>
        /// <param name="year">Año para filtrar informacion</param>
        /// <param name="month">Mes para filtrar informacion</param>
        /// <returns>
        /// total_cfdis, 
        /// total_metadatos, 
        /// total_emitidos_cfdis, 
        /// total_vigentes_cfdis, 
        /// total_reg_iguales_encontrados, 
        /// total_reg_iguales_encontrados_diferencias_montos,
        /// total_reg_iguales_encontrados_metododepago,
        /// total_reg_iguales_encontrados_es_CP
        /// , porc_cfdi_encontrados
        /// , porc_reg_iguales_encontrados_diferencias_montos
        /// , porc_reg_iguales_encontrados_metododepago
        /// , porc_reg_iguales_encontrados_es_CP
        /// </returns>
        public DataTable GetSumarryCFDIAndMetadatos(string companyRFC, int year, int month)
        {
            // Zero or negative values are rejected, but month has no upper bound here, so a value
            // such as 13 still reaches the query.
            if (string.IsNullOrWhiteSpace(companyRFC) || year <= 0 || month <= 0)
                throw new Exception("No recibe los parámetros completos");

            var cmdText = new StringBuilder();
            cmdText.AppendLine(Resources.SP_Get_SumarryCFDIAndMetadatos);
            // StringBuilder.Replace swaps every occurrence of each marker. The RFC goes in as a
            // quoted literal with doubled apostrophes, so A'B becomes 'A''B'. Year and month go in
            // as bare numbers, so month 3 is written as 3, not 03.
            return SqlHelper.ExecuteDatatable(cmdText.Replace("@CompanyRFC", "'" + EscapeSql(companyRFC) + "'").Replace("@Year", year.ToString()).Replace("@Month", month.ToString()).ToString(), ConnectionString);
        }

        /// <summary>
        /// Obtiene la suma de totales de acuerdo a los parámetros para comparar en el reporte de análisis de CFDI
        /// </summary>
        /// <param name="year">Año para filtrar informacion</param>
        /// <param name="month">Mes para filtrar informacion</param>
        /// <param name="origin">Rceptor u Emisor</param>
        /// <param name="cfdiType">Tipo de CFDI I, E, P</param>
        /// <returns>Tabla compuesta por TOTAL_<COLUMN_NAME> que son totales por columna que deben existir tal cual del reporte de visores SAT</returns>
        public DataTable GetSumarryVisorSAT(int year, string month, string origin, string cfdiType)
        {
            // Unlike the summary above, month arrives as text, so its format must match the stored
            // PERIODO values exactly, for example "3" and "03" are different filters.
            if (year <= 0 || string.IsNullOrWhiteSpace(month) || string.IsNullOrWhiteSpace(origin) || string.IsNullOrWhiteSpace(cfdiType))
                throw new Exception("No recibe los parámetros completos");

            var cmdText = new StringBuilder();
            cmdText.AppendLine("SELECT");
            cmdText.AppendLine("SUM(CANCELADAS)              AS TOTAL_CANCELADAS,");
            cmdText.AppendLine("SUM(VIGENTES)                AS TOTAL_VIGENTES,");
            cmdText.AppendLine("SUM(SUBTOTAL)                AS TOTAL_SUBTOTAL,");
            cmdText.AppendLine("SUM(DESCUENTO)               AS TOTAL_DESCUENTO,");
            cmdText.AppendLine("SUM(SUBTOTAL_NETO)           AS TOTAL_SUBTOTAL_NETO,");
            cmdText.AppendLine("SUM(RET_ISR)                 AS TOTAL_RET_ISR,");
            cmdText.AppendLine("SUM(RET_IVA)                 AS TOTAL_RET_IVA,");
            cmdText.AppendLine("SUM(RET_IEPS)                AS TOTAL_RET_IEPS,");
            cmdText.AppendLine("SUM(TRAS_IVA_BASE_PODEBI)    AS TOTAL_TRAS_IVA_BASE_PODEBI,");
            cmdText.AppendLine("SUM(TRAS_IVA_BASE_NO_OBJETO) AS TOTAL_TRAS_IVA_BASE_NO_OBJETO,");
            cmdText.AppendLine("SUM(TRAS_IVA_BASE_EXENTO)    AS TOTAL_TRAS_IVA_BASE_EXENTO,");
            cmdText.AppendLine("SUM(TRAS_IVA_BASE_0)         AS TOTAL_TRAS_IVA_BASE_0,");
            cmdText.AppendLine("SUM(TRAS_IVA_BASE_8)         AS TOTAL_TRAS_IVA_BASE_8,");
            cmdText.AppendLine("SUM(TRAS_IVA_BASE_16)        AS TOTAL_TRAS_IVA_BASE_16,");
            cmdText.AppendLine("SUM(TRAS_IVA_IMPUESTO_8)     AS TOTAL_TRAS_IVA_IMPUESTO_8,");
            cmdText.AppendLine("SUM(TRAS_IVA_IMPUESTO_16)    AS TOTAL_TRAS_IVA_IMPUESTO_16,");
            cmdText.AppendLine("SUM(TRAS_IEPS_BASE)          AS TOTAL_TRAS_IEPS_BASE,");
            cmdText.AppendLine("SUM(TRAS_IEPS_IMPUESTO)      AS TOTAL_TRAS_IEPS_IMPUESTO");
            cmdText.AppendLine("FROM VisoresSAT_ENC");
            // Only EJERCICIO is written unquoted; the other three filters are quoted text with
            // apostrophes doubled by EscapeSql.
            cmdText.AppendLine($"WHERE EJERCICIO = {year} AND PERIODO = '{EscapeSql(month)}' AND FACTURA_DIRECCION = '{EscapeSql(origin)}' AND CFDI_TIPO = '{EscapeSql(cfdiType)}'");

            return SqlHelper.ExecuteDatatable(cmdText.ToString(), ConnectionString);
        }

        public int GetOrCreateReportVisoresSATAnalisis()
        {
            // The list follows the same order as the arguments of the EXEC in
            // GetStoredDetailPerCFDI: year, month text, month id, grouping id, origin, CFDI type,
            // regime, module, summary flag and filter.
            var Parameters = new List<CLS_ReportQuestionInfo>(){
                new CLS_ReportQuestionInfo()
                {
                    // All ten are mandatory with an empty default and an "Igual a" comparison.
                    // Only the origin and CFDI type entries also carry a help id, which CLS_HELP
                    // looks up by key.
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Filtro: ", FilterName = "@ANIO",          FieldType = "NUMERO", CompareOperator = "Igual a"
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Filtro: ", FilterName = "@MES",           FieldType = "TEXTO",  CompareOperator = "Igual a"
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Filtro: ", FilterName = "@MES_ID",        FieldType = "NUMERO", CompareOperator = "Igual a"
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Filtro: ", FilterName = "@AgrupacionIdSAT",FieldType = "NUMERO", CompareOperator = "Igual a"
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Origen: ", FilterName = "@ORIGEN",        FieldType = "TEXTO",  CompareOperator = "Igual a", HelpId = new CLS_HELP().GetHelpId("AYUDA-gOrigenFiltradoSinNomina")
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Tipo CFDI: ",   FilterName = "@TIPO_CFDI",   FieldType = "TEXTO",  CompareOperator = "Igual a", HelpId = new CLS_HELP().GetHelpId("AYUDA-gTipoComprobanteFiltradoIEP")
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Regimen: ", FilterName = "@REGIMEN",      FieldType = "TEXTO",  CompareOperator = "Igual a"
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Modulo: ",  FilterName = "@MODULO",       FieldType = "TEXTO",  CompareOperator = "Igual a"
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Resumir: ", FilterName = "@ES_RESUMIDO",  FieldType = "NUMERO", CompareOperator = "Igual a"
                },
                new CLS_ReportQuestionInfo()
                {
                    Obligatorio=true, DefaultValue = "", FilterPrompt = "Filtro: ", FilterName = "@FILTRO",        FieldType = "NUMERO", CompareOperator = "Igual a"
                }
            };
            
            // Each book is resolved to its header table name. Only the CFDI book also supplies its
            // detail table.
            var headerName = MaestraDAL.GetHeaderTableName("GMAESTRASAT");
            var headerCfdi = MaestraDAL.GetHeaderTableName("GCOMPROBANTESATENC");
            var detailCFDI = MaestraDAL.GetDetailTableName("GCOMPROBANTESATENC");
            var pagosHeader = MaestraDAL.GetHeaderTableName("COMPLEMENTOSPAGOSPAGOSAT");
            var pagosDetailDoctos = MaestraDAL.GetHeaderTableName("COMPLEMENTOSPAGOSDOCTORELACIONADOSAT");
            var pagosDetailRetenciones = MaestraDAL.GetHeaderTableName("COMPLEMENTOSPAGOSRETENCIONSAT");
            var pagosDetailRetenciones10 = MaestraDAL.GetHeaderTableName("AUD_IMPUESTOSRETENCIONES");
            var pagosDetailTraslados = MaestraDAL.GetHeaderTableName("COMPLEMENTOSPAGOSTRASLADOSAT");
            var pagosDetailTraslados10 = MaestraDAL.GetHeaderTableName("AUD_IMPUESTOSTRASLADOS");
            var diesel = MaestraDAL.GetHeaderTableName("FORMADEPAGODIESEL");
            var usoCFDI = MaestraDAL.GetHeaderTableName("USOCFDISAT_ENC");
            var bookMeses = MaestraDAL.GetHeaderTableName("MESES");

            // string.Format fills placeholder {i} with argument i. {0} and {1} are the two
            // procedure names, and {2} through {13} are the twelve table names in the order
            // resolved above, so moving an argument changes which table the SQL reads.
            var rawSQl = string.Format(Resources.Get_VisoresSAT_Analisis, "PROC_VISORES_SAT_LIMIT_PRECISION", "PROC_VISORES_SAT_STYLE_ROUND_VISORES", headerName, headerCfdi, detailCFDI, pagosHeader, pagosDetailDoctos, pagosDetailRetenciones, pagosDetailRetenciones10, pagosDetailTraslados, pagosDetailTraslados10, diesel, usoCFDI, bookMeses);
            // GetOrCreateReport receives the name, the filled SQL, the parameter list and a
            // description, and the id it returns is handed straight back to the caller.
            var reportId = new CLS_ReportsDAL().GetOrCreateReport(ReportVisoresSATAnalisis, rawSQl, Parameters, "Reporte similar a los visores SAT del regimen simplificado de confianza usando los satelites de LORVAVEX");
            return reportId;
        }

        public DataTable GetStoredDetailPerCFDI(int Anio, string Mes, int Mes_Id, int AgrupacionIdSAT, string Origen, string TIPO_CFD, string Regimen, string Modulo, int Resumir, int Filtro)
        {
            // Grouping id, summary flag and filter are not checked, so zero or negative values
            // pass through unchanged.
            if (Anio <= 0 || string.IsNullOrWhiteSpace(Mes) || Mes_Id <= 0 || string.IsNullOrWhiteSpace(Origen) || string.IsNullOrWhiteSpace(TIPO_CFD) || string.IsNullOrWhiteSpace(Regimen) || string.IsNullOrWhiteSpace(Modulo))
            {
                throw new Exception("No recibí los parámetros completos...");
            }
            // Numbers are written bare and text is quoted with doubled apostrophes. The 930-second
            // timeout, 15.5 minutes, replaces the command default.
            return GetDatatableWithTransaction($"EXEC usp_RPT_{ReportVisoresSATAnalisis} {Anio}, '{EscapeSql(Mes)}', {Mes_Id}, {AgrupacionIdSAT}, '{EscapeSql(Origen)}', '{EscapeSql(TIPO_CFD)}', '{EscapeSql(Regimen)}', '{EscapeSql(Modulo)}', {Resumir}, {Filtro}", 930);
        }

        /// <summary>
        /// Opens a new connection for each call, runs the query through a single reader and returns
        /// the fully loaded table. No transaction object is created here.
        /// </summary>
        public DataTable GetDatatableWithTransaction(string query, int TimeoutQuery = 0)
        {
            try
            {
                var newTable = new DataTable();
                using (var conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (var cmd = new SqlCommand(query, conn))
                    {
                        // A timeout of zero or below leaves the SqlCommand default of 30 seconds
                        // in place.
                        if (TimeoutQuery > 0)
                        {
                            cmd.CommandTimeout = TimeoutQuery;
                        }
                        using (var reader = cmd.ExecuteReader())
                        {
                            // Load reads the whole result set, so the table is complete before the
                            // reader and connection are closed.
                            newTable.Load(reader);
                            cmd.Dispose();
                            reader.Close();
                            conn.Close();
                            return newTable;
                        }
                    }
                }
            }
            catch (Exception me)
            {
                // Any failure, including connection and timeout errors, is rethrown as a plain
                // Exception. Its message is the class name, the method name and the original
                // message, for example "CLS_AnalisisCFDI_DAL.GetDatatableWithTransaction:
                // <original message>", followed by a newline.
                throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + ": " + me.Message + Environment.NewLine);
            }
        }

        private static string EscapeSql(string value)
        {
            // Doubles each apostrophe so the value stays inside a single-quoted SQL literal; A'B
            // becomes A''B, and null returns null.
            return value?.Replace("'", "''");
        }
    }
}
