/*
 * Exports one PDF per selected row of the import grid into a folder the user picks. Each row
 * either has a stored PDF attachment (IdPDF above zero), which is written out as it is, or gets a
 * PDF rendered from one of two Crystal Reports templates; the template is chosen by Origen and
 * receives the row's Num_doc as its parameter. A QR code is built before each row's export and
 * deleted after it. The bEnableEvents flag blocks re-entry while the export runs. The finally
 * block restores that flag, clears the check-mark selection, resets the cursor and closes the wait
 * form.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DevExpress.XtraBars;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.PROCNASA;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
	public partial class xANC790010 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
	{
		private void barButtonItemDescargarPDF_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Re-entry guard: a click that arrives while bEnableEvents is false returns here,
			// before the try, so the finally block does not run for it.
			if (!bEnableEvents)
			{
				return;
			}
			bEnableEvents = false;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				string errorMessage = "";
				// When no rows are checked, nothing happens and no message is shown.
				if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
				{
					string SelectedPath = "";
					FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
					folderBrowserDialog.ShowDialog();
					SelectedPath = folderBrowserDialog.SelectedPath;
					// Cancelling the folder dialog leaves SelectedPath empty, so the whole export
					// is skipped.
					if (!string.IsNullOrEmpty(SelectedPath))
					{
						// The wait form is shown only if it is not already visible; its
						// description is later updated with progress such as "3 de 10".
						if (!splashScreenManager1.IsSplashFormVisible)
						{
							splashScreenManager1.ShowWaitForm();
							splashScreenManager1.SetWaitFormCaption("Exportando PDF");
							splashScreenManager1.SetWaitFormDescription("...");
						}
						CLS_ReportBAL reportBAL = new CLS_ReportBAL();
						// Both report templates are loaded once, before the loop, and reused for
						// every row. They are closed and disposed after the last row.
						LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo reportComprobanteInfo = reportBAL.GetReport(CurrentSettings.ReportNamegComprobante);
						LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo reportRecibosInfo = reportBAL.GetReport(CurrentSettings.ReportNamegRecibos);
						string rptRecibosPath = reportBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), reportRecibosInfo.Id);
						string rptComprobantePath = reportBAL.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), reportComprobanteInfo.Id);
						ReportDocument reportRecibos = CLS_Report.LoadRPT(rptRecibosPath, null);
						ReportDocument reportComprobante = CLS_Report.LoadRPT(rptComprobantePath, null);
						// satelliteId is 99 when the current satellite is AuditaNET and 98
						// otherwise. The same value keys both the QR insert and the QR delete for
						// each row.
						int satelliteId = ((CurrentSatellite == SatelliteType.AuditaNET) ? 99 : 98);
						for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
						{
							int rowHandle = ImportGrid1View.GetSelectedRows()[i];
							DataRowView dataRowView = ImportGrid1View.GetRow(rowHandle) as DataRowView;
							if (dataRowView != null)
							{
								DataRow row = dataRowView.Row;
								// A missing column or DBNull gives a default: an empty string for
								// text, 0 for Num_doc, TotalSAT and IdPDF, and 1.0 for
								// TipoCambioSAT. For example, a row without TipoCambioSAT passes
								// an exchange rate of 1.0 to the QR builder.
								string uuid = (row.Table.Columns.Contains("uuidSAT") ? (row["uuidSAT"]?.ToString() ?? "") : "");
								string tipoComprobante = (row.Table.Columns.Contains("TipoComprobanteSAT") ? (row["TipoComprobanteSAT"]?.ToString() ?? "") : "");
								int numDoc = ((!row.Table.Columns.Contains("Num_doc") || row["Num_doc"] == DBNull.Value) ? 0 : Convert.ToInt32(row["Num_doc"]));
								double total = ((!row.Table.Columns.Contains("TotalSAT") || row["TotalSAT"] == DBNull.Value) ? 0.0 : Convert.ToDouble(row["TotalSAT"]));
								double tipoCambio = ((!row.Table.Columns.Contains("TipoCambioSAT") || row["TipoCambioSAT"] == DBNull.Value) ? 1.0 : Convert.ToDouble(row["TipoCambioSAT"]));
								string version = (row.Table.Columns.Contains("VersionSAT") ? (row["VersionSAT"]?.ToString() ?? "") : "");
								string rfcEmisor = (row.Table.Columns.Contains("RFCEmisorSAT") ? (row["RFCEmisorSAT"]?.ToString() ?? "") : "");
								string rfcReceptor = (row.Table.Columns.Contains("RFCReceptorSAT") ? (row["RFCReceptorSAT"]?.ToString() ?? "") : "");
								int idPdf = ((!row.Table.Columns.Contains("IdPDF") || row["IdPDF"] == DBNull.Value) ? 0 : Convert.ToInt32(row["IdPDF"]));
								string serie = (row.Table.Columns.Contains("SerieSAT") ? (row["SerieSAT"]?.ToString() ?? "") : "");
								string folio = (row.Table.Columns.Contains("FolioSAT") ? (row["FolioSAT"]?.ToString() ?? "") : "");
								splashScreenManager1.SetWaitFormDescription($"{i + 1} de {TempGridCheckMarkSelection.SelectedCount}");
								// The output name is the uuid plus ".PDF", so a row with an empty
								// uuid yields a file named ".PDF".
								string fileName = $"{uuid}.PDF";
								string filePath = Path.Combine(SelectedPath, fileName);
								CLS_QRCodeBAL qrCodeBAL = new CLS_QRCodeBAL();
								CLS_gComprobanteInfo comprobanteInfo = CurrentSettings.ComprobanteBAL.GetEntityObject(numDoc);
								// The QR code is inserted only when a comprobante exists for
								// numDoc, because the call needs its SelloCFD.
								if (comprobanteInfo != null)
								{
									qrCodeBAL.BuildAndInsertQRCode(satelliteId, numDoc, total, tipoCambio, version, comprobanteInfo.SelloCFD, rfcEmisor, rfcReceptor, uuid, 2);
								}
								// A positive IdPDF selects the stored attachment. Zero, including
								// a missing or null IdPDF, selects report rendering.
								if (idPdf > 0)
								{
									LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_FileAttachInfo fileAttachInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_FileAttachInfo();
									fileAttachInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileAttach().GetFileAttach(idPdf, true);
									// If the attachment lookup returns null or an Id of 0 or less,
									// no file is written and nothing is logged for this row.
									if (fileAttachInfo != null && fileAttachInfo.Id > 0)
									{
										LORVAVEX.PROCNASA.BusinessLayer.CLS_FileAccess.WriteFile(filePath, fileAttachInfo.FileData);
										if (m_objConfig.MonitoreoUSR)
										{
											string gData = $"con los siguientes filtros: Año = {Anio} Mes = {Mes} Origen = {Origen} Tipo comprobante = {tipoComprobante}";
											BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Export, "Se descarga el archivo pdf con uuid " + uuid + " en " + NombreReporte + " " + gData, NameForm, CLS_OptionTypeInfo.eMinetraElement.CFDByNomina, "Descargar PDF", NombreReporte);
										}
										// This second log entry is recorded whether or not
										// MonitoreoUSR is set, but only on the stored-attachment
										// path.
										LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL.PushBitacora("Descargas de PDF", $"{serie}{folio}.xml", "", 0, "Descarga OK", tipoComprobante, "");
									}
								}
								else
								{
									ReportDocument selectedReport = null;
									// An Origen equal to "Recibos de Nómina" after trimming
									// selects the receipts report; any other value selects the
									// comprobante report.
									selectedReport = ((!string.Equals(Origen.Trim(), "Recibos de Nómina".Trim())) ? reportComprobante : reportRecibos);
									// The document number is passed as text, so numDoc 1523
									// becomes "1523".
									selectedReport.SetParameterValue("@gMaestraIds", numDoc.ToString());
									selectedReport.ExportToDisk(ExportFormatType.PortableDocFormat, filePath);
									if (m_objConfig.MonitoreoUSR)
									{
										string gData2 = $"con los siguientes filtros: Año = {Anio} Mes = {Mes} Origen = {Origen} Tipo comprobante = {tipoComprobante}";
										BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.Export, "Se descarga el archivo pdf con uuid " + uuid + " en " + NombreReporte + " " + gData2, NameForm, CLS_OptionTypeInfo.eMinetraElement.CFDByNomina, "Descargar PDF", NombreReporte);
									}
								}
								// The QR delete runs for every row that has a DataRowView, even
								// when no QR code was inserted.
								qrCodeBAL.DeleteQRCode(satelliteId, numDoc);
							}
						}
						reportRecibos.Close();
						reportRecibos.Dispose();
						reportRecibos = null;
						reportComprobante.Close();
						reportComprobante.Dispose();
						reportComprobante = null;
						if (splashScreenManager1.IsSplashFormVisible)
						{
							splashScreenManager1.CloseWaitForm();
						}
						if (!string.IsNullOrEmpty(errorMessage))
						{
							throw new Exception(errorMessage);
						}
						MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception shows its message and stack trace and stops the loop. PDFs already
				// written for earlier rows stay in the folder.
				MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			finally
			{
				// Clearing the selection on every exit means the next export starts with no rows
				// checked.
				TempGridCheckMarkSelection?.ClearSelection();
				bEnableEvents = true;
				base.Cursor = Cursors.Default;
				// Closes the wait form if it is still open, for example after an exception thrown
				// inside the loop.
				if (splashScreenManager1.IsSplashFormVisible)
				{
					splashScreenManager1.CloseWaitForm();
				}
			}
		}

		/// <summary>
		/// Disposes the designer-created components only during explicit disposal, then lets the
		/// base form release its own resources.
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
