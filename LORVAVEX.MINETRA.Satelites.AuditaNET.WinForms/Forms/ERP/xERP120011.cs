/*
 * Loads ERP payment layout files into a grid, imports them into the database in bulk, reconciles
 * the payments, and can export the grid or write a text file of payments not issued. Loading and
 * importing run off the UI thread: Cargar hands LoadFiles to CallBack.RunMethod, and Importar runs
 * ImportData through Task.Run. Both read the tables held by LoadPagosERP, so a load has to come
 * before an import. Progress is reported with CallBack.FireEvent using step names that
 * CallBack_GralCallBack switches on to show or hide the splash, bind the grid, reset bEnableEvents
 * and, when IsAutomatic is set, close the form.
 */
using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.Export;
using System.Threading;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core;
using DevExpress.XtraEditors.Controls;
using System.Threading.Tasks;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    public partial class xERP120011 : eBookGeneralRibbonForm
    {
        #region Global Parameters
        /// <summary>
        /// Created in LoadConfig and used again by the settings button to re-read the first
        /// configuration record after the settings dialog closes.
        /// </summary>
        CLS_ConfigERP_BAL ConfigBAL;
        /// <summary>
        /// First configuration record, which supplies the three folder paths shown in the edits. It
        /// may be null, and every new CLS_PagosERP receives whatever value it holds at that moment.
        /// </summary>
        CLS_ConfigERPInfo ConfigInfo;
        #endregion

        #region Global Information
        CLS_CompaniaBAL CompanyBAL;
        /// <summary>
        /// Its Rfc is compared with the first layout row's RFCEmisor to choose tipo: a match gives
        /// "P" and anything else gives "C". It also feeds the company label.
        /// </summary>
        CLS_CompaniaInfo CompanyInfo;
        #endregion

        #region User Controls

        /// <summary>
        /// Created in Load before anything can start background work. Every FireEvent step sent
        /// through it ends up in CallBack_GralCallBack, which this form subscribes to GralCallBack.
        /// </summary>
        CLS_BackgroundCallBack CallBack;
        CTRL_LoadingSplash LoadingSplash;

        #endregion

        #region BusinessClasses


        #endregion

        #region EntityLayer Classes

        /// <summary>
        /// Rebuilt on every load click. It holds dtLayoutPagos, dtEmpresas and resultInfo, and the
        /// import methods read them from here. It stays null until the first load, unless
        /// GenerateReportNoCRP creates it.
        /// </summary>
        CLS_PagosERP LoadPagosERP;
        /// <summary>
        /// Created in Load with the shared callback. ConciliaAuto replaces it with a fresh instance
        /// that has no callback set, and ImportarDatosMultiempresa declares a local of the same
        /// name that hides this field.
        /// </summary>
        private CLS_PagosERP_BAL PagosERPBAL;
        /// <summary>
        /// The caller must set these public flags before the form loads, because Load reads them.
        /// In automatic mode Load clicks Cargar itself, message boxes are skipped, and the ERROR
        /// and FINISHEDALL steps close the form.
        /// </summary>
        public bool IsAutomatic = false;
        /// <summary>
        /// When true, the FINISHEDALL step writes the grid to an .xls log via SaveLogToFile.
        /// </summary>
        public bool SaveLog = false;
        public bool Multiempresa = false;
        /// <summary>
        /// Makes the hidden Pagos No Emitidos button visible. It also adds a no-issued report for
        /// each company during a multi-company import and is passed to ConciliarPagos in
        /// ConciliaAuto.
        /// </summary>
        public bool SavePaymentsNotIssued { get; set; }
        /// <summary>
        /// Shared payment kind that several methods overwrite, so the last writer wins.
        /// ImportarDatos sets it from the OrigenComprobante text; the multi-company import and the
        /// no-issued report set it to "P" or "C" by RFC.
        /// </summary>
        public string tipo { get; set; }
        /// <summary>
        /// ConciliaClientes and ConciliaProveedores are read only by ConciliaAuto, and each one
        /// gates its own reconciliation pass.
        /// </summary>
        public bool ConciliaClientes;
        public bool ConciliaProveedores;
        /// <summary>
        /// In automatic mode, once every file has been processed, a true value runs ConciliaAuto
        /// once.
        /// </summary>
        public bool SaveResult { get; set; }

        #endregion

        public xERP120011()
        {
            // Builds the controls and wires the handlers. The public flags keep their defaults
            // until the caller sets them.
            InitializeComponent();
        }

        #region Extended

 

        #endregion

        #region Form Event's

        /// <summary>
        /// The order matters here. LoadConfig fills the paths and company data, and CallBack and
        /// PagosERPBAL must exist before Cargar is clicked. If LoadConfig throws, the remaining
        /// steps are skipped, so CallBack and PagosERPBAL stay null and the error is shown in a
        /// message box.
        /// </summary>
        private void xERP120010_Load(object sender, EventArgs e)
        {
            try
            {
                FormNameBarStaticItem.Caption = this.Name;
                LoadConfig();

                CallBack = new CLS_BackgroundCallBack();
                CallBack.GralCallBack += new EventHandler<CLS_BackgroundResponse>(CallBack_GralCallBack);

                LoadingSplash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.LoadingOnCenter);
                PagosERPBAL = new CLS_PagosERP_BAL();
                PagosERPBAL.CallBack = CallBack;

                // The designer sets this button's visibility to Never, so it only appears when the
                // caller asked for not-issued payments.
                if(SavePaymentsNotIssued)
                {
                    NoCRPBarButtonItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
                }

                if (IsAutomatic)
                {
                    // PerformClick runs the Cargar handler synchronously on the UI thread. That
                    // handler starts the background load, and the automatic run continues from
                    // there.
                    this.CargarbarButtonItem.PerformClick();
                }
            }
            catch (Exception Error)
            {
                MessageBox.Show(string.Format("xERP120010_Load: {0}", Error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #endregion
 
        #region Control's Events

        private void CargarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Each load starts from a fresh CLS_PagosERP that carries the current flags,
                // configuration, company and callback, so nothing from a previous load remains.
                LoadPagosERP = new CLS_PagosERP() { EsMultiempresa = this.Multiempresa, ConfigInfo = ConfigInfo, CompanyInfo = CompanyInfo, CallBack = CallBack };
                LayoutGridControl.DataSource = null;
                // The folder text is read here on the UI thread, and only the resulting string is
                // captured by the worker thread.
                string filesPath = TxtbuttonEdit.Text;

                CallBack.RunMethod(new Thread(() =>
                {
                    LoadFiles(filesPath);
                }));
            }
            catch (Exception Error)
            {
                MessageBox.Show(string.Format("CargarbarButtonItem_ItemClick: {0}", Error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Loads files the user picks instead of a whole folder. The grid is cleared before the
        /// dialog opens, so cancelling leaves it empty.
        /// </summary>
        private void LoadFileBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            try
            {
                LayoutGridControl.DataSource = null;
                // The result is joined with "|" below, so it is a collection of selected paths.
                // Picking a.txt and b.xlsx gives "a.txt|b.xlsx" with IsFile true.
                var FilePath = CLS_FileAccess.PerformOpenFileDialog("Cargar archivos", "Archivo txt (*.txt)|*.txt|Archivo Excel (*.xls,*.xlsx)|*.xls;*.xlsx", ".txt", true);
                if (FilePath != null && FilePath.Length > 0)
                {
                    LoadPagosERP = new CLS_PagosERP()
                    {
                        EsMultiempresa = this.Multiempresa,
                        ConfigInfo = ConfigInfo,
                        CompanyInfo = CompanyInfo,
                        CallBack = CallBack
                    };
                    LayoutGridControl.DataSource = null;
                    string filesPath = TxtbuttonEdit.Text;

                    CallBack.RunMethod(new Thread(() =>
                    {
                        // This calls LoadPagosERP.LoadFiles directly rather than this form's
                        // LoadFiles. The Multiempresa and automatic branches are not taken, and
                        // the form's FINISHEDALL step is not fired from here.
                        LoadPagosERP.LoadFiles(string.Join("|", FilePath), true);
                    }));
                }
            }
            catch (Exception Error)
            {
                MessageBox.Show(string.Format("ImportarbarButtonItem_ItemClick: {0}", Error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// bEnableEvents blocks a second click while an import is running. ImportData reports its
        /// own failures as ERROR steps instead of throwing, so the catch below only sees faults
        /// from Task.Run itself.
        /// </summary>
        private async void ImportarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                try
                {
                    await Task.Run(() =>
                    {
                        ImportData();
                    });
                }
                catch (Exception Error)
                {
                    MessageBox.Show(string.Format("ImportarbarButtonItem_ItemClick: {0}", Error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    // Runs after the awaited task finishes, including when ImportData returns
                    // early because the user declined to import a file with errors.
                    this.bEnableEvents = true;
                 
                }
            }
        }

        private void NoCRPBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The no-issued report fires its own BEGIN and FINISHED steps, so the splash is
                // driven from inside GenerateReportNoCRP.
                CallBack.RunMethod(new Thread(() =>
                {
                    GenerateReportNoCRP();
                }));
            }
            catch (Exception Error)
            {
                throw new Exception(string.Format("NoCRPBarButtonItem_ItemClick: {0}", Error.Message));
            }
        }

        /// <summary>
        /// Exports whatever the grid currently shows. The save dialog offers only .xlsx, which
        /// decides the branch taken in ExportToExceltoPdf.
        /// </summary>
        private void ExcelBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (this.bEnableEvents)
                {
                    this.bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    using (SaveFileDialog savefile = new SaveFileDialog())
                    {
                        savefile.Filter = "Excel (2010) (.xlsx)|*.xlsx";

                        // Any result other than Cancel is treated as a confirmed file name.
                        if (savefile.ShowDialog() != DialogResult.Cancel)
                        {
                            ExportToExceltoPdf(savefile.FileName, LayoutGridView, LayoutGridControl, false);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(String.Format("ExportarbarButtonItem_ItemClick: {0}", error.Message));
            }
            finally
            {
                this.bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        private void SettingbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (this.bEnableEvents)
            {
                try
                {
                    this.bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    // The settings dialog is modal, so the configuration is re-read only after it
                    // closes. If no record exists, ConfigInfo becomes null and the edits keep
                    // their previous text.
                    xERP110010 f = new xERP110010();
                    f.ShowDialog();

                    ConfigInfo = ConfigBAL.GetEntityObjectTopOne();
                    if (ConfigInfo != null)
                    {
                        TxtbuttonEdit.Text = ConfigInfo.TxtPath;
                        CorrectosbuttonEdit.Text = ConfigInfo.ExitososPath;
                        ErrorbuttonEdit.Text = ConfigInfo.ErroresPath;
                    }
                }
                catch (Exception error)
                {
                    MessageBox.Show(String.Format("SettingbarButtonItem_ItemClick: {0}", error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// The three folder pickers share folderBrowserDialog1, so each one opens at the folder
        /// picked last. A pick changes only the edit text and does not update ConfigInfo.
        /// </summary>
        private void TxtbuttonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        // Cargar reads this text as the input folder for the next load.
                        TxtbuttonEdit.Text = folderBrowserDialog1.SelectedPath;
                    }
                }
                catch (Exception error)
                {
                    MessageBox.Show(String.Format("TxtbuttonEdit_ButtonClick: {0}", error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void CorrectosbuttonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        CorrectosbuttonEdit.Text = folderBrowserDialog1.SelectedPath;
                    }
                }
                catch (Exception error)
                {
                    MessageBox.Show(string.Format("CorrectosbuttonEdit_ButtonClick: {0}", error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void ErrorbuttonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (this.bEnableEvents)
            {
                this.bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;

                try
                {
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        ErrorbuttonEdit.Text = folderBrowserDialog1.SelectedPath;
                    }
                }
                catch (Exception error)
                {
                    MessageBox.Show(string.Format("ErrorbuttonEdit_ButtonClick: {0}", error.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Colours each row by the HasError and Observaciones values read from the bound table, not
        /// from grid columns.
        /// </summary>
        private void gridView1_RowStyle(object sender, RowStyleEventArgs e)
        {
            var incompleted = Convert.ToBoolean(LayoutGridView.GetRowCellValue(e.RowHandle, "HasError"));
            var obs = Convert.ToString(LayoutGridView.GetRowCellValue(e.RowHandle, "Observaciones"));

            // A row with an error whose Observaciones is exactly "Valores incompletos" turns red,
            // and a row with any other error turns yellow. With HasError false the row keeps the
            // default colour whatever the observation says.
            if (incompleted && obs == "Valores incompletos")
                e.Appearance.BackColor = Color.Red;
            else if (incompleted && obs != "Valores incompletos")
                e.Appearance.BackColor = Color.Yellow;

            // HighPriority keeps this background over the grid's other row appearances.
            e.HighPriority = true;   //For Highest Priority Color  
            e.HighPriority = true;
        }

        #endregion

        #region Form Method's

        /// <summary>
        /// Called only from Load. Errors are rethrown with a "LoadConfig:" prefix so Load can show
        /// them.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                ConfigBAL = new CLS_ConfigERP_BAL();
                ConfigInfo = ConfigBAL.GetEntityObjectTopOne();
                if (ConfigInfo != null)
                {
                    TxtbuttonEdit.Text = ConfigInfo.TxtPath;
                    CorrectosbuttonEdit.Text = ConfigInfo.ExitososPath;
                    ErrorbuttonEdit.Text = ConfigInfo.ErroresPath;
                }

                CompanyBAL = new CLS_CompaniaBAL();
                CompanyInfo = CompanyBAL.GetCompaniaInfo();
                // The label shows the company RFC and the project name separated by " - ".
                CompanyLabelControl.Text = string.Format("{0} - {1}", CompanyInfo.Rfc, GLOBAL.CONFIG.ProjectName);
            }
            catch (Exception Error)
            {
                throw new Exception(string.Format("LoadConfig: {0}", Error.Message));
            }
        }

        /// <summary>
        /// Single-company import. It runs on the Task.Run thread called from ImportData, and its
        /// exceptions are rethrown with a prefix so ImportData turns them into an ERROR step.
        /// </summary>
        private void ImportarDatos()
        {
            try
            {
                // The payment kind comes from the first row only: " p " trims and upper-cases to
                // "P". An empty table throws on Rows[0], and that error ends up as an ERROR step.
                tipo = LoadPagosERP.dtLayoutPagos.Rows[0]["OrigenComprobante"].ToString().Trim().ToUpper();

                // The bulk import returns the count that is later shown as "Importados". The files
                // are moved only after that call succeeds.
                var ImportType = PagosERPBAL.ImportBulkERP(LoadPagosERP.dtLayoutPagos, tipo);
                LoadPagosERP.MoverArchivos();
                // In automatic mode reconciliation is skipped here, and LoadFiles runs
                // ConciliaAuto once after all files when SaveResult is set.
                if (!IsAutomatic)
                {
                    CLS_PagoConciliado_BAL PagosConciliadoBAL = new CLS_PagoConciliado_BAL()
                    {
                        CallBack = CallBack,
                    };

                    PagosConciliadoBAL.ConciliarPagos("", "", tipo, "", "0",false);
                    

                    MessageBox.Show(string.Format("Proceso finalizado {0}Importados: {1}", Environment.NewLine, ImportType), "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
       
                    generateReport();
                }
            }
            catch (Exception Error)
            {
                throw new Exception(string.Format("ImportarDatos: {0}", Error.Message));
            }
        }
        /// <summary>
        /// Automatic reconciliation after every file has been imported. Providers are reconciled
        /// with "P" and clients with "C", each only when its flag is set. The splash text changes
        /// for both passes even when a flag is off.
        /// </summary>
        private void ConciliaAuto()
        {
            try
            {
                CLS_PagoConciliado_BAL PagosConciliadoBAL = new CLS_PagoConciliado_BAL()
                {
                    CallBack = CallBack,
                };
                // This replaces the field created in Load with an instance that has no callback
                // assigned.
                PagosERPBAL = new CLS_PagosERP_BAL();

                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Verificando Pagos",
                    MssgDet = "Conciliando Proveedores"
                }); if (ConciliaProveedores)
                {
                    PagosConciliadoBAL.ConciliarPagos("", "", "P", "", "0", SavePaymentsNotIssued);
                }
                
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Verificando Pagos",
                    MssgDet = "Conciliando Clientes"
                });                
                
                if (ConciliaClientes)
                {
                    PagosConciliadoBAL.ConciliarPagos("", "", "C", "", "0", SavePaymentsNotIssued);
                }
            }
            catch (Exception Error)
            {
                throw new Exception(string.Format("ImportarDatos: {0}", Error.Message));
            }
        }
        /// <summary>
        /// Multi-company import. Rows are split by emitter RFC, and each company is imported under
        /// its own project. The project that was current on entry is restored in finally, even
        /// after an error.
        /// </summary>
        private void ImportarDatosMultiempresa()
        { var currentproject = GLOBAL.CONFIG.ProjectCode;
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "BEGIN"
                });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",

                });
                // The kind is decided once from the first row and then used for every company. If
                // the company's RFC equals the first row's RFCEmisor the kind is "P", otherwise
                // "C".
                if (CompanyInfo.Rfc.ToUpper().Trim() ==
                    LoadPagosERP.dtLayoutPagos.Rows[0]["RFCEmisor"].ToString().Trim().ToUpper())
                {
                    //Pagos de proveedores
                    tipo = "P";

                }
                else
                {
                    tipo = "C";
                }

                CLS_PagosERP_BAL PagosERPBAL;
                int countimported = 0;
                foreach (DataRow companyrow in LoadPagosERP.dtEmpresas.Rows)
                {
                    // Company rows with a null or empty RFC are skipped entirely, and no project
                    // switch is made for them.
                    if (companyrow["RFC"] != DBNull.Value && !string.IsNullOrEmpty(companyrow["RFC"].ToString()))
                    {
                        // The project has to be switched before the bulk import so that each
                        // company's rows go to that company's project.
                        LoadPagosERP.VerifySelectProject(companyrow["Proyecto"].ToString());
                        PagosERPBAL = new CLS_PagosERP_BAL();

                        // The filter keeps only this company's layout rows. A company with no
                        // matching rows imports nothing and is not reconciled.
                        var OrderRows = LoadPagosERP.dtLayoutPagos
                            .Select(String.Format("RFCEMISOR = '{0}'", companyrow["RFC"]));
                        if (OrderRows != null && OrderRows.Length > 0)
                        {
                            var ImportType = PagosERPBAL.ImportBulkERP(OrderRows.CopyToDataTable(), tipo);
                            // Counts add up across companies: if two companies return 10 and 5,
                            // the final message reports 15.
                            countimported += ImportType;
                            CLS_PagoConciliado_BAL PagosConciliadoBAL = new CLS_PagoConciliado_BAL()
                            {
                                CallBack = CallBack,
                            };
                            PagosConciliadoBAL.ConciliarPagos("", "", tipo, "", "0", false);
                            if (SavePaymentsNotIssued)
                            {
                                // The no-issued report fires BEGIN and FINISHED itself, so the
                                // splash is shown and hidden once for each company during the
                                // loop.
                                GenerateReportNoCRP();
                            }


                        }
                    }
                }
                // Files are moved once, after every company has been processed, and not after each
                // one.
                LoadPagosERP.MoverArchivos();
                var mensaje = string.Format("Proceso finalizado {0}Importados: {1}", Environment.NewLine, countimported);
                if (!IsAutomatic)
                {
                    MessageBox.Show(mensaje, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "FINISHED",
                    MssgGral = mensaje
                });
            }
            catch (Exception Error)
            {
                throw new Exception(string.Format("ImportarDatosMultiempresa: {0}", Error.Message));
            }
            finally
            {
                LoadPagosERP.VerifySelectProject(currentproject);
            }
        }

        /// <summary>
        /// Entry point for importing whatever the last load left in LoadPagosERP. Every exception
        /// is turned into an ERROR step, so callers never see one.
        /// </summary>
        private void ImportData()
        {
            try
            {
                if (LoadPagosERP.dtLayoutPagos != null)
                {
                    // The file loaded with errors. In interactive mode the user can answer No,
                    // which returns without firing any step. Automatic mode always continues.
                    if (LoadPagosERP.resultInfo.ErrorLoad)
                    {
                        var message = $"Se Detectaron errores en el archivo los cuales se importarán,{Environment.NewLine}pero no se visualizarán en el reporte hasta corregirlos.{Environment.NewLine}¿Desea Continuar?";
                        if (!this.IsAutomatic && MessageBox.Show(message, "Errores Detectados", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                        {
                            return;
                        }

                    }


                    // The multi-company path needs both the Multiempresa flag and at least one
                    // company row. Otherwise the single-company import runs.
                    if (LoadPagosERP.dtEmpresas != null && LoadPagosERP.dtEmpresas.Rows.Count > 0 && this.Multiempresa)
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
                    // With nothing loaded, the FINISHED step shows a message telling the user to
                    // load data first.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "FINISHED",
                        MssgGral = "Tabla sin registros favor de cargar primero los datos"
                    });
                }
            }
            catch (Exception Error)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("ImportData: {0}", Error.Message)
                });
            }
        }

        /// <summary>
        /// Runs on the callback thread started by Cargar. It takes one of three branches, and in
        /// every case finally fires FINISHEDALL.
        /// </summary>
        public void LoadFiles(string filesPath, bool IsFile = false)
        {
            try
            {
                if (this.Multiempresa)
                {

                    // When dtEmpresas is null or empty, nothing is loaded in multi-company mode,
                    // and only FINISHEDALL follows.
                    if (LoadPagosERP.dtEmpresas != null && LoadPagosERP.dtEmpresas.Rows.Count > 0)
                    {
                        LoadPagosERP.CargarDatosMultiempresa(filesPath, IsFile);
                    }
                }
                else if (this.IsAutomatic)
                {

                    // A missing folder is not an error. No files are processed, but ConciliaAuto
                    // and the FINISHED step still run.
                    if (Directory.Exists(filesPath))
                    {

                        var directoryinfo = new DirectoryInfo(filesPath);

                        // Text files are processed oldest-first by last write time, and each file
                        // is loaded and imported before the next one is read.
                        var fileOrderPagos = from files in directoryinfo.GetFiles("*.txt")
                                             orderby files.LastWriteTime
                                             select files;


                        foreach (var file in fileOrderPagos)
                        {
                            // Zero-length files are skipped.
                            if (new FileInfo(file.FullName).Length > 0)
                            {

                                LoadPagosERP.CargarDatosAuto(file.FullName,file.Name);
                                // ImportData reports failures as ERROR steps instead of throwing,
                                // so one bad file does not stop the loop over the remaining files.
                                ImportData();
                            }

                        }

                        // With the "*.xls" pattern, GetFiles also returns .xlsx files, because a
                        // three-letter extension pattern matches longer extensions that start with
                        // it. Spreadsheets are processed after all the text files.
                        var fileOrderfacturas = from files in directoryinfo.GetFiles("*.xls")
                                                orderby files.LastWriteTime
                                                select files;

                        foreach (var file in fileOrderfacturas)
                        {
                            if (new FileInfo(file.FullName).Length > 0)
                            {

                                LoadPagosERP.CargarDatosAuto(file.FullName, file.Name);
                                ImportData();
                            }
                        }

                    }
                    if(SaveResult)
                    {
                        ConciliaAuto();
                    }
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "FINISHED",
                        MssgGral = "Archivo(s) cargados(s) correctamente."
                    });
                }
                else
                {
                    // Interactive load only reads the data. Importing waits for the Importar
                    // button.
                    LoadPagosERP.CargarDatos(filesPath, IsFile);
                }
            }
            catch (Exception Error)
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "ERROR",
                    MssgError = string.Format("LoadFiles: {0}", Error.Message)
                });
            }
            finally
            {
                // FINISHEDALL carries no message, so in interactive mode it only hides the splash
                // and re-enables events. In automatic mode it closes the form and, when SaveLog is
                // set, first writes the log.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "FINISHEDALL"
                });
            }
        }

        /// <summary>
        /// Asks whether to generate a report. Any exception is swallowed, so a report failure never
        /// turns a finished import into an error.
        /// </summary>
        private void generateReport()
        {
            try
            {

                var answer = MessageBox.Show("¿Generar Reporte?", "Informacion", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (DialogResult.Yes == answer)
                {
                    // Applies the same rule used to choose tipo: a company RFC equal to the first
                    // row's RFCEmisor marks the file as payments.
                    var IsPago = CompanyInfo.Rfc
                        .ToUpper().Trim() == LoadPagosERP.dtLayoutPagos.Rows[0]["RFCEmisor"].ToString().Trim()
                        .ToUpper();

                    var form = new xERP140011();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the text file of payments that were not issued. Its BEGIN and FINISHED steps show
        /// and hide the splash around the query and the write.
        /// </summary>
        private void GenerateReportNoCRP()
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "BEGIN"
                });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                    MssgDet = "Obteniendo pagos no emitidos",

                });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "PROGRAMMESSAGE",
                    MssgGral = "Obteniendo Pagos No Emitidos",

                });
             
                var PagoERPBAL = new CLS_PagosERP_BAL();
                // With nothing loaded, the kind defaults to "P". Otherwise it is decided by
                // comparing the first row's emitter RFC with the company RFC.
                if (LoadPagosERP == null || LoadPagosERP.dtLayoutPagos == null)
                {
                    tipo = "P";
                }
                else
                {
                    if (CompanyInfo.Rfc.ToUpper().Trim() ==
                    LoadPagosERP.dtLayoutPagos.Rows[0]["RFCEmisor"].ToString().Trim().ToUpper())
                    {
                        //Pagos de proveedores
                        tipo = "P";

                    }
                    else
                    {
                        tipo = "C";
                    }
                }
                
                CLS_PagoConciliado_BAL PagosConciliadoBAL = new CLS_PagoConciliado_BAL();

                var dt = PagosConciliadoBAL.GetReportPagosERPNoEmitidos("", "", tipo);

                // The text writer lives on CLS_PagosERP, so an instance is created when the report
                // is requested before any load.
                if (LoadPagosERP == null)
                {
                    LoadPagosERP = new CLS_PagosERP()
                    {
                        EsMultiempresa = this.Multiempresa,
                        ConfigInfo = ConfigInfo,
                        CompanyInfo = CompanyInfo,
                        CallBack = CallBack
                    };
                }
                LoadPagosERP.CreateTXTPagosERPNoEmitidos(dt);
                // Only when the license serial equals this one fixed value is the complementary
                // report of invoices not issued also written.
                if(GLOBAL.CONFIG.LicenseSerial == "GRUP-OXIG-NUX0-0000")
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "PROGRAMMESSAGE",
                        MssgGral = "Obteniendo Facturas no emitidas complementarias",

                    });
                    GenerateReportNoCRPComplementario(tipo);
                }
              
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "FINISHED",
                    MssgGral = "Generado correctamente"
                });
             

            }
            catch (Exception Error)
            {
                // Interactive runs report the error as an ERROR step. Automatic runs rethrow it to
                // the caller, such as ImportarDatosMultiempresa, which wraps it again.
                if (!IsAutomatic)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "ERROR",
                        MssgError = string.Format("GenerateReportNoCRP: {0}", Error.Message)
                    });
                }
                else
                {
                    throw new Exception(string.Format("GenerateReportNoCRP: {0}", Error.Message));
                }
            }
        }

        /// <summary>
        /// Uses the kind passed in rather than the field, and follows the same error policy as its
        /// caller. In automatic mode a failure reaches the user as "GenerateReportNoCRP:
        /// GenerateReportNoCRPComplementario: &lt;message&gt;".
        /// </summary>
        private void GenerateReportNoCRPComplementario(string tipo)
        {
            try
            {
                CLS_PagoConciliado_BAL PagosConciliadoBAL = new CLS_PagoConciliado_BAL();

                var dt = PagosConciliadoBAL.GetReportFacturasERPNoEmitidos(tipo);

                LoadPagosERP.CreateTXTFacturasERPNoEmitidos(dt);

            }
            catch (Exception Error)
            {
                if (!IsAutomatic)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "ERROR",
                        MssgError = string.Format("GenerateReportNoCRPComplementario: {0}", Error.Message)
                    });
                }
                else
                {
                    throw new Exception(string.Format("GenerateReportNoCRPComplementario: {0}", Error.Message));
                }
            }
        }

        private void SaveLogToFile()
        {
            try
            {
                // This relative path resolves against the process working directory, not the
                // executable folder.
                var filepath = @"Pagos ERP\Log";
                // The name is a 14-digit timestamp down to the second. Two logs written in the
                // same second share a name, which is why an existing file is deleted first.
                var fileresult = String.Format(@"{0}.xls", Path.Combine(filepath, DateTime.Now.ToString("yyyyMMddHHmmss")));

                if (!Directory.Exists(filepath))
                    Directory.CreateDirectory(filepath);

                if (File.Exists(fileresult))
                    File.Delete(fileresult);



                this.LayoutGridView.OptionsPrint.PrintFooter = false;
                this.LayoutGridView.OptionsPrint.UsePrintStyles = false;
                this.LayoutGridView.OptionsPrint.AutoWidth = this.AutoSize;
                this.LayoutGridView.OptionsPrint.ExpandAllDetails = true;
                this.LayoutGridView.OptionsPrint.ExpandAllGroups = true;
                this.LayoutGridView.OptionsBehavior.AutoPopulateColumns = true;
                this.LayoutGridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                // WYSIWYG export writes the rows as the grid shows them, with groups expanded. Any
                // failure in this method is silently ignored.
                LayoutGridControl.ExportToXls(fileresult, new XlsExportOptionsEx { ExportType = DevExpress.Export.ExportType.WYSIWYG });
            }
            catch
            {

            }
        }

        /// <summary>
        /// Exports the given grid to the file and then opens it with its associated program. The
        /// extension decides the format, and the comparison is case-sensitive, so ".XLSX" falls
        /// through.
        /// </summary>
        private void ExportToExceltoPdf(String FileName, GridView DataView, DevExpress.XtraGrid.GridControl GridC, bool AutoSize)
        {

            var ext = new FileInfo(FileName).Extension;


            DataView.OptionsPrint.PrintFooter = false;
            DataView.OptionsPrint.PrintPreview = true;
            DataView.OptionsPrint.PrintDetails = true;
            DataView.OptionsPrint.UsePrintStyles = false;
            DataView.OptionsPrint.AutoWidth = AutoSize;
            DataView.OptionsPrint.ExpandAllDetails = true;
            DataView.OptionsPrint.ExpandAllGroups = true;
            DataView.OptionsBehavior.AutoPopulateColumns = true;
            DataView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // Columns are resized to their content before export. The resize is not undone
            // afterwards.
            DataView.BestFitColumns();

            // Define XLSX format-specific options. 
            XlsxExportOptions options = new XlsxExportOptions(TextExportMode.Text);
            options.ExportMode = XlsxExportMode.SingleFile;

            // Observaciones is hidden in the grid and used as its preview text. It is made visible
            // only while the export is written and hidden again afterwards.
            DataView.Columns["Observaciones"].Visible = true;
            // Only .xls, .xlsx and .pdf write a file. Any other extension writes nothing and ends
            // in the "no se pudo guardar" message.
            switch (ext)
            {
                case ".xls":
                    GridC.ExportToXls(FileName);
                    break;
                case ".xlsx":
                    GridC.ExportToXlsx(FileName);
                    break;
                case ".pdf":
                    GridC.ExportToPdf(FileName);
                    break;
            }
            DataView.Columns["Observaciones"].Visible = false;

            if (File.Exists(FileName))
            {

                // The saved file is opened with the default program for its type. If that fails,
                // only a message is shown, because the export itself already succeeded.
                try { System.Diagnostics.Process.Start(FileName); }
                catch
                {
                    MessageBox.Show("El archivo no se pudo abrir." + Environment.NewLine + Environment.NewLine +
                       "Path: " + FileName, "Error!",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                }


            }
            else
            {
                MessageBox.Show("El archivo no se pudo guardar." + Environment.NewLine + Environment.NewLine +
                       "Path: " + FileName, "Error!",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Shown in every case, including after one of the error messages above.
            MessageBox.Show("Exportación Terminada", "Exportación", MessageBoxButtons.OK);
        }


        /// <summary>
        /// Dispatches the step names sent through CallBack. Unknown steps are ignored. BEGIN,
        /// ERROR, FINISHED and FINISHEDALL switch bEnableEvents and the splash on and off around
        /// background work.
        /// </summary>
        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    case "BEGIN":
                        this.bEnableEvents = false;
                        LoadingSplash.Show();
                        break;
                    case "SHOWSPLASH":
                        LoadingSplash.SetCaption(e.Response.MssgGral);
                        LoadingSplash.SetDescription(e.Response.MssgDet);
                        break;
                    case "REFRESHSOURCE":
                        // Binds the table the loader sends. The designer groups the grid by file
                        // of origin and sorts on NombreArchivoOrigen, so rows appear grouped by
                        // file.
                        LayoutGridControl.DataSource = (DataTable)e.Response.TableValue;
                        LayoutGridControl.Refresh();
                        break;
                    case "ERROR":
                        this.bEnableEvents = true;
                        LoadingSplash.Hide();
                        if (!IsAutomatic)
                        {
                            MessageBox.Show(string.Format("El proceso termino con errores: {0}", e.Response.MssgError), "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            // In automatic mode any error ends the run by closing the form, with
                            // no message box.
                            Close();
                        }
                        break;
                    case "ASKFORREPORT":
                        generateReport();
                        break;

                    case "FINISHED":
                        this.bEnableEvents = true;
                        LoadingSplash.Hide();
                        if (!IsAutomatic)
                        {
                            if (!string.IsNullOrEmpty(e.Response.MssgGral))
                            {
                                MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                        }
                        break;
                    case "FINISHEDALL":
                        this.bEnableEvents = true;
                        // The log is written before the splash is hidden, from the grid as it is
                        // at that moment.
                        if (SaveLog)
                        {
                            SaveLogToFile();
                        }
                        LoadingSplash.Hide();
                        if (!IsAutomatic)
                        {
                            if (!string.IsNullOrEmpty(e.Response.MssgGral))
                            {
                                MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }

                        }
                        else
                        {
                            Close();
                        }
                        break;
                    case "PROGRAMMESSAGE":
                        this.SetProgramMessage(e.Response.MssgGral);
                        break;
                }
            }
            catch (Exception error)
            {

                MessageBox.Show(String.Format("CallBack_GralCallBack: {0}", error.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        #endregion

    }
}
