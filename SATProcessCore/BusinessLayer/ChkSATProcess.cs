/*
 * Registers the SATProcess module with its framework base class and installs or repairs what the
 * module needs in the database, the menu tree, the ribbon and the Windows registry. The overridden
 * getters supply descriptive data, and GetDefaultBookStruct supplies the book structures.
 * ExecuteAssemblyBookStructure does the installation. It opens connections and transactions and
 * publishes them on the static SqlHelper.CHKConnections. It then lets the base class build the
 * books and runs the verification steps in a fixed sequence before committing. A failure in any
 * step rolls back and surfaces as one exception, whose message is prefixed by each wrapping method
 * that catches it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Service;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Clases;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.BusinessLayer;
using SATProcessCore.BusinessLayer.Books;
using SATProcessCore.BusinessLayer.Configuration.AutomaticDownloadParams;
using SATProcessCore.BusinessLayer.DownloadCenter;
using SATProcessCore.BusinessLayer.DownloadCenter.DocumentsTypes;
using SATProcessCore.BusinessLayer.Historics;
using SATProcessCore.BusinessLayer.SATProcess;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.BusinessLayer.WebScraping;
using SATProcessCore.Properties;

namespace SATProcessCore.BusinessLayer
{
    /// <summary>
    /// Holds no instance state beyond its constants, so every helper method creates its own BAL
    /// objects on each call.
    /// </summary>
    public class ChkSATProcess : CLS_AssemblyStructure
    {
        #region Attributes
        public const string AssemblyName = "SATProcess";
        /// <summary>
        /// Caption used both for the root menu item and for the ribbon page, so the two stay named
        /// alike.
        /// </summary>
        private const string CommercialName = "Centro de Descargas";
        /// <summary>
        /// Launch targets for menu options: options typed "EXE" point at DefaultExe, and options
        /// typed "DLL" point at DefaultWinFormsDll.
        /// </summary>
        private const string DefaultExe = "SATProcess.exe";
        private const string DefaultWinFormsDll = "SATProcessWinForm.dll";
        #endregion Attributes

        #region Constructors
        public ChkSATProcess()
        {
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Read from the embedded project resources rather than a constant, as is the name returned
        /// by GetAssemblyName.
        /// </summary>
        public override string GetAssemblyDescription()
        {
            return Resources.ProgramDescription;
        }

        /// <summary>
        /// No icon is supplied; callers of this override receive null.
        /// </summary>
        public override Image GetAssemblyIcon()
        {
            return null;
        }

        public override string GetAssemblyName()
        {
            return Resources.ProgramName;
        }

        public override string GetAssemblyUrl()
        {
            return "";
        }

        /// <summary>
        /// Configurar Libros.
        /// </summary>
        /// <returns></returns>
        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            // Creates one BAL object per book, 31 in all, and asks each one for its structure
            // under AssemblyName. The returned list differs from the declaration order in one
            // place: the scheduled task book comes before the scheduled document log book.
            var actionsWSBAL = new CLS_controlsolicitudBAL("");
            var routesBAL = new CLS_rutasolicitudesBAL("");
            var userRequestBAL = new CLS_SolicitudUsuario_BAL("");
            var actionBAL = new CLS_AccionBAL("");
            var statusBAL = new CLS_EstatusBAL("");
            var errorCodes_BAl = new CLS_Codigo_De_ErroresBAL();
            var strClaveEspecial_ConciliarRepasoWS_BAL = new CLS_Repaso_BAL("");
            var cuadresGlobales_AUD_BAL = new CLS_CuadresGlobales_AUD_BAL("");
            var bitacoraCuadre_AUD_BAL = new CLS_BitacoraCuadre_AUD_BAL("");
            var cierres_globales_book = new CLS_GlobalClosings_BAL("");
            var histo_executions_book = new CLS_HistoricalExecutionLog_BAL();
            var scrapingcontrol_book = new CLS_ScrapingControl_BAL("");
            var template_Fields_BAL = new CLS_DownloadCenterTemplateFields_BAL("");
            var document_type_BAL = new CLS_DocumentType_BAL("");
            var default_schedulingLlibro = new CLS_DefaultDocumentTypeSchedules_BAL("");
            var required_modules_BAL = new CLS_RequiredModules_BAL("");
            var scheduling_document_BAL = new CLS_SchedulingDocument_BAL("");
            var recalculated_values_BAL = new CLS_RecalculatedValuesScheduledDocuments_BAL("");
            var scheduling_companies_BAL = new CLS_SchedulingCompanies_BAL("");
            var exceptionsDictionary_BAL = new CLS_ExceptionsDictionary_BAL();
            var scheduledDocumentLog_BAL = new CLS_ScheduledDocumentLog_BAL("");
            var scheduledTask_BAL = new CLS_ScheduledTask_BAL("");
            var scheduledDocumentLogDetail_BAL = new CLS_ScheduledDocumentDetailLog_BAL("");
            var diaryClosings_BAL = new CLS_BitacoraCuadresDiariosBAL("");
            var customer_Book = new CLS_BookStructure_Customer();
            var automaticDownloadParams_BAL = new CLS_AutomaticDownloadParams2_BAL("");
            var logVerificationCancelled_BAL = new LogVerificationCancelledBAL("");
            var uuidToDownload_BAL = new CLS_UUIDToDownload_BAL("");
            var logUUID_BAL = new LogUUIDsBAL("");
            var cuadresGlobalesLigeros_AUD_BAL = new CLS_CuadresGlobalesLigeros_AUD_BAL("");
            var bitacoraCuadreLigero_AUD_BAL = new CLS_BitacoraCuadreLigero_AUD_BAL("");

            // To add a book, create its BAL above and also append its structure here. A BAL that
            // is created but left out of this list is not returned.
            return new List<CLS_BookStructure>
            {
                 actionsWSBAL.GetBookStructure(AssemblyName),
                 routesBAL.GetBookStructure(AssemblyName),
                 userRequestBAL.GetBookStructure(AssemblyName),
                 actionBAL.GetBookStructure(AssemblyName),
                 statusBAL.GetBookStructure(AssemblyName),
                 errorCodes_BAl.GetBookStructure(AssemblyName),
                 strClaveEspecial_ConciliarRepasoWS_BAL.GetBookStructure(AssemblyName),
                 cuadresGlobales_AUD_BAL.GetBookStructure(AssemblyName),
                 bitacoraCuadre_AUD_BAL.GetBookStructure(AssemblyName),
                 cierres_globales_book.GetBookStructure(AssemblyName),
                 histo_executions_book.GetBookStructure(AssemblyName),
                 scrapingcontrol_book.GetBookStructure(AssemblyName),
                 template_Fields_BAL.GetBookStructure(AssemblyName),
                 document_type_BAL.GetBookStructure(AssemblyName),
                 default_schedulingLlibro.GetBookStructure(AssemblyName),
                 required_modules_BAL.GetBookStructure(AssemblyName),
                 scheduling_document_BAL.GetBookStructure(AssemblyName),
                 recalculated_values_BAL.GetBookStructure(AssemblyName),
                 scheduling_companies_BAL.GetBookStructure(AssemblyName),
                 exceptionsDictionary_BAL.GetBookStructure(AssemblyName),
                 scheduledTask_BAL.GetBookStructure(AssemblyName),
                 scheduledDocumentLog_BAL.GetBookStructure(AssemblyName),
                 scheduledDocumentLogDetail_BAL.GetBookStructure(AssemblyName),
                 diaryClosings_BAL.GetBookStructure(AssemblyName),
                 customer_Book.GetBookStructure(AssemblyName),
                 automaticDownloadParams_BAL.GetBookStructure(AssemblyName),
                 logVerificationCancelled_BAL.GetBookStructure(AssemblyName),
                 uuidToDownload_BAL.GetBookStructure(AssemblyName),
                 logUUID_BAL.GetBookStructure(AssemblyName),
                 cuadresGlobalesLigeros_AUD_BAL.GetBookStructure(AssemblyName),
                 bitacoraCuadreLigero_AUD_BAL.GetBookStructure(AssemblyName)
            };
        }

        /// <summary>
        /// Returns the base class result when the connection holder has at least one usable
        /// property, otherwise 0. The steps after the base call run strictly in the order written
        /// and stop at the first exception.
        /// </summary>
        public override int ExecuteAssemblyBookStructure()
        {
            // Owns the connections and transactions for the whole install. It is committed on
            // success or rolled back on failure, once, at the end of this method.
            CLS_CHKConnections CHKConnections = new CLS_CHKConnections();
            int ResultAction = 0;

            try
            {
                CHKConnections.StartConnectionsAndTransactions();

                // Reflects over the public instance properties of the connection holder, and the
                // install proceeds if any one of them is non-null. When all of them are null,
                // nothing is installed, committed or closed, and the method falls through to
                // return 0.
                if (!CHKConnections.GetType().GetProperties().All(p => p.GetValue(CHKConnections) == null))
                {
                    // Set on the static helper before any book work, so the base class and the
                    // helper methods below reach the same connections. This method does not clear
                    // it afterwards.
                    SqlHelper.CHKConnections = CHKConnections;
                    // Runs before every verification step; its value is what the method returns on
                    // success.
                    ResultAction = base.ExecuteAssemblyBookStructure();
                    // The menu is built before the ribbon step, and the ribbon item lists name
                    // captions of the menu options created there.
                    VerifyDefaultReport();
                    VerifyDefaultSubset();
                    VerifyStoredProcedures();
                    AlterFieldBodyOnEmailTemplate();
                    VerifyDefaultNotifications();
                    VerifyDefaultDowloaderCenter();
                    new CLS_InstallBooksDefaultService_BAL("").InstallDefaultCatalogs();
                    VerifySATProcessMenu();
                    VerifySATProcessRibbon();
                    FixIEBrowserEmulator();
                    AddJSONReadRegistryKey();
                    // Reached only after every step has returned normally, so a partial install is
                    // never committed here.
                    CHKConnections.CloseWithCommit();
                    return ResultAction;
                }
            }
            catch (Exception ex)
            {
                // A rollback is attempted when the static helper holds a connection object. The
                // new exception keeps only the message text. For example, a failure with message X
                // inside VerifyDefaultReport reaches the caller as "ExecuteAssemblyBookStructure:
                // VerifyDefaultReport: X".
                if (SqlHelper.CHKConnections != null)
                {
                    CHKConnections.CloseWithRollBack();
                }

                throw new Exception($"ExecuteAssemblyBookStructure: {ex.Message}");
            }

            // Reached only when every connection property was null; ResultAction is still 0 at
            // this point.
            return ResultAction;
        }

        /// <summary>
        /// Creates SQL objects through BAL classes, using a fresh BAL instance per call, with a 250
        /// ms pause after each. The 15 calls add 3.75 seconds of blocking pauses to every install.
        /// </summary>
        private void VerifyStoredProcedures()
        {
            new CLS_SolicitudUsuario_BAL("").CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId();
            System.Threading.Thread.Sleep(250);
            new CLS_SolicitudUsuario_BAL("").CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject();
            System.Threading.Thread.Sleep(250);
            new CLS_SolicitudUsuario_BAL("").CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId();
            System.Threading.Thread.Sleep(250);
            new CLS_SolicitudUsuario_BAL("").CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject();
            System.Threading.Thread.Sleep(250);
            // This method has no try/catch, so an exception from any of these calls reaches the
            // outer catch carrying only the "ExecuteAssemblyBookStructure:" prefix.
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_GetDateRange();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_GetDownloadCenterTemplateFields();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_GetEnumProcessAs();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_GetStartDateByFiscalYear();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_SplitString();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_SP_GetDocumentsRecurringDefaultOrManual();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_SP_GetDocumentsRecurringDefaultOrManualBySchedulingKey();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_SP_RecurringScheduledDocumentsDefaultOrManual();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_SP_SaveSchedulingDocumentRecurrente();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_SP_UpdateRecurrentDocuments();
            System.Threading.Thread.Sleep(250);
            new CLS_DefaultDocumentTypeSchedules_BAL("").Create_SP_UpdateUniqueDocuments();
            System.Threading.Thread.Sleep(250);
        }

        /// <summary>
        /// Áreas donde se establecerán los reportes por default.
        /// Área "Histórico de Solicitudes".
        /// </summary>
        private void VerifyDefaultReport()
        {
            // Failures are rethrown with the method name as a message prefix, so the outer message
            // shows which step failed.
            try
            {
                new CLS_rutasolicitudesBAL ("").GetOrCreateGetNextStep();
                new CLS_GlobalClosings_BAL("").GetOrCreateReportSATProcessMonths();
            }
            catch (Exception ex)
            {
                throw new Exception("VerifyDefaultReport: " + ex.Message);
            }
        }

        private void VerifyDefaultSubset()
        {
            try
            {
                // Follows the same wrapping pattern as VerifyDefaultReport, here for the
                // closed-months subset.
                new CLS_GlobalClosings_BAL("").GetOrCreateSubsetClosedMonths();
            }
            catch (Exception ex)
            {
                throw new Exception("VerifyDefaultSubset: " + ex.Message);
            }
        }


        private void VerifyDefaultDashboard()
        {
            try
            {
                var globals = new CLS_CuadresGlobales_BAL("");
                globals.GetOrCreateDashboardMetadatosVSCFDI();
            }
            catch (Exception ex)
            {
                throw new Exception("VerifyDefaultDashboard: " + ex.Message);
            }
        }

        private void VerifyDefaultNotifications()
        {
            // Not wrapped, so a notification failure reaches the outer catch without a step
            // prefix.
            var bal = new CLS_Notification_BAL();
            bal.VerifyDefaultNotifications();
        }

        private void VerifyDefaultDowloaderCenter()
        {
            // The document type and default schedule BALs are handed in, and the standard document
            // type works through them. Default document types are created before the required
            // modules.
            var standardDocumentType = new CLS_StandardDocumentType(new CLS_DocumentType_BAL(""), new CLS_DefaultDocumentTypeSchedules_BAL(""));
            standardDocumentType.CreateDocumentsDefault();
            
            var standardRequiredModules = new CLS_StandardRequiredModules();
            standardRequiredModules.CreateRequiredModulesDefault();
        }

        /// <summary>
        /// Establece el menú base de las opciones de perfil.
        /// </summary>
        private void VerifySATProcessMenu()
        {
            // Builds the tree from ids. The root item (parent 0), captioned with CommercialName,
            // gets Configuración, Operación, Reportes and Procesos beneath it. Each CreateMenuItem
            // returns an id that becomes the parent of its own entries, and Servicio sits one
            // level lower, under Procesos. Each option passes a launch kind (DLL or EXE), the
            // target file, an argument string, a PNG icon converted to bytes, and AssemblyName.
            try
            {
                var menuBAL = new CLS_MENU();
                // Stale entries are removed first, so the creation calls below run against a
                // cleaned tree.
                FixMenu(menuBAL);

                //Centro de Descargar
                int centroDescargasMenuItemID = menuBAL.CreateMenuItem("SPRF000000", 0, CommercialName, "", AssemblyName);

                //Configuración
                int menuConfiguracionMenuItemID = menuBAL.CreateMenuItem("SPCNRF0000", centroDescargasMenuItemID, "Configuración", "", AssemblyName);

                //Configurar
                int inicializaSistemaMenuItemID = menuBAL.CreateMenuItem("SPCNCF0000", menuConfiguracionMenuItemID, "Inicializa Sistema", "", AssemblyName);

                //Asistente de Configuración
                menuBAL.CreateMenuOption("SPOPCN0000", inicializaSistemaMenuItemID, "Asistente de Configuración", "", "DLL", DefaultWinFormsDll, "&USR &PASS INSTALL", CLS_Image.ConvertImageToByteArray(Resources.properties_32x32, ImageFormat.Png), "", AssemblyName);

                // Second option under Inicializa Sistema. Like every option here, its argument
                // string starts with the &USR &PASS placeholders, followed by a code that differs
                // per option.
                menuBAL.CreateMenuOption("SPOPCN0005", inicializaSistemaMenuItemID, "Volumen de Facturación", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANSJ", CLS_Image.ConvertImageToByteArray(Resources.properties_32x32, ImageFormat.Png), "", AssemblyName);

                //Operaciones
                int operacionesMenuItemID = menuBAL.CreateMenuItem("SPOPRF0000", centroDescargasMenuItemID, "Operación", "", AssemblyName);

                //Diarias
                int diariasMenuItemID = menuBAL.CreateMenuItem("SPOPCF0000", operacionesMenuItemID, "Diaria", "", AssemblyName);
                
                //Nueva Descarga
                menuBAL.CreateMenuOption("SPOPOP0030", diariasMenuItemID, "Nueva Descarga", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANSH", CLS_Image.ConvertImageToByteArray(Resources.Next, ImageFormat.Png), "", AssemblyName);

                //Monitor de Descargas
                menuBAL.CreateMenuOption("SPOPOP0035", diariasMenuItemID, "Monitor de Descargas", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANSI", CLS_Image.ConvertImageToByteArray(Resources.BO_Scheduler, ImageFormat.Png), "", AssemblyName);
               
                //Cuadre Diario
                menuBAL.CreateMenuOption("SPOPOP0040", diariasMenuItemID, "Cuadre Diario", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANRO", CLS_Image.ConvertImageToByteArray(Resources.DayView_32x32, ImageFormat.Png), "", AssemblyName);

                //Cuadre Diario Ligero
                menuBAL.CreateMenuOption("SPOPOP0065", diariasMenuItemID, "Cuadre Diario (Ligero)", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANRS", CLS_Image.ConvertImageToByteArray(Resources.DayView_32x32, ImageFormat.Png), "", AssemblyName);

                //Bitacora
                menuBAL.CreateMenuOption("SPOPOP0045", diariasMenuItemID, "Bitácora", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANRW", CLS_Image.ConvertImageToByteArray(Resources.content_32x32, ImageFormat.Png), "", AssemblyName);


                //Reportes
                int reportesMenuItemID = menuBAL.CreateMenuItem("SPRPRF0000", centroDescargasMenuItemID, "Reportes", "", AssemblyName);

                //Solicitudes SAT Históricas
                menuBAL.CreateMenuOption("SPOPRP0065", reportesMenuItemID, "Solicitudes SAT Históricas", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANRX", CLS_Image.ConvertImageToByteArray(Resources.functionsmore_32x32, ImageFormat.Png), "", AssemblyName);

                //Cuadres Globales
                menuBAL.CreateMenuOption("SPOPRP0070", reportesMenuItemID, "Cuadres Globales", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANRQ", CLS_Image.ConvertImageToByteArray(Resources.freezetoprow_32x32, ImageFormat.Png), "", AssemblyName);

                //Cuadres Globales Ligeros
                menuBAL.CreateMenuOption("SPOPRP0090", reportesMenuItemID, "Cuadres Globales (Ligero)", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANSQ", CLS_Image.ConvertImageToByteArray(Resources.freezetoprow_32x32, ImageFormat.Png), "", AssemblyName);

                //Cuadres Cerrados (por mes)
                menuBAL.CreateMenuOption("SPOPRP0075", reportesMenuItemID, "Meses Cerrados", "", "EXE", DefaultExe, "&USR &PASS ANRZ", CLS_Image.ConvertImageToByteArray(Resources.protectsheet_32x32, ImageFormat.Png), "", AssemblyName);

                //Facturas Canceladas
                menuBAL.CreateMenuOption("SPOPRP0080", reportesMenuItemID, "Facturas Canceladas", "", "DLL", DefaultWinFormsDll, "&USR &PASS ANRY", CLS_Image.ConvertImageToByteArray(Resources.circleinvaliddata_32x32, ImageFormat.Png), "", AssemblyName);

                //Bitácora Estatus Facturas Canceladas
                menuBAL.CreateMenuOption("SPOPRP0085", reportesMenuItemID, "Bitácora de Cancelaciones", "", "EXE", DefaultExe, "&USR &PASS ANSA", CLS_Image.ConvertImageToByteArray(Resources.unfreezepanes_32x32, ImageFormat.Png), "", AssemblyName);

                //Procesos
                int procesesMenuItemID = menuBAL.CreateMenuItem("SPPRRF0000", centroDescargasMenuItemID, "Procesos", "", AssemblyName);

                //Verificar Tablas Central
                menuBAL.CreateMenuOption("SPOPPR0090", procesesMenuItemID, "Verificación de Tablas (Central)", "", "EXE", DefaultExe, "&USR &PASS CHK", CLS_Image.ConvertImageToByteArray(Resources.boproduct_32x32, ImageFormat.Png), "", AssemblyName);

                //Verificar Tablas proyecto
                menuBAL.CreateMenuOption("SPOPPR0095", procesesMenuItemID, "Verificación de Tablas (Proyectos)", "", "EXE", DefaultExe, "&USR &PASS CHKPROJECTS", CLS_Image.ConvertImageToByteArray(Resources.boproduct_32x32, ImageFormat.Png), "", AssemblyName);

                //Actualizar Catálogos
                menuBAL.CreateMenuOption("SPOPPR0100", procesesMenuItemID, "Actualizar Catálogos", "", "EXE", DefaultExe, "&USR &PASS ANRU", CLS_Image.ConvertImageToByteArray(Resources.functionsmore_32x32, ImageFormat.Png), "", AssemblyName);

                //Servicio
                int serviceMenuItemID = menuBAL.CreateMenuItem("SPPRCF0005", procesesMenuItemID, "Servicio", "", AssemblyName);


                //Iniciar Servicio
                menuBAL.CreateMenuOption("SPOPPR0105", serviceMenuItemID, "Iniciar Servicio", "", "EXE", DefaultExe, "&USR &PASS ANSB", CLS_Image.ConvertImageToByteArray(Resources.play_32x32, ImageFormat.Png), "", AssemblyName);

                //Detener Servicio
                menuBAL.CreateMenuOption("SPOPPR0110", serviceMenuItemID, "Detener Servicio", "", "EXE", DefaultExe, "&USR &PASS ANSC", CLS_Image.ConvertImageToByteArray(Resources.stop_32x32, ImageFormat.Png), "", AssemblyName);
            }
            catch (Exception)
            {
                // Rethrows unchanged, so menu failures carry no step prefix in the outer message.
                throw;
            }
        }

        /// <summary>
        /// Establece la cinta de opciones predeterminada.
        /// </summary>
        private void VerifySATProcessRibbon()
        {
            try
            {
                var ribbonBAL = new CLS_RibbonConfiguration();
                try
                {
                    /*Eliminar y fijar grupos*/
                    ribbonBAL.RibbonRemoveEmtyPagesAndGroups();

                    // The page is captioned with CommercialName, matching the root menu item, and
                    // its id anchors every group call below.
                    int pageId = ribbonBAL.RibbonAddPage(CommercialName, AssemblyName);
                    ribbonBAL.RibbonFixGroupProgramCode(pageId, AssemblyName);
                    // Four legacy group names are cleaned from this page before the current groups
                    // are added.
                    ribbonBAL.RibbonCleanObsoleteGroup(pageId, "Básico", AssemblyName);
                    ribbonBAL.RibbonCleanObsoleteGroup(pageId, "Configuración", AssemblyName);
                    ribbonBAL.RibbonCleanObsoleteGroup(pageId, "Formularios", AssemblyName);
                    ribbonBAL.RibbonCleanObsoleteGroup(pageId, "Operaciones", AssemblyName);

                    // Operación is given 0 and Reportes 2 as the second argument when their groups
                    // are added.
                    int groupOperationsId = ribbonBAL.RibbonAddGroup(pageId, 0, "Operación", AssemblyName);
                    // These are the same captions given to menu options in VerifySATProcessMenu,
                    // accents included. A caption changed in only one of the two places would no
                    // longer match the other.
                    List<string> availableLinksInOperationsGroup = new List<string> { "Nueva Descarga", "Monitor de Descargas" };
                    ribbonBAL.RibbonAddItems(groupOperationsId, availableLinksInOperationsGroup, AssemblyName);
                    // Takes the same list that was just passed to RibbonAddItems, but, unlike the
                    // add call, no program code.
                    ribbonBAL.RibbonRemoveMissingItems(groupOperationsId, availableLinksInOperationsGroup);

                    int groupReportsId = ribbonBAL.RibbonAddGroup(pageId, 2, "Reportes", AssemblyName);
                    List<string> availableLinksInReportsGroup = new List<string> { "Cuadres Globales", "Cuadres Globales (Ligero)", "Cuadre Diario", "Cuadre Diario (Ligero)" };
                    ribbonBAL.RibbonAddItems(groupReportsId, availableLinksInReportsGroup, AssemblyName);
                    ribbonBAL.RibbonRemoveMissingItems(groupReportsId, availableLinksInReportsGroup);

                    // Runs last, after both groups have been filled.
                    ribbonBAL.RibbonRemoveEmptyGroups(pageId);
                }
                catch (Exception ex)
                {
                    // Rewraps with the same message and no prefix, and the outer catch then
                    // rethrows it unchanged.
                    throw new Exception(ex.Message);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void AlterFieldBodyOnEmailTemplate()
        {
            try
            {
                // Changes EmailTemplate_Sist.Body to NVARCHAR(MAX) only when INFORMATION_SCHEMA
                // does not already report that column with CHARACTER_MAXIMUM_LENGTH = -1. SQL
                // Server reports MAX types that way, so repeated installs skip the ALTER.
                var tableName = "EmailTemplate_Sist";
                var fieldName = "Body";

                var query = new StringBuilder();
                // The table and column names are interpolated straight into the SQL text; here
                // they come from the two local constants above.
                query.AppendLine($"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '{tableName}' AND COLUMN_NAME = '{fieldName}' AND CHARACTER_MAXIMUM_LENGTH = -1) BEGIN");
                query.AppendLine($"   ALTER TABLE {tableName} ALTER COLUMN [{fieldName}] NVARCHAR(MAX)");
                query.AppendLine("END");

                // Runs on CONFIG.SystemConnectionString with a timeout argument of 120, and any
                // exception is rethrown unchanged.
                SqlHelper.ExecuteNonQuery(query.ToString(), CONFIG.SystemConnectionString, 120);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void Catalogs()
        {
            try
            {
                CLS_InstallBooksDefaultService_BAL serviceDefaultBAL = new CLS_InstallBooksDefaultService_BAL("");
                serviceDefaultBAL.DownloadDefaultCatalogs();
            }
            catch (Exception ex)
            {
                throw new Exception("Catalogs: " + ex.Message);
            }
        }

        /// <summary>
        /// Looks up entries with a filter of parent 0 and program code AssemblyName. It then
        /// deletes the entry named SPOPOP0050 and every entry whose UniqueName is null, empty or
        /// whitespace. A null lookup ends the method at once.
        /// </summary>
        private void FixMenu(CLS_MENU menuBAL)
        {
            CLS_MenuInfo mFilter = new CLS_MenuInfo { ParentId = 0, ProgramCode = ChkSATProcess.AssemblyName, };

            List<CLS_MenuInfo> menues = menuBAL.FindBy(mFilter);

            if (menues == null)
            {
                return;
            }

            // The comparison ignores case, and Find returns only the first match, so at most one
            // SPOPOP0050 entry is deleted per run.
            CLS_MenuInfo subMenu = menues?.Find(x => { return string.Equals(x.UniqueName, "SPOPOP0050", StringComparison.OrdinalIgnoreCase); });

            if (subMenu != null)
            {
                menuBAL.Delete(subMenu.Id);
            }

            List<CLS_MenuInfo> tmpList = menues?.FindAll(x => string.IsNullOrWhiteSpace(x.UniqueName));
            // With no blank-named entries the method ends here, after the SPOPOP0050 check has
            // already run.
            if (tmpList == null || !tmpList.Any())
            {
                return;
            }

            foreach (CLS_MenuInfo tmpMenu in tmpList)
            {
                menuBAL.Delete(tmpMenu.Id);
            }
        }

        private bool FixIEBrowserEmulator()
        {
            // Works under HKEY_CURRENT_USER, so it affects only the account running the install.
            // The key is opened writable, and it is created when absent.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION", true);
            if (key == null)
            {
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION");
            }

            // The value name is the service executable, not DefaultExe. The string is given with
            // DWord kind, so the registry API converts it to a number before storing.
            key.SetValue("SATProcessService.exe", "9000", Microsoft.Win32.RegistryValueKind.DWord);
            key.Close();

            // Always returns true, and the caller ignores the result; a registry error propagates
            // as an exception to the outer catch instead.
            return true;
        }

        /// <summary>
        /// Any exception, such as denied write access to HKEY_CLASSES_ROOT, returns false instead
        /// of aborting the install, and the caller ignores the result.
        /// </summary>
        private Boolean AddJSONReadRegistryKey()
        {
            try
            {
                Microsoft.Win32.RegistryKey jsonContentTypeKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("MIME\\Database\\Content Type\\application/json", true);

                if(jsonContentTypeKey == null)
                {
                    jsonContentTypeKey = (Microsoft.Win32.RegistryKey)Microsoft.Win32.Registry.ClassesRoot.GetValue("MIME\\Database\\Content Type\\application/json", null);

                    if(jsonContentTypeKey == null)
                    {
                        // The true argument opens the newly created key writable, so the SetValue
                        // calls below can write to it.
                        jsonContentTypeKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("MIME\\Database\\Content Type\\application/json", true);
                    }
                }

                if(jsonContentTypeKey != null)
                {
                    // Writes a CLSID string value and a four-byte binary Encoding value, replacing
                    // any existing values with these names.
                    jsonContentTypeKey.SetValue("CLSID", "{25336920-03F9-11cf-8FD0-00AA00686F13}", Microsoft.Win32.RegistryValueKind.String);
                    jsonContentTypeKey.SetValue("Encoding", new byte[] { 0x08, 0x00, 0x00, 0x00 }, Microsoft.Win32.RegistryValueKind.Binary);
                    jsonContentTypeKey.Close();
                    return true;
                }

                // Reached only if every attempt to open or create the key left it null.
                return false;
            } 
            catch
            {
                return false;
            }
        }
        #endregion Methods
    }
}
