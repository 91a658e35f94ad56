/*
 * Routes a text option key to one action of the WinForms side of the program: opening a form,
 * showing a modal dialog, running an import, report or maintenance routine, or calling a
 * data-layer method directly. The single method reads two members shared across the partial class,
 * OptionKey and ParameterList, and passes positional string arguments from the list to the chosen
 * action. Many cases call VerifySelectProject with the same list before acting. Flags travel as
 * strings where "1" means true, and an entry containing "AUTOSTART" switches some forms to
 * automatic mode. Any exception raised inside is rethrown with an "Options: " prefix.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias;
using xANP100010 = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Utilerias.xANP100010;
using xANR150010 = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.IVA.xANR150010;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using DevExpress.XtraPivotGrid;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.xANR190010;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Dalnolio;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.FenreVik;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CatalogosCFDI;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes
{
    public partial class CLS_Execute : CLS_BaseWinFormsExecute
    {
        /// <summary>
        /// Entry point that picks the action. The choice is made from the OptionKey member, not
        /// from the option_key argument, so OptionKey must already hold the wanted key when this
        /// runs. A key with no matching case does nothing and returns normally, since the switch
        /// has no default branch.
        /// </summary>
        public override void Options(string option_key)
        {
            // Every case runs inside this try. An exception from an action, from indexing a
            // missing list entry or from a failed number conversion therefore ends up in the catch
            // below and leaves this method as a new Exception.
            try
            {
                // Keys are matched exactly and case-sensitively, because a C# string switch
                // compares with ordinal equality, so "anaa" would not match "ANAA". ParameterList
                // may be null, and each case decides for itself whether to check it.
                switch (OptionKey)
                {
                    case "ANAA":
                        performBrwoser();
                        break;

                    case "ANAB":
                        // VerifySelectProject runs before the import listing opens, and it
                        // receives the same list that the action then gets.
                        VerifySelectProject(ParameterList);
                        performComprobantesImportados_Generico(ParameterList);
                        break;

                    case "ANAB2":
                        performComprobantesImportados2();
                        break;

                    case "ANAB3":
                        performComprobantesImportados_Impuestos(ParameterList);
                        break;

                    case "ANAC":
                        PerformCompanyConfig();
                        break;

                    case "ANAD":
                        performGeneralConfig();
                        break;

                    case "ANAE":
                        PerformBookVerification(ParameterList);
                        break;

                    case "ANAF":
                        performBitacora();
                        break;

                    case "ANAG":
                        performChartForm();
                        break;

                    case "ANAH":
                        // Only the first entry is forwarded. A null list sends null instead, and a
                        // non-null empty list fails on the index and surfaces through the catch.
                        if (ParameterList != null)
                            this.performImportXML(ParameterList[0]);
                        else
                            this.performImportXML(null);
                        break;

                    case "ANAI":
                        // Cases like this one build a fresh form on every call and hand it to
                        // performForm without any arguments from the list.
                        performForm(new xANR110014());
                        break;

                    case "ANAI2":
                        VerifySelectProject(ParameterList);
                        // The form is configured before it is shown. It gets the global system
                        // connection string first, then optional settings from the list.
                        xANR110015 o_anr110015 = new xANR110015();
                        o_anr110015.StringConnection = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;

                        // Once the list has any entry, both the first and the second are read, so
                        // a one-entry list fails on the second index. Example: ["1","7"] turns on
                        // automatic mail and sets NumeroDias to 7, while ["0",""] leaves both at
                        // their defaults.
                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            if (ParameterList[0] == "1")
                                o_anr110015.sendMailAuto = true;

                            // An empty second entry keeps NumeroDias at its default. Any other
                            // text must parse as an integer, or Convert.ToInt32 throws
                            // FormatException.
                            if (ParameterList[1] != "")
                                o_anr110015.NumeroDias = Convert.ToInt32(ParameterList[1]);

                        }
                        performForm(o_anr110015);
                        break;

                    case "ANAI3":
                        performForm(new xANR110314());
                        break;

                    case "ANAJ":
                        performBitacoraCompany();
                        break;

                    case "ANAK":
                        performSuppliers();
                        break;

                    case "ANAM":
                        performClients();
                        break;

                    case "ANAN":
                        performProducts();
                        break;

                    case "ANAÑ":
                        performSupplierProducts();
                        break;

                    case "ANAO":
                        performTrabajadorProducts();
                        break;

                    case "ANAP":
                        performTrabajador();
                        break;

                    case "ANAQ":
                        perform500Plus();
                        break;

                    case "ANAQ2":
                        // Seven positional entries are forwarded in order, so a non-null list
                        // needs at least seven items or indexing throws. A null list passes seven
                        // nulls instead.
                        if (ParameterList != null)
                            perform500PlusFechas(ParameterList[0], ParameterList[1], ParameterList[2], ParameterList[3], ParameterList[4], ParameterList[5], ParameterList[6]);
                        else
                            perform500PlusFechas(null, null, null, null, null, null, null);
                        break;

                    case "ANAR":
                        performCube();
                        break;

                    case "ANAS":
                        performClientes8020();
                        break;

                    case "ANAT":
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

                    case "ANAZ":
                        // There is no null check here. The first entry is required, and a null or
                        // empty list raises an exception that the catch rewraps.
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

                    case "SavePDF":
                        // Four positional entries are forwarded. A null list or one with fewer
                        // than four entries makes the indexer throw.
                        PerformSavePDF(ParameterList[0], ParameterList[1], ParameterList[2], ParameterList[3]);
                        break;

                    case "CANBG":
                        PerformMenuConfPaper();
                        break;

                    case "CANBH":
                        PerformMenuReportesPaper();
                        break;

                    case "CANBI":
                        PerformMenuFiltrosPaper();
                        break;

                    case "CANBJ":
                        // With a null list the case does nothing. A non-null list must have at
                        // least one entry.
                        if (ParameterList != null)
                        PerformMenuImportacionB2BPaper(ParameterList[0]);
                        break;

                    case "CANBK":
                        // Same rule as CANBJ: nothing happens on a null list, and a non-null list
                        // must hold the first entry.
                        if (ParameterList != null)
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
                       
                        // Nothing happens on a null list. Otherwise the first entry is forwarded,
                        // so an empty list fails on the index.
                        if (ParameterList != null)
                        PerformNominaXTrabajador(ParameterList[0]);
                        break;

                    case "ANBI":
                        // Same shape as ANAH: the first entry is forwarded, or null when the list
                        // itself is null.
                        if (ParameterList != null)
                            performImportTXT(ParameterList[0]);
                        else
                            performImportTXT(null);
                        break;

                    case "CANBP":
                        this.ExecuteProjectSwitchForm();
                        break;

                    case "CANBQ":
                        PerformPlantillasPaper();
                        break;

                    case "ANBJ":
                        PerformUpdatePaymentId();
                        break;

                    case "ANBK":
                        PerformReporteResultados();
                        break;

                    case "ANBL":
                        VerifySelectProject(ParameterList);
                        PerformSATProcess(ParameterList);
                        break;

                    case "ANBM":
                        // VerifySelectProject is called before the empty-list check, so it still
                        // runs when the case then exits without doing anything else.
                        VerifySelectProject(ParameterList);
                        if (ParameterList == null || ParameterList.Count == 0)
                            break;

                        // The first entry is converted to an integer and passed to the
                        // constructor. The case calls nothing else on the instance.
                        CLS_DownloadCFDIs o_cls_downloadcfdis = new CLS_DownloadCFDIs(Convert.ToInt32(ParameterList[0]));
                        break;

                    case "ANBN":
                        VerifySelectProject(ParameterList);
                        // The guard only ensures one entry, yet two are read below. Both must be
                        // integer text: ["5","2"] calls ImportWeb(5, 2).
                        if (ParameterList == null || ParameterList.Count == 0)
                            break;

                        // The importer is built with the global system connection string.
                        CLS_ImportarCFDISATv2 o_cls_importarcfdisatv2 = new CLS_ImportarCFDISATv2(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                        o_cls_importarcfdisatv2.ImportWeb(Convert.ToInt32(ParameterList[0]),Convert.ToInt32(ParameterList[1]));
                        break;

                    case "ANBO":
                        VerifySelectProject(ParameterList);
                        if (ParameterList == null || ParameterList.Count == 0)
                            break;

                        // Same two-integer shape as ANBN. Both entries are read, so a list of
                        // exactly one entry fails on the second index.
                        PerformShowImportResults(Convert.ToInt32(ParameterList[0]), Convert.ToInt32(ParameterList[1]));
                        break;

                    case "ANBP":
                        VerifySelectProject(ParameterList);
                        // The list is checked only after VerifySelectProject has run. The first
                        // entry is then passed on as text.
                        if (ParameterList == null || ParameterList.Count == 0)
                            break;

                        PerformShowCancelledResults(ParameterList[0].ToString());
                    break;

                    case "CANBR":
                        PerformBandejaCorreosPaper();
                        break;

                    case "ANBQ":
                        VerifySelectProject(ParameterList);                        
                        // The three ANBQ variants share PerformSATProcessCancelled and differ only
                        // in the two flags. ANBQ passes (false, false), ANBQ_TEST passes (true,
                        // false) and ANBQI passes (false, true).
                        PerformSATProcessCancelled(ParameterList,false,false);
                        break;

                    case "ANBQ_TEST":
                        VerifySelectProject(ParameterList);
                        PerformSATProcessCancelled(ParameterList, true, false);
                        break;

                    case "ANBQ2":
                        VerifySelectProject(ParameterList);
                        // This variant of the cancellation check goes through a separate method
                        // and receives the whole list.
                        PerformSATProcessCancelledByDownload(ParameterList);
                        break;

                    case "ANBQI":
                        VerifySelectProject(ParameterList);
                        PerformSATProcessCancelled(ParameterList, false, true);
                        break;

                    case "ANVS":
                        VerifySelectProject(ParameterList);
                        // The argument count picks the call: ["12"] gives
                        // PerformSATProcessValidarSAT(12, 0) and ["12","3"] gives (12, 3). An
                        // empty list matches neither branch and does nothing. A null list fails on
                        // Count after VerifySelectProject has already run.
                        if (ParameterList.Count == 1)
                        {
                            this.PerformSATProcessValidarSAT(Convert.ToInt32(ParameterList[0]), 0);
                        }
                        if (ParameterList.Count > 1)
                        {
                            this.PerformSATProcessValidarSAT(Convert.ToInt32(ParameterList[0]), Convert.ToInt32(ParameterList[1]));
                        }
                        break;

                    case "CANBS":
                        PerformBitacoraPaper();
                        break;

                    case "CDRSAT":
                        // Runs a data-layer correction directly, with no form shown and no
                        // parameters read.
                        CLS_Paper_DAL os = new CLS_Paper_DAL();
                        os.FnCorregirDuplicidadDocRel();
                        break;

                    case "ANBR":
                        performComprobantesImportadosConEstatus(ParameterList);
                        break;

                    case "ANBRSIBSA":
                        performComprobantesImportadosConEstatusSIBSA(ParameterList);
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
                        // Requires one integer entry. There is no null or count check, so a
                        // missing entry throws into the catch.
                        PerformShowImportResultsFromBook(Convert.ToInt32(ParameterList[0]));
                        break;

                    case "ANCA":
                        PerformBitacoraDescargas();
                        break;

                    case "VERPAGO":
                        // VERPAGO and the other viewer and export keys below exit quietly when the
                        // list is null or empty instead of raising an error.
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        PerformVerPDFPago(ParameterList[0].ToString());
                        break;

                    case "VERFACTURA":
                        // Two entries are needed. The first is passed as text and the second must
                        // parse as an integer, so ["ABC","2"] calls VerFacturas("ABC", 2). A
                        // single entry ends the case quietly.
                        if (ParameterList == null || ParameterList.Count <= 1)
                            break;

                        VerFacturas(ParameterList[0].ToString(), Convert.ToInt32(ParameterList[1].ToString()));
                        break;

                    case "VERXML":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        PerformViewXMLByUuid(ParameterList[0].ToString());
                        break;

                    case "VERXMLPAGOS":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        PerformVerXMLPago(ParameterList[0].ToString());
                        break;

                    case "EXPORTARXMLPAGOS":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        // One download method serves two keys. This key passes the value as the
                        // first argument with an empty second, while the _SID key swaps them.
                        PeformDescargarXML(ParameterList[0].ToString(),"");
                        break;

                    case "EXPORTARXMLPAGOS_SID":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        // The value goes in the second position and the first argument is the
                        // empty string.
                        PeformDescargarXML("", ParameterList[0].ToString());
                        break;

                    case "EXPORTARPDFPAGOS":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        // PDF export follows the same split as the XML keys. The value goes first
                        // here, and second for the _SID and _PSMT keys.
                        PeformDescargarPDFTask(ParameterList[0].ToString(),"");
                        break;

                    case "EXPORTARPDFPAGOS_SID":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        PeformDescargarPDFTask("", ParameterList[0].ToString());
                        break;

                    case "EXPORTARPDFPAGOS_PSMT":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        // Makes exactly the same call as EXPORTARPDFPAGOS_SID, with the same
                        // argument layout.
                        PeformDescargarPDFTask("", ParameterList[0].ToString());
                        break;
                    case "ANCB":
                        PerformSATProcessWithRFC(ParameterList);
                        break;

                    case "ANCC":
                        // The option key itself is passed on, not the list.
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
                        // The guard checks only for one entry, but two are converted to integers.
                        // A one-entry list therefore fails on the second index.
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        CorregirPaper(Convert.ToInt32(ParameterList[0]),Convert.ToInt32(ParameterList[1]));
                        break;

                    case "ANCH":
                        performgAgrupacionesSAT();
                        break;

                    case "ANCI":
                        performForm(new xANR110114());
                        break;

                    case "ANCJ":
                        // Unlike most keys, a missing argument here is an error. The thrown
                        // message carries a usage example and, like any other exception, leaves
                        // the method with the "Options: " prefix added by the catch. The check
                        // comes before VerifySelectProject, so that call is skipped when the
                        // argument is missing.
                        if (ParameterList == null || ParameterList.Count <= 0)
                            throw new Exception("Se espera el parametro para saber si ejecutar articulo 69 o 69B. Ejemplo: USR PASS ANCJ 0");

                        VerifySelectProject(ParameterList);
                        performArticulo69Persolizado(ParameterList);
                        break;

                    case "ANCJ2":
                        // Same required-argument rule as ANCJ, with the usage text naming ANCJ2.
                        if (ParameterList == null || ParameterList.Count <= 0)
                            throw new Exception("Se espera el parametro para saber si ejecutar articulo 69 o 69B. Ejemplo: USR PASS ANCJ2 0");

                        VerifySelectProject(ParameterList);
                        performArticulo69Persolizado2(ParameterList);
                        break;

                    case "ANCK":
                        // ANCK exits quietly when the list is missing or empty, unlike ANCJ and
                        // ANCJ2, which throw.
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        performArticulo69And69BConcentrado(ParameterList);
                        break;

                    case "ANCL":
                        performConfigurarXMLConcentrado();
                        break;

                    case "ANCM":
                        VerifySelectProject(ParameterList);
                        this.performEnvioSolicitud(ParameterList);
                        break;

                    case "ANCN":
                        performMonitorSAT(ParameterList);
                        break;

                    case "ANCO":
                        VerifySelectProject(ParameterList);
                        performDecargaSATWS(ParameterList);
                        break;

                    case "ANCP":
                        VerifySelectProject(ParameterList);
                        performResumenSATWS(ParameterList);
                        break;

                    case "ANCQ":
                        performForm(new xANC380010());
                        break;

                    case "ANCR":
                        // Like ANCK, this case ends without error when no argument is supplied.
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        performArticulo69And69BHistorial(ParameterList);
                        break;

                    case "ANCS":
                        this.performImportaMetadata();
                        break;

                    case "ANCT":
                        VerifySelectProject(ParameterList);
                        this.performAnalysisMetadata(ParameterList);
                        break;

                    case "ANCU":
                        performForm(new xANC420010());
                        break;

                    case "ANCV":
                        performForm(new xANC410010());
                        break;

                    case "ANCX":
                        this.performDashBoardEmpresaVsSATAnual();
                        break;

                    case "ANCY":
                        this.performForm(new xANR150010());
                        break;

                    case "ANCZ":
                        this.performMonitorSATMultiempresa(ParameterList);
                        break;

                    case "ANDA":
                        VerifySelectProject(ParameterList);
                        this.performDecargaIndividualSATWS(ParameterList);
                        break;

                    case "ANDB":
                        VerifySelectProject(ParameterList);
                        this.performImportacionIndividualSATWS(ParameterList);
                        break;

                    case "ANDC":
                        VerifySelectProject(ParameterList);
                        // Flags are read by position, and each is true only when its entry is
                        // exactly "1". A shorter list leaves the later flags at the form's
                        // defaults.
                        xERP120010 o_xERP120010 = new xERP120010();
                       
                        if (ParameterList != null && ParameterList.Count > 0 && ParameterList[0] == "1")
                            o_xERP120010.Multiempresa = true;

                        if (ParameterList != null && ParameterList.Count > 1 && ParameterList[1]=="1")
                            o_xERP120010.SaveLog = true;

                        if (ParameterList != null && ParameterList.Count > 2 && ParameterList[2] == "1")
                            o_xERP120010.SavePaymentsNotIssued = true;

                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // AUTOSTART is matched as a substring of any entry, at any position.
                            // ["1","0","1","AUTOSTART"] sets Multiempresa, SavePaymentsNotIssued
                            // and IsAutomatic, while SaveLog stays unset. Both the positional
                            // flags and this search read the same list, so an AUTOSTART entry in
                            // positions 0 to 2 also counts as a non-"1" flag there.
                            var ExistAutoFlag = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                            if (ExistAutoFlag.Count > 0)
                                o_xERP120010.IsAutomatic = true;
                        }

                        performForm(o_xERP120010);
                        break;

                    case "ANDD":
                        VerifySelectProject(ParameterList);
                        PerformComplementosPagos(ParameterList);
                        break;

                    case "ANDE":
                        this.performBitacoraCleaningAlert();
                        break;

                    case "ANDF":
                        this.performCleanBitacora();
                        break;

                    case "ANDG":
                        this.TestWSLorvavex();
                        break;

                    case "ANDH":
                        this.TestWSSAT();
                        break;

                    case "ANDI":
                        this.performForm(new xANU100011());
                        break;

                    case "ANDJ":
                    // ANDJ and ANRK share this branch and open the same form.
                    case "ANRK":
                        this.performForm(new xANC510010());
                        break;

                    case "ANDK":
                        this.performForm(new xANP100030());
                        break;

                    case "ANDL":
                        this.performForm(new xANP100032());
                        break;

                    case "ANDM":
                        this.performSubsetBitacoraExclusiones();
                        break;

                    case "ANDN":
                        performSubsetBitacoraModificaciones();
                        break;

                    case "ANDO":
                        this.performForm(new xANP100034());
                        break;

                    case "ANDP":
                        this.performForm(new xANP100036());
                        break;

                    case "ANDQ":
                        this.performForm(new xANP100038());
                        break;

                    case "ANDR":
                        performUtileriaIndices(ParameterList);
                        break;

                    case "ANDS":
                        this.performSubsetProveedores();
                        break;

                    case "ANDT":
                        VerifySelectProject(ParameterList);
                        // The new form is made an MDI child of this object's ParentForm before
                        // performForm receives it.
                        performForm(new xANU210010(){MdiParent = this.ParentForm });
                        break;

                    case "ANDT2":
                        VerifySelectProject(ParameterList);
                        performForm(new xANU210011(){MdiParent = this.ParentForm});
                        break;

                    case "ANDV":
                        performSubsetContactos();
                        break;

                    case "ANDW":
                        performForm(new xERP100010());
                        break;

                    case "ANDX":
                        performForm(new xANR110214());
                        break;

                    case "ANDZ":
                        performForm(new xANC520010());
                        break;

                    case "ANDY":
                        performForm(new xANC530010());
                        break;

                    case "ANEA":
                        // Requires one integer entry, with no null or count check.
                        PerforImport_FenreVik(Convert.ToInt32(ParameterList[0]));
                        break;

                    case "ANEB":
                        PerformSolicitudesAutomaticas();
                        break;

                    case "ANEC":
                        performFindUUID(ParameterList);
                        break;

                    case "ANED":
                        performFindUUIDWSCN(ParameterList);
                        break;

                    case "ANEE":
                        PerformComprobantesAutoTimbrados();
                        break;

                    case "ANEF":
                        performForm(new xANC600010());
                        break;

                    case "ANEG":
                        performForm(new xANC620010());
                        break;

                    case "ANEH":
                        performFindUUIDWS(ParameterList);
                        break;

                    case "ANEI":
                        PerformSolicitudesAutomaticasWS();
                        break;

                    case "TEST":

                       // Calls test_bulk with an empty string argument. No list entries are read.
                       CLS_ImportarCFDISAT os_ = new CLS_ImportarCFDISAT();
                       os_.test_bulk("");

                        break;

                    case "EXPORTLINEAL":

                        // A null list shows a message. A non-null empty list does nothing, and
                        // only a list with at least one entry reaches ExportLineal.
                        if (ParameterList != null)
                        {
                            if (ParameterList.Count > 0)
                            {
                                ExportLineal(ParameterList);
                            }
                        }
                        else
                            MessageBox.Show(string.Format("No ha seleccionado ningún documento", MessageBoxIcon.Information));

                        break;

                    case "LNFULL":
                        PerformLnFull();
                        break;

                    case "DownloadLN":
                        this.perfomDescargarListasNegras();
                        break;

                    case "P":

                        // Same pattern as TEST, but calls test_overwrite.
                        CLS_ImportarCFDISAT osp = new CLS_ImportarCFDISAT();
                        osp.test_overwrite("");

                        break;

                    case "ANEJ":
                        performForm(new xANR110115());
                        break;

                    case "TESTTILE":
                        performForm(new xANC650010());
                        break;

                    case "ANEK":
                        performSendEmail(ParameterList);
                        break;

                    case "ANEL":
                        performListaNegraProveedores(ParameterList);
                        break;

                    case "ANEM":
                        performForm(new xERP150010());
                        break;

                    case "ANEN":
                        PerformLoadSupplierVendorMaster(ParameterList);
                        break;

                    case "ANEO":
                        performForm(new xCHK100010());
                        break;

                    case "ANEP":
                        performForm(new xANC670010());
                        break;

                    case "ANEZ":
                        performForm(new xANC990010());                        
                        break;

                    case "ANIA":
                        // This form is shown modally with ShowDialog rather than through
                        // performForm, so the call blocks until the dialog closes.
                        xANC610010 o_xANC610010 = new xANC610010();

                        // The settings apply only when the list has at least three entries; with
                        // fewer, the form opens with all defaults. Example: ["1","15","AUTOSTART"]
                        // gives Tipo 1, DiasAtras 15 and IsAuto true, while ["0","15","x"] gives
                        // Tipo 0, DiasAtras 15 and leaves IsAuto unchanged.
                        if (ParameterList != null && ParameterList.Count > 2)
                        {
                            var ExistAutoFlag = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                            if (ExistAutoFlag.Count > 0)
                                o_xANC610010.IsAuto = true;

                            if (ParameterList[0] == "1")
                                o_xANC610010.Tipo = 1;
                            else
                                o_xANC610010.Tipo = 0;

                            // The second entry is converted to Int16. It must be integer text
                            // between -32768 and 32767, or the conversion throws.
                            o_xANC610010.DiasAtras = Convert.ToInt16(ParameterList[1]);
                        }
                        o_xANC610010.ShowDialog();
                        break;

                    case "ANIB":
                        performFindUUIDPagos(ParameterList);
                        break;

                    case "ANEW":
                        performReportRecibosNominasSAT();
                        break;

                    case "ANFA":
                    // Both keys fall into the same request-sending path.
                    case "ANFA2": //envio de solicitudes
                        VerifySelectProject(ParameterList);
                        performEnvioSolicitudWS(ParameterList);
                        break;

                    case "ANFB":
                        performMonitorSATWS(ParameterList);
                        break;

                    case "ANFC":
                        performMonitorSATMultiempresaWS(ParameterList);
                        break;

                    case "ANFD":
                        // A missing argument shows a warning box and ends the case without opening
                        // anything. No exception is raised.
                        if (ParameterList == null || ParameterList.Count <= 0)
                        {
                            MessageBox.Show("No se puede cargar el formulario, parametro requerido.","Información",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                            break;
                        }
                        
                        performNominasImportadas_Generico(ParameterList);
                        break;

                    case "ANFD2":
                        // Same warning-and-stop behaviour as ANFD when no argument is given.
                        if (ParameterList == null || ParameterList.Count <= 0)
                        {
                            MessageBox.Show("No se puede cargar el formulario, parametro requerido.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            break;
                        }

                        performNominasImportadas_GenericoXRangoFecha(ParameterList);
                        break;

                    case "ANFE":
                        VerifySelectProject(ParameterList);
                        // Extends the ANDC pattern from three to six positional flags, plus the
                        // AUTOSTART search.
                        xERP120011 o_xERP120011 = new xERP120011();

                        if (ParameterList != null && ParameterList.Count > 0 && ParameterList[0] == "1")
                            o_xERP120011.Multiempresa = true;

                        if (ParameterList != null && ParameterList.Count > 1 && ParameterList[1] == "1")
                            o_xERP120011.SaveLog = true;

                        // For positions 2 to 5, a present entry sets its flag to true for "1" and
                        // to false for anything else, overriding any form default. An absent entry
                        // leaves the default. Positions 0 and 1 only ever set true.
                        if (ParameterList != null && ParameterList.Count > 2)
                        {
                            if (ParameterList[2] == "1")
                                o_xERP120011.SavePaymentsNotIssued = true;
                            else
                                o_xERP120011.SavePaymentsNotIssued = false;
                        }

                        if (ParameterList != null && ParameterList.Count > 3)
                        {
                            if (ParameterList[3] == "1")
                                o_xERP120011.SaveResult = true;
                            else
                                o_xERP120011.SaveResult = false;
                        }

                        if (ParameterList != null && ParameterList.Count > 4)
                        {
                            if (ParameterList[4] == "1")
                                o_xERP120011.ConciliaProveedores = true;
                            else
                                o_xERP120011.ConciliaProveedores = false;
                        }

                        if (ParameterList != null && ParameterList.Count > 5)
                        {
                            if (ParameterList[5] == "1")
                                o_xERP120011.ConciliaClientes = true;
                            else
                                o_xERP120011.ConciliaClientes = false;
                        }

                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // AUTOSTART is again found by substring anywhere in the list.
                            var ExistAutoFlag = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                            if (ExistAutoFlag.Count > 0)
                                o_xERP120011.IsAutomatic = true;
                        }

                        performForm(o_xERP120011);
                        break;

                    case "ANFF":
                        VerifySelectProject(ParameterList);
                        PerformReporteComplementosPagos(ParameterList);
                        break;

                    case "ANFS":
                        PerformCorreoSellosFiel(ParameterList);
                        break;

                    case "CNML":
                        performForm(new xERP180010());
                        break;

                    case "ANFG":
                        VerifySelectProject(ParameterList);
                        
                        // This name is fully qualified because it is the SATProcess form of that
                        // name, a different type from the Forms.xANC700010 used by ANRE2.
                        Forms.SATProcess.xANC700010 o_xANC700010 = new Forms.SATProcess.xANC700010();

                        if (ParameterList != null && ParameterList.Count > 0)
                            o_xANC700010.NumMesAtras = Convert.ToInt32(ParameterList[0] == "1" ? 1 : 0);

                        performForm(o_xANC700010);
                        break;

                    case "ANFH":
                        VerifySelectProject(ParameterList);
                        xANR190010 o_Form_xANR190010 = new xANR190010();

                        if (ParameterList != null && ParameterList.Count > 0)
                        {
                            // "F" selects invoices and "C" selects payment complements. Any other
                            // text leaves TypeData at its default.
                            if (ParameterList[0].ToString() == "F")
                                o_Form_xANR190010.TypeData = xANR190010.TypeCFDI.Facturas;
                            if (ParameterList[0].ToString() == "C")
                                o_Form_xANR190010.TypeData = xANR190010.TypeCFDI.ComplementosDePago;

                            // A second entry equal to "M" turns on multi-company mode.
                            if (ParameterList.Count > 1 && ParameterList[1].ToString() == "M")
                                o_Form_xANR190010.Multiempresa = true;
                        }

                        performForm(o_Form_xANR190010);
                        break;

                    case "ANFI":
                        VerifySelectProject(ParameterList);
                        performForm(new xERP170010());
                        break;

                    case "ANFJ":
                        VerifySelectProject(ParameterList);
                        performForm(new xANU230010());
                        break;

                    case "ANFK":
                        VerifySelectProject(ParameterList);
                        performForm(new xERP220010());
                        break;

                    case "EXPORTPAGOSERP":
                        VerifySelectProject(ParameterList);
                        ReporteGlobalERP(ParameterList);
                        break;

                    case "ANRE":
                        xANC730010 o_Form_xANC730010 = new xANC730010();

                        // Only a list of exactly one entry is considered. "P" sets OrigenSAT to
                        // "PROVEEDORES" and "C" sets it to "CLIENTES". More entries, other text or
                        // a null list leave it unset.
                        if (ParameterList != null && ParameterList.Count == 1)
                        {
                            if (ParameterList[0] == "P")
                                o_Form_xANC730010.OrigenSAT = "PROVEEDORES";
                            else if (ParameterList[0] == "C")
                                o_Form_xANC730010.OrigenSAT = "CLIENTES";
                        }

                        performForm(o_Form_xANC730010);
                        break;

                    case "EXCLUSIONPAGOS":
                        this.ExclusionPagosREP();
                        break;

                    case "CHKAUTO":
                        ChkAuto();
                        break;

                    case "IMPORT_TEST":

                        CLS_ImportarCFDISAT osg = new CLS_ImportarCFDISAT();
                        // The directory passed to both test routines is always the empty string
                        // here.
                        string TreeMagicianParentDirectory = "";

                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        // The first entry selects the routine: 0 runs test_bulk, 1 runs
                        // test_overwrite, and any other integer runs neither. Non-numeric text
                        // throws during conversion.
                        if (Convert.ToInt32(ParameterList[0]) == 0)
                            osg.test_bulk(TreeMagicianParentDirectory);

                        if (Convert.ToInt32(ParameterList[0]) == 1)
                            osg.test_overwrite(TreeMagicianParentDirectory);

                        break;

                    case "COMP_IMP_MISATIX":
                        performComprobantesImportados_misatix(ParameterList);
                        break;

                    case "ANE99":
                        VerifySelectProject(ParameterList);
                        performMetadatosvsDescargadosMultiempresa(ParameterList);
                        break;

                    case "ANRF":
                        performForm(new xANC460010());
                        break;

                    case "ANRE1":
                        performForm(new xANC690010() );
                        break;

                    case "ANRE2":
                        VerifySelectProject(ParameterList);
                        // Forms.xANC700010 is a different type from the SATProcess form used by
                        // ANFG.
                        Forms.xANC700010 o_xANC7000102 = new Forms.xANC700010();

                        // The flags are positional "1" values: the first sets Multiempresa and the
                        // second sets IsAutomatic. Here automatic mode comes from the second entry
                        // rather than from an AUTOSTART search.
                        if (ParameterList != null && ParameterList.Count > 0 && ParameterList[0] == "1")
                            o_xANC7000102.Multiempresa = true;

                        if (ParameterList != null && ParameterList.Count > 1 && ParameterList[1] == "1")
                            o_xANC7000102.IsAutomatic = true;

                        performForm(o_xANC7000102);
                        break;
                    case "ANRD":
                        xERP210010 o_xERP210010 = new xERP210010();

                        // Only the first entry is read, with "1" meaning multi-company.
                        if (ParameterList != null && ParameterList.Count > 0 && ParameterList[0] == "1")
                            o_xERP210010.Multiempresa = true;

                        // loadimport is called on the new form directly. The form itself is never
                        // passed to performForm in this case.
                        o_xERP210010.loadimport();
                        break;

                    case "ANRG":
                        VerifySelectProject(ParameterList);
                        performAnalysisMetadataWS(ParameterList);
                        break;

                    case "CEEP":
                        performForm(new xANC740010());
                        break;

                    case "REEP":
                        performEstatusProyectos(ParameterList);
                        break;

                    case "ANBQWS":
                        // Shown modally, like ANIA.
                        xANC770010 o_xANC770010 = new xANC770010();

                        // The block runs for three or more entries but reads a fourth, so it
                        // effectively needs four. Example: ["1","0","3","2"] gives Emitidos 1,
                        // leaves Recibidos unchanged, and sets MesesAtras 3 and DivisionMes 2.
                        if (ParameterList != null && ParameterList.Count > 2)
                        {
                            var ExistAutoFlag = ParameterList.FindAll(x => x.Contains("AUTOSTART"));
                            if (ExistAutoFlag.Count > 0)
                                o_xANC770010.IsAuto = true;

                            if (ParameterList[0] == "1")
                                o_xANC770010.Emitidos = 1;

                            if (ParameterList[1] == "1")
                                o_xANC770010.Recibidos = 1;

                            o_xANC770010.MesesAtras = Convert.ToInt16(ParameterList[2].ToString());
                            o_xANC770010.DivisionMes = Convert.ToInt16(ParameterList[3].ToString());

                        }

                        o_xANC770010.ShowDialog();
                        break;

                    case "CXLS":
                        performForm(new xANP100010());
                        break;

                    case "TEST2":
                        CLS_ImportarCFDISATv2 os1 = new CLS_ImportarCFDISATv2("");
                        CLS_SolicitudInfo o_solicitud = new CLS_SolicitudInfo();
                        o_solicitud.Overwrite = false;
                        o_solicitud.KeepFiles = true;

                        // The first entry becomes the second StartImport argument, alongside a
                        // request set not to overwrite and to keep files. The message box appears
                        // only after StartImport returns.
                        os1.StartImport(o_solicitud, ParameterList[0].ToString() ?? "");
                        MessageBox.Show("Importación Completa");
                        break;

                    case "ANRH":
                        ImportarArchivosCSV();                        
                        break;

                    case "ANRI":
                        VerifySelectProject(ParameterList);
                        PerformImportXMLManual(ParameterList);
                        break;

                    case "ANRJ":
                        VerifySelectProject(ParameterList);
                        PerformSATProcessCurrentDay(ParameterList);
                        break;

                    case "ANRL":
                        performForm(new xANR110016());
                        break;

                    case "VERPDF":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        PerformVerPDF(ParameterList[0].ToString());
                        break;
                        
                    case "ANRM":
                        PerformVisorFacturasIngreso();
                        break;

                    case "ANIMPORTUSOCFDI":
                        // Runs an Excel import of a CFDI catalog directly through the business
                        // layer, with no form and no parameters.
                        new CLS_CFDIUsoCfdiBAL().ImportFromExcel();
                        break;

                    case "ANRN":
                        ComprobantesImportadosBusquedaAvanzada(ParameterList);
                        break;

                    case "ANRO":
                        // ANRO exits quietly without an argument. Otherwise the first entry is
                        // passed on as is.
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        PerformExportToExcelSubset(ParameterList[0]);
                        break;

                    case "ANRP":
                        performForm(new xANC110014() );
                        break;

                    case "ANRQ":
                        VerifySp();
                        break;

                    case "ANRR":
                        PerformValidateOfConciliation();
                        break;

                    case "ANRS":
                        if (ParameterList == null || ParameterList.Count <= 0)
                            break;

                        // MesAtras is parsed from the first entry and set in the object
                        // initializer before the form reaches performForm.
                        performForm
                            (
                                new xANC510020() 
                                { 
                                    MesAtras = Convert.ToInt32(ParameterList[0].ToString()) 
                                } 
                            );
                        break;

                    case "ANRT":
                        PerformVisorFacturasEmitidasRecibidas(ParameterList);
                        break;

                    case "AN_OPEN_ELEMENT":
                        PerformOpenElementMinetra(ParameterList);
                        break;

                    case "ANRU":
                        PerformNavegateOnVisoresSAT(ParameterList);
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
                        xANU250010 o_xij = new xANU250010();
                        this.performForm(o_xij);
                        break;

                    case "ANEXPORTEXCEL":
                        this.performForm(new xANP300110());
                        break;

                    case "ANSB":
                        PerformGenerateRegimenesRFCForVisores();
                        break;

                    #region ANC80001 - ANC810010
                    case "ANSC":
                        PerformRectificateCFDIbyXML(ParameterList);
                        break;

                    case "ANSD":
                        performComprobantesImportadosV2(ParameterList);
                        break;

                    case "ANSE":
                        performNominasImportadas(ParameterList);
                        break;

                    case "ANSE2":
                        performComprobantesTraslado(ParameterList);
                        break;

                    case "ANSF":
                        performForm(new xANC810010());
                        break;
                    #endregion

                    case "ANSG":
                        VerifySelectProject(ParameterList);
                        // VerifySelectProject runs before this listing too, as it does for ANAB.
                        performComprobantesImportados_BCI(ParameterList);
                        break;

                }
            }
            catch(Exception ex)
            {
                // Only the message is carried into the new exception, prefixed with "Options: ".
                // The original type, inner exception and stack trace are not attached, so callers
                // see a plain Exception whose text shows this method as the source.
                throw new Exception("Options: " + ex.Message);
            }
        }
    }
}
