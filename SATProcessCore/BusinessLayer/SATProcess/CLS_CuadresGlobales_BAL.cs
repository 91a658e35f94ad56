using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Properties;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace SATProcessCore.BusinessLayer.SATProcess
{
    /// <summary>
    /// The reports and dashboard of the metadata-against-invoices reconciliation, and the invoices
    /// each project still misses. Report bodies come from the resources of the same name
    /// (usp_RPT_Name); $gMaestraSAT$, $gMetadatosSAT$ and $SAT_CFDI_Diario$ in them become the
    /// project's tables.
    /// </summary>
    public class CLS_CuadresGlobales_BAL
    {
        public const string ReportMetadatosVSCFDI2 = "MetadatosVSCFDI_2";
        public const string ReportSATDiarioVSCFDI = "SATDiarioVSCFDI";
        public const string ReportComprobantesPendientes = "ComprobantesPendientesImportarMetadatos";
        public const string DashboardMetadatosVSCFDI = "MetadatosVSCFDI";

        /// <summary>
        /// The fields of the reconciliation books (CuadresGlobales_AUD and its lightweight twin).
        /// </summary>
        public static readonly string[] CuadreFields =
        {
            "Anio|Anio|NUMERO", "ProjectId|ProjectId|NUMERO", "Proyecto|Proyecto|TEXTO", "NumeroMes|Numero Mes|NUMERO", "Mes|Mes|TEXTO",
            "Porcentaje|Porcentaje|NUMERO", "MetaDatosCompletos|Metadatos Completos|SINO", "PorcentajeMetadatos|Porcentaje Metadatos|NUMERO",
            "Metadatos|Metadatos|NUMERO", "TotalMetadatos|Total Metadatos|NUMERO", "CFDI|CFDI|NUMERO", "TotalCFDI|Total CFDI|NUMERO",
            "MetadatosCancelados|Metadatos Cancelados|NUMERO", "CFDICancelados|CFDI Cancelados|NUMERO", "MetadatosVigentes|Metadatos Vigentes|NUMERO",
            "CFDIVigentes|CFDI Vigentes|NUMERO", "CuadraCantidad|Cuadra Cantidad|SINO", "CuadraTotal|Cuadra Total|SINO",
            "CuadraCancelados|Cuadra Cancelados|SINO", "CuadraVigentes|Cuadra Vigentes|SINO", "Cerrado|Cerrado|SINO"
        };

        public string ConnectionString { get; set; }

        public CLS_CuadresGlobales_BAL(string connectionString = "")
        {
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// Reconciliation of one project's month (filters @ANIO, @MES, @PROJECTID, @PROYECTO and
        /// the previous @METADATOS, @CFDI, @PORCENTAJE). Returns the report's Id.
        /// </summary>
        public int GetOrCreateReportMetadatosVSCFDI2()
        {
            return GetOrCreateReport(ConnectionString, ReportMetadatosVSCFDI2, "Cuadre de metadatos contra CFDI", Resources.usp_RPT_MetadatosVSCFDI_2,
                "@ANIO|NUMERO", "@MES|NUMERO", "@PROJECTID|NUMERO", "@PROYECTO|TEXTO", "@METADATOS|NUMERO", "@CFDI|NUMERO", "@PORCENTAJE|NUMERO");
        }

        /// <summary>
        /// Lightweight reconciliation of one project's month against SAT's daily counts (filters
        /// @ANIO, @MES, @PROJECTID, @PROYECTO). Returns the report's Id.
        /// </summary>
        public int GetOrCreateReportSATDiarioVSCFDI()
        {
            return GetOrCreateReport(ConnectionString, ReportSATDiarioVSCFDI, "Cuadre de SAT CFDI Diario contra CFDI", Resources.usp_RPT_SATDiarioVSCFDI,
                "@ANIO|NUMERO", "@MES|NUMERO", "@PROJECTID|NUMERO", "@PROYECTO|TEXTO");
        }

        /// <summary>
        /// The dashboard of the reconciliation (resource Dash_MetadatosVSCFDI); created the first
        /// time. Returns its Id.
        /// </summary>
        public int GetOrCreateDashboardMetadatosVSCFDI()
        {
            CLS_DashboardDAL DashboardDAL = new CLS_DashboardDAL { ConnectionString = ConnectionString };
            List<CLS_DashboardInfo> Found = DashboardDAL.FindBy(new CLS_DashboardInfo { Name = DashboardMetadatosVSCFDI });
            if (Found.Count > 0) return Found[0].Id;
            return DashboardDAL.Insert(new CLS_DashboardInfo { Name = DashboardMetadatosVSCFDI, XMLContent = Resources.Dash_MetadatosVSCFDI });
        }

        /// <summary>
        /// The invoices SAT's metadata lists for the month that the invoice master lacks, of the
        /// permitted projects (all of them when ProjectId is 0), with the project's name.
        /// </summary>
        public DataTable GetDataTableComprobantesFaltantesMultiempresa2(int Anio, int Mes, int ProjectId)
        {
            ProjectPermission Permission = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance().GetByUserInitials(gUsuario.Iniciales);
            DataTable Result = new DataTable();
            foreach (Project Project in Permission.Projects)
            {
                if (ProjectId != 0 && Project.Id != ProjectId) continue;
                GetOrCreateReport(Project.EbookConnectionString, ReportComprobantesPendientes, "Comprobantes pendientes de importar según metadatos", Resources.usp_RPT_ComprobantesPendientesImportarMetadatos,
                    "@ANIO|NUMERO", "@MES|NUMERO", "@PROJECTID|NUMERO");
                Hashtable Parameters = new Hashtable { { "@ANIO", Anio }, { "@MES", Mes }, { "@PROJECTID", Project.Id } };
                DataTable Missing = SqlHelper.GetTableFromStoredProcedure(CLS_ReportDAL.ProcedurePrefix + ReportComprobantesPendientes, Parameters, Project.EbookConnectionString, 9999);
                if (!Missing.Columns.Contains("PROYECTO")) Missing.Columns.Add("PROYECTO", typeof(string)).DefaultValue = Project.Name;
                foreach (DataRow Row in Missing.Rows) Row["PROYECTO"] = Project.Name;
                Result.Merge(Missing);
            }
            return Result;
        }

        /// <summary>
        /// The report of that name in the database, created from Body (its tables filled in) with
        /// the filters given as "@NAME|TYPE" when missing.
        /// </summary>
        private static int GetOrCreateReport(string connectionString, string Name, string Description, string Body, params string[] Filters)
        {
            CLS_ReportBAL ReportBAL = new CLS_ReportBAL { ConnectionString = connectionString };
            CLS_ReportInfo Report = ReportBAL.GetReport(Name);
            if (Report != null && Report.Id > 0) return Report.Id;

            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = connectionString };
            Report = new CLS_ReportInfo
            {
                Name = Name,
                Description = Description,
                ReportType = CLS_ReportInfo.eReportType.eProcedure,
                SQLStatement = (Body ?? string.Empty)
                    .Replace("$gMaestraSAT$", Maestra.GetHeaderTableName("gMaestraSAT") ?? "gMaestraSAT")
                    .Replace("$gMetadatosSAT$", Maestra.GetHeaderTableName("gMetadatosSAT") ?? "gMetadatosSAT")
                    .Replace("$SAT_CFDI_Diario$", Maestra.GetHeaderTableName("SAT_CFDI_Diario") ?? "SAT_CFDI_Diario")
            };
            List<CLS_ReportQuestionInfo> Questions = new List<CLS_ReportQuestionInfo>();
            foreach (string Filter in Filters)
            {
                string[] Parts = Filter.Split('|');
                Questions.Add(new CLS_ReportQuestionInfo { FilterName = Parts[0], FilterPrompt = Parts[0].TrimStart('@'), FieldType = Parts[1], CompareOperator = "=", Obligatorio = true });
            }
            return ReportBAL.Save(Report, Questions);
        }
    }
}
