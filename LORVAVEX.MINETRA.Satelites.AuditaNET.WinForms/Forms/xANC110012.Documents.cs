/*
 * Runs the ribbon commands of a form that works on the comprobantes checked in the grid's
 * TempGridCheckMarkSelection. The commands group them, open grouping reports, hand one to a
 * session, show its XML, cancellation acuse, printed format or PDF, and export XML files. Each
 * handler uses the shared bEnableEvents flag as a re-entry guard: it does nothing while the flag
 * is false, lowers it while working, and raises it again with the default cursor in finally. Most
 * handlers read checked rows as CLS_gMaestraInfo, log to the bitácora only when
 * m_objConfig.MonitoreoUSR is set, and show errors in message boxes instead of rethrowing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraPivotGrid;

using static LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.WinForms.Common;
using LORVAVEX.MINETRA.WinForms;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Controls;
using LORVAVEX.MINETRA.Satelites.Guardata.Core;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using CLS_BitacoraInfo = LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_BitacoraInfo;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

using DevExpress.XtraSplashScreen;
using System.Diagnostics;
using System.Threading;
using DevExpress.XtraBars;
using Microsoft.Win32;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
	public partial class xANC110012 : LORVAVEX.MINETRA.WinForms.eBookGeneralRibbonForm
	{
		/// <summary>
		/// Sends every checked row, with the current satellite, settings and selected period, to
		/// xANC300010 so a group can be created from them.
		/// </summary>
		private void CrearGrupoBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				if (!bEnableEvents)
				{
					return;
				}

				bEnableEvents = false;
				this.Cursor = Cursors.WaitCursor;
				// A null selection and an empty selection raise the same message, and the catch
				// below shows it as an information box.
				if (TempGridCheckMarkSelection == null)
				{
					throw new Exception("Debe seleccionar al menos un Comprobante para hacer el Grupo.");
				}
				if (TempGridCheckMarkSelection.SelectedCount <= 0)
				{
					throw new Exception("Debe seleccionar al menos un Comprobante para hacer el Grupo.");
				}
				// Rows are added with "as", so a row that is not a CLS_gMaestraInfo enters the
				// list as null. The list therefore always has SelectedCount items: for example, 3
				// checked rows give a 3-item list, so the Count check passes whenever the checks
				// above did.
				List<CLS_gMaestraInfo> gMaestraList = new List<CLS_gMaestraInfo>();
				for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
				{
					gMaestraList.Add(TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo);
				}
				if (gMaestraList.Count > 0)
				{
					xANC300010 frm = new xANC300010();
					frm.CurrentSatellite = CurrentSatellite;
					frm.CurrentSettings = CurrentSettings;
					frm.gMaestraList = gMaestraList;
					// SelectedIndex is zero-based, so index 0 becomes month 1 and index 11 becomes
					// month 12.
					frm.MesProceso = MonthComboBoxEdit.SelectedIndex + 1;
					frm.AnioProceso = Convert.ToInt32(AnioSpinEdit.EditValue);
					if (m_objConfig.MonitoreoUSR)
					{
						BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se intenta crear un grupo", NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "`Crear grupos", NombreReporte);
					}

					// The dialog is modal. The selection is cleared only after it closes, and the
					// dialog works from the list built above, not from the grid.
					frm.ShowDialog();

					TempGridCheckMarkSelection.ClearSelection();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			finally
			{
				bEnableEvents = true;
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Opens the grouping report only when exactly one grouping is chosen in
		/// ctrL_GeneralAgrupacion1. With a null list, none or several, only the cursor, message and
		/// flag handling in finally runs.
		/// </summary>
		private void ReportesBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!bEnableEvents)
			{
				return;
			}
			bEnableEvents = false;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				if (ctrL_GeneralAgrupacion1.AgrupacionIdList != null && ctrL_GeneralAgrupacion1.AgrupacionIdList.Count == 1)
				{
					// Loads the grouping so its Id and Nombre can be passed on. The using block
					// disposes the report form once its modal dialog returns.
					CLS_AgrupacionesInfo objAgrupacion = CurrentSettings.AgrupacionesBAL.GetEntityObjects(ctrL_GeneralAgrupacion1.AgrupacionIdList[0]);

					using (xANC320010 frm = new xANC320010()
					{
						AgrupacionId = objAgrupacion.Id,
						GroupName = objAgrupacion.Nombre,
						ShowConfigurationButtons = false,
						Anio = Convert.ToInt32(AnioSpinEdit.EditValue),
						Mes = MonthComboBoxEdit.SelectedIndex + 1
					})
					{
                        // Any satellite other than AuditaNET is labelled "Guardata".
                        frm._ProgramName = CurrentSatellite == SatelliteType.AuditaNET ? "AuditaNET" : "Guardata";
                        if (m_objConfig.MonitoreoUSR)
						{
							BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se visualiza reportes", NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "Reportes", NombreReporte);
						}
						frm.ShowDialog(this);

						TempGridCheckMarkSelection.ClearSelection();

						//Vuelve a cargar los datos Ya que un comprobante se desagrupa desde la ventana xANC320010
						loadActualDate();
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + ex.StackTrace, "Informacion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			finally
			{
				// Clears the program message whether or not the report window was shown.
				SetProgramMessage("");
				this.Cursor = Cursors.Default;
				bEnableEvents = true;
			}
		}
		/// <summary>
		/// Stores the ID, emisor RFC, UUID and Total of the single checked comprobante as text
		/// session variables. They are keyed by SesionId on the stringConexionSINF connection,
		/// after which the form closes.
		/// </summary>
		private void SelectSINFBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if(bEnableEvents)
			{
				// This branch only runs while the flag is true, so the negation always sets it to
				// false.
				bEnableEvents = !bEnableEvents;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
					{
						// More than one checked row is rejected with a message, and no session
						// variable is written.
						if (TempGridCheckMarkSelection.SelectedCount > 1)
						{
							MessageBox.Show("Solo se puede seleccionar un XML, favor de verificar.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						}
						else
						{
							// When SesionId is zero or less, or the row is not a CLS_gMaestraInfo,
							// nothing is stored and the form stays open. Execution still reaches
							// the search click below.
							if (SesionId > 0)
							{
								CLS_gMaestraInfo objMaestra = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;
								if (objMaestra != null)
								{
									CLS_SESS_VARS objSESS = new CLS_SESS_VARS(SesionId.ToString());
									objSESS.ConnectionString = stringConexionSINF;
									objSESS.putVar("ID_FIELD", objMaestra.ID.ToString());
									objSESS.putVar("RFCEmisor_FIELD", objMaestra.RFCEmisor);
									objSESS.putVar("UUID_FIELD", objMaestra.uuid);
									objSESS.putVar("TOTAL_FIELD", objMaestra.Total.ToString());

									if (m_objConfig.MonitoreoUSR)
									{
										BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "SINF: " + objMaestra.uuid, NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "SINF", NombreReporte);
									}
									this.Close();
								}
							}
							// The flag is raised only for the duration of the simulated search
							// click and then lowered again. Finally sets it to true at the end
							// either way.
							bEnableEvents = true;
							SearchSimpleButton.PerformClick();
							bEnableEvents = false;
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Infromación", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				finally
				{
					bEnableEvents = true;
					this.Cursor = Cursors.Default;
				}
			}
		}
		/// <summary>
		/// Shows the stored XML of exactly one checked comprobante in xANV100010. Any other count,
		/// including none, goes to the else branch and its message.
		/// </summary>
		private void VerXMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!bEnableEvents)
			{
				return;
			}
			bEnableEvents = false;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
				{
					using (xANV100010 frm = new xANV100010())
					{
						CLS_gMaestraInfo objMaestra = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;

						// The XML is fetched by UUID and written into the row object itself, so
						// that entity keeps the text after the viewer closes.
						objMaestra.XML = CurrentSettings.m_gMaestraBAL.GetGenericXML(objMaestra.uuid);
						// Null, empty and whitespace-only XML all count as missing, because
						// whitespace trims to a string equal to string.Empty.
						if (string.IsNullOrEmpty(objMaestra.XML) || string.Compare(objMaestra.XML.Trim(), string.Empty, true) == 0)
						{
							throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verifique el UUID seleccionado en el portal de contribuyente del SAT.");
						}

						frm.gMaestraInfo = objMaestra;
                        if (m_objConfig.MonitoreoUSR)
						{
                            // The log text records the filters in view: the year value, the month
                            // text, and the row's Origen and TipoComprobante.
                            string FiltrosAplicados = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", AnioSpinEdit.EditValue, MonthComboBoxEdit.Text, objMaestra.Origen, objMaestra.TipoComprobante);
                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se visualiza el XML con uuid " + objMaestra.uuid + " encontrado " + FiltrosAplicados, NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "Ver XML", NombreReporte);
						}

						frm.ShowDialog();

					}
				}
				else
				{
					throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			finally
			{
				bEnableEvents = true;
				this.Cursor = Cursors.Default;
				TempGridCheckMarkSelection.ClearSelection();
			}
		}
		/// <summary>
		/// Reuses the XML viewer for the cancellation acuse. The row must be marked Cancelado and
		/// must carry a non-empty AcuseCancelado, otherwise a message explains which condition
		/// failed.
		/// </summary>
		private void VerACBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!bEnableEvents)
			{
				return;
			}
			bEnableEvents = false;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1)
				{
					using (xANV100010 frm = new xANV100010())
					{
						CLS_gMaestraInfo objMaestra = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;
						if (objMaestra.Cancelado == false)
						{
							throw new Exception("Este comprobante no está cancelado");
						}
						string strAcuse = objMaestra.AcuseCancelado;
						if (string.IsNullOrEmpty(strAcuse))
						{
							throw new Exception("Este comprobante no tiene Acuse de Cancelación");
						}
						// The acuse replaces the row's XML property, because the viewer displays
						// whatever is in gMaestraInfo.XML.
						objMaestra.XML = strAcuse;

						frm.gMaestraInfo = objMaestra;
                        if (m_objConfig.MonitoreoUSR)
						{
                            string FiltrosAplicados = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", AnioSpinEdit.EditValue, MonthComboBoxEdit.Text, objMaestra.Origen, objMaestra.TipoComprobante);
                            BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se visualiza el acuse con uuid " + objMaestra.uuid + " encontrado " + FiltrosAplicados, NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "Ver Acuse", NombreReporte);
						}

						frm.ShowDialog();

					}
				}
				else
				{
					throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			finally
			{
				bEnableEvents = true;
				this.Cursor = Cursors.Default;
				TempGridCheckMarkSelection.ClearSelection();
			}
		}
		/// <summary>
		/// Prints all checked comprobantes with one report, chosen from the first checked row's
		/// Origen. A mixed selection is therefore printed with the report that fits its first row.
		/// </summary>
		private void VerPrintFormatBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!bEnableEvents)
			{
				return;
			}
			bEnableEvents = false;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
				{
					CLS_gMaestraInfo objMaestra = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;
					//Obtiene el nombre de los reportes a visualizar.
					CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
					// Exact, case-sensitive match on the trimmed Origen. "Recibos de Nómina"
					// selects ReportNamegRecibos, and any other value selects
					// ReportNamegComprobante.
					if (string.Equals(objMaestra.Origen.Trim(), "Recibos de Nómina".Trim()))
					{
						ReportInfo = ReportBAL.GetReport(CurrentSettings.ReportNamegRecibos);
					}
					else
					{
						ReportInfo = ReportBAL.GetReport(CurrentSettings.ReportNamegComprobante);
					}

					if (ReportInfo == null)
					{
						throw new Exception("No se ha encontrado el reporte.");
					}

					ArrayList parameters = new ArrayList();
					string strIds = string.Empty;
					CLS_QRCodeBAL QRCodeBAL = new CLS_QRCodeBAL();
					// Builds a comma-separated ID list that becomes the report's single parameter.
					// For example, IDs 10, 25 and 31 give "10,25,31".
					for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
					{
						objMaestra = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
						if (string.IsNullOrEmpty(strIds)) { strIds = objMaestra.ID.ToString(); }
						else { strIds = string.Format("{0},{1}", strIds, objMaestra.ID); }

						// A QR code is built and stored only for rows that have a comprobante
						// entry. Rows without one still add their ID to the list.
						CLS_gComprobanteInfo objComprobante = CurrentSettings.ComprobanteBAL.GetEntityObject(objMaestra.ID);
						if (objComprobante != null)
						{
							// The first argument depends only on the satellite type. DeleteQRCode
							// below uses the same value with the same ID list, so the codes
							// inserted here are removed after printing.
							QRCodeBAL.BuildAndInsertQRCode((CurrentSatellite == SatelliteType.AuditaNET ? 99 : 98), objMaestra.ID, objMaestra.Total, objMaestra.TipoDeCambio, objMaestra.VersionCFDI, objComprobante.SelloCFD, objMaestra.RFCEmisor, objMaestra.RFCReceptor, objMaestra.uuid, 2);
						}
					}
					parameters.Add(strIds);

					string minetraUserName = GLOBAL.CONFIG.Username;
					string minetraPassword = GLOBAL.CONFIG.Password;
					string connString = GLOBAL.CONFIG.SystemConnectionString;
					// When both the configured username and password are empty, the report gets an
					// empty connection string. If only one of them is empty,
					// SystemConnectionString is kept.
					if (string.IsNullOrEmpty(minetraUserName) && string.IsNullOrEmpty(minetraPassword))
					{
						connString = "";
					}

					CLS_Report objReport = new CLS_Report();
					objReport.connectionString = connString;
					// After the loop, objMaestra holds the last checked row, so the log entry
					// below names that row's UUID and filters.
					objReport.PerformReport(ReportInfo.Id, parameters, 0);
                    if (m_objConfig.MonitoreoUSR)
                    {
                        string FiltrosAplicados = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", AnioSpinEdit.EditValue, MonthComboBoxEdit.Text, objMaestra.Origen, objMaestra.TipoComprobante);
                        BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se visualiza el formato con uuid " + objMaestra.uuid + " encontrado " + FiltrosAplicados, NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "Ver Formato", NombreReporte);
                    }

                    // The QR codes are deleted only when PerformReport and the logging return
                    // without throwing, since an exception jumps straight to the catch.
                    QRCodeBAL.DeleteQRCode((CurrentSatellite == SatelliteType.AuditaNET ? 99 : 98), strIds);
					TempGridCheckMarkSelection.ClearSelection();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			finally
			{
				bEnableEvents = true;
				this.Cursor = Cursors.Default;
			}
		}
        /// <summary>
        /// Opens the PDF attached to the single checked comprobante. When IdPDF is zero or less, it
        /// instead offers to attach a PDF file chosen by the user.
        /// </summary>
        private void VerPDFBarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!bEnableEvents) { return; }
            bEnableEvents = false;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (TempGridCheckMarkSelection == null) { throw new Exception("Debe seleccionar al menos un comprobante"); }
                if (TempGridCheckMarkSelection.SelectedCount == 0) { throw new Exception("Debe seleccionar al menos un comprobante"); }
                if (TempGridCheckMarkSelection.SelectedCount != 1) { throw new Exception("Solamente se puede seleccionar un comprobante"); }
                CLS_gMaestraInfo objMaestra = TempGridCheckMarkSelection.GetSelectedRow(0) as CLS_gMaestraInfo;
                if (objMaestra == null) { throw new Exception("El comprobante no existe"); }
                //Busca el PDF
                CLS_FileAttachInfo objFile = new CLS_FileAttachInfo();
                if (objMaestra.IdPDF > 0)
                {
                    objFile = new CLS_FileAttach().GetFileAttach(objMaestra.IdPDF, true);
                    if (objFile == null) { throw new Exception("No se puede obtener el archivo adjunto"); }
                    // The attachment is written under a Temp folder in the current working
                    // directory, using the attachment's own FileName. The folder is created if it
                    // is missing.
                    string tempDirectory = Path.Combine(Environment.CurrentDirectory, "Temp");
                    if (!Directory.Exists(tempDirectory)) { Directory.CreateDirectory(tempDirectory); }
                    string fullPath = Path.Combine(tempDirectory, objFile.FileName);
                    CLS_FileAccess.WriteFile(fullPath, objFile.FileData);

                    // Opens the file through the process start info. Errors from WaitForExit are
                    // swallowed, and the three-second pause runs before the file is logged and
                    // deleted.
                    using (Process p = new Process() { StartInfo = new ProcessStartInfo() { FileName = fullPath } })
                    {
                        p.Start();
                        try { p.WaitForExit(); }
                        catch { }
                        Thread.Sleep(3000);
                    }

                    if (m_objConfig.MonitoreoUSR)
                    {
                        string FiltrosAplicados = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", AnioSpinEdit.EditValue, MonthComboBoxEdit.Text, objMaestra.Origen, objMaestra.TipoComprobante);
                        BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se visualiza el archivo pdf con uuid " + objMaestra.uuid + " encontrado " + FiltrosAplicados, NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "Ver PDF", NombreReporte);
                    }

                    // If the delete fails, the handler returns quietly. Finally still clears the
                    // selection and restores the flag and cursor.
                    try
                    {
                        File.Delete(fullPath);
                    }
                    catch
                    {
                        return;
                    }
                }
                else
                {
                    if (MessageBox.Show("Este documento no tiene un PDF adjunto, ¿desea agregar uno?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                    {
                        OpenFileDialog openFileDialog1 = new OpenFileDialog();
                        openFileDialog1.Filter = "Pdf files (*.pdf)|*.pdf";
                        openFileDialog1.RestoreDirectory = true;

                        if (openFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            CLS_FileAttachInfo FileAttachInfo = new CLS_FileAttachInfo();
                            CLS_FileAttach boFile = new CLS_FileAttach() { ConnectionString = GLOBAL.CONFIG.SystemConnectionString };
                            FileAttachInfo.AttachDate = DateTime.Today;
                            FileAttachInfo.IdSec = objMaestra.ID;
                            FileAttachInfo.ProgramSec = "GuardataPDF";
                            // The name is Serie with slashes and backslashes removed, followed by
                            // Folio. For example, Serie "A/B" with Folio 15 gives "AB15.pdf", and
                            // with no Serie it is just "15.pdf".
                            FileAttachInfo.FileName = string.Format("{0}{1}.pdf", !string.IsNullOrEmpty(objMaestra.Serie) ? objMaestra.Serie.Replace("/", "").Replace("\\", "") : "", objMaestra.Folio);
                            FileAttachInfo.FileData = File.ReadAllBytes(openFileDialog1.FileName);
                            FileAttachInfo.ContentType = "PDF";
                            if (m_objConfig.MonitoreoUSR)
                            {
                                BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se sube archivo pdf con uuid " + objMaestra.uuid + " encopntrado " + resultado + ". Nombre de archivo: " + openFileDialog1.FileName, NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "Ver PDF", NombreReporte);
                            }
                            // The id returned by the save becomes the row's IdPDF and the row is
                            // saved, so the next click on this comprobante opens the stored PDF
                            // instead of offering an upload.
                            int saveResult = boFile.Save(FileAttachInfo);
                            objMaestra.IdPDF = saveResult;
                            CurrentSettings.m_gMaestraBAL.Save(objMaestra);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                if (TempGridCheckMarkSelection != null) { TempGridCheckMarkSelection.ClearSelection(); }
                bEnableEvents = true;
                this.Cursor = Cursors.Default;
            }
        }

        #region Descargar XML
        /// <summary>
        /// Exports the XML of each checked comprobante as one file in a folder the user picks,
        /// reporting progress in the splash wait form.
        /// </summary>
        private void DownloadXMLbarButtonItem_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (!bEnableEvents)
			{
				return;
			}
			bEnableEvents = false;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				string strMensaje = "";
				if (TempGridCheckMarkSelection == null || TempGridCheckMarkSelection.SelectedCount <= 0)
				{
					return;
				}
				if (!splashScreenManager1.IsSplashFormVisible)
				{
					splashScreenManager1.ShowWaitForm();
				}
				splashScreenManager1.SetWaitFormDescription("Iniciando la exportacion...");
				string strDirectory = "";
				FolderBrowserDialog folderDlg = new FolderBrowserDialog();
				// Only this exact license serial sets the folder dialog's root to the user
				// profile. Any other serial keeps the dialog's default root.
				if (GLOBAL.CONFIG.LicenseSerial == "ABCD-EFGH-IJK0-0000")
				{
					folderDlg.RootFolder = Environment.SpecialFolder.UserProfile;
				}
				folderDlg.ShowDialog();
				strDirectory = folderDlg.SelectedPath;
				// The dialog result is not checked. A cancelled dialog leaves SelectedPath empty,
				// so nothing is exported and no message appears.
				if (!string.IsNullOrEmpty(strDirectory))
				{
					for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
					{
						CLS_gMaestraInfo objMaestra = TempGridCheckMarkSelection.GetSelectedRow(i) as CLS_gMaestraInfo;
						if (objMaestra != null)
						{
							try
							{
								// The counter is zero-based, so with 3 rows the caption reads "0
								// de 3", "1 de 3" and then "2 de 3".
								splashScreenManager1.SetWaitFormCaption(string.Format("Exportando [{0} de {1}]", i, TempGridCheckMarkSelection.SelectedCount));
								splashScreenManager1.SetWaitFormDescription(string.Format("Exportando [{0}] ...", objMaestra.uuid));
								string strXML = CurrentSettings.m_gMaestraBAL.GetGenericXML(objMaestra.uuid);

								// Removes whitespace that lies only between a closing and an
								// opening angle bracket, leaving element text untouched. For
								// example, ">\n  <" becomes "><".
								strXML = Regex.Replace(strXML, @">\s+<", "><");

								// The file name comes from GetMaestraOutputFileName under
								// OutputNameFormat, with slashes and backslashes removed so the
								// name cannot point into a subfolder, then ".xml" is added.
								using (StreamWriter sw = new StreamWriter(Path.Combine(strDirectory, string.Format("{0}.xml",CurrentSettings.m_gMaestraBAL.GetMaestraOutputFileName(objMaestra, CurrentSettings.OutputNameFormat).Replace("/","").Replace("\\",""))))) { sw.Write(strXML); sw.Close(); }

								if (m_objConfig.MonitoreoUSR)
								{
                                    string FiltrosAplicados = string.Format("con los siguientes filtros: Año = {0} Mes = {1} Origen = {2} Tipo comprobante = {3}", AnioSpinEdit.EditValue, MonthComboBoxEdit.Text, objMaestra.Origen, objMaestra.TipoComprobante);
                                    BitacoraBAL.PushBitacora(GLOBAL.gUsuario, CLS_BitacoraInfo.eType.APlicacionUsuario, "Se descarga el archivo XML con uuid " + objMaestra.uuid + " en " + NombreReporte + " " + FiltrosAplicados, NameForm, CLS_OptionTypeInfo.eMinetraElement.Reporte, "Descargar XML", NombreReporte);
								}
							}
							catch (Exception ex)
							{
								// A failure on one row does not stop the loop, and strMensaje
								// keeps only the most recent failure. After the loop that text is
								// thrown, so the success box is skipped and the outer catch shows
								// it.
								strMensaje = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1} {2}", objMaestra.uuid, ex.Message, ex.StackTrace);
								
							}
						}
					}

					if (!string.IsNullOrEmpty(strMensaje))
					{
						throw new Exception(strMensaje);
					}
					else
					{
						if (splashScreenManager1.IsSplashFormVisible)
						{
							splashScreenManager1.CloseWaitForm();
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
				if (TempGridCheckMarkSelection != null)
				{
					TempGridCheckMarkSelection.ClearSelection();
				}

				// Closes the wait form on every exit path, including errors and the case with no
				// selection.
				if (splashScreenManager1.IsSplashFormVisible)
				{
					splashScreenManager1.CloseWaitForm();
				}
				bEnableEvents = true;
				this.Cursor = Cursors.Default;
			}
		}
		#endregion
	}
}
