/*
 * Runs the toolbar actions and grid events of a form that lists CLS_gMaestraInfo rows in
 * ImportGrid1View. The two download handlers read the rows checked in TempGridCheckMarkSelection
 * and ask for a folder. They then write one file per row: a PDF, taken from a stored attachment or
 * exported from a Crystal Reports document, or the cancellation acknowledgement as XML. Each
 * download, Excel export and filter change can be written to the audit log when
 * m_objConfig.MonitoreoUSR is on. The grid handlers format money and empty dates, fill unbound tax
 * columns from dtFacturasImpuestos, colour cancelled rows and save the layout whenever it changes.
 * The bEnableEvents flag blocks re-entry into the download handlers, and each handler restores it
 * in finally.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
	public partial class xANC110112 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
	{
		private void DownLoadPDFbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The handler does nothing while bEnableEvents is false. It clears the flag for the
			// whole run, so a second click during the export is ignored.
			if (base.bEnableEvents)
			{
				base.bEnableEvents = false;
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					string text = "";
					if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
					{
						string text2 = "";
						// The dialog result is not checked. A cancelled dialog leaves SelectedPath
						// empty, so nothing is exported and control goes straight to finally.
						FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
						folderBrowserDialog.ShowDialog();
						text2 = folderBrowserDialog.SelectedPath;
						if (!string.IsNullOrEmpty(text2))
						{
							if (!splashScreenManager1.IsSplashFormVisible)
							{
								splashScreenManager1.ShowWaitForm();
								splashScreenManager1.SetWaitFormCaption("Exportando PDF");
								splashScreenManager1.SetWaitFormDescription("...");
							}
							CLS_ReportBAL cLS_ReportBAL = new CLS_ReportBAL();
							// Both report definitions are loaded once before the loop and reused
							// for every row. Their .rpt paths are resolved by report Id under the
							// RPT folder of the current directory.
							CLS_ReportInfo report = cLS_ReportBAL.GetReport(CurrentSettings.ReportNamegComprobante);
							CLS_ReportInfo report2 = cLS_ReportBAL.GetReport("GetRecibosSAT_Energeticos");
							string rPTFilePath = cLS_ReportBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), report2.Id);
							string rPTFilePath2 = cLS_ReportBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), report.Id);
							ReportDocument reportDocument = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(rPTFilePath);
							ReportDocument reportDocument2 = LORVAVEX.MINETRA.WinForms.eBook.CLS_Report.LoadRPT(rPTFilePath2);
							// idOrigen is 99 under AuditaNET and 98 otherwise. The same value tags
							// the QR code inserted at 79 and deleted at 108.
							int idOrigen = ((CurrentSatellite == SatelliteType.AuditaNET) ? 99 : 98);
							for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
							{
								splashScreenManager1.SetWaitFormDescription(string.Format("{0} de {1}", i + 1, TempGridCheckMarkSelection.SelectedCount));
								CLS_gMaestraInfo cLS_gMaestraInfo = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
								// The file name follows CurrentSettings.OutputNameFormat with
								// every "/" and "\" removed, so a name like "A/12" becomes
								// "A12.PDF" and cannot point into a subfolder.
								string fileName = $"{CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(cLS_gMaestraInfo, CurrentSettings.OutputNameFormat).Replace("/", "").Replace("\\", "")}.PDF";
								string text3 = Path.Combine(text2, fileName);
								CLS_QRCodeBAL cLS_QRCodeBAL = new CLS_QRCodeBAL();
								CLS_gComprobanteInfo cLS_gComprobanteInfo = new CLS_gComprobanteInfo();
								cLS_gComprobanteInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(cLS_gMaestraInfo.ID);
								// The QR code is built only when the comprobante entity exists,
								// because it needs that entity's SelloCFD. The delete at 108 still
								// runs for every row.
								if (cLS_gComprobanteInfo != null)
								{
									cLS_QRCodeBAL.BuildAndInsertQRCode(idOrigen, cLS_gMaestraInfo.ID, cLS_gMaestraInfo.Total, cLS_gMaestraInfo.TipoDeCambio, cLS_gMaestraInfo.VersionCFDI, cLS_gComprobanteInfo.SelloCFD, cLS_gMaestraInfo.RFCEmisor, cLS_gMaestraInfo.RFCReceptor, cLS_gMaestraInfo.uuid, 2);
								}
								// When IdPDF > 0, the stored attachment bytes are written as they
								// are. If the lookup returns null or Id 0, that row gets no file
								// and no log entry, and the loop goes on to the next row.
								if (cLS_gMaestraInfo.IdPDF > 0)
								{
									CLS_FileAttachInfo cLS_FileAttachInfo = new CLS_FileAttachInfo();
									cLS_FileAttachInfo = new CLS_FileAttach().GetFileAttach(cLS_gMaestraInfo.IdPDF, true);
									if (cLS_FileAttachInfo != null && cLS_FileAttachInfo.Id > 0)
									{
										CLS_FileAccess.WriteFile(text3, cLS_FileAttachInfo.FileData);
										if (m_objConfig.MonitoreoUSR)
										{
											string text4 = $"con los siguientes filtros: Año = {AnioSpinEdit.EditValue} Mes = {MonthComboBoxEdit.Text} Origen = {cLS_gMaestraInfo.Origen} Tipo comprobante = {cLS_gMaestraInfo.TipoComprobante}";
											BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se descarga el archivo pdf con uuid " + cLS_gMaestraInfo.uuid + " en " + NombreReporte + " " + text4, NameForm, CLS_OptionTypeInfo.eMinetraElement.Boton, "Descargar PDF", NombreReporte);
										}
										// This Guardata log entry is written for every stored
										// attachment, whatever MonitoreoUSR is. It records Serie
										// and Folio joined with no separator and an .xml
										// extension.
										LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL.PushBitacora("Descargas de PDF", $"{cLS_gMaestraInfo.Serie}{cLS_gMaestraInfo.Folio}.xml", "", 0, "Descarga OK", cLS_gMaestraInfo.TipoComprobante, "");
									}
								}
								else
								{
									ReportDocument reportDocument3 = null;
									// An Origen equal to "Recibos de Nómina" after trimming
									// selects the report named by ReportNamegComprobante. Any
									// other origin selects "GetRecibosSAT_Energeticos". A null
									// Origen throws, and the outer catch then stops the remaining
									// rows.
									reportDocument3 = ((!string.Equals(cLS_gMaestraInfo.Origen.Trim(), "Recibos de Nómina".Trim())) ? reportDocument2 : reportDocument);
									// The shared report is given this row's single ID as a string
									// before each export, so each PDF holds exactly one record.
									reportDocument3.SetParameterValue("@gMaestraIds", cLS_gMaestraInfo.ID.ToString());
									reportDocument3.ExportToDisk(ExportFormatType.PortableDocFormat, text3);
									if (m_objConfig.MonitoreoUSR)
									{
										string text5 = $"con los siguientes filtros: Año = {AnioSpinEdit.EditValue} Mes = {MonthComboBoxEdit.Text} Origen = {cLS_gMaestraInfo.Origen} Tipo comprobante = {cLS_gMaestraInfo.TipoComprobante}";
										BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se descarga el archivo pdf con uuid " + cLS_gMaestraInfo.uuid + " en " + NombreReporte + " " + text5, NameForm, CLS_OptionTypeInfo.eMinetraElement.Boton, "Descargar PDF", NombreReporte);
									}
								}
								cLS_QRCodeBAL.DeleteQRCode(idOrigen, cLS_gMaestraInfo.ID);
							}
							// Both report documents are closed and disposed once every selected
							// row has been processed.
							reportDocument.Close();
							reportDocument.Dispose();
							reportDocument = null;
							reportDocument2.Close();
							reportDocument2.Dispose();
							reportDocument2 = null;
							if (splashScreenManager1.IsSplashFormVisible)
							{
								splashScreenManager1.CloseWaitForm();
							}
							if (!string.IsNullOrEmpty(text))
							{
								throw new Exception(text);
							}
							MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
					}
				}
				catch (Exception ex)
				{
					// Any exception stops the remaining rows and shows the message together with
					// the stack trace.
					MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				finally
				{
					// The check marks are cleared on every path, including errors, so the user
					// must reselect rows before running the download again.
					TempGridCheckMarkSelection.ClearSelection();
					base.bEnableEvents = true;
					base.Cursor = Cursors.Default;
					// This closes a wait form left open when an exception skipped the close at
					// 118.
					if (splashScreenManager1.IsSplashFormVisible)
					{
						splashScreenManager1.CloseWaitForm();
					}
				}
			}
		}
		/// <summary>
		/// Writes the cancellation acknowledgement XML of each checked row to a chosen folder. It
		/// uses the same re-entry guard as the PDF download.
		/// </summary>
		private void DescargarACBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (!base.bEnableEvents)
			{
				return;
			}
			base.bEnableEvents = false;
			base.Cursor = Cursors.WaitCursor;
			try
			{
				string text = "";
				if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
				{
					string text2 = "";
					FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
					folderBrowserDialog.ShowDialog();
					text2 = folderBrowserDialog.SelectedPath;
					if (!string.IsNullOrEmpty(text2))
					{
						for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
						{
							CLS_gMaestraInfo cLS_gMaestraInfo = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
							// Rows that are not CLS_gMaestraInfo are skipped silently.
							if (cLS_gMaestraInfo == null)
							{
								continue;
							}
							try
							{
								// The row object's XML property is overwritten with
								// AcuseCancelado, and the change stays on the object after this
								// handler ends.
								cLS_gMaestraInfo.XML = cLS_gMaestraInfo.AcuseCancelado;
								XmlDocument xmlDoc = new XmlDocument();
								// A null AcuseCancelado throws here. The inner catch records the
								// message and moves on to the next row.
								string text3 = cLS_gMaestraInfo.XML.Trim();
								// Whitespace between tags is removed. For example, "<a>\n  <b/>"
								// becomes "<a><b/>".
								text3 = Regex.Replace(text3, ">\\s+<", "><");
								StreamWriter streamWriter = new StreamWriter(Path.Combine(text2, $"{CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(cLS_gMaestraInfo, CurrentSettings.OutputNameFormat)}.xml"));
								streamWriter.Write(text3);
								streamWriter.Close();
								if (m_objConfig.MonitoreoUSR)
								{
									string text4 = $"con los siguientes filtros: Año = {AnioSpinEdit.EditValue} Mes = {MonthComboBoxEdit.Text} Origen = {cLS_gMaestraInfo.Origen} Tipo comprobante = {cLS_gMaestraInfo.TipoComprobante}";
									BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se  descarga el archivo Acuse XML con uuid " + cLS_gMaestraInfo.uuid + " en " + NombreReporte + " " + text4, NameForm, CLS_OptionTypeInfo.eMinetraElement.Boton, "Descargar Acuse", NombreReporte);
								}
								// This SAT log entry is written for every file saved, whatever
								// MonitoreoUSR is. It names the file as Serie-Folio with a hyphen.
								CLS_Bitacora_BAL.pushBitacoraSAT("Descargas de XML", $"{cLS_gMaestraInfo.Serie}-{cLS_gMaestraInfo.Folio}.xml", "", 0, "Descarga OK", cLS_gMaestraInfo.Origen, "");
							}
							catch (Exception)
							{
								// Only the last failing row's UUID is kept, because each failure
								// overwrites text. Rows that succeeded have already been written.
								text = $"La factura con UUID [{cLS_gMaestraInfo.uuid}] no contiene Acuse de Cancelación";
							}
						}
						// A recorded failure is thrown after the loop, so the outer catch shows it
						// in place of the success message.
						if (!string.IsNullOrEmpty(text))
						{
							throw new Exception(text);
						}
						MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				base.bEnableEvents = true;
				base.Cursor = Cursors.Default;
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
			// Each click toggles the auto-filter row.
			ImportGrid1View.OptionsView.ShowAutoFilterRow = !ImportGrid1View.OptionsView.ShowAutoFilterRow;
		}
		private void SearchbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Each click toggles the find panel.
			if (ImportGrid1View.IsFindPanelVisible)
			{
				ImportGrid1View.HideFindPanel();
			}
			else
			{
				ImportGrid1View.ShowFindPanel();
			}
		}
		private void ExportExcelbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The grid layout is saved to memory and restored in finally. Showing the Cancelado
			// column for the export therefore never changes the layout the user sees.
			Stream stream = new MemoryStream();
			try
			{
				ImportGrid1View.SaveLayoutToStream(stream);
				stream.Seek(0L, SeekOrigin.Begin);
				// A hidden Cancelado column is made visible just for the export, so the Excel file
				// always includes the cancellation state.
				bool visible = ImportGrid1View.Columns["Cancelado"].Visible;
				if (!visible)
				{
					IsCancelledGridColumn.Visible = true;
				}
				CLS_Excel.ExportAndOpenExcelFile(ImportGrid2Control1);
				if (m_objConfig.MonitoreoUSR)
				{
					BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se exporta a excel la informacion de " + NombreReporte + " " + resultado, NameForm, CLS_OptionTypeInfo.eMinetraElement.Boton, "Exportar a excel", NombreReporte);
				}
				if (!visible)
				{
					IsCancelledGridColumn.Visible = false;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				// Restoring the layout also resets the stream position. The stream is disposed
				// here on every path, including a failed export.
				ImportGrid1View.RestoreLayoutFromStream(stream);
				stream.Seek(0L, SeekOrigin.Begin);
				stream.Dispose();
			}
		}
		private void PrintPreviewbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ImportGrid1View.ShowPrintPreview();
		}
		private void ImportGrid1View_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			try
			{
				// A copy of the en-US number format with CurrencyNegativePattern 9 puts the sign
				// before the symbol. For example, -1234.5 displays as "-$ 1,234.50".
				NumberFormatInfo provider = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("en-US").NumberFormat.Clone();
				provider.CurrencyNegativePattern = 9;
				string text = string.Format(provider, "{0:c2}", e.Value);
				// The currency text is built for every cell but applied only to the Total,
				// Subtotal, Iva and Descuento columns.
				if (e.Column.FieldName == "Total" || e.Column.FieldName == "Subtotal" || e.Column.FieldName == "Iva" || e.Column.FieldName == "Descuento")
				{
					e.DisplayText = text;
				}
				// A date equal to default(DateTime) is shown blank instead of 01/01/0001. A value
				// that is not a DateTime makes the cast throw, and the catch shows it in a message
				// box.
				if (e.Column.FieldName == "FechaPago" && e.Value != null)
				{
					DateTime dateTime = (DateTime)e.Value;
					if (dateTime == default(DateTime))
					{
						e.DisplayText = null;
					}
				}
				if (e.Column.FieldName == "FechaFacturacion" && e.Value != null)
				{
					DateTime dateTime = (DateTime)e.Value;
					if (dateTime == default(DateTime))
					{
						e.DisplayText = null;
					}
				}
				if (e.Column.FieldName == "FechaTimbrado" && e.Value != null)
				{
					DateTime dateTime = (DateTime)e.Value;
					if (dateTime == default(DateTime))
					{
						e.DisplayText = null;
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + ex.StackTrace, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}
		private void ImportGrid1View_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			// Only the field names in columnasNuevas are filled, and only when the grid reads
			// values. Edits written back to these columns are ignored.
			if (!columnasNuevas.Contains(e.Column.FieldName) || !e.IsGetData)
			{
				return;
			}
			CLS_gMaestraInfo cLS_gMaestraInfo = (CLS_gMaestraInfo)e.Row;
			if (cLS_gMaestraInfo != null && dtFacturasImpuestos != null && dtFacturasImpuestos.Rows.Count > 0)
			{
				// The lookup filters by row ID and by a tax name equal to the trimmed column field
				// name. For column "ISR" on ID 15, the filter is "ID=15 AND IMP='ISR'".
				DataRow[] array = dtFacturasImpuestos.Select($"ID={cLS_gMaestraInfo.ID} AND IMP='{e.Column.FieldName.Trim()}'");
				// Only the first matching IMPORTE is shown, formatted by ToCurrency for this row.
				// With no match, the cell keeps no value.
				if (array.Length != 0)
				{
					double num = Convert.ToDouble(array[0]["IMPORTE"].ToString());
					e.Value = ToCurrency(num, cLS_gMaestraInfo);
				}
			}
		}
		private void ImportGrid1View_RowStyle(object sender, RowStyleEventArgs e)
		{
			// Negative row handles are skipped, so only data rows are tested. A cancelled row gets
			// Salmon as its back colour and SeaShell as BackColor2.
			if (e.RowHandle >= 0 && Convert.ToBoolean(ImportGrid1View.GetRowCellValue(e.RowHandle, ImportGrid1View.Columns["Cancelado"])))
			{
				e.Appearance.BackColor = Color.Salmon;
				e.Appearance.BackColor2 = Color.SeaShell;
			}
		}
		private void ImportGrid1View_Layout(object sender, EventArgs e)
		{
			try
			{
				// The layout is saved under a name derived from OrigenSeleccionado each time it
				// changes. Every error is swallowed, so a failed save never interrupts the grid.
				new CLS_xtraGridControl().SaveDevexpressLayout(GetNameLayout(OrigenSeleccionado), ImportGrid1View);
			}
			catch
			{
			}
		}
		private void ExportarEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}
		/// <summary>
		/// Looks up the project by IDproy through the license service and returns its system
		/// connection string. It returns "" when the project is not found. Any error is rethrown
		/// carrying only its message.
		/// </summary>
		private string BuscaConexionEspirit(int IDproy)
		{
			try
			{
				CLS_Project cLS_Project = new CLS_Project();
				CLS_LicenseServiceProxy cLS_LicenseServiceProxy = new CLS_LicenseServiceProxy();
				cLS_LicenseServiceProxy.LicenseServiceActive();
				CLS_ProjectInfo project = cLS_LicenseServiceProxy.GetProject(IDproy);
				if (project != null)
				{
					_ = new CLS_Config99();
					CLS_Config99 connectionStringsObject = cLS_Project.GetConnectionStringsObject(project);
					return connectionStringsObject.SystemConnectionString;
				}
				return "";
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		/// <summary>
		/// Uses the same lookup as BuscaConexionEspirit but returns DbSystem from the project's
		/// connection settings, or "" when the project is not found.
		/// </summary>
		private string BuscaBaseDatosEspirit(int IDproy)
		{
			try
			{
				CLS_Project cLS_Project = new CLS_Project();
				CLS_LicenseServiceProxy cLS_LicenseServiceProxy = new CLS_LicenseServiceProxy();
				cLS_LicenseServiceProxy.LicenseServiceActive();
				CLS_ProjectInfo project = cLS_LicenseServiceProxy.GetProject(IDproy);
				if (project != null)
				{
					_ = new CLS_Config99();
					CLS_Config99 connectionStringsObject = cLS_Project.GetConnectionStringsObject(project);
					return connectionStringsObject.DbSystem;
				}
				return "";
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}
		private bool VerificaConexionEspirit(string StringConexionEspirit)
		{
			// A new business object is created on each call. The check itself is done by
			// CLS_ExportarEspirit_BAL.
			CLS_ExportarEspirit_BAL cLS_ExportarEspirit_BAL = new CLS_ExportarEspirit_BAL();
			return cLS_ExportarEspirit_BAL.VerificaConexionEspirit(StringConexionEspirit);
		}
		private bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
		{
			// A new business object is created on each call. The empty-database test is done by
			// CLS_ExportarEspirit_BAL.
			CLS_ExportarEspirit_BAL cLS_ExportarEspirit_BAL = new CLS_ExportarEspirit_BAL();
			return cLS_ExportarEspirit_BAL.CompruebaBaseVaciaEspirit(StringConexionEspirit);
		}
		private void TrabajadoresEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}
		private void ImportGrid1View_ColumnFilterChanged(object sender, EventArgs e)
		{
			if (sender is DevExpress.XtraGrid.Views.Grid.GridView gridView)
			{
				string activeFilterString = gridView.ActiveFilterString;
				// Only a non-empty filter is logged, so clearing all filters leaves no audit
				// entry. The log also records the earlier load summary held in resultado.
				if (!string.IsNullOrEmpty(activeFilterString) && m_objConfig.MonitoreoUSR)
				{
					BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Consulta, "Se uso las funcionnes de filtrado de la tabla de " + NombreReporte + " con los siguientes filtros " + activeFilterString + ", esta información se cargo previamente " + resultado, NameForm, CLS_OptionTypeInfo.eMinetraElement.Boton, "Filtros en tabla", NombreReporte);
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on explicit disposal, not during
			// finalization.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
