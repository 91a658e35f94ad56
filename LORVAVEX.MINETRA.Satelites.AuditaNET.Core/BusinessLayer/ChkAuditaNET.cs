/*
 * Installs or updates AuditaNET in the project database. It describes the module's books, then
 * verifies them inside one set of connections and transactions, then adds everything that sits on
 * top of those books. GetDefaultBookStruct builds the list of book structures, mostly through the
 * Book helper, which turns short "Name:TYPE:Length:D" specs into eBook templates.
 * ExecuteAssemblyBookStructure opens the transactional connections and publishes them in the
 * static SqlHelper.CHKConnections. It then runs the base class's book verification, fills the
 * default general configuration and calls VerifyReportsAndProcedures. It commits only after all of
 * these steps; if any step throws, it rolls back and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Divisas;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ImpLocal;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.PROCNASA.Clases;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Install and update of the AuditaNET module: creates or completes its books (the master book
    /// of the CFDI read from the SAT, gMaestraSAT, its currency and local taxes complements, and the
    /// general configuration with its one document, the lists of articles 69 and 69-B with their
    /// logs) in the project's eBook database, all in one transaction.
    /// </summary>
    public class ChkAuditaNET : CLS_AssemblyStructure
    {
        /// <summary>
        /// The module name is passed as the Assembly argument of every book structure below and is
        /// also returned by GetAssemblyName, so renaming it changes the owner recorded for every
        /// AuditaNET book.
        /// </summary>
        public const string AssemblyName = "AuditaNET";

        /// <summary>
        /// The Spanish description is the text shown for the module.
        /// </summary>
        public override string GetAssemblyDescription()
        {
            return "AuditaNET: auditoría de los CFDI del SAT";
        }

        /// <summary>
        /// AuditaNET supplies no icon: callers receive null and must handle it.
        /// </summary>
        public override Image GetAssemblyIcon()
        {
            return null;
        }

        public override string GetAssemblyName()
        {
            return AssemblyName;
        }

        /// <summary>
        /// AuditaNET has no web address to return, so callers receive an empty string rather than
        /// null.
        /// </summary>
        public override string GetAssemblyUrl()
        {
            return string.Empty;
        }

        /// <summary>
        /// The master book and its complements, then the books the import writes beside it (the
        /// invoice with its concepts, its taxes, its payments, the payroll receipts: the columns
        /// CLS_gMaestraSAT_DAL.Save3 and CLS_ReciboSAT_BAL write), the import log, the
        /// classifications the viewers read, the general configuration and the books of the lists of
        /// articles 69 and 69-B.
        /// </summary>
        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            // BookName2 and BookName3 are read through an instance, so one
            // CLS_ComplementosPagosSATDAL is created just to name the payment and related-document
            // books.
            CLS_ComplementosPagosSATDAL Pagos = new CLS_ComplementosPagosSATDAL();
            // The list keeps a fixed order: the structures the module's business classes provide,
            // then the books built inline here, then the article 69 list books and the ERP payment
            // books appended by Concat.
            return new List<CLS_BookStructure>
            {
                new CLS_gMaestraSAT_BAL().GetBookStructure(AssemblyName),
                new CLS_Divisas_BAL().GetBookStructure(AssemblyName),
                new CLS_ImpuestosLocalesBAL().GetBookStructure(AssemblyName),
                new CLS_TrasladosLocalesBAL().GetBookStructure(AssemblyName),
                new CLS_RetencionesLocalesBAL().GetBookStructure(AssemblyName),
                Book(AssemblyName, CLS_gComprobanteSAT_DAL.m_BookName, "Facturas de los CFDI del SAT y sus conceptos",
                    "IdgMaestraSAT:NUMERO:10", "UUIDSAT:TEXTO:36", "SerieSAT", "FolioSAT", "FechaSAT:FECHA", "FechaTimbradoSAT:FECHA", "FormaDePagoSAT",
                    "CondicionesDePagoSAT:TEXTO:1000", "ConfirmacionSAT", "NoCertificadoSAT", "SelloCFDSAT:TEXTO:4000", "SelloSAT:TEXTO:4000", "EmisorRFCSAT",
                    "EmisorRazonSocialSAT:TEXTO:500", "ReceptorRFCSAT", "ReceptorRazonSocialSAT:TEXTO:500", "ReceptorResidenciaFiscalSAT", "ReceptorNumRegIdTribSAT",
                    "ReceptorUsoCFDISAT", "CfdiRelacionadoTipoRelacionSAT", "CfdiRelacionadoUUIDSAT:TEXTO:4000", "SubtotalSAT:NUMERO", "DescuentoSAT:NUMERO",
                    "IvaSAT:NUMERO", "TotalSAT:NUMERO", "NoIdentificacionSAT:TEXTO:100:D", "ClaveProdServSAT:TEXTO:100:D", "ClaveUnidadSAT:TEXTO:100:D",
                    "UnidadSAT:TEXTO:100:D", "DescripcionSAT:TEXTO:1000:D", "CantidadSAT:NUMERO:18:D", "ValorUnitarioSAT:NUMERO:18:D", "ImporteSAT:NUMERO:18:D",
                    "DescuentoSAT:NUMERO:18:D"),
                Book(AssemblyName, CLS_gMaestraSAT_DAL.BookImpuestosTraslados, "Impuestos trasladados de los CFDI del SAT",
                    "IdComprobante:NUMERO:10", "impuesto", "tipoFactor", "tasa:NUMERO", "importe:NUMERO"),
                Book(AssemblyName, CLS_gMaestraSAT_DAL.BookImpuestosRetenciones, "Impuestos retenidos de los CFDI del SAT",
                    "IdComprobante:NUMERO:10", "impuesto", "importe:NUMERO"),
                Book(AssemblyName, Pagos.BookName2, "Pagos de los complementos de pago del SAT",
                    "OperacionIdSAT:NUMERO:10", "RFCSAT", "FechaPagoSAT:FECHA", "FormaDePagoPSAT", "MonedaPSAT", "MontoSAT:NUMERO", "NumOperacionSAT",
                    "RfcEmisorCtaOrdSAT", "NomBancoOrdExtSAT", "CtaOrdenanteSAT", "RfcEmisorCtaBenSAT", "CtaBeneficiarioSAT", "TipoCadPagoSAT",
                    "CertPagoSAT:TEXTO:4000", "CadPagoSAT:TEXTO:4000", "SelloPagoSAT:TEXTO:4000"),
                Book(AssemblyName, Pagos.BookName3, "Documentos relacionados de los pagos del SAT",
                    "OperacionIdSAT:NUMERO:10", "IdDocumentoSAT:TEXTO:36", "SerieSAT", "FolioSAT", "MonedaDRSAT", "TipoCambioDRSAT:NUMERO", "MetodoDePagoDRSAT",
                    "NumParcialidadSAT:NUMERO", "ImpSaldoAntSAT:NUMERO", "ImpPagadoSAT:NUMERO", "ImpSaldoInsolutoSAT:NUMERO"),
                Book(AssemblyName, CLS_gMaestraSAT_DAL.BookPagosImpuestos, "Impuestos de los pagos del SAT",
                    "OperacionIdSAT:NUMERO:10", "TotalImpuestosRetenidosSAT:NUMERO", "TotalImpuestosTrasladadosSAT:NUMERO"),
                Book(AssemblyName, CLS_gMaestraSAT_DAL.BookPagosTraslados, "Traslados de los pagos del SAT",
                    "OperacionIdSAT:NUMERO:10", "ImpuestoPSAT", "TipoFactorPSAT", "TasaOCuotaPSAT:NUMERO", "ImportePSAT:NUMERO"),
                Book(AssemblyName, CLS_gMaestraSAT_DAL.BookPagosRetenciones, "Retenciones de los pagos del SAT",
                    "OperacionIdSAT:NUMERO:10", "ImpuestoPSAT", "ImportePSAT:NUMERO"),
                Book(AssemblyName, CLS_ReciboSAT_DAL.m_BookName, "Recibos de nómina de los CFDI del SAT",
                    "ClaveNominaSAT:TEXTO:255", "ComprobanteIdSAT:NUMERO:10", "TipoMovimientoSAT", "RFCSAT", "RazonSocialSAT:TEXTO:500", "SerieSAT", "FolioSAT",
                    "MonedaSAT", "TipodeCambioSAT:NUMERO", "FormaPagoSAT", "MetodoPagoSAT", "CondicionesDePagoSAT:TEXTO:1000", "SubtotalSAT:NUMERO", "TotalSAT:NUMERO",
                    "ConceptoPagoSAT:TEXTO:1000", "CalleSAT", "NoExteriorSAT", "NoInteriorSAT", "ColoniaSAT", "LocalidadSAT", "ReferenciaSAT", "MunicipioSAT",
                    "EstadoSAT", "PaisSAT", "CodigoPostalSAT", "VersionSAT", "TipoNominaSAT", "FechaPagoSAT:FECHA", "FechaInicialPagoSAT:FECHA",
                    "FechaFinalPagoSAT:FECHA", "NumDiasPagadosSAT:NUMERO", "NumEmpleadoSAT", "TipoRegimenSAT", "NumSeguridadSocialSAT", "DepartamentoSAT",
                    "BancoSAT", "FechaInicioRelLaboralSAT:FECHA", "PuestoSAT", "TipoContratoSAT", "TipoJornadaSAT", "PeriodicidadPagoSAT",
                    "SalarioBaseCotAporSAT:NUMERO", "RiesgoPuestoSAT", "SalarioDiarioIntegradoSAT:NUMERO", "RegistroPatronalSAT", "CURPSAT", "CLABESAT",
                    "AntiguedadSAT", "EmisorCurpSAT", "RfcPatronOrigenSAT", "OrigenRecursoSAT", "MontoRecursoPropioSAT:NUMERO", "SindicalizadoSAT",
                    "CuentaBancariaSAT", "ClaveEntFedSAT", "SubRFCLaboraSAT", "SubPorcentajeTiempoSAT:NUMERO", "TipoPercepcion_DeduccionSAT", "ClaveSAT",
                    "ConceptoSAT:TEXTO:500", "ImporteGravadoSAT:NUMERO", "ImporteExentoSAT:NUMERO", "DeduccionImporteSAT:NUMERO", "AccionValorMercadoSAT:NUMERO",
                    "AccionPrecioAlOtorgarseSAT:NUMERO", "JubTotalPagadoSAT:NUMERO", "JubTotalParcialidadSAT:NUMERO", "JubMontoDiarioSAT:NUMERO",
                    "JubIngresoAcumulableSAT:NUMERO", "JubIngresoNoAcumulableSAT:NUMERO", "SepTotalPagadoSAT:NUMERO", "SepNumAniosServicioSAT:NUMERO",
                    "SepUltimoSueldoMensOrdSAT:NUMERO", "SepIngresoAcumulableSAT:NUMERO", "SepIngresoNoAcumulableSAT:NUMERO", "TipoOtroPagoSAT",
                    "OtroPagoClaveSAT", "OtroPagoConceptoSAT:TEXTO:500", "OtroPagoImporteSAT:NUMERO", "OtroPagoSubsidioCausadoSAT:NUMERO",
                    "CompensacionSaldoAFavorSAT:NUMERO", "CompensacionAnioSAT:NUMERO", "CompensacionRemanenteSalFavSAT:NUMERO", "DiasIncapacidadSAT:NUMERO",
                    "TipoIncapacidadSAT", "ImporteMonetarioSAT:NUMERO", "DescuentoIncapacidadSAT:NUMERO", "DiasHorasExtraSAT:NUMERO", "TipoHorasExtraSAT",
                    "HorasExtraSAT:NUMERO", "ImportePagadoHorasExtraSAT:NUMERO"),
                Book(AssemblyName, CLS_Bitacora_DAL.BookName, "Bitácora de importación de los CFDI del SAT",
                    "IdgMaestraSAT:NUMERO:10", "FileNameSAT:TEXTO:255", "FullFileNameSAT:TEXTO:1000", "XMLSAT:ARCHIVO", "OrigenSAT", "EventoSAT",
                    "MessageSAT:TEXTO:4000", "FechaImportacionSAT:FECHA", "FechaDeEventoSAT:FECHA", "UsuarioSAT"),
                Book(AssemblyName, CLS_AgrupacionesSAT_DAL.m_BookName, "Clasificaciones de los CFDI del SAT",
                    "DESCRIPCION:TEXTO:255", "Origen", "TipoComprobante"),
                Book(AssemblyName, CLS_MesesDAL.BookName, "Meses del año", "NumeroMes:NUMERO", "NombreMes:TEXTO:20"),
                FielBook(AssemblyName),
                new CLS_GeneralConfig_BAL().GetBookStructure(AssemblyName)
            }.Concat(Articulo69.CLS_ArticuloListaBAL.GetBookStructures(AssemblyName)).Concat(ERP.CLS_PagosERP_BAL.GetBookStructures(AssemblyName)).ToList();
        }

        /// <summary>
        /// The procedures the summaries, the IVA and the CFDI screens run (the resources chk_NAME, with the tables of
        /// the project's books in place of &lt;BOOK&gt;), made anew on each install.
        /// </summary>
        public static readonly string[] Procedures =
        {
            "usp_RPT_AuditaNet_ResumenAnualPagos", "usp_RPT_AuditaNet_ResumenAnualPagos2", "usp_RPT_AuditaNet_ResumenMensual", "usp_RPT_AuditaNet_ResumenMensualCancelados",
            "usp_RPT_GET_IVA_CALCULO_MASTER", "usp_RPT_GET_IVA_CALCULO_RESUMEN_MENSUAL", "usp_RPT_GET_IVA_CALCULO_RESUMEN_MENSUAL_GROUPING",
            "usp_RPT_GET_IVA_CALCULO_DETALLE_IMPUESTOS", "usp_RPT_GET_IVA_CALCULO_DETALLE_IMPUESTOS_GROUPING", "usp_RPT_GET_IVA_CALCULO_DETALLE_CFDI",
            "usp_RPT_GET_IVA_CFDI_STRUCTURE", "usp_RPT_AuditaNet_ResumenMensual_BCI", "usp_RPT_AuditaNet_ComprobantesImportados", "usp_RPT_GET_IMPUESTOS_SAT",
            "usp_RPT_GET_IMPUESTOS_LOCALES"
        };

        /// <summary>
        /// The dashboards of the IVA screens (month and tax summaries), a grid over the data their
        /// screen hands in place of its SQL source.
        /// </summary>
        public static readonly string[][] Dashboards =
        {
            new[] { "Dashboard_IVA_Calculo_Resumen_Mensual_Group", "IVA por mes" },
            new[] { "Dashboard_IVA_Calculo_Detalle_Impuestos_Group", "IVA por impuesto" }
        };

        /// <summary>
        /// After the books: AuditaNET's permissions over its origins and the requests' monitors
        /// (granted to every user when created, as Guardata's install does its own), the twelve
        /// months of MESES when it has none, the IVA's table, the procedures, the reports of
        /// CLS_gMaestraSAT_BAL (those an install may rewrite, ActualizarPorChk) and the dashboards.
        /// </summary>
        private void VerifyReportsAndProcedures()
        {
            // Four system permissions are created under AuditaNET's system id, each identified by
            // its AuditaNet_Permissions value cast to int.
            CoreFoundation.ABCP.DataLayer.CLS_Permission Permission = new CoreFoundation.ABCP.DataLayer.CLS_Permission();
            Permission.CreateSystemPermission(CLS_PermissionBAL.AuditaNetSystemId, (int)CLS_PermissionBAL.AuditaNet_Permissions.CLIENTES, "Clientes", true);
            Permission.CreateSystemPermission(CLS_PermissionBAL.AuditaNetSystemId, (int)CLS_PermissionBAL.AuditaNet_Permissions.PROVEEDORES, "Proveedores", true);
            Permission.CreateSystemPermission(CLS_PermissionBAL.AuditaNetSystemId, (int)CLS_PermissionBAL.AuditaNet_Permissions.RECIBOS, "Recibos de Nómina", true);
            Permission.CreateSystemPermission(CLS_PermissionBAL.AuditaNetSystemId, (int)CLS_PermissionBAL.AuditaNet_Permissions.MONITOR_SOLICITUDES, "Monitor de Solicitudes SAT", true);
            // Everything from here on uses the global system connection string from PROCNASA's
            // configuration; it does not receive a connection string as a parameter.
            string ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            // The months are seeded only when the book has no rows at all. A book that already
            // holds any month, even only some of them, is left as it is.
            if (new CLS_MesesDAL(ConnectionString).GetSimpleHelpTable().Rows.Count == 0)
            {
                // The array order fixes each month's number: index 0 is Enero.
                string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };
                // NumeroMes is stored as i + 1 in text form with a Number field type, so Enero
                // gets "1" and Diciembre gets "12".
                for (int i = 0; i < Meses.Length; i++)
                    CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(CLS_MesesDAL.BookName, new List<CLS_FieldValues> { new CLS_FieldValues("NumeroMes", (i + 1).ToString(), ModEnums.FieldType.Number), new CLS_FieldValues("NombreMes", Meses[i]) }, null, ConnectionString);
            }
            // The IVA breakdown table is created only when OBJECT_ID finds no user table ('U') of
            // that name. The CREATE script comes from the resource chk_DBGTS_DET_IVA_DESGLOSE and
            // is run through EXEC as a parameter, so an existing table and its data are never
            // touched.
            SqlHelper.ExecuteDatatableWithParameters("IF OBJECT_ID(@Table, 'U') IS NULL EXEC(@Create)", ConnectionString,
                new SqlParameter("@Table", "DBGTS_DET_IVA_DESGLOSE"), new SqlParameter("@Create", Resources.ResourceManager.GetString("chk_DBGTS_DET_IVA_DESGLOSE")));
            // CLS_MAESTRA resolves each book name to the physical header table that the procedures
            // must query in this project.
            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            CLS_ComplementosPagosSATDAL Pagos = new CLS_ComplementosPagosSATDAL();
            // The procedure scripts use these placeholders instead of table names. The closing ">"
            // means "<TRASLADOS>" cannot match inside "<TRASLADOSLOCALES>", so the dictionary
            // order does not affect the result.
            Dictionary<string, string> Tables = new Dictionary<string, string>
            {
                { "<GMAESTRASAT>", Maestra.GetHeaderTableName(new CLS_gMaestraSAT_DAL().BookName) },
                { "<TRASLADOS>", Maestra.GetHeaderTableName(CLS_gMaestraSAT_DAL.BookImpuestosTraslados) },
                { "<RETENCIONES>", Maestra.GetHeaderTableName(CLS_gMaestraSAT_DAL.BookImpuestosRetenciones) },
                { "<PAGOS>", Maestra.GetHeaderTableName(Pagos.BookName2) },
                { "<DOCTOS>", Maestra.GetHeaderTableName(Pagos.BookName3) },
                { "<MESES>", Maestra.GetHeaderTableName(CLS_MesesDAL.BookName) },
                { "<AGRUPACIONES>", Maestra.GetHeaderTableName(CLS_AgrupacionesSAT_DAL.m_BookName) },
                { "<TRASLADOSLOCALES>", Maestra.GetHeaderTableName(CLS_TrasladosLocalesBAL.BookName) },
                { "<RETENCIONESLOCALES>", Maestra.GetHeaderTableName(CLS_RetencionesLocalesBAL.BookName) }
            };
            // Each procedure name doubles as the key of its script: "usp_RPT_GET_IMPUESTOS_SAT" is
            // read from the resource "chk_usp_RPT_GET_IMPUESTOS_SAT".
            foreach (string Procedure in Procedures)
            {
                // ResourceManager.GetString returns null for a missing resource name, and the
                // Replace below then throws. That exception reaches the catch in
                // ExecuteAssemblyBookStructure, which rolls back the install.
                string Create = Resources.ResourceManager.GetString("chk_" + Procedure);
                // Every placeholder is replaced in turn, so one script may refer to several books.
                foreach (KeyValuePair<string, string> Table in Tables)
                    Create = Create.Replace(Table.Key, Table.Value);
                // Each procedure is dropped if it exists and then created again, so changes to a
                // resource script take effect on every install. The name is wrapped in brackets
                // inside the DROP text passed to EXEC.
                SqlHelper.ExecuteDatatableWithParameters("IF OBJECT_ID(@Procedure, 'P') IS NOT NULL EXEC(@Drop); EXEC(@Create);", ConnectionString,
                    new SqlParameter("@Procedure", Procedure), new SqlParameter("@Drop", "DROP PROCEDURE [" + Procedure + "]"), new SqlParameter("@Create", Create));
            }
            // One CLS_gMaestraSAT_BAL instance creates every report below, so their connection and
            // settings come from that one default-constructed object.
            CLS_gMaestraSAT_BAL Reports = new CLS_gMaestraSAT_BAL();
            Reports.GetOrCreateReportReporteFacturaResumen();
            Reports.GetOrCreateReportReporteFacturaDetallado();
            Reports.GetOrCreateReportReporteVentasxCliente();
            Reports.GetOrCreateReportReporteVentasxProducto();
            Reports.GetOrCreateReportReporteComprasxProveedor();
            Reports.GetOrCreateReportReporteComprasxProducto();
            Reports.GetOrCreateReportReporteFacturasDuplicadas();
            Reports.GetOrCreateReportReporteHistorialdeSolicitudesXUsuario();
            Reports.GetOrCreateReportReporteRecibosNomina();
            Reports.GetOrCreateReportReporteRecibosdeNominaDetallado();
            Reports.GetOrCreateReportReporteNomina3();
            Reports.GetOrCreateReportReporteRecibosDuplicados();
            Reports.GetOrCreateReportReporteNominasImportadas();
            Reports.GetOrCreateReportReporteNominasImportadasSAT();
            Reports.GetOrCreateReportReportePagosDetallado();
            Reports.GetOrCreateReporteComprobantesConPagoLineal();
            // The yearly and 80-20 reports and the cube AuditaNET.exe opens by name (ANAU, ANAV, ANAW, ANAS, ANAT, ANAR), over its books.
            CLS_gMaestraSATFieldNames Datos = new CLS_gMaestraSATFieldNames();
            // Datos and Comprobante hold the field names of the master and invoice books, and
            // several generic reports below share the same instances. Each generic report also
            // receives the argument 1.
            CLS_gComprobanteSATFieldNames Comprobante = new CLS_gComprobanteSATFieldNames();
            // The default functions are verified before the generic yearly and 80-20 reports are
            // created.
            Reports.VerifyDefaultFunctions();
            Reports.GetOrCreateGetReporteVentasAnualGeneric(1, Datos, Comprobante);
            Reports.GetOrCreateGetReporteComprasAnualGeneric(1, Datos, Comprobante);
            Reports.GetOrCreateReportIngresosVsEgresosGeneric(1);
            Reports.GetOrCreateReportVentasCliente8020Generic(1, Datos);
            Reports.GetOrCreateReportComprasProveedores8020Generic(1, Datos, Comprobante);
            // The client and supplier cube and the CFDI hand-off procedures come after the
            // reports, with the same Reports instance.
            Reports.CreateClientSupplierCube();
            Reports.VerifyStoredProcedureComprobantesSAT();
            // The advanced search (ANRW 1, and ANRW 0 over Guardata's books): its paged search, its monthly summary and the help of its open fields.
            CLS_Reports_BAL Busqueda = new CLS_Reports_BAL();
            // The three SAT variants of the advanced search are followed by Guardata's summary and
            // its help, all on one CLS_Reports_BAL instance.
            Busqueda.GetOrCreateBusquedaAvanzadaMejorada();
            Busqueda.GetOrCreateResumenBusquedaAvanzadaMejorada();
            Busqueda.GetOrCreateAutoayudaBusquedaAvanzadaMejoradaSAT();
            Busqueda.GetOrCreateResumenBusquedaAvanzadaMejoradaGuardata();
            Busqueda.GetOrCreateAutoayudaBusquedaAvanzadaMejorada();
            // DashboardBAL only looks dashboards up by name, and the insert goes through a
            // separate CLS_DashboardDAL on the same connection string.
            CLS_DashboardBAL DashboardBAL = new CLS_DashboardBAL { ConnectionString = ConnectionString };
            foreach (string[] Dashboard in Dashboards)
            {
                // A dashboard is inserted only when GetId returns 0 for its name, so an existing
                // dashboard keeps its current XML. In the XML, both the title and the data source
                // name take Dashboard[1]; for the first entry both read "IVA por mes".
                if (DashboardBAL.GetId(Dashboard[0]) == 0)
                    new CLS_DashboardDAL { ConnectionString = ConnectionString }.Insert(new CLS_DashboardInfo
                    {
                        Name = Dashboard[0],
                        XMLContent = string.Format("<Dashboard><Title Text=\"{0}\" /><DataSources><SqlDataSource ComponentName=\"dashboardSqlDataSource1\"><Name>{0}</Name></SqlDataSource></DataSources>" +
                            "<Items><Grid ComponentName=\"gridDashboardItem1\" DataSource=\"dashboardSqlDataSource1\" /></Items></Dashboard>", Dashboard[1])
                    });
            }
        }

        /// <summary>
        /// Verifies the books inside one transaction, committed when all of them are done and
        /// rolled back on the first failure; returns how many were verified.
        /// </summary>
        public override int ExecuteAssemblyBookStructure()
        {
            // One CLS_CHKConnections object owns the connections and transactions for the whole
            // install. It is either committed or rolled back, depending on how the try block ends.
            CLS_CHKConnections Connections = new CLS_CHKConnections();
            try
            {
                Connections.StartConnectionsAndTransactions();
                // The connections are placed in the static SqlHelper.CHKConnections before any
                // book work. The catch block checks this same static field before it rolls back.
                SqlHelper.CHKConnections = Connections;
                // The count returned by the base verification becomes this method's result; the
                // steps after it do not change the count.
                int Result = base.ExecuteAssemblyBookStructure();
                // The general configuration's default data is filled after the books exist and
                // before the reports and procedures that follow.
                new CLS_GeneralConfig_BAL().FillDefaulDataBase();
                VerifyReportsAndProcedures();
                // The commit is the last step of the try block, so a failure in the configuration,
                // the months, the procedures, the reports or the dashboards also leads to the
                // rollback branch.
                Connections.CloseWithCommit();
                return Result;
            }
            catch (Exception ex)
            {
                // Rollback is attempted only when SqlHelper.CHKConnections holds a value.
                if (SqlHelper.CHKConnections != null)
                {
                    Connections.CloseWithRollBack();
                }
                // The new exception carries only the original message, prefixed with
                // "ExecuteAssemblyBookStructure: "; the original exception's type and stack trace
                // are not passed on.
                throw new Exception(string.Format("ExecuteAssemblyBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// A book of a module, its fields given as "Name[:TYPE[:Length[:D]]]" (TEXTO of 100 by
        /// default, 18 for the other types; D puts the field in the detail table).
        /// </summary>
        /// <summary>
        /// The project's e.firma, which ANBF (xANCE100010) stores and the SAT requests read, in the
        /// table of the book's own name, the one its reader (CLS_FielTemporal_DAL) queries.
        /// </summary>
        private static CLS_BookStructure FielBook(string Assembly)
        {
            // This book is built by the same Book helper as the others. Notificar uses the SINO
            // type, so it gets the default length of 18.
            CLS_BookStructure Fiel = Book(Assembly, CLS_FielTemporal_DAL.BookName, "e.firma (FIEL) del proyecto", "RutaCertificado:TEXTO:1000", "RutaKey:TEXTO:1000",
                "ClavePrivada:TEXTO:1000", "RFC:TEXTO:15", "ValidoDe:FECHA", "ValidoHasta:FECHA", "Notificar:SINO");
            // Book never sets HeaderTableName. This book alone receives one after construction, on
            // the same object that is returned and added to the list.
            Fiel.BookInfo.HeaderTableName = CLS_FielTemporal_DAL.BookName;
            return Fiel;
        }

        /// <summary>
        /// Book expands a field spec as follows. "SelloCFDSAT:TEXTO:4000" splits into three parts
        /// and gives a TEXTO field of length 4000 in section 'E'. "CantidadSAT:NUMERO:18:D" has a
        /// fourth part, whose first character 'D' becomes the section. A bare "SerieSAT" gives
        /// TEXTO of length 100, and "FechaSAT:FECHA" gives length 18.
        /// </summary>
        internal static CLS_BookStructure Book(string Assembly, string Name, string Description, params string[] Fields)
        {
            // Version is fixed at "1.0.0". The template's Description is the book's name, while
            // the description argument goes to the book info and the structure.
            CLS_Template Template = new CLS_Template { Version = "1.0.0", Description = Name };
            foreach (string Field in Fields)
            {
                // A length part that is not an integer makes int.Parse throw a FormatException,
                // which aborts building the whole list.
                string[] Parts = Field.Split(':');
                // The index is read before the field is added, so it is the field's zero-based
                // position. It sets the layout: index 0 gives Coord_Y 30, BaseField 2 and TabIndex
                // 4, and index 3 gives Coord_Y 105, BaseField 5 and TabIndex 16.
                int Index = Template.Fields.Count;
                // A spec without a type part defaults to TEXTO, and that default also chooses the
                // default length below.
                string Type = Parts.Length > 1 ? Parts[1] : "TEXTO";
                Template.Fields.Add(new CLS_Template_Fields
                {
                    SectionType = Parts.Length > 3 ? Parts[3][0] : 'E',
                    FieldType = Type,
                    FieldName = Parts[0],
                    Description = Parts[0],
                    Length = Parts.Length > 2 ? int.Parse(Parts[2]) : Type == "TEXTO" ? 100 : 18,
                    Coord_X = 5,
                    Coord_Y = 30 + 25 * Index,
                    Width = 112,
                    BaseField = Index + 2,
                    TabIndex = 4 * (Index + 1),
                    ActualizaChecka = true
                });
            }
            // Each book is marked as belonging to a module and is created with the Busy status;
            // the description argument is stored on the book info.
            CLS_BookInfo Info = new CLS_BookInfo { Name = Name, Description = Description, IsForModule = true, Status = CLS_BookInfo.eStatus.Busy };
            // The structure ties the book info and the template to the assembly name given, which
            // every call in this class passes as AuditaNET.
            return new CLS_BookStructure(Assembly, Info, Description, Template);
        }
    }
}
