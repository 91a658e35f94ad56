/*
 * Downloads XML receipt lists from a SOAP web service, one calendar day at a time, and imports
 * them once the download finishes. TaskImportXML, or the user, starts WSBackgroundWorker. Its
 * DoWork handler reads the date range, document type and RFC from the form, opens a client through
 * ConnectionWS for each day and collects the results in XMLALEN as ListaXML entries.
 * RunWorkerCompleted then passes each entry to ImportResults. The handlers share XMLALEN,
 * CancelImport, MessagePercentage and ImportXML, and saveLog writes progress and errors to a daily
 * text file.
 */
#pragma warning disable IDE1006
namespace LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms
{
	using System;
	using System.Collections.Generic;
	using System.Configuration;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using System.ServiceModel;
	using System.Threading;
	using System.Windows.Forms;

	using MINETRA.CoreFoundation.eBook.BusinessLayer;
	using MINETRA.Satelites.Guardata.Core.BusinessLayer;
	using Core.EntityObjects;
	using Core.ServiceReference1_LANTERO;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Repository;
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;
	using LORVAVEX.MINETRA.WinForms;

	// Forma ComprobanteImportForm.
	public partial class ComprobanteImportForm : eBookGeneralRibbonForm
	{
		#region Methods

		/// <summary>
		/// Builds a local list of receipts in place of the service call. It reads every file in the
		/// relative "xmlTest" folder as text and stores the UTF-8 bytes in one ZW08_ST_LIST_XML per
		/// file. It then blocks for ten seconds before returning the array.
		/// </summary>
		public ZW08_ST_LIST_XML[] getComprobantesXMLTest()
		{
			try
			{
				var list = Directory.GetFiles("xmlTest");
				// The array has exactly one slot per file, since the expression reduces to the
				// file count.
				var comprobantes = new ZW08_ST_LIST_XML[list.Count() - 1 + 1];
				var i = 0;
				foreach (var file in list)
				{
					ZW08_ST_LIST_XML comprobante = new ZW08_ST_LIST_XML();
					byte[] xml = System.Text.Encoding.UTF8.GetBytes(File.ReadAllText(file));
					comprobante.XML = xml;
					comprobantes[i] = comprobante;
					i += 1;
				}

				// "0.00:00:10" parses as zero days and ten seconds. The loop below polls the clock
				// until that moment has passed, which blocks the calling thread the whole time.
				var timeout = TimeSpan.Parse(string.Format("0.00:00:{0}", "10"));
				DateTime dtSleep = System.DateTime.Now.Add(timeout);
				DateTime dtNow = System.DateTime.Now;
				while (DateTime.Compare(dtNow, dtSleep) < 0)
				{
					dtNow = System.DateTime.Now;
				}

				return comprobantes;
			}
			catch (Exception ex)
			{
				// Only the inner message is kept, prefixed with the method name, so the original
				// stack trace is lost.
				throw new Exception(string.Format("getComprobantesXMLTest: {0}", ex.Message));
			}
		}

