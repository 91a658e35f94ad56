/*
 * Handles the interaction behind a ribbon form that reconciles payment complement records against
 * SAT data. The form's grids are styled and summarized here: invoice cells are colored when a
 * row's TipoError names their column, and footer totals of the report grid are counted row by row.
 * Toolbar handlers export the detail grid to Excel, open related forms, show history and start or
 * undo forced reconciliation for selected report rows. Forced work is packed into
 * CLS_ConciliacionManualREP_Info items and passed to CLS_ConciliacionManualREP_BAL on a Thread
 * given to CallBack.RunMethod. CallBack_GralCallBack then applies the reported steps to the
 * splash, the report grid and dsGeneral. The bEnableEvents flag and the cursor are shared between
 * the export handler and that callback as a busy marker.
 */
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.ERP
{
    public partial class xERP140011 : eBookGeneralRibbonForm
    {
        /// <summary>
        /// Colors invoice grid cells by pairs of company and SAT columns. Each pair shares one
        /// color, so both sides of a mismatch stand out together. A cell is marked when the row's
        /// TipoError text contains the column's field name as a substring. For example, TipoError
        /// "ImportePagadoSAT" marks both ImportePagadoSAT and ImportePagado, because
        /// "ImportePagado" is contained in it. Likewise "RFCEmisorSAT" also marks the RFC column.
        /// </summary>
        private void FacturasgridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            try
            {
                GridView view = sender as GridView;
                // The filter row holds no data, so it keeps its default style.
                if (view.IsFilterRow(e.RowHandle))
                    return;

                switch (e.Column.FieldName)
                {

                    case "MonedaDR":
                    case "MonedaDRSAT":
                        // If reading TipoError throws, for example calling ToString on a null
                        // value, the empty catch below swallows it. The cell then keeps its
                        // default appearance.
                        if (view.GetRowCellValue(e.RowHandle, view.Columns["TipoError"]).ToString().Contains(e.Column.FieldName))
                        {
                            // MarcarErrores receives the event args and the color chosen for this
                            // column pair.
                            MarcarErrores(e, System.Drawing.Color.Turquoise);
                        }

                        break;
                    case "ImportePagado":
                    case "ImportePagadoSAT":
                        if (view.GetRowCellValue(e.RowHandle, view.Columns["TipoError"]).ToString().Contains(e.Column.FieldName))
                        {
                            MarcarErrores(e, System.Drawing.Color.Thistle);
                        }

                        break;
                    case "ImporteFactura":
                    case "ImporteFacturaSAT":
                        if (view.GetRowCellValue(e.RowHandle, view.Columns["TipoError"]).ToString().Contains(e.Column.FieldName))
                        {
                            MarcarErrores(e, System.Drawing.Color.MediumAquamarine);
                        }

                        break;
                    case "UUIDFactura":
                    case "UUIDFacturaSAT":
                        if (view.GetRowCellValue(e.RowHandle, view.Columns["TipoError"]).ToString().Contains(e.Column.FieldName))
                        {
                            MarcarErrores(e, System.Drawing.Color.YellowGreen);
                        }
                        break;
                    case "MetodoPago":
                    case "MetodoPagoSAT":
                        if (view.GetRowCellValue(e.RowHandle, view.Columns["TipoError"]).ToString().Contains(e.Column.FieldName))
                        {
                            MarcarErrores(e, System.Drawing.Color.Khaki);
                        }

                        break;
                    case "RFC":
                    case "RFCEmisorSAT":
                        if (view.GetRowCellValue(e.RowHandle, view.Columns["TipoError"]).ToString().Contains(e.Column.FieldName))
                        {
                            MarcarErrores(e, System.Drawing.Color.Tan);
                        }

                        break;
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Reads the current footer summary values of three report columns and shows them together
        /// in a ResultControl dialog. Convert.ToInt32 turns a null summary value into 0.
        /// </summary>
        private void ResumenbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                int sumtTotalComplementos = Convert.ToInt32(NoDocumentoPagoColumn.SummaryItem.SummaryValue);
                int sumExisteSAT = Convert.ToInt32(ValidarExistencia.SummaryItem.SummaryValue);
                int sumExisteEmpresa = Convert.ToInt32(ExistEmpresaColumn.SummaryItem.SummaryValue);
                DevExpress.XtraEditors.XtraDialog.Show(new ResultControl(sumtTotalComplementos, sumExisteSAT, sumExisteEmpresa), "Resultados", System.Windows.Forms.MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ResumenbarButtonItem_ItemClick: {0}", ex.Message), "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void ExcelDetalladobarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Runs only while no other operation holds bEnableEvents. The flag is cleared for
                // the duration so a second click cannot start another export.
                if (bEnableEvents)
                {
                    bEnableEvents = false;
                    this.Cursor = Cursors.WaitCursor;

                    if (this.ALLgridControl != null)
                    {
                        using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                        {

                            saveFileDialog.Filter = "Excel (2010) (.xlsx)|*.xlsx";
                            // Any dialog result other than Cancel proceeds with the chosen file
                            // name.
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
                // Restores the busy flag and the default cursor on every exit path, including a
                // cancelled dialog and an exception.
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Opens the comparison form xERP150010 for the current date range. It also passes a copy
        /// of the report grid's table when that table has rows.
        /// </summary>
        private void CompararAuditbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The cast throws if the grid's DataSource is not a DataTable; the catch below
                // reports that case. A null DataSource passes through as null.
                DataTable dtPagosRepG = (DataTable)ReportegridControl.DataSource;

                xERP150010 frm = new xERP150010();
                frm.FInicio = FInicio;
                frm.FFin = FFin;

                if (dtPagosRepG != null && dtPagosRepG.Rows.Count > 0)
                {
                    // DataTable.Copy gives the new form its own structure and rows. Edits made
                    // there do not touch the grid's table.
                    frm.dtPagos = dtPagosRepG.Copy();
                    dtPagosRepG = null;
                }
                frm.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("barButtonItem1_ItemClick:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Opens the payments form xANC660010, non-modally, for the form's current date range.
        /// </summary>
        private void VerPagosBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                var frm = new xANC660010();

                // A value Convert.ToDateTime cannot parse throws, and the message box below
                // reports it.
                frm.FechaInicio = Convert.ToDateTime(FInicio);
                frm.FechaFin = Convert.ToDateTime(FFin);

                frm.Show();

            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("barButtonItem1_ItemClick:{0}", ex.Message));
            }
        }

        private void FacturasgridView_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {

        }

        /// <summary>
        /// Opens the filter form modally, targeting the book named "PagosConciliados".
        /// </summary>
        private void FilterbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                var frm = new xERP170010();
                frm.BookNameToValidate = "PagosConciliados";
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("SaveFilterBarButtonItem_ItemClick:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Computes custom footer totals for the report grid in three phases. Start resets a
        /// form-level counter, Calculate runs once per row and Finalize publishes the count. The
        /// counters are fields so they survive between these separate calls. Each count uses an
        /// exact, case-sensitive text match. For example, ExisteSAT values "EXISTE", "NO EXISTE",
        /// "EXISTE" give a total of 2.
        /// </summary>
        private void ReportegridView_CustomSummaryCalculate(object sender, DevExpress.Data.CustomSummaryEventArgs e)
        {
            try
            {
                GridView vista = sender as GridView;
                // Only total summaries are handled. Group summaries get no custom value from this
                // handler.
                if (e.IsTotalSummary)
                {
                    GridSummaryItem item = e.Item as GridSummaryItem;

                    switch ((e.Item as GridSummaryItem).FieldName)
                    {
                        case "ExisteSAT":
                            if (item.FieldName == "ExisteSAT")
                            {
                                switch (e.SummaryProcess)
                                {
                                    case CustomSummaryProcess.Start:
                                        sumExisteSAT = 0;
                                        break;
                                    case CustomSummaryProcess.Calculate:
                                        if (Convert.ToString(vista.GetRowCellValue(e.RowHandle, "ExisteSAT")) == "EXISTE")
                                            sumExisteSAT++;
                                        break;
                                    case CustomSummaryProcess.Finalize:
                                        e.TotalValue = sumExisteSAT;
                                        break;
                                }
                            }
                            break;
                        case "ExisteEmpresa":
                            if (item.FieldName == "ExisteEmpresa")
                            {
                                switch (e.SummaryProcess)
                                {
                                    case CustomSummaryProcess.Start:
                                        sumExisteEmpresa = 0;
                                        break;
                                    case CustomSummaryProcess.Calculate:
                                        if (Convert.ToString(vista.GetRowCellValue(e.RowHandle, "ExisteEmpresa")) == "SI")
                                            sumExisteEmpresa++;
                                        break;
                                    case CustomSummaryProcess.Finalize:
                                        e.TotalValue = sumExisteEmpresa;
                                        break;
                                }
                            }
                            break;
                        case "DatosCorrectos":
                            if (item.FieldName == "DatosCorrectos")
                            {
                                switch (e.SummaryProcess)
                                {
                                    case CustomSummaryProcess.Start:
                                        sumDatosCorrectos = 0;
                                        break;
                                    case CustomSummaryProcess.Calculate:
                                        if (Convert.ToString(vista.GetRowCellValue(e.RowHandle, "DatosCorrectos")) == "SI")
                                            sumDatosCorrectos++;
                                        break;
                                    case CustomSummaryProcess.Finalize:
                                        e.TotalValue = sumDatosCorrectos;
                                        break;
                                }
                            }
                            break;
                        case "EstatusPagoSAT":
                            if (item.FieldName == "EstatusPagoSAT")
                            {
                                switch (e.SummaryProcess)
                                {
                                    case CustomSummaryProcess.Start:
                                        sumEstatus = 0;
                                        break;
                                    case CustomSummaryProcess.Calculate:
                                        if (Convert.ToString(vista.GetRowCellValue(e.RowHandle, "EstatusPagoSAT")) == "VIGENTE")
                                            sumEstatus++;
                                        break;
                                    case CustomSummaryProcess.Finalize:
                                        e.TotalValue = sumEstatus;
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Enables the manual reconciliation button only when the focused row's ExisteSAT is
        /// exactly "NO EXISTE". Any other value, including an empty one, disables it.
        /// </summary>
        private void ReportegridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                // On the filter row the button keeps whatever state it already had.
                if (ReportegridView.IsFilterRow(ReportegridView.FocusedRowHandle)) return;

                btnConciliacionManual.Enabled = Convert.ToString(ReportegridView.GetFocusedRowCellValue("ExisteSAT")) == "NO EXISTE" ? true : false;

            }
            catch (Exception ex)
            {

                MessageBox.Show(string.Format("ReportegridView_FocusedRowChanged:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Forces reconciliation for the selected report rows after asking for a description. Only
        /// rows that exist in SAT with DatosCorrectos "NO" are sent. All others are skipped without
        /// notice.
        /// </summary>
        private void ForceBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                int[] rowHandles = ReportegridView.GetSelectedRows();

                if (rowHandles.Length == 0) { return; }

                // The up-front rejection applies only to a single selection. With several rows
                // selected, unsuitable rows are filtered out in the loop below.
                if (rowHandles.Length == 1)
                {
                    if (Convert.ToString(ReportegridView.GetRowCellValue(rowHandles[0], "ExisteSAT")) == "NO EXISTE" || Convert.ToString(ReportegridView.GetRowCellValue(rowHandles[0], "DatosCorrectos")) == "SI")
                    {
                        MessageBox.Show("El complemento no puede ser Conciliado de manera forzada", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                // xERP190010 is shown modally. Processing continues only when it closes with
                // DialogResult.Yes and its descripcion is not blank; otherwise the handler returns
                // silently.
                xERP190010 frm = new xERP190010();
                frm.ShowDialog();

                if (frm.DialogResult == DialogResult.Yes)
                {
                    if (string.IsNullOrWhiteSpace(frm.descripcion)) { return; }

                    List<CLS_ConciliacionManualREP_Info> listConciliacionManualREPInfo = new List<CLS_ConciliacionManualREP_Info>();
                    foreach (int i in rowHandles)
                    {
                        string suSAT = Convert.ToString(ReportegridView.GetRowCellValue(i, "ExisteSAT"));
                        string datosCorrectos = Convert.ToString(ReportegridView.GetRowCellValue(i, "DatosCorrectos"));
                        bool dccManualmente = Convert.ToBoolean(ReportegridView.GetRowCellValue(i, "PagoConciliadoManual"));

                        // This is the qualifying rule for forcing: the payment exists in SAT but
                        // its data was judged incorrect.
                        if (suSAT == "EXISTE" && datosCorrectos == "NO")
                        {
                            // Id holds the grid row handle rather than a database key. The row's
                            // current messages and errors are kept as the previous values, and
                            // Accion is "FORZADO".
                            var itemPago = new CLS_ConciliacionManualREP_Info
                            {
                                Id = i,
                                UUID = Convert.ToString(ReportegridView.GetRowCellValue(i, "UUIDPagoSAT")),
                                Descripcion = frm.descripcion,
                                NoDocumentoPago = Convert.ToString(ReportegridView.GetRowCellValue(i, "NoDocumentoPago")),
                                MensajeAnterior = Convert.ToString(ReportegridView.GetRowCellValue(i, "Mensajes")),
                                ErrorAnterior = Convert.ToString(ReportegridView.GetRowCellValue(i, "ErroresPago")),
                                Accion = "FORZADO"
                            };

                            listConciliacionManualREPInfo.Add(itemPago);
                        }
                    }

                    if (listConciliacionManualREPInfo.Count > 0)
                    {

                        CLS_ConciliacionManualREP_BAL conciliacionManualREPBAL = new CLS_ConciliacionManualREP_BAL();
                        // The BAL call is wrapped in a Thread that receives CallBack and the list,
                        // and that thread is handed to CallBack.RunMethod. The lambda captures the
                        // list, so the list must not be modified afterwards.
                        var thread = new Thread(() => conciliacionManualREPBAL.AplicarConciliacionManual(CallBack, listConciliacionManualREPInfo));

                        CallBack.RunMethod(thread);
                    }
                    else
                    {
                        // The message is shown when no selected row met the rule, even if several
                        // were selected.
                        MessageBox.Show("No se encontrarón complementos de pago válidos para conciliar de manera forzada", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("ForceBarButtonItem_ItemClick: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Shows the forced reconciliation history of one selected report row in xERP200010.
        /// </summary>
        private void RecordBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                int[] rowHandles = ReportegridView.GetSelectedRows();

                // More than one selection is rejected here. With no selection, rowHandles[0]
                // throws and the catch reports the error.
                if (rowHandles.Length > 1)
                {
                    MessageBox.Show("Seleccione solo un registro", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Convert.ToBoolean reads a null cell as false, which leads to the "not forced"
                // message.
                bool dccManual = Convert.ToBoolean(ReportegridView.GetRowCellValue(rowHandles[0], "PagoConciliadoManual"));

                if (!dccManual)
                {
                    MessageBox.Show("El Complemento de Pago no fue conciliado de manera forzada", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                CLS_ConciliacionManualREP_BAL bal = new CLS_ConciliacionManualREP_BAL();
                // The history is looked up by the row's payment document number and its SAT
                // payment UUID.
                DataSet ds = bal.getHistorialConciliacion(Convert.ToString(ReportegridView.GetRowCellValue(rowHandles[0], "NoDocumentoPago")),
                                                          Convert.ToString(ReportegridView.GetRowCellValue(rowHandles[0], "UUIDPagoSAT")));

                xERP200010 frm = new xERP200010();
                frm.dsGeneral = ds;
                frm.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("RecordBarButtonItem_ItemClick: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Saves the report grid layout to fileNameConfig with options on every close. No exception
        /// handling surrounds the save.
        /// </summary>
        private void xERP140011_FormClosing(object sender, FormClosingEventArgs e)
        {
            ReportegridView.SaveLayoutToXml(fileNameConfig, options);
        }

        /// <summary>
        /// Removes a forced reconciliation from the selected report rows after asking for a
        /// description. The work is sent with Accion "ELIMINADO" through the same CallBack path as
        /// forcing.
        /// </summary>
        private void DeleteForceBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                int[] rowHandles = ReportegridView.GetSelectedRows();

                if (rowHandles.Length == 0) { return; }

                // For a single row, a row missing in SAT is refused. So is a row whose data is
                // correct without the manual flag, because it has nothing forced to remove.
                if (rowHandles.Length == 1)
                {
                    if (Convert.ToString(ReportegridView.GetRowCellValue(rowHandles[0], "ExisteSAT")) == "NO EXISTE" ||
                        (
                            Convert.ToString(ReportegridView.GetRowCellValue(rowHandles[0], "DatosCorrectos")) == "SI" &&
                            !Convert.ToBoolean(ReportegridView.GetRowCellValue(rowHandles[0], "PagoConciliadoManual"))
                        )
                        )
                    {
                        MessageBox.Show("El complemento no fue conciliado de manera forzada", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                xERP190010 frm = new xERP190010();
                frm.ShowDialog();

                if (frm.DialogResult == DialogResult.Yes)
                {
                    if (string.IsNullOrWhiteSpace(frm.descripcion)) { return; }

                    List<CLS_ConciliacionManualREP_Info> listConciliacionManualREPInfo =
                        new List<CLS_ConciliacionManualREP_Info>();

                    foreach (var i in rowHandles)
                    {
                        string suSAT = Convert.ToString(ReportegridView.GetRowCellValue(i, "ExisteSAT"));
                        string datosCorrectos = Convert.ToString(ReportegridView.GetRowCellValue(i, "DatosCorrectos"));
                        bool dccManualmente = Convert.ToBoolean(ReportegridView.GetRowCellValue(i, "PagoConciliadoManual"));

                        // Only rows that exist in SAT, are marked correct and carry the manual
                        // flag qualify. This matches the state a forced row is left in after a
                        // "FORCE" step with StrValue "SI".
                        if (
                            (suSAT == "EXISTE" &&
                            datosCorrectos == "SI" &&
                            dccManualmente)
                         )
                        {
                            var itemPago = new CLS_ConciliacionManualREP_Info
                            {
                                Id = i,
                                UUID = Convert.ToString(ReportegridView.GetRowCellValue(i, "UUIDPagoSAT")),
                                Descripcion = frm.descripcion,
                                NoDocumentoPago = Convert.ToString(ReportegridView.GetRowCellValue(i, "NoDocumentoPago")),
                                MensajeAnterior = Convert.ToString(ReportegridView.GetRowCellValue(i, "Mensajes")),
                                ErrorAnterior = Convert.ToString(ReportegridView.GetRowCellValue(i, "ErroresPago")),
                                Accion = "ELIMINADO"
                            };

                            listConciliacionManualREPInfo.Add(itemPago);
                        }
                    }

                    if (listConciliacionManualREPInfo.Count > 0)
                    {
                        CLS_ConciliacionManualREP_BAL conciliacionManualREPBAL = new CLS_ConciliacionManualREP_BAL();
                        var thread = new Thread(() => conciliacionManualREPBAL.EliminarConciliacionManual(CallBack, listConciliacionManualREPInfo));

                        CallBack.RunMethod(thread);
                    }
                    else
                    {
                        MessageBox.Show("No se encontrarón complementos de pago válidos para conciliar de manera forzada", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("DeleteForceBarButtonItem_ItemClick: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Opens the manual reconciliation search xERP180010 for exactly one selected report row.
        /// It is prefilled with Origen "Proveedores", the row's RFC, document number and payment
        /// date text, and AutoFind set. Zero or several selected rows get the same message.
        /// </summary>
        private void btnConciliacionManual_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (ReportegridView.SelectedRowsCount == 1)
                {
                    int[] selectedRows = ReportegridView.GetSelectedRows();
                    var frm = new xERP180010
                    {
                        Origen = "Proveedores",
                        RFC = Convert.ToString(ReportegridView.GetRowCellValue(selectedRows[0], "RFC")),
                        NoDocumento = Convert.ToString(ReportegridView.GetRowCellValue(selectedRows[0], "NoDocumentoPago")),
                        FPago = Convert.ToString(ReportegridView.GetRowCellValue(selectedRows[0], "FechaPago")),
                        AutoFind = true
                    };

                    frm.ShowDialog();
                }
                else
                {
                    MessageBox.Show("Seleccione solo un registro", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("btnConciliacionManual_ItemClick: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Applies background progress to the UI according to e.Response.StepCustom. Any step name
        /// not listed here is ignored.
        /// </summary>
        private void CallBack_GralCallBack(object sender, CLS_BackgroundResponse e)
        {
            try
            {
                switch (e.Response.StepCustom)
                {
                    #region General
                    // "BEGIN" marks the form busy and shows the splash. "SHOWSPLASH" updates its
                    // caption and description.
                    case "BEGIN":
                        bEnableEvents = false;
                        this.Cursor = Cursors.WaitCursor;
                        LoadingSplash.Show();
                        break;
                    case "SHOWSPLASH":
                        LoadingSplash.SetCaption(e.Response.MssgGral);
                        LoadingSplash.SetDescription(e.Response.MssgDet);
                        break;
                    #endregion
                    #region ForceMethodStep
                    // "FORCE" writes one processed payment back to the report grid. IntValue is
                    // used as the row handle. PagoConciliadoManual is set to true only when
                    // StrValue is "SI".
                    case "FORCE":

                        ReportegridView.SetRowCellValue(e.Response.IntValue, "Mensajes", e.Response.MssgGral);
                        ReportegridView.SetRowCellValue(e.Response.IntValue, "Errores", e.Response.MssgDet);
                        ReportegridView.SetRowCellValue(e.Response.IntValue, "DatosCorrectos", e.Response.StrValue);
                        ReportegridView.SetRowCellValue(e.Response.IntValue, "PagoConciliadoManual", e.Response.StrValue == "SI" ? true : false);

                        // Obj must be a CLS_ConciliacionManualREP_Info, otherwise the cast throws
                        // into the outer catch. Its Detalles hold the per-invoice results.
                        var item = (CLS_ConciliacionManualREP_Info)e.Response.Obj;

                        foreach (CLS_ConciliacionManualFacturasREP_Info i in item.Detalles)
                        {
                            try
                            {
                                // Finds the matching detail rows in dsGeneral.Tables[1] by payment
                                // document, SAT payment UUID and invoice UUID. Single quotes are
                                // doubled so the DataTable.Select filter stays valid, for example
                                // A'B becomes 'A''B'. A null key becomes an empty literal.
                                var foundData = dsGeneral.Tables[1].Select($"NoDocumentoPago = '{item.NoDocumentoPago?.Replace("'", "''")}' AND UUIDPagoSAT = '{item.UUID?.Replace("'", "''")}' AND UUIDFactura = '{i.FacturaUUID?.Replace("'", "''")}'");

                                foreach (var kk in foundData)
                                {
                                    kk["Mensajes"] = i.Mensajes;
                                    kk["Errores"] = i.Errores;
                                }
                            }
                            catch (Exception k)
                            {
                                // A failure for one invoice is written to the console and the loop
                                // continues with the next.
                                Console.WriteLine(k.Message);
                            }
                        }

                        // RefreshData redraws the grid with the new cell values. Moving focus to
                        // row 0 and then to the updated row makes the focused row actually change,
                        // so focus-change handling runs again for that row.
                        ReportegridView.RefreshData();
                        ReportegridView.FocusedRowHandle = 0;
                        ReportegridView.FocusedRowHandle = e.Response.IntValue;

                        break;
                    #endregion
                    #region FinishedStep

                    // "ERROR" clears the busy flag, hides the splash and shows MssgError.
                    case "ERROR":
                        bEnableEvents = true;
                        LoadingSplash.Hide();
                        MessageBox.Show(e.Response.MssgError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;

                    // "FINISHED" restores the busy flag and cursor and hides the splash. MssgGral
                    // is shown only when it has text.
                    case "FINISHED":
                        bEnableEvents = true;
                        this.Cursor = Cursors.Default;

                        LoadingSplash.Hide();

                        if (!string.IsNullOrWhiteSpace(e.Response.MssgGral))
                        {
                            MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        break;
                        #endregion
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("CallBack_GralCallBack: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is the designer container. It is disposed only on an explicit Dispose
            // call, before the base form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
