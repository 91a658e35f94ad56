/*
 * Implements the ribbon and grid event handlers of a form that lists CFDI master records
 * (`gMaestra`), plus the helpers those handlers share. Most long-running handlers use the
 * `bEnableEvents` flag as a re-entrancy guard: they clear it on entry and restore it in `finally`,
 * so a second click is ignored while work runs. Selected rows come from
 * `TempGridCheckMarkSelection` and are turned into `CLS_gMaestraInfo` objects by
 * `GetMaestraFromGrid`. Those objects then drive PDF export, grouping, year changes and
 * cancellation, and the grid is reloaded afterwards. Row-style handlers shade cancelled rows in
 * the main grid and in the payment and credit-note grids.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Views.Grid;
    using System;
    using System.Windows.Forms;
    using EntityObjects = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
    using LORVAVEX.MINETRA.WinForms.eBook;
    using System.Data;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
    using LORVAVEX.MINETRA.WinForms.Common.Classes;
    using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;
    using LORVAVEX.MINETRA.WinForms.Common;
    using LORVAVEX.PROCNASA.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
    using System.Collections.Generic;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones;
    using DevExpress.XtraGrid.Views.Base;
    using CrystalDecisions.CrystalReports.Engine;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
    using CrystalDecisions.Shared;

    public partial class xANC260011 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {

        #region Events

        /// <summary>
        /// Writes one PDF per checked row into a folder the user picks. A PDF already stored in the
        /// database is written as-is; otherwise one of two Crystal reports is rendered, filtered to
        /// that row's ID. A QR code is built for each row before its PDF is produced and removed
        /// afterwards.
        /// </summary>
        private void DownLoadPDFbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The guard drops clicks that arrive while a previous export is still running; the
            // `finally` block sets it back even when the method returns early from inside `try`.
            if (bEnableEvents)
            {
                bEnableEvents = false;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    string tException = "";
                    // If nothing is checked, the method returns without prompting, and `finally`
                    // still restores the flag and cursor.
                    if (TempGridCheckMarkSelection == null || TempGridCheckMarkSelection.SelectedCount == 0)
                        return;

                    string downloadFolderPath = "";

                    // Only the folder of the chosen path is used; the file name typed in the
                    // dialog is discarded and each PDF gets its own name. If the dialog is
                    // cancelled, the path stays empty and the method returns.
                    SaveFileDialog save = new SaveFileDialog();
                    save.FileName = "Save Here";
                    if (save.ShowDialog() == DialogResult.OK)
                    {
                        downloadFolderPath = System.IO.Path.GetDirectoryName(save.FileName);
                    }
                    if (String.IsNullOrEmpty(downloadFolderPath))
                        return;

                    // The wait form is shown only if it is not already up, so a nested call does
                    // not try to open it twice.
                    if (!this.splashScreenManager1.IsSplashFormVisible)
                    {
                        this.splashScreenManager1.ShowWaitForm();
                        this.splashScreenManager1.SetWaitFormCaption("Exportando PDF");
                        this.splashScreenManager1.SetWaitFormDescription("...");
                    }

                    CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
                    CLS_ReportBAL reportBAL = new CLS_ReportBAL();
                    CLS_ReportInfo comprobanteReport = reportBAL.GetReport(ReportNameComprobante);
                    CLS_ReportInfo ReciboReport = reportBAL.GetReport(ReportNameRecibo);

                    // Both report files are resolved under an "RPT" folder below the current
                    // working directory, using the IDs of the two reports looked up by name just
                    // above.
                    string fileNameComprobante = reportBAL.GetRPTFilePath((System.IO.Path.Combine(Environment.CurrentDirectory, "RPT")), ReciboReport.Id);
                    string fileNameRecibo = reportBAL.GetRPTFilePath((System.IO.Path.Combine(Environment.CurrentDirectory, "RPT")), comprobanteReport.Id);

                    // Each report is loaded once, before the loop, and reused for every row; only
                    // its `@gMaestraIds` parameter changes per row. Both are closed and disposed
                    // after the loop.
                    ReportDocument report = CLS_Report.LoadRPT(fileNameComprobante);
                    ReportDocument reportRecibos = CLS_Report.LoadRPT(fileNameRecibo);


                    for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                    {
                        // Progress is shown as position over total; for example, the first of
                        // three checked rows shows "1 de 3".
                        this.splashScreenManager1.SetWaitFormDescription(String.Format("{0} de {1}", i + 1, TempGridCheckMarkSelection.SelectedCount));

                        CLS_gMaestraInfo gMaestraInfo = this.GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
                        // The file name is whatever `GetMaestraOutputFileName` returns for this
                        // row and the form's `OutputNameFormat`, with ".PDF" appended. Two rows
                        // that produce the same name write to the same path.
                        string NameFile = String.Format("{0}.PDF", m_gMaestraBAL.GetMaestraOutputFileName(gMaestraInfo, this.OutputNameFormat)); ;


                        string path = System.IO.Path.Combine(downloadFolderPath, NameFile);
                        int iRowIndex;
                        CLS_gComprobanteInfo gComprobanteInfo;

                        CLS_QRCodeBAL gQRBAL = new CLS_QRCodeBAL();

                        // The satellite type chooses both the row index passed to the QR calls (99
                        // or 98) and which business class loads the comprobante. The same index is
                        // used again when the QR code is deleted at the end of the iteration.
                        if (this.CurrentSatellite == SatelliteType.AuditaNET)
                        {
                            iRowIndex = 99;
                            gComprobanteInfo = new CLS_gComproanteSAT_BAL().GetEntityObject(gMaestraInfo.ID);
                        }
                        else
                        {
                            iRowIndex = 98;
                            gComprobanteInfo = new CLS_gComprobanteBAL().GetEntityObject(gMaestraInfo.ID);
                        }

                        // The QR code is built only when comprobante data exists for this ID,
                        // because its seal (`SelloCFD`) is one of the inputs.
                        if (gComprobanteInfo != null)
                            gQRBAL.BuildAndInsertQRCode(iRowIndex,
                                               gMaestraInfo.ID,
                                               gMaestraInfo.Total,
                                               gMaestraInfo.TipoDeCambio,
                                               gMaestraInfo.VersionCFDI,
                                               gComprobanteInfo.SelloCFD,
                                               gMaestraInfo.RFCEmisor,
                                               gMaestraInfo.RFCReceptor,
                                               gMaestraInfo.uuid,
                                               2);


                        // A positive `IdPDF` means the PDF is stored as an attachment. Its bytes
                        // are written directly, and a log entry is pushed named from Serie and
                        // Folio; for example, Serie "A" and Folio "10" give "A10.xml". If the
                        // attachment is missing or has `Id` ≤ 0, no file is written for that row.
                        if (gMaestraInfo.IdPDF > 0) //Si tiene el archivo PDF del Recibo de nomina en la Base de datos
                        {
                            CLS_FileAttachInfo fileAttachInfo = new CLS_FileAttachInfo();
                            fileAttachInfo = new CLS_FileAttach().GetFileAttach(gMaestraInfo.IdPDF, true);
                            if (fileAttachInfo != null)
                            {
                                if (fileAttachInfo.Id > 0)
                                {
                                    CLS_FileAccess.WriteFile(path, fileAttachInfo.FileData);
                                    CLS_BitacoraBAL.PushBitacora("Descargas de PDF", String.Format("{0}{1}.xml", gMaestraInfo.Serie, gMaestraInfo.Folio), "", 0, "Descarga OK", gMaestraInfo.TipoComprobante, "");
                                }
                            }

                        }
                        else
                        {
                            ReportDocument currentReport=null;
                            // Both sides are trimmed before comparing, so trailing spaces in
                            // `Origen` do not affect the match. Only an exact match with that text
                            // selects the first loaded report; any other origin uses the second.
                            if (String.Equals(gMaestraInfo.Origen.Trim(), "Recibos de Nómina".Trim()))
                            {
                                currentReport = report;
                            }
                            else
                            {
                                currentReport = reportRecibos;
                            }

                            currentReport.SetParameterValue("@gMaestraIds", gMaestraInfo.ID.ToString());
                            currentReport.ExportToDisk(ExportFormatType.PortableDocFormat, path);
                        }

                        // Runs for every row, whichever branch produced the PDF.
                        gQRBAL.DeleteQRCode(iRowIndex, gMaestraInfo.ID);

                    }

                    report.Close();
                    report.Dispose();
                    report = null;

                    reportRecibos.Close();
                    reportRecibos.Dispose();
                    reportRecibos = null;

                    if (this.splashScreenManager1.IsSplashFormVisible)
                        this.splashScreenManager1.CloseWaitForm();
                    // The success message appears only after every row has been processed; any
                    // exception thrown inside the loop skips it and goes to the catch block
                    // instead.
                    if (!String.IsNullOrEmpty(tException))
                        throw new Exception(tException);
                    else
                        MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception x)
                {
                    // The message shown includes both the exception text and its stack trace.
                    MessageBox.Show(x.Message + "\n" + x.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    // Closes the wait form if the method left before reaching the close call
                    // above, for example when an exception was thrown mid-loop.
                    if (this.splashScreenManager1.IsSplashFormVisible)
                        this.splashScreenManager1.CloseWaitForm();
                }
            }
        }

        private void ExpandbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportGrid1View.ExpandAllGroups();
        }

        private void ColapsebarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportGrid1View.CollapseAllGroups();
        }

        private void FilterbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Each click flips the auto-filter row between shown and hidden.
            ImportGrid1View.OptionsView.ShowAutoFilterRow = !ImportGrid1View.OptionsView.ShowAutoFilterRow;
        }

        private void SearchbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Toggles the find panel based on its current visibility.
            if (ImportGrid1View.IsFindPanelVisible)
                ImportGrid1View.HideFindPanel();
            else
                ImportGrid1View.ShowFindPanel();
        }

        private void ExportExcelbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    // Exports the contents of `ImportGrid2Control1`, not `ImportGrid1View`, and
                    // opens the resulting Excel file.
                    CLS_Excel.ExportAndOpenExcelFile(ImportGrid2Control1);
                }
                catch (Exception x)
                {
                    MessageBox.Show(String.Format("ExportExcelbarButtonItem_ItemClick: {0}", x.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    this.bEnableEvents = true;
                }
            }
        }

        private void PrintPreviewbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                try
                {
                    // Any failure while building the preview is shown as a warning prefixed with
                    // the handler name.
                    ImportGrid1View.ShowPrintPreview();
                }
                catch (Exception x)
                {
                    MessageBox.Show(String.Format("PrintPreviewbarButtonItem_ItemClick: {0}", x.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    this.bEnableEvents = true;
                }
            }
        }

        private void AgrupacionBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                // Negating the flag here always yields false, because this line runs only when the
                // flag is true.
                bEnableEvents = !bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // The selected rows are collected into a list and handed to the dialog through
                    // `gMaestraInfoList`. Once the modal dialog closes, the grid is reloaded
                    // whatever the dialog did.
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        var SelectedList = new System.Collections.Generic.List<CLS_gMaestraInfo>();
                        for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            SelectedList.Add(this.GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i)));
                        if (SelectedList.Count > 0)
                        {
                            // `using` disposes the dialog as soon as `ShowDialog` returns, before
                            // the grid reload.
                            using (xANC140010 frm = new xANC140010())
                            {
                                frm.gMaestraInfoList = SelectedList;
                                frm.ShowDialog();
                            }
                            reloadData();
                        }
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message + Environment.NewLine + x.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void CambiarañoBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = !bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        // Only a "Yes" answer builds the list and opens the dialog; "No" leaves
                        // the data unchanged and skips the reload.
                        if (MessageBox.Show("Confirma que desea mover los registros seleccionados a otro ejercicio?", "Información",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            var SelectedList = new System.Collections.Generic.List<CLS_gMaestraInfo>();
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                                SelectedList.Add(this.GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i)));
                            if (SelectedList.Count > 0)
                            {
                                using (xANC150010 frm = new xANC150010())
                                {
                                    frm.gMaestraInfoList = SelectedList;
                                    frm.ShowDialog();
                                }
                                reloadData();
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message + Environment.NewLine + x.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void ShowInfobarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Flips the preview section under each row on or off.
            if (ImportGrid1View.OptionsView.ShowPreview)
                ImportGrid1View.OptionsView.ShowPreview = false;
            else
                ImportGrid1View.OptionsView.ShowPreview = true;
        }

        private void CancelarbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = !bEnableEvents;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    // Nothing happens, and no prompt appears, when no rows are checked or when
                    // every row is checked; cancelling requires a partial selection.
                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0 && !TempGridCheckMarkSelection.IsSelectedAll)
                    {
                        CLS_gMaestraSAT_BAL gMaestraSAT_BAL = new CLS_gMaestraSAT_BAL();
                        if (MessageBox.Show("Confirma que desea cancelar los documentos seleccionados?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                        {
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                CLS_gMaestraInfo gMaestraInfo = this.GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
                                if (gMaestraInfo != null)
                                {
                                    // Each selected record is marked invalid and cancelled, saved,
                                    // and logged one at a time. If a save fails partway, earlier
                                    // records stay cancelled and later ones are untouched.
                                    gMaestraInfo.IsValid = false;
                                    gMaestraInfo.Cancelado = true;
                                    gMaestraInfo.Informacion = "Cancelado";
                                    m_gMaestraBAL.Save(gMaestraInfo);
                                    CLS_BitacoraBAL.PushBitacora("Canceladas", String.Format("{0}{1}.xml", gMaestraInfo.Serie, gMaestraInfo.Folio), "", 0, "Cancelada OK", gMaestraInfo.Origen, "");
                                }
                            }

                            // The flag is set back to true only for the duration of the search
                            // click, since this handler is still holding the guard. It is then
                            // cleared again so that `finally` restores it as usual.
                            this.bEnableEvents = true;
                            this.SearchSimpleButton.PerformClick();
                            this.bEnableEvents = false;
                        }
                    }
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message + Environment.NewLine + x.StackTrace, "Infromación", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void ShowCancelledbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                try
                {
                    // The toggled `m_IsCancelledVisible` value and the caption change together, so
                    // the caption always names the opposite action (hide when shown). The search
                    // click then reloads the grid using the new state.
                    this.m_IsCancelledVisible = !this.m_IsCancelledVisible;
                    this.ShowCancelledbarButtonItem.Caption = (this.m_IsCancelledVisible ? "Ocultar" : "Mostrar") + " canceladas";
                    this.SearchSimpleButton.PerformClick();
                }
                catch (Exception x)
                {
                    MessageBox.Show(String.Format("ShowCancelledbarButtonItem_ItemClick: {0}", x.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
        }

        private void ImportGrid1View_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Negative row handles, such as group rows, are skipped; only data rows with a true
            // "Cancelado" value are shaded, using a gradient from Salmon to SeaShell.
            if (e.RowHandle >= 0)
                if (Convert.ToBoolean(ImportGrid1View.GetRowCellValue(e.RowHandle, ImportGrid1View.Columns["Cancelado"])))
                {
                    e.Appearance.BackColor = System.Drawing.Color.Salmon;
                    e.Appearance.BackColor2 = System.Drawing.Color.SeaShell;
                }
        }

        private void PagosGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // The view is taken from `sender`, so this handler works for any detail view whose
            // rows contain `CanceladoPagoGridColumn`.
            GridView _view = (GridView)sender;
            if (e.RowHandle >= 0)
                if (Convert.ToBoolean(_view.GetRowCellValue(e.RowHandle, this.CanceladoPagoGridColumn)))
                {
                    e.Appearance.BackColor = System.Drawing.Color.Salmon;
                    e.Appearance.BackColor2 = System.Drawing.Color.SeaShell;
                }
        }

        private void NotasDeCreditoGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Same shading rule as the other row-style handlers, keyed on `CanceladoNCGridColumn`.
            GridView _view = (GridView)sender;
            if (e.RowHandle >= 0)
                if (Convert.ToBoolean(_view.GetRowCellValue(e.RowHandle, this.CanceladoNCGridColumn)))
                {
                    e.Appearance.BackColor = System.Drawing.Color.Salmon;
                    e.Appearance.BackColor2 = System.Drawing.Color.SeaShell;
                }
        }

        private void PagosERPGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Same shading rule, keyed on `CanceladoGenericoGridColumn`.
            GridView _view = (GridView)sender;
            if (e.RowHandle >= 0)
                if (Convert.ToBoolean(_view.GetRowCellValue(e.RowHandle, this.CanceladoGenericoGridColumn)))
                {
                    e.Appearance.BackColor = System.Drawing.Color.Salmon;
                    e.Appearance.BackColor2 = System.Drawing.Color.SeaShell;
                }
        }

        private void ExportarEspiritbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {

        }

        #endregion

        #region Metodos Auxiliares
        /// <summary>
        /// Busca el ID de proyecto para su respectivo StringConexion, si lo encuentra regresa el StringConexion de ese id
        /// </summary>
        /// <param name="IDproy">ID de proyecto al que busca su StringConexion</param>
        /// <returns>Regresa el StringConexion del ID de proyecto proporcionado</returns>
        private string BuscaConexionEspirit(int IDproy)
        {
            try
            {
                CLS_Project BAL_Project = new CLS_Project();
                CLS_LicenseServiceProxy BAL_LSP = new CLS_LicenseServiceProxy();
                // The license service is activated before the project is requested from it. An
                // unknown project (`null`) yields an empty string rather than an exception.
                BAL_LSP.LicenseServiceActive();
                CLS_ProjectInfo _ProjectInfo = new CLS_ProjectInfo();
                _ProjectInfo = BAL_LSP.GetProject(IDproy);
                if (_ProjectInfo != null)
                {
                    CLS_Config99 config99 = new CLS_Config99();
                    return BAL_Project.GetConnectionStringsObject(_ProjectInfo).SystemConnectionString;
                }
                return "";
            }
            catch (Exception ex)
            {
                // Only the message of the original exception is carried into the new one.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// verifica que pueda acceder a la base de datos
        /// </summary>
        /// <param name="StringConexionEspirit">String de conexion hacia espirit</param>
        /// <returns>true si es posible la conexion, false si no</returns>
        private bool VerificaConexionEspirit(string StringConexionEspirit)
        {
            // Delegates the connection check to `CLS_ExportarEspirit_BAL`, creating a new instance
            // on each call.
            return new CLS_ExportarEspirit_BAL().VerificaConexionEspirit(StringConexionEspirit);
        }
        /// <summary>
        /// Comprueba que la base de datos de espirit se encuentra vacia
        /// </summary>
        /// <param name="StringConexionEspirit">String de conexion hacia espirit</param>
        /// <returns>true si esta vacia, false si no</returns>
        private bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
        {
            // Delegates the empty-database check to a new `CLS_ExportarEspirit_BAL` instance.
            return new CLS_ExportarEspirit_BAL().CompruebaBaseVaciaEspirit(StringConexionEspirit);
        }

        /// <summary>
        /// Disables the four PDF, XML and print-format buttons when the general config reports a
        /// non-zero `ImportSource`. If the config is missing or the value is zero, the buttons keep
        /// their current state; this method never enables them.
        /// </summary>
        private void ActDesButton()
        {
            CLS_GeneralConfigBAL getbal = new CLS_GeneralConfigBAL();
            CLS_GeneralConfigInfo getobj = getbal.GetGeneralConfig();
            if (getobj != null)
            {
                if (getobj.ImportSource != 0)
                {
                    this.VerXMLbarButtonItem.Enabled = false;
                    this.DownLoadPDFbarButtonItem.Enabled = false;
                    this.DownloadXMLbarButtonItem.Enabled = false;
                    this.VerPrintFormatBarButtonItem.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Builds a `CLS_gMaestraInfo` from a grid row object, which must be a `DataRowView`. The
        /// ID comes from the first column of the row. Every other field is read from the first
        /// table row matching "ID=&lt;id&gt;". If no row matches, or a column is missing, null or
        /// of another type, the exception is rethrown carrying only its message.
        /// </summary>
        private CLS_gMaestraInfo GetMaestraFromGrid(object RowObject)
        {
            try
            {


                CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
                System.Data.DataRowView _RowObject = (System.Data.DataRowView)RowObject;
                // The first column of the underlying row is taken as the ID; for example, 125
                // gives the filter "ID=125".
                gMaestraInfo.ID = System.Convert.ToInt32(_RowObject.Row.ItemArray[0].ToString());
                DateTime localdate;
                String filter = String.Format("ID={0}", gMaestraInfo.ID);
                gMaestraInfo.uuid = _RowObject.Row.Table.Select(filter)[0]["UUID"].ToString();
                gMaestraInfo.Serie = _RowObject.Row.Table.Select(filter)[0]["Serie"].ToString();
                gMaestraInfo.Folio = _RowObject.Row.Table.Select(filter)[0]["Folio"].ToString();
                gMaestraInfo.RFCEmisor = _RowObject.Row.Table.Select(filter)[0]["RFCEmisor"].ToString();
                gMaestraInfo.RazonSocialEmisor = _RowObject.Row.Table.Select(filter)[0]["RazonSocialEmisor"].ToString();
                gMaestraInfo.RFCReceptor = _RowObject.Row.Table.Select(filter)[0]["RFCReceptor"].ToString();
                gMaestraInfo.RazonSocialReceptor = _RowObject.Row.Table.Select(filter)[0]["RazonSocialReceptor"].ToString();
                gMaestraInfo.Origen = _RowObject.Row.Table.Select(filter)[0]["Origen"].ToString();
                gMaestraInfo.TipoComprobante = _RowObject.Row.Table.Select(filter)[0]["TipoComprobante"].ToString();
                // Direct casts require the stored values to already be `DateTime` or `double`; a
                // `DBNull` value throws here.
                gMaestraInfo.FechaFacturacion = (DateTime)_RowObject.Row.Table.Select(filter)[0]["FechaFacturacion"];
                gMaestraInfo.FechaTimbrado = (DateTime)_RowObject.Row.Table.Select(filter)[0]["FechaTimbrado"];
                gMaestraInfo.FormaDePago = _RowObject.Row.Table.Select(filter)[0]["FormaDePago"].ToString();
                gMaestraInfo.MetodoDePago = _RowObject.Row.Table.Select(filter)[0]["MetodoDePago"].ToString();
                gMaestraInfo.Moneda = _RowObject.Row.Table.Select(filter)[0]["Moneda"].ToString();
                gMaestraInfo.TipoDeCambio = (double)_RowObject.Row.Table.Select(filter)[0]["TipoCambio"];
                gMaestraInfo.Subtotal = (double)_RowObject.Row.Table.Select(filter)[0]["Subtotal"];
                gMaestraInfo.Iva = (double)_RowObject.Row.Table.Select(filter)[0]["Iva"];
                gMaestraInfo.Total = (double)_RowObject.Row.Table.Select(filter)[0]["Total"];
                // Converts through text, so a `DBNull` year becomes "" and fails to parse.
                gMaestraInfo.Año = Convert.ToInt32(_RowObject.Row.Table.Select(filter)[0]["Anio"].ToString());
                gMaestraInfo.Mes = _RowObject.Row.Table.Select(filter)[0]["Mes"].ToString();
                // A payment date that does not parse leaves `localdate` at `DateTime.MinValue`, so
                // rows without a payment date get that value instead of failing.
                DateTime.TryParse(Convert.ToString(_RowObject.Row.Table.Select(filter)[0]["FechaPago"]), out localdate);
                gMaestraInfo.FechaPago = localdate;
                gMaestraInfo.ClaveNomina = _RowObject.Row.Table.Select(filter)[0]["ClaveNomina"].ToString();
                gMaestraInfo.TipoNomina = _RowObject.Row.Table.Select(filter)[0]["TipoNomina"].ToString();
                gMaestraInfo.PeriodicidadPago = _RowObject.Row.Table.Select(filter)[0]["PeriodicidadPago"].ToString();
                gMaestraInfo.VersionCFDI = _RowObject.Row.Table.Select(filter)[0]["Version"].ToString();
                gMaestraInfo.AgrupacionId = Convert.ToInt32(_RowObject.Row.Table.Select(filter)[0]["AgrupacionId"].ToString());
                var cancel = _RowObject.Row.Table.Select(filter)[0]["Cancelado"].ToString();
                // Only the text "1" maps to true; any other text, such as "0" or "True", gives
                // false. `IsValid` follows the same rule.
                gMaestraInfo.Cancelado = (cancel == "1") ? true : false;
                gMaestraInfo.Descuento = (double)_RowObject.Row.Table.Select(filter)[0]["Descuento"];
                // `IdPDF` is parsed from text; a positive value is what sends the PDF download to
                // the stored-attachment branch.
                gMaestraInfo.IdPDF = Convert.ToInt32(_RowObject.Row.Table.Select(filter)[0]["IdPDF"].ToString());
                gMaestraInfo.ISHImporte = (double)_RowObject.Row.Table.Select(filter)[0]["ISHImporte"];
                gMaestraInfo.ISHPorcentaje = (double)_RowObject.Row.Table.Select(filter)[0]["ISHPorcentaje"];
                var isvalid = _RowObject.Row.Table.Select(filter)[0]["IsValid"].ToString();
                gMaestraInfo.IsValid = (isvalid == "1") ? true : false;
                return gMaestraInfo;
            }
            catch (Exception x)
            {
                throw new Exception(x.Message);
            }

        }
        #endregion

        /// <summary>
        /// Runs the "Comprobantes Con Pago Lineal" report for the year and month chosen on the
        /// form. The report ID is obtained, or created, through the business class for the current
        /// satellite.
        /// </summary>
        private void ExportacionLineal_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    var _OutputParameter = 0;
                    // The grid must already hold rows from a search; otherwise the user is told to
                    // search first and no report runs.
                    if (ImportGrid1View.RowCount <= 0)
                        throw new Exception("Primero debe seleccionar el periodo a utilizar y hacer click sobre el botón buscar.");

                    if (this.CurrentSatellite == SatelliteType.AuditaNET)
                        _OutputParameter = new CLS_gMaestraSAT_BAL().GetOrCreateReporteComprobantesConPagoLineal();
                    else
                        _OutputParameter = new CLS_gMaestraBAL().GetOrCreateReporteComprobantesConPagoLineal();
                    // A zero ID means no report could be found or created.
                    if (_OutputParameter == 0)
                        throw new Exception("No tengo el id del reporte Comprobantes Con Pago Lineal.");

                    var tAño = Convert.ToInt32(AnioSpinEdit.EditValue);
                    // The combo box index is zero-based, so the first entry (index 0) becomes
                    // month 1. The year and month are passed to the report in that order.
                    var tMes = MonthComboBoxEdit.SelectedIndex + 1;
                    var _Parameters = new System.Collections.ArrayList();
                    _Parameters.Add(tAño);
                    _Parameters.Add(tMes);
                    new CLS_Report().PerformReport(_OutputParameter, _Parameters, 0);
                }
                catch (Exception x)
                {
                    MessageBox.Show(x.Message, "Información");
                }
                finally
                {
                    // Closes the wait form if one is visible, even though this handler does not
                    // open it.
                    if (this.splashScreenManager1.IsSplashFormVisible)
                        this.splashScreenManager1.CloseWaitForm();
                    this.bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void xANC260011_Shown(object sender, EventArgs e)
        {
            try
            {
                CLS_Funciones Funciones = new CLS_Funciones();
                // Strips "Core" and ".dll" from the returned name; for example, "XCore.dll"
                // becomes "X". Any error leaves the version caption unchanged.
                var versioncore = Funciones.GetReferenceVersionDll("AuditaNet", "MinetraCore").Replace("Core", "").Replace(".dll", "");
                this.VersionBarStaticItem.Caption = versioncore;
            }
            catch (Exception x)
            {

            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit dispose, then lets
            // the base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
