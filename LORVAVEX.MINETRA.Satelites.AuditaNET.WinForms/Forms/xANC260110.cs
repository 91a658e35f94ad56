/*
 * Shows the master list of imported invoices for a chosen month and year, and for each one works
 * out how much has been paid through payment complements, credit notes and ERP payments. The Load
 * handler picks field-name sets, data-access objects and report names for the current satellite,
 * restores the saved grid layout and builds the list of allowed origins. Load must run before any
 * search, because the search copies those fields. The search button hands a snapshot of them to
 * LoadCFDIs on a worker thread. That thread reports back only through CallBack steps, which
 * EventCallBackGral turns into splash, message and grid updates. The shared bEnableEvents flag
 * keeps handlers from running while another action or a load is in progress, and every ribbon
 * action works on the rows checked in the checkbox selector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraSplashScreen;

using LORVAVEX.MINETRA.WinForms;

using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using LORVAVEX.PROCNASA.Controls;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.WinForms.Common.Classes;
using CLS_Excel = LORVAVEX.MINETRA.WinForms.Common.Classes.CLS_Excel;
using LORVAVEX.MINETRA.WinForms.Common;
using System.Xml.Xsl;
using LORVAVEX.PROCNASA.BusinessLayer;
using DevExpress.XtraEditors.Controls;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using LORVAVEX.MINETRA.WinForms.eBook;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms
{
	public partial class xANC260110 : eBookGeneralRibbonForm
	{
		/// <summary>
		/// Selects the data source the form works against. Load branches on it, and its integer
		/// value (Guardata 0, AuditaNET 1) is part of the key under which the grid layout is saved
		/// and restored.
		/// </summary>
		public enum SatelliteType
		{
			Guardata,
			AuditaNET
		}

		#region properties

		/// <summary>
		/// Master-record data access, created in Load as the base type for Guardata or the SAT
		/// subtype for AuditaNET. The handlers use it to fetch XML, save records, build output file
		/// names and query credit notes.
		/// </summary>
		CLS_gMaestraBAL m_gMaestraBAL;
		/// <summary>
		/// Payment-complement data access, chosen in Load the same way as m_gMaestraBAL.
		/// </summary>
		CLS_ComplementosPagosBAL PagosBAL;
		/// <summary>
		/// Checkbox row selector over the main view, created in Load. Every ribbon action reads its
		/// checked rows, and the handlers test it for null before use.
		/// </summary>
		GridCheckBoxRowSelector TempGridCheckMarkSelection;

        public bool ExisteConexion;
        public bool BaseVacia;

		public int SesionId { get; set; }
		/// <summary>
		/// Whether cancelled records are requested from the master query. Load resets it to false,
		/// and the show-cancelled button toggles it before running the search again.
		/// </summary>
		public bool m_IsCancelledVisible { get; set; }
		/// <summary>
		/// Must be set before the form loads, because Load only configures field names, data access
		/// and report names inside the branch that matches this value.
		/// </summary>
		public SatelliteType CurrentSatellite { get; set; }


		//Complementos extendidos pago
		CLS_gMaestraInfo.FieldNames FieldsMaestra;
		/// <summary>
		/// Field-name sets for the master, payment, related-document and voucher schemas. Load
		/// assigns either the base instances or the SAT subclasses, so the same query code reads
		/// whichever schema the satellite uses.
		/// </summary>
		CLS_Pago.FieldNames FieldsPago;
		CLS_DoctoRelacionado.FieldNames FieldsDocto;

		CLS_gComprobanteInfo.FieldNames FieldsComprobante;
		/// <summary>
		/// Bridge from the worker thread to the form. LoadCFDIs fires named steps on it, and
		/// EventCallBackGral, subscribed in Load, handles them.
		/// </summary>
		CLS_BackgroundCallBack CallBack;
		/// <summary>
		/// Splash shown by the SHOWSPLASH step and hidden by HIDESPLASH.
		/// </summary>
		CTRL_LoadingSplash LoadingSplash;

		/// <summary>
		/// Report definition for the generic (ERP) payments stored procedure, looked up by name in
		/// Load. LoadCFDIs throws before querying if it is null.
		/// </summary>
		CLS_ReportInfo ReportInfo;
		

		DataTable dtImpuestos = new DataTable();
		DataTable dtFacturasImpuestos = new DataTable();
		List<string> columnasNuevas = new List<string>();

        /// <summary>
        /// Pattern from the general configuration that GetMaestraOutputFileName uses to name
        /// downloaded XML and PDF files.
        /// </summary>
        string OutputNameFormat = String.Empty;
		/// <summary>
		/// Report names differ per satellite. The receipt report is used for rows whose origin is
		/// payroll receipts, and the voucher report for all other rows.
		/// </summary>
		string ReportNameComprobante = string.Empty;
		string ReportNameRecibo = string.Empty;
		string ReportNameGenericPayments = string.Empty;

		CLS_ReportBAL ReportBal = new CLS_ReportBAL();
		#endregion

		#region constructor

		public xANC260110()
		{
			InitializeComponent();
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Puts today's year in the spin edit and today's month in the combo. The combo lists Enero
		/// through Diciembre at indices 0 to 11, so month 3 gives index 2, Marzo.
		/// </summary>
		private void loadActualDate()
		{
			AnioSpinEdit.EditValue = DateTime.Now.Year;
			MonthComboBoxEdit.SelectedIndex = DateTime.Now.Month - 1;
		}

		/// <summary>
		/// Runs Load and then the search again while keeping the user's month and year. Load only
		/// runs when bEnableEvents is true and it resets the date to today, so the flag is raised
		/// first and the period is read beforehand and put back afterwards. The search click also
		/// needs the flag. It is lowered at the end, and the calling handler's finally restores it.
		/// </summary>
		private void reloadData()
		{
			bEnableEvents = true;
			var mes = MonthComboBoxEdit.SelectedItem.ToString();
			var año = Convert.ToInt32(AnioSpinEdit.EditValue);
			xANC110010_Load(this, new EventArgs());
			AnioSpinEdit.EditValue = año;
			MonthComboBoxEdit.SelectedItem = mes;
			SearchSimpleButton.PerformClick();
			bEnableEvents = false;
		}

		private void verifyGridLayout(string origen, string tipoComprobante)
		{
			string path = Environment.CurrentDirectory;
			string xmlFilePathRecibo = System.IO.Path.Combine(path, "Recibo1.xml");
			string xmlFilePathFacturaI = System.IO.Path.Combine(path, "Factura1.xml");

			string xmlFilePathRecibo2 = System.IO.Path.Combine(path, "Recibo11.xml");
			string xmlFilePathFacturaI2 = System.IO.Path.Combine(path, "Factura1.xml");

			string xmlFilePathRecibo3 = System.IO.Path.Combine(path, "Recibo11.xml");
			string xmlFilePathFacturaI3 = System.IO.Path.Combine(path, "Factura11.xml");

			XmlDocument xmldoc = new XmlDocument();

			if (string.Equals(origen.Trim(), "Recibos de Nómina".Trim()))
			{
				ExportarEspiritbarButtonItem.Enabled = true;
				if (string.Equals(tipoComprobante, "INGRESO"))
				{
					if (!File.Exists(xmlFilePathRecibo))
					{
						xmldoc.LoadXml(Properties.Resources.Recibo);
						xmldoc.Save(xmlFilePathRecibo);
					}		
				}
				else
				{
				
					if (!File.Exists(xmlFilePathRecibo))
					{
						xmldoc.LoadXml(Properties.Resources.Recibo);
						xmldoc.Save(xmlFilePathRecibo);
					}
				}
				ImportGrid1View.RestoreLayoutFromXml(xmlFilePathRecibo);
			}
			else
			{
				ExportarEspiritbarButtonItem.Enabled = false;
				if (string.Equals(tipoComprobante, "INGRESO"))
				{
					if (!File.Exists(xmlFilePathFacturaI2))
					{
						xmldoc.LoadXml(Properties.Resources.FacturaIngreso);
						xmldoc.Save(xmlFilePathFacturaI2);
					}
					ImportGrid1View.RestoreLayoutFromXml(xmlFilePathFacturaI2);
				}
				else
				{
					if (!File.Exists(xmlFilePathFacturaI3))
					{
						xmldoc.LoadXml(Properties.Resources.FacturaEgreso);
						xmldoc.Save(xmlFilePathFacturaI3);
					}
					ImportGrid1View.RestoreLayoutFromXml(xmlFilePathFacturaI3);
				}
			}	
		}

		private void verifyGridLayout(string origen)
		{
			if (string.Equals(origen, "Recibos de Nómina".Trim()))
			{
				MemoryStream m = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.Recibo));
				m.Seek(0, SeekOrigin.Begin);
				ImportGrid1View.RestoreLayoutFromStream(m);
			}
			else if (string.Equals(origen, "Clientes".Trim()))
			{
				RFCEmisorGridColumn.Visible = false;
				RazonSocialEmisorGridColumn.Visible = false;
				RFCReceptorGridColumn.Visible = true;
				RazonSocialReceptorGridColumn.Visible = true;
			}
			else if (string.Equals(origen, "Proveedores".Trim()))
			{
				RFCEmisorGridColumn.Visible = true;
				RazonSocialEmisorGridColumn.Visible = true;
				RFCReceptorGridColumn.Visible = false;
				RazonSocialReceptorGridColumn.Visible = false;
			}
		}

		/// <summary>
		/// Builds a quoted, comma-separated list of the origins the user may see, such as
		/// 'Clientes','Recibos de Nómina', in OrigenlabelControl. The search passes this text to
		/// the master query as the origin filter. Errors are shown and not rethrown, so the text
		/// keeps whatever was added before the failure.
		/// </summary>
		private void LoadUserPermissions()
		{
			try
			{
				var objBAL = new CLS_PermissionBAL();
				if (CurrentSatellite == SatelliteType.AuditaNET)
				{
					// For AuditaNET, permission flags 0, 1 and 2 grant clients, suppliers and
					// payroll receipts.
					var data = objBAL.GetUserPermissionsOverAuditaNet();
					if (data != null)
					{
						if (data[0])
							OrigenlabelControl.Text += OrigenlabelControl.Text != string.Empty ? ",'Clientes'" : "'Clientes'";
						if (data[1])
							OrigenlabelControl.Text += OrigenlabelControl.Text != string.Empty ? ",'Proveedores'" : "'Proveedores'";
						if (data[2])
							OrigenlabelControl.Text += OrigenlabelControl.Text != string.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
					}
				}
				if (CurrentSatellite == SatelliteType.Guardata)
				{
					// For Guardata, the same three origins come from flags 2, 3 and 4.
					var data = objBAL.GetUserPermissionsOverGuardata();
					if (data != null)
					{
						if (data[2])
							OrigenlabelControl.Text += OrigenlabelControl.Text != string.Empty ? ",'Clientes'" : "'Clientes'";
						if (data[3])
							OrigenlabelControl.Text += OrigenlabelControl.Text != string.Empty ? ",'Proveedores'" : "'Proveedores'";
						if (data[4])
							OrigenlabelControl.Text += OrigenlabelControl.Text != string.Empty ? ",'Recibos de Nómina'" : "'Recibos de Nómina'";
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("LoadUserPermissions: {0}", ex.Message));
			}
		}
		
		/// <summary>
		/// Runs on the worker thread started by the search and touches no control directly; every
		/// visible effect goes through CallBack steps. It loads the month's master rows and gathers
		/// the UUIDs of rows that can receive payments. It then fetches complements, credit notes
		/// and ERP payments for them, writes per-row totals and links everything in a DataSet.
		/// Whatever happens, the finally block hides the splash, clears the status text and
		/// re-enables events.
		/// </summary>
		private void LoadCFDIs(int _anio, string _mes, int _mesNumero, string _origen, bool _showCancelled,
			CLS_gMaestraInfo.FieldNames _FieldsMaestra, CLS_Pago.FieldNames _FieldsPago, CLS_DoctoRelacionado.FieldNames _FieldsDocto,
			CLS_gComprobanteInfo.FieldNames _FieldsComprobante, CLS_ReportInfo _ReportInfo, CLS_ReportBAL _ReportBAL, CLS_gMaestraBAL _m_gMaestraBAL,
			CLS_ComplementosPagosBAL _PagosBAL, string _ReportNameGenericPayments)
		{
			try
			{
				Stopwatch sw = new Stopwatch(); 
				sw.Start();

				// Shows the splash and empties the grid through LOADGRID with no table. WAITGRID
				// lowers bEnableEvents so other handlers ignore clicks until NOWAITGRID runs in
				// the finally block.
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo datos del mes seleccionado" });
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADGRID", TableValue = null });
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "WAITGRID" });

				var dt = _m_gMaestraBAL.GetDTbyMesAño(_mes, _anio, _showCancelled, _FieldsMaestra, _origen);
				// Computed columns filled by the totals loop below. Their names match the
				// FieldName values of the main view's payment-total, paid, balance and paid-flag
				// columns.
				dt.Columns.Add("TotalDePagosGenericos", typeof(decimal));
				dt.Columns.Add("TotalDePagos", typeof(decimal));
				dt.Columns.Add("TotalDeNotas", typeof(decimal));
				dt.Columns.Add("TotalPagado", typeof(decimal));
				dt.Columns.Add("Saldo", typeof(decimal));
				dt.Columns.Add("Pagado", typeof(bool));

				#region Creando listas

				// UUIDs are collected in two forms: DataTables that are bulk-inserted into
				// temporary tables for joins, and chunked quoted lists for the ERP
				// stored-procedure parameter.
				List<StringBuilder> sbList = new List<StringBuilder>();
				StringBuilder sb = new StringBuilder();
				DataTable DtUUIDS = new DataTable();
				DtUUIDS.TableName = "#TEMPUUIDS";
				DtUUIDS.Columns.Add(_FieldsComprobante.UUID, typeof(string));

				DataTable DtUUIDSPagos = new DataTable();
				DtUUIDSPagos.TableName = "#TEMPUUIDSPAGOS";
				DtUUIDSPagos.Columns.Add(_FieldsComprobante.UUID, typeof(string));

				bool isFirst = true;
				int i = 0;
				// Chunk size: each StringBuilder holds at most this many quoted UUIDs.
				int limit = 10000;
				//Crea la lista de UUIDS que ser pasarán a los query de Datables y arma también un DataTable para insertarse a la Base de Datos y hacer el JOIN
				for (int j = 0; j < dt.Rows.Count; j++)
				{
					// Rows typed as payment or egreso are skipped, compared case-insensitively, so
					// only rows that can be paid feed the lookups.
					if (dt.Rows[j]["TipoComprobante"].ToString().ToLower() != "pago" && dt.Rows[j]["TipoComprobante"].ToString().ToLower() != "egreso")
					{
						DtUUIDS.Rows.Add(new object[] { dt.Rows[j]["uuid"].ToString() });
						// Only version 3.3 vouchers are queried for payment complements. All
						// eligible rows are still used for credit notes and ERP payments.
						if (dt.Rows[j]["Version"].ToString().ToLower() == "3.3")
						{
							DtUUIDSPagos.Rows.Add(new object[] { dt.Rows[j]["uuid"].ToString() });
						}
						// A new builder starts at each chunk boundary; the builder for the
						// previous chunk is already stored in sbList.
						if (i == 0)
						{
							sb = new StringBuilder();
						}
						// The comma goes only between items, so a chunk reads 'a','b','c'.
						if (!isFirst)
						{
							sb.Append($",'{dt.Rows[j]["uuid"].ToString()}'");
							
						}
						else
						{
							sb.Append($"'{dt.Rows[j]["uuid"].ToString()}'");
							isFirst = false;
						}
						i++;
						// Example with 25000 eligible rows: chunks close at 10000 and 20000, and
						// the last 5000 are added after the loop, giving three stored-procedure
						// calls.
						if (i == limit)
						{
							sbList.Add(sb);
							i = 0;
							isFirst = true;
						}
					 }
				}
				// Adds the final partial chunk. When the count is an exact multiple of the limit,
				// i is 0 and nothing extra is added. With no eligible rows, sbList stays empty.
				if (i > 0)
				{
					sbList.Add(sb);
				}
				#endregion

				#region DataTables
				// Checked after the UUID pass and before any report call. The exception reaches
				// the catch below and is shown through SHOWMSSG.
				if (_ReportInfo == null)
				{
					throw new Exception(string.Format("No encuentro el reporte: {0}", _ReportNameGenericPayments));
				}
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo estructuras" });
				// The call with an empty @UUIDs parameter supplies the table shape that each
				// chunk's result is merged into, so dt2 has its columns even when no chunk runs.
				DataTable dt2 = _ReportBAL.GetReportTableFromStoredProcedure(_ReportInfo, new Hashtable() { { "@UUIDs", $"{string.Empty}" } });
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo los complementos de pagos" });
				// Complements and credit notes are queried through temporary UUID tables on their
				// own connections; see getPagos and getNotasCredito.
				DataTable dt3 = getPagos(DtUUIDSPagos, _FieldsMaestra, _FieldsPago, _FieldsDocto, _PagosBAL);
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo las notas de crédito" });
				DataTable dt4 = getNotasCredito(_anio, _mesNumero, DtUUIDS, _FieldsMaestra, _FieldsComprobante);



				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo los pagos ERP" });
				foreach (StringBuilder item in sbList)
				{
					// Merge appends each chunk's rows to dt2, matching columns by name.
					dt2.Merge(_ReportBAL.GetReportTableFromStoredProcedure(_ReportInfo, new Hashtable() { { "@UUIDs", $"{item.ToString()}" } }));
				}

				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Obteniendo las facturas relacionadas" });
				// Flat arrays of related UUIDs let the totals loop skip the full child-table scans
				// for rows with no related record.
				var relatedPaymentsDoctoRel = dt3.AsEnumerable()
					.Select(k => k["UUIDDoctoRel"].ToString())
					.ToArray();

				var relatedPaymentsCreditNotes = dt4.AsEnumerable()
					.Select(k => k["UUIDDoctoRelNC"].ToString())
					.ToArray();

				var relatedPaymentsERP = dt2.AsEnumerable()
					.Select(k => k["UUIDDoctoRelGenerico"].ToString())
					.ToArray();

				#endregion

				#region LinqtoDatatable
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Calculando totales" });

				// Rows are processed in batches of this size. The iteration count is the ceiling
				// of rows divided by batch size: 25000 rows gives 2 with a remainder, so 3
				// batches.
				int TakeUUIDS = 10000;
				var row = dt.AsEnumerable();
				int iterations = dt.Rows.Count / TakeUUIDS;

				if (dt.Rows.Count % TakeUUIDS > 0)
				{
					iterations++;
				}

				for (int j = 0; j < iterations; j++)
				{
					var data = row.Skip(j * TakeUUIDS).Take(TakeUUIDS);
					foreach (var rowItem in data)
					{
						var total = 0.0M;
						var totalNC = 0.0M;
						var totalGenericos = 0.0M;
						var MetodoPagoTotal = 0.0M;
						var Saldo = 0.0M;
						var PUE = false;
						// The payment method is matched against exact strings, including the
						// leading space. Any other value leaves every total at 0, Pagado false and
						// Saldo 0.
						var MetodoPago = rowItem["MetodoDePago"].ToString();

						switch (MetodoPago)
						{
							case " PUE - Pago en una sola Exhibición":
								// Single-payment invoices count as fully paid at their own total,
								// and no related payments or notes are summed for them.
								MetodoPagoTotal = Convert.ToDecimal(rowItem["Total"].ToString());
								PUE = true;
								break;
							case " PPD - Pago Parcial o Diferido":

								//Pagos
								if (relatedPaymentsDoctoRel.Contains(rowItem["uuid"].ToString()))
								{
									// Only complements whose cancel flag reads "0" as text are
									// counted. The cast requires ImportePagado to come back as a
									// decimal.
									foreach (DataRow rowP in dt3.Rows)
									{
										if (rowP["UUIDDoctoRel"].ToString() == rowItem["uuid"].ToString() && rowP["CanceladoPago"].ToString() == "0")
											total = total + (decimal)rowP["ImportePagado"];
									}
								}

								//Pagos realizados sobre Notas de Crédito
								if (relatedPaymentsCreditNotes.Contains(rowItem["uuid"].ToString()))
								{
									// Credit notes follow the same rule, using their own
									// related-UUID and cancel columns.
									foreach (DataRow rowNC in dt4.Rows)
									{
										if (rowNC["UUIDDoctoRelNC"].ToString() == rowItem["uuid"].ToString() && rowNC["CanceladoNC"].ToString() == "0")
											totalNC = totalNC + (decimal)rowNC["ImporteNCPagado"];
									}
								}

								//Pagos ERP
								if (relatedPaymentsERP.Contains(rowItem["uuid"].ToString()))
								{
									// ERP rows are matched on the generic related-UUID column and
									// filtered by their own cancel flag.
									foreach (DataRow rowP in dt2.Rows)
									{
										if (rowP["UUIDDoctoRelGenerico"].ToString() == rowItem["uuid"].ToString() && rowP["CanceladoGenerico"].ToString() == "0")
											totalGenericos = totalGenericos + (decimal)rowP["ImportePagadoGenerico"];
									}
								}

								// For PPD, if there are credit notes and they are at least equal
								// to complement payments, the invoice counts as fully covered.
								// Otherwise paid is
								// payments plus notes. ERP payments are totalled for display but
								// never enter this sum. Example: Total 1000, payments 600, notes
								// 100 gives TotalPagado 700, Pagado false and Saldo 300. With
								// notes 700 instead, notes are at least 600, so TotalPagado is
								// 1000, Pagado true and Saldo 0.
								MetodoPagoTotal = totalNC > 0 && totalNC >= total ? Convert.ToDecimal(rowItem["Total"].ToString()) : total + totalNC;
								PUE = Convert.ToDecimal(rowItem["Total"].ToString()) <= MetodoPagoTotal;
								// Saldo never goes negative: with Total 1000 and MetodoPagoTotal
								// 1200 the comparison fails and Saldo is 0.
								Saldo = MetodoPagoTotal <= Convert.ToDecimal(rowItem["Total"].ToString()) ? Convert.ToDecimal(rowItem["Total"].ToString()) - MetodoPagoTotal : 0.00M;
								break;
						}
						// Written for every row, so rows outside both cases get explicit zeros and
						// false instead of DBNull.
						rowItem["TotalDePagosGenericos"] = totalGenericos;
						rowItem["TotalDePagos"] = total;
						rowItem["TotalDeNotas"] = totalNC;
						rowItem["TotalPagado"] = MetodoPagoTotal;
						rowItem["Pagado"] = PUE;
						rowItem["Saldo"] = Saldo;
					}
					// Commits the batch's edits so the rows carry no pending changes when they are
					// bound.
					dt.AcceptChanges();
				}
				#endregion

				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "Espere un momento porfavor...", MssgDet = "Estableciendo origen de datos" });

				DataSet ds = new DataSet();

				// These table names only identify tables inside the DataSet; the grid levels bind
				// through the relation names below.
				dt.TableName = "gMaestra";
				dt3.TableName = "Pag";
				dt4.TableName = "NC";
				dt2.TableName = "PagGenericos";

				ds.Tables.Add(dt);
				ds.Tables.Add(dt3);
				ds.Tables.Add(dt4);
				ds.Tables.Add(dt2);

				//Relaciones
				var relation1 = new DataRelation("Pagos", dt.Columns["uuid"], dt3.Columns["UUIDDoctoRel"], false);
				// Relation names match the RelationName of the grid's level nodes (Pagos, Notas de
				// Crédito, PagosERP), so each detail level shows its related rows. Constraints are
				// off, so child UUIDs with no master row, or repeated master UUIDs, do not throw.
				var relation2 = new DataRelation("Notas de Crédito", dt.Columns["uuid"], dt4.Columns["UUIDDoctoRelNC"], false);
				var relation3 = new DataRelation("PagosERP", dt.Columns["uuid"], dt2.Columns["UUIDDoctoRelGenerico"], false);

				ds.Relations.Add(relation1);
				ds.Relations.Add(relation2);
				ds.Relations.Add(relation3);

				// Binding a table that belongs to the DataSet lets the grid reach its relations
				// for the detail levels.
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "LOADGRID", TableValue = ds.Tables["gMaestra"] });
				sw.Stop();
			}

			catch (Exception ex)
			{
				// Any failure, including those raised by the lookup helpers, ends as a message box
				// on the form side.
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWMSSG", MssgGral = ex.Message });
			}
			finally
			{
				// Runs even after a failure, so NOWAITGRID always makes the grid usable again.
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "HIDESPLASH" });
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "PROGRAMMESSAGE", MssgGral = string.Empty });
				CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "NOWAITGRID", MssgGral = string.Empty });
			}
		}
		
		#endregion

		#region events

		/// <summary>
		/// Formats Total, Subtotal and Iva as en-US currency with negative pattern 14, which puts
		/// negatives in parentheses with a space after the symbol: -1234.5 shows as ($ 1,234.50).
		/// Other columns keep their default text.
		/// </summary>
		private void ImportGrid1View_CustomColumnDisplayText(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs e)
		{
			var nfi = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.CreateSpecificCulture("en-US").NumberFormat.Clone();
			nfi.CurrencyNegativePattern = 14;
			var value = string.Format(nfi, "{0:c2}", e.Value);
			if (e.Column.FieldName == "Total" || e.Column.FieldName == "Subtotal" || e.Column.FieldName == "Iva")
				e.DisplayText = value;
		}
		
		/// <summary>
		/// Saves the main view's layout under the form name, satellite number and user initials,
		/// the same key Load restores from, so each user keeps one layout per satellite. The guard
		/// skips saving while another action holds bEnableEvents.
		/// </summary>
		private void xANC110010_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (bEnableEvents)
			{
				bEnableEvents = false;
				try
				{
					this.Cursor = Cursors.WaitCursor;
					base.SetProgramMessage("Guardando el layout del grid principal...");
					CLS_xtraGridControl gridLocal = new CLS_xtraGridControl();
					gridLocal.SaveDevexpressLayout(Name + (int)CurrentSatellite + LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales, this.ImportGrid1View);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally
				{
					bEnableEvents = true;
					this.Cursor = Cursors.Default;
					base.SetProgramMessage("");
				}
			}
		}

		/// <summary>
		/// Guarded by bEnableEvents, so reloadData must raise the flag to run it again. The
		/// selector is created before the layout is restored, and the callback and splash are set
		/// up before any search can fire. The satellite branch then sets the title, field-name
		/// sets, data access, output name format and report names. Errors are shown, and the flag
		/// is restored in finally.
		/// </summary>
		private void xANC110010_Load(object sender, EventArgs e)
		{
			if (bEnableEvents)
			{
				bEnableEvents = false;
				try
				{
					m_IsCancelledVisible = false;
					ExportarEspiritbarButtonItem.Visibility = BarItemVisibility.Never;
					base.SetProgramMessage("Cargando información");
					TempGridCheckMarkSelection = new GridCheckBoxRowSelector(ImportGrid1View);
					FormNameBarStaticItem.Caption = base.Name;
					loadActualDate();
					// Disables the viewer and download buttons unless files come from local
					// resources.
					ActDesButton();
					CLS_xtraGridControl gridLocal = new CLS_xtraGridControl();
					// Key example: this form under AuditaNET for a user with initials AB restores
					// from xANC2601101AB.
					gridLocal.RestoreDevexpressLayout(Name + (int)CurrentSatellite + LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales, this.ImportGrid1View);
					LoadUserPermissions();
					CallBack = new CLS_BackgroundCallBack();
					CallBack.GralCallBack += new EventHandler<CLS_BackgroundResponse>(EventCallBackGral);
					LoadingSplash = new CTRL_LoadingSplash(this);

					if (CurrentSatellite == SatelliteType.Guardata)
					{
						this.Text = "Comprobantes con Pagos";
						FieldsComprobante = new CLS_gComprobanteInfo.FieldNames();
						FieldsMaestra = new CLS_gMaestraInfo.FieldNames();
						FieldsPago = new CLS_Pago.FieldNames();
						FieldsDocto = new CLS_DoctoRelacionado.FieldNames();

						m_gMaestraBAL = new CLS_gMaestraBAL();
						PagosBAL = new CLS_ComplementosPagosBAL();
						var generalConfig = new CLS_GeneralConfigBAL().GetGeneralConfig();
                        OutputNameFormat = generalConfig.ExportNameFormat;

						ReportNameComprobante = "GetComprobantes";
						ReportNameRecibo = "GetRecibos";
						ReportNameGenericPayments = "Guardata_GetGenericPayments";

						ReportInfo = ReportBal.GetReport(ReportNameGenericPayments);


					}
					if (CurrentSatellite == SatelliteType.AuditaNET)
					{
						this.Text = "Comprobantes con Pagos [SAT]";
						// SAT subclasses go into the base-typed fields, so LoadCFDIs and the
						// handlers run unchanged for either satellite.
						FieldsComprobante = new CLS_gComprobanteSATFieldNames();
						FieldsMaestra = new CLS_gMaestraSATFieldNames();
						FieldsPago = new CLS_PagoSATFieldsName();
						FieldsDocto = new CLS_DoctoRelacionadoSATFieldsName();

						m_gMaestraBAL = new CLS_gMaestraSAT_BAL();
						PagosBAL = new CLS_ComplementosPagosSATBAL();
						var generalConfig = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();
                        OutputNameFormat = generalConfig.FormatOutputName;

						ReportNameComprobante = "GetComprobantesSAT";
						ReportNameRecibo = "GetRecibosSAT";
						ReportNameGenericPayments = "AuditaNET_GetGenericPayments";

						ReportInfo = ReportBal.GetReport(ReportNameGenericPayments);

					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally
				{
					bEnableEvents = true;
					base.SetProgramMessage("");
				}
			}
		}

		private void xANC110010_Activated(object sender, EventArgs e)
		{
			// Consumes bStart on the first activation only; later activations do nothing.
			if (bStart)
			{
				bStart = false;
				if (bEnableEvents)
				{
					bEnableEvents = false;
					try
					{ }
					finally
					{
						bStart = false;
						bEnableEvents = true;
					}
				}
			}
		}

		/// <summary>
		/// Validates the period, clears the grid and starts LoadCFDIs on a worker thread. Every
		/// field it needs is first copied to a local, so the thread works with the values present
		/// at click time.
		/// </summary>
		private void SearchSimpleButton_Click(object sender, EventArgs e)
		{
			if (bEnableEvents)
			{
				try
				{
					// Years up to 2010 are rejected before any query runs.
					if (Convert.ToInt32(AnioSpinEdit.EditValue) < 2011)
					{
						throw new Exception("Debe establecer un año superior al 2010");
					}

					if (string.IsNullOrEmpty(MonthComboBoxEdit.SelectedItem.ToString()))
					{
						throw new Exception("Debe establecer un mes");
					}

					// Clearing the data source first keeps the previous result from showing while
					// the worker runs.
					ImportGrid2Control1.DataSource = null;
					ImportGrid2Control1.RefreshDataSource();
					ImportGrid1View.BestFitColumns();

					int _anio = Convert.ToInt32(AnioSpinEdit.EditValue);
					string _mes = MonthComboBoxEdit.SelectedItem.ToString();
					// The month number is the combo index plus one, so Marzo at index 2 gives 3.
					// The credit-note query takes this number, while the master query takes the
					// month name.
					int _mesNumero = MonthComboBoxEdit.SelectedIndex + 1;
					string _origen = OrigenlabelControl.Text;
					bool _showCancelled = m_IsCancelledVisible;
					CLS_gMaestraInfo.FieldNames _FieldsMaestra = FieldsMaestra;
					CLS_Pago.FieldNames _FieldsPago = FieldsPago;
					CLS_DoctoRelacionado.FieldNames _FieldsDocto = FieldsDocto;
					CLS_gComprobanteInfo.FieldNames _FieldsComprobante = FieldsComprobante;
					CLS_ReportInfo _ReportInfo = ReportInfo;
					CLS_ReportBAL _ReportBAL = ReportBal;
					CLS_gMaestraBAL _m_gMaestraBAL = m_gMaestraBAL;
					CLS_ComplementosPagosBAL _PagosBAL = PagosBAL;
					string _ReportNameGenericPayments = ReportNameGenericPayments;

					// The callback runs the thread, so this handler returns at once and results
					// arrive through EventCallBackGral.
					CallBack.RunMethod(new Thread(() =>
					{
						LoadCFDIs(_anio, _mes, _mesNumero, _origen, _showCancelled, _FieldsMaestra, _FieldsPago, _FieldsDocto, _FieldsComprobante, _ReportInfo, _ReportBAL, _m_gMaestraBAL, _PagosBAL, _ReportNameGenericPayments);
					}));
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Dispatches worker steps by name; a null response or an unknown step is ignored. WAITGRID
		/// and NOWAITGRID lower and raise bEnableEvents around a load.
		/// </summary>
		private void EventCallBackGral(object sender, CLS_BackgroundResponse e)
		{
			if (e.Response != null)
			{
				switch (e.Response.StepCustom)
				{
					case "LOADGRID":
						ImportGrid2Control1.DataSource = e.Response.TableValue;
						break;
					case "WAITGRID":
						bEnableEvents = false;
						break;
					case "NOWAITGRID":
						bEnableEvents = true;
						break;
					case "CLEARSELECTION":
						TempGridCheckMarkSelection.ClearSelection();
						break;
					case "PROGRAMMESSAGE":
						base.SetProgramMessage(e.Response.MssgGral);
						break;
					case "SHOWMSSG":
						base.SetProgramMessage(e.Response.MssgGral);
						MessageBox.Show(e.Response.MssgGral, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
						break;
					case "SHOWSPLASH":
						LoadingSplash.Show(e.Response.MssgGral, e.Response.MssgDet);
						break;
					case "HIDESPLASH":
						LoadingSplash.Hide();
						break;
				}
			}
		}
		
		/// <summary>
		/// Visualiza el XML de un Comprobante o Recibo
		/// </summary>
		private void VerXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Needs exactly one checked row and rejects select-all. The XML is fetched by ID
			// because grid rows do not carry it, and an empty or whitespace XML is reported
			// instead of opening the viewer. The selection is cleared in finally whatever the
			// outcome.
			if (bEnableEvents)
			{
				bEnableEvents = false;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount == 1 && !TempGridCheckMarkSelection.IsSelectedAll)
					{
						using (xANV100010 frm = new xANV100010())
						{
							CLS_gMaestraInfo gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(0));
							gMaestraSelecionada.XML = m_gMaestraBAL.GetXML(gMaestraSelecionada.ID);
							if (string.IsNullOrEmpty(gMaestraSelecionada.XML) || string.Compare(gMaestraSelecionada.XML.Trim(), string.Empty, true) == 0)
							{
								throw new Exception("El registro seleccionado no contiene el XML. Algunas ocaciones el SAT no regresa el XML verique el UUID seleccionado en el portal de contribuyente del SAT.");
							}
							frm.gMaestraInfo = gMaestraSelecionada;
							frm.ShowDialog();
						}
					}
					else
						throw new Exception("Solo debe seleccionar un xml para poder visualizarlo.");
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally
				{
					bEnableEvents = true;
					this.Cursor = Cursors.Default;
					TempGridCheckMarkSelection.ClearSelection();
				}
			}
		}

		private void ImportGrid1View_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			if (columnasNuevas.Contains(e.Column.FieldName))
			{
				if (e.IsGetData)
				{
					var gMaestraSelecionada = e.Row as CLS_gMaestraInfo;
					if (gMaestraSelecionada != null)
					{
						DataRow[] dtFacturasImpuestosF = dtFacturasImpuestos.Select("ID= " + gMaestraSelecionada.ID.ToString() + " AND IMP='" + e.Column.FieldName.Trim() + "'");
						if (dtFacturasImpuestosF.Count() > 0)
							e.Value = Convert.ToDecimal(dtFacturasImpuestosF[0]["IMPORTE"].ToString());
					}
				}
			}
		}

		/// <summary>
		/// Visualiza el Formato de Impresión de todos los registros seleccionados
		/// </summary>
		private void VerPrintFormatBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// The report is chosen from the first checked row's origin and then run once for all
			// checked rows, whose IDs are joined into the single parameter, for example 12,15,20.
			// With nothing checked nothing happens, and the selection is cleared only after a
			// successful run.
			if (bEnableEvents)
			{
				bEnableEvents = false;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
					{
						var gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(0));
                        var m_ReportBAL = new CLS_ReportBAL();
                        CLS_ReportInfo reportInfo;
                        if (string.Equals(gMaestraSelecionada.Origen.Trim(), "Recibos de Nómina".Trim()))
							reportInfo = m_ReportBAL.GetReport(ReportNameRecibo);
						else
							reportInfo = m_ReportBAL.GetReport(ReportNameComprobante);

						if (reportInfo == null)
							throw new Exception("No se ha encontrado el reporte.");

						ArrayList Parameters = new ArrayList();
						string IdsSelected = string.Empty;

						for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
						{
							gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
							if (string.IsNullOrEmpty(IdsSelected))
								IdsSelected = gMaestraSelecionada.ID.ToString();
							else
								IdsSelected = string.Format("{0},{1}", IdsSelected, gMaestraSelecionada.ID);
						}

						Parameters.Add(IdsSelected);
                        CLS_Report report = new CLS_Report() { connectionString = GLOBAL.CONFIG.SystemConnectionString };
						report.PerformReport(reportInfo.Id, Parameters, 0);

						TempGridCheckMarkSelection.ClearSelection();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally
				{
					bEnableEvents = true;
					this.Cursor = Cursors.Default;
				}
			}
		}
		
        /// <summary>
        /// The save dialog only picks a folder; its file name is discarded and each file is named
        /// by GetMaestraOutputFileName. Cancelling the dialog leaves the path empty, and nothing is
        /// written.
        /// </summary>
        private void DownloadXMLbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

            if (bEnableEvents)
            {
                bEnableEvents = false;
                this.Cursor = Cursors.WaitCursor;
                string UUIDsInvalidos = "";

                try
                {
                    CLS_gMaestraSAT_BAL _gMaestraBAL = new CLS_gMaestraSAT_BAL();

                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        string selectedPath = "";
                        SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                        saveFileDialog1.FileName = "Save Here";
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            selectedPath = Path.GetDirectoryName(saveFileDialog1.FileName);
                        }

                        if (!string.IsNullOrEmpty(selectedPath))
                        {
                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                var gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
                                if (gMaestraSelecionada != null)
                                {
									try
									{
                                        // A failing row sets the error text and the loop continues
                                        // with the next row. If the text is not empty after the
                                        // loop, it is thrown in place of the success message.
                                        gMaestraSelecionada.XML = m_gMaestraBAL.GetXML(gMaestraSelecionada.ID);

                                        XmlDocument xmlDoc = new XmlDocument();
                                        string xmlFormateado;

                                        xmlFormateado = gMaestraSelecionada.XML.Trim();
                                        // Removes the whitespace between tags, so a newline and
                                        // indent between <a> and <b> is written as <a><b>. Text
                                        // inside elements is kept.
                                        xmlFormateado = Regex.Replace(xmlFormateado, @">\s+<", @"><");

                                        StreamWriter writer = new StreamWriter(Path.Combine(selectedPath, string.Format("{0}.xml", m_gMaestraBAL.GetMaestraOutputFileName (gMaestraSelecionada, OutputNameFormat))));

                                        writer.Write(xmlFormateado);
                                        writer.Close();

                                        // Each successful download is logged, with serie and folio
                                        // as the name.
                                        CLS_Bitacora_BAL.pushBitacoraSAT("Descargas de XML", string.Format("{0}-{1}.xml", gMaestraSelecionada.Serie, gMaestraSelecionada.Folio), "", 0,
                                                "Descarga OK", gMaestraSelecionada.Origen, "");
                                    }
									catch (Exception x)
									{
                                        UUIDsInvalidos = string.Format("La factura con UUID [{0}] no contiene XML. Algunas veces el SAT no devuelve el XML de las facturas. Favor de revisar en el portal de contribuyente del SAT. {1}", gMaestraSelecionada.uuid, x.Message);
									}

								}
                            }

                            if (!string.IsNullOrEmpty(UUIDsInvalidos))
                            {
                                throw new Exception(UUIDsInvalidos);
                            }
                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);

                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Uses the same folder-picking dialog as the XML download. The wait form's progress reads
        /// 3 de 10 for the third of ten rows.
        /// </summary>
        private void DownLoadPDFbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (bEnableEvents)
            {
                bEnableEvents = false;
                Cursor.Current=Cursors.WaitCursor;

                try
                {
                    string UUIDsInaccesibles = "";

                    if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
                    {
                        string selectedPath = "";
                        SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                        saveFileDialog1.FileName = "Save Here";                        
                        if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            selectedPath = Path.GetDirectoryName(saveFileDialog1.FileName);
                        }

                        if (!String.IsNullOrEmpty(selectedPath))
                        {
                            if (!splashScreenManager1.IsSplashFormVisible)
                            {
                                splashScreenManager1.ShowWaitForm();
                                splashScreenManager1.SetWaitFormCaption("Exportando PDF");
                                splashScreenManager1.SetWaitFormDescription($@"...");
                            }

                            CLS_gMaestraSAT_BAL _gMaestraBAL = new CLS_gMaestraSAT_BAL();

                            for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
                            {
                                splashScreenManager1.SetWaitFormDescription($@"{i+1} de {TempGridCheckMarkSelection.SelectedCount}");

                                var gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
                                var fileName = $"{m_gMaestraBAL.GetMaestraOutputFileName (gMaestraSelecionada, OutputNameFormat)}.PDF";
                                var pdfFile = Path.Combine(selectedPath, fileName);

                                // With a stored PDF attachment, the bytes are written directly.
                                // Otherwise the voucher or receipt report is rendered to PDF for
                                // this row's ID. If the attachment lookup returns nothing usable,
                                // no file is written for that row.
                                if (gMaestraSelecionada.IdPDF > 0)
                                {
                                    CLS_FileAttachInfo docFileLocal = new CLS_FileAttachInfo();
                                    
                                    docFileLocal = new CLS_FileAttach().GetFileAttach(gMaestraSelecionada.IdPDF, true);

                                    if (docFileLocal != null && docFileLocal.Id > 0)
                                    {
                                        CLS_FileAccess.WriteFile(pdfFile, docFileLocal.FileData);
                                        LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL.PushBitacora("Descargas de PDF",$"{gMaestraSelecionada.Serie}{gMaestraSelecionada.Folio}.xml", "", 0, "Descarga OK", gMaestraSelecionada.TipoComprobante );

                                    }
                                }
                                else
                                {
                                    CLS_ReportBAL reportBal = new CLS_ReportBAL();
                                    CLS_ReportInfo reportInfo = string.Compare(gMaestraSelecionada.Origen, "Recibos de Nómina") == 0 ? reportBal.GetReport(ReportNameRecibo) : reportBal.GetReport(ReportNameComprobante);

                                    // A missing report stops the remaining rows; the finally block
                                    // still closes the wait form.
                                    if (reportInfo == null)
                                        throw new Exception("No se encuentra el reporte");

                                    var pathReport = reportBal.GetRPTFilePath(Path.Combine(Environment.CurrentDirectory, "RPT"), reportInfo.Id);
                                    var param1 = new Hashtable();
                                    param1.Add("@gMaestraIds", gMaestraSelecionada.ID.ToString());

                                    using (ReportDocument rd = CLS_Report.LoadRPT(pathReport, param1))
                                    {
                                        rd.ExportToDisk(ExportFormatType.PortableDocFormat, pdfFile);
                                    }
                                }
                            }

                            if (splashScreenManager1.IsSplashFormVisible)
                            {
                                splashScreenManager1.CloseWaitForm();
                            }

                            if (!String.IsNullOrEmpty(UUIDsInaccesibles))
                            {
                                throw new Exception(UUIDsInaccesibles);
                            }

                            MessageBox.Show("Archivos descargados correctamente.", "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + "\n" + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                finally
                {
                    bEnableEvents = true;
                    this.Cursor = Cursors.Default;
                    if (splashScreenManager1.IsSplashFormVisible)
                    {
                        splashScreenManager1.CloseWaitForm();
                    }
                }
            }
        }
		
		/// <summary>
		/// Expande todos los Grupos del Data Grid
		/// </summary>
		private void ExpandbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ImportGrid1View.ExpandAllGroups();
		}

		/// <summary>
		/// Colapza todos los Grupos del Data Grid
		/// </summary>
		private void ColapsebarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ImportGrid1View.CollapseAllGroups();
		}

		/// <summary>
		/// Muestra o Esconde los Filtros del Data Grid
		/// </summary>
		private void FilterbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			ImportGrid1View.OptionsView.ShowAutoFilterRow = !ImportGrid1View.OptionsView.ShowAutoFilterRow;
		}

		/// <summary>
		/// Muestra la barra de busqueda del Data Grid.
		/// </summary>
		private void SearchbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (ImportGrid1View.IsFindPanelVisible)
				ImportGrid1View.HideFindPanel();
			else
				ImportGrid1View.ShowFindPanel();
		}

		/// <summary>
		/// Exporta los datos del Grid a Excel.
		/// </summary>
		private void ExportExcelbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (bEnableEvents)
			{
				bEnableEvents = false;
				try
				{
					CLS_Excel.ExportAndOpenExcelFile(ImportGrid2Control1);
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format("ExportExcelbarButtonItem_ItemClick: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				finally
				{
					bEnableEvents = true;
				}
			}
		}

		/// <summary>
		/// Muestra vista previa al Data Grid.
		/// </summary>
		private void PrintPreviewbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (bEnableEvents)
			{
				bEnableEvents = false;
				try
				{
					ImportGrid1View.ShowPrintPreview();
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format("PrintPreviewbarButtonItem_ItemClick: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				finally
				{
					bEnableEvents = true;
				}
			}
		}

		/// <summary>
		/// Modifica la agrupación del registro seleccionado
		/// </summary>
		private void AgrupacionBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Sends every checked row to the grouping dialog and then calls reloadData so the grid
			// reflects any change. With nothing checked, no dialog opens.
			if (bEnableEvents)
			{
				// The flag is known to be true here, so negating it simply lowers it.
				bEnableEvents = !bEnableEvents;

				this.Cursor = Cursors.WaitCursor;
				try
				{
					if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0)
					{
						List<CLS_gMaestraInfo> gMaestraList = new List<CLS_gMaestraInfo>();
						for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
							gMaestraList.Add(GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i)));
						
						if (gMaestraList.Count > 0)
						{
							using (xANC140010 form = new xANC140010())
							{
								form.gMaestraInfoList = gMaestraList;
								form.ShowDialog();
							}
							reloadData();
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally
				{
					bEnableEvents = true;
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Cambia los documentos seleccionados para un año determinado
		/// </summary>
		private void CambiarañoBarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (bEnableEvents)
			{
				bEnableEvents = !bEnableEvents;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					// The confirmation appears only when rows are checked, because && stops at the
					// first false test.
					if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0 && MessageBox.Show("Confirma que desea mover los registros seleccionados a otro ejercicio?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
					{
						List<CLS_gMaestraInfo> gMaestraList = new List<CLS_gMaestraInfo>();
						for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
							gMaestraList.Add(GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i)));

						if (gMaestraList.Count > 0)
						{
							using (xANC150010 form = new xANC150010())
							{
								form.gMaestraInfoList = gMaestraList;
								form.ShowDialog();
							}
							// Reloads after the dialog closes, keeping the selected month and
							// year.
							reloadData();
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Información", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally
				{
					bEnableEvents = true;
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Muestra o esconde el panel de información del Data Grid
		/// </summary>
		private void ShowInfobarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (ImportGrid1View.OptionsView.ShowPreview)
				ImportGrid1View.OptionsView.ShowPreview = false;
			else
				ImportGrid1View.OptionsView.ShowPreview = true;
		}

		/// <summary>
		/// Cancela los documentos seleccionados
		/// </summary>
		private void CancelarbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (bEnableEvents)
			{
				bEnableEvents = !bEnableEvents;

				this.Cursor = Cursors.WaitCursor;
				try
				{
					// Select-all is refused. Each checked row is marked invalid and cancelled,
					// given the information text Cancelado, saved and logged one at a time.
					if (TempGridCheckMarkSelection != null && TempGridCheckMarkSelection.SelectedCount > 0 && !TempGridCheckMarkSelection.IsSelectedAll)
					{
						CLS_gMaestraSAT_BAL _gMaestraBAL = new CLS_gMaestraSAT_BAL();
						if (MessageBox.Show("Confirma que desea cancelar los documentos seleccionados?", "Información", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
						{
							for (int i = 0; i < TempGridCheckMarkSelection.SelectedCount; i++)
							{
								var gMaestraSelecionada = GetMaestraFromGrid(TempGridCheckMarkSelection.GetSelectedRow(i));
								if (gMaestraSelecionada != null)
								{
									gMaestraSelecionada.IsValid = false;
									gMaestraSelecionada.Cancelado = true;
									gMaestraSelecionada.Informacion = "Cancelado";
									m_gMaestraBAL.Save(gMaestraSelecionada);

									CLS_BitacoraBAL.PushBitacora("Canceladas",
										string.Format("{0}{1}.xml", gMaestraSelecionada.Serie, gMaestraSelecionada.Folio), "", 0,
										"Cancelada OK", gMaestraSelecionada.Origen);
								}
							}

							// The flag is raised briefly so the search click's guard lets it run,
							// then lowered again until finally.
							bEnableEvents = true;
							SearchSimpleButton.PerformClick();
							bEnableEvents = !bEnableEvents;
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Environment.NewLine + ex.StackTrace, "Infromación", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				finally
				{
					bEnableEvents = true;
					this.Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Muestra o esconde los canceladas
		/// </summary>
		private void ShowCancelledbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (bEnableEvents)
			{
				try
				{
					// The search reads the new flag value, so toggling and searching again shows
					// or hides cancelled rows at once.
					m_IsCancelledVisible = !m_IsCancelledVisible;

					ShowCancelledbarButtonItem.Caption = (m_IsCancelledVisible ? "Ocultar" : "Mostrar") + " canceladas";
					SearchSimpleButton.PerformClick();
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format("ShowCancelledbarButtonItem_ItemClick: {0}", ex.Message), "Información", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		private void ImportGrid1View_RowStyle(object sender, RowStyleEventArgs e)
		{
			// Non-negative handles are data rows, so group rows are left alone. The column is
			// found by its field name, Cancelado.
			if (e.RowHandle >= 0 && Convert.ToBoolean(ImportGrid1View.GetRowCellValue(e.RowHandle, ImportGrid1View.Columns["Cancelado"])))
			{
				e.Appearance.BackColor = Color.Salmon;
				e.Appearance.BackColor2 = Color.SeaShell;
			}
		}

		private void PagosGridView_RowStyle(object sender, RowStyleEventArgs e)
		{
			// Detail levels pass their own view as sender, so the cell is read from that view
			// rather than from the pattern view.
			var view = sender as GridView;
			if (e.RowHandle >= 0 && Convert.ToBoolean(view.GetRowCellValue(e.RowHandle, CanceladoPagoGridColumn)))
			{
				e.Appearance.BackColor = Color.Salmon;
				e.Appearance.BackColor2 = Color.SeaShell;
			}
		}

		private void NotasDeCreditoGridView_RowStyle(object sender, RowStyleEventArgs e)
		{
			var view = sender as GridView;
			if (e.RowHandle >= 0 && Convert.ToBoolean(view.GetRowCellValue(e.RowHandle, CanceladoNCGridColumn)))
			{
				e.Appearance.BackColor = Color.Salmon;
				e.Appearance.BackColor2 = Color.SeaShell;
			}
		}

		private void PagosERPGridView_RowStyle(object sender, RowStyleEventArgs e)
		{
			var view = sender as GridView;
			if (e.RowHandle >= 0 && Convert.ToBoolean(view.GetRowCellValue(e.RowHandle, CanceladoGenericoGridColumn)))
			{
				e.Appearance.BackColor = Color.Salmon;
				e.Appearance.BackColor2 = Color.SeaShell;
			}
		}
        
        //Exportar a Espirit
        private void ExportarEspiritbarButtonItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private string BuscaConexionEspirit (int IDproy)
        {
            try
            {
                var objBalLc = new CLS_Project();

                CLS_LicenseServiceProxy ListLicenceProxy;
                ListLicenceProxy = new CLS_LicenseServiceProxy();
                ListLicenceProxy.LicenseServiceActive();

                
                CLS_ProjectInfo Proyecto = new CLS_ProjectInfo();
                Proyecto = ListLicenceProxy.GetProject(IDproy);

                if (Proyecto != null)
                {
                    var Config = new CLS_Config99();

                    return objBalLc.GetConnectionStringsObject(Proyecto).SystemConnectionString;

                }
                return "";
            }
            catch (Exception ex)
            { 
            throw new Exception(ex.Message);
            }
            
        }

        private bool VerificaConexionEspirit (string StringConexionEspirit)
        {
            CLS_ExportarEspirit_BAL BalEspirit = new CLS_ExportarEspirit_BAL();
            return (BalEspirit.VerificaConexionEspirit(StringConexionEspirit));
        }
        private bool CompruebaBaseVaciaEspirit (string StringConexionEspirit)
        {
            CLS_ExportarEspirit_BAL BalEspirit = new CLS_ExportarEspirit_BAL();
            return (BalEspirit.CompruebaBaseVaciaEspirit(StringConexionEspirit));
        }
        /// <summary>
        /// Reads the general configuration through the Guardata-side data access for either
        /// satellite. When files are not imported from local resources, the four actions that read
        /// XML or PDF data are disabled. A null configuration leaves them enabled.
        /// </summary>
        private void ActDesButton()
        {
			var objBal = new CLS_GeneralConfigBAL();
            var generalConfig = objBal.GetGeneralConfig();

            if (generalConfig != null)
            {
				var importSource = generalConfig.ImportSource;
                if (generalConfig.ImportSource != ImportSource.LocalResources)
                {

                    VerXMLbarButtonItem.Enabled = false;
                    DownLoadPDFbarButtonItem.Enabled = false;
                    DownloadXMLbarButtonItem.Enabled = false;
                    VerPrintFormatBarButtonItem.Enabled = false;
                    
                }

            }
        }
        
        #endregion

        #region methods

        /// <summary>
        /// Rebuilds a master info object from a grid row, which is a DataRowView because the grid
        /// is bound to a DataTable. The ID comes from the first column, and each field is then read
        /// from the row found by that ID. A missing column, a DBNull in a cast field or an
        /// unparsable number throws, and the exception is rethrown with its message only.
        /// </summary>
        private CLS_gMaestraInfo GetMaestraFromGrid(object RowObject)
		{
			try
			{
				CLS_gMaestraInfo gMaestraSelecionada = new CLS_gMaestraInfo();
				DataRowView drv = (System.Data.DataRowView)RowObject;
				gMaestraSelecionada.ID = Convert.ToInt32(drv.Row.ItemArray[0].ToString());

				DateTime dtValue;
				string filter = string.Format("ID={0}", gMaestraSelecionada.ID);
				gMaestraSelecionada.uuid = drv.Row.Table.Select(filter)[0]["UUID"].ToString();
				gMaestraSelecionada.Serie = drv.Row.Table.Select(filter)[0]["Serie"].ToString();
				gMaestraSelecionada.Folio = drv.Row.Table.Select(filter)[0]["Folio"].ToString();
				gMaestraSelecionada.RFCEmisor = drv.Row.Table.Select(filter)[0]["RFCEmisor"].ToString();
				gMaestraSelecionada.RazonSocialEmisor = drv.Row.Table.Select(filter)[0]["RazonSocialEmisor"].ToString();
				gMaestraSelecionada.RFCReceptor = drv.Row.Table.Select(filter)[0]["RFCReceptor"].ToString();
				gMaestraSelecionada.RazonSocialReceptor = drv.Row.Table.Select(filter)[0]["RazonSocialReceptor"].ToString();
				gMaestraSelecionada.Origen = drv.Row.Table.Select(filter)[0]["Origen"].ToString();
				gMaestraSelecionada.TipoComprobante = drv.Row.Table.Select(filter)[0]["TipoComprobante"].ToString();
				// These direct casts require the columns to hold DateTime and double values.
				gMaestraSelecionada.FechaFacturacion = (DateTime)drv.Row.Table.Select(filter)[0]["FechaFacturacion"];
				gMaestraSelecionada.FechaTimbrado = (DateTime)drv.Row.Table.Select(filter)[0]["FechaTimbrado"];
				gMaestraSelecionada.FormaDePago = drv.Row.Table.Select(filter)[0]["FormaDePago"].ToString();
				gMaestraSelecionada.MetodoDePago = drv.Row.Table.Select(filter)[0]["MetodoDePago"].ToString();
				gMaestraSelecionada.Moneda = drv.Row.Table.Select(filter)[0]["Moneda"].ToString();
				gMaestraSelecionada.TipoDeCambio = (double)drv.Row.Table.Select(filter)[0]["TipoCambio"];
				gMaestraSelecionada.Subtotal = (double)drv.Row.Table.Select(filter)[0]["Subtotal"];
				gMaestraSelecionada.Iva = (double)drv.Row.Table.Select(filter)[0]["Iva"];
				gMaestraSelecionada.Total = (double)drv.Row.Table.Select(filter)[0]["Total"];
				gMaestraSelecionada.Año = Convert.ToInt32(drv.Row.Table.Select(filter)[0]["Anio"].ToString());
				gMaestraSelecionada.Mes = drv.Row.Table.Select(filter)[0]["Mes"].ToString();
				// An unparsable payment date leaves DateTime.MinValue.
				DateTime.TryParse(Convert.ToString(drv.Row.Table.Select(filter)[0]["FechaPago"]), out dtValue);
				gMaestraSelecionada.FechaPago = dtValue;
				gMaestraSelecionada.ClaveNomina = drv.Row.Table.Select(filter)[0]["ClaveNomina"].ToString();
				gMaestraSelecionada.TipoNomina = drv.Row.Table.Select(filter)[0]["TipoNomina"].ToString();
				gMaestraSelecionada.PeriodicidadPago = drv.Row.Table.Select(filter)[0]["PeriodicidadPago"].ToString();
				gMaestraSelecionada.VersionCFDI = drv.Row.Table.Select(filter)[0]["Version"].ToString();
				gMaestraSelecionada.AgrupacionId = Convert.ToInt32(drv.Row.Table.Select(filter)[0]["AgrupacionId"].ToString());
				string cancelado = drv.Row.Table.Select(filter)[0]["Cancelado"].ToString();
				// Only the text 1 maps to true; any other value gives false.
				gMaestraSelecionada.Cancelado = cancelado == "1" ? true : false;
				gMaestraSelecionada.Descuento = (double)drv.Row.Table.Select(filter)[0]["Descuento"];
				gMaestraSelecionada.IdPDF = Convert.ToInt32(drv.Row.Table.Select(filter)[0]["IdPDF"].ToString());
				gMaestraSelecionada.ISHImporte = (double)drv.Row.Table.Select(filter)[0]["ISHImporte"];
				gMaestraSelecionada.ISHPorcentaje = (double)drv.Row.Table.Select(filter)[0]["ISHPorcentaje"];
				string isValid = drv.Row.Table.Select(filter)[0]["IsValid"].ToString();
				gMaestraSelecionada.IsValid = isValid == "1" ? true : false;
				return gMaestraSelecionada;
			}
			catch (Exception x)
			{
				throw new Exception(x.Message);
			}
		}

		/// <summary>
		/// Opens its own connection because a SQL Server local temporary table exists only in the
		/// session that created it. The UUIDs are bulk-inserted there, and the credit-note query
		/// runs on that same connection. With no UUIDs, no table is created and an empty name is
		/// passed. The connection is closed in finally, and errors get the method name as a prefix.
		/// </summary>
		private DataTable getNotasCredito(int anio, int mes, DataTable dtUUIDS, CLS_gMaestraInfo.FieldNames FieldsgMaestra, CLS_gComprobanteInfo.FieldNames FieldsgComprobante)
		{
			SqlConnection conn2 = new SqlConnection(GLOBAL.CONFIG.CONN_STRING_BOOK);
			conn2.Open();
			try
			{
				CLS_UtilImport util = new CLS_UtilImport();

				string[] fieldsDefinitionUUIDS = new string[] { string.Format("{0} NVARCHAR(50)", FieldsComprobante.UUID) };
				string query = string.Empty;

				if (dtUUIDS.Rows.Count > 0)
				{
					util.CreateTableTemp(dtUUIDS.TableName, fieldsDefinitionUUIDS, ref conn2);
					util.InsertDataTable(dtUUIDS, ref conn2);
					query = dtUUIDS.TableName;
				}

				return m_gMaestraBAL.GetNCDtByUUIDs2(anio, mes, query, FieldsgMaestra, FieldsgComprobante, ref conn2);
			}
			catch (Exception x)
			{
				throw new Exception(string.Format("getNotasCredito: {0}", x.Message));
			}
			finally
			{
				conn2.Close();
			}
		}

		/// <summary>
		/// Creates and fills the temporary UUID table even when it is empty, then queries the
		/// complements joined to it on the same connection. See getNotasCredito for why the
		/// connection is shared.
		/// </summary>
		private DataTable getPagos(DataTable dtUUIDS, CLS_gMaestraInfo.FieldNames FieldsgMaestra, CLS_Pago.FieldNames FieldsPago, CLS_DoctoRelacionado.FieldNames FieldsDocto, CLS_ComplementosPagosBAL _PagosBAL)
		{
			SqlConnection conn2 = new SqlConnection(GLOBAL.CONFIG.CONN_STRING_BOOK);
			conn2.Open();
			try
			{
				
				CLS_UtilImport util = new CLS_UtilImport();

				string[] fieldsDefinitionUUIDS = new string[] { string.Format("{0} NVARCHAR(50)", FieldsComprobante.UUID) };

				util.CreateTableTemp(dtUUIDS.TableName, fieldsDefinitionUUIDS, ref conn2);
				util.InsertDataTable(dtUUIDS, ref conn2);

				return PagosBAL.GetPagosDtByUUIDs2(FieldsgMaestra, FieldsPago, FieldsDocto, dtUUIDS.TableName, ref conn2);
			}
			catch (Exception x)
			{
				throw new Exception(string.Format("getPagos: {0}", x.Message));
			}
			finally
			{
				conn2.Close();
			}

		}

		#endregion

	}
}
