/*
 * Collects search options, logs into the SAT portal, and drives a hidden WebBrowser through the
 * portal pages, keeping its progress in the static CLS_SATProcess (CurrentStep, CurrentLink,
 * CurrentSettings, dtMetadata). Load must run first: it checks the company and general
 * configuration, logs in, and creates SatBrowserHide. The start click then validates the options,
 * sets the step to GoToSelectCFDIType and navigates. Each DocumentCompleted moves the state
 * machine forward until the step is SearchFinished or SearchFailed. ResultTimer then compares the
 * portal metadata with the UUIDs stored in gMaestraSAT and hands the missing ones, split by issuer
 * RFC, to xANC590010.
 */
using CrystalDecisions.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Timers;
using System.Web;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    /// <summary>
    /// Formulario para obtener todos los uuids que faltaron por descargar del lote buscado
    /// y enviarlos a descargar
    /// </summary>
    public partial class xANC560110 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region Constructor del Formulario

        /// <summary>
        /// Inicializa el formulario
        /// </summary>
        public xANC560110()
        {
            // InitializeComponent must run first, because the caption below reads the Name it
            // assigns.
            InitializeComponent();
            FormNameBarStaticItem.Caption = Name;
        }

        #endregion

        #region Propiedades de Clase

        /// <summary>
        /// Obtiene o establece si se inicia el proceso de descarga de manera automática
        /// </summary>
        public bool IsAuto { get; set; }

        #endregion

        #region Campos

        /// <summary>
        /// Read only when the search finishes, to choose the Comments text recorded in
        /// CurrentSettings.
        /// </summary>
        private bool IsCancelledByUser = false;

        /// <summary>
        /// Navegador para entrar a las diferentes secciones del SAT
        /// </summary>
        public System.Windows.Forms.WebBrowser SatBrowserHide;
        
        /// <summary>
        /// Progreso de descarga
        /// </summary>
        public ctrlProgress SATProgress;
        
        /// <summary>
        /// Controla la potencia a sumar para la localización rápida del progreso
        /// </summary>
        private double ProgressAmount = 0d;
        
        /// <summary>
        /// Controla el incremento del progreso utilizando el ProgressAmount
        /// </summary>
        private double ProgressCounter = 0d;
        
        #endregion

        #region Métodos

        #region Procesamiento del SAT

        /// <summary>
        /// Método que obtiene las facturas por emisor o receptor
        /// </summary>
        private void GetInvoices()
        {
            // Records the type being searched in the shared static state before the date search
            // and range calls run.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;

            var satProcess = new CLS_SATProcess();

            // A non-empty message ends this page load early without changing CurrentStep, so the
            // step stays IntoSelectCFDIType.
            string errorMessage = CLS_SATProcess.SelectByDate(SatBrowserHide);
            if (!string.IsNullOrEmpty(errorMessage))
                return;

            // When ExpiredNumClickSearch is set, the ranges are not rebuilt, and NextRankInvoice
            // works with the ranges already stored.
            if (!CLS_SATProcess.ExpiredNumClickSearch)
                CLS_SATProcess.SetInitialsRanksInvoice(CLS_SATProcess.CurrentSettings.InitialDate,
                    CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Invoice);

            // Works on the hidden browser and reports through SATProgress.
            satProcess.NextRankInvoice(SatBrowserHide, SATProgress);
            
            //Verificar si el proceso fue intencional
            if (!CLS_SATProcess.ExpiredNumClickSearch)
            {
                // Runs only if ExpiredNumClickSearch is still false after NextRankInvoice. Invoice
                // is then marked finished and the browser goes back to the portal home, where the
                // next DocumentCompleted picks the next pending type. While the flag is true, this
                // method does not navigate.
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Invoice);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                // CurrentLink must equal PortalAddress exactly, or the GoToSelectCFDIType branch
                // ends the search instead of calling SearchCFDI.
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
        }

        /// <summary>
        /// Método que obtiene los complementos de pago por emisor o receptor
        /// </summary>
        private void GetReceived()
        {
            // Same flow as GetInvoices, but uses the Received flag, ranges and ranking call.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Received;

            var satProcess = new CLS_SATProcess();

            string errorMessage = CLS_SATProcess.SelectByDate(SatBrowserHide);
            if (!string.IsNullOrEmpty(errorMessage))
                return;

            // Uses ExpiredNumClickSearchReceived, the Received counterpart of the Invoice flag, to
            // decide whether the ranges are rebuilt.
            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
                CLS_SATProcess.SetInitialsRanksReceived(CLS_SATProcess.CurrentSettings.InitialDate,
                    CLS_SATProcess.CurrentSettings.FinalDate, CLS_SATProcess.CFDIType.Received);

            satProcess.NextRankReceived(SatBrowserHide, SATProgress);

            //Verificar si el proceso fue intencional
            if (!CLS_SATProcess.ExpiredNumClickSearchReceived)
            {
                // Marks Received finished and returns to the portal home so the state machine can
                // pick another type or finish.
                CLS_SATProcess.SetCFDITypeAsFinished(CLS_SATProcess.CFDIType.Received);
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
        }

        /// <summary>
        /// Método que busca los cfdi del siguiente tipo seleccionado
        /// </summary>
        private void SearchCFDI()
        {
            // Only Invoice and Received map to a query page. For any other type, CurrentLink keeps
            // its previous value, and the IntoSelectCFDIType step then calls neither GetInvoices
            // nor GetReceived.
            CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.GetNextType();

            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/";

            if (CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/";

            // The step must be set before Navigate, so that the DocumentCompleted for the query
            // page is routed to GetInvoices or GetReceived.
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.IntoSelectCFDIType;
            SatBrowserHide.Navigate(CLS_SATProcess.CurrentLink);
        }

        /// <summary>
        /// Método que comprueba si el proceso terminó sin problemas
        /// </summary>
        private void ExecuteComprobacion()
        {
            // The designer sets a 5000 ms interval, so the comparison runs about five seconds
            // after the search ends. It runs on the UI thread because this is a Windows Forms
            // timer.
            ResultTimer.Enabled = true;
            ResultTimer.Start();
        }

        /// <summary>
        /// Foma los comprobantes y los separa entre recibidos y emitidos y al final realiza la llamada a otro formulario
        /// para descargar estos comprobantes.
        /// </summary>
        public void BuscarUUIDRestante()
        {
            // Any failure is rethrown with the method name prefixed to its message; only the
            // message is carried over.
            try
            {
                // CargarTablaMetadatos removes columns from the shared dtMetadata itself, so it
                // can succeed only once per table.
                var mainDt = CargarTablaMetadatos();

                var maestraBal = new CLS_MAESTRA
                {
                    ConnectionString = CONFIG.SystemConnectionString
                };

                var complementosPagosBal = new CLS_ComplementosPagosSATBAL();
                // invoicesTable is joined as doc and paymentsTable as pago in the query below;
                // both names are interpolated into the SQL text.
                var invoicesTable = maestraBal.GetHeaderTableName(complementosPagosBal.BookName2);
                var paymentsTable = maestraBal.GetHeaderTableName(complementosPagosBal.BookName3);
                // Builds the SQL IN list. Invoices adds 'Clientes' and Received adds
                // 'Proveedores', so both give 'Clientes','Proveedores'. The start click refuses to
                // run when neither box is checked.
                var tipoDocumento = string.Empty;

                if (InvoicesCheckEdit.Checked)
                {
                    tipoDocumento += "'Clientes'";
                }

                if (ReceivedCheckEdit.Checked)
                {
                    // A comma is added only when a value is already present, so the list never
                    // starts with a comma.
                    if (!string.IsNullOrWhiteSpace(tipoDocumento))
                        tipoDocumento += ",'Proveedores'";
                    else
                        tipoDocumento += "'Proveedores'";
                }

                // Selects non-cancelled rows of gMaestraSAT for the chosen origins that are not
                // 'pago' or that have a row in the payments table or a linked invoice row. The
                // dateadd/datediff pair truncates to midnight and BETWEEN is inclusive, so for a
                // final day D the range ends at D+1 00:00:00, and a row stamped exactly at that
                // instant is included.
                DataTable dtTest = SqlHelper.ExecuteDatatable($@"select UPPER(UUIDSAT) AS UUIDSAT from gMaestraSAT gm left outer join {paymentsTable} pago on pago.OperacionIdSAT = gm.NUM_DOC left outer join {invoicesTable} doc on doc.OperacionIdSAT = pago.NUM_DOC where gm.OrigenSAT in({tipoDocumento}) and gm.CanceladoSAT = 0 and (gm.TipoComprobanteSAT <> 'pago' or pago.NUM_DOC is not null or doc.NUM_DOC is not null) and FechaFacturacionSAT BETWEEN dateadd(dd, datediff(dd, 0, '{InitialDateEdit.DateTime.ToString("yyyy-MM-dd")}'), 0) and dateadd(dd, datediff(dd, 0, '{FinalDateEdit.DateTime.AddDays(1).ToString("yyyy-MM-dd")}'), 0)", CONFIG.SystemConnectionString);

                // Left-joins the portal metadata to the stored UUIDs from the query and keeps
                // only the rows with no match, so a voucher counts as missing when its UUID is not
                // among them. The join compares strings ordinally and the query upper-cases
                // UUIDSAT, so a lower-case metadata UUID never matches. Duplicate UUIDs in the
                // metadata are not merged; each copy is counted and listed.
                var faltantes = (from m in mainDt.AsEnumerable()
                                 join b in dtTest.AsEnumerable()
                                 on m.Field<string>("UUID")
                                 equals b.Field<string>("UUIDSAT")
                                     into joinMetadata
                                 from leftJoin in joinMetadata.DefaultIfEmpty()
                                 select new
                                 {
                                     // The RFC columns are kept so the loop below can split the
                                     // missing UUIDs by issuer.
                                     UUID = m.Field<string>("UUID"),
                                     RFCReceptor = m.Field<string>("RFCReceptor"),
                                     RFCEmisor = m.Field<string>("RFCEmisor"),
                                     UUID2 = leftJoin == null ? "" : leftJoin.Field<string>("UUIDSAT"),
                                 }).ToList().Where(x => x.UUID2 == "").ToList();

                // Two comma-separated lists for xANC590010. invoicesUUIDs gets the rows whose
                // trimmed RFCEmisor equals the company RFC; paymentsUUIDs gets every other row and
                // is passed as UUIDRecibidos.
                string invoicesUUIDs = string.Empty;
                string paymentsUUIDs = string.Empty;
                // When nothing is missing, no dialog opens, the label keeps the text set by the
                // start click, and the form just closes.
                if (faltantes != null && faltantes.Count > 0)
                {
                    FaltanteslabelControl.Text = string.Format("Comprobantes Faltantes: {0}", faltantes.Count);
                    var companyRfc = CLS_SATProcess.CompanyInfo.Rfc;
                    foreach (var uuid in faltantes)
                    {
                        // Only RFCEmisor is trimmed, and the comparison is case-sensitive. For
                        // example, "ABC010101AAA " matches a company RFC of "ABC010101AAA" and
                        // goes to the emitted list.
                        if (uuid.RFCEmisor.Trim().Equals(companyRfc))
                        {
                            if (string.IsNullOrEmpty(invoicesUUIDs))
                            {
                                // The first UUID goes in without a comma, so missing emitted A, B
                                // and C give "A,B,C".
                                invoicesUUIDs = uuid.UUID;
                            }
                            else
                            {
                                invoicesUUIDs += string.Format(",{0}", uuid.UUID);
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(paymentsUUIDs))
                            {
                                // Same joining rule as the emitted list, applied to every UUID
                                // whose issuer is not the company.
                                paymentsUUIDs = uuid.UUID;
                            }
                            else
                            {
                                paymentsUUIDs += string.Format(",{0}", uuid.UUID);
                            }
                        }
                    }

                    // Clears the shared static tables and sets SearchFinished before the child
                    // dialog opens. That step also lets FormClosing accept the Close below.
                    cleanTempTables();
                    var faltantesForm = new xANC590010
                    {
                        IsAuto = true,
                        UUIDEmitidos = invoicesUUIDs,
                        UUIDRecibidos = paymentsUUIDs
                    };
                    // ShowDialog blocks, so the start button is re-enabled and this form closed
                    // only after the download form returns.
                    faltantesForm.ShowDialog();
                }

                startbarButtonItem.Enabled = true;
                // FormClosing accepts this only when CurrentStep is Quiet, SearchFinished,
                // SearchFailed or OnlyRefresh. When nothing was missing, the step is still the
                // SearchFinished or SearchFailed left by the browser handler.
                Close();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("BuscarUUIDRestante: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Each shared collection is cleared only if it is not null. Any exception is swallowed,
        /// which can leave later collections uncleared and the step unchanged.
        /// </summary>
        private void cleanTempTables()
        {
            try
            {
                if (CLS_SATProcess.CFDITypeSelected != null)
                    CLS_SATProcess.CFDITypeSelected.Clear();

                if (CLS_SATProcess.AllRanks != null)
                    CLS_SATProcess.AllRanks.Clear();

                if (CLS_SATProcess.MonthsOfReceived != null)
                    CLS_SATProcess.MonthsOfReceived.Clear();
                if (CLS_SATProcess.SATProcessCFDI != null)
                    CLS_SATProcess.SATProcessCFDI.Clear();
                if (CLS_SATProcess.SATProcessCANC != null)
                    CLS_SATProcess.SATProcessCANC.Clear();
                if (CLS_SATProcess.AllComplements != null)
                    CLS_SATProcess.AllComplements.Clear();
                if (CLS_SATProcess.RFCs != null)
                    CLS_SATProcess.RFCs.Clear();
                if (CLS_SATProcess.CANCEnProceso != null)
                    CLS_SATProcess.CANCEnProceso.Clear();

                // IsMetadata is set true by the start click and reset here.
                CLS_SATProcess.IsMetadata = false;
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the same DataTable object as dtMetadata, not a copy. The label counters and the
        /// join still need the UUID, RFCEmisor and RFCReceptor columns, which are left in place.
        /// </summary>
        private DataTable CargarTablaMetadatos()
        {
            try
            {
                DataTable mainDt = CLS_SATProcess.dtMetadata;
                // If any of these seven columns is absent, Remove throws, and the error is
                // rethrown with the method name.
                mainDt.Columns.Remove("RazonSocialEmisor");
                mainDt.Columns.Remove("RazonSocialReceptor");
                mainDt.Columns.Remove("FechaCertificacion");
                mainDt.Columns.Remove("TipoComprobante");
                mainDt.Columns.Remove("Total");
                mainDt.Columns.Remove("Vigente");
                mainDt.Columns.Remove("FechaCancelacion");

                return mainDt;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarTablaMetadatos: {0}", ex.Message));
            }

        }

        /// <summary>
        /// Comprueba si el proceso terminó sin problemas
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResultTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps the timer from ticking again while BuscarUUIDRestante runs its
            // modal dialog.
            ResultTimer.Stop();
            BuscarUUIDRestante();
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Carga la información de la empresa y la configuración general, e inicia sesión en el SAT.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xANC400010_Load(object sender, EventArgs e)
        {
            // Any exception here, including a third failed automatic login, ends in the catch that
            // closes the form.
            try
            {
                FormNameBarStaticItem.Caption = Name;
                // Quiet lets the form close freely until a search is started.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;

                //Información de Empresa Actual
                var companyBal = new CLS_CompaniaBAL();
                CLS_SATProcess.CompanyInfo = companyBal.GetCompaniaInfo();
                var isEnough = true;
                // Without company data, the form shows a message and closes before anything else
                // is loaded.
                if (CLS_SATProcess.CompanyInfo == null)
                {
                    isEnough = false;
                }

                if (!isEnough)
                {
                    MessageBox.Show("Falta configurar datos de la Empresa", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                    return;
                }

                //Obtener los datos configurados anteriormente
                var generalConfigBal = new CLS_GeneralConfig_BAL();
                CLS_SATProcess.GeneralConfig = generalConfigBal.GetGeneralConfigInfo();
                isEnough = true;
                if (CLS_SATProcess.GeneralConfig == null)
                {
                    isEnough = false;
                }

                // A usable configuration needs a positive Id and a non-empty ContrasenaSAT.
                if (CLS_SATProcess.GeneralConfig.Id <= 0)
                {
                    isEnough = false;
                }
                if (string.IsNullOrEmpty(CLS_SATProcess.GeneralConfig.ContrasenaSAT))
                {
                    isEnough = false;
                }

                if (!isEnough)
                {
                    MessageBox.Show("Falta guardar la configuración general", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Close();
                    return;
                }

                // The designer text is a template: {0} receives the RFC and {1} the RazonSocial.
                CompanyLabelControl.Text = string.Format(CompanyLabelControl.Text,
                    CLS_SATProcess.CompanyInfo.Rfc,
                    CLS_SATProcess.CompanyInfo.RazonSocial);

                // Loads the saved options into the advanced page; the start click writes the
                // edited values back into GeneralConfig.
                DaysSpinEdit.Value = CLS_SATProcess.GeneralConfig.IntervalDays;
                TryMounthCheckEdit.Checked = CLS_SATProcess.GeneralConfig.TryMonth;
                PartDayInComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay1.ToString();
                PartDayReComboBoxEdit.Text = CLS_SATProcess.GeneralConfig.PartDay2.ToString();

                // Both dates default to today; in automatic mode they are replaced from
                // CurrentSettings further down.
                InitialDateEdit.EditValue = DateTime.Today;
                FinalDateEdit.EditValue = DateTime.Today;

                if (IsAuto)
                {
                    // Up to three login attempts, each passing its attempt number to xANC100013.
                    // If the third attempt also fails, an exception is thrown; a success on any
                    // attempt ends the loop.
                    int attempts = 0;
                    bool loopAttempts = true;
                    while (loopAttempts)
                    {
                        attempts = attempts + 1;
                        bool isConnected = true;
                        var iniciarSesion = new xANC100013()
                        {
                            Size = new System.Drawing.Size(5, 5),
                            AttemptLogin = attempts
                        };

                        iniciarSesion.ShowDialog();

                        if (!string.IsNullOrEmpty(iniciarSesion.ErrorMessage))
                        {
                            isConnected = false;
                        }
                        else if (iniciarSesion.WebBrowserSAT == null)
                        {
                            isConnected = false;
                        }
                        else if (iniciarSesion.WebBrowserSAT != null)
                        {
                            // A session counts only if the browser sits exactly on PortalAddress
                            // with no error message.
                            if (iniciarSesion.WebBrowserSAT.Url.ToString() != CLS_SATProcess.PortalAddress)
                            {
                                isConnected = false;
                            }
                            else if (iniciarSesion.WebBrowserSAT != null && iniciarSesion.WebBrowserSAT.Document != null)
                            {
                                if (iniciarSesion.WebBrowserSAT.Document.GetElementById("ctl00_MainContent_UpnlBusqueda") == null)
                                {
                                    isConnected = false;
                                }
                            }
                        }

                        if (!isConnected && attempts == 3)
                        {
                            throw new Exception("No se pudo iniciar sesión en SAT");
                        }

                        if (isConnected)
                        {
                            loopAttempts = false;
                        }
                    }
                }
                else
                {
                    // Interactive login; a null static WebSAT afterwards means no session was
                    // obtained.
                    var login = new xANC490010();
                    login.ShowDialog();
                    if (xANC490010.WebSAT == null)
                    {
                        Close();
                    }
                }

                // This property is static on Control, so it turns off the cross-thread check for
                // every control in the process.
                CheckForIllegalCrossThreadCalls = false;

                // The hidden browser is created only here and never added to a form; the start
                // click navigates it. Script error dialogs are suppressed.
                SatBrowserHide = new WebBrowser
                {
                    ScriptErrorsSuppressed = true
                };
                // This handler drives the search; it is detached when the search finishes or
                // fails.
                SatBrowserHide.DocumentCompleted += SATWebBrowser_DocumentCompleted2;

                // Automatic mode expects CurrentSettings to be filled beforehand. PerformClick
                // then runs the start click inside Load, with no user input.
                if (IsAuto)
                {
                    InvoicesCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveInvoice;
                    ReceivedCheckEdit.Checked = CLS_SATProcess.CurrentSettings.SaveReceived;
                    InitialDateEdit.DateTime = CLS_SATProcess.CurrentSettings.InitialDate;
                    FinalDateEdit.DateTime = CLS_SATProcess.CurrentSettings.FinalDate;
                    startbarButtonItem.PerformClick();
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        /// <summary>
        /// Comprueba si el proceso está en ejecución
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xANC400010_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while a search step is active, such as GoToSelectCFDIType or
            // IntoSelectCFDIType.
            var couldBeExit = false;
            if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.Quiet ||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished ||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed ||
                CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.OnlyRefresh) couldBeExit = true;

            if (!couldBeExit)
            {
                MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Manipula el Progreso del cuadro de barras
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProgressMetadata_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The Tag is split on '|' and its third field names the search. Any exception, for
                // example from a Tag with fewer fields, is swallowed and the labels keep their
                // text.
                var tags = CLS_SATProcess.ProgressMetadata.Tag.ToString().Split('|');
                BusquedaLabelControl.Text = string.Format("Progreso de Búsqueda de {0} ({1} a {2})", tags[2].ToString(), CLS_SATProcess.CurrentInitialDate.ToString("dd-MM-yyyy H:mm:ss"), CLS_SATProcess.CurrentFinalDate.ToString("dd-MM-yyyy H:mm:ss"));
                if (CLS_SATProcess.dtMetadata.Rows != null)
                {
                    // Emitidos counts rows issued by the company. Recibidos counts rows received
                    // by it but issued by someone else, so a self-issued row counts once as
                    // emitted and once in Total. Total counts every row, so it can be larger than
                    // the two counts combined.
                    string filterE = string.Format("{0}='{1}'", "RFCEmisor", CLS_SATProcess.CompanyInfo.Rfc);
                    string filterRe = string.Format("{0}='{1}' AND {2}<>'{3}' ", "RFCReceptor", CLS_SATProcess.CompanyInfo.Rfc, "RFCEmisor", CLS_SATProcess.CompanyInfo.Rfc);
                    InvoicesLabelControl.Text = string.Format("Emitidos: {0}", CLS_SATProcess.dtMetadata.Select(filterE).Length);
                    ReceivedLabelControl.Text = string.Format("Recibidos: {0}", CLS_SATProcess.dtMetadata.Select(filterRe).Length);
                    TotalLabelControl.Text = string.Format("Total: {0}", CLS_SATProcess.dtMetadata.Rows.Count);
                }
            }
            catch
            {
            }
        }

        #endregion
        #endregion

        #region Procesamiento

        #region Eventos

        /// <summary>
        /// Inicia la búsqueda de comprobantes en el portal del SAT.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void startbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Clears the previous missing count before a new run.
                FaltanteslabelControl.Text = "Comprobantes Faltantes: ";
                // Settings are replaced and filled before validation, so a rejected click still
                // leaves the new values in the shared state.
                CLS_SATProcess.CurrentSettings = new CLS_SATProcess_Info();
                CLS_SATProcess.CurrentSettings.SaveInvoice = InvoicesCheckEdit.Checked;
                CLS_SATProcess.CurrentSettings.SaveReceived = ReceivedCheckEdit.Checked;
                CLS_SATProcess.CurrentSettings.InitialDate = InitialDateEdit.DateTime;

                //Vienen desde al menos las 00:00:00.000, se colocan hasta las 23:59:59.000
                CLS_SATProcess.CurrentSettings.FinalDate = FinalDateEdit.DateTime.AddDays(1).AddSeconds(-1);
                // StartOn and EndOn both begin at the current time.
                CLS_SATProcess.CurrentSettings.StartOn = DateTime.Now;
                CLS_SATProcess.CurrentSettings.EndOn = DateTime.Now;
                CLS_SATProcess.CurrentSettings.Complement = string.Empty;
                CLS_SATProcess.CurrentSettings.ProcessUser = gUsuario.Iniciales;

                //Configuración también otorgada por el usuario
                CLS_SATProcess.GeneralConfig.IntervalDays = (int)DaysSpinEdit.Value;
                CLS_SATProcess.GeneralConfig.TryMonth = TryMounthCheckEdit.Checked;
                // Both combos have a fixed list from 1 to 96 with typing disabled, and their text
                // is parsed as an integer.
                CLS_SATProcess.GeneralConfig.PartDay1 = Convert.ToInt32(PartDayInComboBoxEdit.Text);
                CLS_SATProcess.GeneralConfig.PartDay2 = Convert.ToInt32(PartDayReComboBoxEdit.Text);

                //Cuantos intentos para descarga e importación
                CLS_SATProcess.CurrentSettings.RetryImport = 4;
                // Same retry count as for Invoice, applied to Received.
                CLS_SATProcess.CurrentSettings.RetryImportReceived = 4;

                // At least one voucher type is required; otherwise the SQL IN list in
                // BuscarUUIDRestante would be empty.
                if (!InvoicesCheckEdit.Checked && !ReceivedCheckEdit.Checked)
                {
                    MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    return;
                }

                // The dates are compared as entered, so an equal start and end date is accepted.
                if (InitialDateEdit.DateTime > FinalDateEdit.DateTime)
                {
                    MessageBox.Show("La fecha inicial no puede ser mayor a la fecha final", "Información",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Prepares the shared tables and resets the 500-result markers for both types
                // before the first page load.
                CLS_SATProcess.VerifySATProcessCFDIColumns();
                CLS_SATProcess.VerifySATProcessCANCColumns();
                CLS_SATProcess.VerifyMetadataColumns();
                CLS_SATProcess.Times500Invoices = string.Empty;
                CLS_SATProcess.Times500Received = string.Empty;
                CLS_SATProcess.IsMetadata = true;
                // The start button and the options are locked during the search;
                // BuscarUUIDRestante re-enables the start button.
                startbarButtonItem.Enabled = false;
                ParamsNavigationPane.Enabled = false;

                //Se ingresa a la lista las opciones que se tomarán en cuenta,
                //en la siguiente sección NextRank es donde cambia de cFDI de ser necesario.
                if (InvoicesCheckEdit.Checked)
                    CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Invoice);

                // Each checked type is added to CFDITypeSelected, whose row count scales the
                // progress total below.
                if (ReceivedCheckEdit.Checked)
                    CLS_SATProcess.AddCFDIType(CLS_SATProcess.CFDIType.Received);

                // For a single day, the range runs from 00:00:00 to 23:59:59, which is 86399
                // seconds. With both types selected, the total is 172798.
                double totalSeconds = (CLS_SATProcess.CurrentSettings.FinalDate - CLS_SATProcess.CurrentSettings.InitialDate).TotalSeconds * CLS_SATProcess.CFDITypeSelected.Rows.Count;
                // A new bar is created for each run in the static ProgressMetadata, placed over
                // the designer bar, which is hidden. Its Tag starts as "total|0", and its value
                // changes refresh the counters.
                CLS_SATProcess.ProgressMetadata = new ProgressBarControl();
                CLS_SATProcess.ProgressMetadata.Size = new System.Drawing.Size(BusqProgressBarControl.Size.Width, BusqProgressBarControl.Size.Height);
                CLS_SATProcess.ProgressMetadata.Location = new System.Drawing.Point(BusqProgressBarControl.Location.X, BusqProgressBarControl.Location.Y);
                CLS_SATProcess.ProgressMetadata.Properties.ShowTitle = true;
                CLS_SATProcess.ProgressMetadata.Tag = string.Format("{0}|{1}", totalSeconds, 0);
                CLS_SATProcess.ProgressMetadata.EditValueChanged += ProgressMetadata_EditValueChanged;
                ProgresoGroupControl.Controls.Add(CLS_SATProcess.ProgressMetadata);
                BusqProgressBarControl.Visible = false;
                // Step and link are set before Navigate, so the first DocumentCompleted takes the
                // GoToSelectCFDIType branch.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.GoToSelectCFDIType;
                CLS_SATProcess.CurrentLink = CLS_SATProcess.PortalAddress;
                SatBrowserHide.Navigate(CLS_SATProcess.PortalAddress);
            }
            catch (Exception ex)
            {
                // Errors are only shown; the search is not started.
                MessageBox.Show(string.Format("startbarButtonItem_ItemClick: {0}", ex.Message));
            }

        }

        #endregion

        /// <summary>
        /// Maneja la navegación del navegador y continuación del proceso de búsqueda.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SATWebBrowser_DocumentCompleted2(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Page loads without a document are ignored, and the step is left as it is.
                if (SatBrowserHide.Document == null)
                {
                    return;
                }

                // Landing on either of these authentication pages means the session was lost; the
                // catch turns this into SearchFailed.
                if (SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/lofc.jsp") ||
                    SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon"))
                {
                    throw new Exception("La sesión con el SAT expiró, el SAT no respondió.");
                }

                // Only the two navigation steps are handled here; every other step goes straight
                // to the finally block.
                switch (CLS_SATProcess.CurrentStep)
                {
                    case CLS_SATProcess.SATStep.GoToSelectCFDIType:
                        // When no type is left, or the link is not the portal home, the step
                        // becomes SearchFinished, and the finally block starts the comparison.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress && CLS_SATProcess.CanFindCFDIType())
                        {
                            SearchCFDI();
                        }
                        else
                        {
                            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
                        }
                        break;
                    case CLS_SATProcess.SATStep.IntoSelectCFDIType:
                        // Both the link and the type must match, so a page load from another
                        // address does not restart a query.
                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaEmisor.aspx/" &&
                            CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Invoice)
                        {
                            GetInvoices();
                        }

                        if (CLS_SATProcess.CurrentLink == CLS_SATProcess.PortalAddress + "ConsultaReceptor.aspx/" &&
                            CLS_SATProcess.CurrentCFDIType == CLS_SATProcess.CFDIType.Received)
                        {
                            GetReceived();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // The error text is kept in Comments for the message shown in the finally block.
                CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFailed;
                CLS_SATProcess.CurrentSettings.Comments = ex.Message;
            }
            finally
            {
                // Runs after every page load. Only the terminal steps detach the handler and start
                // the timer, so the comparison is scheduled once per search.
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFinished)
                {
                    CLS_SATProcess.CurrentSettings.Comments = string.Empty;
                    if (this.IsCancelledByUser)
                    {
                        CLS_SATProcess.CurrentSettings.Comments = "Proceso detenido por el usuario";
                    }
                    // The handler is detached before the timer starts, so later page loads cannot
                    // advance the finished state machine.
                    SatBrowserHide.DocumentCompleted -= SATWebBrowser_DocumentCompleted2;
                    ExecuteComprobacion();
                }
                if (CLS_SATProcess.CurrentStep == CLS_SATProcess.SATStep.SearchFailed)
                {
                    // Argument {1} is a line break that puts the error text on its own line; the
                    // missing-voucher comparison still runs afterwards.
                    MessageBox.Show(string.Format("Error durante la búsqueda, el proceso se detendrá después de descargar e importar los encontrados.{1}Error: {0}", CLS_SATProcess.CurrentSettings.Comments, "\n"), "Información", MessageBoxButtons.OK,
                        MessageBoxIcon.Information);
                    SatBrowserHide.DocumentCompleted -= SATWebBrowser_DocumentCompleted2;
                    ExecuteComprobacion();
                }
            }
        }

        #endregion
    }
}
