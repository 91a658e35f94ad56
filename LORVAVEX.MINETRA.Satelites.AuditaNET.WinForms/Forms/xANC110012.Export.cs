/*
 * Exports the rows checked in the grid to a folder the user picks, and handles the grid and ribbon
 * events of the xANC110012 form. PDFs come from a stored attachment when a row has one; otherwise
 * they are rendered per row from a Crystal report. Cancellation acknowledgements are written as
 * XML files. Both download handlers use bEnableEvents as a reentrancy guard, read rows from
 * TempGridCheckMarkSelection, and log usage when m_objConfig.MonitoreoUSR is set. The grid events
 * format money and empty dates, fill unbound tax columns from dtFacturasImpuestos, tint cancelled
 * rows and save the layout whenever it changes.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSplashScreen;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;
using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;
using CLS_ConnectionStringsObjectInfo = LORVAVEX.PROCNASA.BusinessLayer.CLS_Config99;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
    public partial class xANC110012 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
    {
        private void DownLoadPDFbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            // A click that arrives while an export is already running is ignored, because the flag
            // stays false until the finally block resets it.
            if (bEnableEvents)
            {

                bEnableEvents = false;
                Cursor.Current = Cursors.WaitCursor;

                try
                {

                    String ErrorMessage = "";
                    // With no selection object or no checked rows nothing happens and no message
                    // is shown, but the finally block still runs.
                    if (TempGridCheckMarkSelection != null)
                    {
                        if (TempGridCheckMarkSelection.SelectedCount > 0)
                        {

                            string FileLocation = "";
                            FolderBrowserDialog fol = new FolderBrowserDialog();
                            fol.ShowDialog();

                            // Cancelling the dialog leaves SelectedPath empty, which skips the
                            // whole export without a message.
                            FileLocation = fol.SelectedPath;
                            if (!string.IsNullOrEmpty(FileLocation))
                            {

                                // The wait form is closed both after the loop and in finally, so
                                // it also disappears when an exception stops the export.
                                if (!this.splashScreenManager1.IsSplashFormVisible)
                                {
                                    this.splashScreenManager1.ShowWaitForm();
                                    this.splashScreenManager1.SetWaitFormCaption(string.Format("Exportando PDF"));
                                    this.splashScreenManager1.SetWaitFormDescription("...");
                                }

                                CLS_ReportBAL oReporteBAL = new CLS_ReportBAL();
                                CLS_ReportInfo objReport = oReporteBAL.GetReport(CurrentSettings.ReportNamegComprobante);
                                CLS_ReportInfo objReport2 = oReporteBAL.GetReport(CurrentSettings.ReportNamegRecibos);

                                // The paths are crossed on purpose. strFormulaPath comes from the
                                // gRecibos report and becomes objReportTem. strFormulaPath2 comes
                                // from the gComprobante report and becomes objReportTem2.
                                String strFormulaPath = oReporteBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), objReport2.Id);
                                String strFormulaPath2 = oReporteBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), objReport.Id);

                                ReportDocument objReportTem = CLS_Report.LoadRPT(strFormulaPath, null);
                                ReportDocument objReportTem2 = CLS_Report.LoadRPT(strFormulaPath2, null);

                                // The same id is passed to BuildAndInsertQRCode and DeleteQRCode,
                                // so each temporary QR entry is keyed by this value together with
                                // the row ID: 99 under AuditaNET, 98 otherwise.
                                int reportId = CurrentSatellite == SatelliteType.AuditaNET ? 99 : 98;

                                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                                {
                                    // Shows the progress as position and total, for example "3 de
                                    // 10" for the third of ten checked rows.
                                    this.splashScreenManager1.SetWaitFormDescription(string.Format("{0} de {1}", i + 1, TempGridCheckMarkSelection.SelectedCount));
                                    CLS_gMaestraInfo objR = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;

                                    // Slashes and backslashes are removed from the generated name
                                    // so it cannot point into a subfolder. For example, "A/12"
                                    // becomes "A12.PDF".
                                    string strName = string.Format("{0}.PDF", CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(objR, CurrentSettings.OutputNameFormat).Replace("/", "").Replace(@"\", ""));
                                    string strNameCompleto = Path.Combine(FileLocation, strName);

                                    CLS_QRCodeBAL balQR = new CLS_QRCodeBAL();
                                    CLS_gComprobanteInfo oRC = new CLS_gComprobanteInfo();
                                    // The voucher record supplies SelloCFD for the QR code. If no
                                    // record is found, no QR is inserted, but the row is still
                                    // exported.
                                    oRC = CurrentSettings.ComprobanteBAL.GetEntityObject(objR.ID);

                                    if (oRC != null)
                                    {
                                        balQR.BuildAndInsertQRCode(reportId, objR.ID, objR.Total, objR.TipoDeCambio, objR.VersionCFDI, oRC.SelloCFD, objR.RFCEmisor, objR.RFCReceptor, objR.uuid, 2);
                                    }

                                    // A positive IdPDF means a stored PDF exists. It is written
                                    // as-is and no report is rendered. If the attachment cannot be
                                    // loaded or has Id 0, nothing is written or logged for that
                                    // row.
                                    if (objR.IdPDF > 0)
                                    {
                                        CLS_FileAttachInfo objFileAttach = new CLS_FileAttachInfo();
                                        objFileAttach = new CLS_FileAttach().GetFileAttach(objR.IdPDF, true);
                                        if (objFileAttach != null && objFileAttach.Id > 0)
                                        {
                                            CLS_FileAccess.WriteFile(strNameCompleto, objFileAttach.FileData);
                                            if (m_objConfig.MonitoreoUSR)
                                            {
                                                // The log text records the year and month currently
                                                // chosen in the filter controls, along with the
                                                // row's origin and voucher type.
                                                var SubFiltros = $"con los siguientes filtros: Año = {AnioSpinEdit.EditValue} Mes = {MonthComboBoxEdit.Text} Origen = {objR.Origen} Tipo comprobante = {objR.TipoComprobante}";
                                                BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Imprime, "Se descarga el archivo pdf con uuid " + objR.uuid + " en " + NombreReporte + " " + SubFiltros, NameForm, CLS_OptionTypeInfo.eMinetraElement.Button, "Descargar PDF", NombreReporte);
                                            }

                                            // This second log entry names the file as Serie
                                            // followed by Folio with an .xml extension. For
                                            // example, Serie "A" and Folio "12" give "A12.xml".
                                            CLS_BitacoraBAL.PushBitacora("Descargas de PDF", string.Format("{0}{1}.xml", objR.Serie, objR.Folio), "", 0, "Descarga OK", objR.TipoComprobante, "");
                                        }
                                    }
                                    else
                                    {
                                        ReportDocument objReportTem3 = null;
                                        // The comparison is exact and case-sensitive after
                                        // trimming. Only rows whose origin is "Recibos de Nómina"
                                        // use the gRecibos template; every other origin uses the
                                        // gComprobante template.
                                        if (string.Equals(objR.Origen.Trim(), "Recibos de Nómina".Trim()))
                                        {
                                            objReportTem3 = objReportTem;
                                        }
                                        else
                                        {
                                            objReportTem3 = objReportTem2;
                                        }
                                        // The parameter is set to this single ID so the shared
                                        // template renders only the current record before it is
                                        // exported.
                                        objReportTem3.SetParameterValue("@gMaestraIds", objR.ID.ToString());
                                        objReportTem3.ExportToDisk(ExportFormatType.PortableDocFormat, strNameCompleto);
                                        if (m_objConfig.MonitoreoUSR)
                                        {
                                            var SubFiltros = $"con los siguientes filtros: Año = {AnioSpinEdit.EditValue} Mes = {MonthComboBoxEdit.Text} Origen = {objR.Origen} Tipo comprobante = {objR.TipoComprobante}";
                                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Imprime, "Se descarga el archivo pdf con uuid " + objR.uuid + " en " + NombreReporte + " " + SubFiltros, NameForm, CLS_OptionTypeInfo.eMinetraElement.Button, "Descargar PDF", NombreReporte);
                                        }
                                    }
                                    // The delete runs for every row, including rows that took the
                                    // stored-PDF path or had no voucher, so no QR entry outlives
                                    // its row.
                                    balQR.DeleteQRCode(reportId, objR.ID);
                                }
                                // The templates are closed and disposed only after every row has
                                // been exported.
                                objReportTem.Close();
                                objReportTem.Dispose();
                                objReportTem = null;
                                objReportTem2.Close();
                                objReportTem2.Dispose();
                                objReportTem2 = null;

                                if (this.splashScreenManager1.IsSplashFormVisible)
                                {
                                    this.splashScreenManager1.CloseWaitForm();
                                }

                                if (!string.IsNullOrEmpty(ErrorMessage))
                                {
                                    throw new Exception(ErrorMessage);
                                }

                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception ends the whole batch. Files already written stay in the
                    // folder, and the message includes the stack trace.
                    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    // Clearing runs even after a cancel or an error, so the user must check rows
                    // again before the next download.
                    TempGridCheckMarkSelection?.ClearSelection();
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    if (this.splashScreenManager1.IsSplashFormVisible)
                    {
                        this.splashScreenManager1.CloseWaitForm();
                    }
                }
            }
        }

        /// <summary>
        /// Writes each checked row's cancellation acknowledgement as an XML file. Unlike the PDF
        /// export, each row has its own try block, so one bad row does not stop the others.
        /// </summary>
        private void DescargarACBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                // Uses the same guard flag as the PDF download, so neither export can start while
                // the other is running.
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    string ErrorMessage = "";
                    if (TempGridCheckMarkSelection != null)
                    {
                        if (TempGridCheckMarkSelection.SelectedCount > 0)
                        {

                            string FileLocation = "";
                            FolderBrowserDialog fol = new FolderBrowserDialog();
                            fol.ShowDialog();

                            FileLocation = fol.SelectedPath;
                            // An empty path means the dialog was cancelled, and no file is
                            // written.
                            if (!string.IsNullOrEmpty(FileLocation))
                            {
                                for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                                {
                                    CLS_gMaestraInfo objR = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
                                    // Rows that are not CLS_gMaestraInfo are skipped silently.
                                    if (objR != null)
                                    {
                                        try
                                        {
                                            // The row's XML property is overwritten with the
                                            // acknowledgement. If AcuseCancelado is null, the Trim
                                            // call throws and the row is reported as having no
                                            // acknowledgement.
                                            objR.XML = objR.AcuseCancelado;
                                            XmlDocument xmlDoc = new XmlDocument();
                                            string xmlFormat = objR.XML.Trim();
                                            // Removes whitespace between tags, so "<a>\n  <b>" is
                                            // written as "<a><b>". Text inside elements is left
                                            // unchanged.
                                            xmlFormat = Regex.Replace(xmlFormat, @">\s+<", "><");
                                            // The file name follows the same rules as the PDF
                                            // export with an .xml extension. Through this
                                            // constructor, StreamWriter replaces any existing file
                                            // and writes UTF-8.
                                            StreamWriter writer = new StreamWriter(Path.Combine(FileLocation, string.Format("{0}.xml", CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(objR, CurrentSettings.OutputNameFormat).Replace("/", "").Replace(@"\", ""))));
                                            writer.Write(xmlFormat);
                                            writer.Close();

                                            if (m_objConfig.MonitoreoUSR)
                                            {
                                                var SubFiltros = $"con los siguientes filtros: Año = {AnioSpinEdit.EditValue} Mes = {MonthComboBoxEdit.Text} Origen = {objR.Origen} Tipo comprobante = {objR.TipoComprobante}";
                                                BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Imprime, "Se  descarga el archivo Acuse XML con uuid " + objR.uuid + " en " + NombreReporte + " " + SubFiltros, NameForm, CLS_OptionTypeInfo.eMinetraElement.Button, "Descargar Acuse", NombreReporte);
                                            }

                                            // Logs the file name as Serie and Folio joined by a
                                            // hyphen. For example, "A" and "12" give "A-12.xml".
                                            CLS_Bitacora_BAL.pushBitacoraSAT("Descargas de XML", string.Format("{0}-{1}.xml", objR.Serie, objR.Folio), "", 0, "Descarga OK", objR.Origen, "");

                                        }
                                        catch (Exception)
                                        {
                                            // Only the last failing row's message is kept. After
                                            // the loop it is thrown in place of the success
                                            // message, so earlier failures are not listed.
                                            ErrorMessage = string.Format("La factura con UUID [{0}] no contiene Acuse de Cancelación", objR.uuid);
                                        }
                                    }

                                }
                                if (!string.IsNullOrEmpty(ErrorMessage))
                                {
                                    throw new Exception(ErrorMessage);
                                }
                                MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Shows only the message, without the stack trace. The checked rows are left
                    // selected, unlike after a PDF download.
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void ExpandbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportGrid1View.ExpandAllGroups();
        }

        private void ColapsebarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportGrid1View.CollapseAllGroups();
        }

        private void FilterbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Each click flips the auto-filter row between shown and hidden.
            ImportGrid1View.OptionsView.ShowAutoFilterRow = !ImportGrid1View.OptionsView.ShowAutoFilterRow;
        }

        private void SearchbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The same button both opens and closes the find panel, depending on its current
            // state.
            if (ImportGrid1View.IsFindPanelVisible)
            {
                ImportGrid1View.HideFindPanel();
            }
            else
            {
                ImportGrid1View.ShowFindPanel();
            }
        }

        /// <summary>
        /// Exports the grid to Excel with the Cancelado column always included. The current layout
        /// is saved to memory first and restored afterwards, so the user's view is unchanged even
        /// if the export fails.
        /// </summary>
        private void ExportExcelbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Stream strm = new MemoryStream();
            try
            {
                ImportGrid1View.SaveLayoutToStream(strm);
                strm.Seek(0, SeekOrigin.Begin);
                // Visibility is read from the column named Cancelado and switched through
                // IsCancelledGridColumn. It is shown only for the export and hidden again only if
                // it was hidden before.
                bool originalValue = ImportGrid1View.Columns["Cancelado"].Visible;
                if (!originalValue)
                {
                    IsCancelledGridColumn.Visible = true;
                }
                CLS_Excel.ExportAndOpenExcelFile(ImportGrid2Control1);
                if (m_objConfig.MonitoreoUSR)
                {
                    BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Imprime, "Se exporta a excel la informacion de " + NombreReporte + " " + this.resultado, NameForm, CLS_OptionTypeInfo.eMinetraElement.Button, "Exportar a excel", NombreReporte);
                }
                if (!originalValue)
                {
                    IsCancelledGridColumn.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the message alone; the finally block still restores the layout
                // before the exception leaves the handler.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Restoring from the saved stream undoes the column change and any other layout
                // change made during the export.
                ImportGrid1View.RestoreLayoutFromStream(strm);
                strm.Seek(0, SeekOrigin.Begin);
                strm.Dispose();
            }
        }

        private void PrintPreviewbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportGrid1View.ShowPrintPreview();
        }

        private void ImportGrid1View_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
        {
            try
            {
                // The en-US number format is cloned because the culture's own NumberFormat cannot
                // be modified. Pattern 9 puts the minus sign before the symbol, so -1234.5 is
                // shown as "-$ 1,234.50".
                NumberFormatInfo cur = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("en-US").NumberFormat.Clone();
                cur.CurrencyNegativePattern = 9;
                string money = string.Format(cur, "{0:c2}", e.Value);

                // The formatted money is applied only to Total, Subtotal, Iva and Descuento; other
                // columns keep their text unless the date checks below change it.
                if (e.Column.FieldName == "Total" || e.Column.FieldName == "Subtotal" || e.Column.FieldName == "Iva" || e.Column.FieldName == "Descuento")
                {
                    e.DisplayText = money;
                }
                if (e.Column.FieldName == "FechaPago" && e.Value != null)
                {
                    // A date equal to DateTime.MinValue is treated as having no date and is shown
                    // blank. The same rule is repeated for FechaPago, FechaFacturacion and
                    // FechaTimbrado.
                    DateTime? value = (DateTime)e.Value;
                    if ((DateTime)value == DateTime.MinValue)
                    {
                        e.DisplayText = null;
                    }
                }
                if (e.Column.FieldName == "FechaFacturacion" && e.Value != null)
                {
                    DateTime? value = (DateTime)e.Value;
                    if ((DateTime)value == DateTime.MinValue)
                    {
                        e.DisplayText = null;
                    }
                }
                if (e.Column.FieldName == "FechaTimbrado" && e.Value != null)
                {
                    DateTime? value = (DateTime)e.Value;
                    if ((DateTime)value == DateTime.MinValue)
                    {
                        e.DisplayText = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while formatting shows a message but leaves the cell's text as it was.
                MessageBox.Show(ex.Message + ex.StackTrace, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Supplies values for the unbound tax columns listed in columnasNuevas. Only reads are
        /// handled, so edited values are not stored.
        /// </summary>
        private void ImportGrid1View_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (columnasNuevas.Contains(e.Column.FieldName))
            {
                if (e.IsGetData)
                {
                    CLS_gMaestraInfo Current = (CLS_gMaestraInfo)e.Row;
                    if (Current != null && this.dtFacturasImpuestos != null && this.dtFacturasImpuestos.Rows.Count > 0)
                    {
                        // The row is filtered by record ID and tax name, which is the column's
                        // field name. For example, ID 42 in column "IVA" builds "ID=42 AND
                        // IMP='IVA'", and only the first match is used.
                        DataRow[] dr = this.dtFacturasImpuestos.Select(string.Format("ID={0} AND IMP='{1}'", Current.ID, e.Column.FieldName.Trim()));
                        if (dr.Length > 0)
                        {
                            // IMPORTE is converted through its string form and then formatted by
                            // ToCurrency together with the row. When nothing matches, the cell
                            // stays empty.
                            double valorImpuesto = Convert.ToDouble(dr[0]["IMPORTE"].ToString());
                            e.Value = ToCurrency(valorImpuesto, Current);
                        }
                    }
                }
            }
        }

        private void ImportGrid1View_RowStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowStyleEventArgs e)
        {
            // Negative handles belong to group and special rows, which have no Cancelado value and
            // are left unstyled.
            if (e.RowHandle >= 0)
            {

                // A null Cancelado converts to false, so those rows keep the default look.
                if (Convert.ToBoolean(ImportGrid1View.GetRowCellValue(e.RowHandle, ImportGrid1View.Columns["Cancelado"]))==true)
                {
                    // Cancelled rows are drawn from Salmon to SeaShell as a two-colour background.
                    e.Appearance.BackColor = Color.Salmon;
                    e.Appearance.BackColor2 = Color.SeaShell;
                }



            }
        }

        private void ImportGrid1View_Layout(object sender, EventArgs e)
        {
            try
            {
                // The layout is stored under a name derived from OrigenSeleccionado, so each
                // origin keeps its own arrangement. Save errors are swallowed so that a layout
                // change never fails.
                new CLS_xtraGridControl().SaveDevexpressLayout(GetNameLayout(OrigenSeleccionado), this.ImportGrid1View);
            }
            catch
            {
            }
        }

        private void ExportarEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }
        /// <summary>
        /// Looks up the project through the license proxy and returns its system connection string.
        /// It returns an empty string when the project is unknown, and rethrows any error with its
        /// message only.
        /// </summary>
        private string BuscaConexionEspirit(int IDproy)
        {
            try
            {
                CLS_Project objProject = new CLS_Project();
                CLS_LicenseServiceProxy licProxy = new CLS_LicenseServiceProxy();
                licProxy.LicenseServiceActive();
                CLS_ProjectInfo Project = new CLS_ProjectInfo();
                Project = licProxy.GetProject(IDproy);
                if (Project != null)
                {
                    CLS_Config99 bConfig99 = new CLS_Config99();
                    CLS_ConnectionStringsObjectInfo ConnObject = objProject.GetConnectionStringsObject(Project);
                    string StringConexionEspirit = ConnObject.SystemConnectionString;
                    return StringConexionEspirit;
                }
                else { return ""; }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Works the same way as BuscaConexionEspirit, but returns the project's DbSystem value
        /// instead of the connection string.
        /// </summary>
        private string BuscaBaseDatosEspirit(int IDproy)
        {
            try
            {
                CLS_Project objProject = new CLS_Project();
                CLS_LicenseServiceProxy licProxy = new CLS_LicenseServiceProxy();
                licProxy.LicenseServiceActive();
                CLS_ProjectInfo Project = new CLS_ProjectInfo();
                Project = licProxy.GetProject(IDproy);
                if (Project != null)
                {
                    CLS_Config99 bConfig99 = new CLS_Config99();
                    CLS_ConnectionStringsObjectInfo ConnObject = objProject.GetConnectionStringsObject(Project);
                    string BaseDatos = ConnObject.DbSystem;
                    return BaseDatos;
                }
                else { return ""; }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Both checks create a new CLS_ExportarEspirit_BAL for each call and return its result
        /// directly.
        /// </summary>
        private bool VerificaConexionEspirit(string StringConexionEspirit) { return new CLS_ExportarEspirit_BAL().VerificaConexionEspirit(StringConexionEspirit); }
        private bool CompruebaBaseVaciaEspirit(string StringConexionEspirit) { return new CLS_ExportarEspirit_BAL().CompruebaBaseVaciaEspirit(StringConexionEspirit); }

        private void TrabajadoresEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Logs the active filter whenever it changes to a non-empty value. Clearing the filter is
        /// not logged.
        /// </summary>
        private void ImportGrid1View_ColumnFilterChanged(object sender, EventArgs e)
        {
            GridView gridView = sender as GridView;
            if (gridView != null)
            {
                //Filter
                string filterString = gridView.ActiveFilterString;
                // Logging happens only while usage monitoring is enabled. The entry includes
                // this.resultado, the text that describes what was loaded earlier.
                if (!String.IsNullOrEmpty(filterString) && m_objConfig.MonitoreoUSR)
                {
                    BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Imprime, "Se uso las funcionnes de filtrado de la tabla de " + NombreReporte + " con los siguientes filtros " + filterString + ", esta información se cargo previamente " + this.resultado, NameForm, CLS_OptionTypeInfo.eMinetraElement.Button, "Filtros en tabla", NombreReporte);
                }
            }
        }

        /// <summary>
        /// Disposes the designer's component container, if there is one, before the base form
        /// releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