		/// <summary>
		/// Appends one line of the form "&lt;timestamp&gt; [type]:Message" to a per-day, per-user
		/// log file. Any exception is swallowed, so a logging failure never reaches the caller.
		/// </summary>
		public void saveLog(string Message, string type)
		{
			try
			{
				// ProjectCode fills {4} twice, once as the subfolder and once as the file-name
				// suffix. For example, PathLog "logs", FileLog "Log", initials "ABC" and project
				// "P1" give "logs/P1/Log<yyyyMMdd>-ABCP1.txt".
				var Path = string.Format("{0}/{4}/{1}{2}-{3}{4}.txt", PathLog, FileLog, DateTime.Now.ToString("yyyyMMdd"), LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales, LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode);
				// Both folder levels are created before the file, because File.Create and
				// AppendText fail when the directory is missing.
				if (!Directory.Exists(PathLog))
					Directory.CreateDirectory(PathLog);
				if (!Directory.Exists(string.Format("{0}/{1}", PathLog, LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode)))
					Directory.CreateDirectory(string.Format("{0}/{1}", PathLog, LORVAVEX.PROCNASA.GLOBAL.CONFIG.ProjectCode));
				if (!File.Exists(Path))
					File.Create(Path).Dispose();
				var file = File.AppendText(Path);
				file.Write(string.Format("{0} [{1}]:{2}", DateTime.Now, type, Message));
				file.WriteLine();
				file.Flush();
				file.Close();
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Runs on the background thread. It walks each day from Inicio to Fin and queries the
		/// service either once per document type (for "ALL") or for the selected type only. Each
		/// result is added to XMLALEN and progress is reported after every query. The loop stops
		/// early when CancelImport is set.
		/// </summary>
		private void WSBackgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				// Both lists are recreated on each run, so results from an earlier run are
				// discarded before RunWorkerCompleted reads XMLALEN.
				XMLALEN = new List<ListaXML>();
				ErrorQuery = new List<DateTime>();
				DateTime Inicio = DateTime.MinValue;
				DateTime Fin = DateTime.MinValue;
				object tipoDocumento = null;
				string tipoDocumentoTexto = null;
				string rfc = null;
				int dias = 0;
				// Control values are read through Invoke because this handler is not on the UI
				// thread. The locals are filled synchronously before the loop starts.
				this.Invoke(new MethodInvoker(() =>
				{
					CancelBarButtonItem.Enabled = true;
					ImportDayBarButtonItem.Enabled = false;
					SplashScreenManager2.ShowWaitForm();
					SplashScreenManager2.SetWaitFormCaption("Obteniendo información");
					Inicio = Convert.ToDateTime(FiniTextEdit.EditValue);
					Fin = Convert.ToDateTime(FfinTextEdit.EditValue);
					tipoDocumento = TipoDocumentoLookUpEdit.EditValue;
					tipoDocumentoTexto = TipoDocumentoLookUpEdit.Text;
					rfc = RFCTextEdit.Text;
					// The count includes both ends of the range: a start and end two days apart
					// give 3.
					dias = Convert.ToInt32(DateAndTime.DateDiff(DateInterval.Day, FiniTextEdit.DateTime, FfinTextEdit.DateTime) + 1);
				}));
				this.gConfiguracionWSBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gConfiguracionWS_BAL();
				var gConfiguracion = this.gConfiguracionWSBAL.GetEntityObject();
				if (gConfiguracion == null)
					throw new Exception("No se ha encontrado la configuración del Web service");
				int count = 0;
				while (DateTime.Compare(Inicio, Fin) <= 0 && !CancelImport)
				{
					#region Usar todos en tipo de documento
					// A fresh client is built for each day. ConnectionWS returns null on failure,
					// and the service call on that null client then throws into the catch blocks
					// below, which log it.
					var si = ConnectionWS();
					if (Operators.ConditionalCompareObjectEqual(tipoDocumento, "ALL", false))
					{
						try
						{
							foreach (DataRow row in dsTiposDocumentos.HeaderTable.Rows)
							{
								try
								{
									// The "ALL" row is the selector itself and is not queried, but
									// the finally block still counts it toward progress.
									if (!row["TypeDocument"].Equals("ALL"))
									{
										List<RSDSSELOPT> SELOPT = new List<RSDSSELOPT>();
										SELOPT.Add(new RSDSSELOPT()
										{
											SIGN = gConfiguracion.wsSing,
											OPTION = gConfiguracion.wsOption,
											LOW = Inicio.ToString("yyyMMdd"),
											HIGH = Inicio.ToString("yyyMMdd")
										});
										SplashScreenManager2.SetWaitFormCaption(string.Format("Obteniendo información ({0})", MessagePercentage));
										var Message = string.Format("Verificando {0}[{1}] - [{2}]", row["Description"], row["TypeDocument"], Inicio.ToShortDateString());
										SplashScreenManager2.SetWaitFormDescription(Message);
										saveLog(string.Format("Mensaje: {0}", Message), "INFO");
										// Both SELOPT bounds are the same day, so each call asks
										// for a single date.
										var XMLS = si.SI_ListaXML_OB("", SELOPT.ToArray(), rfc, Conversions.ToString(row["TypeDocument"]));
										// In this branch a null reply adds no entry, whereas the
										// single-type branch below adds an entry even when XMLS is
										// null.
										if (XMLS != null)
										{
											var lista = new ListaXML()
											{
												Fecha = Inicio,
												Tipo = Conversions.ToString(row["Description"]),
												Lista = XMLS
											};
											XMLALEN.Add(lista);
										}
									}
								}
								catch (Exception ex)
								{
									saveLog(string.Format("WSBackgroundWorker_DoWork: {0}", ex.Message), "ERROR");
								}
								finally
								{
									count += 1;
									// The total steps are days times rows. With 3 days and 4 rows,
									// totDias is 12, so after 6 rows the reported progress is 50.
									var totDias = dias * dsTiposDocumentos.HeaderTable.Rows.Count;
									var _p = (double)(100 * count) / totDias;
									WSBackgroundWorker.ReportProgress(Convert.ToInt32(Math.Round(_p)));
								}
							}
						}
						catch (Exception ex)
						{
							saveLog(string.Format("WSBackgroundWorker_DoWork: {0}", ex.Message), "ERROR");
						}
						finally
						{
							// The day advances in finally, so a failure in the row loop still
							// moves on to the next date instead of repeating it.
							Inicio = Inicio.AddDays(1.0);
						}
					}
					#endregion
					else
					{
						#region Obtener por tipo de documento seleccionado
						try
						{
							// CancelAsync only flags the worker. The loop itself ends through the
							// CancelImport check in the while condition.
							if (CancelImport)
								WSBackgroundWorker.CancelAsync();
							List<RSDSSELOPT> SELOPT = new List<RSDSSELOPT>();
							SELOPT.Add(new RSDSSELOPT()
							{
								SIGN = gConfiguracion.wsSing,
								OPTION = gConfiguracion.wsOption,
								LOW = Inicio.ToString("yyyMMdd"),
								HIGH = Inicio.ToString("yyyMMdd")
							});
							SplashScreenManager2.SetWaitFormCaption(string.Format("Obteniendo información ({0})", MessagePercentage));
							var message = string.Format("Verificando {0}[{1}] - [{2}]", tipoDocumentoTexto, tipoDocumento, Inicio.ToShortDateString());
							SplashScreenManager2.SetWaitFormDescription(message);
							saveLog(string.Format("Mensaje: {0}", message), "INFO");
							var XMLS = si.SI_ListaXML_OB("", SELOPT.ToArray(), rfc, Conversions.ToString(tipoDocumento));
							var lista = new ListaXML()
							{
								Fecha = Inicio,
								Tipo = tipoDocumentoTexto,
								Lista = XMLS
							};
							XMLALEN.Add(lista);
						}
						catch (Exception ex)
						{
							saveLog(string.Format("WSBackgroundWorker_DoWork: TipoDocumento: {0}", ex.Message), "ERROR");
						}
						finally
						{
							Inicio = Inicio.AddDays(1.0);
							count += 1;
							var totDias = dias;
							// Here the progress is out of dias alone. With 4 days, each step adds
							// 25.
							var _p = Convert.ToInt32((double)(100 * count) / totDias);
							WSBackgroundWorker.ReportProgress(_p);
						}
						#endregion

					}
				}
			}
			catch (ThreadAbortException ex)
			{
			}
			catch (Exception ex)
			{
				// In automatic mode (ImportXML) no message box is shown, so an unattended run is
				// not stopped by a dialog.
				if (!ImportXML)
					MessageBox.Show(string.Format("WSBackgroundWorker_DoWork: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				MessagePercentage = "0%";
				if (SplashScreenManager2.IsSplashFormVisible)
					SplashScreenManager2.CloseWaitForm();
				// The splash form and the cancel flag are reset even when the run failed, so a new
				// run starts from a clean state.
				this.Invoke(new MethodInvoker(() => base.SetProgramMessage("")));
				CancelImport = false;
			}
		}

		private void WSBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			// Raised on the UI thread. The stored text is shown in the wait-form caption on the
			// next query in DoWork.
			MessagePercentage = string.Format("{0}%", e.ProgressPercentage.ToString());
		}

		/// <summary>
		/// Imports every collected ListaXML after the worker ends. A failing entry is logged and
		/// the rest are still imported. The form then closes in automatic mode, or re-enables its
		/// controls otherwise.
		/// </summary>
		private void WSBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			try
			{
				SplashScreenManager2.ShowWaitForm();
				if (XMLALEN != null && XMLALEN.Count > 0)
				{
					foreach (var lista in XMLALEN)
					{
						try
						{
							ImportResults(lista);
						}
						catch (Exception ex)
						{
							saveLog(string.Format("WSBackgroundWorker_RunWorkerCompleted Import: {0}", ex.Message), "ERROR");
						}
					}
				}

				// Close if is automatic import
				SplashScreenManager2.CloseWaitForm();

				if (ImportXML)
				{
					// Automatic runs end by closing the form instead of showing the completion
					// message.
					this.Close();
				}
				else
				{
					// Success
					MessageBox.Show("Proceso completo", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);

					// Reset progress bar
					MessagePercentage = "0%";

					this.CancelBarButtonItem.Enabled = false;
					this.ImportDayBarButtonItem.Enabled = true;
					FiniTextEdit.ReadOnly = false;
					FfinTextEdit.ReadOnly = false;
					TipoDocumentoLookUpEdit.ReadOnly = false;
				}
			}
			catch (Exception ex)
			{
			}

		}

