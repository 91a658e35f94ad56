/*
 * Reads pipe-separated payment lines from text files or spreadsheets into a DataTable, checks each
 * field, moves each source file to a dated success or error folder, and saves the rows through the
 * payments business layer. Loading and importing run on worker threads. These threads report back
 * only through CallBack events, which CallBack_GralCallBack handles according to their StepCustom
 * string. CreateRow and ProcesarArchivos share per-file state through the HayErroresArchivo and
 * PerteneceAEmpresa fields. In multi-company mode VerifySelectProject rewrites the global CONFIG
 * for each branch, so each branch loop restores the starting project in finally. Automatic mode
 * chains loading, importing and closing the form, and it skips the confirmation and report
 * prompts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using SpreadsheetGear.Data;

using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using ClosedXML.Excel;

using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    /// <summary>
    /// Form that loads pipe-separated payment layouts from text or spreadsheet files into a
    /// temporary table, validates them, files each source file into the success or error folder,
    /// and saves rows per company or branch project.
    /// </summary>
    public class xERP120010 : eBookGeneralRibbonForm
    {
        #region -> Private Properties

        /// <summary>
        /// Cleared per file by TextToRow, set by CreateRow once a counted line has errors, and read
        /// per file by ProcesarArchivos.
        /// </summary>
        private bool HayErroresArchivo;
        /// <summary>
        /// Set to true at the start of every CreateRow call, even for lines the version check then
        /// drops, and cleared only when the issuer RFC does not match. An empty file does not call
        /// CreateRow at all, so it keeps whatever value the previous file left.
        /// </summary>
        private bool PerteneceAEmpresa;
        /// <summary>
        /// Sticky across files and loads. It makes ImportData ask for confirmation in manual mode.
        /// </summary>
        private bool ErrorAlCargar;

        /// <summary>
        /// Created in Load and reused by the settings button to read the folder paths again.
        /// CargarDatosMultiempresa does not use it; it builds its own config object for each branch
        /// after switching projects.
        /// </summary>
        private CLS_ConfigERP_BAL ConfigBAL;
        /// <summary>
        /// The top configuration row. Its TxtPath, ExitososPath and ErroresPath fill the input,
        /// success and error editors. When it is null the editors keep their designer text.
        /// </summary>
        private CLS_ConfigERPInfo ConfigInfo;
        /// <summary>
        /// Reads the company of the project that is open when the form loads.
        /// </summary>
        private CLS_CompaniaBAL CompanyBAL;
        /// <summary>
        /// Company of the project open at Load. Its Rfc is the match target for single-company
        /// lines in CreateRow, the P/C test in generateReport and the file name of the
        /// unissued-payments output. It is not re-read when VerifySelectProject switches projects.
        /// </summary>
        private CLS_CompaniaInfo CompanyInfo;
        /// <summary>
        /// Shared by every worker thread this form starts. FireEvent raises GralCallBack, which
        /// CallBack_GralCallBack handles. It is created in Load, so no load, import or report can
        /// start before Load has run.
        /// </summary>
        private CLS_BackgroundCallBack CallBack;
        /// <summary>
        /// Shown on BEGIN and hidden on ERROR, FINISHED and FINISHEDALL. It is a separate object
        /// from the splash manager that MessageToSplash and CloseSplash use.
        /// </summary>
        private CTRL_LoadingSplash LoadingSplash;

        //Nuevos Elementos para importar varias empresas
        private DataTable dtEmpresas;
        /// <summary>
        /// Rebuilt on each load. Its column positions are the contract between
        /// CargarEstructuraTabla, CreateRow and the grid.
        /// </summary>
        private DataTable TablaTemporal = new DataTable();

        #endregion

        #region -> Public Properties

        /// <summary>
        /// When true, Load starts a folder load on its own, the load worker goes straight into
        /// ImportData, the error confirmation and report prompt are skipped, and FINISHEDALL or
        /// ERROR closes the form. It has to be set before Load runs.
        /// </summary>
        public bool IsAutomatic;
        /// <summary>
        /// Read only in the FINISHEDALL handler, which then calls SaveLogToFile in both manual and
        /// automatic mode.
        /// </summary>
        public bool SaveLog;
        /// <summary>
        /// Read at Load to show the unissued-payments button, and read again at the end of the
        /// single-company import to write the unissued-payments file.
        /// </summary>
        public bool SavePaymentsNotIssued { get; set; }
        /// <summary>
        /// Must be set before Load, because the branch list is read only there.
        /// </summary>
        public bool Multiempresa;

        #endregion

        #region -> Controls

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem ImportarbarButtonItem;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraGrid.GridControl LayoutGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView LayoutGridView;
        private DevExpress.XtraBars.BarButtonItem SettingbarButtonItem;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.ButtonEdit ErrorbuttonEdit;
        private DevExpress.XtraEditors.ButtonEdit CorrectosbuttonEdit;
        private DevExpress.XtraEditors.ButtonEdit TxtbuttonEdit;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        /// <summary>
        /// The designer creates this manager. MessageToSplash builds a new one only when the field
        /// is null.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager splash;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private DevExpress.XtraBars.BarButtonItem CargarbarButtonItem;
        /// <summary>
        /// Each grid column below binds by FieldName to the TablaTemporal column of the same name.
        /// Renaming a column in CargarEstructuraTabla means changing the matching designer
        /// FieldName as well.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn No;
        private DevExpress.XtraGrid.Columns.GridColumn Version;
        private DevExpress.XtraGrid.Columns.GridColumn RFCEmisor;
        private DevExpress.XtraGrid.Columns.GridColumn OrigenComprobante;
        private DevExpress.XtraGrid.Columns.GridColumn TipoComprobante;
        private DevExpress.XtraGrid.Columns.GridColumn NoDocumentoPago;
        private DevExpress.XtraGrid.Columns.GridColumn SeriePago;
        private DevExpress.XtraGrid.Columns.GridColumn FolioPago;
        private DevExpress.XtraGrid.Columns.GridColumn UUIDPago;
        private DevExpress.XtraGrid.Columns.GridColumn ClaveProveedor;
        private DevExpress.XtraGrid.Columns.GridColumn RFCProveedor;
        private DevExpress.XtraGrid.Columns.GridColumn RazonSocialProveedor;
        private DevExpress.XtraGrid.Columns.GridColumn FechaPago;
        private DevExpress.XtraGrid.Columns.GridColumn FormaPago;
        private DevExpress.XtraGrid.Columns.GridColumn Moneda;
        private DevExpress.XtraGrid.Columns.GridColumn TipoCambio;
        private DevExpress.XtraGrid.Columns.GridColumn MontoPago;
        private DevExpress.XtraGrid.Columns.GridColumn FechaRegistro;
        private DevExpress.XtraGrid.Columns.GridColumn SerieFactura;
        private DevExpress.XtraGrid.Columns.GridColumn FolioFactura;
        private DevExpress.XtraGrid.Columns.GridColumn UUIDFactura;
        private DevExpress.XtraGrid.Columns.GridColumn FechaFacturacion;
        private DevExpress.XtraGrid.Columns.GridColumn MonedaDR;
        private DevExpress.XtraGrid.Columns.GridColumn TipoCambioDR;
        private DevExpress.XtraGrid.Columns.GridColumn Parcialidad;
        private DevExpress.XtraGrid.Columns.GridColumn ImporteFactura;
        private DevExpress.XtraGrid.Columns.GridColumn ImportePagado;
        private DevExpress.XtraGrid.Columns.GridColumn SaldoFactura;
        private DevExpress.XtraGrid.Columns.GridColumn Departamento;
        private DevExpress.XtraGrid.Columns.GridColumn ReferenciaERP;
        private DevExpress.XtraGrid.Columns.GridColumn NombreArchivoOrigen;
        private DevExpress.XtraGrid.Columns.GridColumn Errores;
        /// <summary>
        /// Hidden as a grid column, but the view uses it as its preview field, so its text appears
        /// under each row. ExportToExceltoPdf makes it visible while it exports.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn Observaciones;
        private DevExpress.XtraEditors.LabelControl CompanyLabelControl;
        private DevExpress.XtraLayout.LayoutControlItem CompamylayoutCotrolItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarButtonItem ExcelBarButtonItem;
        private DevExpress.XtraGrid.Columns.GridColumn Comentarios;
        private DevExpress.XtraGrid.Columns.GridColumn MetodoPagogridColumn;
        private DevExpress.XtraBars.BarButtonItem LoadFileBarButtonItem;
        /// <summary>
        /// The designer sets this button to never visible, and Load shows it only when
        /// SavePaymentsNotIssued is true.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem NoCRPBarButtonItem;
        private DevExpress.XtraGrid.Columns.GridColumn ObjetoImpDRGridColumn;

        #endregion

        #region -> Constructor

        /// <summary>
        /// Only builds the controls. The data objects, the callback and the company data are all
        /// created later, in Load.
        /// </summary>
        public xERP120010()
        {
            InitializeComponent();
        }
        #endregion

        #region -> Private Methods

        /// <summary>
        /// The splash manager is created lazily, so this works after CloseSplash has disposed the
        /// designer instance.
        /// </summary>
        private void MessageToSplash(string _caption, string _description)
        {
            if (splash == null)
            {
                splash = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm1), false, false);
            }

            // ShowWaitForm is called only when no wait form is visible, so repeated calls only
            // change the caption and description of the wait form already shown.
            if (!splash.IsSplashFormVisible)
                splash.ShowWaitForm();

            splash.SetWaitFormCaption(_caption);
            splash.SetWaitFormDescription(_description);
        }

        /// <summary>
        /// This disposes without setting the field to null. A later MessageToSplash then reuses the
        /// disposed manager.
        /// </summary>
        private void CloseSplash()
        {
            // CloseSplash is called from the finally blocks of both import methods, so it runs on
            // the worker thread after every import, whether it succeeded or not.
            if (splash != null)
            {
                if (splash.IsSplashFormVisible)
                    splash.CloseWaitForm();

                splash.Dispose();
            }
        }

        /// <summary>
        /// Runs on a worker thread. It parses each input file into _TablaTemporal with TextToRow
        /// and files it with ProcesarArchivos, then fires REFRESHSOURCE with the table and FINISHED
        /// with a summary. The table it receives is the same instance held in TablaTemporal, so
        /// ImportData later sees these rows. An exception in any file stops the remaining files.
        /// </summary>
        private void CargarDatos(string filesPath, DataTable _TablaTemporal, bool IsFile = false)
        {
            try
            {
                // A blank path does nothing at all, not even BEGIN or FINISHED. In automatic mode
                // only the import in finally runs.
                if (!string.IsNullOrEmpty(filesPath.Trim()))
                {
                    // On the UI side, BEGIN clears bEnableEvents and shows LoadingSplash until
                    // FINISHED or ERROR arrives.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "BEGIN"
                    });

                    // totalArchivos only chooses between the success and the not-found message. It
                    // does not limit which files are read.
                    int totalArchivos = 0;
                    // A folder load reads the .txt files before the spreadsheet files. Each file
                    // is moved right after it is parsed, before the next one is read.
                    if (!IsFile)
                    {

                        // GetFiles with only a pattern lists the top folder, so files in
                        // subfolders of the input path are never read.
                        DirectoryInfo dInfo = new DirectoryInfo(filesPath);
                        // Each GetFiles call lists the folder again. The .txt list is taken before
                        // any file is moved, and the spreadsheet list is taken after every .txt
                        // file has been handled.
                        if (dInfo.GetFiles("*.txt").Length != 0 || dInfo.GetFiles("*.xls*").Length != 0)
                        {
                            totalArchivos += dInfo.GetFiles("*.txt").Length;
                            // foreach calls GetFiles once and walks the returned array, so moving
                            // each file inside the loop does not disturb the loop.
                            foreach (FileInfo f in dInfo.GetFiles("*.txt"))
                            {
                                TextToRow(CallBack, f.FullName, f.Name, ref _TablaTemporal);
                                ProcesarArchivos(f.FullName);
                            }

                            totalArchivos += dInfo.GetFiles("*.xls").Length;
                            // The *.xls* pattern lists both .xls and .xlsx files. TextToRow sends
                            // any file whose extension is not exactly .txt to the spreadsheet
                            // readers.
                            foreach (FileInfo f in dInfo.GetFiles("*.xls*"))
                            {
                                TextToRow(CallBack, f.FullName, f.Name, ref _TablaTemporal);
                                ProcesarArchivos(f.FullName);
                            }
                        }
                    }
                    else
                    {
                        // Picked files arrive joined by pipes, which relies on Windows paths never
                        // containing that character.
                        string[] archivos = filesPath.Split(new char[] { '|' });
                        // Here the count is the number of picked paths, so the success message
                        // appears whenever at least one file was picked, even if no line in it was
                        // kept.
                        totalArchivos = archivos.Length;
                        foreach (string s in archivos)
                        {
                            // FileInfo is used only to get the bare name stored as
                            // NombreArchivoOrigen. TextToRow opens the full path s.
                            FileInfo f = new FileInfo(s);
                            TextToRow(CallBack, s, f.Name, ref _TablaTemporal);
                            ProcesarArchivos(f.FullName);
                        };
                    }



                    // The handler binds the grid to this table. Until this event the grid stays
                    // empty, because the button handler cleared its DataSource before starting the
                    // thread.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "REFRESHSOURCE",
                        TableValue = _TablaTemporal
                    });

                    // In folder mode a folder with only .xlsx files counts zero, so the "not
                    // found" message can appear even though rows were loaded.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "FINISHED",
                        MssgGral = totalArchivos > 0 ? "Archivo(s) importado(s) correctamente." : "No se encontraron archivos validos"
                    });
                }

            }
            catch (Exception ex)
            {
                // An exception from any file ends the loops, so later files stay unparsed and
                // unmoved, REFRESHSOURCE is not fired, and the grid stays empty.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("CargarDatos: {0}", ex.Message)
                });
            }
            finally
            {
                // Automatic runs chain load and import in the same worker thread. This runs even
                // after a load error, and ImportData reports an empty table instead of stopping.
                if (IsAutomatic)
                {
                    ImportData();
                }
            }
        }

        /// <summary>
        /// Called right after TextToRow for the same file, so both flags it reads still describe
        /// that file. It wraps any exception with its own name, and that exception ends the calling
        /// load loop.
        /// </summary>
        private void ProcesarArchivos(string FileName)
        {
            try
            {
                // Files whose last counted line belongs to another company are left in the input
                // folder. Those lines do not decide ErrorAlCargar either.
                if (PerteneceAEmpresa)
                {
                    // An empty destination folder leaves the file where it is, so a folder load
                    // with no output paths picks up the same files again next time.
                    var Destino = HayErroresArchivo ? ErrorbuttonEdit.Text : CorrectosbuttonEdit.Text;
                    if (!string.IsNullOrEmpty(Destino.Trim()))
                    {
                        // MoverArchivo catches all of its own exceptions, so a failed move does
                        // not stop the load.
                        MoverArchivo(Destino, FileName);
                    }

                    // ErrorAlCargar accumulates across files. Once any moved file had errors it
                    // stays true until a new form instance starts.
                    ErrorAlCargar = HayErroresArchivo || ErrorAlCargar ? true : false;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ProcesarArchivos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Multi-company version of CargarDatos. In folder mode it switches to each branch project
        /// in dtEmpresas, reads that branch's configured TxtPath, and adds every branch's lines to
        /// one table. filesPath is used only when IsFile is true. The success and error folders
        /// still come from the form's editors, not from each branch's config.
        /// </summary>
        private void CargarDatosMultiempresa(string filesPath, DataTable _TablaTemporal, bool IsFile = false)
        {
            // The project open at the start is remembered because the loop below rewrites the
            // global CONFIG connection strings for each branch.
            string initialProject = CONFIG.ProjectCode;
            try
            {
                int totalArchivos = 0;
                // dtEmpresas holds at least one row here, because both callers check it before
                // they start this thread.
                foreach (DataRow empresa in dtEmpresas.Rows)
                {
                    VerifySelectProject(empresa["Proyecto"].ToString());
                    CLS_ConfigERP_BAL configBAL = new CLS_ConfigERP_BAL();
                    // The config is read after the project switch, so TxtPath comes from the
                    // branch's own database.
                    CLS_ConfigERPInfo configInfo = configBAL.GetEntityObjectTopOne();

                    if (!IsFile)
                    {
                        // configInfo is used without a null check, so a branch database with no
                        // config row throws and ends the load as ERROR. A branch whose TxtPath is
                        // blank is skipped without firing BEGIN.
                        if (!string.IsNullOrEmpty(configInfo.TxtPath.Trim()))
                        {
                            DirectoryInfo dInfo = new DirectoryInfo(configInfo.TxtPath);

                            // BEGIN fires once for each branch that has a path, so LoadingSplash
                            // can be shown several times before the single FINISHED hides it.
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo
                            {
                                StepCustom = "BEGIN",
                            });

                            if (dInfo.GetFiles("*.txt").Length != 0 || dInfo.GetFiles("*.xls*").Length != 0)
                            {
                                totalArchivos += dInfo.GetFiles("*.txt").Length;
                                foreach (FileInfo f in dInfo.GetFiles("*.txt"))
                                {
                                    TextToRow(CallBack, f.FullName, f.Name, ref _TablaTemporal);
                                    ProcesarArchivos(f.FullName);
                                }

                                totalArchivos += dInfo.GetFiles("*.xls").Length;
                                foreach (FileInfo f in dInfo.GetFiles("*.xls*"))
                                {
                                    TextToRow(CallBack, f.FullName, f.Name, ref _TablaTemporal);
                                    ProcesarArchivos(f.FullName);
                                }
                            }
                        }
                    }
                    else
                    {
                        string[] archivos = filesPath.Split(new char[] { '|' });
                        // Picked files are read only once, on the first branch, because each row
                        // is matched to its company by RFC.
                        totalArchivos = archivos.Length;
                        foreach (string s in archivos)
                        {
                            FileInfo f = new FileInfo(s);
                            TextToRow(CallBack, s, f.Name, ref _TablaTemporal);
                            ProcesarArchivos(f.FullName);
                        };
                        // The break leaves the loop after the first branch. That branch's project
                        // switch does not affect parsing, because CreateRow checks RFCs only
                        // against the dtEmpresas rows.
                        break;
                    }
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "REFRESHSOURCE",
                    TableValue = _TablaTemporal
                });

                // In folder mode totalArchivos adds up the file counts of every branch folder that
                // was read.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "FINISHED",
                    MssgGral = totalArchivos > 0 ? "Archivo(s) importado(s) correctamente." : "No se encontraron archivos validos"
                });
            }
            catch (Exception ex)
            {
                // The message prefix reads CargarDatos here as well, so an ERROR text does not
                // show which of the two load paths failed.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("CargarDatos: {0}", ex.Message)
                });
            }
            finally
            {
                // Restoring the project in finally matters here because automatic mode goes
                // straight on to ImportData, which must start from the original project.
                VerifySelectProject(initialProject);
                if (IsAutomatic)
                {
                    ImportData();
                }
            }
        }

        /// <summary>
        /// Parses one file into table rows. Text files are read line by line, and any other
        /// extension is read as a workbook. Both paths turn each line or spreadsheet row into a
        /// string wrapped in pipes, split it, and pass the pieces to CreateRow, which decides
        /// whether a row is added.
        /// </summary>
        private void TextToRow(CLS_BackgroundCallBack Callback, string path, string archivo, ref DataTable _TablaTemporal)
        {
            try
            {
                // The line counter restarts at 1 for every file, so "No" is a position within its
                // source file.
                int No = 1;
                // The reset is per file, so a file goes to the error folder only because of its
                // own lines. A file whose lines are all dropped keeps false here and counts as
                // correct.
                HayErroresArchivo = false;
                // The extension is compared case-sensitively, so a file ending in .TXT goes down
                // the spreadsheet path instead of the text path.
                if (new FileInfo(path).Extension == ".txt")
                {
                    // Each line fires a splash update. The counter shown is the next line number,
                    // which only valid lines advance.
                    System.IO.StreamReader myFile = new System.IO.StreamReader(path);
                    string myString = string.Empty;
                    // ReadLine removes the line break and returns null at end of file, which ends
                    // the loop.
                    while ((myString = myFile.ReadLine()) != null)
                    {
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo
                        {
                            StepCustom = "SHOWSPLASH",
                            MssgGral = string.Format("Procesando archivos...{0} ", No),
                            MssgDet = new FileInfo(path).Name
                        });

                        // Blank or whitespace-only lines are skipped here, before CreateRow. They
                        // never reach the version check and never use a line number.
                        if (!string.IsNullOrWhiteSpace(myString))
                        {
                            // A pipe is added at the start when missing, so field positions do not
                            // shift between files that do and do not begin with one.
                            if (!myString.Trim().Substring(0, 1).Equals("|"))
                            {
                                // For example, "2.0|ABC|..." becomes "|2.0|ABC|...". A line that
                                // already starts with a pipe is left alone, so both forms put the
                                // version at index 1.
                                myString = string.Format("|{0}", myString);
                            }

                            // The trailing check takes its index from the trimmed length but reads
                            // the untrimmed string. With trailing spaces it looks at an inner
                            // character, so a second pipe may be appended.
                            if (!myString.Substring(myString.Trim().Length - 1, 1).Equals("|"))
                            {
                                myString = string.Format("{0}|", myString);
                            }

                            // Because both ends now carry a pipe, "a|b" becomes "|a|b|", which
                            // splits into {"", "a", "b", ""}. Index 0 is always empty and the
                            // first real field is index 1, the layout that CreateRow expects.
                            string[] PalabraSeparada = myString.Split(new char[] { '|' });

                            // The table is passed by reference but CreateRow only adds rows to it
                            // and never replaces it, so the caller's table and the field stay the
                            // same object.
                            CreateRow(PalabraSeparada, archivo, ref No, ref _TablaTemporal);
                        }
                    }
                    // The reader must be closed before ProcesarArchivos runs next, because an open
                    // reader would stop the file from being moved.
                    myFile.Close();
                }
                else
                {
                    // An .xls or .xlsx file is read as a DataSet with one table per sheet, and
                    // every sheet is parsed with the same layout.
                    var dataset = GetExcelDataSet(path);
                    // A null DataSet or one with no tables adds no rows, so HayErroresArchivo
                    // stays false and the file is filed as correct.
                    if (dataset != null && dataset.Tables.Count > 0)
                    {
                        foreach (DataTable table in dataset.Tables)
                        {
                            foreach (DataRow row in table.Rows)
                            {
                                var rowString = string.Empty;
                                // Every cell of the spreadsheet row is joined with a pipe, so
                                // spreadsheet rows pass through the same CreateRow index layout as
                                // text lines. Cell text containing a pipe shifts every later
                                // field.
                                for (int i = 0; i < row.ItemArray.Length; i++)
                                {
                                    // Each cell is followed by a pipe, so cells a, b and c give
                                    // "a|b|c|". Empty cells, which come back as empty strings,
                                    // still keep their place between pipes.
                                    rowString += string.Format("{0}|", row.ItemArray[i].ToString());
                                }

                                // When the first cell is empty the string already starts with a
                                // pipe, so no pipe is added and the second cell ends up in
                                // datos[1].
                                if (!rowString.Trim().Substring(0, 1).Equals("|"))
                                {
                                    rowString = string.Format("|{0}", rowString);
                                }

                                if (!rowString.Trim().Substring(rowString.Trim().Length - 1, 1).Equals("|"))
                                {
                                    rowString = string.Format("{0}|", rowString);
                                }

                                string[] PalabraSeparada = rowString.Split(new char[] { '|' });

                                CreateRow(PalabraSeparada, archivo, ref No, ref _TablaTemporal);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("TextToRow: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Both readers return one DataTable per sheet with every cell as text, so TextToRow
        /// handles either result the same way. When both readers fail, the reported message is the
        /// ClosedXML one, wrapped with this method's name.
        /// </summary>
        private DataSet GetExcelDataSet(string FileName)
        {
            try
            {
                // SpreadsheetGear is tried first. ClosedXML is used only when it throws.
                try
                {
                    return GetExcelData(FileName);
                }
                catch
                {
                    return GetExcelDataXLSX(FileName);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetExcelDataSet: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Any failure is thrown again as a plain exception. GetExcelDataSet catches it and falls
        /// back to ClosedXML.
        /// </summary>
        private DataSet GetExcelData(string FileName)
        {
            try
            {
                // FormattedText returns the cell text as displayed, so numbers keep their sheet
                // formatting before double.TryParse.
                return SpreadsheetGear.Factory.GetWorkbook(FileName).GetDataSet(GetDataFlags.FormattedText);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the DataSet by hand with ClosedXML. A first pass over the worksheet rows finds
        /// the column range. A second pass copies each row's cells in that range as text into
        /// Column_0, Column_1 and so on, one DataTable per sheet.
        /// </summary>
        private DataSet GetExcelDataXLSX(string FileName)
        {
            try
            {
                DataSet dataSet = null;
                using (var workbook = new XLWorkbook(FileName))
                {
                    //loop through worksheets
                    int workSheetCount = workbook.Worksheets.Count();

                    dataSet = new DataSet(Path.GetFileName(FileName));

                    // ClosedXML numbers worksheets from 1, so the loop runs from 1 to the sheet
                    // count inclusive.
                    for (int iSheet = 1; iSheet <= workSheetCount; iSheet++)
                    {
                        //Get worksheet
                        var worksheet = workbook.Worksheet(iSheet);

                        int FirstRow = 0, LastRow = 0;
                        DataTable table = new DataTable(worksheet.Name);

                        foreach (IXLRow row in worksheet.Rows())
                        {
                            foreach (IXLCell cell in row.Cells())
                            {
                                // FirstRow and LastRow hold column numbers despite their names.
                                // FirstRow is the column of the first used cell met.
                                if (FirstRow == 0) FirstRow = cell.Address.ColumnNumber;
                                if (cell.Address.ColumnNumber > LastRow) LastRow = cell.Address.ColumnNumber;
                            }
                        }

                        // One column is created per column up to the last used one, so cells are
                        // read only from FirstRow to LastRow. A sheet starting at column C leaves
                        // the final columns empty.
                        for (int iColumn = 0; iColumn < LastRow; iColumn++)
                        {
                            // For example, if the first cell met is in column B and the last used
                            // column is D, FirstRow is 2 and LastRow is 4. Four columns, Column_0
                            // to Column_3, are created, and each row fills only Column_0 to
                            // Column_2.
                            table.Columns.Add(string.Format("Column_{0}", iColumn));
                        }

                        foreach (IXLRow row in worksheet.Rows())
                        {
                            // Empty sheet rows still produce an empty DataTable row. CreateRow
                            // drops it because its version field is blank.
                            table.Rows.Add();
                            int iIndex = 0;
                            foreach (IXLCell cell in row.Cells(FirstRow, LastRow))
                            {
                                // Values are written by position, so the cell in column FirstRow
                                // goes to Column_0. The text is the cell value converted to a
                                // string, not its formatted display, unlike the SpreadsheetGear
                                // path.
                                table.Rows[table.Rows.Count - 1][iIndex] = cell.Value.ToString();
                                iIndex++;
                            }
                        }

                        worksheet = null;

                        dataSet.Tables.Add(table);
                    }
                    workbook.Dispose();
                }

                return dataSet;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetExcelDataXLSX: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Turns one split line into at most one row of TablaTemporal. Field i of the layout is
        /// copied to column i. A blank required field adds its name to mensajeError, and numeric
        /// fields are parsed to double. HasError and Observaciones record the result in the row,
        /// and the PerteneceAEmpresa and HayErroresArchivo fields pass it on to ProcesarArchivos.
        /// </summary>
        private void CreateRow(string[] datos, string archivo, ref int count, ref DataTable _TablaTemporal)
        {

            try
            {
                DataRow newRow;
                bool error = false;
                string mensajeError = "";

                // Every line starts out as belonging to the company. Only an issuer RFC mismatch
                // below clears the flag, and ProcesarArchivos reads it after the whole file is
                // parsed.
                PerteneceAEmpresa = true;
                // The list is split on semicolons, and the line passes when any of the three
                // pieces appears anywhere in the version field.
                string EnumVersions = "1.0;1.2;2.0";
                // Lines whose version field (index 1) does not contain 1.0, 1.2 or 2.0 are dropped
                // with no row and no line number used. Headers and blank spreadsheet rows land
                // here. The check is a substring test, so "2.01" also passes.
                if (!EnumVersions.Split(';').Any(datos[1].Contains))
                {
                    return;
                }

                // After TextToRow adds a leading and trailing pipe, field i of the layout sits at
                // datos[i], because datos[0] is the empty piece before the first pipe. A line
                // needs more than 30 pieces to be parsed field by field. Shorter lines become a
                // "Valores incompletos" row.
                if (datos.Length > 30)
                {
                    newRow = _TablaTemporal.NewRow();
                    newRow[0] = count++;

                    // Indexing datos[2] and datos[10] is safe here because the length is above 30.
                    // String.Split never yields null, so these null checks always pass and the
                    // else branch never runs for split input.
                    if (datos[2] != null && datos[10] != null)
                    {
                        // In multi-company mode the issuer RFC must match an RFC filled in from
                        // the branch XML. Otherwise it must equal the RFC of the company currently
                        // open. The comparison is trimmed and upper-cased on both sides.
                        if (Multiempresa && dtEmpresas != null && dtEmpresas.Rows.Count > 0)
                        {
                            // The RFC is placed inside a DataTable filter string without escaping.
                            // A quote in the field makes Select throw, which surfaces as a
                            // CreateRow error.
                            var EmpresasCargadas = dtEmpresas.Select(string.Format("RFC = '{0}'", datos[2].ToString().Trim().ToUpper()));
                            // When no branch matches, the row is still added, marked as foreign.
                            // The import loops later skip it because its message contains this
                            // text.
                            if (EmpresasCargadas == null || EmpresasCargadas.Length == 0)
                            {
                                error = true;
                                mensajeError += "RFC no pertenece a la empresa, ";
                                PerteneceAEmpresa = false;
                            }
                        }
                        else
                        {
                            if (CompanyInfo.Rfc.ToUpper().Trim() != datos[2].ToString().Trim().ToUpper())
                            {
                                error = true;
                                mensajeError += "RFC no pertenece a la empresa, ";
                                PerteneceAEmpresa = false;
                            }
                        }
                    }
                    else
                    {
                        error = true;
                        mensajeError += "RFC Empresa Obligatorio, ";
                    }

                    if (datos[1] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[1].ToString().Trim()))
                        {
                            // The version is stored trimmed, so " 2.0 " becomes "2.0". The version
                            // check above ran on the untrimmed text.
                            newRow[1] = datos[1].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError = "Version, ";
                        }
                    }

                    if (datos[2] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[2].ToString().Trim()))
                        {
                            // Stored upper-cased. The same applies to UUIDPago (8), the RFC at
                            // index 10, Moneda (14), UUIDFactura (20) and MonedaDR (22). The other
                            // text fields are only trimmed.
                            newRow[2] = datos[2].ToString().Trim().ToUpper();
                        }
                    }

                    if (datos[3] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[3].ToString().Trim()))
                        {
                            newRow[3] = datos[3].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Origen Comprobante, ";
                        }
                    }

                    if (datos[4] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[4].ToString().Trim()))
                        {
                            newRow[4] = datos[4].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "TipoComprobante, ";
                        }
                    }

                    if (datos[5] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[5].ToString().Trim()))
                        {
                            // NoDocumentoPago is the key that DeleteBeforeUpload and the
                            // multi-company import use to delete earlier payments before saving,
                            // so a blank value is flagged here.
                            newRow[5] = datos[5].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "No. Documento de Pago, ";
                        }
                    }

                    // The payment's serie, folio and UUID (indices 6 to 8) are optional. When they
                    // are blank the columns stay DBNull and no error is recorded.
                    if (datos[6] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[6].ToString().Trim()))
                        {
                            newRow[6] = datos[6].ToString().Trim();
                        }
                    }

                    if (datos[7] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[7].ToString().Trim()))
                        {
                            newRow[7] = datos[7].ToString().Trim();
                        }
                    }

                    if (datos[8] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[8].ToString().Trim()))
                        {
                            newRow[8] = datos[8].ToString().Trim().ToUpper();
                        }
                    }

                    // The supplier key (9) and name (11) are optional, while the RFC at index 10
                    // is required and reported as "RFC Receptor".
                    if (datos[9] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[9].ToString().Trim()))
                        {
                            newRow[9] = datos[9].ToString().Trim();
                        }
                    }

                    if (datos[10] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[10].ToString().Trim()))
                        {
                            newRow[10] = datos[10].ToString().Trim().ToUpper();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "RFC Receptor, ";
                        }
                    }

                    if (datos[11] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[11].ToString().Trim()))
                        {
                            newRow[11] = datos[11].ToString().Trim();
                        }
                    }

                    if (datos[12] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[12].ToString().Trim()))
                        {
                            newRow[12] = datos[12].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Fecha Pago, ";
                        }
                    }

                    // Forma de pago is required only when the version text contains "2.". A blank
                    // value on a 1.0 or 1.2 line is accepted and leaves the column DBNull.
                    if (datos[13] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[13].ToString().Trim()))
                        {
                            newRow[13] = datos[13].ToString().Trim();
                        }
                        else
                        if (datos[1].ToString().Contains("2."))
                        {
                            error = true;
                            mensajeError += "Forma de pago, ";
                        }
                    }

                    if (datos[14] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[14].ToString().Trim()))
                        {
                            newRow[14] = datos[14].ToString().Trim().ToUpper();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Moneda, ";
                        }
                    }

                    if (datos[15] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[15].ToString().Trim()))
                        {
                            double outDouble = 0;
                            // The parse uses the current culture, so a decimal comma or point is
                            // read according to the machine's regional settings.
                            if (double.TryParse(datos[15].ToString(), out outDouble))
                            {
                                // For example, under a culture with a decimal point and a comma
                                // group separator, "17.25" parses to 17.25 but "17,25" parses to
                                // 1725, because the comma is read as a group separator.
                                newRow[15] = outDouble;
                            }
                            else
                            {
                                error = true;
                                // Conversion failures are put in front of the message, while
                                // missing fields are appended. A row can therefore read "[Error
                                // ...] Moneda, ".
                                mensajeError = "[Error de conversion de Tipo de Cambio] " + mensajeError;
                            }
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Tipo de Cambio, ";
                        }
                    }

                    if (datos[16] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[16].ToString().Trim()))
                        {
                            double outDouble = 0;
                            if (double.TryParse(datos[16].ToString(), out outDouble))
                            {
                                newRow[16] = outDouble;
                            }
                            else
                            {
                                error = true;
                                mensajeError = "[Error de conversion de Monto Pago] " + mensajeError;
                            }
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Monto Pago, ";
                        }
                    }

                    if (datos[17] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[17].ToString().Trim()))
                        {
                            newRow[17] = datos[17].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Fecha Registro, ";
                        }
                    }

                    // Invoice serie (18), folio (19) and UUID (20) follow an either-or rule. A
                    // blank serie or folio is an error only when the UUID is also blank, and a
                    // blank UUID only when the serie or folio is blank. Serie A, folio 10 and no
                    // UUID passes. No serie, folio 10 and no UUID fails with two messages.
                    if (datos[18] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[18].ToString().Trim()))
                        {
                            newRow[18] = datos[18].ToString().Trim();
                        }
                        else
                        if (datos[20] == null || string.IsNullOrEmpty(datos[20].ToString().Trim()))
                        {
                            error = true;
                            mensajeError += "Al no tener valor el UUID Factura la Serie Factura es obligatorio, ";
                        }
                    }

                    if (datos[19] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[19].ToString().Trim()))
                        {
                            newRow[19] = datos[19].ToString().Trim();
                        }
                        else
                        if (datos[20] == null || string.IsNullOrEmpty(datos[20].ToString().Trim()))
                        {
                            error = true;
                            mensajeError += "Al no tener valor el UUID Factura el Folio Factura es obligatorio, ";
                        }
                    }

                    if (datos[20] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[20].ToString().Trim()))
                        {
                            newRow[20] = datos[20].ToString().Trim().ToUpper();
                        }
                        else
                        if (datos[18] == null || string.IsNullOrEmpty(datos[18].ToString().Trim()) || datos[19] == null || string.IsNullOrEmpty(datos[19].ToString().Trim()))
                        {
                            error = true;
                            mensajeError += "Al no tener valor Serie y Folio Factura el UUID Factura es obligatorio, ";
                        }
                    }

                    if (datos[21] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[21].ToString().Trim()))
                        {
                            newRow[21] = datos[21].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Fecha,  ";
                        }
                    }

                    if (datos[22] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[22].ToString().Trim()))
                        {
                            newRow[22] = datos[22].ToString().Trim().ToUpper();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "MonedaDR, ";
                        }
                    }

                    // Unlike the other numeric fields, this one is not parsed here. The trimmed
                    // text is assigned to a Double column, which converts it itself. Text it
                    // cannot convert throws, and that ends the whole load with a CreateRow error.
                    if (datos[23] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[23].ToString().Trim()))
                        {
                            newRow[23] = datos[23].ToString().Trim();
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Tipo de Cambio DR, ";
                        }
                    }

                    if (datos[24] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[24].ToString().Trim()))
                        {
                            newRow[24] = datos[24].ToString().Trim();
                        }
                    }

                    // ImporteFactura (25) and SaldoFactura (27) are optional: a blank value is
                    // accepted, but text that does not parse still flags the row. ImportePagado
                    // (26) is required.
                    if (datos[25] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[25].ToString().Trim()))
                        {
                            double outDouble = 0;
                            if (double.TryParse(datos[25].ToString(), out outDouble))
                            {
                                newRow[25] = outDouble;
                            }
                            else
                            {
                                error = true;
                                mensajeError = "[Error de conversion de Importe factura] " + mensajeError;
                            }
                        }
                    }

                    if (datos[26] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[26].ToString().Trim()))
                        {
                            double outDouble = 0;
                            if (double.TryParse(datos[26].ToString(), out outDouble))
                            {
                                newRow[26] = outDouble;
                            }
                            else
                            {
                                error = true;
                                mensajeError = "[Error de conversion de Importe pagado] " + mensajeError;
                            }
                        }
                        else
                        {
                            error = true;
                            mensajeError += "Importe Pagado, ";
                        }
                    }

                    if (datos[27] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[27].ToString().Trim()))
                        {
                            double outDouble = 0;
                            if (double.TryParse(datos[27].ToString(), out outDouble))
                            {
                                newRow[27] = outDouble;
                            }
                            else
                            {
                                error = true;
                                mensajeError = "[Error de conversion de Saldo factura] " + mensajeError;
                            }
                        }
                    }

                    // Indices 28 and 29 are optional and fill Departamento and ReferenciaERP.
                    if (datos[28] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[28].ToString().Trim()))
                        {
                            newRow[28] = datos[28].ToString().Trim();
                        }
                    }

                    if (datos[29] != null)
                    {
                        if (!string.IsNullOrEmpty(datos[29].ToString().Trim()))
                        {
                            newRow[29] = datos[29].ToString().Trim();
                        }
                    }

                    // With 29 fields a line splits into 31 pieces, which is enough for indices 1
                    // to 29. Column 30 always gets the file name, whatever the line holds at that
                    // position.
                    newRow[30] = archivo;
                    // HasError is true for any missing or unparsable field, and also when the RFC
                    // belongs to another company.
                    newRow[31] = error;
                    // Substring(0, Length - 1) removes only the final character of the accumulated
                    // ", " separator, so a trailing space remains. Every error path sets a
                    // non-empty message, so error=true never reaches here with an empty string.
                    newRow[32] = error ? "Campos requeridos faltantes: " + mensajeError.Substring(0, mensajeError.Length - 1) : "OK";
                    // NUM_DOC is set to zero for every parsed row.
                    newRow["NUM_DOC"] = 0;
                    // MetodoPago and Comentarios are read only when the line has more than 32
                    // pieces, which means the extended layout. Here datos[30] and datos[31] hold
                    // layout data and not the file name and error flag.
                    if (datos.Length > 32)
                    {
                        // MetodoPago is stored exactly as split, without trimming, while
                        // Comentarios below is trimmed.
                        newRow["MetodoPago"] = datos[30];
                        if (datos[31] != null)
                        {
                            newRow["Comentarios"] = datos[31].Trim();
                        }
                    }
                    _TablaTemporal.Rows.Add(newRow);
                    // AcceptChanges runs after each add, so the table never holds pending changes
                    // and the later DataTable.Select and CopyToDataTable calls see committed rows.
                    _TablaTemporal.AcceptChanges();
                }
                else
                {
                    // For example, a 28-field line gets a pipe at each end, splits into 30 pieces
                    // and lands here, while 29 fields give 31 pieces and are parsed. The row keeps
                    // only its number, file name, error flag and message; every layout column
                    // stays DBNull.
                    newRow = _TablaTemporal.NewRow();
                    newRow[0] = count++;
                    newRow[30] = archivo;
                    // PerteneceAEmpresa is still true for a short line, so the block below marks
                    // the whole file as having errors.
                    newRow[31] = true;
                    // This text is matched exactly by the grid row style (red) and by substring in
                    // the import loops, which skip such rows. Change all three together.
                    newRow[32] = "Valores incompletos";
                    _TablaTemporal.Rows.Add(newRow);
                    _TablaTemporal.AcceptChanges();
                }

                // HayErroresArchivo stays true once any counted line of the file has errors.
                // It is left untouched when that line's RFC belongs to another company.
                // ProcesarArchivos uses it to pick the error or success folder.
                if (PerteneceAEmpresa)
                {
                    if (Convert.ToBoolean(newRow[31]) || HayErroresArchivo)
                    {
                        HayErroresArchivo = true;
                    }
                    else
                    {
                        // This branch runs only while no earlier counted line of the file had
                        // errors, so it just keeps the value false.
                        HayErroresArchivo = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CreateRow: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Single-company import, run on a worker thread. It deletes earlier payments for every
        /// document number in the table, then saves each row, skipping incomplete and
        /// foreign-company rows. It then asks about the report in manual mode, writes the
        /// unissued-payments file when that option is on, and fires FINISHEDALL.
        /// </summary>
        private void ImportarDatos()
        {
            try
            {
                // BEGIN clears bEnableEvents on the UI side until FINISHEDALL or ERROR sets it
                // again.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "BEGIN",
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                });

                // Import counts rows that were actually saved. A row with errors that is still
                // saved is counted in both Import and TotalErrores.
                int Import = 0;
                int TotalErrores = 0;

                //Objeto de base de datos para insertar los nuevos registros
                CLS_PagosERP_BAL PagosERPBAL = new CLS_PagosERP_BAL();

                // Existing payments are deleted by NoDocumentoPago before any insert, so reloading
                // a file replaces its documents instead of duplicating them. Documents from error
                // rows are deleted too.
                DeleteBeforeUpload(); //Eliminar Registros con el mismo No Doc relacionados a la compania

                foreach (DataRow row in TablaTemporal.Rows)
                {
                    // The progress text shows rows saved so far against the table's total, so
                    // skipped rows leave the final count below the total.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "SHOWSPLASH",
                        MssgGral = "Por favor espere...",
                        MssgDet = string.Format("Importando: {0} de {1}", Import, TablaTemporal.Rows.Count)
                    });

                    if (Convert.ToBoolean(row["HasError"]))
                    {
                        TotalErrores++;
                        // Rows with other errors are still saved. Only incomplete lines and
                        // foreign-company lines are skipped. The message text is the sole marker,
                        // so these strings must stay in sync with CreateRow.
                        if (row["Observaciones"].ToString().Contains("Valores incompletos") || row["Observaciones"].ToString().Contains("RFC no pertenece a la empresa"))
                        {
                            continue;
                        }
                    }

                    // Rows are mapped and saved one at a time. An exception on any row ends the
                    // import through the catch, with the earlier rows already saved and all
                    // deletions already done.
                    PagosERPBAL.Save(PagosERPBAL.GetEntityObject(row));
                    Import++;

                }

                var Message = string.Format("Proceso finalizado {0}Importados: {1}", Environment.NewLine,
                                        Import);

                // ASKFORREPORT is fired before FINISHEDALL, so in manual mode the report dialog
                // opens before the completion message.
                if (!IsAutomatic)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "ASKFORREPORT",
                        MssgGral = Message,
                    });
                }

                // The CRP file is written only from the single-company path. The multi-company
                // import never calls it.
                if (SavePaymentsNotIssued)
                {
                    // Outside automatic mode GenerateReportNoCRP fires its own BEGIN and
                    // FINISHEDALL, so the user sees its completion message before the import's
                    // FINISHEDALL below. When it finds no rows it returns without a message.
                    GenerateReportNoCRP();
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "FINISHEDALL",
                    MssgGral = Message,
                });

            }
            catch (Exception ex)
            {
                // ERROR carries the exception text in MssgGral, which is the field the handler
                // shows in manual mode.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "ERROR",
                    MssgGral = ex.Message
                });
            }
            finally
            {
                // CloseSplash only affects the splash manager. LoadingSplash is hidden by the
                // FINISHEDALL or ERROR handler.
                CloseSplash();
            }
        }

        /// <summary>
        /// Multi-company import. For each branch with an RFC it switches to that branch's project,
        /// selects the table rows whose issuer RFC matches, deletes that branch's earlier payments
        /// by document number, and saves the matching rows there. Rows whose RFC matches no branch
        /// are never saved.
        /// </summary>
        private void ImportarDatosMultiempresa()
        {
            string initialProject = CONFIG.ProjectCode;
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "BEGIN",
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                });

                int Import = 0;
                int TotalErrores = 0;

                //Objeto de base de datos para insertar los nuevos registros
                CLS_PagosERP_BAL PagosERPBAL;

                foreach (DataRow dEmpresa in dtEmpresas.Rows)
                {
                    if (dEmpresa["RFC"] != DBNull.Value && !string.IsNullOrEmpty(dEmpresa["RFC"].ToString()))
                    {
                        VerifySelectProject(dEmpresa["Proyecto"].ToString());
                        PagosERPBAL = new CLS_PagosERP_BAL();


                        // Rows are grouped by issuer RFC so each branch's payments are written
                        // through the connection of that branch's project, which
                        // VerifySelectProject has just switched.
                        DataRow[] Registros = TablaTemporal.Select(string.Format("RFCEMISOR = '{0}'", dEmpresa["RFC"]));

                        // Select returns an empty array when nothing matches, so branches with no
                        // loaded rows are passed over without any delete. The comparison follows
                        // the table's CaseSensitive setting, which is false by default.
                        if (Registros == null || Registros.Length == 0)
                        {
                            continue;
                        }

                        // Only this branch's document numbers are deleted from its database.
                        foreach (string doc in Registros.Select(r => r.Field<string>("NoDocumentoPago")).Distinct())
                        {
                            // Incomplete rows have no issuer RFC, so they never match the filter.
                            // Every document number deleted here therefore comes from a parsed
                            // row.
                            PagosERPBAL.DeletePagoByDoctoPago(doc); //Eliminar Registros con el mismo No Doc relacionados a la compania
                        }

                        // CopyToDataTable copies the selected rows into a new table, so saving
                        // does not iterate the live TablaTemporal.
                        foreach (DataRow row in Registros.CopyToDataTable().Rows)
                        {
                            // The count shown is measured against the whole table, not just this
                            // branch's rows.
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo
                            {
                                StepCustom = "SHOWSPLASH",
                                MssgGral = "Por favor espere...",
                                MssgDet = string.Format("Importando: {0} de {1}", Import, TablaTemporal.Rows.Count)
                            });

                            if (Convert.ToBoolean(row["HasError"]))
                            {
                                TotalErrores++;
                                if (row["Observaciones"].ToString().Contains("Valores incompletos") || row["Observaciones"].ToString().Contains("RFC no pertenece a la empresa"))
                                {
                                    continue;
                                }
                            }

                            PagosERPBAL.Save(PagosERPBAL.GetEntityObject(row));
                            Import++;

                        }
                    }
                }

                var Message = string.Format("Proceso finalizado {0}Importados: {1}", Environment.NewLine,
                                        Import);

                // FINISHEDALL fires before ASKFORREPORT here, so in manual mode the completion
                // message comes before the report prompt. In automatic mode FINISHEDALL closes the
                // form and no report is asked for.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "FINISHEDALL",
                    MssgGral = Message,
                });

                if (!IsAutomatic)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "ASKFORREPORT",
                        MssgGral = Message,
                    });
                }
            }
            catch (Exception ex)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "ERROR",
                    MssgGral = ex.Message
                });
            }
            finally
            {
                // The global CONFIG is switched per branch. Restoring the initial project in
                // finally keeps the rest of the application on the project it started with, even
                // after an exception.
                VerifySelectProject(initialProject);
                CloseSplash();
            }
        }

        /// <summary>
        /// Entry point for importing, called from the Importar button's thread or at the end of an
        /// automatic load. It checks that rows exist, asks for confirmation when a loaded file had
        /// errors, and then picks the import path.
        /// </summary>
        private void ImportData()
        {
            try
            {
                // The field is read when this method runs, so it holds the table built by the
                // latest load.
                if (TablaTemporal != null && TablaTemporal.Rows.Count > 0)
                {
                    // The confirmation is skipped in automatic mode, so error rows are imported
                    // without asking. Answering No returns without firing FINISHEDALL, so the
                    // splash shown by BEGIN is not hidden.
                    if (ErrorAlCargar)
                    {
                        string Spp = string.Format("Se Detectaron errores en el archivo los cuales se importarán,{0}pero no se visualizarán en el reporte hasta corregirlos.{0}¿Desea Continuar?", Environment.NewLine);
                        if (!IsAutomatic)
                        {
                            // This message box is shown from the worker thread running ImportData,
                            // not from the UI thread.
                            if (MessageBox.Show(Spp, "Errores Detectados", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.No)
                            {
                                return;
                            }
                        }
                    }
                    // The branch list decides the import path, not the Multiempresa flag.
                    // dtEmpresas is loaded only when Multiempresa is set.
                    if (dtEmpresas != null && dtEmpresas.Rows.Count > 0)
                    {
                        ImportarDatosMultiempresa();
                    }
                    else
                    {
                        ImportarDatos();
                    }
                }
                else
                {
                    // An empty table ends with FINISHEDALL. In automatic mode this closes the
                    // form. In manual mode it shows the text asking for a load first.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "FINISHEDALL",
                        MssgGral = "Tabla sin registros favor de cargar primero los datos",
                    });
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ImportData: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Called from the ASKFORREPORT handler. It opens xERP130010 with a type and a payment date
        /// range taken from the loaded table. Every exception is caught and ignored, so a failure
        /// shows nothing.
        /// </summary>
        private void generateReport()
        {
            try
            {
                if (DialogResult.Yes == MessageBox.Show("¿Generar Reporte?", "Informacion", MessageBoxButtons.YesNo, MessageBoxIcon.Information))
                {
                    // TryParseExact is given a null provider, so the current culture is used. The
                    // two day-first and month-first patterns are tried in the listed order.
                    string[] formats = {"yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss",
                                    "dd-MM-yyyyTHH:mm:ss", "MM-dd-yyyyTHH:mm:ss"};

                    string Tipo = "";
                    // Type P or C is decided only from the first row's issuer RFC. With an empty
                    // table, Rows[0] throws and the empty catch swallows it, so no report opens.
                    if (CompanyInfo.Rfc.ToUpper().Trim() == TablaTemporal.Rows[0]["RFCEmisor"].ToString().Trim().ToUpper())
                    {
                        Tipo = "P";
                    }
                    else
                    {
                        Tipo = "C";
                    }

                    // isAuto, Tipo, FInicio and FFin are set before ShowDialog, which blocks until
                    // the report form closes.
                    xERP130010 FormReport = new xERP130010();
                    FormReport.isAuto = true;
                    FormReport.Tipo = Tipo;
                    DateTime fecha;
                    // Min and Max compare FechaPago as text, skipping the incomplete rows that have
                    // none. That text order matches date order only for the year-first formats.
                    // The parsed bounds are left unset when no format matches.
                    if (DateTime.TryParseExact(TablaTemporal.AsEnumerable().Min(row => row["FechaPago"] as string), formats,
                        null, System.Globalization.DateTimeStyles.None, out fecha))
                    {
                        FormReport.FInicio = fecha;
                    }

                    if (DateTime.TryParseExact(TablaTemporal.AsEnumerable().Max(row => row["FechaPago"] as string), formats,
                        null, System.Globalization.DateTimeStyles.None, out fecha))
                    {
                        FormReport.FFin = fecha;
                    }
                    FormReport.ShowDialog();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the payments returned by CargarReportePagosNoTimbrados to a text file in the
        /// success folder, one line per record. Outside automatic mode it fires BEGIN and
        /// FINISHEDALL around its work, whether it runs from the ribbon button or from the end of
        /// ImportarDatos.
        /// </summary>
        private void GenerateReportNoCRP()
        {
            try
            {
                if (!IsAutomatic)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "BEGIN",
                    });
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                    MssgDet = "Obteniendo pagos no emitidos"
                });

                CLS_PagosERP_BAL pagos = new CLS_PagosERP_BAL();
                var dtSource = pagos.CargarReportePagosNoTimbrados(string.Empty, string.Empty, "P");

                // When there are no unissued payments it returns before FINISHEDALL. In manual
                // mode the BEGIN splash stays shown.
                if (dtSource == null || dtSource.Rows.Count <= 0)
                {
                    return;
                }

                // The output is named after the company RFC in the success folder and overwrites
                // the previous file. A failed delete is ignored and the StreamWriter then
                // overwrites the file anyway.
                var outFilePath = string.Format(@"{0}\{1}.txt", CorrectosbuttonEdit.Text, CompanyInfo.Rfc);

                try
                {
                    if (File.Exists(outFilePath))
                    {
                        File.Delete(outFilePath);
                    }
                }
                catch
                {
                }

                // A StreamWriter opened on a path with no encoding argument writes UTF-8 without a
                // byte order mark.
                using (StreamWriter writer = new StreamWriter(outFilePath))
                {
                    // i is used only in the progress text and starts at 1, so the last message
                    // reads "n de n".
                    int i = 1;
                    foreach (DataRow row in dtSource.Rows)
                    {
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo
                        {
                            StepCustom = "SHOWSPLASH",
                            MssgGral = "Por favor espere...",
                            MssgDet = string.Format("Guardando registros {0} de {1}", i, dtSource.Rows.Count)
                        });

                        // Each record is written as its columns joined by pipes, with DBNull
                        // written as an empty field.
                        string line = string.Join("|", row.ItemArray);
                        writer.WriteLine(line);
                        i++;
                    }
                }

                // In automatic mode no FINISHEDALL is fired here. The form is then closed only by
                // the FINISHEDALL that the import fires afterwards.
                if (!IsAutomatic)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo
                    {
                        StepCustom = "FINISHEDALL",
                        MssgGral = "Generado correctamente",
                    });
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GenerateReportNoCRP: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Deletes earlier stored payments for each distinct NoDocumentoPago in the table, before
        /// ImportarDatos saves anything. The deletes use a business object created here, separate
        /// from the one used for saving.
        /// </summary>
        private void DeleteBeforeUpload()
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                    MssgDet = "Buscando registros a actualizar..."
                });


                // Field<string> returns null for incomplete rows, so the distinct set can contain
                // null and it is passed to the delete call as is.
                var query = TablaTemporal.AsEnumerable().Select(row => row.Field<string>("NoDocumentoPago")).Distinct();
                CLS_PagosERP_BAL pagos = new CLS_PagosERP_BAL();

                foreach (string doc in query)
                {
                    pagos.DeletePagoByDoctoPago(doc);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("DeleteBeforeUpload: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Defines the 37 columns of TablaTemporal. CreateRow writes columns 0 to 32 by position,
        /// so those must stay in this order; the columns after Observaciones are only addressed by
        /// name. It must run on a new table, since adding a column name twice throws, and both load
        /// handlers create a new DataTable first.
        /// </summary>
        private void CargarEstructuraTabla()
        {
            TablaTemporal.Columns.Add("No", typeof(Int32));
            TablaTemporal.Columns.Add("Version", typeof(String));
            TablaTemporal.Columns.Add("RFCEmisor", typeof(String));
            TablaTemporal.Columns.Add("OrigenComprobante", typeof(String));
            TablaTemporal.Columns.Add("TipoComprobante", typeof(String));

            TablaTemporal.Columns.Add("NoDocumentoPago", typeof(String));
            TablaTemporal.Columns.Add("SeriePago", typeof(String));
            TablaTemporal.Columns.Add("FolioPago", typeof(String));
            TablaTemporal.Columns.Add("UUIDPago", typeof(String));

            TablaTemporal.Columns.Add("ClaveProveedor", typeof(String));
            TablaTemporal.Columns.Add("RFCProveedor", typeof(String));
            TablaTemporal.Columns.Add("RazonSocialProveedor", typeof(String));

            // FechaPago and the other dates are kept as text. generateReport compares FechaPago
            // values as strings and parses only the smallest and largest.
            TablaTemporal.Columns.Add("FechaPago", typeof(String));
            TablaTemporal.Columns.Add("FormaPago", typeof(String));
            TablaTemporal.Columns.Add("Moneda", typeof(String));
            // Double columns take the values CreateRow parses for TipoCambio, MontoPago and the
            // invoice amounts. TipoCambioDR receives text and the column converts it.
            TablaTemporal.Columns.Add("TipoCambio", typeof(Double));
            TablaTemporal.Columns.Add("MontoPago", typeof(Double));
            TablaTemporal.Columns.Add("FechaRegistro", typeof(String));

            TablaTemporal.Columns.Add("SerieFactura", typeof(String));
            TablaTemporal.Columns.Add("FolioFactura", typeof(String));
            TablaTemporal.Columns.Add("UUIDFactura", typeof(String));
            TablaTemporal.Columns.Add("FechaFacturacion", typeof(String));
            TablaTemporal.Columns.Add("MonedaDR", typeof(String));
            TablaTemporal.Columns.Add("TipoCambioDR", typeof(Double));
            // Parcialidad has no type, so it is a string column like the others but is stored
            // without conversion.
            TablaTemporal.Columns.Add("Parcialidad");
            TablaTemporal.Columns.Add("ImporteFactura", typeof(Double));
            TablaTemporal.Columns.Add("ImportePagado", typeof(Double));
            TablaTemporal.Columns.Add("SaldoFactura", typeof(Double));
            TablaTemporal.Columns.Add("Departamento", typeof(String));
            TablaTemporal.Columns.Add("ReferenciaERP", typeof(String));
            TablaTemporal.Columns.Add("NombreArchivoOrigen", typeof(String));
            // HasError and Observaciones are the two columns that the import loops and the grid
            // row style check.
            TablaTemporal.Columns.Add("HasError", typeof(Boolean));
            TablaTemporal.Columns.Add("Observaciones", typeof(String));

            // NUM_DOC is set to 0 for every fully parsed row and left DBNull for incomplete ones.
            TablaTemporal.Columns.Add("NUM_DOC", typeof(int));

            TablaTemporal.Columns.Add("MetodoPago", typeof(String));
            TablaTemporal.Columns.Add("Comentarios", typeof(String));
            TablaTemporal.Columns.Add("ObjetoImpDR", typeof(String));
        }

        //funcion para mover archivos a un nuevo destino
        public void MoverArchivo(string OutputDirectory, string fullFileName)
        {
            // Returns nothing and catches every exception, so a file that could not be moved or
            // copied stays in the input folder and no message is shown.
            string fileN = "";
            string seriePath = "";
            string filePath = "";
            try
            {
                // Blank arguments make the method do nothing. ProcesarArchivos only calls it with
                // a non-blank destination.
                if (!string.IsNullOrEmpty(OutputDirectory) && !string.IsNullOrEmpty(fullFileName))
                {
                    // The name is taken after the last folder separator.
                    fileN = Path.GetFileName(fullFileName);
                    if (OutputDirectory.Trim() != string.Empty)
                    {
                        // Files go into a dated subfolder named TXT_yyyyMMdd under the
                        // destination. For example, a move on 5 March 2024 goes into TXT_20240305.
                        seriePath = Path.Combine(OutputDirectory, string.Format("TXT_{0}{1}{2}",

                                DateTime.Today.Year.ToString(),
                                DateTime.Today.Month.ToString().PadLeft(2, '0'),
                                DateTime.Today.Day.ToString().PadLeft(2, '0')));
                    }

                    // CreateDirectory also creates any missing parent folders, so the destination
                    // folder itself does not need to exist yet.
                    if (!Directory.Exists(seriePath))
                        Directory.CreateDirectory(seriePath);

                    filePath = System.IO.Path.Combine(seriePath, fileN);

                    // A source file that no longer exists is skipped without an error.
                    if ((File.Exists(fullFileName)))
                    {
                        // An earlier file with the same name in today's folder is replaced. When
                        // Move fails, for example across volumes or on a lock, a copy is tried,
                        // which leaves the source in place.
                        if (File.Exists(filePath)) File.Delete(filePath);
                        try
                        {
                            File.Move(fullFileName, filePath);
                        }
                        catch
                        {
                            File.Copy(fullFileName, filePath);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Sets print options on the grid view and exports the grid in the format given by the file
        /// extension. It then opens the result with its associated program. It always ends with the
        /// completion message, even after one of the error messages.
        /// </summary>
        private void ExportToExceltoPdf(string FileName, GridView DataView, DevExpress.XtraGrid.GridControl GridC,
            bool AutoSize)
        {
            // The extension is compared case-sensitively, so only lower-case .xls, .xlsx and .pdf
            // export anything. Any other name writes nothing, which leads to the could-not-save
            // message unless a file of that name already exists.
            string FileExt = new FileInfo(FileName).Extension;
            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.PrintPreview = true;
            DataView.OptionsPrint.PrintDetails = true;
            DataView.OptionsPrint.UsePrintStyles = false;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
            // BestFitColumns resizes the on-screen columns as well, so the grid keeps the fitted
            // widths after the export.
            DataView.BestFitColumns();
            new DevExpress.XtraPrinting.XlsxExportOptions(DevExpress.XtraPrinting.TextExportMode.Text)
            {
                ExportMode = DevExpress.XtraPrinting.XlsxExportMode.SingleFile
            };
            // Observaciones is shown only for the duration of the export, so the file includes the
            // error text while the grid keeps it hidden.
            DataView.Columns["Observaciones"].Visible = true;

            ////Exporting
            switch (FileExt)
            {
                case (".xls"):
                    GridC.ExportToXls(FileName);

                    break;

                case (".xlsx"):
                    GridC.ExportToXlsx(FileName);

                    break;

                case (".pdf"):
                    GridC.ExportToPdf(FileName);

                    break;
            }
            DataView.Columns["Observaciones"].Visible = false;
            if ((File.Exists(FileName)) == true)
            {
                try
                {
                    // Process.Start with a file path opens the file in the program associated with
                    // its extension.
                    System.Diagnostics.Process.Start(FileName);
                }
                catch
                {
                    MessageBox.Show("El archivo no se pudo abrir." + Environment.NewLine + Environment.NewLine + "Path: " +
                        FileName, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show("El archivo no se pudo guardar." + Environment.NewLine + Environment.NewLine + "Path: " +
                    FileName, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Builds the branch list for multi-company mode from an XML file, adding each branch's
        /// company RFC by switching to its project. It returns null when the file is missing or has
        /// no usable Sucursal rows.
        /// </summary>
        public DataTable CargarEmpresas()
        {
            string initialProject = CONFIG.ProjectCode;
            try
            {
                DataTable dtEmpresas = new DataTable();
                // The branch list comes from an XML file in the working directory, not the
                // executable folder. A missing file means single-company behaviour.
                string Path = string.Format("{0}\\EmpresasAuditaNETConfig.xml", Environment.CurrentDirectory);
                if (!File.Exists(Path))
                {
                    return null;
                }

                DataSet ds = new DataSet();
                // ReadXml builds tables from the element names. If no Sucursal table results, the
                // indexer returns null, the Rows access throws, and the error reaches Load as a
                // LoadEmpresas message.
                ds.ReadXml(Path);
                // The XML must yield more than one table with a Sucursal table. The RFC column is
                // added here and filled from each branch project's company record.
                if (ds != null && ds.Tables.Count > 1 && ds.Tables["Sucursal"].Rows.Count > 0)
                {
                    ds.Tables["Sucursal"].Columns.Add("RFC", typeof(string));
                    foreach (DataRow drSuc in ds.Tables["Sucursal"].Rows)
                    {
                        VerifySelectProject(drSuc["Proyecto"].ToString());
                        // The local CompanyBAL and CompanyInfo hide the fields with the same
                        // names, so the form's own company stays the one read at Load.
                        CLS_CompaniaBAL CompanyBAL = new CLS_CompaniaBAL();
                        CLS_CompaniaInfo CompanyInfo = CompanyBAL.GetCompaniaInfo();

                        // Branches whose company cannot be read keep an empty RFC. The import loop
                        // skips them, and load validation cannot match against them.
                        if (CompanyInfo != null && CompanyInfo.Id > 0)
                        {
                            drSuc["RFC"] = CompanyInfo.Rfc;
                        }
                    }
                    // The returned table keeps every column from the XML, including Proyecto,
                    // which the load and import loops read for each branch.
                    return ds.Tables["Sucursal"];
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("LoadEmpresas: {0}", ex.Message));
            }
            finally
            {
                // Restoring the starting project keeps CONFIG on the project the form loaded with,
                // even when reading a branch failed partway through.
                VerifySelectProject(initialProject);
            }
        }
        #region -> Métodos

        /// <summary>
        /// Verifica si existe el proyecto; en caso contrario lo busca en el servidor
        /// </summary>
        private void VerifySelectProject(string ProjectId)
        {
            CLS_Project ProjectBAL = new CLS_Project();
            // The project id must be numeric or Convert.ToInt32 throws. The local project file is
            // tried first, and the license service only as a fallback.
            LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo Project = ProjectBAL.GetProjectFromSys(Convert.ToInt32(ProjectId));
            if (Project == null)
            {
                // The service client is disposed when the using block ends, after its project data
                // has been copied into a local project object.
                using (Service ServiceLicense = new Service())
                {
                    ServiceLicense.AuthSoapHdValue = new AuthSoapHd();
                    ServiceLicense.AuthSoapHdValue.UserName = CLS_Encryption.Encrypt(CLS_Encryption.AES256_Decrypt("LICENSE_USER_PLACEHOLDER"));
                    ServiceLicense.AuthSoapHdValue.Password = CLS_Encryption.Encrypt(CLS_Encryption.AES256_Decrypt("LICENSE_PASSWORD_PLACEHOLDER"));
                    LORVAVEX.MINETRA.CoreFoundation.MinetraLicenseService.CLS_ProjectInfo ProjectEnc = ServiceLicense.GetProject(Convert.ToInt32(ProjectId));
                    if (ProjectEnc == null)
                    {
                        MessageBox.Show(string.Format("No fue posible encontrar al proyecto [{0}] especificado en el Projects.sys", ProjectId));
                        // A project unknown to both sources ends the whole process, not just this
                        // form. This can happen mid-loop in automatic runs.
                        Environment.Exit(0);
                    }

                    // The service result is copied field by field. IdSerial is set to 0 and
                    // LicenseSerial to an empty string instead of being copied.
                    Project = new LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects.CLS_ProjectInfo();
                    Project.EstuderDatabase = ProjectEnc.EstuderDatabsase;
                    Project.PasswordDatabase = ProjectEnc.PasswordDatabase;
                    Project.EbookDatabase = ProjectEnc.EbookDatabase;
                    Project.PasswordPassword = ProjectEnc.PasswordPassword;
                    Project.ConfigurationName = ProjectEnc.ConfigurationName;
                    Project.PasswordServer = ProjectEnc.PasswordServer;
                    Project.PasswordUser = ProjectEnc.PasswordUser;
                    Project.IdSerial = 0;
                    Project.Id = ProjectEnc.Id;
                    Project.LicenseObjectId = ProjectEnc.LicenseObjectId;
                    Project.LicenseSerial = string.Empty;
                }

            }

            // From here on every CONFIG value the rest of the application reads is replaced. This
            // is why every caller that switches projects restores its starting project afterwards.
            CONFIG.DbEstuder = Project.EstuderDatabase;
            CONFIG.DbPass = Project.PasswordDatabase;
            CONFIG.DbSystem = Project.EbookDatabase;
            CONFIG.Password = Project.PasswordPassword;
            CONFIG.ProjectName = Project.ConfigurationName;
            CONFIG.Server = Project.PasswordServer;
            CONFIG.Username = Project.PasswordUser;
            // LicenseCode is IdSerial as text, so a project that came from the license service
            // gives "0".
            CONFIG.LicenseCode = Project.IdSerial.ToString();
            CONFIG.ProjectCode = Project.Id.ToString();
            CONFIG.LicenseObjectId = Project.LicenseObjectId;
            CONFIG.LicenseSerial = Project.LicenseSerial;

            // An empty user name selects Windows integrated security. Otherwise SQL credentials
            // are embedded in all three connection strings.
            if (!String.IsNullOrEmpty(CONFIG.Username))
            {
                // The result has the form server=S;uid=U;pwd=P;database=D, with each part trimmed.
                // The same server and credentials are used for all three databases.
                CONFIG.SystemConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbSystem.ToString().Trim());
                CONFIG.PassConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbPass.ToString().Trim());
                CONFIG.EstuderConnectionString = string.Format("server={0};uid={1};pwd={2};database={3}", CONFIG.Server.ToString().Trim(), CONFIG.Username.ToString().Trim(), CONFIG.Password.ToString().Trim(), CONFIG.DbEstuder.ToString().Trim());
            }
            else
            {
                CONFIG.SystemConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbSystem.ToString().Trim(), CONFIG.Server.ToString().Trim());
                CONFIG.PassConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbPass.ToString().Trim(), CONFIG.Server.ToString().Trim());
                CONFIG.EstuderConnectionString = string.Format("Persist Security Info=False; Integrated Security=True; Initial Catalog={0}; Server={1}", CONFIG.DbEstuder.ToString().Trim(), CONFIG.Server.ToString().Trim());
            }

            // The legacy CONN_STRING names are swapped on purpose relative to their sources: SIST
            // gets the Estuder string and BOOK gets the system string.
            CONFIG.CONN_STRING_SIST = CONFIG.EstuderConnectionString;
            CONFIG.CONN_STRING_PASS = CONFIG.PassConnectionString;
            CONFIG.CONN_STRING_BOOK = CONFIG.SystemConnectionString;

            // CLAVE_SISTEMA is set to this program's resource name again on every project switch.
            CONFIG.CLAVE_SISTEMA = Resources.ProgramName;

            // Only the system database is probed. A failure exits the process.
            if (!SqlHelper.VerifyDatabaseConnection(CONFIG.SystemConnectionString))
            {
                MessageBox.Show(string.Format("No fue posible contectarse al proyecto especificado: {0}", ProjectId));
                Environment.Exit(0);
            }

        }
        #endregion
        #endregion

        #region -> Control Events

        /// <summary>
        /// Exports the grid to an .xlsx file the user picks. ExportToExceltoPdf also handles .xls
        /// and .pdf, but this dialog offers only .xlsx.
        /// </summary>
        private void ExcelBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // bEnableEvents works as a re-entry guard. The worker BEGIN and ERROR/FINISHED
                // callbacks also toggle it.
                if (bEnableEvents == true)
                {
                    bEnableEvents = false;
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    using (SaveFileDialog SaveDialog = new SaveFileDialog())
                    {
                        SaveDialog.Filter = "Excel (2010) (.xlsx)|*.xlsx";
                        // Any result other than Cancel continues the export.
                        if (SaveDialog.ShowDialog() != DialogResult.Cancel)
                        {
                            ExportToExceltoPdf(SaveDialog.FileName, LayoutGridView, LayoutGridControl, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ExportarbarButtonItem_ItemClick: {0}", ex.Message));
            }
            finally
            {
                // finally sets bEnableEvents to true even when the guard was already false when
                // the click arrived and the body was skipped.
                bEnableEvents = true;
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// After the settings dialog closes, the paths are reloaded from the database, so a change
        /// made there shows up here at once.
        /// </summary>
        private void SettingbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents == true)
            {
                try
                {
                    bEnableEvents = false;
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    xERP110010 FormReport = new xERP110010();
                    FormReport.ShowDialog();

                    ConfigInfo = ConfigBAL.GetEntityObjectTopOne();
                    // When no config row exists, the three editors keep the paths they already
                    // showed.
                    if (ConfigInfo != null)
                    {
                        TxtbuttonEdit.Text = ConfigInfo.TxtPath;
                        CorrectosbuttonEdit.Text = ConfigInfo.ExitososPath;
                        ErrorbuttonEdit.Text = ConfigInfo.ErroresPath;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("SettingbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Sets up the form in order: folder paths from the config row, the callback and splash,
        /// the current company, the branch list when Multiempresa is set, and finally an automatic
        /// load. CallBack must exist before PerformClick, because the load handler starts its
        /// thread through it.
        /// </summary>
        private void xERP120010_Load(object sender, EventArgs e)
        {
            try
            {
                // FormNameBarStaticItem belongs to the base ribbon form and here shows this form's
                // Name.
                FormNameBarStaticItem.Caption = this.Name;
                ConfigBAL = new CLS_ConfigERP_BAL();
                ConfigInfo = ConfigBAL.GetEntityObjectTopOne();
                if (ConfigInfo != null)
                {
                    TxtbuttonEdit.Text = ConfigInfo.TxtPath;
                    CorrectosbuttonEdit.Text = ConfigInfo.ExitososPath;
                    ErrorbuttonEdit.Text = ConfigInfo.ErroresPath;
                }

                CallBack = new CLS_BackgroundCallBack();
                CallBack.GralCallBack += CallBack_GralCallBack;

                LoadingSplash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.Gif, HorzAlignment.Default);

                CompanyBAL = new CLS_CompaniaBAL();
                CompanyInfo = CompanyBAL.GetCompaniaInfo();

                // CompanyInfo is assumed non-null here. A null value is caught and shown as a load
                // error, and later RFC checks would fail too.
                CompanyLabelControl.Text = string.Format("{0} - {1}", CompanyInfo.Rfc, CONFIG.ProjectName);

                // The unissued-payments button is hidden by the designer and shown only when the
                // option is set before the form loads.
                if (SavePaymentsNotIssued)
                {
                    NoCRPBarButtonItem.Visibility = BarItemVisibility.Always;
                }

                // CargarEmpresas switches projects and then restores the starting one, so the
                // CompanyInfo read just above still matches CONFIG afterwards.
                if (Multiempresa)
                {
                    dtEmpresas = CargarEmpresas();
                }

                if (IsAutomatic)
                {
                    // In automatic mode the load starts during Load. The callbacks then chain
                    // import and closing of the form.
                    CargarbarButtonItem.PerformClick();
                }

            }
            catch (Exception ex)
            {
                // A failure at any step skips the steps after it. In automatic mode the load then
                // never starts, and the form stays open with this message.
                MessageBox.Show(string.Format("xERP120010_Load: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The chosen input folder exists only in the editor. Opening settings reloads the editors
        /// from the config row and replaces it.
        /// </summary>
        private void TxtbuttonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (bEnableEvents == true)
            {
                bEnableEvents = false;

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                try
                {
                    // One folder dialog object serves all three editors, so each opens with the
                    // last selected path still set.
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        TxtbuttonEdit.Text = folderBrowserDialog1.SelectedPath;
                    }
                }
                catch (Exception ex) { MessageBox.Show(string.Format("TxtbuttonEdit_ButtonClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Same pattern for the success folder. ProcesarArchivos and the unissued-payments file
        /// both read this editor.
        /// </summary>
        private void CorrectosbuttonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (bEnableEvents == true)
            {
                bEnableEvents = false;

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                try
                {
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        CorrectosbuttonEdit.Text = folderBrowserDialog1.SelectedPath;
                    }
                }
                catch (Exception ex) { MessageBox.Show(string.Format("CorrectosbuttonEdit_ButtonClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Same pattern for the error folder, which ProcesarArchivos uses for files with any error
        /// line.
        /// </summary>
        private void ErrorbuttonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (bEnableEvents == true)
            {
                bEnableEvents = false;

                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                try
                {
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        ErrorbuttonEdit.Text = folderBrowserDialog1.SelectedPath;
                    }
                }
                catch (Exception ex) { MessageBox.Show(string.Format("ErrorbuttonEdit_ButtonClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Starts a folder load from the path in the input editor, using the single-company or
        /// multi-company loader. In multi-company mode the loader reads each branch's configured
        /// folder rather than this path.
        /// </summary>
        private void CargarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // A fresh table and schema are built on each load, so the previous grid contents
                // and rows are discarded before the worker thread starts. The thread captures this
                // new instance.
                TablaTemporal = new DataTable();
                CargarEstructuraTabla();
                LayoutGridControl.DataSource = null;
                // The path is read here on the UI thread and handed to the worker as a local
                // variable.
                string filesPath = TxtbuttonEdit.Text;

                if (Multiempresa)
                {
                    if (dtEmpresas != null && dtEmpresas.Rows.Count > 0)
                    {
                        // With Multiempresa set but no branches loaded, nothing happens and no
                        // message is shown.
                        CallBack.RunMethod(new Thread(delegate () { CargarDatosMultiempresa(filesPath, TablaTemporal); }));
                    }
                }
                else
                {
                    CallBack.RunMethod(new Thread(delegate () { CargarDatos(filesPath, TablaTemporal); }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("CargarbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Starts ImportData on a worker thread. The rows imported are whatever TablaTemporal holds
        /// from the latest load.
        /// </summary>
        private void ImportarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents == true)
                {
                    bEnableEvents = false;
                    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                    // The flag and cursor are restored in finally right after the thread starts,
                    // not when the import ends. BEGIN from the worker sets the flag false again.
                    CallBack.RunMethod(new Thread(delegate () { ImportData(); }));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ImportarbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                bEnableEvents = true;
            }
        }

        /// <summary>
        /// Loads files the user picks instead of the input folder. The table is rebuilt and the
        /// grid cleared before the dialog opens, so cancelling the dialog still leaves an empty
        /// grid.
        /// </summary>
        private void LoadFileBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {

            try
            {
                TablaTemporal = new DataTable();
                CargarEstructuraTabla();
                LayoutGridControl.DataSource = null;

                string[] FilePath = CLS_FileAccess.PerformOpenFileDialog("Cargar archivos",
                    "Archivo txt (*.txt)|*.txt|Archivo Excel (*.xls,*.xlsx)|*.xls;*.xlsx", ".txt", true);


                if (FilePath != null && FilePath.Length > 0)
                {
                    Console.WriteLine(string.Join("|", FilePath));
                    if (Multiempresa)
                    {
                        if (dtEmpresas != null && dtEmpresas.Rows.Count > 0)
                        {
                            // IsFile is passed as true, so the picked files are read instead of
                            // each branch's configured input folder.
                            CallBack.RunMethod(new Thread(delegate () { CargarDatosMultiempresa(string.Join("|", FilePath), TablaTemporal, true); }));
                        }
                        else
                        {
                            MessageBox.Show("No se encontrarón Empresas configuradas", "Información", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        CallBack.RunMethod(new Thread(delegate () { CargarDatos(string.Join("|", FilePath), TablaTemporal, true); }));
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ImportarbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Colours each grid row from its HasError and Observaciones cells. Rows without errors
        /// keep the view's default appearance.
        /// </summary>
        private void gridView1_RowStyle(object sender, RowStyleEventArgs e)
        {
            var val = Convert.ToBoolean(LayoutGridView.GetRowCellValue(e.RowHandle, "HasError"));
            var val2 = Convert.ToString(LayoutGridView.GetRowCellValue(e.RowHandle, "Observaciones"));
            if (val)
            {
                // This exact-match text paints incomplete lines red. Every other error row is
                // yellow.
                if (val2 == "Valores incompletos")
                {
                    e.Appearance.BackColor = Color.Red;
                }
                else
                {
                    e.Appearance.BackColor = Color.Yellow;
                }
            }

            // HighPriority lets this appearance take precedence over the view's other row styling,
            // such as focus and selection.
            e.HighPriority = true;
        }

        /// <summary>
        /// Only the seven StepCustom values below are handled, and any other string is ignored.
        /// Exceptions here are shown in a message box instead of reaching the worker.
        /// </summary>
        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                // Callbacks from the worker threads are dispatched by StepCustom. The strings must
                // match those fired in the load, import and report methods.
                switch (e.Response.StepCustom)
                {
                    case "BEGIN":
                        // BEGIN only clears the guard. ERROR, FINISHED and FINISHEDALL are the
                        // cases that set it back to true.
                        bEnableEvents = false;
                        LoadingSplash.Show();
                        break;
                    case "SHOWSPLASH":
                        LoadingSplash.SetCaption(e.Response.MssgGral);
                        LoadingSplash.SetDescription(e.Response.MssgDet);
                        break;
                    // The worker's table is the same instance held in TablaTemporal, so the grid
                    // shows exactly the rows a later import will use.
                    case "REFRESHSOURCE":
                        LayoutGridControl.DataSource = e.Response.TableValue;
                        LayoutGridControl.Refresh();
                        break;
                    case "ERROR":
                        bEnableEvents = true;
                        LoadingSplash.Hide();
                        if (!IsAutomatic)
                        {
                            MessageBox.Show(string.Format("El proceso termino con errores: {0}", e.Response.MssgGral), "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            // Automatic runs close the form on error and on FINISHEDALL. FINISHED
                            // does not close, because the import that follows is still pending.
                            this.Close();
                        }
                        break;
                    // The report prompt and report form open from here. generateReport catches its
                    // own exceptions, so this case cannot fail.
                    case "ASKFORREPORT":
                        generateReport();
                        break;
                    case "FINISHED":
                        bEnableEvents = true;
                        LoadingSplash.Hide();
                        if (IsAutomatic)
                        {
                            break;
                        }
                        MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case "FINISHEDALL":
                        bEnableEvents = true;
                        if (SaveLog)
                        {
                            // The log is exported before the form closes, while the grid still
                            // holds the loaded rows.
                            SaveLogToFile();
                        }
                        LoadingSplash.Hide();
                        if (!IsAutomatic)
                        {
                            MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            this.Close();
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("CallBack_GralCallBack: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Exports the current grid, with its grouping and visible columns as shown, to a new .xls
        /// log. Every exception is caught and ignored, so a failed log write shows nothing.
        /// </summary>
        private void SaveLogToFile()
        {
            try
            {
                // This is a relative path, so the log folder is created under the current working
                // directory. File names are second-stamped, for example 20240305143000.xls.
                string path = @"Pagos ERP\Log";
                string filename = string.Format("{0}.xls", Path.Combine(path, DateTime.Now.ToString("yyyyMMddHHmmss")));
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // Names stamped to the second can repeat when two runs finish in the same second.
                // The older file is deleted first.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }

                LayoutGridView.OptionsPrint.PrintFooter = false;
                LayoutGridView.OptionsPrint.UsePrintStyles = false;
                // AutoWidth follows this form's AutoSize property, not a value passed in.
                LayoutGridView.OptionsPrint.AutoWidth = this.AutoSize;
                LayoutGridView.OptionsPrint.ExpandAllDetails = true;
                LayoutGridView.OptionsPrint.ExpandAllGroups = true;
                LayoutGridView.OptionsBehavior.AutoPopulateColumns = true;
                LayoutGridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
                DevExpress.XtraPrinting.XlsExportOptionsEx opt = new DevExpress.XtraPrinting.XlsExportOptionsEx
                {
                    ExportType = DevExpress.Export.ExportType.WYSIWYG
                };
                LayoutGridControl.ExportToXls(filename, opt);
            }
            catch
            {
            }
        }

        private void RibbonControl_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds a DataTable filter expression that matches a row on every non-blank column except
        /// NombreArchivoOrigen and No. For example, Version 2.0 and RFCEmisor ABC give " Version =
        /// '2.0'  and  RFCEmisor = 'ABC' ". Number and boolean columns are compared as quoted text
        /// too, for example HasError = 'False'.
        /// </summary>
        public string GetQuery(DataRow Row)
        {
            try
            {
                var query = string.Empty;

                foreach (DataColumn col in Row.Table.Columns)
                {
                    // This builds an AND filter from every non-blank column except the file name
                    // and line number. Quotes are doubled, so a value like O'Neil becomes
                    // 'O''Neil'.
                    if (!col.ColumnName.Equals("NombreArchivoOrigen") && !col.ColumnName.Equals("No") && !string.IsNullOrWhiteSpace(Row[col.ColumnName].ToString()))
                    {
                        query += query.Length > 0 ? " and " : "";
                        // Column names and values go straight into the filter text. Only single
                        // quotes are escaped.
                        query += string.Format(" {0} = '{1}' ", col.ColumnName, Row[col.ColumnName].ToString().Replace("'", "''"));
                    }
                }

                return query;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetQuery: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Runs GenerateReportNoCRP on a worker thread. Unlike the other ribbon handlers it does
        /// not check bEnableEvents before starting.
        /// </summary>
        private void NoCRPBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The report runs on a worker thread. An exception inside it is thrown on that
                // thread, not caught here.
                CallBack.RunMethod(new Thread(delegate () { GenerateReportNoCRP(); }));
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("NoCRPBarButtonItem_ItemClick: {0}", ex.Message));
            }
        }
        #endregion

        #region -> Designer

        /// <summary>
        /// Disposes the designer's components container when there is one, then lets the base form
        /// dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup. It wires every ribbon button, editor and grid event to this
        /// class. It groups the grid by file name, using one group level and an ascending sort on
        /// NombreArchivoOrigen, and it creates the splash manager that MessageToSplash reuses.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(xERP120010));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem1 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem2 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipSeparatorItem toolTipSeparatorItem3 = new DevExpress.Utils.ToolTipSeparatorItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.CargarbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.LoadFileBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ImportarbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ExcelBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.NoCRPBarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.SettingbarButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.CompanyLabelControl = new DevExpress.XtraEditors.LabelControl();
            this.ErrorbuttonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.CorrectosbuttonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.TxtbuttonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.CompamylayoutCotrolItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.LayoutGridControl = new DevExpress.XtraGrid.GridControl();
            this.LayoutGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.No = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Version = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RFCEmisor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.OrigenComprobante = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TipoComprobante = new DevExpress.XtraGrid.Columns.GridColumn();
            this.NoDocumentoPago = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SeriePago = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FolioPago = new DevExpress.XtraGrid.Columns.GridColumn();
            this.UUIDPago = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ClaveProveedor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RFCProveedor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.RazonSocialProveedor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FechaPago = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FormaPago = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Moneda = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TipoCambio = new DevExpress.XtraGrid.Columns.GridColumn();
            this.MontoPago = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FechaRegistro = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SerieFactura = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FolioFactura = new DevExpress.XtraGrid.Columns.GridColumn();
            this.UUIDFactura = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FechaFacturacion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.MonedaDR = new DevExpress.XtraGrid.Columns.GridColumn();
            this.TipoCambioDR = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Parcialidad = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ImporteFactura = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ImportePagado = new DevExpress.XtraGrid.Columns.GridColumn();
            this.SaldoFactura = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Departamento = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ReferenciaERP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.NombreArchivoOrigen = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Comentarios = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Errores = new DevExpress.XtraGrid.Columns.GridColumn();
            this.Observaciones = new DevExpress.XtraGrid.Columns.GridColumn();
            this.MetodoPagogridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ObjetoImpDRGridColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.splash = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm1), true, true);
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).BeginInit();
            this.ClientPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorbuttonEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CorrectosbuttonEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TxtbuttonEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompamylayoutCotrolItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // RibbonControl
            // 
            this.RibbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("RibbonControl.ApplicationButtonImageOptions.Image")));
            this.RibbonControl.ExpandCollapseItem.Id = 0;
            this.RibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ImportarbarButtonItem,
            this.SettingbarButtonItem,
            this.CargarbarButtonItem,
            this.ExcelBarButtonItem,
            this.LoadFileBarButtonItem,
            this.NoCRPBarButtonItem});
            this.RibbonControl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.RibbonControl.MaxItemId = 15;
            this.RibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.RibbonControl.SearchEditItem.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.RibbonControl.SearchEditItem.EditWidth = 150;
            this.RibbonControl.SearchEditItem.Id = -5000;
            this.RibbonControl.SearchEditItem.ImageOptions.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this.RibbonControl.Size = new System.Drawing.Size(922, 160);
            this.RibbonControl.Toolbar.ShowCustomizeItem = false;
            this.RibbonControl.Click += new System.EventHandler(this.RibbonControl_Click);
            // 
            // ClientPanel
            // 
            this.ClientPanel.Controls.Add(this.LayoutGridControl);
            this.ClientPanel.Controls.Add(this.panelControl1);
            this.ClientPanel.Location = new System.Drawing.Point(0, 160);
            this.ClientPanel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.ClientPanel.Size = new System.Drawing.Size(922, 539);
            // 
            // GeneralSmallImageCollection
            // 
            this.GeneralSmallImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("GeneralSmallImageCollection.ImageStream")));
            this.GeneralSmallImageCollection.Images.SetKeyName(0, "exit_24_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(1, "user_32.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(2, "win_32_hot.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(3, "Help.png");
            this.GeneralSmallImageCollection.Images.SetKeyName(4, "1412975925_Revert.png");
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup2});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "General";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.CargarbarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.LoadFileBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.ImportarbarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.ExcelBarButtonItem);
            this.ribbonPageGroup1.ItemLinks.Add(this.NoCRPBarButtonItem);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "General";
            // 
            // CargarbarButtonItem
            // 
            this.CargarbarButtonItem.Caption = "Cargar Registros";
            this.CargarbarButtonItem.Id = 11;
            this.CargarbarButtonItem.ImageOptions.LargeImage = Resources.if_application_get_35652;
            this.CargarbarButtonItem.Name = "CargarbarButtonItem";
            toolTipTitleItem1.Text = "Cargar Registros";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Inicia el proceso de cargar los registros desde la ubicación definida.";
            toolTipTitleItem2.LeftIndent = 6;
            toolTipTitleItem2.Text = "Soporte Ejemplo";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            superToolTip1.Items.Add(toolTipSeparatorItem1);
            superToolTip1.Items.Add(toolTipTitleItem2);
            this.CargarbarButtonItem.SuperTip = superToolTip1;
            this.CargarbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CargarbarButtonItem_ItemClick);
            // 
            // LoadFileBarButtonItem
            // 
            this.LoadFileBarButtonItem.Caption = "Cargar Archivo";
            this.LoadFileBarButtonItem.Id = 13;
            this.LoadFileBarButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("LoadFileBarButtonItem.ImageOptions.Image")));
            this.LoadFileBarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("LoadFileBarButtonItem.ImageOptions.LargeImage")));
            this.LoadFileBarButtonItem.Name = "LoadFileBarButtonItem";
            toolTipTitleItem3.Text = "Cargar Archivo";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Permite Cargar Documentos TXT y Excel(xls y xlsx)";
            superToolTip2.Items.Add(toolTipTitleItem3);
            superToolTip2.Items.Add(toolTipItem2);
            this.LoadFileBarButtonItem.SuperTip = superToolTip2;
            this.LoadFileBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.LoadFileBarButtonItem_ItemClick);
            // 
            // ImportarbarButtonItem
            // 
            this.ImportarbarButtonItem.Caption = "Importar";
            this.ImportarbarButtonItem.Id = 9;
            this.ImportarbarButtonItem.ImageOptions.LargeImage = Resources.Save_icon;
            this.ImportarbarButtonItem.Name = "ImportarbarButtonItem";
            toolTipTitleItem4.Text = "Importar";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Inicia el proceso de importar los registros de tabla a la base de datos.";
            toolTipTitleItem5.LeftIndent = 6;
            toolTipTitleItem5.Text = "Soporte Ejemplo";
            superToolTip3.Items.Add(toolTipTitleItem4);
            superToolTip3.Items.Add(toolTipItem3);
            superToolTip3.Items.Add(toolTipSeparatorItem2);
            superToolTip3.Items.Add(toolTipTitleItem5);
            this.ImportarbarButtonItem.SuperTip = superToolTip3;
            this.ImportarbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ImportarbarButtonItem_ItemClick);
            // 
            // ExcelBarButtonItem
            // 
            this.ExcelBarButtonItem.Caption = "Exportar";
            this.ExcelBarButtonItem.Id = 12;
            this.ExcelBarButtonItem.ImageOptions.LargeImage = Resources._2;
            this.ExcelBarButtonItem.Name = "ExcelBarButtonItem";
            this.ExcelBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExcelBarButtonItem_ItemClick);
            // 
            // NoCRPBarButtonItem
            // 
            this.NoCRPBarButtonItem.Caption = "Pagos No Emitidos";
            this.NoCRPBarButtonItem.Id = 14;
            this.NoCRPBarButtonItem.ImageOptions.LargeImage = Resources._24;
            this.NoCRPBarButtonItem.Name = "NoCRPBarButtonItem";
            toolTipTitleItem6.Text = "Pagos no emitidos por CRP";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Genera un archivo TXT con la información de los pagos que no lograron ser conciliados";
            superToolTip4.Items.Add(toolTipTitleItem6);
            superToolTip4.Items.Add(toolTipItem4);
            this.NoCRPBarButtonItem.SuperTip = superToolTip4;
            this.NoCRPBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.NoCRPBarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.NoCRPBarButtonItem_ItemClick);
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.SettingbarButtonItem);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            // 
            // SettingbarButtonItem
            // 
            this.SettingbarButtonItem.Caption = "Configuraciones";
            this.SettingbarButtonItem.Id = 10;
            this.SettingbarButtonItem.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("SettingbarButtonItem.ImageOptions.Image")));
            this.SettingbarButtonItem.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("SettingbarButtonItem.ImageOptions.LargeImage")));
            this.SettingbarButtonItem.Name = "SettingbarButtonItem";
            toolTipTitleItem7.Text = "Configuraciones";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Abre la ventana de Configuraciones, en ella puede configurar las rutas para dejarlas por defecto.";
            toolTipTitleItem8.LeftIndent = 6;
            toolTipTitleItem8.Text = "Soporte Ejemplo";
            superToolTip5.Items.Add(toolTipTitleItem7);
            superToolTip5.Items.Add(toolTipItem5);
            superToolTip5.Items.Add(toolTipSeparatorItem3);
            superToolTip5.Items.Add(toolTipTitleItem8);
            this.SettingbarButtonItem.SuperTip = superToolTip5;
            this.SettingbarButtonItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.SettingbarButtonItem_ItemClick);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.layoutControl1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Margin = new System.Windows.Forms.Padding(0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(922, 118);
            this.panelControl1.TabIndex = 0;
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.CompanyLabelControl);
            this.layoutControl1.Controls.Add(this.ErrorbuttonEdit);
            this.layoutControl1.Controls.Add(this.CorrectosbuttonEdit);
            this.layoutControl1.Controls.Add(this.TxtbuttonEdit);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(2, 2);
            this.layoutControl1.Margin = new System.Windows.Forms.Padding(0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(506, 326, 650, 400);
            this.layoutControl1.OptionsView.UseDefaultDragAndDropRendering = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(918, 114);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // CompanyLabelControl
            // 
            this.CompanyLabelControl.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.CompanyLabelControl.Appearance.Options.UseFont = true;
            this.CompanyLabelControl.Location = new System.Drawing.Point(12, 2);
            this.CompanyLabelControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CompanyLabelControl.Name = "CompanyLabelControl";
            this.CompanyLabelControl.Size = new System.Drawing.Size(54, 17);
            this.CompanyLabelControl.StyleController = this.layoutControl1;
            this.CompanyLabelControl.TabIndex = 7;
            this.CompanyLabelControl.Text = "Empesa";
            // 
            // ErrorbuttonEdit
            // 
            this.ErrorbuttonEdit.Location = new System.Drawing.Point(228, 79);
            this.ErrorbuttonEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ErrorbuttonEdit.MenuManager = this.RibbonControl;
            this.ErrorbuttonEdit.Name = "ErrorbuttonEdit";
            this.ErrorbuttonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.ErrorbuttonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.ErrorbuttonEdit.Size = new System.Drawing.Size(678, 22);
            this.ErrorbuttonEdit.StyleController = this.layoutControl1;
            this.ErrorbuttonEdit.TabIndex = 3;
            this.ErrorbuttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ErrorbuttonEdit_ButtonClick);
            // 
            // CorrectosbuttonEdit
            // 
            this.CorrectosbuttonEdit.Location = new System.Drawing.Point(228, 53);
            this.CorrectosbuttonEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CorrectosbuttonEdit.MenuManager = this.RibbonControl;
            this.CorrectosbuttonEdit.Name = "CorrectosbuttonEdit";
            this.CorrectosbuttonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.CorrectosbuttonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.CorrectosbuttonEdit.Size = new System.Drawing.Size(678, 22);
            this.CorrectosbuttonEdit.StyleController = this.layoutControl1;
            this.CorrectosbuttonEdit.TabIndex = 2;
            this.CorrectosbuttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.CorrectosbuttonEdit_ButtonClick);
            // 
            // TxtbuttonEdit
            // 
            this.TxtbuttonEdit.Location = new System.Drawing.Point(228, 27);
            this.TxtbuttonEdit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TxtbuttonEdit.MenuManager = this.RibbonControl;
            this.TxtbuttonEdit.Name = "TxtbuttonEdit";
            this.TxtbuttonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.TxtbuttonEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.TxtbuttonEdit.Size = new System.Drawing.Size(678, 22);
            this.TxtbuttonEdit.StyleController = this.layoutControl1;
            this.TxtbuttonEdit.TabIndex = 0;
            this.TxtbuttonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.TxtbuttonEdit_ButtonClick);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem3,
            this.CompamylayoutCotrolItem});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(918, 114);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.TxtbuttonEdit;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 25);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 2, 2);
            this.layoutControlItem1.Size = new System.Drawing.Size(918, 26);
            this.layoutControlItem1.Text = "Directorio Entrada";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(213, 16);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.CorrectosbuttonEdit;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 51);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 2, 2);
            this.layoutControlItem2.Size = new System.Drawing.Size(918, 26);
            this.layoutControlItem2.Text = "Directorio Importados Correctamente";
            this.layoutControlItem2.TextSize = new System.Drawing.Size(213, 16);
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.ErrorbuttonEdit;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 77);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 2, 2);
            this.layoutControlItem3.Size = new System.Drawing.Size(918, 37);
            this.layoutControlItem3.Text = "Directorio Importados con Errores";
            this.layoutControlItem3.TextSize = new System.Drawing.Size(213, 16);
            // 
            // CompamylayoutCotrolItem
            // 
            this.CompamylayoutCotrolItem.Control = this.CompanyLabelControl;
            this.CompamylayoutCotrolItem.Location = new System.Drawing.Point(0, 0);
            this.CompamylayoutCotrolItem.Name = "CompamylayoutCotrolItem";
            this.CompamylayoutCotrolItem.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 2, 2, 6);
            this.CompamylayoutCotrolItem.Size = new System.Drawing.Size(918, 25);
            this.CompamylayoutCotrolItem.TextSize = new System.Drawing.Size(0, 0);
            this.CompamylayoutCotrolItem.TextVisible = false;
            // 
            // LayoutGridControl
            // 
            this.LayoutGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutGridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.LayoutGridControl.Location = new System.Drawing.Point(0, 118);
            this.LayoutGridControl.MainView = this.LayoutGridView;
            this.LayoutGridControl.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.LayoutGridControl.Name = "LayoutGridControl";
            this.LayoutGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.LayoutGridControl.Size = new System.Drawing.Size(922, 421);
            this.LayoutGridControl.TabIndex = 3;
            this.LayoutGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.LayoutGridView});
            // 
            // LayoutGridView
            // 
            this.LayoutGridView.AppearancePrint.Preview.ForeColor = System.Drawing.Color.Gray;
            this.LayoutGridView.AppearancePrint.Preview.Options.UseForeColor = true;
            this.LayoutGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.No,
            this.Version,
            this.RFCEmisor,
            this.OrigenComprobante,
            this.TipoComprobante,
            this.NoDocumentoPago,
            this.SeriePago,
            this.FolioPago,
            this.UUIDPago,
            this.ClaveProveedor,
            this.RFCProveedor,
            this.RazonSocialProveedor,
            this.FechaPago,
            this.FormaPago,
            this.Moneda,
            this.TipoCambio,
            this.MontoPago,
            this.FechaRegistro,
            this.SerieFactura,
            this.FolioFactura,
            this.UUIDFactura,
            this.FechaFacturacion,
            this.MonedaDR,
            this.TipoCambioDR,
            this.Parcialidad,
            this.ImporteFactura,
            this.ImportePagado,
            this.SaldoFactura,
            this.Departamento,
            this.ReferenciaERP,
            this.NombreArchivoOrigen,
            this.Comentarios,
            this.Errores,
            this.Observaciones,
            this.MetodoPagogridColumn,
            this.ObjetoImpDRGridColumn});
            this.LayoutGridView.DetailHeight = 431;
            this.LayoutGridView.GridControl = this.LayoutGridControl;
            this.LayoutGridView.GroupCount = 1;
            this.LayoutGridView.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Count, "ArchivoOrigen", null, "")});
            this.LayoutGridView.Name = "LayoutGridView";
            this.LayoutGridView.OptionsPrint.ExpandAllDetails = true;
            this.LayoutGridView.OptionsPrint.PrintDetails = true;
            this.LayoutGridView.OptionsPrint.PrintFooter = false;
            this.LayoutGridView.OptionsPrint.PrintPreview = true;
            this.LayoutGridView.OptionsView.AutoCalcPreviewLineCount = true;
            this.LayoutGridView.OptionsView.ColumnAutoWidth = false;
            this.LayoutGridView.OptionsView.ShowFooter = true;
            this.LayoutGridView.OptionsView.ShowPreview = true;
            this.LayoutGridView.PreviewFieldName = "Observaciones";
            this.LayoutGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.NombreArchivoOrigen, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.LayoutGridView.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView1_RowStyle);
            // 
            // No
            // 
            this.No.Caption = "No. de linea";
            this.No.FieldName = "No";
            this.No.MinWidth = 23;
            this.No.Name = "No";
            this.No.OptionsColumn.AllowEdit = false;
            this.No.OptionsColumn.ReadOnly = true;
            this.No.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Count, "No", "Total: {0}")});
            this.No.Visible = true;
            this.No.VisibleIndex = 0;
            this.No.Width = 87;
            // 
            // Version
            // 
            this.Version.Caption = "Versión";
            this.Version.FieldName = "Version";
            this.Version.MinWidth = 23;
            this.Version.Name = "Version";
            this.Version.OptionsColumn.AllowEdit = false;
            this.Version.OptionsColumn.ReadOnly = true;
            this.Version.Visible = true;
            this.Version.VisibleIndex = 1;
            this.Version.Width = 87;
            // 
            // RFCEmisor
            // 
            this.RFCEmisor.Caption = "RFC Emisor";
            this.RFCEmisor.FieldName = "RFCEmisor";
            this.RFCEmisor.MinWidth = 23;
            this.RFCEmisor.Name = "RFCEmisor";
            this.RFCEmisor.OptionsColumn.AllowEdit = false;
            this.RFCEmisor.OptionsColumn.ReadOnly = true;
            this.RFCEmisor.Visible = true;
            this.RFCEmisor.VisibleIndex = 2;
            this.RFCEmisor.Width = 87;
            // 
            // OrigenComprobante
            // 
            this.OrigenComprobante.Caption = "Origen Comprobante";
            this.OrigenComprobante.FieldName = "OrigenComprobante";
            this.OrigenComprobante.MinWidth = 23;
            this.OrigenComprobante.Name = "OrigenComprobante";
            this.OrigenComprobante.OptionsColumn.AllowEdit = false;
            this.OrigenComprobante.OptionsColumn.ReadOnly = true;
            this.OrigenComprobante.Visible = true;
            this.OrigenComprobante.VisibleIndex = 3;
            this.OrigenComprobante.Width = 87;
            // 
            // TipoComprobante
            // 
            this.TipoComprobante.Caption = "Tipo de Comprobante";
            this.TipoComprobante.FieldName = "TipoComprobante";
            this.TipoComprobante.MinWidth = 23;
            this.TipoComprobante.Name = "TipoComprobante";
            this.TipoComprobante.OptionsColumn.AllowEdit = false;
            this.TipoComprobante.OptionsColumn.ReadOnly = true;
            this.TipoComprobante.Visible = true;
            this.TipoComprobante.VisibleIndex = 4;
            this.TipoComprobante.Width = 87;
            // 
            // NoDocumentoPago
            // 
            this.NoDocumentoPago.Caption = "No. Documento de Pago";
            this.NoDocumentoPago.FieldName = "NoDocumentoPago";
            this.NoDocumentoPago.MinWidth = 23;
            this.NoDocumentoPago.Name = "NoDocumentoPago";
            this.NoDocumentoPago.OptionsColumn.AllowEdit = false;
            this.NoDocumentoPago.OptionsColumn.ReadOnly = true;
            this.NoDocumentoPago.Visible = true;
            this.NoDocumentoPago.VisibleIndex = 5;
            this.NoDocumentoPago.Width = 87;
            // 
            // SeriePago
            // 
            this.SeriePago.Caption = "Serie [Pago]";
            this.SeriePago.FieldName = "SeriePago";
            this.SeriePago.MinWidth = 23;
            this.SeriePago.Name = "SeriePago";
            this.SeriePago.OptionsColumn.AllowEdit = false;
            this.SeriePago.OptionsColumn.ReadOnly = true;
            this.SeriePago.Visible = true;
            this.SeriePago.VisibleIndex = 6;
            this.SeriePago.Width = 87;
            // 
            // FolioPago
            // 
            this.FolioPago.Caption = "Folio [Pago]";
            this.FolioPago.FieldName = "FolioPago";
            this.FolioPago.MinWidth = 23;
            this.FolioPago.Name = "FolioPago";
            this.FolioPago.OptionsColumn.AllowEdit = false;
            this.FolioPago.OptionsColumn.ReadOnly = true;
            this.FolioPago.Visible = true;
            this.FolioPago.VisibleIndex = 7;
            this.FolioPago.Width = 87;
            // 
            // UUIDPago
            // 
            this.UUIDPago.Caption = "UUID de Pago";
            this.UUIDPago.FieldName = "UUIDPago";
            this.UUIDPago.MinWidth = 23;
            this.UUIDPago.Name = "UUIDPago";
            this.UUIDPago.OptionsColumn.AllowEdit = false;
            this.UUIDPago.OptionsColumn.ReadOnly = true;
            this.UUIDPago.Visible = true;
            this.UUIDPago.VisibleIndex = 8;
            this.UUIDPago.Width = 87;
            // 
            // ClaveProveedor
            // 
            this.ClaveProveedor.Caption = "Clave [Proveedor]";
            this.ClaveProveedor.FieldName = "ClaveProveedor";
            this.ClaveProveedor.MinWidth = 23;
            this.ClaveProveedor.Name = "ClaveProveedor";
            this.ClaveProveedor.OptionsColumn.AllowEdit = false;
            this.ClaveProveedor.OptionsColumn.ReadOnly = true;
            this.ClaveProveedor.Visible = true;
            this.ClaveProveedor.VisibleIndex = 9;
            this.ClaveProveedor.Width = 87;
            // 
            // RFCProveedor
            // 
            this.RFCProveedor.Caption = "RFC [Proveedor]";
            this.RFCProveedor.FieldName = "RFCProveedor";
            this.RFCProveedor.MinWidth = 23;
            this.RFCProveedor.Name = "RFCProveedor";
            this.RFCProveedor.OptionsColumn.AllowEdit = false;
            this.RFCProveedor.OptionsColumn.ReadOnly = true;
            this.RFCProveedor.Visible = true;
            this.RFCProveedor.VisibleIndex = 10;
            this.RFCProveedor.Width = 87;
            // 
            // RazonSocialProveedor
            // 
            this.RazonSocialProveedor.Caption = "Razon Social [Proveedor]";
            this.RazonSocialProveedor.FieldName = "RazonSocialProveedor";
            this.RazonSocialProveedor.MinWidth = 23;
            this.RazonSocialProveedor.Name = "RazonSocialProveedor";
            this.RazonSocialProveedor.OptionsColumn.AllowEdit = false;
            this.RazonSocialProveedor.OptionsColumn.ReadOnly = true;
            this.RazonSocialProveedor.Visible = true;
            this.RazonSocialProveedor.VisibleIndex = 11;
            this.RazonSocialProveedor.Width = 87;
            // 
            // FechaPago
            // 
            this.FechaPago.Caption = "Fecha de Pago";
            this.FechaPago.FieldName = "FechaPago";
            this.FechaPago.MinWidth = 23;
            this.FechaPago.Name = "FechaPago";
            this.FechaPago.OptionsColumn.AllowEdit = false;
            this.FechaPago.OptionsColumn.ReadOnly = true;
            this.FechaPago.Visible = true;
            this.FechaPago.VisibleIndex = 12;
            this.FechaPago.Width = 87;
            // 
            // FormaPago
            // 
            this.FormaPago.Caption = "Forma de Pago";
            this.FormaPago.FieldName = "FormaPago";
            this.FormaPago.MinWidth = 23;
            this.FormaPago.Name = "FormaPago";
            this.FormaPago.OptionsColumn.AllowEdit = false;
            this.FormaPago.OptionsColumn.ReadOnly = true;
            this.FormaPago.Visible = true;
            this.FormaPago.VisibleIndex = 13;
            this.FormaPago.Width = 87;
            // 
            // Moneda
            // 
            this.Moneda.Caption = "Moneda";
            this.Moneda.FieldName = "Moneda";
            this.Moneda.MinWidth = 23;
            this.Moneda.Name = "Moneda";
            this.Moneda.OptionsColumn.AllowEdit = false;
            this.Moneda.OptionsColumn.ReadOnly = true;
            this.Moneda.Visible = true;
            this.Moneda.VisibleIndex = 14;
            this.Moneda.Width = 87;
            // 
            // TipoCambio
            // 
            this.TipoCambio.Caption = "Tipo de Cambio";
            this.TipoCambio.FieldName = "TipoCambio";
            this.TipoCambio.MinWidth = 23;
            this.TipoCambio.Name = "TipoCambio";
            this.TipoCambio.OptionsColumn.AllowEdit = false;
            this.TipoCambio.OptionsColumn.ReadOnly = true;
            this.TipoCambio.Visible = true;
            this.TipoCambio.VisibleIndex = 15;
            this.TipoCambio.Width = 87;
            // 
            // MontoPago
            // 
            this.MontoPago.Caption = "Monto del Pago";
            this.MontoPago.FieldName = "MontoPago";
            this.MontoPago.MinWidth = 23;
            this.MontoPago.Name = "MontoPago";
            this.MontoPago.OptionsColumn.AllowEdit = false;
            this.MontoPago.OptionsColumn.ReadOnly = true;
            this.MontoPago.Visible = true;
            this.MontoPago.VisibleIndex = 16;
            this.MontoPago.Width = 87;
            // 
            // FechaRegistro
            // 
            this.FechaRegistro.Caption = "Fecha Registro";
            this.FechaRegistro.FieldName = "FechaRegistro";
            this.FechaRegistro.MinWidth = 23;
            this.FechaRegistro.Name = "FechaRegistro";
            this.FechaRegistro.OptionsColumn.AllowEdit = false;
            this.FechaRegistro.OptionsColumn.ReadOnly = true;
            this.FechaRegistro.Visible = true;
            this.FechaRegistro.VisibleIndex = 17;
            this.FechaRegistro.Width = 87;
            // 
            // SerieFactura
            // 
            this.SerieFactura.Caption = "Serie [Factura]";
            this.SerieFactura.FieldName = "SerieFactura";
            this.SerieFactura.MinWidth = 23;
            this.SerieFactura.Name = "SerieFactura";
            this.SerieFactura.OptionsColumn.AllowEdit = false;
            this.SerieFactura.OptionsColumn.ReadOnly = true;
            this.SerieFactura.Visible = true;
            this.SerieFactura.VisibleIndex = 18;
            this.SerieFactura.Width = 87;
            // 
            // FolioFactura
            // 
            this.FolioFactura.Caption = "Folio [Factura]";
            this.FolioFactura.FieldName = "FolioFactura";
            this.FolioFactura.MinWidth = 23;
            this.FolioFactura.Name = "FolioFactura";
            this.FolioFactura.OptionsColumn.AllowEdit = false;
            this.FolioFactura.OptionsColumn.ReadOnly = true;
            this.FolioFactura.Visible = true;
            this.FolioFactura.VisibleIndex = 19;
            this.FolioFactura.Width = 87;
            // 
            // UUIDFactura
            // 
            this.UUIDFactura.Caption = "UUID [Factura]";
            this.UUIDFactura.FieldName = "UUIDFactura";
            this.UUIDFactura.MinWidth = 23;
            this.UUIDFactura.Name = "UUIDFactura";
            this.UUIDFactura.OptionsColumn.AllowEdit = false;
            this.UUIDFactura.OptionsColumn.ReadOnly = true;
            this.UUIDFactura.Visible = true;
            this.UUIDFactura.VisibleIndex = 20;
            this.UUIDFactura.Width = 87;
            // 
            // FechaFacturacion
            // 
            this.FechaFacturacion.Caption = "Fecha [Facturacion]";
            this.FechaFacturacion.FieldName = "FechaFacturacion";
            this.FechaFacturacion.MinWidth = 23;
            this.FechaFacturacion.Name = "FechaFacturacion";
            this.FechaFacturacion.OptionsColumn.AllowEdit = false;
            this.FechaFacturacion.OptionsColumn.ReadOnly = true;
            this.FechaFacturacion.Visible = true;
            this.FechaFacturacion.VisibleIndex = 21;
            this.FechaFacturacion.Width = 87;
            // 
            // MonedaDR
            // 
            this.MonedaDR.Caption = "Moneda DR";
            this.MonedaDR.FieldName = "MonedaDR";
            this.MonedaDR.MinWidth = 23;
            this.MonedaDR.Name = "MonedaDR";
            this.MonedaDR.OptionsColumn.AllowEdit = false;
            this.MonedaDR.OptionsColumn.ReadOnly = true;
            this.MonedaDR.Visible = true;
            this.MonedaDR.VisibleIndex = 22;
            this.MonedaDR.Width = 87;
            // 
            // TipoCambioDR
            // 
            this.TipoCambioDR.Caption = "Tipo de Cambio DR";
            this.TipoCambioDR.FieldName = "TipoCambioDR";
            this.TipoCambioDR.MinWidth = 23;
            this.TipoCambioDR.Name = "TipoCambioDR";
            this.TipoCambioDR.OptionsColumn.AllowEdit = false;
            this.TipoCambioDR.OptionsColumn.ReadOnly = true;
            this.TipoCambioDR.Visible = true;
            this.TipoCambioDR.VisibleIndex = 23;
            this.TipoCambioDR.Width = 87;
            // 
            // Parcialidad
            // 
            this.Parcialidad.Caption = "Parcialidad";
            this.Parcialidad.FieldName = "Parcialidad";
            this.Parcialidad.MinWidth = 23;
            this.Parcialidad.Name = "Parcialidad";
            this.Parcialidad.OptionsColumn.AllowEdit = false;
            this.Parcialidad.OptionsColumn.ReadOnly = true;
            this.Parcialidad.Visible = true;
            this.Parcialidad.VisibleIndex = 24;
            this.Parcialidad.Width = 87;
            // 
            // ImporteFactura
            // 
            this.ImporteFactura.Caption = "Importe Factura";
            this.ImporteFactura.FieldName = "ImporteFactura";
            this.ImporteFactura.MinWidth = 23;
            this.ImporteFactura.Name = "ImporteFactura";
            this.ImporteFactura.OptionsColumn.AllowEdit = false;
            this.ImporteFactura.OptionsColumn.ReadOnly = true;
            this.ImporteFactura.Visible = true;
            this.ImporteFactura.VisibleIndex = 25;
            this.ImporteFactura.Width = 87;
            // 
            // ImportePagado
            // 
            this.ImportePagado.Caption = "Importe Pagado";
            this.ImportePagado.FieldName = "ImportePagado";
            this.ImportePagado.MinWidth = 23;
            this.ImportePagado.Name = "ImportePagado";
            this.ImportePagado.OptionsColumn.AllowEdit = false;
            this.ImportePagado.OptionsColumn.ReadOnly = true;
            this.ImportePagado.Visible = true;
            this.ImportePagado.VisibleIndex = 26;
            this.ImportePagado.Width = 87;
            // 
            // SaldoFactura
            // 
            this.SaldoFactura.Caption = "Saldo Factura";
            this.SaldoFactura.FieldName = "SaldoFactura";
            this.SaldoFactura.MinWidth = 23;
            this.SaldoFactura.Name = "SaldoFactura";
            this.SaldoFactura.OptionsColumn.AllowEdit = false;
            this.SaldoFactura.OptionsColumn.ReadOnly = true;
            this.SaldoFactura.Visible = true;
            this.SaldoFactura.VisibleIndex = 27;
            this.SaldoFactura.Width = 87;
            // 
            // Departamento
            // 
            this.Departamento.Caption = "Departamento";
            this.Departamento.FieldName = "Departamento";
            this.Departamento.MinWidth = 23;
            this.Departamento.Name = "Departamento";
            this.Departamento.OptionsColumn.AllowEdit = false;
            this.Departamento.OptionsColumn.ReadOnly = true;
            this.Departamento.Visible = true;
            this.Departamento.VisibleIndex = 28;
            this.Departamento.Width = 87;
            // 
            // ReferenciaERP
            // 
            this.ReferenciaERP.Caption = "Referencia ERP";
            this.ReferenciaERP.FieldName = "ReferenciaERP";
            this.ReferenciaERP.MinWidth = 23;
            this.ReferenciaERP.Name = "ReferenciaERP";
            this.ReferenciaERP.OptionsColumn.AllowEdit = false;
            this.ReferenciaERP.OptionsColumn.ReadOnly = true;
            this.ReferenciaERP.Visible = true;
            this.ReferenciaERP.VisibleIndex = 29;
            this.ReferenciaERP.Width = 87;
            // 
            // NombreArchivoOrigen
            // 
            this.NombreArchivoOrigen.Caption = "Archivo de Origen";
            this.NombreArchivoOrigen.FieldName = "NombreArchivoOrigen";
            this.NombreArchivoOrigen.MinWidth = 23;
            this.NombreArchivoOrigen.Name = "NombreArchivoOrigen";
            this.NombreArchivoOrigen.OptionsColumn.AllowEdit = false;
            this.NombreArchivoOrigen.OptionsColumn.ReadOnly = true;
            this.NombreArchivoOrigen.Visible = true;
            this.NombreArchivoOrigen.VisibleIndex = 5;
            this.NombreArchivoOrigen.Width = 87;
            // 
            // Comentarios
            // 
            this.Comentarios.Caption = "Comentarios";
            this.Comentarios.FieldName = "Comentarios";
            this.Comentarios.MinWidth = 23;
            this.Comentarios.Name = "Comentarios";
            this.Comentarios.OptionsColumn.AllowEdit = false;
            this.Comentarios.OptionsColumn.ReadOnly = true;
            this.Comentarios.Width = 87;
            // 
            // Errores
            // 
            this.Errores.Caption = "Errores";
            this.Errores.FieldName = "Errores";
            this.Errores.MinWidth = 23;
            this.Errores.Name = "Errores";
            this.Errores.OptionsColumn.AllowEdit = false;
            this.Errores.OptionsColumn.ReadOnly = true;
            this.Errores.Width = 87;
            // 
            // Observaciones
            // 
            this.Observaciones.Caption = "Observaciones";
            this.Observaciones.FieldName = "Observaciones";
            this.Observaciones.MinWidth = 23;
            this.Observaciones.Name = "Observaciones";
            this.Observaciones.OptionsColumn.AllowEdit = false;
            this.Observaciones.OptionsColumn.ReadOnly = true;
            this.Observaciones.Width = 87;
            // 
            // MetodoPagogridColumn
            // 
            this.MetodoPagogridColumn.Caption = "Metodo de Pago";
            this.MetodoPagogridColumn.FieldName = "MetodoPago";
            this.MetodoPagogridColumn.MinWidth = 23;
            this.MetodoPagogridColumn.Name = "MetodoPagogridColumn";
            this.MetodoPagogridColumn.OptionsColumn.AllowEdit = false;
            this.MetodoPagogridColumn.OptionsColumn.ReadOnly = true;
            this.MetodoPagogridColumn.Visible = true;
            this.MetodoPagogridColumn.VisibleIndex = 30;
            this.MetodoPagogridColumn.Width = 87;
            // 
            // ObjetoImpDRGridColumn
            // 
            this.ObjetoImpDRGridColumn.Caption = "ObjetoImpDR";
            this.ObjetoImpDRGridColumn.FieldName = "ObjetoImpDR";
            this.ObjetoImpDRGridColumn.MinWidth = 25;
            this.ObjetoImpDRGridColumn.Name = "ObjetoImpDRGridColumn";
            this.ObjetoImpDRGridColumn.Visible = true;
            this.ObjetoImpDRGridColumn.VisibleIndex = 31;
            this.ObjetoImpDRGridColumn.Width = 87;
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style15;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // splash
            // 
            this.splash.ClosingDelay = 500;
            // 
            // xERP120010
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(922, 736);
            this.DescripcionFormulario = "Formulario para la carga de los registros del Layout de pago. ";
            this.FechaCreacionFormulario = new System.DateTime(2018, 12, 24, 0, 0, 0, 0);
            this.FechaModificacionFormulario = new System.DateTime(2019, 10, 29, 11, 56, 0, 0);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("xERP120010.IconOptions.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.Name = "xERP120010";
            this.ProgramadorAutor = "Carlos Ejemplo";
            this.ProgramadorUltimaModificación = "Carlos Ejemplo";
            this.Text = "Importacion de Archivos";
            this.Load += new System.EventHandler(this.xERP120010_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ClientPanel)).EndInit();
            this.ClientPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.GeneralSmallImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RepositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ErrorbuttonEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CorrectosbuttonEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TxtbuttonEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompamylayoutCotrolItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
