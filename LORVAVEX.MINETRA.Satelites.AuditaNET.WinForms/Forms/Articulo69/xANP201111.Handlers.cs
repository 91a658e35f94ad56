/*
 * Event handlers and helpers for a form that checks lists of RFCs under Article 69 or 69B,
 * switching every business-layer call on CurrentArticle. The verification routines fill the shared
 * dsVALIDATIONS DataSet under the names "RFCInternos" and "RFCExternos" and move the
 * Total_A_Verificar and Total_Encontrado counters. They set VerificacionFinalizada when done.
 * timer1 polls those fields to update the wait form, rebind both grids and, in automatic mode,
 * send the results by email and close. InitData must run before the rest, because it creates
 * dsVALIDATIONS and the result table structure that later handlers clone or add to.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
    #region USING DIRECTIVES

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;

    using CoreFoundation.eBook.BusinessLayer.DefaultBooks;
    using CoreFoundation.eBook.EntityObjects.DefaultBooks;
    using CoreFoundation.Estuder.BusinessLayer;
    using CoreFoundation.Estuder.EntityObjects;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraSplashScreen;
    using PROCNASA.BusinessLayer;
    using Properties;
    using Satelites.AuditaNET.Core.BusinessLayer;
    using Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
    using Satelites.AuditaNET.Core.EntityObjects.Articulo69;

    #endregion

    public partial class xANP201111 : DevExpress.XtraEditors.XtraForm
    {
        #region BarButtons

        /// <summary>
        /// Exports the visible grid to a temporary .xls file, mails it with an HTML-style body
        /// built from dtRFCsInternos, then deletes the file. CompanyInfo is refreshed first because
        /// its Rfc becomes part of the attachment name. Any exception in the whole sequence ends in
        /// a single error dialog showing the full exception text.
        /// </summary>
        private void bbEnviarMail_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                CLS_CompaniaBAL oCompaniaBAL = new CLS_CompaniaBAL();
                this.CompanyInfo = oCompaniaBAL.GetCompaniaInfo();

                // Defaults to Yes so that automatic runs send without asking; only interactive
                // runs show the confirmation prompt.
                DialogResult DrMensaje = DialogResult.Yes;
                if (this.AutoVerify == AutoStart.No)
                {
                    DrMensaje = MessageBox.Show("¿Desea Enviar el Correo Electronico?", "Envio Correo", MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Question);
                }
                if (DrMensaje == DialogResult.Yes)
                {
                    
                    CLS_EstuderConfigurationInfo oCfg = new CLS_EstuderConfigurationInfo();
                    CLS_ClientConfiguration oCfgBAL = new CLS_ClientConfiguration();

                    // This configuration decides whether sending is possible and who receives the
                    // mail. The SMTP parameters used for the send come from a second GetConfig
                    // call below.
                    oCfg = oCfgBAL.GetConfig();

                    CLS_Articulo69BAL oArticulo69BAL = new CLS_Articulo69BAL();
                    CLS_Articulo69B_BAL lArticulo69BAL = new CLS_Articulo69B_BAL();

                    // Sending goes ahead only when the SMTP login is non-empty and differs from
                    // one fixed account value. Otherwise the user is told to configure mail.
                    if (oCfg.SmtpLogin != "cuenta.demo@correo.example" && !string.IsNullOrEmpty(oCfg.SmtpLogin))
                    {

                        ProgramMessageBarStaticItem.Caption = "Enviando Correo...................";
                        CLS_ClientConfiguration cfgbal = new CLS_ClientConfiguration();
                        CLS_EstuderConfigurationInfo cfg = cfgbal.GetConfig();

                        string sBody = string.Empty;
                        // The body template and the subject both follow the current article type
                        // and are built from the same dtRFCsInternos table that the verification
                        // loaded.
                        sBody = this.CurrentArticle == ArticleType.Articulo69 
                                ? oArticulo69BAL.GetPlantillaArticulo69(this.dtRFCsInternos) 
                                : lArticulo69BAL.GetPlantillaArticulo69B(this.dtRFCsInternos);

                        string Subject = this.CurrentArticle == ArticleType.Articulo69
                                             ? "Reporte de Estados de RFCs bajo el Articulo 69"
                                             : "Reporte de Estados de RFCs bajo el Articulo 69B";

                        // The path is built from the working directory, a Temp subfolder, the
                        // company RFC, an underscore and the local time parts. The parts are
                        // concatenated without separators or zero padding, so month 3 is written
                        // as "3", not "03".
                        string Archivo = string.Format("{0}{1}{2}_{3}{4}{5}{6}{7}{8}.xls", System.Environment.CurrentDirectory,
                                                       @"\Temp\", this.CompanyInfo.Rfc, DateTime.Now.Year, DateTime.Now.Month,
                                                       DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                        // The first tab exports the Boletinados view of gridControl1; any other
                        // tab exports the RFC view of gridControl2. The invoice detail view is
                        // passed in both cases.
                        if (this.xtraTabControl1.SelectedTabPage == this.xtraTabPage1)
                        {
                            ExportToExcel(Archivo, this.gridViewBoletinados, this.gridViewFacturas, this.gridControl1, false, false);
                        }
                        else
                        {
                            ExportToExcel(Archivo, this.RFCSgridView, this.gridViewFacturas, this.gridControl2, false, false);
                        }

                        List<string> lstAttachment = new List<string> { Archivo };

                        List<string> lstUsrs = new List<string>();
                        // AdministratorEmail may hold several addresses separated by ';'. Each
                        // piece is added as-is, with no trimming. When it is empty, the mail goes
                        // back to the SMTP login account.
                        if (!string.IsNullOrEmpty(oCfg.AdministratorEmail.ToString()))
                        {
                            foreach (string address in oCfg.AdministratorEmail.ToString().Split(';'))
                            {
                                lstUsrs.Add(address);
                            }
                        }
                        else
                        {
                            lstUsrs.Add(oCfg.SmtpLogin.ToString());
                        }

                        // The SMTP login is used both as the account and as the sender address,
                        // and the subject is passed twice.
                        CLS_Email.SendEmailMessage(cfg.SmtpServer, cfg.SmtpPort, cfg.SmtpLogin, cfg.SmtpPass, cfg.SmtpLogin, Subject, lstUsrs,
                                                   Subject, sBody, false, true, lstAttachment, cfg.SmtpSSL);

                        // Failing to delete the temporary attachment is ignored so that a locked
                        // file does not turn a successful send into an error dialog.
                        try
                        {
                            if (File.Exists(Archivo)) {
                          File.Delete(Archivo);
                        }
                        }
                        catch
                        {
                            
                        }

                        ProgramMessageBarStaticItem.Caption = "";

                        // In automatic mode the confirmation is suppressed because timer1 closes
                        // the form right after this handler returns.
                        if (this.AutoVerify == AutoStart.No)
                        {
                            MessageBox.Show("Correo Enviado", " Envio Correo", MessageBoxButtons.OK);
                        }
                    }
                    else {
                        MessageBox.Show("No hay Correo Configurado. Favor de configurarlo presionando F5", 
                                        " Envio Correo", MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
               MessageBox.Show(ex.ToString(), "Error de Envio de Correo", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion 

        #region GridControl Events 

        /// <summary>
        /// Records the invoice number of the focused row, but only when the event comes from a
        /// detail (child) view. If there is no focused row, or Num_doc cannot be converted, the
        /// exception is swallowed and IDSeleccionada keeps its previous value.
        /// </summary>
        private void gridViewFacturas_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                if (((GridView) sender).IsDetailView)
                {
                    DataRow row = (sender as GridView).GetFocusedDataRow();
                    this.IDSeleccionada = Convert.ToInt32(row["Num_doc"]);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the Boletinados detail handler, but for the individual search tab. It reads the
        /// lower-case "num_doc" column into IDSeleccionadaIndividual.
        /// </summary>
        private void FacturasgridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                if (((GridView)sender).IsDetailView)
                {
                    DataRow row = (sender as GridView).GetFocusedDataRow();
                    this.IDSeleccionadaIndividual = Convert.ToInt32(row["num_doc"]);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the RFCs typed in the search box, one per line, and shows them in gridControl2 as
        /// the "RFCInternos" table of dsVALIDATIONS.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            DataTable dtEFCsResult = new DataTable();
            CLS_Articulo69BAL oArticulo69BAL = new CLS_Articulo69BAL();
            CLS_Articulo69B_BAL oArticulo69B_BAL = new CLS_Articulo69B_BAL();
            gridControl1.DataSource = null;

            string sQuery = string.Empty;
            string stipofiltro = string.Empty;
            
            // Splitting keeps empty entries, so a trailing line break adds an empty quoted item to
            // the list.
            string[] sStrings = this.textBoxListaEFC.Text.Split(new[] { "\r\n" }, StringSplitOptions.None);
            if (!string.IsNullOrEmpty(this.textBoxListaEFC.Text) && sStrings != null && sStrings.Length > 0)
            {
                // Builds a comma-separated list of single-quoted RFCs with embedded quotes
                // doubled. For example, lines "AAA" and "O'B" produce 'AAA','O''B'.
                foreach (string i in sStrings)
                {
                    if (string.IsNullOrEmpty(sQuery))
                    {
                        sQuery = "'" + i.Replace("'", "''") + "'";
                    }
                    else
                    {
                        sQuery = sQuery + ",'" + i.Replace("'", "''") + "'";
                    }
                }

                // With both combos on their first entry, only the RFC list filters the query.
                // Otherwise the date range, formatted as yyyy-MM-dd, and both combo texts are
                // passed along with the list.
                if (this.comboBoxEditTipoIndividual.SelectedIndex == 0 &&
                    this.comboBoxEditorigenindividual.SelectedIndex == 0)
                {
                    this.dtRFCsInternos = this.CurrentArticle == ArticleType.Articulo69 
                                            ? oArticulo69BAL.GetListaRFC(sQuery) 
                                            : oArticulo69B_BAL.GetListaRFC(sQuery);
                    this.ValidarDatatable = true;
                }
                else
                {
                    this.dtRFCsInternos = this.CurrentArticle == ArticleType.Articulo69 
                                        ?oArticulo69BAL.GetListaRFC(Convert.ToDateTime(this.dateEditFHAINI.EditValue).ToString("yyyy-MM-dd")
                                                                    , Convert.ToDateTime(this.dateEditFHAFINAL.EditValue).ToString("yyyy-MM-dd")
                                                                    , this.comboBoxEditTipoIndividual.Text
                                                                    , this.comboBoxEditorigenindividual.Text
                                                                    , sQuery)
                                        : oArticulo69B_BAL.GetListaRFC(Convert.ToDateTime(this.dateEditFHAINI.EditValue).ToString("yyyy-MM-dd")
                                                                    , Convert.ToDateTime(this.dateEditFHAFINAL.EditValue).ToString("yyyy-MM-dd")
                                                                    , this.comboBoxEditTipoIndividual.Text
                                                                    , this.comboBoxEditorigenindividual.Text
                                                                    , sQuery);
                    this.ValidarDatatable = true;
                }

                // A DataSet cannot hold two tables with the same name, so any earlier
                // "RFCInternos" is removed before the new one is added under that name.
                if (this.dsVALIDATIONS.Tables.Contains("RFCInternos"))
                {
                    this.dsVALIDATIONS.Tables.Remove("RFCInternos");
                }

                this.dtRFCsInternos.TableName = "RFCInternos";
                this.dsVALIDATIONS.Tables.Add(this.dtRFCsInternos);

                if (!this.ValidarDatatable)
                {
                    this.ValidarDatatable = true;
                }

                this.gridControl2.DataSource = this.dsVALIDATIONS.Tables["RFCInternos"];
                this.gridControl2.RefreshDataSource();
            }
            else
            {
                MessageBox.Show("No hay RFCs en la lista de Buscar RFCs", " Buscar", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Only clears the search text; the grids and dsVALIDATIONS keep their current data.
        /// </summary>
        private void btnLimpiar_Click(object sender, EventArgs e)
        {
            this.textBoxListaEFC.Text = string.Empty;
        }

        /// <summary>
        /// Stores the ID and RFC of the focused supplier row. When nothing is focused, or ID is not
        /// numeric, the exception is swallowed and the previous selection stays.
        /// </summary>
        private void gridViewBoletinados_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                DataRow row = (sender as GridView).GetFocusedDataRow();
                this.ProveedoresSeleccionados = Convert.ToInt32(row["ID"]);
                this.RFCProveedor = row["RFC"].ToString();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Individual-tab counterpart of the Boletinados focus handler, writing to the *Individual
        /// fields.
        /// </summary>
        private void RFCSgridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                DataRow row = (sender as GridView).GetFocusedDataRow();
                this.ProveedoresSeleccionadosIndividual = Convert.ToInt32(row["ID"]);
                this.RFCProveedorIndividual = row["RFC"].ToString();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cancellation only raises the CancelarVerificacion flag. The verification routines check
        /// it after their work, and timer1 uses it to finish. The button is disabled so the request
        /// cannot be repeated while a run is active.
        /// </summary>
        private void barLargeButtonItemCancelar_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (MessageBox.Show("¿Desea Cancelar la Verificacion", "Cancelar", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes) {
                this.CancelarVerificacion = true;

                this.barLargeButtonItemCancelar.Enabled = false;
            }
            

        }

        /// <summary>
        /// Polls the shared counters and flags on each tick. It updates the wait form text and,
        /// once a run is finished, tears down the progress UI and rebinds the grids. Any exception
        /// is swallowed, so a failed tick is simply retried on the next one.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // The first tab shows "found of total" progress; the other tab shows only the
                // total being processed.
                if (this.xtraTabControl1.SelectedTabPage == this.xtraTabPage1)
                {
                    splashScreenManager1.SetWaitFormDescription("Procesando......" +  Total_Encontrado.ToString() + " de " + Total_A_Verificar.ToString());
                }
                else {
                    splashScreenManager1.SetWaitFormDescription("Procesando " + Total_A_Verificar.ToString() + " RFCs.");
                }

                // && binds tighter than ||, so this reads as (all counted and finished) or
                // (cancelled and finished). Neither case fires until
                // VerificacionFinalizada is set.
                if (Total_Encontrado == Total_A_Verificar && VerificacionFinalizada 
                    || this.CancelarVerificacion && VerificacionFinalizada ) {

                    // The wait form is closed only if it is visible, since CloseWaitForm on a
                    // closed form would fail.
                    if (splashScreenManager1.IsSplashFormVisible) {
                        splashScreenManager1.CloseWaitForm();
                    }
                    
                  bbtnConsultar.Enabled = true;

                    if (this.xtraTabControl1.SelectedTabPage == this.xtraTabPage1) {
                        // The grids are rebound by table name. If a run did not create
                        // "RFCExternos", the DataTableCollection indexer returns null and
                        // gridControl2 is left without data.
                        gridControl1.DataSource = dsVALIDATIONS.Tables["RFCInternos"];
                        gridControl1.RefreshDataSource();

                        gridControl2.DataSource = dsVALIDATIONS.Tables["RFCExternos"];
                        gridControl2.RefreshDataSource();


                        // Automatic runs send the email and then close the form. Invoke runs this
                        // on the form's UI thread.
                        if (this.AutoVerify == AutoStart.Yes)
                        {
                            Invoke(new Action(() =>
                            {
                                bbEnviarMail.PerformClick();
                                Close();
                            }));
                        }

                    }
                    else {
                        gridControl1.DataSource = dsVALIDATIONS.Tables["RFCInternos"];
                        gridControl1.RefreshDataSource();

                        gridControl2.DataSource = dsVALIDATIONS.Tables["RFCExternos"];
                        gridControl2.RefreshDataSource();

                    }

                    // Stopping the timer and zeroing the counters and both flags makes the next
                    // run start from a clean state. Otherwise the completion check would fire
                    // again immediately.
                    this.timer1.Enabled = false;
                    this.timer1.Stop();
                    this.Total_Encontrado = 0;
                    this.Total_A_Verificar = 0;
                    this.VerificacionFinalizada = false;
                    this.CancelarVerificacion = false;

                }

            }
            catch
            {
            }
        }

        #endregion

        #region Combos

        private void TipoFiltrocomboBoxEdit_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.TipoFiltrocomboBoxEdit.EditValue.ToString() != "Todos")
            {
                this.dateEdit1.Visible = true;
                this.dateEdit2.Visible = true;
            }
            else
            {
                this.dateEdit1.Visible = false;
                this.dateEdit2.Visible = false;
            }
        }

        /// <summary>
        /// Same visibility rule for the individual search tab's date range.
        /// </summary>
        private void comboBoxEditTipoIndividual_SelectedValueChanged(object sender, EventArgs e)
        {
            if (this.comboBoxEditTipoIndividual.EditValue.ToString() != "Todos")
            {
                this.dateEditFHAINI.Visible = true;
                this.dateEditFHAFINAL.Visible = true;
            }
            else
            {
                this.dateEditFHAINI.Visible = false;
                this.dateEditFHAFINAL.Visible = false;
            }
        }

        #endregion

        #region Private Methods 

        /// <summary>
        /// Opens the document attachment dialog for the single supplier marked in dtRFCsInternos.
        /// It warns when none is marked or when more than one is marked.
        /// </summary>
        private void DigitalizacionbarLargeButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The boolean formats as "True", giving the DataTable filter expression "Marcar =
                // True".
                string filter = string.Format("Marcar = {0}", true);
                DataRow[] smarcados = this.dtRFCsInternos.Select(filter);
                if (smarcados.Length == 0)
                {
                    MessageBox.Show("No se ha seleccionado un proveedor", "Digitalizar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                else if (smarcados.Length > 0 && smarcados.Length <= 1) {
                    Digitalizador.xAND100010 frmDigit = new Digitalizador.xAND100010();
                    frmDigit.RFC = smarcados[0]["RFC"].ToString();
                    frmDigit.Origen = smarcados[0]["Origen"].ToString();

                    // Article 69 maps to OPTIONS_ARTICULO69.Articulo and any other article maps to
                    // OPTIONS_ARTICULO69.Articulo69; the double-click handler below uses the same
                    // mapping.
                    if (this.CurrentArticle == ArticleType.Articulo69)
                    {
                        frmDigit.Articulo = OPTIONS_ARTICULO69.Articulo;
                    }
                    else
                    {
                        frmDigit.Articulo = OPTIONS_ARTICULO69.Articulo69;
                    }

                    frmDigit.ShowDialog();
                }
                else {
                    MessageBox.Show("Solo se puede seleccionar un proveedor ala vez para adjuntar documentos", "Digitalizar", MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                }

            }
            catch (Exception ex)
            {

                MessageBox.Show("ActualizarEstatus: " + ex.Message);
            }
        }

        /// <summary>
        /// A double-click opens the attachment dialog for the focused row only when the focused
        /// column is "Adjuntos"; clicks on other columns do nothing.
        /// </summary>
        private void gridViewBoletinados_DoubleClick(object sender, EventArgs e)
        {
            if (this.gridViewBoletinados.FocusedColumn.FieldName == "Adjuntos")
            {
                DataRow row = this.gridViewBoletinados.GetFocusedDataRow();

                Digitalizador.xAND100010 frmDigit = new Digitalizador.xAND100010();
                frmDigit.RFC = row["RFC"].ToString();
                frmDigit.Origen = row["Origen"].ToString();

                if (this.CurrentArticle == ArticleType.Articulo69)
                {
                    frmDigit.Articulo = OPTIONS_ARTICULO69.Articulo;
                }
                else
                {
                    frmDigit.Articulo = OPTIONS_ARTICULO69.Articulo69;
                }

                frmDigit.ShowDialog();
            }
        }


        #endregion 

        #region initdata
        
        /// <summary>
        /// Sets up the initial state: it loads the full RFC list for the current article, creates a
        /// new dsVALIDATIONS and builds the empty result structure in dtBOLETINADOS.
        /// ValidateIndividualArticulo69B later clones that structure.
        /// </summary>
        private void InitData()
        {
            DataTable dtEFCsResult;
            CLS_Articulo69BAL oArticulo69BAL = new CLS_Articulo69BAL();
            CLS_Articulo69B_BAL oArticulo69B_BAL = new CLS_Articulo69B_BAL();

            DataTable dtRFCsResult = new DataTable();

            try
            {
                oArticulo69BAL = new CLS_Articulo69BAL();
                this.dtRFCsInternos = this.CurrentArticle == ArticleType.Articulo69
                                          ? oArticulo69BAL.GetListaRFC()
                                          : oArticulo69B_BAL.GetListaRFC();

                this.dsVALIDATIONS = new DataSet("ARTICULO69");

                this.dtBOLETINADOS = this.CurrentArticle == ArticleType.Articulo69 
                                   ? oArticulo69BAL.CreateDefaultResultTableStructureArticulo69()
                                   : oArticulo69B_BAL.CreateDefaultResultTableStructureArticulo69B();
                
                // "RFCInternos" is added to the DataSet and bound only when the load returned
                // rows. With an empty or null result, gridControl1 keeps whatever source it had.
                if (this.dtRFCsInternos != null && this.dtRFCsInternos.Rows.Count > 0)
                {
                    this.dtRFCsInternos.TableName = "RFCInternos";
                    this.dsVALIDATIONS.Tables.Add(this.dtRFCsInternos);

                    this.gridControl1.DataSource = this.dsVALIDATIONS.Tables["RFCInternos"];
                    this.gridControl1.DataSource = this.dsVALIDATIONS.Tables["RFCInternos"];

                    this.gridControl1.RefreshDataSource();
                }

                // gridControl2 starts bound to its own empty result table, separate from
                // dtBOLETINADOS and not added to dsVALIDATIONS.
                dtEFCsResult = this.CurrentArticle == ArticleType.Articulo69
                                   ? oArticulo69BAL.CreateDefaultResultTableStructureArticulo69()
                                   : oArticulo69B_BAL.CreateDefaultResultTableStructureArticulo69B();
                this.gridControl2.DataSource = dtEFCsResult;

            }
            catch (Exception ex)
            {
                MessageBox.Show("InitData: " + ex.Message);
            }
        }


        /// <summary>
        /// Gives the IsArticulo69 column of both grids a check editor that draws the Symbol_Check
        /// resource image when checked.
        /// </summary>
        private void CreateImageColumn()
        {
            //CREAR CHECKBOX CON UNA IMAGEN SOLO CUANDO ESTA CHECK
            RepositoryItemCheckEdit oCheckEdit = (RepositoryItemCheckEdit)this.gridControl1.RepositoryItems.Add("CheckEdit");

            RepositoryItemCheckEdit oCheckEdit45 = (RepositoryItemCheckEdit)this.gridControl1.RepositoryItems.Add("CheckEdit");

            oCheckEdit.PictureChecked = Resources.Symbol_Check;
            // UserDefined check style is what makes the editor use PictureChecked instead of the
            // default check box glyph.
            oCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;

            GridColumn aArticulo69 = this.gridViewBoletinados.Columns["IsArticulo69"];
            aArticulo69.ColumnEdit = (RepositoryItem)oCheckEdit;

            // A null caption is replaced with an empty string so the column header shows nothing
            // rather than a default caption.
            if (aArticulo69.Caption == null)
            {
                aArticulo69.Caption = "";
            }

            // gridControl2 needs its own repository item, because repository items belong to the
            // grid control that registered them.
            oCheckEdit = (RepositoryItemCheckEdit)gridControl2.RepositoryItems.Add("CheckEdit");
            oCheckEdit45 = (RepositoryItemCheckEdit)gridControl2.RepositoryItems.Add("CheckEdit");

            oCheckEdit.PictureChecked = Resources.Symbol_Check;
            oCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;

            GridColumn aArticle69 = this.RFCSgridView.Columns["IsArticulo69"];
            aArticle69.ColumnEdit = (RepositoryItem)oCheckEdit;

            if (aArticle69.Caption == null)
            {
                aArticle69.Caption = "";
            }

        }

        #endregion

        #region FuncionesNewNave

        /// <summary>
        /// General Article 69B run. It loads the blacklisted entries for the selected origin, then
        /// reloads the matching RFCs into "RFCInternos" and writes a log entry. Progress is
        /// reported through the shared counters, and it sets VerificacionFinalizada so timer1 can
        /// finish the run.
        /// </summary>
        private void ValidateGeneralArticulo69B()
        {
            int iTotalEncontrados = 0;
            int iXSinConexion = 0;
            DataTable dtRFCNoEncontrados = new DataTable();

            CLS_Articulo69B_BAL oFACTURAS70839BAL;
            string Filters = string.Empty;
            string MensajeError = "OK";
            CLS_gMaestraSAT_BAL gMaestraSAT = new CLS_gMaestraSAT_BAL();
            try
            {
                oFACTURAS70839BAL = new CLS_Articulo69B_BAL();

                // Both tables are emptied before reloading so the grids bound to them do not show
                // stale rows while the new data is fetched.
                if (this.dtBOLETINADOS != null)
                {
                    this.dtBOLETINADOS.Clear();
                }
                if (this.dtRFCsInternos != null)
                {
                    this.dtRFCsInternos.Clear();
                }

                // The origin combo's position, not its text, selects which blacklist entries are
                // returned.
                this.dtBOLETINADOS = oFACTURAS70839BAL.GetBoletinados(this.comboBoxEditOrigen.SelectedIndex);


                if (this.dtBOLETINADOS != null && this.dtBOLETINADOS.Rows.Count>0)
                {
                    // Setting the total first lets timer1 show "found of total" progress while the
                    // loop below advances Total_Encontrado.
                    this.Total_A_Verificar = this.dtBOLETINADOS.Rows.Count;



                    iTotalEncontrados = 0;
                    foreach (DataRow Row in this.dtBOLETINADOS.Rows)
                    {
                        this.Total_Encontrado++;

                                    // Accumulates every blacklisted RFC as a quoted,
                                    // comma-separated list with embedded quotes doubled; the same
                                    // list is used for the lookup and the log entry.
                                    if (string.IsNullOrEmpty(Filters))
                        {
                            Filters = "'" + Row["RFC"].ToString().Replace("'", "''") + "'";
                        }
                        else
                        {
                            Filters = Filters + ",'" + Row["RFC"].ToString().Replace("'", "''") + "'";
                        }
                    }

                    CLS_HistorialVerificacionArticulo69Info oHistorial =new CLS_HistorialVerificacionArticulo69Info();
                    this.dtRFCsInternos = oFACTURAS70839BAL.GetListaRFC(Filters);

                    // Replaces any earlier "RFCInternos" table, because DataSet table names must
                    // be unique.
                    if (this.dsVALIDATIONS.Tables.Contains("RFCInternos"))
                    {
                        this.dsVALIDATIONS.Tables.Remove("RFCInternos");
                    }

                    this.dtRFCsInternos.TableName = "RFCInternos";
                    this.dsVALIDATIONS.Tables.Add(this.dtRFCsInternos);

                    if (!this.ValidarDatatable)
                    {
                        this.ValidarDatatable = true;
                    }

                    // Forcing the counters equal guarantees the completion condition in timer1 is
                    // met once VerificacionFinalizada is set.
                    this.Total_Encontrado = this.Total_A_Verificar;

                        this.GuardarBitacoraVerificacion(iTotalEncontrados, iXSinConexion, Filters, MensajeError, "Verificacion");

                    
                    bbtnConsultar.Enabled = true;
                    VerificacionFinalizada = true;


                    // Cancellation is honoured only after the work is done. The catch runs only
                    // when the abort is raised on the thread executing this code.
                    if (this.CancelarVerificacion)
                    {
                        try
                        {
                            this.hilo1.Abort();
                        }
                        catch (global::System.Threading.ThreadAbortException)
                        {
                            MessageBox.Show("La verificación a sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }

                }
                else
                {
                    // With no blacklisted entries the run is marked finished and the counters are
                    // left as they are.
                    VerificacionFinalizada = true;
                }


            }
            catch (Exception aEx)
            {
                // Errors are reported with the "bbtnConsultar_ItemClick" prefix;
                // VerificacionFinalizada is not set on this path.
                MessageBox.Show("bbtnConsultar_ItemClick: " + aEx.Message);
            }
        }


        /// <summary>
        /// Individual Article 69B run over the RFCs typed in the search box. Each returned entry
        /// flagged as blacklisted is inserted or updated; other entries are deleted by RFC. The
        /// result becomes "RFCExternos" in dsVALIDATIONS.
        /// </summary>
        private void ValidateIndividualArticulo69B()
        {
            string Filters = string.Empty;
            int iTotalEncontrados = 0;
            DataTable dtRFCNoEncontrados = new DataTable();
            CLS_Articulo69B_BAL oFACTURAS70839BAL;
            string FiltersEncontrados = string.Empty;
            string MensajeError = "OK";
            try
            {
                oFACTURAS70839BAL = new CLS_Articulo69B_BAL();
                // Unlike the search button, empty lines are dropped here, so blank lines do not
                // count toward the total.
                string[] words = this.textBoxListaEFC.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string conName in words)
                {
                    if (string.IsNullOrEmpty(Filters))
                    {
                        Filters += string.Format("'{0}'", conName.Replace("'", "''"));
                    }
                    else
                    {
                        Filters += string.Format(",'{0}'", conName.Replace("'", "''"));
                    }
                }

                DataTable gridControlDataSourseList = (DataTable)this.gridControl2.DataSource;
                // Cloning copies only the column structure of dtBOLETINADOS, which InitData must
                // already have created.
                this.dtBOLETINADOSIndividual = this.dtBOLETINADOS.Clone();

                // Clearing the table currently bound to gridControl2 empties the grid before the
                // new results arrive.
                if (gridControlDataSourseList != null)
                {
                    gridControlDataSourseList.Clear();
                }
                if (this.dtBOLETINADOSIndividual != null)
                {
                    this.dtBOLETINADOSIndividual.Clear();
                }

                // When the text box holds no RFCs, the method stops here after clearing the grid.
                if (!string.IsNullOrEmpty(Filters))
                {

                    // The total is the number of quoted items in Filters. For lines "AAA" and
                    // "BBB", Filters is 'AAA','BBB' and the total is 2.
                    this.Total_A_Verificar = Filters.Split(',').Length;

                    int iXSinConexion = 0;

                    this.dtBOLETINADOSIndividual = oFACTURAS70839BAL.GetBoletinadosRFC(Filters);

                    foreach (DataRow Row in this.dtBOLETINADOSIndividual.Rows)
                    {
                        this.Total_Encontrado++;

                        if (Convert.ToBoolean(Row["IsArticulo69"]))
                        {
                            // An ID of 0 means the row has no known record yet. ValidarRFC looks
                            // one up by RFC and Tipo. If it still returns 0 the row is inserted;
                            // any other ID means the row is updated.
                            if (Convert.ToInt32(Row["ID"]) == 0)
                            {
                                Row["ID"] = oFACTURAS70839BAL.ValidarRFC(Row["RFC"].ToString(), Row["Tipo"].ToString());
                                if (Convert.ToInt32(Row["ID"]) == 0)
                                {
                                    oFACTURAS70839BAL.Insertar(Row);
                                }
                                else
                                {
                                    oFACTURAS70839BAL.Update(Row);
                                }
                            }
                            else
                            {
                                oFACTURAS70839BAL.Update(Row);
                            }

                            // Only entries flagged as blacklisted are collected into
                            // FiltersEncontrados, which is passed to the log entry.
                            if (string.IsNullOrEmpty(FiltersEncontrados))
                            {
                                FiltersEncontrados = "'" + Row["RFC"] + "'";
                            }
                            else
                            {
                                FiltersEncontrados = FiltersEncontrados + ",'" + Row["RFC"] + "'";
                            }
                        }
                        else
                        {
                            // Entries no longer flagged are removed by their RFC.
                            oFACTURAS70839BAL.DeleteByRFC(Row["RFC"].ToString());
                        }
                    }

                    // A cancellation requested during the loop is recorded in the log message as
                    // "Cancelado" instead of "OK".
                    if (CancelarVerificacion)
                    {
                        MensajeError = "Cancelado";
                    }

                    // Any previous "RFCExternos" table is removed so the new results can be added
                    // under the same name for timer1 to bind.
                    if (this.dsVALIDATIONS.Tables.Contains("RFCExternos")) {
                        this.dsVALIDATIONS.Tables.Remove("RFCExternos");
                    }

                    this.dtBOLETINADOSIndividual.TableName = "RFCExternos";
                    this.dsVALIDATIONS.Tables.Add(this.dtBOLETINADOSIndividual);

                    if (ValidarDatatable) {
                        ValidarDatatable = true;
                    }

                    this.GuardarBitacoraVerificacion(iXSinConexion, iTotalEncontrados, FiltersEncontrados, MensajeError, "Verificacion");
                    // The counters are set equal and the finished flag is raised so the completion
                    // check in timer1 passes on its next tick.
                    this.Total_Encontrado = this.Total_A_Verificar;
                    bbtnConsultar.Enabled = true;
                    VerificacionFinalizada = true;

                    // As in the general run, cancellation takes effect only after the results and
                    // log entry have been saved.
                    if (CancelarVerificacion)
                    {
                        try
                        {
                            this.hilo1.Abort();
                        }
                        catch (global::System.Threading.ThreadAbortException)
                        {
                            MessageBox.Show("La verificación a sido cancelado", "Cancelar", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception aEx)
            {
                // A ThreadAbortException skips the cleanup, and the runtime rethrows it when this
                // catch block ends. Any other error still marks the run finished so timer1 can
                // close the wait form.
                if (!(aEx is ThreadAbortException))
                {
                    this.Total_Encontrado = this.Total_A_Verificar;
                    VerificacionFinalizada = true;
                    MessageBox.Show("ValidateIndividualArticulo69B: " + aEx.Message);
                }
            }
        }



        #endregion
    }
}
