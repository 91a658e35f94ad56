/*
 * Part of the xANP200111 form: it checks a comma-separated list of RFCs against the Article 69 or
 * Article 69B lists through the web service, then brings the local store in line with the answer.
 * RFCs that are no longer listed are deleted, and listed ones are inserted or updated and added to
 * dtBOLETINADOS and the quoted Lista_RFCs string. ActualizarEstatus changes the investigation
 * status of the marked rows, records history and rebuilds the grid's tables.
 * CargarCamposArticulo69AND69B reports column names through CallBack. CurrentArticle decides which
 * business class and which field set each method uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using System.Xml.Serialization;
using DevExpress.XtraEditors.Controls;
using System.Threading;
using DevExpress.XtraEditors.Repository;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.facturak.www;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.Articulo69
{
	public partial class xANP200111 : DevExpress.XtraEditors.XtraForm
	{
		#region "Métodos Control"

		/// <summary>
		/// Verifies ListaRFC against the 69B list and syncs CLS_Articulo69B_BAL with the response.
		/// dt is only read, to copy each RFC's Origen. Rows are appended to dtBOLETINADOS and never
		/// cleared here, so repeated calls accumulate rows.
		/// </summary>
		private Int32 VerificaRFC69B(string ListaRFC, DataTable dt)
		{
			Int32 listado = 0;
			Int32 id;
			CLS_Articulo69B_BAL cls;
			DataRow dr;
			// The progress counters are overwritten while the loop runs and restored from these
			// copies before returning.
			Int32 TA_V = Total_A_Verificar;
			Int32 TE = Total_Encontrado;

			FacturakService articulo69 = new FacturakService();
			cls = new CLS_Articulo69B_BAL();
			splashScreenManager1.SetWaitFormCaption("Consultando Listas Negras SAT...");
			// Lets pending window messages run so the new caption can be drawn before the blocking
			// service call.
			Application.DoEvents();

			Articulo69Bresponse[] rfcs = new Articulo69Bresponse[] { };

			// Up to 5 attempts with a 5 second pause after each failure. If every attempt fails,
			// the last error is thrown and nothing in the store is changed.
			int try_cnt = 5;
			string last_error = string.Empty;
			bool reintenta = true;
			while (reintenta && try_cnt > 0)
			{
				try
				{
					rfcs = articulo69.ValidateArticulo69BByListEx(ListaRFC);
					reintenta = false;
				}
				catch (Exception ex)
				{
					last_error = ex.Message;
					try_cnt--;
					// The pause also follows the fifth failure, so five failed attempts wait about
					// 25 seconds in total before the throw below.
					Thread.Sleep(5000);
					continue;
				}
			}
			// reintenta is still true only when no attempt returned; the message of the last
			// exception is rethrown without its type or stack.
			if (reintenta)
				throw new Exception(last_error);
			//Eliminar RFC sin Problemas de las presuntas

			string[] Arreglo = ListaRFC.Split(',');
			// Delete pass: each requested RFC missing from the response is removed from the store.
			// Entries are compared exactly as split, with no trimming or case folding, so "AAA,
			// BBB" looks up " BBB" and deletes it unless the service returns that exact string.
			for (int i = 0; i < Arreglo.Length; i++)
			{
				string currentRFC = Arreglo[i];
				// An empty response deletes every requested RFC.
				if (rfcs != null && rfcs.Length > 0)
				{
					Articulo69Bresponse RFCFound = Array.Find(rfcs, element => element.RFC == currentRFC);
					if (RFCFound == null)
						cls.DeleteByRFC(currentRFC);
				}
				else
				{
					cls.DeleteByRFC(currentRFC);
				}
			}

			splashScreenManager1.SetWaitFormCaption("Actualizando Encontrados...");
			Application.DoEvents();
			listado = 0;

			// Progress now counts responses; Total_Encontrado climbs by one per listed RFC.
			Total_A_Verificar = rfcs.Length;

			foreach (var RFC in rfcs)
			{
				// Responses that are null or not flagged as listed go to the else branch, which
				// deletes the RFC.
				if (RFC != null && RFC.IsArticulo69)
				{
					listado++;
					Total_Encontrado = listado;
					// The id returned here decides below whether the row is inserted or updated,
					// and it is also stored in the grid row.
					id = cls.ValidarRFC(RFC.RFC, RFC.Tipo);
					DataTable StatusValidation = cls.ValidarEstatusRFC(RFC.RFC);
					dr = dtBOLETINADOS.NewRow();
					dr["ID"] = id;
					dr["RFC"] = RFC.RFC;
					dr["RazonSocial"] = RFC.RazonSocial;
					dr["Tipo"] = RFC.Tipo;
					dr["InfoSATpresunto"] = RFC.InfoSATpresunto;
					dr["InfoDOFpresunto"] = RFC.InfoDOFpresunto;
					dr["InfoDesvirtuaron"] = RFC.InfoDesvirtuaron;
					dr["InfoDefinitivo"] = RFC.InfoDefinitivo;

					// Dates in year 2000 or earlier, including an unset DateTime (year 1), leave
					// the column unset. Kept dates go through ValidarFecha and ValidarFecha2 and
					// end as text such as "2021-03-05 7:04:09", with the hour not zero-padded.
					if (RFC.FechaSATpresunto.Year > 2000)
						dr["FechaSATpresunto"] = ValidarFecha2(ValidarFecha(RFC.FechaSATpresunto.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (RFC.FechaDOFpresunto.Year > 2000)
						dr["FechaDOFpresunto"] = ValidarFecha2(ValidarFecha(RFC.FechaDOFpresunto.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (RFC.FechaSATdesvirtuaron.Year > 2000)
						dr["FechaSATdesvirtuaron"] = ValidarFecha2(ValidarFecha(RFC.FechaSATdesvirtuaron.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (RFC.FechaDOFdesvirtuaron.Year > 2000)
						dr["FechaDOFdesvirtuaron"] = ValidarFecha2(ValidarFecha(RFC.FechaDOFdesvirtuaron.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (RFC.FechaSATdefinitivo.Year > 2000)
						dr["FechaSATdefinitivo"] = ValidarFecha2(ValidarFecha(RFC.FechaSATdefinitivo.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (RFC.FechaDOFdefinitivo.Year > 2000)
						dr["FechaDOFdefinitivo"] = ValidarFecha2(ValidarFecha(RFC.FechaDOFdefinitivo.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (!String.IsNullOrEmpty(RFC.Fha_Cambio_SAT))
					{
						if (ValidarFecha2(RFC.Fha_Cambio_SAT).Year > 2000)
							dr["FechaListaSAT"] = ValidarFecha2(ValidarFecha(RFC.Fha_Cambio_SAT.ToString())).ToString("yyyy-MM-dd H:mm:ss");
					}
					if (!String.IsNullOrEmpty(RFC.Fha_Cambio_Doc))
					{
						if (ValidarFecha2(RFC.Fha_Cambio_Doc).Year > 2000)
							dr["FechaActualizacionLista"] = ValidarFecha2(ValidarFecha(RFC.Fha_Cambio_Doc.ToString())).ToString("yyyy-MM-dd H:mm:ss");
					}

					dr["IsArticulo69"] = RFC.IsArticulo69;
					// Only the first status row is used; no rows or a null table give an empty
					// status.
					dr["EstatusInvestigacion"] = (StatusValidation != null && StatusValidation.Rows.Count > 0 ? StatusValidation.Rows[0]["EstatusInvestigacion"].ToString() : "");
					//Busca Origen
					try
					{
						// Single quotes are doubled for the filter expression, so O'X is searched
						// as RFC='O''X'.
						System.Data.DataRow[] ad2 = dt.Select("RFC='" + (RFC.RFC ?? string.Empty).Replace("'", "''") + "'");

						dr["Origen"] = ad2[0]["Origen"];
					}
					catch
					{
						// With no matching row, ad2[0] throws and lands here, so an RFC absent
						// from dt gets an empty Origen instead of stopping the loop.
						dr["Origen"] = "";
					}

					//Fin Origen

					dtBOLETINADOS.Rows.Add(dr);
					// Lista_RFCs is a field and is not reset here, so it keeps growing across
					// calls. After AAA and BBB it reads 'AAA','BBB'.
					if (String.IsNullOrEmpty(Lista_RFCs))
						Lista_RFCs = "'" + (RFC.RFC ?? string.Empty).Replace("'", "''") + "'";
					else
						Lista_RFCs = Lista_RFCs + ",'" + (RFC.RFC ?? string.Empty).Replace("'", "''") + "'";
					// Any id of zero or less is treated as new and inserted.
					if (id <= 0)
						cls.Insertar(dr);
					else
						cls.Update(dr);
				}
				else
				{
					cls.DeleteByRFC(RFC.RFC);
				}

				// Cancellation is checked after the current RFC is fully stored, and it does not
				// undo the deletions already made.
				if (CancelarVerificacion)
				{
					MensajeVerificacion = "Cancelado";
					break;
				}

			}

			CLS_HistorialVerificacionArticulo69Info hv = new CLS_HistorialVerificacionArticulo69Info();
			// Restored only on a normal return; an exception from the store calls leaves the loop
			// values in place.
			Total_A_Verificar = TA_V;
			Total_Encontrado = TE;

			// Returns the number of service responses, listed or not, even when cancelled part
			// way.
			return rfcs.Length;
		}

		/// <summary>
		/// Article 69 counterpart of VerificaRFC69B: same retry, delete and upsert flow, but it
		/// logs each step to the event log, fills Message, Persona, FechaInicial and
		/// FechaPublicacion, and works through CLS_Articulo69BAL.
		/// </summary>
		private Int32 VerificaRFC69(string ListaRFC, DataTable dt)
		{
			Int32 listado = 0;
			Int32 id;
			CLS_Articulo69BAL cls;
			DataRow dr;
			Int32 TA_V = Total_A_Verificar;
			Int32 TE = Total_Encontrado;

			FacturakService articulo69 = new FacturakService();
			cls = new CLS_Articulo69BAL();
			CLS_EventLog.AppendToLogFile(string.Format("Consultando Listas Negras SAT..."));
			splashScreenManager1.SetWaitFormCaption("Consultando Listas Negras SAT...");
			Application.DoEvents();

			Articulo69response[] rfcs = new Articulo69response[] { };

			// Up to 5 attempts, 5 seconds apart. After the last failure the last error is thrown
			// and nothing in the store is changed.
			int try_cnt = 5;
			string last_error = string.Empty;
			bool reintenta = true;
			while (reintenta && try_cnt > 0)
			{
				try
				{
					CLS_EventLog.AppendToLogFile(string.Format("Llamando WS..."));
					rfcs = articulo69.ValidateArticulo69ByListEx(ListaRFC);
					// rfcs.Length is read here, so a null result throws inside the try and counts
					// as a failed attempt.
					CLS_EventLog.AppendToLogFile(string.Format("Resultado WS: {0}", rfcs.Length.ToString()));
					reintenta = false;
				}
				catch (System.Exception ex)
				{
					CLS_EventLog.AppendToLogFile(string.Format("Error: {0}", ex.ToString()));
					last_error = ex.Message;
					try_cnt--;
					Thread.Sleep(5000);
					continue;
				}
			}
			if (reintenta)
				throw new Exception(last_error);
			//Eliminar RFC sin Problemas de las presuntas

			string[] Arreglo = ListaRFC.Split(',');
			for (int i = 0; i < Arreglo.Length; i++)
			{
				string currentRFC = Arreglo[i];
				if (rfcs != null && rfcs.Length > 0)
				{
					// Same exact-match rule as in VerificaRFC69B: an entry survives only when it
					// equals a returned RFC character for character.
					Articulo69response RFCFound = Array.Find(rfcs, element => element.RFC == currentRFC);
					if (RFCFound == null)
						cls.DeleteByRFC(currentRFC);
				}
				else
				{
					cls.DeleteByRFC(currentRFC);
				}
			}

			CLS_EventLog.AppendToLogFile(string.Format("Actualizando Encontrados...: "));
			splashScreenManager1.SetWaitFormCaption("Actualizando Encontrados...");
			Application.DoEvents();


			listado = 0;
			Total_A_Verificar = rfcs.Length;
			foreach (var RFC in rfcs)
			{
				if (RFC != null && RFC.IsArticulo69)
				{
					CLS_EventLog.AppendToLogFile(string.Format("RFC: {0}", RFC.RFC));
					listado++;
					Total_Encontrado = listado;
					id = cls.ValidarRFC(RFC.RFC, RFC.Tipo);
					DataTable StatusValidation = cls.ValidarEstatusRFC(RFC.RFC);
					dr = dtBOLETINADOS.NewRow();
					dr["ID"] = id;
					dr["RFC"] = RFC.RFC;
					dr["RazonSocial"] = RFC.RazonSocial;
					dr["Tipo"] = RFC.Tipo;
					dr["Message"] = RFC.Message;
					dr["Persona"] = RFC.Persona;

					if (RFC.FechaInicial.Year > 2000)
						dr["FechaInicial"] = ValidarFecha2(ValidarFecha(RFC.FechaInicial.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (RFC.FechaPublicacion.Year > 2000)
						dr["FechaPublicacion"] = ValidarFecha2(ValidarFecha(RFC.FechaPublicacion.ToString())).ToString("yyyy-MM-dd H:mm:ss");

					if (!String.IsNullOrEmpty(RFC.Fha_Cambio_SAT))
					{
						if (ValidarFecha2(RFC.Fha_Cambio_SAT).Year > 2000)
							dr["FechaListaSAT"] = ValidarFecha2(ValidarFecha(RFC.Fha_Cambio_SAT.ToString())).ToString("yyyy-MM-dd H:mm:ss");
					}
					if (!String.IsNullOrEmpty(RFC.Fha_Cambio_Doc))
					{
						if (ValidarFecha2(RFC.Fha_Cambio_Doc).Year > 2000)
							dr["FechaActualizacionLista"] = ValidarFecha2(ValidarFecha(RFC.Fha_Cambio_Doc.ToString())).ToString("yyyy-MM-dd H:mm:ss");
					}

					dr["IsArticulo69"] = RFC.IsArticulo69;
					dr["EstatusInvestigacion"] = (StatusValidation != null && StatusValidation.Rows.Count > 0 ? StatusValidation.Rows[0]["EstatusInvestigacion"].ToString() : "");
					//Busca Origen
					try
					{
						System.Data.DataRow[] ad2 = dt.Select("RFC='" + (RFC.RFC ?? string.Empty).Replace("'", "''") + "'");

						dr["Origen"] = ad2[0]["Origen"];
					}
					catch (Exception ex)
					{
						// Unlike the 69B version, a failed Origen lookup is logged before the
						// empty value is set.
						CLS_EventLog.AppendToLogFile(string.Format("Error: {0}", ex.ToString()));
						dr["Origen"] = "";
					}
					//Fin Origen



					dtBOLETINADOS.Rows.Add(dr);
					if (String.IsNullOrEmpty(Lista_RFCs))
						Lista_RFCs = "'" + (RFC.RFC ?? string.Empty).Replace("'", "''") + "'";
					else
						Lista_RFCs = Lista_RFCs + ",'" + (RFC.RFC ?? string.Empty).Replace("'", "''") + "'";

					// Unlike VerificaRFC69B, only id 0 inserts and a positive id updates; a
					// negative id stores nothing, though the row is still in dtBOLETINADOS and
					// Lista_RFCs.
					if (id == 0)
						cls.Insertar(dr);
					else if (id > 0)
						cls.Update(dr);

					CLS_EventLog.AppendToLogFile(string.Format("termino"));
				}
				else
				{
					cls.DeleteByRFC(RFC.RFC);
				}

				if (CancelarVerificacion)
				{
					MensajeVerificacion = "Cancelado";
					break;
				}

			}

			CLS_HistorialVerificacionArticulo69Info hv = new CLS_HistorialVerificacionArticulo69Info();
			Total_A_Verificar = TA_V;
			Total_Encontrado = TE;

			return rfcs.Length;
		}
		/// <summary>
		/// Sets Estatus as the investigation status of the rows marked in dtRFCsInternos. An empty
		/// or blank Estatus is worded as removing the status. The path depends on the selected tab.
		/// Any exception ends in a message box.
		/// </summary>
		private void ActualizarEstatus(String Estatus)
		{
			try
			{
				string IDS = string.Empty;
				string ID = string.Empty;
				string RFCArticulo69 = string.Empty;
				string Comentarios = string.Empty;

				DataRow[] result, facturas;

				// Formats to "Marcar = True", a DataTable filter on the boolean Marcar column.
				string criteria = String.Format("Marcar = {0}", true);

				result = dtRFCsInternos.Select(criteria);
				facturas = dtFACTURAS.Select(criteria);

				// First tab: confirmation through InputBox, whose text becomes the history
				// comment, then a full reload through InitData.
				if (xtraTabControl1.SelectedTabPage == xtraTabPage1)
				{
					if (result.Length == 0)
					{
						System.Windows.Forms.MessageBox.Show("No se ha seleccionado ningun RFC para el Estatus [" + Estatus + "].");
						return;
					}

					string Cuerpo;
					// For three marked rows and status X this reads "¿Desea Cambiar al Estatus [X]
					// Los [3] RFCs seleccionados?"; for one row it ends in "El RFC seleccionado?
					// ".
					if (String.IsNullOrWhiteSpace(Estatus))
						Cuerpo = "¿Desea Remover estatus a" + (result.Length == 1 ? " El " : " Los ") + (result.Length != 1 ? "[" + result.Length + "] RFCs seleccionados?" : "RFC seleccionado? ");
					else
						Cuerpo = "¿Desea Cambiar al Estatus [" + Estatus + "]" + (result.Length == 1 ? " El " : " Los ") + (result.Length != 1 ? "[" + result.Length + "] RFCs seleccionados?" : "RFC seleccionado? ");
					string Captura = "";

					if (InputBox("Seleccione una opción", Cuerpo, ref Captura) == System.Windows.Forms.DialogResult.OK)
					{
						CLS_HistorialEstatusInvestigacionArticulo69BAL hv = new CLS_HistorialEstatusInvestigacionArticulo69BAL();
						CLS_HistorialEstatusInvestigacionArticulo69Info hvi = new CLS_HistorialEstatusInvestigacionArticulo69Info();

						//Actualiza catálogo manejar un single update con todos los IDS marcados
						foreach (DataRow dr in result)
						{
							ID = dr["ID"].ToString();
							// IDS becomes a comma list such as "12,15,20", so the status change
							// runs as one call for all marked rows.
							if (String.IsNullOrEmpty(IDS))
								IDS = ID;
							else
								IDS = IDS + "," + ID;
							dr["Marcar"] = false;
						}
						using (CLS_Articulo69BAL cls69 = new CLS_Articulo69BAL())
						{
							using (CLS_Articulo69B_BAL cls69B = new CLS_Articulo69B_BAL())
							{
								if (CurrentArticle == ArticleType.Articulo69)
								{
									cls69.CambiarEstatusInvestigacion(IDS, Estatus);
								}
								else
								{
									cls69B.CambiarEstatusInvestigacion(IDS, Estatus);
								}
								DataTable lstRFCs;

								if (CurrentArticle == ArticleType.Articulo69)
								{
									lstRFCs = cls69.GetListaRFCById(IDS);
								}
								else
								{
									lstRFCs = cls69B.GetListaRFCById(IDS);
								}

								// One history entry is saved per RFC returned for those ids, all
								// with the captured comment and today's date. The same hvi object
								// is refilled for each Save.
								foreach (DataRow r in lstRFCs.Rows)
								{
									hvi.RFC = r["RFC"].ToString();
									hvi.Estatus = r["EstatusInvestigacion"].ToString();
									hvi.Tipo = r["Tipo"].ToString();
									hvi.Comentarios = Captura;
									hvi.FechaModificacionEstatus = DateTime.Today;

									hvi.Origen = r["Origen"].ToString();
									hv.Save(hvi);
								}

								// Cleared before InitData; the other tab reads this flag to decide
								// whether old tables must be removed from dsVALIDATIONS.
								ValidarDatatable = false;
								InitData();
							}
						}
					}
					return;
				}
				// Other tabs: the check still uses the marks in dtRFCsInternos, not the invoice
				// marks.
				if (result.Length == 0)
				{
					System.Windows.Forms.MessageBox.Show("No se ha seleccionado ningun RFC para el Estatus [" + Estatus + "].");
					return;
				}

				string Pregunta;
				if (String.IsNullOrWhiteSpace(Estatus))
					Pregunta = "¿Desea Remover estatus a" + (result.Length == 1 ? " El " : " Los ") + (result.Length != 1 ? "[" + result.Length + "] RFCs seleccionados?" : "RFC seleccionado? ");
				else
					Pregunta = "¿Desea Cambiar al Estatus [" + Estatus + "]" + (result.Length == 1 ? " El " : " Los ") + (result.Length != 1 ? "[" + result.Length + "] RFCs seleccionados?" : "RFC seleccionado? ");

				if (System.Windows.Forms.MessageBox.Show(Pregunta, "Seleccione una opción", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
				{
					// One RFC per line of the text box. A blank line becomes '' in the list, and
					// an RFC such as O'X becomes 'O''X'.
					string[] words = textBoxListaEFC.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
					String Lista_RFCs_Internos = string.Empty;

					for (int i = 0; i < words.Length; i++)
					{
						string rfcLiteral = words[i].Replace("'", "''");
						if (String.IsNullOrEmpty(Lista_RFCs_Internos))
							Lista_RFCs_Internos = "'" + rfcLiteral + "'";
						else
							Lista_RFCs_Internos = Lista_RFCs_Internos + ",'" + rfcLiteral + "'";
					}

					//Actualiza catálogo manejar un single update con todos los IDS marcados
					foreach (DataRow dr in result)
					{
						ID = dr["ID"].ToString();
						RFCArticulo69 = dr["RFC"].ToString();
						if (String.IsNullOrEmpty(IDS))
							IDS = ID;
						else
							IDS = IDS + "," + ID;



					}

					// Only invoice rows are unmarked here; the RFC rows are replaced when
					// dtRFCsInternos is reloaded below.
					foreach (DataRow dr in facturas)
					{
						dr["Marcar"] = false;
					}
					using (CLS_Articulo69BAL cls69 = new CLS_Articulo69BAL())
					{
						using (CLS_Articulo69B_BAL cls69B = new CLS_Articulo69B_BAL())
						{
							if (CurrentArticle == ArticleType.Articulo69)
							{
								cls69.CambiarEstatusInvestigacion(IDS, Estatus);
							}
							else
							{
								cls69B.CambiarEstatusInvestigacion(IDS, Estatus);
							}

							// Invoices are reloaded only when dtBOLETINADOS has rows; otherwise
							// the previous dtFACTURAS is reused. Both branches use cls69, passing
							// 0 for Article 69 and 1 for 69B.
							if (dtBOLETINADOS != null && dtBOLETINADOS.Rows.Count > 0)
							{
								if (CurrentArticle == ArticleType.Articulo69)
								{
									dtFACTURAS = cls69.GetRelatedInvoicesCallBack(0, comboBoxEditorigenindividual.SelectedIndex, false);
								}
								else
								{
									dtFACTURAS = cls69.GetRelatedInvoicesCallBack(1, comboBoxEditorigenindividual.SelectedIndex, false);
								}
							}

							dtRFCsInternos = (CurrentArticle == ArticleType.Articulo69) ? cls69.GetListaRFC(Lista_RFCs_Internos) : cls69B.GetListaRFC(Lista_RFCs_Internos);

							if (ValidarDatatable)
							{
								// The relation goes first because a DataSet refuses to remove a
								// table that still takes part in a relation.
								if (dsVALIDATIONS.Relations.Contains("Facturas"))
									dsVALIDATIONS.Relations.Remove("Facturas");
								if (dsVALIDATIONS.Tables.Contains("RFCInternos"))
									dsVALIDATIONS.Tables.Remove("RFCInternos");
								if (dsVALIDATIONS.Tables.Contains("Facturas"))
									dsVALIDATIONS.Tables.Remove("Facturas");

								dtRFCsInternos.TableName = "RFCInternos";
								dsVALIDATIONS.Tables.Add(dtRFCsInternos);
								dtFACTURAS.TableName = "Facturas";
								dsVALIDATIONS.Tables.Add(dtFACTURAS);
								ValidarDatatable = true;
							}
							else
							{
								// Assumes the set does not hold tables with these names, since
								// adding a second table with the same name throws.
								dtRFCsInternos.TableName = "RFCInternos";
								dsVALIDATIONS.Tables.Add(dtRFCsInternos);
								dtFACTURAS.TableName = "Facturas";
								dsVALIDATIONS.Tables.Add(dtFACTURAS);
								ValidarDatatable = true;
							}
							if (VerRelacion == VerRelacionType.Yes)
							{
								// createConstraints is false, so invoices whose RFC has no row in
								// RFCInternos do not break the relation.
								DataRelation relation = new DataRelation("Facturas", dtRFCsInternos.Columns["RFC"], dtFACTURAS.Columns["RFC"], false);
								dsVALIDATIONS.Relations.Add(relation);
							}

							// The grid shows the rebuilt RFCInternos table, with invoices
							// reachable through the relation when it exists.
							gridControl2.DataSource = dsVALIDATIONS.Tables["RFCInternos"];
							gridControl2.RefreshDataSource();
						}
					}

				}





			}
			catch (Exception ex)
			{
				// Every failure in the method, including from the business classes, is shown with
				// this prefix and not rethrown.
				System.Windows.Forms.MessageBox.Show("ActualizarEstatus: " + ex.Message);
			}
		}
		#endregion

		#region "Métodos Descarga"
		/// <summary>
		/// Sends the grid column names for the current article through CallBack, one event per
		/// name: 12 names for Article 69 and 18 for 69B.
		/// </summary>
		private void CargarCamposArticulo69AND69B()
		{
			int part = 0;
			string[] WebProducts69Fields = new string[]
			{ "Marcar","ID", "RFC", "RazonSocial", "EstatusInvestigacion", "Tipo", "Message",
                    "Persona", "FechaInicial", "FechaPublicacion", "Origen", "Adjuntos"
			};

			string[] WebProducts69BFields = new string[]
			{ "Marcar","ID", "RFC", "RazonSocial", "EstatusInvestigacion", "Tipo", "InfoSATpresunto",
                    "InfoDOFpresunto", "InfoDesvirtuaron", "InfoDefinitivo", "FechaSATpresunto", "FechaDOFpresunto",
                    "FechaSATdesvirtuaron", "FechaDOFdesvirtuaron", "FechaSATdefinitivo", "FechaDOFdefinitivo", "Origen",
                    "Adjuntos"
			};

			string[] Fields = (CurrentArticle == ArticleType.Articulo69) ? WebProducts69Fields : WebProducts69BFields;

			foreach (var f in Fields) //Campos
			{
				// IntValue carries the zero-based position, so for Article 69 "Marcar" goes out as
				// 0 and "Adjuntos" as 11, and the order of the arrays matters.
				CallBack.FireEvent(new CLS_BackgroundResponseInfo
				{
					StepCustom = "CARGACAMPOSARTICULO69AND69B",
					StrValue = f.ToString(),
					IntValue = part
				});
				part++;
			}

		}

		#endregion

	}
}
