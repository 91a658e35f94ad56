/*
 * Maps a single option key to one action of the auditing application: opening a form, running an
 * import, report, export or SAT process, or calling a maintenance routine. The key is read from
 * the OptionKey member, and any extra input comes from ParameterList, whose entries each case
 * reads by position under its own rules for null, missing or unexpected values. Many cases call
 * VerifySelectProject with the same list before doing their own work. Forms are mostly handed to
 * performForm after their properties are set, while a few are shown modally or driven directly.
 * Any exception raised inside the dispatch is caught once and rethrown with an "Options: " prefix.
 */
using System;
using System.Windows.Forms;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper;
using DevExpress.XtraEditors;
using Microsoft.CSharp.RuntimeBinder;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Polizas;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CatalogosCFDI;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.EntityObjects;
using LORVAVEX.PiTUtilities;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SAT;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Form_Clases;
using LORVAVEX.MINETRA.Satelites.SIGCLI.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP;
using DevExpress.XtraPrinting;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : Guardata.WinForms.CLS_BaseWinFormsExecute
    {
        /// <summary>
        /// Override of the base execute class's entry point: one call runs at most one action,
        /// picked by OptionKey, and returns after it. The value switched on is the OptionKey
        /// member, so OptionKey and ParameterList must hold the wanted key and its arguments before
        /// this is called.
        /// </summary>
        public override void Options(string option_key)
        {
            // Every case runs inside this try, so parse errors, index errors, the explicit throws
            // in the ANCJ cases and failures inside the called helpers all reach the single catch
            // at the end of the method.
            try
            {
                // Keys are matched exactly and case-sensitively, including accented and mixed
                // forms such as "ANAÑ", "ANBQ_TEST" or "SavePDF". There is no default branch, so a
                // key that matches no case leaves the method without doing anything and without
                // raising an error.
                switch (this.OptionKey)
                {

                    case "ANAA":
                        //Consulta las facturas
                        performBrwoser();
                        break;

                    // Passes the whole parameter list through unchanged, so the helper decides how
                    // to read its entries; ANAB3 below does the same with its own helper.
                    case "ANAB":
                        //Comprobantes importados
                        performComprobantesImportados_Generico(ParameterList);

                        break;

                    case "ANAB2":
                        //Comprobantes importados
                        performComprobantesImportados2();
                        break;

                    case "ANAB3":
                        //Comprobantes importados Con Impuestos
                        performComprobantesImportados_Impuestos(ParameterList);

                        break;

                    case "ANAC":
                        //Configuración
                        PerformCompanyConfig();
                        break;

                    case "ANAD":
                        //Configuración general Grupos de cuentas
                        performGeneralConfig();
                        break;
                    case "ANAE":
                        // Verificacion de libros
                        PerformBookVerification(ParameterList);
                        break;

                    case "ANAF":
                        // Bitacora
                        performBitacora();
                        break;

                    case "ANAG":
                        // Grafica
                        performChartForm();
                        break;

                    // A null list sends null as the single argument; a non-null list sends its
                    // first entry, so a non-null list here needs at least one entry or the index
                    // read fails and is wrapped by the catch.
                    case "ANAH":
                        if (ParameterList != null) { performImportXML(ParameterList[0]); }
                        else { performImportXML(null); }                        
                        break;

                    case "ANAI":
                        // Generacion de Eventos Guardata
                        performForm(new WinForms.Forms.xANR110014());
                        break;

                    // The entries are read by position: entry 0 equal to "1" turns on
                    // sendMailAuto, and a non-empty entry 1 is parsed into NumeroDias. For example
                    // ["1", "7"] gives sendMailAuto true and NumeroDias 7, while ["0"] leaves both
                    // at the form's defaults.
                    case "ANAI2":
                        // Generacion de Eventos de Conciliacion Fiscal y Contable
                        VerifySelectProject(ParameterList);
                        var form = new WinForms.Forms.xANR110015();
                        // The connection string is set before the optional flags and before
                        // performForm, so the form holds it from the moment it is handed over.
                        form.StringConnection = GLOBAL.CONFIG.SystemConnectionString;
                        if (this.ParameterList != null && this.ParameterList.Count > 0)
                        {
                            if (this.ParameterList[0] == "1")
                            {
                                form.sendMailAuto = true;
                            }

                            // The Count > 1 check comes first so a one-entry list never reads
                            // index 1; an entry that is not a whole number makes Convert.ToInt32
                            // throw a FormatException, which the catch wraps.
                            if (this.ParameterList.Count > 1 && this.ParameterList[1] != "")
                            {
                                form.NumeroDias = Convert.ToInt32(this.ParameterList[1]);
                            }
                        }

                        performForm(form);
                        break;

                    case "ANAI3":
                        // Generacion de Eventos de Conciliacion Fiscal y Contable
                        performForm(new WinForms.Forms.xANR110314());
                        break;

                    case "ANAJ":
                        //Bitácora Compañía
                        performBitacoraCompany();
                        break;

                    case "ANAK":
                        //Proveedores
                        performSuppliers();
                        break;

                    case "ANAM":
                        //Clientes
                        performClients();
                        break;

                    case "ANAN":
                        //Productos
                        performProducts();
                        break;

                    case "ANAÑ":
                        //Productos Prov
                        performSupplierProducts();
                        break;
                    case "ANAO":
                        //Productos trabajador
                        performTrabajadorProducts();
                        break;
                    
                    case "ANAP":
                        //Nominas
                        performTrabajador();
                        break;

                    case "ANAQ":
                        //Normativo
                        perform500Plus();
                        break;                   

                    // Entries 0 through 6 are passed in order as seven separate arguments, so a
                    // non-null list here needs at least seven entries; a null list passes seven
                    // nulls instead.
                    case "ANAQ2":
                        //Normativo e-2015
                        if (ParameterList != null)
                            perform500PlusFechas(ParameterList[0], ParameterList[1], ParameterList[2], ParameterList[3], 
                                ParameterList[4], ParameterList[5], ParameterList[6]);
                        else
                            perform500PlusFechas(null, null, null, null, null, null, null);
                        break;

                    case "ANAR":
                        //Cubo
                        performCube();
                        break;

                    case "ANAS":
                        //Cliente 20 80
                        performClientes8020();
                        break;

                    case "ANAT":
                        //Proveedor 20 80
                        performProveedores8020();
                        break;

                    case "ANAU":
                        performVentas();
                        break;

                    case "ANAV":
                        performCompras();
                        break;

                    case "ANAW":
                        performIngresoVsEgreso();
                        break;

                    case "ANAX":
                        performVentasProductos();
                        break;

                    case "ANAY":
                        performComprasProductos();
                        break;

                    // Reads entry 0 with no null or count check, so this key needs a list with at
                    // least one entry.
                    case "ANAZ":
                        performComprobante(ParameterList[0]);
                        break;


                    case "ANBB":
                        performProductosAnual();
                        break;

                    case "ANBC":
                        performClientProductSubset();
                        break;

                    case "ANBD":
                        performSupplierProductSubset();
                        break;

                    case "ANBE":
                        performImportarPolizas();
                        break;

                    case "ANBF":
                        PerformConfigFIEL();
                        break;

                    case "xANC220010":
                        PerformMenuRestricciones();
                        break;

                    // Entries 0 to 3 are passed in order as four arguments, so the list needs at
                    // least four entries.
                    case "SavePDF":
                        PerformSavePDF(ParameterList[0], ParameterList[1], ParameterList[2], ParameterList[3]);
                        break;

                    case "CANBG":
                        // Configuracion de papeles de trabajo
                        PerformMenuConfPaper();
                        break;

                    case "CANBH":
                        // Reportes de papeles de trabajo
                        PerformMenuReportesPaper();
                        break;

                    case "CANBI":
                        //Filtro de libro de mayor global
                        PerformMenuFiltrosPaper();
                        break;

                    case "CANBJ":
                        // A null list leaves the switch at once and nothing runs; CANBK and ANBG
                        // below follow the same guard before reading entry 0.
                        if (ParameterList == null) break;
                        //Importación B2B a papeles de trabajo
                        PerformMenuImportacionB2BPaper(ParameterList[0]);
                        break;

                    case "CANBK":
                        if (ParameterList == null) break;
                        //Importación a papeles de trabajo
                        PerformMenuImportacionPaper(ParameterList[0]);
                        break;

                    case "CANBL":
                        PerformBookVerificationPaper();
                        break;

                    case "CANBM":
                        PerformConfAutomatica();
                        break;

                    case "ANBH":
                        PerformAsignarClavesProductosSinClasificar();
                        break;

                    case "CANBN":
                        PerformFitrosNuevos();
                        break;

                    case "CANBO":
                        PerformMenuImportarExcelPaper();
                        break;

                    case "ANBG":
                        if (ParameterList == null) break;
                         PerformNominaXTrabajador(ParameterList[0]);
                        break;

                    case "ANBI":
                        // Same null handling as ANAH: null goes through as the argument, otherwise
                        // entry 0 is passed.
                        if (ParameterList != null) { performImportTXT(ParameterList[0]); }
                        else { performImportTXT(null); }
                        break;

                    case "CANBP":
                        ExecuteProjectSwitchForm();
                        break;

                    case "CANBQ":
                        PerformPlantillasPaper();
                        break;

                    case "ANBJ":
                        // Actualiza Payment ERP
                        PerformUpdatePaymentId();
                        break;

                    case "ANBK":
                        PerformReporteResultados();
                        break;

                    case "ANBL":
                        // Proceso integral SAT
                        VerifySelectProject(ParameterList);
                        PerformSATProcess(ParameterList);
                        break;

                    case "ANBM":
                        VerifySelectProject(ParameterList);
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Entry 0 is parsed as the project id, and the new CLS_DownloadCFDIs
                            // instance is not kept in a variable, so constructing it is the whole
                            // action of this case.
                            int projectid = Convert.ToInt32(ParameterList[0]);
                            new CLS_DownloadCFDIs(projectid);
                        }
                        break;

                    case "ANBN":
                        VerifySelectProject(ParameterList);
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            int projectid = Convert.ToInt32(ParameterList[0]);
                            // Entry 0 becomes the project id and entry 1 the rate id, so ["12",
                            // "3"] calls ImportWeb(12, 3) on an importer built with the system
                            // connection string.
                            int rateid = Convert.ToInt32(ParameterList[1]);
                            CLS_ImportarCFDISATv2 cls = new CLS_ImportarCFDISATv2(GLOBAL.CONFIG.SystemConnectionString);
                            cls.ImportWeb(projectid, rateid);
                        }
                        break;
                    case "ANBO":
                        VerifySelectProject(ParameterList);
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            int projectid = Convert.ToInt32(ParameterList[0]);
                            int rateid = Convert.ToInt32(ParameterList[1]);
                            // Same two-number reading as ANBN, with both ids passed to the results
                            // view instead of an import.
                            PerformShowImportResults(projectid, rateid);
                        }
                        break;

                    case "ANBP":
                        VerifySelectProject(ParameterList);
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Entry 0 is passed as text, unparsed, to select which cancelled
                            // results are shown.
                            String type = ParameterList[0].ToString();
                            PerformShowCancelledResults(type);
                        }
                        break;

                    case "CANBR":
                        PerformBandejaCorreosPaper();
                        break;

                    // ANBQ, ANBQ_TEST and ANBQI call the same method and differ only in the two
                    // flags: (false, false), (true, false) and (false, true) respectively.
                    case "ANBQ": // Análisis Cancelados
                        VerifySelectProject(ParameterList);
                        PerformSATProcessCancelled(ParameterList, false, false);
                        break;
                    case "ANBQ_TEST": // Análisis Cancelados TESTING
                        VerifySelectProject(ParameterList);
                        PerformSATProcessCancelled(ParameterList, true, false);
                        break;
                    case "ANBQ2": // Análisis Cancelados DESCARGAS
                        VerifySelectProject(ParameterList);
                        // This variant passes only the list and takes its data through a separate
                        // download-based method.
                        PerformSATProcessCancelledByDownload(ParameterList);
                        break;
                    case "ANBQI": // Análisis Cancelados Iteracional (por legacy)
                        VerifySelectProject(ParameterList);
                        PerformSATProcessCancelled(ParameterList, false, true);
                        break;
                    // The two count checks exclude each other: exactly one entry calls with entry
                    // 0 and 0 as the second argument, while two or more entries parse both, so
                    // ["25"] gives (25, 0) and ["25", "4"] gives (25, 4).
                    case "ANVS": // Validar SAT por RFC Sin Entidad
                        VerifySelectProject(ParameterList);
                        if (ParameterList.Count == 1)
                        {
                            PerformSATProcessValidarSAT(Convert.ToInt32(ParameterList[0]), 0);
                        }
                        if (ParameterList.Count > 1)
                        {
                            PerformSATProcessValidarSAT(Convert.ToInt32(ParameterList[0]), Convert.ToInt32(ParameterList[1]));
                        }
                        break;

                    case "CANBS":
                        PerformBitacoraPaper();
                        break;

                    case "CDRSAT":
                        //Corregir duplicidad de nombre en contactos
                        CLS_Paper_DAL paperature = new CLS_Paper_DAL();
                        paperature.FnCorregirDuplicidadDocRel();
                        break;

                    case "ANBR":
                        performComprobantesImportadosConEstatus(ParameterList);
                        break;

                    case "ANBRSIBSA":
                        // Same list pass-through as ANBR, sent to a separate helper.
                        performComprobantesImportadosConEstatusZENSANIA(ParameterList);
                        break;

                    case "CANBT":
                        PerformEliminarRegSAP();
                        break;

                    case "ANBS":
                        performResumenAnualPagos(ParameterList);
                        break;

                    case "ANBS2":
                        performResumenAnualPagos2(ParameterList);
                        break;

                    case "ANBV":
                        performReporteRecibosDuplicados();
                        break;

                    case "ANBW":
                        performReporteNomiExcel();
                        break;

                    case "ANBX":
                        performPagosProveedoresSubset();
                        break;

                    case "ANBY":
                        performPagosClientesSubset();
                        break;

                    case "ANBZ":
                        // Entry 0 is parsed as a number with no null or count check, so the list
                        // must hold at least one numeric entry.
                        PerformShowImportResultsFromBook(Convert.ToInt32(ParameterList[0]));
                        break;

                    case "ANCA":
                        PerformBitacoraDescargas();
                        break;

                    case "VERPAGO":
                        // Requires at least one entry; the first entry is converted to text and
                        // used as the lookup value.
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            PerformVerPDFPago(ParameterList[0].ToString());
                        }
                        break;
                    case "VERFACTURA":
                        // Unlike the other viewer keys, this one requires two entries before it
                        // runs.
                        if (ParameterList != null && ParameterList.Count > 1)
                        {
                            // The second entry is read and parsed as an integer.
                            VerFacturas(ParameterList[0].ToString(), Convert.ToInt32(ParameterList[1].ToString()));
                        }
                        break;
                    case "VERXML":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            PerformViewXMLByUuid(ParameterList[0].ToString());
                        }
                        break;
                    case "VERXMLPAGOS":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            PerformVerXMLPago(ParameterList[0].ToString());
                        }
                        break;
                    case "EXPORTARXMLPAGOS":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // The single entry goes to the first argument with an empty second
                            // argument; the _SID variant below swaps the positions, placing the
                            // entry second and an empty string first.
                            PeformDescargarXML(ParameterList[0].ToString(), "");
                        }
                        break;
                    case "EXPORTARXMLPAGOS_SID":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            PeformDescargarXML("", ParameterList[0].ToString());
                        }
                        break;
                    case "EXPORTARPDFPAGOS":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Same positional pattern as the XML export: plain key fills the first
                            // argument, the _SID key the second.
                            PeformDescargarPDFTask(ParameterList[0].ToString(), "");
                        }
                        break;
                    case "EXPORTARPDFPAGOS_SID":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            PeformDescargarPDFTask("", ParameterList[0].ToString());
                        }
                        break;
                    case "EXPORTARPDFPAGOS_PSMT":
                        // Calls the same method with the same argument positions as
                        // EXPORTARPDFPAGOS_SID.
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            PeformDescargarPDFTask("", ParameterList[0].ToString());
                        }
                        break;
                    case "ANCB":
                        PerformSATProcessWithRFC(ParameterList);
                        break;

                    case "ANCC":
                        // Passes the current OptionKey, which inside this case is always "ANCC",
                        // rather than any list entry.
                        PerformParamAuditaNet(OptionKey);
                        break;

                    case "ANCF":
                        PerformRetryImport(ParameterList);
                        break;

                    case "ANCD":
                        performPagosEmitidosGuardata();
                        break;

                    case "ANCE":
                        performPagosrecibidosGuardata();
                        break;

                    case "ANCG":
                        performComprobantesCancelados(ParameterList);
                        break;

                    case "RPAPER":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Reads two numeric entries although the guard only checks for one, so
                            // callers pass two numbers, for example ["5", "9"] giving (5, 9).
                            CorregirPaper(Convert.ToInt32(ParameterList[0]), Convert.ToInt32(ParameterList[1]));
                        }
                        break;



                    case "ANCH":
                        performgAgrupacionesSAT();
                        break;

                    case "ANCI":
                        // Importar Listas Negras
                        performForm(new WinForms.Forms.xANR110114());
                        break;

                    case "ANCJ":
                        // VerifySelectProject runs only after the list is confirmed non-empty,
                        // unlike most cases where it runs first.
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Facturas Artículo 69 Persolizado CFDI CXP mejorado
                            VerifySelectProject(ParameterList);
                            performArticulo69Persolizado(ParameterList);
                        }
                        else
                        {
                            // The message text gives the expected command-line form; because this
                            // throw sits inside the try, the caller receives it rewrapped as
                            // "Options: " followed by this text.
                            throw new Exception("Se espera el parametro para saber si ejecutar articulo 69 o 69B. Ejemplo: USR PASS ANCJ 0");
                        }
                        break;

                    case "ANCJ2":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Facturas Artículo 69 Persolizado CFDI CXP mejorado
                            VerifySelectProject(ParameterList);
                            performArticulo69Persolizado2(ParameterList);
                        }
                        else
                        {
                            throw new Exception("Se espera el parametro para saber si ejecutar articulo 69 o 69B. Ejemplo: USR PASS ANCJ2 0");
                        }
                        break;

                    // A null or empty list makes this case do nothing silently, with no message,
                    // unlike ANCJ which throws; ANCR below behaves the same way.
                    case "ANCK":
                        // Facturas Artículo 69 y 69B Concentrado
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            performArticulo69And69BConcentrado(ParameterList);
                        }
                        break;

                    case "ANCL":
                        // Configurar plantillas
                        performConfigurarXMLConcentrado();
                        break;

                    case "ANCM":
                        // Envío de solicitud SAT WS
                        VerifySelectProject(ParameterList);
                        // Project check first, then the request is sent with the full list; ANCO,
                        // ANCP, ANDA and ANDB use the same two-step order.
                        performEnvioSolicitud(ParameterList);
                        break;

                    case "ANCN":
                        // Monitor Envío de solicitud SAT WS
                        performMonitorSAT(ParameterList);
                        break;

                    case "ANCO":
                        // Descarga Individual de solicitudessat WS
                        VerifySelectProject(ParameterList);
                        performDecargaSATWS(ParameterList);
                        break;

                    case "ANCP":
                        // Resumen de solicitudes
                        VerifySelectProject(ParameterList);
                        performResumenSATWS(ParameterList);
                        break;

                    case "ANCQ":
                        // Resumen de Solicitudes
                        performForm(new Forms.SATWSProcess.xANC380010());
                        break;

                    case "ANCR":
                        // Facturas Artículo 69 y 69B Concentrado (Historial)
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            performArticulo69And69BHistorial(ParameterList);
                        }
                        break;

                    case "ANCS":
                        // Importar Metadatos
                        performImportaMetadata();
                        break;

                    case "ANCT":
                        // Análisis de metadatos
                        VerifySelectProject(ParameterList);
                        performAnalysisMetadata(ParameterList);
                        break;

                    case "ANCU":
                        // Análisis de metadatos
                        performForm(new Forms.SATWSProcess.xANC420010());
                        break;

                    case "ANCV":
                        performForm(new Forms.SATWSProcess.xANC410010());
                        break;

                    case "ANCX":
                        // Dashboard Empresa vs SAT
                        performDashBoardEmpresaVsSATAnual();
                        break;

                    case "ANCY":
                        //Dahboard Art 69 & 69B 
                        performForm(new Forms.Graficas.xANR150010());
                        break;

                    case "ANCZ":
                        // Monitor Envío de solicitud SAT WS Multiempresa
                        performMonitorSATMultiempresa(ParameterList);
                        break;

                    case "ANDA":
                        // Descarga Individual de solicitudes sat WS
                        VerifySelectProject(ParameterList);
                        performDecargaIndividualSATWS(ParameterList);
                        break;

                    case "ANDB":
                        // Importar Datos multiple SAT WS
                        VerifySelectProject(ParameterList);
                        performImportacionIndividualSATWS(ParameterList);
                        break;

                    case "ANDC":
                        // Generacion ERP login
                        VerifySelectProject(ParameterList);
                        // Entries 0, 1 and 2 each switch on one flag (Multiempresa, SaveLog,
                        // SavePaymentsNotIssued) only when equal to "1"; any other value leaves
                        // the form's default untouched instead of forcing false.
                        var xERP120010 = new Forms.ERP.xERP120010();

                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            if (ParameterList[0] == "1")
                                xERP120010.Multiempresa = true;
                        }
                        if (ParameterList != null && ParameterList.Count > 1)
                        {
                            if (ParameterList[1] == "1")
                                xERP120010.SaveLog = true;
                        }
                        if (ParameterList != null && ParameterList.Count > 2)
                        {
                            if (ParameterList[2] == "1")
                                xERP120010.SavePaymentsNotIssued = true;
                        }
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // AUTOSTART is found by substring search over every entry, at any
                            // position, so ["1", "AUTOSTART"] sets Multiempresa and IsAutomatic
                            // while SaveLog stays at its default because entry 1 is not "1".
                            var ListaExiste = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                            if (ListaExiste.Count > 0)
                            {
                                xERP120010.IsAutomatic = true;
                            }
                        }

                        performForm(xERP120010);
                        break;

                    case "ANDD":
                        // Envío de solicitud SAT Complementos de pago
                        VerifySelectProject(ParameterList);
                        PerformComplementosPagos(ParameterList);
                        break;

                    case "ANDE":
                        // Bitácora de Alerta de Limpieza
                        performBitacoraCleaningAlert();
                        break;

                    case "ANDF":
                        // Bitácora de Alerta de Limpieza
                        performCleanBitacora();
                        break;

                    case "ANDG":
                        // Test Web Services
                        TestWSLorvavex();
                        break;

                    case "ANDH":
                        // Test Web Services SAT
                        TestWSSAT();
                        break;

                    case "ANDI":
                        // Utilerias de descargas
                        performForm(new Forms.Utilerias.xANU100011());
                        break;

                    // ANRK has no body of its own and falls through to ANDJ, so both keys open the
                    // same form.
                    case "ANRK":
                    case "ANDJ":
                        // Paper de analisis de servicios
                        performForm(new Forms.SATWSProcess.xANC510010());
                        break;
                    case "ANDK":
                        // Paper Formatos paper
                        performForm(new xANP100030());
                        break;
                    case "ANDL":
                        // Paper Subset bitacora
                        performForm(new xANP100032());
                        break;
                    case "ANDM":
                        // Paper Subset bitacora Exclusiones
                        performSubsetBitacoraExclusiones();
                        break;
                    case "ANDN":
                        // Paper Subset bitacora Modificaciones
                        performSubsetBitacoraModificaciones();
                        break;
                    case "ANDO":
                        // Paper Subset Bandeja de Correo
                        performForm(new xANP100034());
                        break;
                    case "ANDP":
                        // Paper visualizacion de XML
                        performForm(new xANP100036());
                        break;
                    case "ANDQ":
                        // Paper excepcion de catalogos
                        performForm(new xANP100038());
                        break;
                    case "ANDR":
                        // Comprobantes SAT Utilerias - Indices
                        performUtileriaIndices(ParameterList);
                        break;
                    case "ANDS":
                        // Proveedores subset 
                        performSubsetProveedores();
                        break;
                    case "ANDT":
                        // Clasificar por RFC
                        VerifySelectProject(ParameterList);
                        // The new form gets this object's ParentForm as its MDI parent in the
                        // initializer, before performForm receives it; ANDT2 does the same with
                        // its V2 form.
                        performForm(new Forms.Utilerias.xANU210010() { MdiParent = this.ParentForm });
                        break;
                    case "ANDT2":
                        // Clasificar por RFC V2
                        VerifySelectProject(ParameterList);
                        performForm(new Forms.Utilerias.xANU210011() { MdiParent = this.ParentForm });
                        break;
                    case "ANDV":
                        // Catalogo de contactos
                        performSubsetContactos();
                        break;
                    case "ANDW":
                        // Admin Reportes
                        performForm(new Forms.ERP.xERP100010());
                        break;
                    case "ANDX":
                        // Admin Reportes
                        performForm(new Forms.xANR110214());
                        break;
                    case "ANDZ":
                        // Tabla de Resultados
                        performForm(new Forms.SATWSProcess.xANC520010());
                        break;
                    case "ANDY":
                        performForm(new Forms.FenreVik.xANC530010());
                        break;
                    case "ANEA":
                        // Importa XML
                        PerforImport_FenreVik(Convert.ToInt32(ParameterList[0]));
                        break;
                    case "ANEB":
                        // Envio solicitudes automaticas
                        PerformSolicitudesAutomaticas();
                        break;
                    case "ANEC":
                        // Buscador avanzado ERP
                        performFindUUID(ParameterList);
                        break;
                    case "ANED":
                        // Buscador avanzado ERP WSCN
                        performFindUUIDWSCN(ParameterList);
                        break;
                    case "ANEE":
                        // Envio solicitudes automaticas WSCN        
                        PerformComprobantesAutoTimbrados();
                        break;
                    case "ANEF":
                        // Importa PAR
                        performForm(new Forms.EvveTra.xANC600010());
                        break;
                    case "ANEG":
                        performForm(new Forms.SATWSProcess.xANC620010());
                        break;
                    case "ANEH":
                        // Buscador avanzado ERP WS
                        performFindUUIDWS(ParameterList);
                        break;
                    case "ANEI":
                        // Envio solicitudes automaticas WS        
                        PerformSolicitudesAutomaticasWS();
                        break;
                    case "TEST":
                        {
                            // The import object is scoped to this block so the name ex can be
                            // reused in the "P" case without a conflict; the call receives an
                            // empty string.
                            CLS_ImportarCFDISAT ex = new CLS_ImportarCFDISAT();
                            ex.test_bulk(string.Empty);
                        }
                        break;
                    case "EXPORTLINEAL":
                        // Exportación lineal Excels
                        if (ParameterList != null)
                        {
                            if (ParameterList.Count > 0)
                            {
                                ExportLineal(ParameterList);
                            }
                        }
                        else
                        {
                            MessageBox.Show(string.Format("No ha seleccionado ningún documento", MessageBoxIcon.Information));
                        }
                        break;

                    case "LNFULL":
                        // Descarga lsitas negras web
                        PerformLnFull();
                        break;

                    case "DownloadLN":
                        // Descarga lsitas negras web
                        perfomDescargarListasNegras();
                        break;

                    case "P":
                        {
                            // Same block-scoped pattern as TEST, but it calls test_overwrite
                            // instead of test_bulk.
                            CLS_ImportarCFDISAT ex = new CLS_ImportarCFDISAT();
                            ex.test_overwrite(string.Empty);
                        }
                        break;

                    case "ANEJ":
                        // Diot
                        performForm(new Forms.xANR110115());
                        break;

                    case "TESTTILE":
                        //Formulario de tiles
                        performForm(new Forms.SATWSProcess.xANC650010());
                        break;

                    case "ANEK":
                        //Enviar mail CFDIPago
                        performSendEmail(ParameterList);
                        break;

                   case "ANEL":
                        // PROCESO PARA VERIFICAR LOS PROVEEDORES UTILIZADOS EN LA LISTA NEGRA
                        performListaNegraProveedores(ParameterList);
                        break;

                    case "ANEM":
                        // Formato Paper SAT
                        performForm(new Forms.ERP.xERP150010());
                        break;

                    case "ANEN":
                        PerformLoadSupplierVendorMaster(ParameterList);
                        break;
                    case "ANEO":
                        // Pago Automatico
                        performForm(new Forms.Dalnolio.xCHK100010());
                        break;

                    case "ANEP":
                        performForm(new Forms.EvveTra.xANC670010());
                        break;

                    case "ANEZ":
                        //Reporte Facturacion
                        performForm(new Forms.SATWSProcess.xANC990010());
                        break;
                    // Settings are applied only when the list has more than two entries: entry 0
                    // equal to "1" gives Tipo 1, any other value Tipo 0, and entry 1 is parsed as
                    // a 16-bit DiasAtras. For example ["1", "30", "AUTOSTART"] gives IsAuto true,
                    // Tipo 1 and DiasAtras 30.
                    case "ANIA":
                        //Consulta Masiva
                        var frmcm = new Forms.SATProcess.xANC610010();
                        if (ParameterList != null)
                        {
                            if (ParameterList.Count > 2)
                            {
                                var ListaExiste = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                                if (ListaExiste.Count > 0)
                                {
                                    frmcm.IsAuto = true;
                                }

                                if (ParameterList[0] == "1")
                                {
                                    frmcm.Tipo = 1;
                                }
                                else
                                {
                                    frmcm.Tipo = 0;
                                }
                                // Convert.ToInt16 accepts -32768 to 32767; a value outside that
                                // range throws an OverflowException and text throws a
                                // FormatException, and both are wrapped by the catch.
                                frmcm.DiasAtras = Convert.ToInt16(ParameterList[1]);
                            }
                        }
                        // ShowDialog blocks this method until the user closes the form, so the
                        // break and the method's return happen only after that.
                        frmcm.ShowDialog();
                        break;
                    case "ANIB":
                        //Buscador avanzado ERP Pagos
                        performFindUUIDPagos(ParameterList);
                        break;
                    case "ANEW":
                        //Reporte de Nominas Certificadas
                        performReportRecibosNominasSAT();
                        break;

                    // ANFA falls through to ANFA2, so both keys run the same project check and
                    // request call.
                    case "ANFA":
                    case "ANFA2":
                        // Envío de solicitud SAT WS ID RFC
                        VerifySelectProject(ParameterList);
                        performEnvioSolicitudWS(ParameterList);
                        break;

                    case "ANFB":
                        // Monitor Envío de solicitud SAT WS ID RFC
                        performMonitorSATWS(ParameterList);
                        break;

                    case "ANFC":
                        // Monitor Envío de solicitud SAT WS ID RFC Multiempresa
                        performMonitorSATMultiempresaWS(ParameterList);
                        break;

                    case "ANFD":
                        // Nomina de Trabajadores
                        if (ParameterList == null || ParameterList.Count <= 0)
                        {
                            MessageBox.Show("No se puede cargar el formulario, parametro requerido." , "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        }
                        performNominasImportadas_Generico(ParameterList);
                        break;

                    case "ANFD2":
                        // Nomina de Trabajadores
                        if (ParameterList == null || ParameterList.Count <= 0)
                        {
                            MessageBox.Show("No se puede cargar el formulario, parametro requerido.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                        }
                        performNominasImportadas_GenericoXRangoFecha(ParameterList);
                        break;

                    case "ANFE":
                        // Generacion ERP
                        VerifySelectProject(ParameterList);
                        // Six positional flags are read here: Multiempresa, SaveLog,
                        // SavePaymentsNotIssued, SaveResult, ConciliaProveedores,
                        // ConciliaClientes. Positions 0 and 1 only ever set true, while positions
                        // 2 to 5 set true on "1" and false on any other value when present.
                        var xERP120011 = new Forms.ERP.xERP120011();

                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            if (ParameterList[0] == "1")
                                xERP120011.Multiempresa = true;
                        }
                        if (ParameterList != null && ParameterList.Count > 1)
                        {
                            if (ParameterList[1] == "1")
                                xERP120011.SaveLog = true;
                        }
                        // Example: ["1", "0", "1", "1", "0", "1", "AUTOSTART"] gives Multiempresa
                        // true, SaveLog at its default, SavePaymentsNotIssued true, SaveResult
                        // true, ConciliaProveedores false, ConciliaClientes true and IsAutomatic
                        // true.
                        if (ParameterList != null && ParameterList.Count > 2)
                        {
                            if (ParameterList[2] == "1")
                                xERP120011.SavePaymentsNotIssued = true;
                            else
                                xERP120011.SavePaymentsNotIssued = false;
                        }
                        if (ParameterList != null && ParameterList.Count > 3)
                        {
                            if (ParameterList[3] == "1")
                                xERP120011.SaveResult = true;
                            else
                                xERP120011.SaveResult = false;
                        }
                        if (ParameterList != null && ParameterList.Count > 4)
                        {
                            if (ParameterList[4] == "1")
                                xERP120011.ConciliaProveedores = true;
                            else
                                xERP120011.ConciliaProveedores = false;
                        }
                        if (ParameterList != null && ParameterList.Count > 5)
                        {
                            if (ParameterList[5] == "1")
                                xERP120011.ConciliaClientes = true;
                            else
                                xERP120011.ConciliaClientes = false;
                        }
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Like ANDC, any entry whose text contains AUTOSTART turns on
                            // IsAutomatic, wherever it sits in the list.
                            var ListaExiste = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                            if (ListaExiste.Count > 0)
                            {
                                xERP120011.IsAutomatic = true;
                            }
                        }

                        performForm(xERP120011);
                        break;
                    case "ANFF":
                        VerifySelectProject(ParameterList);
                        PerformReporteComplementosPagos(ParameterList);
                        break;
                    case "ANFS":
                        PerformCorreoSellosFiel(ParameterList);
                        break;
                    case "CNML":
                        performForm(new Forms.ERP.xERP180010());
                        break;
                    case "ANFG":
                        VerifySelectProject(ParameterList);
                        var xANC700010 = new Forms.SATProcess.xANC700010();
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // Only "1" gives 1; any other first entry gives 0, and with no entries
                            // NumMesAtras keeps the form's default.
                            xANC700010.NumMesAtras = ParameterList[0] == "1" ? 1 : 0;
                        }
                        performForm(xANC700010);
                        break;
                    case "ANFH":
                        VerifySelectProject(ParameterList);
                        var XANR190010 = new Forms.xANR190010();
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // "F" selects Facturas and "C" ComplementosDePago; any other letter
                            // leaves TypeData at the form's default. A second entry of "M" sets
                            // Multiempresa, so ["C", "M"] gives complements of payment across
                            // companies.
                            if (ParameterList[0].ToString() == "F")
                                XANR190010.TypeData = Forms.xANR190010.TypeCFDI.Facturas;
                            else if (ParameterList[0].ToString() == "C")
                                XANR190010.TypeData = Forms.xANR190010.TypeCFDI.ComplementosDePago;

                            if(ParameterList.Count>1 && ParameterList[1].ToString() == "M")
                                XANR190010.Multiempresa = true;
                        }
                        performForm(XANR190010);
                        break;
                    case "ANFI":
                        VerifySelectProject(ParameterList);
                        performForm(new xERP170010());
                        break;
                    case "ANFJ":
                        VerifySelectProject(ParameterList);
                        performForm(new Forms.Utilerias.xANU230010());
                        break;
                    case "ANFK":
                        VerifySelectProject(ParameterList);
                        performForm(new Forms.ERP.xERP220010());
                        break;
                        
                    case "EXPORTPAGOSERP":
                        VerifySelectProject(ParameterList);
                        ReporteGlobalERP(ParameterList);
                        break;

                    case "ANRE":
                        var form1 = new Forms.Dalnolio.xANC730010();
                        // The origin is set only when the list has exactly one entry, "P" for
                        // PROVEEDORES or "C" for CLIENTES; two or more entries leave OrigenSAT
                        // unset.
                        if (ParameterList != null && ParameterList.Count == 1)
                        {
                            if (ParameterList[0] == "P")
                                form1.OrigenSAT = "PROVEEDORES";
                            else if (ParameterList[0] == "C")
                                form1.OrigenSAT = "CLIENTES";
                        }
                        performForm(form1);
                        break;
                    case "EXCLUSIONPAGOS":
                          ExclusionPagosREP();
                        break;
                    case "CHKAUTO":
                        ChkAuto();
                        break;
                    case "IMPORT_TEST":

                        // Entry 0 picks the routine, 0 for test_bulk and 1 for test_overwrite; any
                        // other number runs neither, and both routines receive an empty string.
                        CLS_ImportarCFDISAT ccc = new CLS_ImportarCFDISAT();
                        var emp = "";
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            if (Convert.ToInt32(ParameterList[0]) == 0)
                                ccc.test_bulk(emp);
                            if (Convert.ToInt32(ParameterList[0]) == 1)
                                ccc.test_overwrite(emp);
                        }
                        break;

                    case "COMP_IMP_MISATIX":
                        // Complementos de pago visor importados: Columnas exclusivas
                        performComprobantesImportados_misatix(ParameterList);
                        break;

                    case "ANE99":
                        // Importar Metadatos Multiempresa
                        VerifySelectProject(ParameterList);
                        performMetadatosvsDescargadosMultiempresa(ParameterList);
                        break;

                    case "ANRF":
                        // Importar Metadatos Multiempresa Test
                        performForm(new Forms.SATWSProcess.xANC460010());
                        break;
                    case "ANRE1":
                        // Consulta Masiva Json
                        performForm(new Forms.xANC690010());
                        break;
                    case "ANRE2":
                        // Importar Metadatos Multiempresa
                        VerifySelectProject(ParameterList);
                        // This builds Forms.xANC700010, which is a different type from the
                        // Forms.SATProcess.xANC700010 used by ANFG. Entry 0 "1" sets Multiempresa
                        // and entry 1 "1" sets IsAutomatic.
                        var xANC700020 = new Forms.xANC700010();
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            if (ParameterList[0] == "1")
                                xANC700020.Multiempresa = true;
                        }
                        if (ParameterList != null && ParameterList.Count > 1)
                        {
                            if (ParameterList[1] == "1")
                                xANC700020.IsAutomatic = true;
                        }
                        performForm(xANC700020);
                        break;
                    case "ANRD":
                        //Importa Excel Multiempresa
                        var importMeta = new Forms.ERP.xERP210010();
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            if (ParameterList[0] == "1")
                                importMeta.Multiempresa = true;
                        }
                        importMeta.loadimport();
                        break;
                    case "ANRG":
                        // Analisis de metadata
                        VerifySelectProject(ParameterList);
                        performAnalysisMetadataWS(ParameterList);
                        break;
                    case "CEEP":
                        // Consulta estatus de empresas en proyecto
                        performForm(new Forms.Dalnolio.xANC740010());
                        break;
                    case "REEP":
                        // Reporte Estatus Empresas de Proyecto
                        performEstatusProyectos(ParameterList);
                        break;
                    // Settings apply only with more than two entries: "1" at 0 sets Emitidos, "1"
                    // at 1 sets Recibidos, entry 2 becomes MesesAtras and entry 3 DivisionMes. For
                    // example ["1", "0", "3", "2", "AUTOSTART"] gives Emitidos 1, Recibidos left
                    // at its default, MesesAtras 3, DivisionMes 2 and IsAuto true.
                    case "ANBQWS":
                        var frmProcSATFactW = new Forms.SATProcess.xANC770010();
                        if (ParameterList != null)
                        {
                            if (ParameterList.Count > 2)
                            {
                                var ListaExiste = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                                if (ListaExiste.Count > 0)
                                {
                                    frmProcSATFactW.IsAuto = true;
                                }

                                if (ParameterList[0] == "1")
                                {
                                    frmProcSATFactW.Emitidos = 1;
                                }
                                if (ParameterList[1] == "1")
                                {
                                    frmProcSATFactW.Recibidos = 1;
                                }

                                frmProcSATFactW.MesesAtras = Convert.ToInt16(ParameterList[2].ToString());
                                frmProcSATFactW.DivisionMes = Convert.ToInt16(ParameterList[3].ToString());
                            }
                        }
                        // Shown modally like ANIA, so this case returns only after the dialog is
                        // closed.
                        frmProcSATFactW.ShowDialog();
                        break;

                    case "CXLS":
                        performForm(new Forms.Utilerias.xANP100010());
                        break;

                    case "TEST2":
                        // The importer is built with an empty connection string, and the request
                        // info keeps files and does not overwrite; entry 0 becomes the text
                        // argument, and the completion box appears after StartImport returns.
                        CLS_ImportarCFDISATv2 testdes = new CLS_ImportarCFDISATv2(string.Empty);
                        CLS_SolicitudInfo infoImport = new CLS_SolicitudInfo();
                        infoImport.Overwrite = false;
                        infoImport.KeepFiles = true;
                        testdes.StartImport(infoImport, ParameterList[0].ToString() ?? string.Empty);
                        MessageBox.Show("Importación Completa");
                        break;

                    case "ANRH":
                        ImportarArchivosCSV();
                        break;

                    case "ANRI":
                        VerifySelectProject(ParameterList);
                        PerformImportXMLManual(this.ParameterList);
                        break;

                    case "ANRJ":
                        VerifySelectProject(ParameterList);
                        PerformSATProcessCurrentDay(ParameterList);
                        break;

                    case "ANRL":
                        performForm(new Forms.xANR110016());
                        break;

                    case "VERPDF":
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            PerformVerPDF(ParameterList[0].ToString());
                        }
                        break;

                    case "ANRM":
                        PerformVisorFacturasIngreso();
                        break;

                    case "ANIMPORTUSOCFDI":
                        new CLS_CFDIUsoCfdiBAL().ImportFromExcel();
                        break;

                    case "ANRN":
                        ComprobantesImportadosBusquedaAvanzada(ParameterList);
                        break;

                    case "ANRO":
                        // Exportar a excel subsets
                        if (ParameterList == null || ParameterList.Count <= 0) break;
                        PerformExportToExcelSubset(ParameterList[0]);
                        break;

                    case "ANRP":
                        performForm(new Forms.xANC110014());
                        break;

                    case "ANRQ":
                        VerifySp();
                        break;

                    case "ANRR":
                        PerformValidateOfConciliation();
                        break;

                    case "ANRS":
                        if (ParameterList == null || ParameterList.Count <= 0) break;
                        // Entry 0 is parsed into MesAtras in the initializer, so a non-numeric
                        // value throws before the form reaches performForm.
                        performForm(new Forms.SATWSProcess.xANC510020() {MesAtras = Convert.ToInt32(ParameterList[0].ToString()) });
                        break;

                    case "ANRT":
                        PerformVisorFacturasEmitidasRecibidas(ParameterList);
                        break;

                    case "AN_OPEN_ELEMENT":
                        // Passes this.ParameterList, the same member the other cases read without
                        // the this qualifier.
                        PerformOpenElementMinetra(this.ParameterList);
                        break;

                    case "ANRU":
                        PerformNavegateOnVisoresSAT(this.ParameterList);
                        break;

                    case "ANRV":
                        PerformImportCatalogPostalCode();
                        break;
                    case "ANRW":
                        ComprobantesImportadosBusquedaAvanzadaMejorada(ParameterList);
                        break;

                    case "ANRX":
                        PerformIVASummary(ParameterList);
                        break;

                    case "ANRY":
                        PerformIVADetailPerTaxes(ParameterList);
                        break;

                    case "ANRZ":
                        PerformIVADetailPerCFDI(ParameterList);
                        break;

                    case "ANSA":
                        //Consulta de CFDI basado en el 8020
                        var frm8020 = new Forms.Utilerias.xANU250010();
                        performForm(frm8020);
                        break;

                    case "ANEXPORTEXCEL":
                        performForm(new WinForms.Forms.xANP300110());
                        break;

                    case "ANSB":
                        PerformGenerateRegimenesRFCForVisores();
                        break;

                    case "ANSC":
                        PerformRectificateCFDIbyXML(ParameterList);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The new exception is built from the original message alone with an "Options: "
                // prefix, so callers get one plain Exception for every failure of any option; for
                // example a FormatException reading "abc" surfaces as "Options: " followed by its
                // message.
                throw new Exception("Options: " + ex.Message);
            }
        }
    }
}
