/*
 * Counts, day by day, the tax documents that a metadata search on the SAT portal finds, and saves
 * those daily counts. Loading checks the company and general configuration, can log in, and
 * creates a hidden WebBrowser. The Iniciar button writes the chosen types, dates and split options
 * into SAT5's shared static state and sends the browser to the portal. Each DocumentCompleted
 * event then reads SAT5.CurrentStep, runs the step for the current document type and navigates
 * again, until the step becomes SearchFinished or SearchFailed. Either final step starts
 * ResultTimer, whose tick runs SaveAnalysis to count the metadata rows per day, store them and
 * close the form.
 */
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess
{
    using SAT5 = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes.CLS_SATProcess;
    using DS5 = SATProcessCore.BusinessLayer.SATWSProcess.CLS_SatCfdiDiario_BAL;
    using SATProcessCore.EntityObjects.SATWSProcess;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;

    /// <summary>
    /// Clase de análisis mediante metadatos
    /// <para>Contiene las funciones para realizar un conteo de los 
    /// comprobantes encontrados mediante el metodo de metadatos, el 
    /// rango de fechas es entre la fecha inical y final</para>
    /// </summary>
    public partial class xANC400010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        #region "Variables"

        /// <summary>
        /// Read only in the finally block of the DocumentCompleted handler, where a true value
        /// replaces the saved comment with a stopped-by-user message.
        /// </summary>
        bool 
            /// <summary>
            /// Indica que se canceló el proceso por parte del usuario. 
            /// </summary>
            IsCancelledByUser;

        /// <summary>
        /// Hidden browser created in Load; every portal navigation goes through it, and its
        /// DocumentCompleted event drives the search steps.
        /// </summary>
        public System.Windows.Forms.WebBrowser SatBrowserHide;

        /// <summary>
        /// Passed to NextRankInvoice and NextRankReceived so those calls can report their progress.
        /// </summary>
        public Controls.ctrlProgress SATProgress;

        private double ProgressAmount, ProgressCounter;

        #endregion "Variables"

        #region "Propiedades"
        /// <summary>
        /// Propiedad que indica si la ejecución es automática de la aplicación
        /// </summary>
        public bool IsAuto { get; set; }

        /// <summary>
        /// Propiedad que indica si el proceso es de reintento
        /// </summary>
        public bool RetryProcess { get; set; }

        #endregion"Propiedades"

        #region "Constructor"
        /// <summary>
        /// Constructo predeterminado, sin parámetros
        /// </summary>
        public xANC400010()
        {
            InitializeComponent();
            this.FormNameBarStaticItem.Caption = this.Name;
        }
        #endregion "Constructor"

        #region "Funciones - Procedimientos"
        /// <summary>
        /// Función que obtiene Facturas emitidas
        /// </summary>
        private void GetInvoices()
        {
            SAT5.CurrentCFDIType = SAT5.CFDIType.Invoice;
            CLS_SATProcess cfdProcess = new CLS_SATProcess();
            // A non-empty result from SelectByDate sets the step back to IntoSelectCFDIType and
            // reloads the same link, so the next DocumentCompleted enters this method again; only
            // an empty result goes on to the range search.
            if (!string.IsNullOrEmpty(SAT5.SelectByDate(this.SatBrowserHide)))
            {
                SAT5.CurrentStep = SAT5.SATStep.IntoSelectCFDIType;
                this.SatBrowserHide.Navigate(SAT5.CurrentLink);
            }
            else
            {
                // Initial ranges are built from CurrentSettings only while ExpiredNumClickSearch
                // is false; when it is true, the ranges SAT5 already holds are kept and
                // NextRankInvoice continues from them.
                if (!SAT5.ExpiredNumClickSearch)
                {
                    SAT5.SetInitialsRanksInvoice(SAT5.CurrentSettings.InitialDate, SAT5.CurrentSettings.FinalDate, SAT5.CFDIType.Invoice);

                }
                
                cfdProcess.NextRankInvoice(this.SatBrowserHide, SATProgress);
                // The flag is read again after NextRankInvoice: only if it is still false is
                // Invoice marked finished and the browser sent back to the portal, where
                // GoToSelectCFDIType picks the next type or logs out. Otherwise this method starts
                // no navigation.
                if (!SAT5.ExpiredNumClickSearch)
                {
                    SAT5.SetCFDITypeAsFinished(SAT5.CFDIType.Invoice);
                    SAT5.CurrentStep = SAT5.SATStep.GoToSelectCFDIType;
                    SAT5.CurrentLink = SAT5.PortalAddress;
                    this.SatBrowserHide.Navigate(SAT5.PortalAddress);
                }
                
            }
        }

        /// <summary>
        /// Función que obtiene Facturas recibidas
        /// </summary>
        private void GetReceived()
        {
            SAT5.CurrentCFDIType = SAT5.CFDIType.Received;
            CLS_SATProcess cfdReceivedProcess = new CLS_SATProcess();
            // Same flow as GetInvoices, using the Received flag, its ranges and NextRankReceived;
            // a non-empty SelectByDate result reloads the current link and comes back here.
            if (!string.IsNullOrEmpty(SAT5.SelectByDate(this.SatBrowserHide)))
            {
                SAT5.CurrentStep = SAT5.SATStep.IntoSelectCFDIType;
                this.SatBrowserHide.Navigate(SAT5.CurrentLink);
            }
            else
            {
                if (!SAT5.ExpiredNumClickSearchReceived)
                {
                    SAT5.SetInitialsRanksReceived(SAT5.CurrentSettings.InitialDate, SAT5.CurrentSettings.FinalDate, SAT5.CFDIType.Received);
                }
                cfdReceivedProcess.NextRankReceived(this.SatBrowserHide, SATProgress);
                // Received is marked finished and the browser returned to the portal only when
                // ExpiredNumClickSearchReceived is still false after the range pass.
                if (!SAT5.ExpiredNumClickSearchReceived)
                {
                    SAT5.SetCFDITypeAsFinished(SAT5.CFDIType.Received);
                    SAT5.CurrentStep = SAT5.SATStep.GoToSelectCFDIType;
                    SAT5.CurrentLink = SAT5.PortalAddress;
                    this.SatBrowserHide.Navigate(SAT5.PortalAddress);
                }
                
            }
        }

        /// <summary>
        /// Busca siguiente tipo de comprobante (Emitidos / Recibidos)
        /// </summary>
        private void SearchCFDI()
        {
            //Establece el Tipo Actual
            SAT5.CurrentCFDIType = SAT5.GetNextType();
            // GetNextType gives the next pending type. Invoice maps to the emitter query page and
            // Received to the receiver query page; any other value leaves CurrentLink unchanged.
            switch (SAT5.CurrentCFDIType)
            {
                case SAT5.CFDIType.Invoice: SAT5.CurrentLink = SAT5.PortalAddress + "ConsultaEmisor.aspx/"; break;
                case SAT5.CFDIType.Received: SAT5.CurrentLink = SAT5.PortalAddress + "ConsultaReceptor.aspx/"; break;
            }
            // The IntoSelectCFDIType case in DocumentCompleted calls GetInvoices or GetReceived
            // only when CurrentLink equals one of these exact page addresses and matches
            // CurrentCFDIType, so link and type must be set together.
            SAT5.CurrentStep = SAT5.SATStep.IntoSelectCFDIType;
            this.SatBrowserHide.Navigate(SAT5.CurrentLink);
        }

        /// <summary>
        /// Ejecuta importación de los datos obtenidos
        /// </summary>
        private void ExecuteImport()
        {
            // The import does not run here. The first ResultTimer tick, 5000 ms later, calls
            // SaveAnalysis, which lets the DocumentCompleted handler that called this method
            // finish first.
            this.ResultTimer.Enabled = true;
            this.ResultTimer.Start();
        }

        /// <summary>
        /// Proceso para realizar la descarga del análisis 
        /// mediante metadatos.
        /// </summary>
        public void SaveAnalysis()
        {
            //Construimos el arreglo con los días a buscar
            List<CLS_SatCfdiDiarioInfo> diasDetallesLst = DS5.GetDaysFromRank(this.InitialDateEdit.DateTime, this.FinalDateEdit.DateTime);
            //Analizamos todo el arreglo de días a buscar
            DS5 satDS = new DS5();

            // Both arrays stay empty unless earlier steps stored comma-separated date strings in
            // Times500Invoices or Times500Received; the start button clears both before each run.
            string[] dates500Received = new string[] { };
            string[] dates500Invoices = new string[] { };

            if (!string.IsNullOrEmpty(SAT5.Times500Received))
            {
                dates500Received = SAT5.Times500Received.Split(',');
            }

            if (!string.IsNullOrEmpty(SAT5.Times500Invoices))
            {
                dates500Invoices = SAT5.Times500Invoices.Split(',');
            }

            DateTime tempDate;
            int i = 0;

            // The same day object serves both types in turn: its type, count and flag are
            // overwritten in place before the second Save.
            foreach (CLS_SatCfdiDiarioInfo diaDetalles in diasDetallesLst)
            {
                // The count covers one whole day, with FechaEmision from Fecha at 00:00:00 to
                // 23:59:59 (Fecha plus one day minus one second), for rows whose RFCEmisor is the
                // company RFC. When no row matches, the count is 0.
                if (InvoicesCheckEdit.Checked)
                {
                    //Asignamos el tipo de comprobante 
                    //En este caso es 0 para establecer que el comprobante es factura emitida
                    diaDetalles.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitida;
                    //Asignalos la cantidad de comprobantes encontrados al arreglo
                    diaDetalles.Cantidad = SAT5.dtMetadata.Select(
                        string.Format("FechaEmision>='{0}' AND FechaEmision<='{1}' AND RFCEmisor='{2}'",
                        diaDetalles.Fecha, diaDetalles.Fecha.AddDays(1).AddSeconds(-1), SAT5.CompanyInfo.Rfc)) is DataRow[] comunOriginalDataSelect && comunOriginalDataSelect.Length > 0 ? comunOriginalDataSelect.Length : 0;

                    //Se verifica si hubo 500.
                    if (dates500Invoices != null && dates500Invoices.Length > 0)
                    {
                        // MasQuinientos becomes true when any stored date falls inside this day's
                        // range, for example a mark at 14:30 on that day; the loop stops at the
                        // first match. Empty entries, such as the one left by a trailing comma,
                        // are skipped.
                        foreach (string dateString in dates500Invoices)
                        {
                            if (!string.IsNullOrEmpty(dateString))
                            {
                                tempDate = Convert.ToDateTime(dateString);
                                if (tempDate >= diaDetalles.Fecha)
                                {
                                    if (tempDate <= diaDetalles.Fecha.AddDays(1).AddSeconds(-1))
                                    {
                                        diaDetalles.MasQuinientos = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // A day is saved in every case except one: the search ended in SearchFailed
                    // and the day counted zero rows. Days with rows are still saved after a
                    // failure.
                    if (SAT5.CurrentStep != SAT5.SATStep.SearchFailed || diaDetalles.Cantidad > 0)
                    {
                        satDS.Save(diaDetalles);
                    }
                }

                if (ReceivedCheckEdit.Checked)
                {
                    //Asignamos el tipo de comprobante 
                    //En este caso es 1 para establecer que el comprobante es factura recibida
                    diaDetalles.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibida;
                    // Received counts rows whose RFCReceptor is the company RFC and whose
                    // RFCEmisor is not, so a document the company issued to itself is counted only
                    // as emitted.
                    diaDetalles.Cantidad = SAT5.dtMetadata.Select(
                        string.Format("FechaEmision>='{0}' AND FechaEmision<='{1}' AND RFCReceptor='{2}' AND RFCEmisor<>'{2}'",
                        diaDetalles.Fecha, diaDetalles.Fecha.AddDays(1).AddSeconds(-1), SAT5.CompanyInfo.Rfc)) is DataRow[] comunOriginalDataSelect && comunOriginalDataSelect.Length > 0 ? comunOriginalDataSelect.Length : 0;

                    //Se verifica si hubo 500.
                    diaDetalles.MasQuinientos = false;
                    // MasQuinientos is reset just above because the invoice branch may already
                    // have set it on this same object; without the reset, an emitted mark would
                    // carry into the received record.
                    if (dates500Received != null && dates500Received.Length > 0)
                    {
                        foreach (string dateString in dates500Received)
                        {
                            if (!string.IsNullOrEmpty(dateString))
                            {
                                tempDate = Convert.ToDateTime(dateString);
                                if (tempDate >= diaDetalles.Fecha)
                                {
                                    if (tempDate <= diaDetalles.Fecha.AddDays(1).AddSeconds(-1))
                                    {
                                        diaDetalles.MasQuinientos = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Same saving rule as for emitted documents: a day is skipped only when its
                    // count is zero after a failed search.
                    if (SAT5.CurrentStep != SAT5.SATStep.SearchFailed || diaDetalles.Cantidad > 0)
                    {
                        satDS.Save(diaDetalles);
                    }
                }
                
                // Progress counts days, not saves: with 30 days, day 15 shows 50%. The 500 ms
                // pause runs on the UI thread, so 30 days take at least 15 seconds.
                IncrementProgress(++i, diaDetalles.Fecha.ToString(), diasDetallesLst.Count);
                System.Threading.Thread.Sleep(500);
            }

            // After the loop the button is enabled again, the bar is set to 100% with COMPLETADO,
            // and the form closes. FormClosing allows this because CurrentStep is SearchFinished
            // or SearchFailed by then.
            this.startbarButtonItem.Enabled = true;
            IncrementProgress(diasDetallesLst.Count, "COMPLETADO", diasDetallesLst.Count);
            if (!this.IsAuto)
            {
                MessageBox.Show("Proceso finalizado correctamente", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            this.Close();
        }

        /// <summary>
        /// Construye el arreglo con los días a buscar
        /// </summary>
        /// <returns></returns>
        public List<CLS_SatCfdiDiarioInfo> BuiltArrayDates()
        {
            try
            {
                DateTime date = this.InitialDateEdit.DateTime, finalDate = this.FinalDateEdit.DateTime;
                List<CLS_SatCfdiDiarioInfo> diasDetalles = new List<CLS_SatCfdiDiarioInfo>();
                // Days run from the initial date up to, but not including, the final date, one
                // entry per day; an initial date three days before the final one gives three
                // entries. When the initial date is not earlier, the method returns null rather
                // than an empty list.
                if (date < finalDate)
                {
                    for (; date != finalDate; date = date.AddDays(1)) { diasDetalles.Add(new CLS_SatCfdiDiarioInfo { Fecha = date }); }
                    return diasDetalles;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception error)
            {
                // Any exception is rethrown as a new Exception whose message starts with the
                // method name; the original exception is not attached as the inner exception.
                throw new Exception(string.Format("BuiltArrayDates: {0}", error.Message));
            }
        }

        /// <summary>
        /// Función que incrementa el progreso
        /// </summary>
        /// <param name="i">Número de día del arreglo días a buscar</param>
        private void IncrementProgress(int i, string uuid, int total)
        {
            // The percentage is i over total times 100, computed in double so that 1 of 3 gives
            // 33.33 instead of 0; with a total of 0, as for an empty day list, the value is NaN.
            this.GralProgressBarControl.EditValue = ((double)i / total) * 100;
            this.ImportLabelControl.Text = string.Format("Progreso de Importación {0} de {1} [{2}]", i, total, uuid);
            // DoEvents lets the bar and label repaint while SaveAnalysis keeps the UI thread busy;
            // it also lets other queued events run in the middle of that loop.
            Application.DoEvents();
        }

        /// <summary>
        /// Cierra sesión desde el SAT
        /// </summary>
        private void CloseSessionSAT()
        {
            // The step is set to Logout before navigating, so the login-page check in
            // DocumentCompleted does not treat the redirect as an expired session. CurrentLink
            // receives the value the Logout case compares against to mark the search finished.
            SAT5.CurrentStep = SAT5.SATStep.Logout;
            SAT5.CurrentLink = "https://cfdiau.sat.gob.mx/nidp/lofc.jsp";
            this.SatBrowserHide.Navigate(string.Format("{0}{1}", SAT5.PortalAddress,
                            "/logout.aspx?salir=y"));
        }
        #endregion "Funciones - Procedimientos"

        #region "Eventos"
        private void ResultTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before SaveAnalysis runs because SaveAnalysis calls
            // Application.DoEvents; a timer still running could tick inside that loop and start a
            // second analysis.
            this.ResultTimer.Stop();
            this.SaveAnalysis();
        }

        /// <summary>
        /// Evento Load del formulario
        /// </summary>
        private void xANC400010_Load(object sender, EventArgs e)
        {
            try
            {
                //Se establece el nombre del formulario 
                this.FormNameBarStaticItem.Caption = this.Name;

                // Quiet is set first because FormClosing permits closing only in Quiet,
                // SearchFinished, SearchFailed or OnlyRefresh; the Close calls on the early exits
                // below depend on it.
                SAT5.CurrentStep = SAT5.SATStep.Quiet;

                
                CLS_CompaniaBAL companiaBAL = new CLS_CompaniaBAL();
                // CompanyInfo and GeneralConfig go into SAT5's shared state, where the start
                // button, the daily counts and the progress labels read them.
                SAT5.CompanyInfo = companiaBAL.GetCompaniaInfo();
                bool findCompany = true;
                if (SAT5.CompanyInfo == null) { findCompany = false; }
                if (!findCompany)
                {
                    MessageBox.Show("Falta configurar datos de la Empresa", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                CLS_GeneralConfig_BAL BALGeneralConfig = new CLS_GeneralConfig_BAL();
                SAT5.GeneralConfig = BALGeneralConfig.GetGeneralConfigInfo();
                bool finded = true;

                // The configuration counts as present only when its Id is above zero and its SAT
                // password is not empty.
                if (SAT5.GeneralConfig == null) { finded = false; }
                if (0 >= SAT5.GeneralConfig.Id) { finded = false; }
                if (string.IsNullOrEmpty(SAT5.GeneralConfig.ContrasenaSAT)) { finded = false; }

                if (!finded)
                {
                    MessageBox.Show("Falta guardar la configuración general", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.Close();
                    return;
                }

                // The designer text holds {0} and {1}, which are filled with the RFC and the
                // company name; once formatted, no placeholders remain.
                this.CompanyLabelControl.Text = string.Format(this.CompanyLabelControl.Text, SAT5.CompanyInfo.Rfc, SAT5.CompanyInfo.RazonSocial);

                //Cargar le parámetros en sus valores respectivos
                this.DaysSpinEdit.Value = SAT5.GeneralConfig.IntervalDays;
                // These controls start from GeneralConfig, and the start button writes their
                // values back into GeneralConfig.
                this.TryMounthCheckEdit.Checked = SAT5.GeneralConfig.TryMonth;
                this.PartDayInComboBoxEdit.Text = SAT5.GeneralConfig.PartDay1.ToString();
                this.PartDayReComboBoxEdit.Text = SAT5.GeneralConfig.PartDay2.ToString();

                // Both dates default to today; the start button turns the final date into the end
                // of that day, so a one-day search covers 00:00:00 to 23:59:59.
                this.InitialDateEdit.EditValue = DateTime.Today;
                this.FinalDateEdit.EditValue = DateTime.Today;

                // A retry run skips login entirely. Otherwise an automatic run repeats a login
                // dialog, and a manual run shows a different dialog once.
                if (!this.RetryProcess)
                {
                    if (this.IsAuto)
                    {
                        // At most three attempts are made: the third failed attempt throws, and
                        // the catch at the end of Load closes the form.
                        int count = 0;

                        bool findSAT = true;
                        while (findSAT)
                        {
                            count++;
                            bool sessionFinded = true;
                            xANC100013 loginModalSAT = new xANC100013() { Size = new Size(5, 5) };
                            loginModalSAT.AttemptLogin = count;
                            loginModalSAT.ShowDialog();



                            // A session counts as found only when the dialog reports no error, its
                            // browser exists, its URL equals PortalAddress exactly, and, if a
                            // document is loaded, that page contains the element with id
                            // ctl00_MainContent_UpnlBusqueda.
                            if (!string.IsNullOrEmpty(loginModalSAT.ErrorMessage))
                            {
                                sessionFinded = false;
                            }
                            else if (loginModalSAT.WebBrowserSAT == null)
                            {
                                sessionFinded = false;
                            }
                            else if (loginModalSAT.WebBrowserSAT != null)
                            {
                                if (loginModalSAT.WebBrowserSAT.Url.ToString() != SAT5.PortalAddress)
                                {
                                    sessionFinded = false;
                                }
                                else if (loginModalSAT.WebBrowserSAT != null)
                                {
                                    if (loginModalSAT.WebBrowserSAT.Document != null)
                                    {
                                        if (loginModalSAT.WebBrowserSAT.Document.GetElementById("ctl00_MainContent_UpnlBusqueda") == null)
                                        {
                                            sessionFinded = false;
                                        }
                                    }
                                }
                            }

                            if (!sessionFinded && count == 3)
                            {
                                throw new Exception("No se pudo iniciar sesión en SAT");
                            }

                            if (sessionFinded)
                            {
                                findSAT = false;
                            }
                        }
                    }
                    else
                    {
                        xANC490010 loginModalSAT = new xANC490010();
                        loginModalSAT.ShowDialog();
                        // Only the static WebSAT of xANC490010 is checked. Close is requested
                        // without returning, so the browser setup below still runs.
                        if (xANC490010.WebSAT == null)
                        {
                            this.Close();
                        }
                    }
                }

                Control.CheckForIllegalCrossThreadCalls = false;

                // The browser is created only after login, and its DocumentCompleted handler is
                // attached here once; it is detached when the search finishes or fails.
                // ScriptErrorsSuppressed keeps page script errors from opening dialogs.
                this.SatBrowserHide = new System.Windows.Forms.WebBrowser();
                this.SatBrowserHide.ScriptErrorsSuppressed = true;
                //Se establece el evento para el Browser
                this.SatBrowserHide.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.SATWebBrowser_DocumentCompleted2);
                
                // An automatic run copies types and dates from the CurrentSettings prepared by the
                // caller and presses the start button in code; the start handler then replaces
                // CurrentSettings with a new object built from these controls.
                if (this.IsAuto)
                {
                    this.InvoicesCheckEdit.Checked = SAT5.CurrentSettings.SaveInvoice;
                    this.ReceivedCheckEdit.Checked = SAT5.CurrentSettings.SaveReceived;
                    this.InitialDateEdit.DateTime = SAT5.CurrentSettings.InitialDate;
                    this.FinalDateEdit.DateTime = SAT5.CurrentSettings.FinalDate;
                    this.startbarButtonItem.PerformClick();
                }
            }
            catch (Exception)
            {
                this.Close();
            }
        }

        private void xANC400010_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is allowed only in the idle and final steps. During any navigation step the
            // close is cancelled with a message, so closing the form does not stop a running
            // search.
            bool findStep = false;
            switch (SAT5.CurrentStep)
            {
                case SAT5.SATStep.Quiet:
                case SAT5.SATStep.SearchFinished:
                case SAT5.SATStep.SearchFailed:
                case SAT5.SATStep.OnlyRefresh: findStep = true; break;
            }

            if (!findStep)
            {
                MessageBox.Show("No puede detener el proceso en este momento. [En ejecución]", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        private void ProgressMetadata_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The search label uses the third '|'-separated field of the shared bar's Tag and
                // the current range dates. Any exception is swallowed by the empty catch, and the
                // labels keep their previous text.
                string[] progressArray = SAT5.ProgressMetadata.Tag.ToString().Split('|');
                this.BusquedaLabelControl.Text = string.Format("Progreso de Búsqueda de {0} ({1} a {2})",
                                    progressArray[2].ToString(), SAT5.CurrentInitialDate.ToString("dd-MM-yyyy H:mm:ss")
                                    , SAT5.CurrentFinalDate.ToString("dd-MM-yyyy H:mm:ss"));

                if (SAT5.dtMetadata.Rows is DataRowCollection dataRows)
                {
                    // Emitted counts rows with the company as issuer; received counts rows with
                    // the company as receiver but not as issuer. These match the SaveAnalysis
                    // filters but cover all dates, and Total counts every row.
                    string expressionEmitidas = string.Format("{0}='{1}'", "RFCEmisor", SAT5.CompanyInfo.Rfc);
                    string expressionRecibidas = string.Format("{0}='{1}' AND {2}<>'{3}' ", "RFCReceptor", SAT5.CompanyInfo.Rfc, "RFCEmisor", SAT5.CompanyInfo.Rfc);

                    this.InvoicesLabelControl.Text = string.Format("Emitidos: {0}", SAT5.dtMetadata.Select(expressionEmitidas).Length);
                    this.ReceivedLabelControl.Text = string.Format("Recibidos: {0}", SAT5.dtMetadata.Select(expressionRecibidas).Length);
                    this.TotalLabelControl.Text = string.Format("Total: {0}", SAT5.dtMetadata.Rows.Count);

                }
            }
            catch { }
        }

        /// <summary>
        /// Evento ItemClick del Botón Aceptar
        /// </summary>
        private void startbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // A new CurrentSettings object is built on each click. FinalDate becomes the end
                // of the chosen day: a final date at 00:00:00 becomes 23:59:59 of that same day.
                SAT5.CurrentSettings = new CLS_SATProcess_Info();
                SAT5.CurrentSettings.SaveInvoice = this.InvoicesCheckEdit.Checked;
                SAT5.CurrentSettings.SaveReceived = this.ReceivedCheckEdit.Checked;
                SAT5.CurrentSettings.InitialDate = this.InitialDateEdit.DateTime;
                SAT5.CurrentSettings.FinalDate = this.FinalDateEdit.DateTime.AddDays(1).AddSeconds(-1);
                SAT5.CurrentSettings.StartOn = DateTime.Now;
                SAT5.CurrentSettings.EndOn = DateTime.Now;
                SAT5.CurrentSettings.Complement = string.Empty;
                SAT5.CurrentSettings.ProcessUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales;

                // The advanced options are written back into the shared GeneralConfig. The split
                // values come from a fixed list of 1 to 96; text that is not a number makes
                // Convert.ToInt32 throw, and the catch shows the error.
                SAT5.GeneralConfig.IntervalDays = (int) this.DaysSpinEdit.Value;
                SAT5.GeneralConfig.TryMonth = this.TryMounthCheckEdit.Checked;
                SAT5.GeneralConfig.PartDay1 = Convert.ToInt32(this.PartDayInComboBoxEdit.Text);
                SAT5.GeneralConfig.PartDay2 = Convert.ToInt32(this.PartDayReComboBoxEdit.Text);

                SAT5.CurrentSettings.RetryImport = 4;
                SAT5.CurrentSettings.RetryImportReceived = 4;

                // These checks run after CurrentSettings and GeneralConfig have already been
                // overwritten, so a rejected click still leaves them changed; nothing is navigated
                // until the checks pass.
                if (!this.InvoicesCheckEdit.Checked && !this.ReceivedCheckEdit.Checked)
                {
                    MessageBox.Show("Seleccione el tipo de comprobante", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else if (this.InitialDateEdit.DateTime > this.FinalDateEdit.DateTime)
                {
                    MessageBox.Show("La fecha inicial no puede ser mayor a la fecha final", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                SAT5.VerifySATProcessCFDIColumns();
                SAT5.VerifySATProcessCANCColumns();
                SAT5.VerifyMetadataColumns();

                //Se establecen estos valores para Emitidas y las  
                SAT5.Times500Invoices = string.Empty;
                // Both 500-mark lists are cleared so that SaveAnalysis sees only marks recorded
                // during this run.
                SAT5.Times500Received = string.Empty;

                SAT5.IsMetadata = true;
                
                // The button and the parameter pane stay disabled for the whole run; SaveAnalysis
                // enables only the button again, just before closing the form.
                this.startbarButtonItem.Enabled = false;
                this.ParamsNavigationPane.Enabled = false;

                // Each checked type is registered with AddCFDIType; GetNextType and
                // CanFindCFDIType later draw on these when the browser returns to the portal.
                if (this.InvoicesCheckEdit.Checked)
                {
                    SAT5.AddCFDIType(SAT5.CFDIType.Invoice);
                }
                if (this.ReceivedCheckEdit.Checked)
                {
                    SAT5.AddCFDIType(SAT5.CFDIType.Received);
                }

                // Total seconds is the range length times the row count of CFDITypeSelected. One
                // day gives 86,399 seconds after the end-of-day adjustment, and with two rows the
                // total is 172,798.
                double totalSeconds = (SAT5.CurrentSettings.FinalDate - SAT5.CurrentSettings.InitialDate).TotalSeconds * SAT5.CFDITypeSelected.Rows.Count;
                
                // A new progress bar goes into SAT5's shared state with the same size and position
                // as BusqProgressBarControl, which is then hidden so the new bar shows in its
                // place. Its Tag starts as the total seconds and 0 joined by '|', and every change
                // of its value refreshes the count labels.
                SAT5.ProgressMetadata = new DevExpress.XtraEditors.ProgressBarControl();
                SAT5.ProgressMetadata.Size = new Size(this.BusqProgressBarControl.Size.Width, this.BusqProgressBarControl.Size.Height);
                SAT5.ProgressMetadata.Location = new Point(this.BusqProgressBarControl.Location.X, this.BusqProgressBarControl.Location.Y);
                SAT5.ProgressMetadata.Properties.ShowTitle = true;
                SAT5.ProgressMetadata.Tag = string.Format("{0}|{1}", totalSeconds, 0);
                SAT5.ProgressMetadata.EditValueChanged += new System.EventHandler(this.ProgressMetadata_EditValueChanged);
                this.ProgresoGroupControl.Controls.Add(SAT5.ProgressMetadata);

                this.BusqProgressBarControl.Visible = false;

                // The run starts by loading the portal page with step GoToSelectCFDIType;
                // everything after that happens in DocumentCompleted.
                SAT5.CurrentStep = SAT5.SATStep.GoToSelectCFDIType;
                SAT5.CurrentLink = SAT5.PortalAddress;
                this.SatBrowserHide.Navigate(SAT5.PortalAddress);
            }
            catch (Exception error)
            {
                MessageBox.Show(string.Format("startbarButtonItem_ItemClick: {0}", error.Message));
            }
        }

        /// <summary>
        /// Browser para ejecutar procesos.
        /// </summary>
        private void SATWebBrowser_DocumentCompleted2(System.Object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // Events without a document are ignored. Reaching either login page while the step
                // is not Logout counts as an expired session: the throw lands in the catch below,
                // which marks the search as failed.
                if (this.SatBrowserHide.Document == null) { return; }
                if (this.SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/lofc.jsp")
                    || this.SatBrowserHide.Url.ToString().Contains("https://cfdiau.sat.gob.mx/nidp/wsfed/ep?id=SATUPCFDiCon"))
                {
                    if (SAT5.CurrentStep != SAT5.SATStep.Logout)
                        throw new Exception("La sesión con el SAT expiró, el SAT no respondió.");
                }

                switch (SAT5.CurrentStep)
                {
                    case SAT5.SATStep.GoToSelectCFDIType:
                        // Back on the portal page with a type still to search, the next type is
                        // opened; when none is left, the session is closed.
                        if (SAT5.CurrentLink == SAT5.PortalAddress && SAT5.CanFindCFDIType())
                        {
                            this.SearchCFDI();
                        }
                        else
                        {
                            this.CloseSessionSAT();
                        }
                        break;
                    case SAT5.SATStep.IntoSelectCFDIType:
                        // Both checks compare the stored link and type, not the browser's current
                        // URL, and at most one of them matches in a pass.
                        if (SAT5.CurrentLink == SAT5.PortalAddress + "ConsultaEmisor.aspx/" && SAT5.CurrentCFDIType == SAT5.CFDIType.Invoice)
                        {
                            //Obtener Facturas
                            this.GetInvoices();
                        }
                        if (SAT5.CurrentLink == SAT5.PortalAddress + "ConsultaReceptor.aspx/" && SAT5.CurrentCFDIType == SAT5.CFDIType.Received)
                        {
                            //Obtener Recibidos
                            this.GetReceived();
                        }
                        break;
                    case SAT5.SATStep.Logout:
                        // CloseSessionSAT stores exactly this value in CurrentLink, so the first
                        // page that completes in the Logout step ends the search.
                        if (SAT5.CurrentLink == "https://cfdiau.sat.gob.mx/nidp/lofc.jsp")
                        {
                            SAT5.CurrentStep = SAT5.SATStep.SearchFinished;
                        }
                        break;
                }
                return;
            }
            catch (Exception error)
            {
                // An exception in any step marks the search as failed and keeps its message in
                // Comments for the box shown in the finally block.
                SAT5.CurrentStep = SAT5.SATStep.SearchFailed;
                SAT5.CurrentSettings.Comments = error.Message;
                return;
            }
            finally
            {
                // The finally block runs after every event but acts only in the two final steps.
                // In both, it detaches the handler so that later pages are ignored, then starts
                // the timer that counts and saves what was found. A failed search still imports,
                // after the user is told why.
                if (SAT5.CurrentStep == SAT5.SATStep.SearchFinished)
                {
                    
                    SAT5.CurrentSettings.Comments = string.Empty;
                    if (IsCancelledByUser)
                    {
                        SAT5.CurrentSettings.Comments = "Proceso detenido por el usuario";
                    }
                    //Cierra evento Browser
                    this.SatBrowserHide.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(this.SATWebBrowser_DocumentCompleted2);
                    this.ExecuteImport();
                }
                if (SAT5.CurrentStep == SAT5.SATStep.SearchFailed)
                {
                    MessageBox.Show(string.Format("Error durante la búsqueda, el proceso se detendrá después de descargar e importar los encontrados.{1}Error: {0}", SAT5.CurrentSettings.Comments, "\n"), "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.SatBrowserHide.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(this.SATWebBrowser_DocumentCompleted2);
                    this.ExecuteImport();
                }
            }
        }

        #endregion "Eventos"
    }
}
