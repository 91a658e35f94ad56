/*
 * Reads invoice header records from a master table, either as per-document tax totals or as entity
 * objects filtered by stamping date or by month and year. Each method asks a CLS_MAESTRA built on
 * m_ConnectionString for a physical table name, stores it in the shared HeaderTableName property,
 * builds SQL text and runs it through SqlHelper against ConnectionString. Because HeaderTableName
 * is overwritten on every call, its value reflects whichever method ran last. Row-returning
 * methods map each DataRow through GetEntityObjects, with a FieldNames column map or without one.
 * QuoteOrigenList normalizes the comma-separated origin filter that feeds the IN clauses. Failures
 * are rethrown as a new Exception; only GetTotalImpuestos keeps the original as the inner
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
	public partial class CLS_gMaestraDAL
	{
		/// <summary>
		/// Runs a single batch that stages the documents in the range in #Maestra, fills in four
		/// tax totals from three other tables, drops the documents that have no taxes, and returns
		/// what remains ordered by NUM_DOC.
		/// </summary>
		public DataTable GetTotalImpuestos(DateTime start_date, DateTime end_date)
		{
			DataTable ret = default(DataTable);

			try
			{
				CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = m_ConnectionString };
				// The header table comes from the fixed "gMaestraSAT" name, not from BookName, so
				// this query ignores which book the instance was set up for.
				HeaderTableName = maestra.GetHeaderTableName("gMaestraSAT");

				string Trasladostablename = maestra.GetHeaderTableName("Aud_ImpuestosTraslados");
				string Retenciontablename = maestra.GetHeaderTableName("Aud_ImpuestosRetenciones");
				string ImpuestosLocalestablename = maestra.GetHeaderTableName("ImpuestoLocalesSAT");
				StringBuilder sb = new StringBuilder();

				// Each of the four totals starts at 0 as a float, so a document with no matching
				// tax lines keeps 0 rather than null.
				sb.AppendLine("select NUM_DOC, UUIDSAT as UUID, cast(0 as float) as TotalTraslados, cast(0 as float) as TotalRetenciones, cast(0 as float) as TotalTrasladosLocales, cast(0 as float) as TotalRetencionesLocales");
				sb.AppendLine("INTO #Maestra");
				sb.AppendLine($"from {HeaderTableName} ");
				// Both sides are cast to date, so the range includes both end days whatever the
				// time of stamping; a stamp late on end_date still matches.
				sb.AppendLine($"where NUM_DOC>0 and cast(FechaTimbradoSAT as date) >= '{start_date.ToString("yyyy-MM-dd")}' and cast(FechaTimbradoSAT as date) <= '{end_date.ToString("yyyy-MM-dd")}'");

				// Sums importe for each document, and the join to #Maestra limits the sum to
				// documents in range; two transfer lines of 10 and 6 on one document give 16.
				sb.AppendLine("select IdComprobante, sum(importe) importe");
				sb.AppendLine("into #traslados");
				sb.AppendLine($"from {Trasladostablename} imp inner join #Maestra fact on imp.IdComprobante = fact.NUM_DOC");
				sb.AppendLine("where imp.NUM_DOC > 0");
				sb.AppendLine("group by imp.IdComprobante;");

				sb.AppendLine("select IdComprobante, sum(importe) importe ");
				sb.AppendLine("into #retenciones");
				sb.AppendLine($"from {Retenciontablename} imp inner join #Maestra fact on imp.IdComprobante = fact.NUM_DOC");
				sb.AppendLine("where imp.NUM_DOC > 0");
				sb.AppendLine("group by imp.IdComprobante;");

				// Only documents that appear in #traslados are updated, so the rest keep the 0 set
				// when #Maestra was created.
				sb.AppendLine("update fact set TotalTraslados = imp.importe");
				sb.AppendLine("from #traslados imp inner join #Maestra fact on imp.IdComprobante = fact.NUM_DOC");

				sb.AppendLine("update fact set TotalRetenciones = imp.importe");
				sb.AppendLine("from #retenciones imp inner join #Maestra fact on imp.IdComprobante = fact.NUM_DOC");

				// Local tax totals are copied straight from the local-tax table through
				// IdgMaestra, with no summing.
				sb.AppendLine("update fact set TotalTrasladosLocales = impl.TotaldeTraslados, TotalRetencionesLocales= impl.TotaldeRetenciones");
				sb.AppendLine($"from {ImpuestosLocalestablename} impl inner join #Maestra fact on impl.IdgMaestra = fact.NUM_DOC");

				// isnull treats a null total as 0, so a row is deleted only when all four totals
				// are zero or null.
				sb.AppendLine("delete from #Maestra where isnull(TotalTraslados,0) = 0 and isnull(TotalRetenciones,0) = 0 and isnull(TotalTrasladosLocales,0) = 0 and isnull(TotalRetencionesLocales,0) = 0");

				// The SELECT INTO, UPDATE and DELETE statements return no rows, so this select is
				// the batch's only result set and the one ExecuteDatatable loads.
				sb.AppendLine("select * from #Maestra order by NUM_DOC");

				sb.AppendLine("drop table #Maestra, #traslados, #retenciones");
				ret = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
			}
			catch (Exception ex)
			{
				// Prefixes the method name to the message and keeps the original exception as the
				// inner exception.
				throw new Exception(string.Format("GetTotalImpuestos: {0}", ex.Message), ex);
			}

			return ret;
		}

		/// <summary>
		/// Returns the documents stamped between the two dates, ends included, using FieldName for
		/// every column name. It can optionally filter by origin, and it returns null when the
		/// table name is empty or no rows match.
		/// </summary>
		public List<CLS_gMaestraInfo> GetEntityObjectsbyFechas2(DateTime FechaInicial, DateTime FechaFinal, CLS_gMaestraInfo.FieldNames FieldName, string Origen = "'Clientes','Proveedores','Recibos de Nómina'")
		{
			try
			{
				CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = m_ConnectionString };
				HeaderTableName = maestra.GetHeaderTableName("gMaestraSAT");

				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					StringBuilder sb = new StringBuilder();

					sb.AppendLine($"SELECT {FieldName.ID}, {FieldName.AgrupacionId}, {FieldName.Año}, {FieldName.Cancelado}, {FieldName.CanceladoContabilizado},");
					sb.AppendLine($"{FieldName.ClaveNomina}, {FieldName.FechaFacturacion}, {FieldName.FechaGeneracionPoliza}, {FieldName.FechaPago},");
					sb.AppendLine($"{FieldName.FechaTimbrado}, {FieldName.Folio}, {FieldName.IdPDF}, {FieldName.Informacion}, {FieldName.IsValid},");
					sb.AppendLine($"{FieldName.Iva}, {FieldName.Mes}, {FieldName.Moneda}, {FieldName.Origen}, {FieldName.PeriodicidadPago},");
					sb.AppendLine($"{FieldName.PolizaGenerada}, {FieldName.RazonSocialEmisor}, {FieldName.RazonSocialReceptor}, {FieldName.RFCEmisor}, {FieldName.RFCReceptor},");
					sb.AppendLine($"{FieldName.Serie}, {FieldName.Subtotal}, {FieldName.TipoComprobante}, {FieldName.TipoDeCambio}, {FieldName.TipoNomina},");
					sb.AppendLine($"{FieldName.Total}, {FieldName.uuid},");
					sb.AppendLine($"{FieldName.AcuseCancelado},");
					sb.AppendLine($"{FieldName.Descuento},");
					sb.AppendLine($"{FieldName.ISHPorcentaje},{FieldName.ISHImporte},");
					sb.AppendLine($"{FieldName.VersionCFDI},");
					sb.AppendLine($"{FieldName.FormaDePago},");
					sb.AppendLine($"{FieldName.MetodoDePago},");
					sb.AppendLine($"{FieldName.EstatusSAT},");
					sb.AppendLine($"{FieldName.FechaIniSAT},");
					sb.AppendLine($"{FieldName.FechaUltSAT} ");
					// The origin clause is added only when Origen is non-empty; for example,
					// "Clientes, 'Proveedores'" becomes IN ('Clientes','Proveedores').
					sb.AppendLine($"FROM {HeaderTableName} Maestra WHERE NUM_DOC > 0 AND Cast({FieldName.FechaTimbrado} as Date) >= '{FechaInicial.ToString("yyyy-MM-dd")}' AND Cast({FieldName.FechaTimbrado} as Date) <= '{FechaFinal.ToString("yyyy-MM-dd")}'{(string.IsNullOrEmpty(Origen) ? "" : $" AND ({FieldName.Origen} IN ({QuoteOrigenList(Origen)}))")}");

					DataTable docs = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);

					if (docs != null && docs.Rows.Count > 0)
					{
						List<CLS_gMaestraInfo> List = new List<CLS_gMaestraInfo>();

						foreach (DataRow row in docs.Rows)
						{
							List.Add(GetEntityObjects(row, FieldName));
						}

						// After mapping, the table is emptied and disposed, and a full garbage
						// collection is forced before the list is returned.
						docs.Rows.Clear();
						docs.Columns.Clear();
						docs.Dispose();
						docs = null;
						GC.Collect();
						return List;
					}
				}
			}
			catch (Exception ex)
			{
				// The new exception carries only the message, so the original stack trace and
				// exception type are not passed on.
				throw new Exception(ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Reads every column from the book's table for the stamping-date range. It applies no
		/// origin or permission filter and returns null when nothing matches.
		/// </summary>
		public List<CLS_gMaestraInfo> GetEntityObjectsByFechas(DateTime FechaInicial, DateTime FechaFinal, CLS_gMaestraInfo.FieldNames FieldName)
		{
			try
			{
				CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = m_ConnectionString };
				HeaderTableName = maestra.GetHeaderTableName(BookName);

				// Dates are sent as yyyy/MM/dd text and compared against the date part of the
				// stamping column.
				string StartDate = FechaInicial.ToString("yyyy/MM/dd");
				string EndDate = FechaFinal.ToString("yyyy/MM/dd");

				// BETWEEN includes both ends; SELECT * leaves GetEntityObjects to pick columns
				// through FieldName.
				DataTable docs = SqlHelper.ExecuteDatatable(
					String.Format("SELECT * FROM {0} WHERE CAST({1} AS DATE) BETWEEN '{2}' AND '{3}' AND NUM_DOC > 0"
					, HeaderTableName, FieldName.FechaTimbrado, StartDate, EndDate)
					, ConnectionString);

				if (docs != null && docs.Rows.Count > 0)
				{
					List<CLS_gMaestraInfo> List = new List<CLS_gMaestraInfo>();

					foreach (DataRow row in docs.Rows)
					{
						List.Add(GetEntityObjects(row, FieldName));
					}

					return List;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Month-and-year query with fixed column names. It converts amounts to pesos, limits rows
		/// to the series and branches assigned to the current user, and returns null when nothing
		/// matches.
		/// </summary>
		public List<CLS_gMaestraInfo> GetEntityObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, string Origen = "'Clientes','Proveedores','Recibos de Nómina'")
		{
			try
			{
				CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = m_ConnectionString };

				HeaderTableName = maestra.GetHeaderTableName(m_BookName);

				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// serie covers client and payroll documents and sucursal covers supplier
					// documents. Each is narrowed to the user's assignments only when the scalar
					// check returns 1, which requires the matching dbconf_bloq entry to be active
					// ('A') and the user's initials to have assigned rows.
					string serie = string.Format("Maestra.{0} IN ('Clientes','Recibos de Nómina')", "Origen");
					string sucursal = string.Format("Maestra.{0} = 'Proveedores'", "Origen");

					//Sacar la lista de las series que estan permitidas y concatenarlas en una cadena.
					if (Conversions.ToInteger(SqlHelper.ExecuteScalar(string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_userserie' and Estatus = 'A') and exists(select num_doc from Aud_UserSerie where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", (object)gUsuario.Iniciales?.Replace("'", "''")), CONFIG.SystemConnectionString)) > 0)
						serie = serie + string.Format(" and Maestra.{0} in (select UserSerie.Serie from Aud_UserSerie UserSerie where UserSerie.AsignadoAusuario = '{1}' and UserSerie.num_doc > 0)", (object)"Serie", (object)gUsuario.Iniciales?.Replace("'", "''"));

					//Sacar la lista de las sucursales que estan permitidas y concatenarlas en una cadena.
					if (Conversions.ToInteger(SqlHelper.ExecuteScalar(string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_usersucursal' and Estatus = 'A') and exists(select num_doc from Aud_UserSucursal where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", (object)gUsuario.Iniciales?.Replace("'", "''")), CONFIG.SystemConnectionString)) > 0)
						sucursal = sucursal + string.Format(" and Maestra.{0} in (select UserSucursal.Sucursal from Aud_UserSucursal UserSucursal where UserSucursal.AsignadoAusuario = '{1}' and UserSucursal.num_doc > 0)", (object)"Sucursal", (object)gUsuario.Iniciales?.Replace("'", "''"));

					// The two conditions are ORed. For example, a user with only a series
					// restriction sees client documents from assigned series and all supplier
					// documents.
					string s = string.Format(" AND (({0}) or ({1}))", (object)sucursal, (object)serie);

					// An empty Origen falls back to all three origins, so the IN list is never
					// empty here.
					if (string.IsNullOrEmpty(Origen))
						Origen = "'Clientes','Proveedores','Recibos de Nómina'";

					StringBuilder sb = new StringBuilder();
					sb.AppendLine("SELECT Num_Doc, AgrupacionId, Anio, Cancelado, CanceladoContabilizado,");
					sb.AppendLine("ClaveNomina, FechaFacturacion, FechaGeneracionPoliza, FechaPago,");
					sb.AppendLine("FechaTimbrado, Folio, IdPDF, Informacion, IsValid,");
					// Iva, Subtotal and Total are multiplied by TipoCambio only when the rate is
					// positive and Moneda is neither MXN nor PESOS. For example, 100 with a rate
					// of 17 gives 1700, while a null or zero rate keeps 100. TipoCambio itself is
					// returned unconverted.
					sb.AppendLine("case when isnull(TipoCambio,0)>0 and (Moneda Not in ('MXN')) and (Moneda not in ('PESOS')) then Iva*TipoCambio else Iva end as Iva , Mes, Moneda, Origen, PeriodicidadPago,");
					sb.AppendLine("PolizaGenerada, RazonSocialEmisor, RazonSocialReceptor, RFCEmisor, RFCReceptor,");
					sb.AppendLine("Serie, case when isnull(TipoCambio,0)>0 and (Moneda not in ('MXN')) and (Moneda not in ('PESOS')) then Subtotal*TipoCambio else Subtotal end as Subtotal , TipoComprobante, TipoCambio, TipoNomina,");
					sb.AppendLine("case when isnull(TipoCambio,0)>0 and (Moneda not in ('MXN')) and (Moneda not in ('PESOS')) then Total*TipoCambio else Total end as Total , UUID,");
					sb.AppendLine("AcuseCancelado,");
					sb.AppendLine("Descuento,");
					sb.AppendLine("ISHPorcentaje,");
					sb.AppendLine("ISHImporte,");
					sb.AppendLine("Version,");
					sb.AppendLine("FormaDePago,");
					sb.AppendLine("MetodoDePago");
					sb.AppendLine(",MontoPago");

					// The Xml column is read only on request, which keeps it out of the result
					// otherwise.
					if (IncludeXML)
						sb.AppendLine(",Xml");

					// Apostrophes in Mes are doubled so they stay inside the literal, and Anio is
					// compared as a quoted text value.
					sb.AppendLine($"FROM {HeaderTableName} Maestra WHERE (NUM_DOC > 0) AND (MES = '{Mes?.Replace("'", "''")}') AND (ANIO = '{Anio}') AND (Origen IN ({QuoteOrigenList(Origen)})){s}");

					DataTable docs = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);

					if (docs != null && docs.Rows.Count > 0)
					{
						List<CLS_gMaestraInfo> List = new List<CLS_gMaestraInfo>();

						foreach (DataRow row in docs.Rows)
						{
							// Uses the overload of GetEntityObjects without FieldNames, which
							// matches the literal column names selected above.
							List.Add(GetEntityObjects(row));
						}

						return List;
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}

			return null;
		}

		/// <summary>
		/// Same filtering as the overload without FieldNames, but it takes column names from
		/// FieldName, uses BookName, skips the currency conversion and returns an empty list
		/// instead of null.
		/// </summary>
		public List<CLS_gMaestraInfo> GetEntityObjectsbyMesAño(string Mes, int Anio, bool IncludeXML, CLS_gMaestraInfo.FieldNames FieldName, string Origen = "'Clientes','Proveedores','Recibos de Nómina'")
		{
			try
			{
				CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = m_ConnectionString };

				HeaderTableName = maestra.GetHeaderTableName(BookName);
				string KEY_NOTHING = maestra.GetHeaderTableName("gComprobanteSATENC");
				string KEY_NOTH_SAT = maestra.GetHeaderTableName("gRecibosSAT");
				StringBuilder sb = new StringBuilder();

				if (!string.IsNullOrEmpty(HeaderTableName))
				{
					// The origin column name comes from FieldName, so the permission filter
					// follows the book's own schema.
					string serie = string.Format("Maestra.{0} IN ('Clientes','Recibos de Nómina')", FieldName.Origen);
					string sucursal = string.Format("Maestra.{0} = 'Proveedores'", FieldName.Origen);

					//Sacar la lista de las series que estan permitidas y concatenarlas en una cadena.
					if (Conversions.ToInteger(SqlHelper.ExecuteScalar(string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_userserie' and Estatus = 'A') and exists(select num_doc from Aud_UserSerie where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", (object)gUsuario.Iniciales?.Replace("'", "''")), CONFIG.SystemConnectionString)) > 0)
						serie = serie + string.Format(" and Maestra.{0} in (select UserSerie.Serie from Aud_UserSerie UserSerie where UserSerie.AsignadoAusuario = '{1}' and UserSerie.num_doc > 0)", (object)FieldName.Serie, (object)gUsuario.Iniciales?.Replace("'", "''"));

					//Sacar la lista de las sucursales que estan permitidas y concatenarlas en una cadena.
					if (string.Compare(FieldName.Folio, "FolioSAT", true) != 0)
					if (Conversions.ToInteger(SqlHelper.ExecuteScalar(string.Format("if exists(select cve_bloq from dbconf_bloq where des_bloq = 'aud_usersucursal' and Estatus = 'A') and exists(select num_doc from Aud_UserSucursal where AsignadoAUsuario = '{0}' and num_doc > 0) select 1; else select 0;", (object)gUsuario.Iniciales?.Replace("'", "''")), CONFIG.SystemConnectionString)) > 0)
						sucursal = sucursal + string.Format(" and Maestra.{0} in (select UserSucursal.Sucursal from Aud_UserSucursal UserSucursal where UserSucursal.AsignadoAusuario = '{1}' and UserSucursal.num_doc > 0)", (object)FieldName.Sucursal, (object)gUsuario.Iniciales?.Replace("'", "''"));

					// The branch restriction was looked up only when the Folio column is not named
					// "FolioSAT", compared ignoring case; otherwise sucursal still admits all
					// supplier documents.
					string s = string.Format(" AND (({0}) or ({1}))", (object)sucursal, (object)serie);

					sb.AppendLine($"SELECT {FieldName.ID}, {FieldName.AgrupacionId}, {FieldName.Año}, {FieldName.Cancelado}, {FieldName.CanceladoContabilizado},");
					sb.AppendLine($"{FieldName.ClaveNomina}, {FieldName.FechaFacturacion}, {FieldName.FechaGeneracionPoliza}, {FieldName.FechaPago},");
					sb.AppendLine($"{FieldName.FechaTimbrado}, {FieldName.Folio}, {FieldName.IdPDF}, {FieldName.Informacion}, {FieldName.IsValid},");
					sb.AppendLine($"{FieldName.Iva}, {FieldName.Mes}, {FieldName.Moneda}, {FieldName.Origen}, {FieldName.PeriodicidadPago},");
					sb.AppendLine($"{FieldName.PolizaGenerada}, {FieldName.RazonSocialEmisor}, {FieldName.RazonSocialReceptor}, {FieldName.RFCEmisor}, {FieldName.RFCReceptor},");
					// TipoComprobante is lowercased and aliased back to its own name, so the
					// mapping finds it under the usual column.
					sb.AppendLine($"{FieldName.Serie}, {FieldName.Subtotal}, LOWER({FieldName.TipoComprobante}) AS {FieldName.TipoComprobante}, {FieldName.TipoDeCambio}, {FieldName.TipoNomina},");
					sb.AppendLine($"{FieldName.Total}, {FieldName.uuid},");
					sb.AppendLine($"{FieldName.AcuseCancelado},");
					sb.AppendLine($"{FieldName.Descuento},");
					sb.AppendLine($"{FieldName.ISHPorcentaje},{FieldName.ISHImporte},");
					sb.AppendLine($"{FieldName.VersionCFDI},");
					sb.AppendLine($"{FieldName.FormaDePago},");
					sb.AppendLine($"{FieldName.MetodoDePago}");
					sb.AppendLine($",{FieldName.MontoPago}");

					if (IncludeXML)
						sb.AppendLine($",{FieldName.XML}");

					sb.AppendLine($"FROM {HeaderTableName} Maestra WHERE (NUM_DOC > 0) AND ({FieldName.Año} = '{Anio}') AND ({FieldName.Mes} = '{Mes?.Replace("'", "''")}') AND ({FieldName.Origen} IN ({QuoteOrigenList(Origen)})){s}");

					DataTable docs = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, 900);

					if (docs != null && docs.Rows.Count > 0)
					{
						List<CLS_gMaestraInfo> List = new List<CLS_gMaestraInfo>();

						foreach (DataRow row in docs.Rows)
						{
							// Each row is mapped with the same FieldName that built the column
							// list, so names and columns line up.
							List.Add(GetEntityObjects(row, FieldName));
						}

						return List;
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}

			// Also reached when the table name is empty, so callers of this overload always get a
			// list.
			return new List<CLS_gMaestraInfo>();
		}

		/// <summary>
		/// Splits on commas, trims each item, removes one surrounding pair of quotes, doubles any
		/// apostrophe left inside and wraps the item in quotes. For example, "O'Brien" becomes
		/// 'O''Brien'. Null or empty input is returned unchanged, and a value containing a comma is
		/// split into two items.
		/// </summary>
		private static string QuoteOrigenList(string origen)
		{
			if (string.IsNullOrEmpty(origen))
				return origen;

			return string.Join(",", origen.Split(',')
				.Select(o => o.Trim())
				.Select(o => o.Length >= 2 && o.StartsWith("'") && o.EndsWith("'") ? o.Substring(1, o.Length - 2) : o)
				.Select(o => "'" + o.Replace("'", "''") + "'"));
		}
	}
}