		/// <summary>
		/// In automatic mode, reads the first row of the first table in the XML file FileName to
		/// set the date range, then starts the worker with document type "ALL". Without both the
		/// FechaInicio and FechaFin columns, nothing is started.
		/// </summary>
		public void TaskImportXML()
		{
			try
			{
				if (ImportXML)
				{
					if (!File.Exists(FileName))
					{
						MessageBox.Show("No se encontro el archivo de configuración", "Información", MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.Close();
						return;
					}
					DataSet myDataSet = new DataSet();
					myDataSet.ReadXml(FileName);

					if (myDataSet != null & myDataSet.Tables.Count > 0 && myDataSet.Tables[0].Rows.Count > 0)
					{
						if ((myDataSet.Tables[0].Columns.Contains("FechaInicio") && myDataSet.Tables[0].Columns.Contains("FechaFin")))
						{
							// When Automatico is true, the range runs from today minus Dias days
							// to now. For example, Dias 7 is multiplied by -1 to give today minus
							// 7 days.
							if ((myDataSet.Tables[0].Columns.Contains("Automatico") && bool.Parse(Conversions.ToString(myDataSet.Tables[0].Rows[0]["Automatico"]))))
							{
								FiniTextEdit.EditValue = DateTime.Today.AddDays(int.Parse(Conversions.ToString(Operators.MultiplyObject(myDataSet.Tables[0].Rows[0]["Dias"], -1))));
								FfinTextEdit.EditValue = DateTime.Now;
							}
							else
							{
								FiniTextEdit.EditValue = !myDataSet.Tables[0].Rows[0].IsNull("FechaInicio") ? (object)DateTime.Parse(Conversions.ToString(myDataSet.Tables[0].Rows[0]["FechaInicio"])) : (object)null;
								// A missing FechaFin defaults to now, while a missing FechaInicio
								// leaves the start empty.
								FfinTextEdit.EditValue = !myDataSet.Tables[0].Rows[0].IsNull("FechaFin") ? DateTime.Parse(Conversions.ToString(myDataSet.Tables[0].Rows[0]["FechaFin"])) : DateTime.Now;
							}
							// These values are set before RunWorkerAsync because DoWork reads them
							// from the controls when it starts.
							TipoDocumentoLookUpEdit.EditValue = "ALL";
							ChkEValidaEstatusSAT.EditValue = false;
							CancelBarButtonItem.Enabled = true;
							WSBackgroundWorker.RunWorkerAsync();
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("TaskImportXML: {0}", ex.Message));
			}
		}

		/// <summary>
		/// Obtener la conexión al servicio Web
		/// </summary>
		public SI_ListaXML_OBClient ConnectionWS()
		{
			SI_ListaXML_OBClient proxy = null;
			try
			{
				this.gConfiguracionWSBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gConfiguracionWS_BAL();
				var gConfiguracion = this.gConfiguracionWSBAL.GetEntityObject();
				if (gConfiguracion == null)
					throw new Exception("No se ha encontrado la configuración del Web service");
				// Conexión customizada al servicio Web configurada solo para permitir el Autentication en la cabecera 
				// - Ajustar tamaño de los objetos en Endpoint 
				var configWebService = new BasicHttpBinding();
				// TransportCredentialOnly sends Basic credentials in the HTTP header without
				// message-level security, as the comment above describes.
				configWebService.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
				configWebService.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
				configWebService.Security.Transport.ClientCredentialType = HttpClientCredentialType.Basic;
				// Both appSettings keys must exist and be integers. Otherwise the exception is
				// caught below and null is returned.
				int maxSize = Int32.Parse(ConfigurationManager.AppSettings["maxSize"].ToString());
				// timeOut is read in minutes: "5" gives five minutes for the open, close, send and
				// receive timeouts.
				TimeSpan timeout = TimeSpan.FromMinutes(Int32.Parse(ConfigurationManager.AppSettings["timeOut"].ToString()));
				configWebService.CloseTimeout = timeout;
				configWebService.OpenTimeout = timeout;
				configWebService.ReceiveTimeout = timeout;
				configWebService.SendTimeout = timeout;
				// The same maxSize value sets every buffer and reader quota, so large XML lists
				// are limited only by this one setting.
				configWebService.MaxBufferSize = maxSize;
				configWebService.MaxReceivedMessageSize = maxSize;
				configWebService.MaxBufferPoolSize = maxSize;
				configWebService.ReaderQuotas.MaxDepth = maxSize;
				configWebService.ReaderQuotas.MaxStringContentLength = maxSize;
				configWebService.ReaderQuotas.MaxArrayLength = maxSize;
				configWebService.ReaderQuotas.MaxBytesPerRead = maxSize;
				configWebService.ReaderQuotas.MaxNameTableCharCount = maxSize;
				var endpoint = new System.ServiceModel.EndpointAddress(gConfiguracion.URL);
				var si = new SI_ListaXML_OBClient(configWebService, endpoint);
				si.ClientCredentials.UserName.UserName = gConfiguracion.UserName;
				si.ClientCredentials.UserName.Password = gConfiguracion.Password;
				proxy = si;
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("ConnectionWS: {0}", ex.Message), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// The return value is null when any step failed. In that case the error has already
			// been shown in a message box.
			return proxy;
		}

		#endregion Methods
	}
	/// <summary>
	/// Holds one day's result for one document type: the queried date, the type description and the
	/// XML entries returned by the service.
	/// </summary>
	public class ListaXML
	{
		private DateTime _Fecha;

		private string _Tipo;

		/// <summary>
		/// This array is the service reply as it was received. It can be null when it comes from
		/// the single-type query.
		/// </summary>
		private LORVAVEX.MINETRA.Satelites.Guardata.Core.ServiceReference1_LANTERO.ZW08_ST_LIST_XML[] _Lista;

		public DateTime Fecha
		{
			get
			{
				return this._Fecha;
			}
			set
			{
				this._Fecha = value;
			}
		}

		public string Tipo
		{
			get
			{
				return this._Tipo;
			}
			set
			{
				this._Tipo = value;
			}
		}

		public LORVAVEX.MINETRA.Satelites.Guardata.Core.ServiceReference1_LANTERO.ZW08_ST_LIST_XML[] Lista
		{
			get
			{
				return this._Lista;
			}
			set
			{
				this._Lista = value;
			}
		}
	}
}
