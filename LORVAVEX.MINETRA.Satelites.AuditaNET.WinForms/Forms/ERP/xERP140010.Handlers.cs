/*
 * Event handlers for a report form whose grid lists payment records with validation flags,
 * template check boxes and SAT identifiers. The handlers send notification emails for flagged
 * rows, export grids to Excel, colour validation and error cells, open an XML viewer, a summary
 * dialog and comparison forms. The long-running handlers share the bEnableEvents flag as a
 * re-entry guard: each clears it, shows a wait cursor, does its work and restores both in a
 * finally block. Most data is read from the DataTable bound to ReportegridControl or from rows
 * that are selected or focused in ReportegridView.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using System.Data.OleDb;
using CrystalDecisions.CrystalReports.Engine;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms;
using LORVAVEX.MINETRA.WinForms;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraPrinting;
using System.Data.SqlClient;
using System.Linq;
using DevExpress.DataAccess.ConnectionParameters;
using DevExpress.XtraPivotGrid.Data;
using DevExpress.XtraDataProcessing;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    public partial class xERP140010
    {
        /// <summary>
        /// Sends one email per row of the report table marked for notification, with a wait form
        /// showing progress, then rebinds the grid so the CorreoEnviado column appears.
        /// </summary>
        private void NotificarbarButtonItem_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // This return sits outside the try, so a click that arrives while another handler runs
            // leaves the flag and cursor of that handler untouched.
            if (!bEnableEvents)
                return;

            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    CLS_ClientConfiguration clientConfiguration = new CLS_ClientConfiguration();

                    // Sending goes ahead only when the configured SMTP login differs from the
                    // fixed default address compared here; otherwise the user is told the sender
                    // email is not configured.
                    if (clientConfiguration.GetConfig().SmtpLogin != "remitente@correo.example")
                    {
                        if (!splashScreenManager1.IsSplashFormVisible)
                        {
                            splashScreenManager1.ShowWaitForm();
                            splashScreenManager1.SetWaitFormCaption("Por favor espere...");
                            // Lets the wait form paint before the blocking send loop starts.
                            Application.DoEvents();
                        }

                        DataTable dtReporte = (DataTable)ReportegridControl.DataSource;

                        // The bool column is added only once, so repeated clicks on the same table
                        // do not throw a duplicate-column error.
                        if (!dtReporte.Columns.Contains("CorreoEnviado"))
                        {
                            dtReporte.Columns.Add("CorreoEnviado", typeof(bool));
                        }

                        // DataTable expression filter that keeps the rows whose Notificar value
                        // equals 1; an empty result skips the loop and still rebinds the grid.
                        DataRow[] rows = dtReporte.Select("Notificar = 1");

                        if (rows != null && rows.Length != 0)
                        {
                            // Counts only the rows actually sent, so with three flagged rows the
                            // wait form reads "Enviando correo 1 de 3", then 2 de 3 and 3 de 3.
                            int contador = 1;

                            foreach (DataRow row in rows)
                            {
                                if (Convert.ToBoolean(row["Notificar"].ToString()))
                                {
                                    splashScreenManager1.SetWaitFormDescription(string.Format("Enviando correo {0} de {1}", contador, rows.Length));
                                    EnviarCorreo(row);
                                    contador++;
                                }
                            }
                        }

                        // Setting the source to null and then back makes the grid rebind and
                        // create a grid column for CorreoEnviado, which the next line needs to
                        // exist before it can make it visible.
                        ReportegridControl.DataSource = null;
                        ReportegridControl.DataSource = dtReporte;
                        ReportegridView.Columns["CorreoEnviado"].Visible = true;

                        rows = null;
                        dtReporte = null;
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
                // Runs on success and on error, so the guard, the cursor and the wait form are
                // always reset.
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
        /// Passes true to SelectUnselect; the handler below passes false.
        /// </summary>
        private void SelectButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SelectUnselect(true);
        }

        private void UnselectButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SelectUnselect(false);
        }

        /// <summary>
        /// Asks for an .xlsx path and passes it with the report view and control to
        /// ExportToExceltoPdf; cancelling the dialog exports nothing.
        /// </summary>
        private void ExportarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                    {
                        saveFileDialog.Filter = "Excel (2010) (.xlsx)|*.xlsx";

                        if (saveFileDialog.ShowDialog() != DialogResult.Cancel)
                        {
                            ExportToExceltoPdf(saveFileDialog.FileName, ReportegridView, ReportegridControl, false);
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
        /// Paints the ValidarExistencia, ValidarDatos and Satellite cells green when their value is
        /// 1 and red when it is 0; any other value keeps the default style.
        /// </summary>
        private void ReportegridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            // Commits any value still being edited so the cell values read below reflect it.
            ReportegridView.PostEditor();

            GridView view = sender as GridView;
            // Filter-row handles and invalid handles have no data row, so they are left unstyled.
            if (view.IsFilterRow(e.RowHandle) || !view.IsValidRowHandle(e.RowHandle))
                return;

            if (e.Column.FieldName == "ValidarExistencia")
            {
                // The value is turned into text and parsed as a short, so a stored 1 or "1" both
                // give 1.
                short valor = Convert.ToInt16(ReportegridView.GetRowCellValue(e.RowHandle, view.Columns["ValidarExistencia"]).ToString());

                if (valor == 1)
                {
                    ValidarStatusColores(e, Color.Green);
                }
                if (valor == 0)
                {
                    ValidarStatusColores(e, Color.Red);
                }
            }

            if (e.Column.FieldName == "ValidarDatos")
            {
                short valor = Convert.ToInt16(ReportegridView.GetRowCellValue(e.RowHandle, view.Columns["ValidarDatos"]).ToString());

                if (valor == 1)
                {
                    ValidarStatusColores(e, Color.Green);
                }
                if (valor == 0)
                {
                    ValidarStatusColores(e, Color.Red);
                }
            }

            if (e.Column.FieldName == "Satellite")
            {
                short valor = Convert.ToInt16(ReportegridView.GetRowCellValue(e.RowHandle, view.Columns["Satellite"]).ToString());

                if (valor == 1)
                {
                    ValidarStatusColores(e, Color.Green);
                }
                if (valor == 0)
                {
                    ValidarStatusColores(e, Color.Red);
                }
            }
        }

        /// <summary>
        /// Check boxes 1 to 6 work in pairs that share a test: 1 and 4 read Plantilla1 and
        /// Plantilla4, 2 and 5 read Plantilla2 and Plantilla5, 3 and 6 read Plantilla3 and
        /// Plantilla6. If either flag of the pair is true, SeleccionarPlantilla gets the number of
        /// the clicked box; otherwise that box's own column is set back to false. These handlers
        /// use the first selected row and expect at least one row to be selected.
        /// </summary>
        private void repositoryItemCheckEdit1_CheckedChanged(object sender, EventArgs e)
        {
            int[] rows = ReportegridView.GetSelectedRows();

            // For example, with Plantilla4 already true, ticking box 1 calls
            // SeleccionarPlantilla(1) even though Plantilla1 itself is false.
            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla1")) || Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla4")))
            {
                SeleccionarPlantilla(1);
                return;
            }

            ReportegridView.SetRowCellValue(rows[0], "Plantilla1", false);
        }

        private void repositoryItemCheckEdit2_CheckedChanged(object sender, EventArgs e)
        {
            int[] rows = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla2")) || Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla5")))
            {
                SeleccionarPlantilla(2);
                return;
            }

            ReportegridView.SetRowCellValue(rows[0], "Plantilla2", false);
        }

        private void repositoryItemCheckEdit3_CheckedChanged(object sender, EventArgs e)
        {
            int[] rows = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla3")) || Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla6")))
            {
                SeleccionarPlantilla(3);
                return;
            }

            ReportegridView.SetRowCellValue(rows[0], "Plantilla3", false);
        }

        private void repositoryItemCheckEdit4_CheckedChanged(object sender, EventArgs e)
        {
            int[] rows = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla1")) || Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla4")))
            {
                SeleccionarPlantilla(4);
                return;
            }

            ReportegridView.SetRowCellValue(rows[0], "Plantilla4", false);
        }

        private void repositoryItemCheckEdit5_CheckedChanged(object sender, EventArgs e)
        {
            int[] rows = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla2")) || Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla5")))
            {
                SeleccionarPlantilla(5);
                return;
            }

            ReportegridView.SetRowCellValue(rows[0], "Plantilla5", false);
        }

        private void repositoryItemCheckEdit6_CheckedChanged(object sender, EventArgs e)
        {
            int[] rows = ReportegridView.GetSelectedRows();

            if (Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla3")) || Convert.ToBoolean(ReportegridView.GetRowCellValue(rows[0], "Plantilla6")))
            {
                SeleccionarPlantilla(6);
                return;
            }

            ReportegridView.SetRowCellValue(rows[0], "Plantilla6", false);
        }

        /// <summary>
        /// Builds a comma-separated list of the UUIDComplementoSAT values from the selected rows.
        /// </summary>
        private void DescargarPDFBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                int[] rows = ReportegridView.GetSelectedRows();

                if (rows.Length != 0)
                {
                    string uuids = string.Empty;

                    foreach (int rowHandle in rows)
                    {
                        // Group rows have no data row and rows with a null UUID are skipped, so
                        // two valid rows give "uuidA,uuidB," with a trailing comma.
                        if (!ReportegridView.IsGroupRow(rowHandle) && ReportegridView.GetDataRow(rowHandle)["UUIDComplementoSAT"] != DBNull.Value)
                        {
                            uuids += string.Format("{0},", ReportegridView.GetDataRow(rowHandle)["UUIDComplementoSAT"]);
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
        /// Looks up each selected row's master record by idMaestra and collects its uuid into a
        /// comma-separated string.
        /// </summary>
        private void DescargarXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                int[] rows = ReportegridView.GetSelectedRows();

                if (rows.Length != 0)
                {
                    string uuids = string.Empty;
                    CLS_gMaestraSAT_BAL gMaestraSATBAL = new CLS_gMaestraSAT_BAL();
                    CLS_gMaestraInfo gMaestraInfo;

                    foreach (int rowHandle in rows)
                    {
                        if (!ReportegridView.IsGroupRow(rowHandle))
                        {
                            // The idMaestra text is trimmed before parsing; a value that is not
                            // numeric throws and is reported by the catch below.
                            int idMaestra = Convert.ToInt32(ReportegridView.GetDataRow(rowHandle)["idMaestra"].ToString().Trim());
                            gMaestraInfo = gMaestraSATBAL.GetEntityObjects(idMaestra);

                            // Rows with no master record or an empty uuid add nothing to the list.
                            if (gMaestraInfo != null && !string.IsNullOrEmpty(gMaestraInfo.uuid))
                            {
                                uuids += string.Format("{0},", gMaestraInfo.uuid);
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

        /// <summary>
        /// Requires exactly one non-group row in the selection: zero rows or more than one row each
        /// show a message and return.
        /// </summary>
        private void VerFormatoBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                List<int> rows = new List<int>();

                // Group rows are dropped first, so selecting a group header and one data row still
                // counts as one record.
                foreach (int rowHandle in ReportegridView.GetSelectedRows())
                {
                    if (!ReportegridView.IsGroupRow(rowHandle))
                    {
                        rows.Add(rowHandle);
                    }
                }

                if (rows.Count <= 0)
                {
                    MessageBox.Show("Debe seleccionar un registro.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                if (rows.Count > 1)
                {
                    MessageBox.Show("Debe seleccionar solo un registro.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                object uuid = ReportegridView.GetDataRow(rows[0])["UUIDComplementoSAT"];
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("VerFormatoBarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Opens the grid's find panel so the user can search the report rows.
        /// </summary>
        private void SearchbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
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
        /// Loads the stored XML for the focused row's idMaestra and shows it in the xANV100010
        /// viewer as a modal dialog.
        /// </summary>
        private void XMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    DataRow row = ReportegridView.GetFocusedDataRow();

                    // With no focused data row this throws, and the catch shows the text as an
                    // information message.
                    if (row == null)
                    {
                        throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
                    }

                    using (xANV100010 visorXML = new xANV100010())
                    {
                        // A DBNull idMaestra turns into empty text, so rows without a master id
                        // reach the else branch and its message.
                        if (row["idMaestra"] != null && !string.IsNullOrEmpty(row["idMaestra"].ToString().Trim()))
                        {
                            int idMaestra = Convert.ToInt32(row["idMaestra"].ToString().Trim());

                            // An id of zero or less opens nothing and shows no message.
                            if (idMaestra > 0)
                            {
                                CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                                CLS_gMaestraSAT_BAL gMaestraSATBAL = new CLS_gMaestraSAT_BAL();

                                gMaestraInfo.XML = gMaestraSATBAL.GetXML(idMaestra);

                                // The ignore-case compare of the trimmed text with an empty string
                                // also rejects XML made only of whitespace.
                                if (string.IsNullOrEmpty(gMaestraInfo.XML) || string.Compare(gMaestraInfo.XML.Trim(), string.Empty, true) == 0)
                                {
                                    throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verifique el UUID seleccionado en el portal de contribuyente del SAT.");
                                }

                                visorXML.gMaestraInfo = gMaestraInfo;
                                visorXML.ShowDialog();
                            }
                        }
                        else
                        {
                            MessageBox.Show("No se encontro el complemento de pago del registro que trata de visualizar.", "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("SearchbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        #region "historico"
        /// <summary>
        /// Tints a cell when the row's Errores text contains that column's field name, with one
        /// colour for each ERP/SAT column pair: currency turquoise, amount paid thistle, invoice
        /// amount aquamarine, invoice UUID yellow-green, payment method khaki.
        /// </summary>
        private void FacturasgridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            try
            {
                GridView view = sender as GridView;
                if (view.IsFilterRow(e.RowHandle))
                    return;

                bool btemp = false;

                switch (e.Column.FieldName)
                {
                    case "MonedaDR":
                    case "MonedaDRSAT":
                        // Contains is a substring test, so an Errores value of "ImportePagadoSAT"
                        // also marks the ImportePagado cell, because "ImportePagado" is part of
                        // that text.
                        btemp = view.GetRowCellValue(e.RowHandle, view.Columns["Errores"]).ToString().Contains(e.Column.FieldName);
                        if (btemp)
                        {
                            MarcarErrores(e, Color.Turquoise);
                        }
                        break;

                    case "ImportePagado":
                    case "ImportePagadoSAT":
                        btemp = view.GetRowCellValue(e.RowHandle, view.Columns["Errores"]).ToString().Contains(e.Column.FieldName);
                        if (btemp)
                        {
                            MarcarErrores(e, Color.Thistle);
                        }
                        break;

                    case "ImporteFactura":
                    case "ImporteFacturaSAT":
                        btemp = view.GetRowCellValue(e.RowHandle, view.Columns["Errores"]).ToString().Contains(e.Column.FieldName);
                        if (btemp)
                        {
                            MarcarErrores(e, Color.MediumAquamarine);
                        }
                        break;

                    case "UUIDFactura":
                    case "UUIDFacturaSAT":
                        btemp = view.GetRowCellValue(e.RowHandle, view.Columns["Errores"]).ToString().Contains(e.Column.FieldName);
                        if (btemp)
                        {
                            MarcarErrores(e, Color.YellowGreen);
                        }
                        break;

                    case "MetodoPago":
                    case "MetodoPagoSAT":
                        btemp = view.GetRowCellValue(e.RowHandle, view.Columns["Errores"]).ToString().Contains(e.Column.FieldName);
                        if (btemp)
                        {
                            MarcarErrores(e, Color.Khaki);
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Reads the summary totals of the payment document, existence and company columns and
        /// shows them in a ResultControl dialog.
        /// </summary>
        private void ResumenbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Convert.ToInt32 of a null summary value gives 0, while a non-numeric value
                // throws and is reported by the catch.
                int totalDocumentos = Convert.ToInt32(NoDocumentoPagoColumn.SummaryItem.SummaryValue);
                int totalExistencia = Convert.ToInt32(ValidarExistencia.SummaryItem.SummaryValue);
                int totalEmpresa = Convert.ToInt32(ExistEmpresaColumn.SummaryItem.SummaryValue);

                XtraDialog.Show(new ResultControl(totalDocumentos, totalExistencia, totalEmpresa), "Resultados", MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ResumenbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same export flow as the report export, but for the detailed ALLgridView; nothing happens
        /// while ALLgridControl is null.
        /// </summary>
        private void ExcelDetalladobarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    if (ALLgridControl != null)
                    {
                        using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                        {
                            saveFileDialog.Filter = "Excel (2010) (.xlsx)|*.xlsx";

                            if (saveFileDialog.ShowDialog() != DialogResult.Cancel)
                            {
                                ExportToExceltoPdf(saveFileDialog.FileName, ALLgridView, ALLgridControl, false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ExcelDetalladobarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the comparison form xERP150010, not as a modal dialog, with the current FInicio
        /// and FFin range.
        /// </summary>
        private void CompararAuditbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                DataTable dtPagos = (DataTable)ReportegridControl.DataSource;

                xERP150010 comparar = new xERP150010();
                comparar.FInicio = FInicio;
                comparar.FFin = FFin;

                // The form gets its own copy of the table, and only when the table has rows, so
                // later changes on either form do not touch the other's data.
                if (dtPagos != null && dtPagos.Rows.Count > 0)
                {
                    comparar.dtPagos = dtPagos.Copy();
                    dtPagos = null;
                }

                comparar.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("barButtonItem1_ItemClick:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Opens xANC660010 with the same date range, converted to DateTime; a value that cannot be
        /// converted throws and is shown in the message box.
        /// </summary>
        private void VerPagosBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                new xANC660010()
                {
                    FechaInicio = Convert.ToDateTime(FInicio),
                    FechaFin = Convert.ToDateTime(FFin)
                }.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("barButtonItem1_ItemClick:{0}", ex.Message));
            }
        }

        private void RibbonControl_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the form's components container only when called from Dispose, not from the
            // finalizer, then lets the base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
