/*
 * Runs a ribbon form whose grid (ReportegridView) is bound to the first table of dsGeneral. Its
 * handlers colour validation cells, keep six paired template check flags per row consistent, mark
 * rows for notification and send one e-mail per marked row, export the grid to .xlsx, and show the
 * stored XML for the focused row's UUIDPagoSAT. The bEnableEvents flag is shared by most handlers
 * as a re-entry guard: a long action clears it and restores it in finally. While it is cleared,
 * the cell-style handler also skips its work. SelectUnselect and the notification handler read and
 * write the bound DataTable directly rather than going through the view.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
	public partial class xERP140011 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Keeps the Plantilla1..Plantilla6 flags of the first selected row consistent after one of
        /// them changes. Every flag other than the requested one is cleared first, and then the
        /// switch may set the partner. When both validation columns read "V", the request is turned
        /// into 0, so all six flags and Notificar end up cleared. Any failure is rethrown with the
        /// method name prefixed to the message.
        /// </summary>
        private void SeleccionarPlantilla(int Plantilla)
        {
            try
            {
                int[] k = ReportegridView.GetSelectedRows();
                // Only k[0] is used below, so with several rows selected, only the first one is
                // changed.
                if (k.Length == 0)
                    throw new Exception("Se esperaba que se seleccionara una fila");

                // Both checks must pass before the override applies. A row with "V" in only one of
                // the two columns keeps the requested template.
                if (ReportegridView.GetRowCellValue(k[0], "ValidarExistencia").ToString() == "V" &&
                    ReportegridView.GetRowCellValue(k[0], "ValidarDatos").ToString() == "V")
                {
                    // Zero matches no case in the switch, and it differs from every number in the
                    // clearing block, so every flag is cleared.
                    Plantilla = 0;
                    ReportegridView.SetRowCellValue(k[0], "Notificar", false);
                }

                // Each block clears one flag unless it is the requested one. For example, with
                // Plantilla=5 this clears 1, 2, 3, 4 and 6 and leaves Plantilla5 as the user set
                // it.
                if(Plantilla != 1)
                    ReportegridView.SetRowCellValue(k[0], "Plantilla1", false);

                if (Plantilla != 2)
                    ReportegridView.SetRowCellValue(k[0], "Plantilla2", false);

                if (Plantilla != 3)
                    ReportegridView.SetRowCellValue(k[0], "Plantilla3", false);

                if (Plantilla != 4)
                    ReportegridView.SetRowCellValue(k[0], "Plantilla4", false);

                if (Plantilla != 5)
                    ReportegridView.SetRowCellValue(k[0], "Plantilla5", false);

                if (Plantilla != 6)
                    ReportegridView.SetRowCellValue(k[0], "Plantilla6", false);

                // Checks the partner only if the requested flag 1, 2 or 3 is currently checked; 4, 5
                // or 6 leave their partner cleared. For example,
                // Plantilla=1 with Plantilla1 checked leaves exactly flags 1 and 4 set. With
                // Plantilla1 unchecked, all six end up cleared.
                switch (Plantilla)
                {
                    case 1:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla1")))
                        {
                            ReportegridView.SetRowCellValue(k[0], "Plantilla4", true);
                        }
                        break;
                    case 2:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla2")))
                        {
                            ReportegridView.SetRowCellValue(k[0], "Plantilla5", true);
                        }
                        break;
                    case 3:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla3")))
                        {
                            ReportegridView.SetRowCellValue(k[0], "Plantilla6", true);
                        }
                        break;
                    case 4:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla4")))
                        {
                            ReportegridView.SetRowCellValue(k[0], "Plantilla1", false);
                        }
                        break;
                    case 5:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla5")))
                        {
                            ReportegridView.SetRowCellValue(k[0], "Plantilla2", false);
                        }
                        break;
                    case 6:
                        if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla6")))
                        {
                            ReportegridView.SetRowCellValue(k[0], "Plantilla3", false);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept in the new exception; the original stack trace is
                // not carried over.
                throw new Exception(string.Format("SeleccionarPlantilla: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Writes the same text value into the Notificar column of every row of the bound
        /// DataTable. The toolbar handlers pass "SI" or "NO", and "SI" is what the notification
        /// filter looks for. The loop goes over the table itself, so rows hidden by filters or
        /// collapsed groups are changed too. An empty table leaves nothing to change.
        /// </summary>
        private void SelectUnselect(string value)
        {
            try
            {
                // The cast requires the grid to be bound to a DataTable, which the Load handler
                // does.
                var dt = (DataTable)ReportegridControl.DataSource;

                foreach (DataRow row in dt.Rows)
                {
                    row["Notificar"] = value;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("SelectUnselect: {0}", ex.Message));
            }          
        }

        #region Eventos
        /// <summary>
        /// Sets up the form when it loads. It wires the background callback, creates the loading
        /// splash, binds the grid, relabels columns when Origen is "C", and restores a saved grid
        /// layout if one exists. Errors are shown in a message box rather than rethrown, so the
        /// form still opens.
        /// </summary>
        private void xERP140010_Load(object sender, EventArgs e)
        {
            try
            {
                FormNameBarStaticItem.Caption = this.Name;

                CallBack = new CLS_BackgroundCallBack();
                // CallBack_GralCallBack is attached here, so every GralCallBack raised by this
                // CLS_BackgroundCallBack instance reaches this form.
                CallBack.GralCallBack += new EventHandler<CLS_BackgroundResponse>(CallBack_GralCallBack);

                LoadingSplash = new CTRL_LoadingSplash(this, CTRL_LoadingSplash.eLoadingType.HorzReport, HorzAlignment.Default);

                // Every later handler that casts ReportegridControl.DataSource to DataTable
                // depends on this binding.
                ReportegridControl.DataSource = dsGeneral.Tables[0];

                ReportegridView.ExpandAllGroups();

                // In the "C" case, only the captions change; the field names stay the same.
                // RFCEmisorSAT is shown as "RFC Receptor [SAT]" and RFCReceptorSAT as "RFC Emisor
                // [SAT]", so code must keep using the field names.
                if(Origen == "C")
                {
                    ReportegridView.Columns["Clave"].Caption = "Clave [Cliente]";
                    ReportegridView.Columns["RFC"].Caption = "RFC [Cliente]";
                    ReportegridView.Columns["RazonSocial"].Caption = "Razon Social [Cliente]";

                    ReportegridView.Columns["RFCEmisorSAT"].Caption = "RFC Receptor [SAT]";
                    ReportegridView.Columns["RFCReceptorSAT"].Caption = "RFC Emisor [SAT]";
                    ReportegridView.Columns["NombreEmisorSAT"].Caption = "Nombre Receptor [SAT]";

                    ALLgridView.Columns["Clave"].Caption = "Clave [Cliente]";
                    ALLgridView.Columns["RFC"].Caption = "RFC [Cliente]";
                    ALLgridView.Columns["RazonSocial"].Caption = "Razon Social [Cliente]";
                }



                // StoreAppearance is set to true, so the restore also applies the saved appearance
                // settings, not only the column arrangement.
                options = new OptionsLayoutGrid();
                options.StoreAppearance = true;
                // The file name has no folder, so it is resolved against the process's current
                // directory. Each ProjectCode gets its own file.
                fileNameConfig = string.Format("ConfigReportComplementosPagos_{0}.xml", GLOBAL.CONFIG.ProjectCode);
                if (File.Exists(fileNameConfig))
                {
                    ReportegridView.RestoreLayoutFromXml(fileNameConfig, options);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("xERP140010_Load: {0}", ex.Message));
            }
        }

        private void NotificarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            
        }

        /// <summary>
        /// Sends one e-mail for each row that has Notificar = 'SI' and a non-empty CorreoProveedor,
        /// showing progress in the wait form. It then rebinds the grid so the CorreoEnviado column
        /// appears. If bEnableEvents is already false, the handler returns at once, which blocks a
        /// second click while sending.
        /// </summary>
        private void NotificarbarButtonItem_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents)
                return;

            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    CLS_EstuderConfigurationInfo EstuderConfigurationInfo = new CLS_EstuderConfigurationInfo();
                    CLS_ClientConfiguration clsClienteConf = new CLS_ClientConfiguration();
                    // Mail is only attempted when the configured SmtpLogin differs from the
                    // literal compared here. Otherwise the user is told that the company sender
                    // address is not configured, and nothing is sent.
                    if (clsClienteConf.GetConfig().SmtpLogin != @"remitente@correo.example")
                    {
                        // The wait form is shown only if it is not already visible. DoEvents lets
                        // it paint before the blocking send loop starts.
                        if (!splashScreenManager1.IsSplashFormVisible)
                        {
                            splashScreenManager1.ShowWaitForm();
                            splashScreenManager1.SetWaitFormCaption("Por favor espere...");
                            Application.DoEvents();
                        }

                        //Marcar los que se les enviará correo
                        DataTable dt = (DataTable)ReportegridControl.DataSource;

                        // The column is added only once, so clicking again does not try to add a
                        // column that already exists.
                        if (!dt.Columns.Contains("CorreoEnviado"))
                        {
                            dt.Columns.Add("CorreoEnviado", typeof(Boolean));
                        }

                        // Rows whose CorreoProveedor is an empty string are left out, so they are
                        // never passed to EnviarCorreo.
                        DataRow[] rows = dt.Select(string.Format("Notificar ='SI' AND CorreoProveedor<>''"));
                        Console.WriteLine(rows);

                        if (rows != null && rows.Length > 0)
                        {
                            int j = 1;

                            // Rows are sent one after another. For example, with 3 matching rows,
                            // the description goes "1 de 3", "2 de 3", "3 de 3". If an
                            // EnviarCorreo call throws, the remaining rows are not sent, and the
                            // error is shown by the catch below.
                            foreach (DataRow row in rows)
                            {
                                splashScreenManager1.SetWaitFormDescription(string.Format("Enviando correo {0} de {1}", j, rows.Length));
                                EnviarCorreo(row);
                                j++;
                            }
                        }

                        // Setting the source to null and then back to the same table makes the
                        // grid rebuild its columns. This lets the CorreoEnviado column added above
                        // exist in the view before it is made visible.
                        ReportegridControl.DataSource = null;
                        ReportegridControl.DataSource = dt;
                        ReportegridView.Columns["CorreoEnviado"].Visible = true;

                        rows = null;
                        dt = null;
                        Application.DoEvents();
                    }
                    else
                    {
                        MessageBox.Show("El Email Remitente de la empresa no esta Configurado", "Notificaciones", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("NotificarbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // These steps run on success, on error and on the "not configured" path alike.
                // They re-enable the handlers, restore the cursor and close the wait form if it is
                // open.
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
                if (splashScreenManager1.IsSplashFormVisible)
                {
                    splashScreenManager1.CloseWaitForm();
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Marks every row of the bound table for notification.
        /// </summary>
        private void SelectButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            SelectUnselect("SI");
        }

        /// <summary>
        /// Unmarks every row of the bound table.
        /// </summary>
        private void UnselectButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            SelectUnselect("NO");
        }

        /// <summary>
        /// Asks for an .xlsx path and exports the grid through ExportToExceltoPdf, passing false as
        /// the last argument. It is guarded by bEnableEvents like the other long actions.
        /// </summary>
        private void ExportarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    using (SaveFileDialog objSaveFileDialog = new SaveFileDialog())
                    {
                        objSaveFileDialog.Filter = "Excel (2010) (.xlsx)|*.xlsx";

                        if (objSaveFileDialog.ShowDialog() != DialogResult.Cancel)
                        {
                            // The EstatusPagoSAT column is moved to visible position 41 only for
                            // the export and then put back. For example, a column shown at
                            // position 7 is at 41 in the written file and returns to 7 in the
                            // grid.
                            int visibleIndex = ReportegridView.Columns["EstatusPagoSAT"].VisibleIndex;
                            ReportegridView.Columns["EstatusPagoSAT"].VisibleIndex = 41;

                            ExportToExceltoPdf(objSaveFileDialog.FileName, ReportegridView, ReportegridControl, false);

                            ReportegridView.Columns["EstatusPagoSAT"].VisibleIndex = visibleIndex;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ExportarbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Colours validation cells as the grid draws them. The three status columns get green,
        /// orange or red through ValidarStatusColores, and cells named in the row's TipoError get a
        /// highlight through MarcarErrores. Any exception is swallowed, so that cell just keeps its
        /// default style.
        /// </summary>
        private void ReportegridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (bEnableEvents)
            {
                try
                {
                    // The flag is cleared while styling, so this handler is not re-entered during
                    // its own work. While a long action holds the flag cleared, cells are drawn
                    // without these colours.
                    bEnableEvents = false;
                    // PostEditor commits the value of an open cell editor into the row before the
                    // values below are read.
                    ReportegridView.PostEditor();
                    GridView view = sender as GridView;
                    // Filter rows and invalid handles have no record to read. Returning here still
                    // runs the finally block, so the flag is restored.
                    if (view.IsFilterRow(e.RowHandle) || !view.IsValidRowHandle(e.RowHandle)) return;


                    // ExisteSAT has three outcomes: "EXISTE" is green, "SOLO SAT" is orange, and
                    // any other text is red.
                    if (e.Column.FieldName == "ExisteSAT")
                    {
                        string dato = ReportegridView.GetRowCellValue(e.RowHandle, view.Columns["ExisteSAT"]).ToString();
                        if (dato == "EXISTE")
                        {
                            this.ValidarStatusColores(e, Color.Green);
                        }
                        else if (dato == "SOLO SAT")
                        {
                            this.ValidarStatusColores(e, Color.Orange);
                        }
                        else
                        {
                            this.ValidarStatusColores(e, Color.Red);
                        }
                    }

                    // DatosCorrectos is green only for "SI"; any other value is red.
                    if (e.Column.FieldName == "DatosCorrectos")
                    {
                        string dato = ReportegridView.GetRowCellValue(e.RowHandle, view.Columns["DatosCorrectos"]).ToString();
                        if (dato == "SI")
                        {
                            this.ValidarStatusColores(e, Color.Green);
                        }
                        else
                        {
                            this.ValidarStatusColores(e, Color.Red);
                        }
                    }

                    // ExisteEmpresa follows the same "SI" rule as DatosCorrectos.
                    if (e.Column.FieldName == "ExisteEmpresa")
                    {
                        string dato = ReportegridView.GetRowCellValue(e.RowHandle, view.Columns["ExisteEmpresa"]).ToString();
                        if (dato == "SI")
                        {
                            this.ValidarStatusColores(e, Color.Green);
                        }
                        else
                        {
                            this.ValidarStatusColores(e, Color.Red);
                        }
                    }

                    if (view.IsFilterRow(e.RowHandle)) return;

                    // TipoError is treated as free text that may name columns in error.
                    string tipoError = ReportegridView.GetRowCellValue(e.RowHandle, view.Columns["TipoError"]).ToString();

                    // The test is a substring match, so a longer field name also marks its shorter
                    // prefix. For example, a TipoError of "MonedaSAT" highlights both Moneda and
                    // MonedaSAT in turquoise. "RFCEmisorSAT" highlights both RFC and RFCEmisorSAT
                    // in thistle.
                    switch (e.Column.FieldName)
                    {
                        case "Moneda":
                        case "MonedaSAT":                            
                            if (tipoError.Contains(e.Column.FieldName))
                            {
                                this.MarcarErrores(e, Color.Turquoise);
                            }
                            break;
                        case "RFC":
                        case "RFCEmisorSAT":                            
                            if (tipoError.Contains(e.Column.FieldName))
                            {
                                this.MarcarErrores(e, Color.Thistle);
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    return;
                }
                finally
                {
                    bEnableEvents = true;
                }
            }
        }

        /// <summary>
        /// Handles a change to the Plantilla1 check. If Plantilla1 or its partner Plantilla4 is
        /// set, it calls SeleccionarPlantilla(1); otherwise it clears Plantilla1. For example,
        /// unchecking 1 while 4 is still set still calls SeleccionarPlantilla(1), which clears 4
        /// and finds 1 unchecked, so the row ends with no template flags.
        /// </summary>
        private void repositoryItemCheckEdit1_CheckedChanged(object sender, EventArgs e)
        {
            // k[0] requires at least one selected row. This indexing runs before
            // SeleccionarPlantilla's own empty check.
            int[] k = ReportegridView.GetSelectedRows();
            
            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla1")) ||
                Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla4")))
            {
                SeleccionarPlantilla(1);
            }
            else
            {
                ReportegridView.SetRowCellValue(k[0], "Plantilla1", false);
            }
        }

        /// <summary>
        /// Same logic for Plantilla2 and its partner Plantilla5.
        /// </summary>
        private void repositoryItemCheckEdit2_CheckedChanged(object sender, EventArgs e)
        {
            int[] k = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla2")) ||
                Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla5")))
            {
                SeleccionarPlantilla(2);
            }
            else
            {
                ReportegridView.SetRowCellValue(k[0], "Plantilla2", false);
            }
        }

        /// <summary>
        /// Same logic for Plantilla3 and its partner Plantilla6.
        /// </summary>
        private void repositoryItemCheckEdit3_CheckedChanged(object sender, EventArgs e)
        {
            int[] k = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla3")) || 
                Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla6")))
            {
                SeleccionarPlantilla(3);
            }
            else
            {
                ReportegridView.SetRowCellValue(k[0], "Plantilla3", false);
            }
        }

        /// <summary>
        /// Handles a change to the Plantilla4 check, using the same 1/4 pair test. For example,
        /// with Plantilla1 set and Plantilla4 just checked, SeleccionarPlantilla(4) clears every
        /// other flag, so only Plantilla4 stays set. With Plantilla4 unchecked, the same call
        /// leaves all six cleared.
        /// </summary>
        private void repositoryItemCheckEdit4_CheckedChanged(object sender, EventArgs e)
        {
            int[] k = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla1")) || 
                Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla4")))
            {
                SeleccionarPlantilla(4);
            }
            else
            {
                ReportegridView.SetRowCellValue(k[0], "Plantilla4", false);
            }
        }

        /// <summary>
        /// Same logic for Plantilla5 against the 2/5 pair.
        /// </summary>
        private void repositoryItemCheckEdit5_CheckedChanged(object sender, EventArgs e)
        {
            int[] k = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla2")) ||
                Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla5")))
            {
                SeleccionarPlantilla(5);
            }
            else
            {
                ReportegridView.SetRowCellValue(k[0], "Plantilla5", false);
            }
        }

        /// <summary>
        /// Same logic for Plantilla6 against the 3/6 pair.
        /// </summary>
        private void repositoryItemCheckEdit6_CheckedChanged(object sender, EventArgs e)
        {
            int[] k = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla3")) ||
                Convert.ToBoolean(ReportegridView.GetRowCellValue(k[0], "Plantilla6")))
            {
                SeleccionarPlantilla(6);
            }
            else
            {
                ReportegridView.SetRowCellValue(k[0], "Plantilla6", false);
            }
        }

        /// <summary>
        /// Builds a comma-separated list of UUIDPagoSAT values from the selected rows. Each value
        /// gets a trailing comma, so two rows holding X and Y give "X,Y,".
        /// </summary>
        private void DescargarPDFBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int[] selectedRows = ReportegridView.GetSelectedRows();
                if (selectedRows.Length > 0)
                {
                    string UUIDs = string.Empty;
                    foreach (int selectedRow in selectedRows)
                    {
                        // Group rows are skipped because they carry no data record.
                        if (!ReportegridView.IsGroupRow(selectedRow))
                        {
                            // Only DBNull is excluded here. Empty or blank strings are still
                            // appended.
                            if (ReportegridView.GetDataRow(selectedRow)["UUIDPagoSAT"] != DBNull.Value)
                            {
                                UUIDs += string.Format("{0},", ReportegridView.GetDataRow(selectedRow)["UUIDPagoSAT"]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("DescargarPDFBarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        /// <summary>
        /// Builds the same comma-separated UUID list as the PDF handler, but it trims each value
        /// and skips empty ones.
        /// </summary>
        private void DescargarXMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int[] selectedRows = ReportegridView.GetSelectedRows();
                if (selectedRows.Length > 0)
                {
                    string UUIDs = string.Empty;
                    foreach (int selectedRow in selectedRows)
                    {
                        if (!ReportegridView.IsGroupRow(selectedRow))
                        {
                            // DBNull.ToString() returns an empty string, so null database values
                            // are also dropped by the check below.
                            string UUIDPagoSAT = Convert.ToString(ReportegridView.GetDataRow(selectedRow)["UUIDPagoSAT"].ToString().Trim());
                            if(!string.IsNullOrEmpty(UUIDPagoSAT))
                            {
                                UUIDs += string.Format("{0},", UUIDPagoSAT);
                            }                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("DescargarXMLbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void VerFormatoBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                DataRow dr = ReportegridView.GetFocusedDataRow();

                if (dr != null)
                {
                    if (dr["UUIDPagoSAT"] != DBNull.Value)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("VerFormatoBarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Opens the grid's find panel for searching the report.
        /// </summary>
        private void SearchbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                ReportegridView.ShowFindPanel();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("SearchbarButtonItem_ItemClick: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Loads the stored XML for the focused row's UUIDPagoSAT and shows it in a modal
        /// xANV100010 dialog. With no focused row, an exception is raised, and its message is shown
        /// by the catch.
        /// </summary>
        private void XMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    DataRow dr = ReportegridView.GetFocusedDataRow();

                    if (dr != null)
                    {
                        using (Forms.xANV100010 f = new Forms.xANV100010())
                        {
                            // The DataRow indexer gives DBNull rather than null for missing
                            // values. DBNull becomes an empty string, so the IsNullOrEmpty check
                            // is what sends such rows to the "not found" message.
                            if (dr["UUIDPagoSAT"] != null && !string.IsNullOrEmpty(dr["UUIDPagoSAT"].ToString().Trim()))
                            {
                                string UUIDPago = Convert.ToString(dr["UUIDPagoSAT"].ToString().Trim());

                                if (!string.IsNullOrEmpty(UUIDPago))
                                {
                                    CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();

                                    CLS_gMaestraSAT_BAL clsgMaestraSAT = new CLS_gMaestraSAT_BAL();
                                    // GetGenericXML is looked up by the trimmed UUID. An empty or
                                    // whitespace-only result stops the action below with an
                                    // explanatory message instead of opening an empty dialog.
                                    gMaestraInfo.XML = clsgMaestraSAT.GetGenericXML(UUIDPago);

                                    if (string.IsNullOrEmpty(gMaestraInfo.XML) || string.Compare(gMaestraInfo.XML.Trim(), string.Empty, true) == 0)
                                        throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verifique el UUID seleccionado en el portal de contribuyente del SAT.");

                                    f.gMaestraInfo = gMaestraInfo;
                                    // ShowDialog blocks until the viewer is closed. The using
                                    // block then disposes the form.
                                    f.ShowDialog();
                                }
                                
                            }
                            else
                            {
                                MessageBox.Show("No se encontro el complemento de pago del registro que trata de visualizar.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }

                        }
                    }
                    else
                        throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("SearchbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                // The flag and cursor are restored on every path, including the missing-XML
                // exception.
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        private void ReportegridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
        }
        #endregion
    }
}
