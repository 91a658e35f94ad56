/*
 * Stores and queries user download requests in the header table of the SolicitudUsuario book,
 * whose physical name the constructor resolves once from the configured or given connection
 * string. Reads build SQL text with values written inline, passing strings through EscapeSql and
 * id lists through ToIdList. Full rows become CLS_SolicitudUsuario_Info objects through
 * GetEntityObject(DataRow), and writes hand field lists to Functions.InsertinBook and
 * UpdateinBook. Delete only negates NUM_DOC, which is why nearly every read filters NUM_DOC > 0,
 * while Purge and the DELETE statements remove rows outright. A static lock serializes most calls
 * across instances, and the two stored-procedure readers need their Create methods to have run
 * first on that database.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.DataLayer;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.Permissions;
using SATProcessCore.Global;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess.CLS_SolicitudUsuario_Info;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
	// The service's Funciones, which AuditaNET.Core's namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones would hide here.
	using Funciones = SATProcessCore.Global.Funciones;

	/// <summary>
	/// Holds one connection string and the header table name derived from it. The Corp readers,
	/// getSolicitudesInfo, UpdateTipoSolicitud and GetRequests instead resolve the table on a
	/// connection string passed in, so they can reach another database that has the same book.
	/// </summary>
	public class CLS_SolicitudUsuario_DAL
	{
		#region [Constructor]
		/// <summary>
		/// An empty or whitespace argument falls back to CONFIG.SystemConnectionString.
		/// ConnectionString is set first because MaestraDal, SQLFunctions and the table lookup all
		/// read it. HeaderTableName is then overwritten with the name SQLFunctions returns for
		/// BookName, replacing the field's initial text.
		/// </summary>
		public CLS_SolicitudUsuario_DAL(string connectionString = "")
		{
			this.ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
			this.MaestraDal = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
			this.SQLFunctions = new CLS_SQLFunctions(this.ConnectionString);
			this.HeaderTableName = this.SQLFunctions.GetHeaderTableName(BookName);
		}
		#endregion
		#region [Propiedades]
		/// <summary>
		/// Static, so every instance in the process shares it: two DAL objects on different
		/// databases still wait on each other, and the static UpdateTipoSolicitud takes the same
		/// lock. GetRequests and the CreateStoredProcedure methods run outside it.
		/// </summary>
		private readonly static object LockObject = new object();
		private CLS_MAESTRA MaestraDal;
		public const string BookName = "SolicitudUsuario";
		private string _ConnectionString;
		public string ConnectionString
		{
			get { return _ConnectionString; }
			set { _ConnectionString = value; }
		}
		private string _ConnectionStringCentral;
		public string ConnectionStringCentral
		{
			get { return _ConnectionStringCentral; }
			set { _ConnectionStringCentral = value; }
		}
		public CLS_SQLFunctions SQLFunctions;
		/// <summary>
		/// Physical table that the inline queries target; the constructor replaces this initial
		/// value. Several readers return null, false or 0, or throw, when it is empty, while the
		/// others build their SQL with it as it is.
		/// </summary>
		public string HeaderTableName = "SolicitudUsuario";
		/// <summary>
		/// Command timeout handed to SqlHelper and, in the stored-procedure readers, to
		/// SqlCommand.CommandTimeout, which counts seconds. Some queries below pass 900 or 1000
		/// directly instead.
		/// </summary>
		private const int TimeOut = 999;
		#endregion
		#region [Metodos]
		/// <summary>
		/// Metodo GetEntityObject()
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public CLS_SolicitudUsuario_Info GetEntityObject(Int32 Id)
		{
			// Looks up by NUM_DOC with no sign filter, so a positive Id finds a live row, and the
			// negated number of a deleted row finds that deleted row (Delete turned 42 into -42).
			// Only the first row is mapped. An empty table name or no match yields null.
			lock (LockObject)
			{
				if (!String.IsNullOrEmpty(HeaderTableName))
				{
					DataTable datos = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id), ConnectionString, TimeOut);
					if (datos != null && datos.Rows.Count > 0) return GetEntityObject(datos.Rows[0]);
				}
				return null;
			}
		}

		/// <summary>
		/// Metodo GetEntityObject()
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public CLS_SolicitudUsuario_Info GetEntityObject(string Id)
		{
			// Matches IdInterno on live rows only (NUM_DOC > 0) and maps the first hit; quotes in
			// Id are doubled by EscapeSql. The catch only rethrows, so errors reach the caller
			// unchanged.
			try
			{
				lock (LockObject)
				{
					if (!String.IsNullOrEmpty(HeaderTableName))
					{
						DataTable datos = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE IdInterno = '{1}' AND NUM_DOC > 0;", HeaderTableName, EscapeSql(Id)), ConnectionString, TimeOut);
						if (datos != null && datos.Rows.Count > 0) return GetEntityObject(datos.Rows[0]);

					}
					return null;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}


		/// <summary>
		/// Metodo GetEntityObject.
		/// </summary>
		/// <param name="Row"></param>
		/// <returns></returns>
		public CLS_SolicitudUsuario_Info GetEntityObject(DataRow row)
		{
			// Every column named below must exist in the row's table, because the indexer throws
			// for an unknown column before the DBNull test is made. Rows from the renamed or
			// CASE-based projections in this class therefore can't be passed here. A DBNull column
			// leaves the property as the new Info object had it.
			if (row != null)
			{
				CLS_SolicitudUsuario_Info Info = new CLS_SolicitudUsuario_Info();
				if (row["NUM_DOC"] != DBNull.Value) Info.Id = Convert.ToInt32(row["NUM_DOC"]);
				if (row["IdInterno"] != DBNull.Value) Info.IdInterno = row["IdInterno"].ToString();
				if (row["Fecha"] != DBNull.Value) Info.Fecha = Convert.ToDateTime(row["Fecha"]);
				// Enum.Parse accepts either a member name or its numeric text, so a stored 1 and
				// the member's name both work. Any other text throws and aborts the whole mapping.
				if (row["TipoComprobante"] != DBNull.Value) Info.TipoComprobante = (Tipo_Comprobante)Enum.Parse(typeof(Tipo_Comprobante), row["TipoComprobante"].ToString());
				if (row["TipoSolicitud"] != DBNull.Value) Info.TipoSolicitud = row["TipoSolicitud"].ToString();
				if (row["FechaInicial"] != DBNull.Value) Info.FechaInicial = Convert.ToDateTime(row["FechaInicial"]);
				if (row["FechaFinal"] != DBNull.Value) Info.FechaFinal = Convert.ToDateTime(row["FechaFinal"]);
				if (row["ModoEnvio"] != DBNull.Value) Info.ModoEnvio = (Modo_Envio)Enum.Parse(typeof(Modo_Envio), row["ModoEnvio"].ToString());
				if (row["TotalComprobantes"] != DBNull.Value) Info.TotalComprobantes = Convert.ToInt32(row["TotalComprobantes"]);
				if (row["EstatusSolicitud"] != DBNull.Value) Info.EstatusSolicitud = (Estatus_Solicitud)Enum.Parse(typeof(Estatus_Solicitud), row["EstatusSolicitud"].ToString());
				if (row["Metadatos"] != DBNull.Value) Info.Metadatos = Convert.ToBoolean(row["Metadatos"]);
				if (row["CFDI"] != DBNull.Value) Info.CFDI = Convert.ToBoolean(row["CFDI"]);
				if (row["CheckMetadatos"] != DBNull.Value) Info.CheckMetadatos = Convert.ToBoolean(row["CheckMetadatos"]);
				if (row["CheckCFDI"] != DBNull.Value) Info.CheckCFDI = Convert.ToBoolean(row["CheckCFDI"]);
				if (row["CheckSolicitudesSAT"] != DBNull.Value) Info.CheckSolicitudesSAT = Convert.ToBoolean(row["CheckSolicitudesSAT"]);
				if (row["PorcentajeDescarga"] != DBNull.Value) Info.PorcentajeDescarga = Convert.ToDouble(row["PorcentajeDescarga"]);
				if (row["Mensaje"] != DBNull.Value) Info.Mensaje = row["Mensaje"].ToString();
				if (row["idProyecto"] != DBNull.Value) Info.IdProject = Convert.ToInt32(row["idProyecto"]);
				if (row["NombreProyecto"] != DBNull.Value) Info.NombreProyecto = row["NombreProyecto"].ToString();
				if (row["TipoRepaso"] != DBNull.Value) Info.TipoRepaso = (Tipo_Repaso)Enum.Parse(typeof(Tipo_Repaso), row["TipoRepaso"].ToString());
				if (row["IdRepaso"] != DBNull.Value) Info.IdRepaso = Convert.ToInt32(row["IdRepaso"]);
				if (row["IsACheck"] != DBNull.Value) Info.IsACheck = Convert.ToBoolean(row["IsACheck"]);
				if (row["IsAHistoric"] != DBNull.Value) Info.IsAHistoric = Convert.ToBoolean(row["IsAHistoric"]);
				if (row["AnalysisID"] != DBNull.Value) Info.AnalysisID = Convert.ToInt32(row["AnalysisID"]);
				if (row["LastStatusUpdate"] != DBNull.Value) Info.LastStatusUpdate = Convert.ToDateTime(row["LastStatusUpdate"]);
				if (row["IsScheduled"] != DBNull.Value) Info.IsScheduled = Convert.ToBoolean(row["IsScheduled"]);
				if (row["IsRescheduled"] != DBNull.Value) Info.IsRescheduled = Convert.ToBoolean(row["IsRescheduled"]);
				if (row["ScheduledDocumentID"] != DBNull.Value) Info.ScheduledDocumentID = Convert.ToInt32(row["ScheduledDocumentID"]);
				if (row["ParentUserRequest"] != DBNull.Value) Info.ParentUserRequest = Convert.ToString(row["ParentUserRequest"]);
				if (row["DownloadedMetadata"] != DBNull.Value) Info.DownloadedMetadata = Convert.ToBoolean(row["DownloadedMetadata"]);
				if (row["ByWebScraping"] != DBNull.Value) Info.ByWebScraping = Convert.ToBoolean(row["ByWebScraping"]);
				if (row["ProcessingStartDate"] != DBNull.Value) Info.ProcessingStartDate = Convert.ToDateTime(row["ProcessingStartDate"]);
				// These four columns are read as integers and cast straight to their enums, so a
				// number with no matching member is still accepted and kept as that raw value.
				if (row["Priority"] != DBNull.Value) Info.Priority = (RequestPriority)Convert.ToInt32(row["Priority"]);
				if (row["InternalStatus"] != DBNull.Value) Info.Status = (InternalStatus)Convert.ToInt32(row["InternalStatus"]);
				if (row["GlobalPercentage"] != DBNull.Value) Info.GlobalPercentage = Convert.ToString(row["GlobalPercentage"]);
				if (row["DownloadMethod"] != DBNull.Value) Info.DownloadMethod = (GlobalEnums.DownloadMethod)Convert.ToInt32(row["DownloadMethod"]);
				if (row["DownloadType"] != DBNull.Value) Info.DownloadType = (GlobalEnums.DownloadType)Convert.ToInt32(row["DownloadType"]);
				return Info;
			}
			else
			{
				throw new ArgumentNullException("El Valor del registro especificado está vacio.");
			}
		}

		/// <summary>
		/// Metodo Insert
		/// </summary>
		/// <param name="solicitudUsuario"></param>
		/// <returns></returns>
		public Int32 Insert(CLS_SolicitudUsuario_Info SolicitudUsuario)
		{
			try
			{
				lock (LockObject)
				{
					// The null check sits inside the try, so the caller receives the plain
					// Exception that the catch below builds from this message.
					if (SolicitudUsuario == null) throw new Exception("El objeto no puede ser nulo");
					// Each entry pairs a column with text and, where one is given, a
					// ModEnums.FieldType that tells the book layer how to read that text. Enums go
					// as their integer value, booleans as True or False from bool.ToString, and
					// dates as DateTime.ToString under the current culture. NombreProyecto is sent
					// as empty text when blank, while ParentUserRequest and GlobalPercentage are
					// trimmed and may stay null.
					var values = new List<CLS_FieldValues>()
					{
						new CLS_FieldValues("IdInterno", SolicitudUsuario.IdInterno),
						new CLS_FieldValues("Fecha", SolicitudUsuario.Fecha.ToString().Trim(), ModEnums.FieldType.DateTime),
						new CLS_FieldValues("TipoComprobante", ((int)SolicitudUsuario.TipoComprobante).ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("TipoSolicitud", SolicitudUsuario.TipoSolicitud),
						new CLS_FieldValues("FechaInicial", SolicitudUsuario.FechaInicial.ToString().Trim(), ModEnums.FieldType.DateTime),
						new CLS_FieldValues("FechaFinal", SolicitudUsuario.FechaFinal.ToString().Trim(), ModEnums.FieldType.DateTime),
						new CLS_FieldValues("ModoEnvio", ((int)SolicitudUsuario.ModoEnvio).ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("TotalComprobantes", (SolicitudUsuario.TotalComprobantes).ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("EstatusSolicitud", ((int)SolicitudUsuario.EstatusSolicitud).ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("Mensaje", SolicitudUsuario.Mensaje),
						new CLS_FieldValues("Metadatos", SolicitudUsuario.Metadatos.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("CFDI", SolicitudUsuario.CFDI.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("CheckMetadatos", SolicitudUsuario.CheckMetadatos.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("CheckCFDI", SolicitudUsuario.CheckCFDI.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("CheckSolicitudesSAT", SolicitudUsuario.CheckSolicitudesSAT.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("PorcentajeDescarga", SolicitudUsuario.PorcentajeDescarga.ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("idProyecto", SolicitudUsuario.IdProject.ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("NombreProyecto",string.IsNullOrWhiteSpace(SolicitudUsuario.NombreProyecto)?"":SolicitudUsuario.NombreProyecto.ToString()),
						new CLS_FieldValues("TipoRepaso", ((int)SolicitudUsuario.TipoRepaso).ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("IdRepaso", SolicitudUsuario.IdRepaso.ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("IsACheck", SolicitudUsuario.IsACheck.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("IsAHistoric", SolicitudUsuario.IsAHistoric.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("AnalysisID", SolicitudUsuario.AnalysisID.ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("IsScheduled", SolicitudUsuario.IsScheduled.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("IsRescheduled", SolicitudUsuario.IsRescheduled.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("ScheduledDocumentID", SolicitudUsuario.ScheduledDocumentID.ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("ParentUserRequest", SolicitudUsuario.ParentUserRequest?.Trim()),
						new CLS_FieldValues("DownloadedMetadata", SolicitudUsuario.DownloadedMetadata.ToString(), ModEnums.FieldType.Bit),
						new CLS_FieldValues("ByWebScraping", SolicitudUsuario.ByWebScraping.ToString(), ModEnums.FieldType.Bit),             
						new CLS_FieldValues("Priority", ((int)SolicitudUsuario.Priority).ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("InternalStatus",((int)SolicitudUsuario.Status).ToString(), ModEnums.FieldType.Int32),
						new CLS_FieldValues("GlobalPercentage",SolicitudUsuario.GlobalPercentage?.Trim()),
						new CLS_FieldValues("DownloadMethod",((int)SolicitudUsuario.DownloadMethod).ToString(),ModEnums.FieldType.Int32),
						new CLS_FieldValues("DownloadType",((int)SolicitudUsuario.DownloadType).ToString(),ModEnums.FieldType.Int32),
					};
					// The two optional dates are added only when set. A property left at
					// DateTime.MinValue produces no field at all rather than a MinValue literal,
					// so the stored column gets whatever the book layer gives an omitted field.
					if (SolicitudUsuario.LastStatusUpdate != DateTime.MinValue)
					{
						values.Add(new CLS_FieldValues("LastStatusUpdate", SolicitudUsuario.LastStatusUpdate.ToString().Trim(), ModEnums.FieldType.DateTime));
					}
					
					if (SolicitudUsuario.ProcessingStartDate != DateTime.MinValue)
					{
						values.Add(new CLS_FieldValues("ProcessingStartDate", SolicitudUsuario.ProcessingStartDate.ToString().Trim(), ModEnums.FieldType.DateTime));
					}
					// Returns InsertinBook's result directly.
					return Functions.InsertinBook(BookName, values, null ,ConnectionString);
				}
			}
			catch (Exception ex)
			{
				// Rewrapping keeps only the message text, so the original exception type and its
				// inner exception are not passed on.
				throw new Exception(ex.Message);
			}
		}

		/// <summary>
		/// Metodo Update
		/// </summary>
		/// <param name="solicitudUsuario"></param>
		/// <returns></returns>
		public Int32 Update(CLS_SolicitudUsuario_Info SolicitudUsuario)
		{
			try
			{
				lock (LockObject)
				{
					if (SolicitudUsuario == null) throw new Exception("El objeto no puede ser nulo");
					// Builds the same field list as Insert, except that a null NombreProyecto
					// stays null here instead of becoming empty text.
					var values = new List<CLS_FieldValues>()
				{
				new CLS_FieldValues("IdInterno", SolicitudUsuario.IdInterno),
				new CLS_FieldValues("Fecha", SolicitudUsuario.Fecha.ToString().Trim(), ModEnums.FieldType.DateTime),
				new CLS_FieldValues("TipoComprobante", ((int)SolicitudUsuario.TipoComprobante).ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("TipoSolicitud", SolicitudUsuario.TipoSolicitud),
				new CLS_FieldValues("FechaInicial", SolicitudUsuario.FechaInicial.ToString().Trim(), ModEnums.FieldType.DateTime),
				new CLS_FieldValues("FechaFinal", SolicitudUsuario.FechaFinal.ToString().Trim(), ModEnums.FieldType.DateTime),
				new CLS_FieldValues("ModoEnvio", ((int)SolicitudUsuario.ModoEnvio).ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("TotalComprobantes", (SolicitudUsuario.TotalComprobantes).ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("EstatusSolicitud", ((int)SolicitudUsuario.EstatusSolicitud).ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("Mensaje", SolicitudUsuario.Mensaje),
				new CLS_FieldValues("Metadatos", SolicitudUsuario.Metadatos.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("CFDI", SolicitudUsuario.CFDI.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("CheckMetadatos", SolicitudUsuario.CheckMetadatos.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("CheckCFDI", SolicitudUsuario.CheckCFDI.ToString(),ModEnums.FieldType.Bit),
				new CLS_FieldValues("CheckSolicitudesSAT", SolicitudUsuario.CheckSolicitudesSAT.ToString(),ModEnums.FieldType.Bit),
				new CLS_FieldValues("PorcentajeDescarga", SolicitudUsuario.PorcentajeDescarga.ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("idProyecto", SolicitudUsuario.IdProject.ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("NombreProyecto",SolicitudUsuario.NombreProyecto?.ToString()),
				new CLS_FieldValues("TipoRepaso", ((int)SolicitudUsuario.TipoRepaso).ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("IdRepaso", SolicitudUsuario.IdRepaso.ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("IsACheck", SolicitudUsuario.IsACheck.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("IsAHistoric", SolicitudUsuario.IsAHistoric.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("AnalysisID", SolicitudUsuario.AnalysisID.ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("IsScheduled", SolicitudUsuario.IsScheduled.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("IsRescheduled", SolicitudUsuario.IsRescheduled.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("ScheduledDocumentID", SolicitudUsuario.ScheduledDocumentID.ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("ParentUserRequest", SolicitudUsuario.ParentUserRequest?.Trim()),
				new CLS_FieldValues("DownloadedMetadata", SolicitudUsuario.DownloadedMetadata.ToString(), ModEnums.FieldType.Bit),
				new CLS_FieldValues("ByWebScraping", SolicitudUsuario.ByWebScraping.ToString(), ModEnums.FieldType.Bit),               
				new CLS_FieldValues("Priority", ((int)SolicitudUsuario.Priority).ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("InternalStatus",((int)SolicitudUsuario.Status).ToString(), ModEnums.FieldType.Int32),
				new CLS_FieldValues("GlobalPercentage",SolicitudUsuario.GlobalPercentage?.Trim()),
				new CLS_FieldValues("DownloadMethod",((int)SolicitudUsuario.DownloadMethod).ToString(),ModEnums.FieldType.Int32),
				new CLS_FieldValues("DownloadType",((int)SolicitudUsuario.DownloadType).ToString(),ModEnums.FieldType.Int32),
				};
					// As in Insert, an unset date is left out, so an update never writes
					// DateTime.MinValue into LastStatusUpdate or ProcessingStartDate.
					if (SolicitudUsuario.LastStatusUpdate != DateTime.MinValue)
					{
						values.Add(new CLS_FieldValues("LastStatusUpdate", SolicitudUsuario.LastStatusUpdate.ToString().Trim(), ModEnums.FieldType.DateTime));
					}
					
					if (SolicitudUsuario.ProcessingStartDate != DateTime.MinValue)
					{
						values.Add(new CLS_FieldValues("ProcessingStartDate", SolicitudUsuario.ProcessingStartDate.ToString().Trim(), ModEnums.FieldType.DateTime));
					}
					// The row is addressed by Id, the NUM_DOC that GetEntityObject reads, widened
					// to long. An Info object that was never loaded from the table carries its
					// default Id into this call.
					int result = Functions.UpdateinBook(BookName, values, null, (long)SolicitudUsuario.Id, ConnectionString);
					return result;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
		}


		/// <summary>
		/// Metodo Delete()
		/// </summary>
		/// <param name="Id"></param>
		/// <returns></returns>
		public Int32 Delete(Int32 Id)
		{
			lock (LockObject)
			{
				// Soft delete: NUM_DOC becomes its negative, so 42 becomes -42. This hides the row
				// from every NUM_DOC > 0 query while keeping its data. Calling again with 42
				// matches nothing, and calling with -42 would flip the row back to 42. The
				// returned value is whatever SqlHelper.ExecuteNonQuery yields, converted to Int32.
				return Convert.ToInt32(SqlHelper.ExecuteNonQuery(String.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString, TimeOut));
			}
		}

		/// <summary>
		/// Metodo Purge
		/// </summary>
		/// <param name="internalId"></param>
		public Int32 Purge(string  internalId)
		{
			lock (LockObject)
			{
				// Hard delete by IdInterno with no NUM_DOC filter, so live and soft-deleted rows
				// with that id go alike. The returned value comes from SqlHelper.ExecuteNonQuery,
				// as in Delete.
				return Convert.ToInt32(SqlHelper.ExecuteNonQuery("DELETE FROM " + HeaderTableName + " WHERE IdInterno = '" + EscapeSql(internalId) + "'; SELECT @@RowCount", ConnectionString, TimeOut));
			}
		}

		/// <summary>
		/// Metodo GetSolicitudes()
		/// </summary>
		/// <returns></returns>
		public DataTable GetSolicitudes()
		{
			try
			{
				lock (LockObject)
				{
					var query = new StringBuilder();
					// Convert.ToInt16 turns the enum into its number, so EstatusSolicitud is
					// compared as an integer. The result is every live row not yet Completado,
					// across all projects.
					query.AppendFormat("SELECT * FROM {0} WHERE {1} > 0 AND {2} <> {3}", HeaderTableName, "NUM_DOC", "EstatusSolicitud", Convert.ToInt16(Estatus_Solicitud.Completado));
					return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudes: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo GetActiveUserRequestOnCentralProject()
		/// </summary>
		/// <param name="filterProjectIDs"></param>
		/// <returns></returns>
		public DataTable GetActiveUserRequestOnCentralProject(string filterProjectIDs)
		{
			try
			{
				lock (LockObject)
				{
					var query = new StringBuilder();
					// Returns a display projection rather than full rows, so this DataTable can't
					// go through GetEntityObject(DataRow). modoenvio is replaced by a label for 0,
					// 1 and 2, and any other value becomes NULL because that CASE has no ELSE.
					query.AppendLine("SELECT NUM_DOC, IdInterno, TipoComprobante, Fecha, FHA_ALTA, FechaInicial, FechaFinal, TotalComprobantes, TipoSolicitud,");
					query.AppendLine("CASE modoenvio");
					query.AppendLine("WHEN 0 THEN 'Manual'");
					query.AppendLine("WHEN 1 THEN 'ServerZero'");
					query.AppendLine("WHEN 2 THEN 'Autom\u00e1tico' END modoenvio,");
					query.AppendLine("PorcentajeDescarga, EstatusSolicitud, Mensaje, idProyecto, NombreProyecto,");
					// tipoejecucion is chosen in order: a historic row wins first, then idrepaso 0
					// with modoenvio above 0 or equal to 0, and only the remaining rows reach the
					// inner CASE. Example: IsAHistoric NULL, idrepaso 5 and tiporepaso 1 give
					// 'Repaso Mensual', while tiporepaso 3 would give NULL.
					query.AppendLine("CASE");
					query.AppendLine("WHEN ISNULL(IsAHistoric, 0) = 1 THEN");
					query.AppendLine("'Solicitud Histórica'");
					query.AppendLine("WHEN idrepaso = 0 AND modoenvio > 0 THEN");
					query.AppendLine("'Tarea Diaria'");
					query.AppendLine("WHEN idrepaso = 0 AND modoenvio = 0 THEN");
					query.AppendLine("'Envío Solicitud'");
					query.AppendLine("ELSE");
					query.AppendLine("    CASE tiporepaso");
					query.AppendLine("    WHEN 0 THEN 'Repaso Semanal'");
					query.AppendLine("");
					query.AppendLine("    WHEN 1 THEN 'Repaso Mensual'");
					query.AppendLine("");
					query.AppendLine("    WHEN 2 THEN 'Repaso Especial' END");
					query.AppendLine("END");
					query.AppendLine("tipoejecucion");
					query.AppendLine($"FROM {HeaderTableName} WHERE NUM_DOC > 0 AND EstatusSolicitud <> {Convert.ToInt16(Estatus_Solicitud.Completado)} ");
					// ToIdList rebuilds the list from integers, so "4, 9" becomes IN (4, 9). A
					// token that isn't a whole number throws before the query runs. An empty or
					// null list leaves IN (), which SQL Server rejects. Either error surfaces with
					// the "GetSolicitudes: " prefix.
					query.AppendLine("AND idProyecto IN (" + ToIdList(filterProjectIDs) + ")");
					return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudes: " + ex.Message);
			}
		}
		/// <summary>
		/// The ConnectionString parameter hides the property, so both the table lookup and the
		/// query run against the database passed in, not this instance's. The result holds live
		/// rows of any status, excluding TipoSolicitud 'Metadatos', each with an extra PROJECT_KEY
		/// column holding ProjectInfo.Key. A null ProjectInfo fails on .Key and is rethrown with
		/// the method-name prefix.
		/// </summary>
		public DataTable GetSolicitudesCorp(Project ProjectInfo, string ConnectionString)
		{
			try
			{
				lock (LockObject)
				{
					// The header table can have a different physical name on the other database,
					// so it is looked up there instead of reusing HeaderTableName.
					var CentralHeaderTableName = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
					var query = new StringBuilder();
					query.AppendLine("DECLARE @PROJECT_KEY VARCHAR(50);");
					query.AppendLine("DECLARE @PROJECT_NAME VARCHAR(150);");
					query.AppendLine("DECLARE @PROJECT_ID INT;");
					query.AppendLine("SET @PROJECT_KEY = '" + EscapeSql(ProjectInfo.Key) + "';");
					query.AppendFormat("SELECT *, @PROJECT_KEY AS PROJECT_KEY FROM {0} WHERE {1} > 0 AND {2} <> 'Metadatos'", CentralHeaderTableName, "NUM_DOC", "TipoSolicitud");
					return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudesCorp: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo GetHistorial()
		/// </summary>
		/// <returns></returns>
		public DataTable GetHistorial()
		{
			try
			{
				lock (LockObject)
				{
					string RazonSocial = String.Empty;
					CLS_CompaniaBAL CompaniaBal = new CLS_CompaniaBAL() { ConnectionString = ConnectionString };
					CLS_CompaniaInfo CompaniaInfo = CompaniaBal.GetCompaniaInfo();
					// The label prefers RazonSocial and falls back to NombreComercial when
					// RazonSocial is null or whitespace; the company record comes from this
					// instance's database.
					if (!string.IsNullOrWhiteSpace(CompaniaInfo.RazonSocial))
					{
						RazonSocial = CompaniaInfo.RazonSocial;
					}
					else
					{
						RazonSocial = CompaniaInfo.NombreComercial;
					}
					var query = new StringBuilder();
					query.AppendLine("DECLARE @PROJECT_NAME NVARCHAR(150); SET @PROJECT_NAME = '" + EscapeSql(RazonSocial) + "';");
					// CONFIG.ProjectCode is written inside quotes into an INT variable, so SQL
					// Server converts it implicitly and the code must be numeric text.
					query.AppendLine("DECLARE @PROJECT_ID INT; SET @PROJECT_ID = '" + CONFIG.ProjectCode + "';");
					// Only live, Completado rows are returned, each carrying PROJECT_NAME and
					// PROJECT_ID columns from the two variables above.
					query.AppendFormat("SELECT *, @PROJECT_NAME AS PROJECT_NAME, @PROJECT_ID AS PROJECT_ID FROM {0} WHERE {1} > 0 AND {2} = {3}", HeaderTableName, "NUM_DOC", "EstatusSolicitud", Convert.ToInt16(Estatus_Solicitud.Completado));
					return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetHistorial: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo GetHistoricalUserRequestsOnCentralProject()
		/// </summary>
		/// <returns></returns>
		public DataTable GetHistoricalUserRequestsOnCentralProject(string filterProjectIDs)
		{
			try
			{
				lock (LockObject)
				{
					var query = new StringBuilder();
					query.AppendLine("SELECT NUM_DOC, IdInterno, TipoComprobante, Fecha, FHA_ALTA, FechaInicial, FechaFinal, TotalComprobantes, TipoSolicitud,");
					query.AppendLine("CASE modoenvio");
					query.AppendLine("WHEN 0 THEN 'Manual'");
					query.AppendLine("WHEN 1 THEN 'ServerZero'");
					query.AppendLine("WHEN 2 THEN 'Autom\u00e1tico' END modoenvio,");
					query.AppendLine("PorcentajeDescarga, EstatusSolicitud, Mensaje, idProyecto, NombreProyecto,");
					query.AppendLine("CASE");
					query.AppendLine("WHEN ISNULL(IsAHistoric, 0) = 1 THEN");
					query.AppendLine("'Solicitud Histórica'");
					query.AppendLine("WHEN idrepaso = 0 AND modoenvio > 0 THEN");
					query.AppendLine("'Tarea Diaria'");
					query.AppendLine("WHEN idrepaso = 0 AND modoenvio = 0 THEN");
					query.AppendLine("'Envío Solicitud'");
					query.AppendLine("ELSE");
					query.AppendLine("    CASE tiporepaso");
					query.AppendLine("    WHEN 0 THEN 'Repaso Semanal'");
					query.AppendLine("");
					query.AppendLine("    WHEN 1 THEN 'Repaso Mensual'");
					query.AppendLine("");
					query.AppendLine("    WHEN 2 THEN 'Repaso Especial' END");
					query.AppendLine("END");
					query.AppendLine("tipoejecucion");
					// Same projection and id filter as GetActiveUserRequestOnCentralProject, but
					// this query keeps only Completado rows. Errors use the "GetHistorial: "
					// prefix.
					query.AppendLine($"FROM {HeaderTableName} WHERE NUM_DOC > 0 AND EstatusSolicitud = {Convert.ToInt16(Estatus_Solicitud.Completado)} ");
					query.AppendLine("AND idProyecto IN (" + ToIdList(filterProjectIDs) + ")");
					return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetHistorial: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo GetHistorialCorp()
		/// </summary>
		/// <param name="ConnectionString"></param>
		/// <returns></returns>
		public DataTable GetHistorialCorp(Project ProjectInfo, string ConnectionString)
		{
			try
			{
				lock (LockObject)
				{
					// Counterpart of GetSolicitudesCorp for completed rows. The table and the
					// query both use the passed connection string, and no TipoSolicitud filter is
					// applied, so 'Metadatos' rows are included.
					var CentralHeaderTableName = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
					var query = new StringBuilder();
					query.AppendLine("DECLARE @PROJECT_KEY VARCHAR(50);");
					query.AppendLine("DECLARE @PROJECT_NAME VARCHAR(150);");
					query.AppendLine("DECLARE @PROJECT_ID INT;");
					query.AppendLine("SET @PROJECT_KEY = '" + EscapeSql(ProjectInfo.Key) + "';");
					query.AppendFormat("SELECT *, @PROJECT_KEY AS PROJECT_KEY FROM {0} WHERE {1} > 0 AND {2} = {3} ", CentralHeaderTableName, "NUM_DOC", "EstatusSolicitud", (Int16)Estatus_Solicitud.Completado);
					return SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetHistorialCorp: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo getSolicitudesInfo()
		/// </summary>
		/// <param name="idGenerico"></param>
		/// <returns></returns>
		public DataTable getSolicitudesInfo(string idGenerico, string ConnectionString)
		{
			DataTable response = null;
			try
			{
				lock (LockObject)
				{
					var CentralHeaderTableName = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
					if (!String.IsNullOrEmpty(CentralHeaderTableName))
					{
						// Returns null, not an empty table, when the book has no header table on
						// that database. The columns are renamed for the caller: IdInterno becomes
						// IdSolicitud, TipoComprobante becomes RFCEmisor and EstatusSolicitud
						// becomes EstatusAuditaNET. Failures keep the original exception as inner.
						response = SqlHelper.ExecuteDatatable(String.Format("select IdInterno as IdSolicitud,Fecha as FechaSolicitud,TipoComprobante as RFCEmisor, FechaInicial,FechaFinal,EstatusSolicitud as EstatusAuditaNET from {0} where NUM_DOC>0 AND IdInterno='{1}'", CentralHeaderTableName, EscapeSql(idGenerico)), ConnectionString, TimeOut);
					}
					return response;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("getSolicitudesInfo:" + ex.Message, ex);
			}
		}

		/// <summary>
		/// Same lookup as GetEntityObject(string) on this instance's table. The only difference is
		/// that failures are wrapped in a prefixed Exception that carries just the message.
		/// </summary>
		public CLS_SolicitudUsuario_Info getSolicitudUsuarioInfobyId(string idGenerico)
		{
			try
			{
				lock (LockObject)
				{
					if (!String.IsNullOrEmpty(HeaderTableName))
					{
						DataTable datos = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE IdInterno = '{1}' and NUM_DOC>0", HeaderTableName, EscapeSql(idGenerico)), ConnectionString, TimeOut);
						if (datos != null && datos.Rows.Count > 0) return GetEntityObject(datos.Rows[0]);
					}
					return null;
				}
			}
			catch (Exception ex)
			{ 
				throw new Exception("getSolicitudUsuarioInfobyId: " + ex.Message); 
			}
		}

		/// <summary>
		/// Metodo GetSolicitudesFaltantes(),
		/// Recupera la cantidad de solicitudes que faltan por realizar sobre un periodo determinado por el año y el mes
		/// </summary>
		/// <param name="anio"></param>
		/// <param name="mes"></param>
		/// <hereditems cref="int"></hereditems>
		public int GetSolicitudesFaltantes(int anio, int mes, int project_id)
		{
			try
			{
				lock (LockObject)
				{
					if (!String.IsNullOrEmpty(HeaderTableName))
					{
						// Counts the project's live requests whose status is none of 2, 1 or 5 and
						// whose start or end date falls in the given year and month. A request
						// running from late month 3 into early month 4 counts for both months. One
						// spanning months 3 to 5 does not count for month 4, since neither end
						// lies in it.
						StringBuilder sqlQuery = new StringBuilder();
						sqlQuery.AppendFormat("select count(*) as SolicitudesFaltantes from {0} ", HeaderTableName);
						sqlQuery.AppendFormat("where NUM_DOC > 0 and IdProyecto = {0}  ", project_id);
						sqlQuery.AppendFormat("and EstatusSolicitud != {0} and EstatusSolicitud != {1} and EstatusSolicitud != {2} ", 2, 1, 5);
						sqlQuery.AppendFormat("and ((year(fechainicial) = {0} and month(fechainicial) = {1}) ", anio, mes);
						sqlQuery.AppendFormat("or (year(fechafinal) = {0} and month(fechafinal) = {1}));", anio, mes);
						// COUNT(*) comes back as a boxed int, which the direct cast unboxes. When
						// the table name is empty the method returns 0 without querying.
						return (int)SqlHelper.ExecuteScalar(sqlQuery.ToString(), ConnectionString, TimeOut);
					}
					return 0;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudesFaltantes: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo ExisteRepasoMensualTerminado()
		/// </summary>
		/// <param name="anio"></param>
		/// <param name="mes"></param>
		/// <param name="project_id"></param>
		/// <returns></returns>
		public bool ExisteRepasoMensualTerminado(int anio,int mes, int project_id)
		{
			try
			{
				lock (LockObject)
				{
					if (!String.IsNullOrEmpty(HeaderTableName))
					{
						// Collects the distinct TipoComprobante values of the project's live rows
						// with TipoRepaso 1 (labelled 'Repaso Mensual' by the CASE expressions in
						// this class) and EstatusSolicitud 2 whose start date lies in the month.
						// Example: three such rows of types 0, 0 and 1 leave two values in #tmp,
						// so the method returns true. Rows of a single type return false.
						StringBuilder sqlQuery = new StringBuilder();
						sqlQuery.AppendFormat("select TipoComprobante into #tmp from {0} ", HeaderTableName);
						sqlQuery.AppendFormat("where NUM_DOC > 0 and IdProyecto = {0} ", project_id);
						sqlQuery.AppendFormat("and TipoRepaso = {0} and EstatusSolicitud = {1} ", 1, 2);
						sqlQuery.AppendFormat("and (year(fechainicial) = {0} and month(fechainicial) = {1}) ", anio, mes);
						// The extra arguments are ignored because this format has no placeholders.
						// The statement ends in a semicolon because the following text is appended
						// directly after it.
						sqlQuery.AppendFormat("group by TipoComprobante;", anio, mes);
						sqlQuery.AppendLine("declare @count int; set @count = 0;");
						sqlQuery.AppendLine("select @count = count(*) from #tmp;");
						sqlQuery.AppendLine("if @count>=2 select cast(1 as bit); else select cast(0 as bit);");
						sqlQuery.AppendLine("drop table #tmp;");
						// The only statement that returns rows is the IF's SELECT of a bit, which
						// ExecuteScalar reads and the cast unboxes to bool. #tmp is dropped within
						// the same batch.
						return (bool)SqlHelper.ExecuteScalar(sqlQuery.ToString(), ConnectionString, TimeOut);
					}
					return false;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudesFaltantes: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo GetImportedMetadata(),
		/// Recupera el conteo de metadatos que fueron cargados al 100%.
		/// </summary>
		/// <param name="FechaInicial"></param>
		/// <param name="FechaFinal"></param>
		/// <param name="TipoComprobante"></param>
		/// <hereditems cref="int"></hereditems>
		public int GetCountImportedMetadata(DateTime FechaInicial, DateTime FechaFinal, int TipoComprobante, bool isAHistoric = false)
		{
			try
			{
				lock (LockObject)
				{
					// Counts UUIDs present both in the company's gMaestraSAT table and in the
					// metadata table for the period. isAHistoric selects the MetadatosHistoricos
					// book instead of gMetadatosSAT. The company RFC comes from this instance's
					// database and is compared with trimmed columns.
					CLS_MAESTRA maestraDal = new CLS_MAESTRA() { ConnectionString = ConnectionString };
					CLS_CompaniaInfo CompaniaInfo = new CLS_CompaniaBAL { ConnectionString = ConnectionString }.GetCompaniaInfo();
					string metadataTableName = isAHistoric ? maestraDal.GetHeaderTableName("MetadatosHistoricos") : maestraDal.GetHeaderTableName("gMetadatosSAT");
					string auditanetHeaderTable = maestraDal.GetHeaderTableName("gMaestraSAT");
					string rfc = EscapeSql(CompaniaInfo.Rfc);
					var query = new StringBuilder();
					// Dropping leftovers first keeps SELECT INTO from failing when a temp table of
					// the same name is still present in the session.
					query.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#METADATA')) IS NOT NULL");
					query.AppendLine("DROP TABLE #METADATA");
					query.AppendLine("IF(OBJECT_ID('TEMPDB.DBO.#GMASTER')) IS NOT NULL");
					query.AppendLine("    DROP TABLE #GMASTER");
					query.AppendLine("");
					// The :s format writes sortable text such as yyyy-MM-ddTHH:mm:ss, and BETWEEN
					// includes both ends. A FechaFinal at midnight therefore leaves out the rest
					// of that last day.
					query.AppendLine(string.Format(@"SELECT UUIDSAT INTO #GMASTER FROM {2} WHERE FECHAFACTURACIONSAT BETWEEN '{0:s}' AND '{1:s}'", FechaInicial, FechaFinal, auditanetHeaderTable));
					// TipoComprobante 0 keeps documents the company issued. 1 keeps documents it
					// received from another issuer, so a self-issued document counts only under 0.
					// Any other value throws, and the catch rewraps it with the method-name
					// prefix.
					switch (TipoComprobante)
					{
						case 0:
							query.AppendLine("AND LTRIM(RTRIM(RFCEmisorSAT)) = '" + rfc + "' ");
							break;
						case 1:
							query.AppendLine("AND LTRIM(RTRIM(RFCReceptorSAT)) = '" + rfc + "' ");
							query.AppendLine("AND LTRIM(RTRIM(RFCEmisorSAT)) <> '" + rfc + "'");
							break;
						default:
							throw new Exception("Tipo de comprobante no valido.");
					}
					// Only UUID values exactly 36 characters long are kept from the master table.
					query.AppendLine("AND LEN(UUIDSAT) = 36");
					query.AppendLine("AND NUM_DOC > 0");
					query.AppendLine("");
					query.AppendLine(string.Format(@"SELECT UUID INTO #METADATA FROM {0} GM WHERE FECHAEMISION BETWEEN '{1:s}' AND '{2:s}'", metadataTableName, FechaInicial, FechaFinal));
					// The metadata side repeats the same role filter on its own column names, so
					// both sets describe the same documents.
					switch (TipoComprobante)
					{
						case 0:
							query.AppendLine("AND LTRIM(RTRIM(RFCEmisor)) = '" + rfc + "' ");
							break;
						case 1:
							query.AppendLine("AND LTRIM(RTRIM(RFCReceptor)) = '" + rfc + "' ");
							query.AppendLine("AND LTRIM(RTRIM(RFCEmisor)) <> '" + rfc + "'");
							break;
						default:
							throw new Exception("Tipo de comprobante no valido.");
					}
					query.AppendLine("AND NUM_DOC > 0");
					query.AppendLine("");
					// The count follows the join, so duplicates multiply: a UUID twice in
					// #METADATA and once in #GMASTER adds 2. COLLATE DATABASE_DEFAULT puts both
					// sides on one collation, so columns copied from tables with different
					// collations can still be compared.
					query.AppendLine("SELECT COUNT(1) AS REGISTROS FROM #METADATA");
					query.AppendLine("INNER JOIN #GMASTER");
					query.AppendLine("ON #METADATA.UUID COLLATE DATABASE_DEFAULT = #GMASTER.UUIDSAT COLLATE DATABASE_DEFAULT");
					query.AppendLine("-- SE ELIMINAN LAS TABLAS TEMPORALES");
					query.AppendLine("DROP TABLE #GMASTER");
					query.AppendLine("DROP TABLE #METADATA");
					DataTable temp = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					if (temp != null && temp.Rows.Count > 0)
					{
						// Returns the single REGISTROS value; an empty or null table gives 0.
						return Convert.ToInt32(temp.Rows[0]["REGISTROS"]);
					}
					return 0;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetCountImportedMetadata: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo UpdateTipoSolicitud()
		/// </summary>
		/// <param name="SolicitudInfo"></param>
		/// <returns></returns>
		public static Int32 UpdateTipoSolicitud(CLS_SolicitudInfo SolicitudInfo, string ConnectionString)
		{
			try
			{
				lock (LockObject)
				{
					// Static, so it works from the passed connection string alone, though it still
					// takes the shared lock. It throws when the book has no header table on that
					// database.
					var HeaderTableName = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
					if (string.IsNullOrWhiteSpace(HeaderTableName))
					{
						throw new Exception("No se ha obtenido el book de encabezado");
					}
					// Sets TipoSolicitud to the member name of Tipo_Solicitud.CFDI and
					// TotalComprobantes to NumeroCFDIs on every row with that IdInterno, live or
					// soft-deleted. NumeroCFDIs is written into the SQL as its text form. The
					// method returns 1 however many rows changed, including none.
					SqlHelper.ExecuteNonQuery("UPDATE " + HeaderTableName + " SET TipoSolicitud = " + string.Format(@"'{0}', {1} = {2} WHERE {3} = '{4}'", CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI, "TotalComprobantes", SolicitudInfo.NumeroCFDIs, "IdInterno", EscapeSql(SolicitudInfo.IdSolicitudUsuario)), ConnectionString, TimeOut);
					return 1;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("UpdateTipoSolicitud: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo GetSolicitudUsuarioMetadata()
		/// </summary>
		/// <param name="projectId"></param>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetSolicitudUsuarioMetadata(int projectId, Tipo_Solicitud requestType)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro encabezado");

					// Picks the project's live requests of the given type that still await
					// metadata: Metadatos set, CheckMetadatos not set, InternalStatus
					// ReadyForMetadata, and status not Error, Cancelado, Rescheduled or Aborted.
					// SQL Server converts the 'true' and 'false' strings to bit for these
					// comparisons. The highest Priority comes first, then the newest NUM_DOC.
					var query = new StringBuilder();
					query.AppendLine("SELECT * FROM " + HeaderTableName);
					query.AppendLine("WHERE NUM_DOC > 0");
					// requestType is interpolated as its enum member name, which is the text these
					// comparisons expect in TipoSolicitud.
					query.AppendLine($"AND TipoSolicitud = '{requestType}'");
					query.AppendLine($"AND Metadatos = 'true'");
					query.AppendLine($"AND CheckMetadatos = 'false'");
					query.AppendLine($"AND idProyecto = {projectId}");
					query.AppendLine("AND EstatusSolicitud NOT IN");
					query.Append($"({Convert.ToInt32(Estatus_Solicitud.Error)}, {Convert.ToInt32(Estatus_Solicitud.Cancelado)}, ");
					query.AppendLine($"{Convert.ToInt32(Estatus_Solicitud.Rescheduled)}, {Convert.ToInt32(Estatus_Solicitud.Aborted)})");
					query.AppendLine($"AND InternalStatus = {Convert.ToInt32(InternalStatus.ReadyForMetadata)}");
					query.AppendLine($"ORDER BY Priority DESC, NUM_DOC DESC");
					DataTable dtsolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtsolicitudes.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				// Any failure, including a missing table name, returns null instead of throwing,
				// so callers have to tell null apart from an empty list.
				return null;
			}
		}

		/// <summary>
		/// Metodo GetSolicitudesUsuario()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetSolicitudesUsuario()
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro el encabezado del Book");
					var query = new StringBuilder();
					// Returns every live row of every project, mapped one by one. A single row
					// that fails to map aborts the whole call with the method-name prefix.
					query.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0");
					DataTable dtsolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtsolicitudes.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudesUsuario: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo VerificarExistenciaEnBaseLocal()
		/// </summary>
		/// <param name="SolicitudUsuario"></param>
		/// <returns></returns>
		public bool VerificarExistenciaEnBaseLocal(CLS_SolicitudUsuario_Info SolicitudUsuario)
		{
			try
			{
				lock (LockObject)
				{
					// Looks for an open duplicate: same start and end to the second, same
					// TipoComprobante, TipoSolicitud and project, and a status other than
					// Completado, Error or Rescheduled. TipoComprobante is quoted here, and SQL
					// Server converts it back to a number for the comparison.
					var FechaIni = SolicitudUsuario.FechaInicial;
					var FechaFin = SolicitudUsuario.FechaFinal;
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro encabezado");
					var query = new StringBuilder();
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE NUM_DOC > 0 ");
					query.AppendLine($"AND FechaInicial = '{FechaIni:yyyy-MM-dd HH:mm:ss}' AND  FechaFinal = '{FechaFin:yyyy-MM-dd HH:mm:ss}'");
					query.AppendLine($"AND TipoComprobante = '{(int)SolicitudUsuario.TipoComprobante}'");
					query.AppendLine($"AND TipoSolicitud = '{EscapeSql(SolicitudUsuario.TipoSolicitud)}' AND IdProyecto = {SolicitudUsuario.IdProject}");
					query.AppendLine($"AND EstatusSolicitud NOT IN ({Convert.ToInt32(Estatus_Solicitud.Completado)}, {Convert.ToInt32(Estatus_Solicitud.Error)}, {Convert.ToInt32(Estatus_Solicitud.Rescheduled)})");
					DataTable Dtsolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					// The method also changes the passed object. On a match it copies the first
					// duplicate's status into EstatusSolicitud and writes a message naming that
					// status. With no match it clears Mensaje and leaves the status alone.
					if (Dtsolicitudes.Rows.Count >= 1)
					{
						var Estatus = (Estatus_Solicitud)Convert.ToInt32(Dtsolicitudes.Rows[0]["EstatusSolicitud"].ToString());
						SolicitudUsuario.Mensaje = String.Format("La solicitud ya ha sido realizada y cuenta con el estatus {0}", Estatus);
						SolicitudUsuario.EstatusSolicitud = Estatus;
						return true;
					}
					else
					{
						SolicitudUsuario.Mensaje = string.Empty;
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("VerificarExistenciaEnBaseLocal: " + ex.Message);
			}
		}

		/// <summary>
		/// Metodo GetSolicitudesUsuarioParaConteo()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetSolicitudesUsuarioParaConteo(int projectId)
		{
			List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
			try
			{
				lock (LockObject)
				{
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro encabezado");
					var query = new StringBuilder();
					// Selects the project's live requests where both CFDI and Metadatos are
					// requested and metadata is already checked, but neither CheckCFDI nor
					// CheckSolicitudesSAT is set. Aborted requests are skipped. Failures keep the
					// original exception as inner.
					query.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0");
					query.AppendLine("AND CFDI = 'true'");
					query.AppendLine("AND Metadatos = 'true'");
					query.AppendLine("AND CheckMetadatos = 'true'");
					query.AppendLine("AND CheckCFDI = 'false'");
					query.AppendLine("AND CheckSolicitudesSAT = 'false'");
					query.AppendLine($"AND EstatusSolicitud <> {(Int32)Estatus_Solicitud.Aborted}");
					query.AppendLine($"AND idProyecto = {projectId}");
					DataTable dtsolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtsolicitudes.Rows)
					{
						CLS_SolicitudUsuario_Info Info = GetEntityObject(row);
						ListRows.Add(Info);
					}
					return ListRows;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudesUsuarioParaConteo: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Método GetSolicitudesUsuarioParaPorcentaje()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetSolicitudesUsuarioParaPorcentaje(int IdProject)
		{
			List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
			try
			{
				lock (LockObject)
				{
					if (string.IsNullOrWhiteSpace(HeaderTableName))
						throw new Exception("No se obtuvo el encabezado del book");

					var query = new StringBuilder();
					// Selects the project's live CFDI requests that have passed the metadata and
					// SAT request checks and are Pendiente with InternalStatus ReadyForReview.
					// Unlike the counting query, CheckCFDI is not tested here.
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE idProyecto = {IdProject}");
					query.AppendLine($"AND CFDI = 'true'");
					query.AppendLine($"AND Metadatos = 'true'");
					query.AppendLine($"AND CheckMetadatos = 'true'");
					query.AppendLine($"AND CheckSolicitudesSAT = 'true'");
					query.AppendLine($"AND TipoSolicitud = '{CLS_SolicitudUsuario_Info.Tipo_Solicitud.CFDI}'");
					query.AppendLine($"AND EstatusSolicitud = {(int)Estatus_Solicitud.Pendiente}");
					query.AppendLine($"AND InternalStatus = {(int)InternalStatus.ReadyForReview}");
					query.AppendLine("AND NUM_DOC > 0");
					DataTable dtsolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtsolicitudes.Rows)
					{
						CLS_SolicitudUsuario_Info Info = GetEntityObject(row);
						ListRows.Add(Info);
					}
					return ListRows;
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetSolicitudesUsuarioParaPorcentaje: " + ex.Message, ex);
			}
		}


		/// <summary>
		/// Metodo GetRequests()
		/// </summary>
		/// <returns></returns>
		public DataTable GetRequests(string connectionString)
		{
			try
			{
				// Runs outside the shared lock and uses two databases. The request and
				// SATProcessRequest table names come from connectionString, while the status
				// catalog is read from CONFIG.SystemConnectionString with a timeout of 1000.
				CLS_MAESTRA maestraDal = new CLS_MAESTRA() { ConnectionString = connectionString };
				string UserRequestTable = maestraDal.GetHeaderTableName(BookName);
				string SATProcessRequestTable = maestraDal.GetHeaderTableName("SATProcessRequest");
				CLS_MAESTRA maestraDalLocal = new CLS_MAESTRA() { ConnectionString = CONFIG.SystemConnectionString };
				string EstatusTable = maestraDalLocal.GetHeaderTableName("Estatus");
				DataTable Dtestatus = SqlHelper.ExecuteDatatable("SELECT * FROM " + EstatusTable + " WHERE NUM_DOC > 0", CONFIG.SystemConnectionString, 1000);
				int ContadorForeach = 0;
				StringBuilder query = new StringBuilder();
				query.AppendLine("CREATE TABLE #ESTATUSTEMP (Estatus NVARCHAR(MAX), TEstatus FLOAT)");
				query.AppendLine("");
				query.AppendLine("INSERT INTO #ESTATUSTEMP (Estatus, TEstatus) VALUES ");
				// Copies the catalog into #ESTATUSTEMP as one multi-row VALUES list, with a comma
				// after every row except the last. Catalog rows A/1 and B/2 become ('A', 1), and
				// then ('B', 2). TEstatus is written unquoted, so it must be numeric. An empty
				// catalog leaves nothing after VALUES, and SQL Server accepts at most 1000 rows in
				// one VALUES list.
				foreach (DataRow row in Dtestatus.Rows)
				{
					ContadorForeach++;
					if (ContadorForeach != Dtestatus.Rows.Count)
					{
						query.AppendLine(string.Format("('{0}', {1}),", EscapeSql(row["Estatus"]), row["TEstatus"]));
					}
					else
					{
						query.AppendLine(string.Format("('{0}', {1})", EscapeSql(row["Estatus"]), row["TEstatus"]));
					}
				}
				query.AppendLine("");
				query.AppendLine("SELECT");
				query.AppendLine("  SU.NombreProyecto,");
				query.AppendLine("  SU.IdInterno,");
				query.AppendLine("  SU.FHA_ALTA AS Fecha,");
				query.AppendLine("  SU.FechaInicial AS FechaInicialSU,");
				query.AppendLine("  SU.FechaFinal AS FechaFinalSU,");
				query.AppendLine("  SU.TipoComprobante,");
				query.AppendLine("  SU.TipoRepaso,");
				query.AppendLine("  SU.EstatusSolicitud,");
				query.AppendLine("  SS.IdSolicitud,");
				query.AppendLine("  SS.FechaInicial AS FechaInicialSAT,");
				query.AppendLine("  SS.FechaFinal AS FechaFinalSAT,");
				query.AppendLine("  SS.TipoSolicitud,");
				query.AppendLine("  ES.Estatus,");
				query.AppendLine("CASE SU.modoenvio");
				query.AppendLine("WHEN 0 THEN 'Manual'");
				query.AppendLine("WHEN 1 THEN 'ServerZero'");
				query.AppendLine("WHEN 2 THEN 'Automatico' END ModoEnvio,");
				// Unlike the other projections, this CASE looks only at idrepaso: 0 always gives
				// 'Tarea Diaria', whatever modoenvio and IsAHistoric hold.
				query.AppendLine("CASE SU.idrepaso");
				query.AppendLine("WHEN 0 THEN");
				query.AppendLine("'Tarea Diaria'");
				query.AppendLine("ELSE");
				query.AppendLine("    CASE tiporepaso");
				query.AppendLine("    WHEN 0 THEN 'Repaso Semanal'");
				query.AppendLine("");
				query.AppendLine("    WHEN 1 THEN 'Repaso Mensual'");
				query.AppendLine("");
				query.AppendLine("    WHEN 2 THEN 'Repaso Especial' END");
				query.AppendLine("END AS TipoEjecucion");
				// Both joins are inner, so a request without a SATProcessRequest row, or whose
				// EstatusAuditaNET matches no catalog value, drops out. A request with several SAT
				// rows appears once per row. No NUM_DOC filter applies, so soft-deleted requests
				// take part.
				query.AppendLine("FROM " + UserRequestTable + " AS SU");
				query.AppendLine("INNER JOIN " + SATProcessRequestTable + " AS SS");
				query.AppendLine("ON SU.IdInterno = SS.IdSolicitudUsuario");
				query.AppendLine("INNER JOIN #ESTATUSTEMP AS ES");
				query.AppendLine("ON SS.EstatusAuditaNET = ES.TEstatus");
				query.AppendLine("");
				query.AppendLine("DROP TABLE #ESTATUSTEMP");
				return SqlHelper.ExecuteDatatable(query.ToString(), connectionString, TimeOut);
			}
			catch (Exception ex)
			{
				throw new Exception("GetRequests: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Metodo GetUserRequestByDates()
		/// </summary>
		/// <returns></returns>
		public DataTable GetUserRequestByDates(DateTime StartDate, DateTime EndDate)
		{
			// Starts as an empty table, so both an empty result and any failure return a non-null,
			// empty DataTable; errors are not reported.
			DataTable table = new DataTable();
			try
			{
				lock (LockObject)
				{
					StringBuilder query = new StringBuilder();
					query.AppendLine("SELECT NUM_DOC, IdInterno, TipoComprobante, Fecha, FHA_ALTA, FechaInicial, FechaFinal, TotalComprobantes, TipoSolicitud,");
					query.AppendLine("CASE modoenvio");
					query.AppendLine("WHEN 0 THEN 'Manual'");
					query.AppendLine("WHEN 1 THEN 'ServerZero'");
					query.AppendLine("WHEN 2 THEN 'Automatico' END modoenvio,");
					query.AppendLine("PorcentajeDescarga, EstatusSolicitud, Mensaje, idProyecto, NombreProyecto,");
					// This CASE has no historic branch, so historic rows are labelled by idrepaso
					// and modoenvio like any other.
					query.AppendLine("CASE");
					query.AppendLine("WHEN idrepaso=0 AND modoenvio>0  THEN");
					query.AppendLine("'Tarea Diaria'");
					query.AppendLine("WHEN idrepaso=0 AND modoenvio=0  THEN");
					query.AppendLine("'Envio Solicitud'");
					query.AppendLine("ELSE");
					query.AppendLine("    CASE tiporepaso");
					query.AppendLine("    WHEN 0 THEN 'Repaso Semanal'");
					query.AppendLine("");
					query.AppendLine("    WHEN 1 THEN 'Repaso Mensual'");
					query.AppendLine("");
					query.AppendLine("    WHEN 2 THEN 'Repaso Especial' END");
					query.AppendLine("END");
					query.AppendLine("tipoejecucion");
					query.AppendLine("FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND Fecha");
					// The milliseconds of both bounds are written as .000 and BETWEEN includes
					// them, so a row stamped later within EndDate's last second falls outside.
					// Rows with ESTATUSSOLICITUD 3 are left out.
					query.AppendLine(string.Format("BETWEEN '{0:yyyy-MM-dd HH:mm:ss.000}' AND '{1:yyyy-MM-dd HH:mm:ss.000}' AND ESTATUSSOLICITUD <> 3", StartDate, EndDate));
					DataTable dtsolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					if (dtsolicitudes != null && dtsolicitudes.Rows.Count > 0)
					{
						table = dtsolicitudes;
					}
					return table;
				}
			}
			catch (Exception)
			{
				return table;
			}
		}

		/// <summary>
		/// Metodo GetAllUserRequest()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetAllUserRequest(int projectId = 0, bool includeRescheduled = false)
		{
			List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
			try
			{
				lock (LockObject)
				{
					// The filter is assembled conditionally. Example: projectId 7 with
					// includeRescheduled false gives idProyecto > 0 AND idProyecto = 7 AND
					// EstatusSolicitud NOT IN (Cancelado, Rescheduled), with both statuses as
					// numbers. projectId 0 keeps all projects with a positive id.
					var query = new StringBuilder();
					query.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND");
					query.AppendLine("idProyecto > 0");
					if (projectId > 0)
					{
						query.AppendLine($"AND idProyecto = {projectId}");
					}
					query.AppendLine("AND EstatusSolicitud NOT IN");
					query.AppendLine($"({Convert.ToInt32(Estatus_Solicitud.Cancelado)}");
					if (!includeRescheduled)
					{
						query.AppendLine($", {Convert.ToInt32(Estatus_Solicitud.Rescheduled)}");
					}
					query.Append(")");

					DataTable dtSolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtSolicitudes.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				// Failures are swallowed and the list built so far is returned. That list is empty
				// if the query failed, or partial if a later row failed to map.
				return ListRows;
			}
		}

		/// <summary>
		/// Metodo GetAllUserRequestWithoutCompleted()
		/// </summary>
		/// <param name="projectId"></param>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetAllUserRequestWithoutCompleted(int projectId = 0)
		{
			List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
			try
			{
				lock (LockObject)
				{
					var query = new StringBuilder();
					// Each condition carries its own trailing AND, so the optional project line
					// slots in without breaking the WHERE clause. The result is live CFDI requests
					// already checked against SAT that ended in Error while InternalStatus is
					// ReadyForProcessing. Failures return the list built so far, as in
					// GetAllUserRequest.
					query.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE NUM_DOC > 0 AND");
					query.AppendLine("idProyecto > 0 AND");
					if (projectId > 0)
					{
						query.AppendLine($"idProyecto = {projectId} AND");
					}
					query.AppendLine($"TipoSolicitud = 'CFDI' AND");
					query.AppendLine($"CheckSolicitudesSAT = 1 AND");
					query.AppendLine($"EstatusSolicitud = {Convert.ToInt32(Estatus_Solicitud.Error)} AND");
					query.AppendLine($"InternalStatus = {Convert.ToInt32(InternalStatus.ReadyForProcessing)}");
					DataTable dtSolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtSolicitudes.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				return ListRows;
			}
		}

		/// <summary>
		/// Metodo VerifyIfUserRequestAlreadyExist()
		/// </summary>
		/// <returns></returns>
		public bool VerifyIfUserRequestAlreadyExist(CLS_SolicitudUsuario_Info userRequest)
		{
			try
			{
				lock (LockObject)
				{
					// The format strings fix the time part: FechaInicial is compared at 00:00:00
					// and FechaFinal at 23:59:59 of their days, whatever time the object holds.
					// Every optional condition ends in AND, and the final NUM_DOC > 0 closes the
					// clause. A positive AnalysisID narrows the match to historic rows of that
					// analysis, and a positive IdRepaso narrows it to check rows of that repaso;
					// both can apply together.
					var query = new StringBuilder();
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"FechaInicial = '{userRequest.FechaInicial:yyyy-MM-dd 00:00:00}' AND");
					query.AppendLine($"FechaFinal = '{userRequest.FechaFinal:yyyy-MM-dd 23:59:59}' AND");
					query.AppendLine($"TipoComprobante = {Convert.ToInt32(userRequest.TipoComprobante)} AND");
					query.AppendLine($"EstatusSolicitud <> {(int)Estatus_Solicitud.Completado} AND");
					query.AppendLine($"idProyecto = {userRequest.IdProject} AND");
					if (userRequest.AnalysisID > 0)
					{
						query.AppendLine("IsAHistoric = 1 AND");
						query.AppendLine($"AnalysisID = {userRequest.AnalysisID} AND");
					}
					if (userRequest.IdRepaso > 0)
					{
						query.AppendLine("IsACheck = 1 AND");
						query.AppendLine($"IdRepaso = {userRequest.IdRepaso} AND");
					}
					query.AppendLine("NUM_DOC > 0");
					// Returns true when any matching live, non-completed row exists. A null
					// userRequest fails before the query, and the exception propagates unchanged.
					DataTable dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
					return dt.Rows.Count > 0;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Metodo GetHistoricalUserRequests()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetHistoricalUserRequests(int analysisId, int projectId, int year, int month)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					var query = new StringBuilder();
					// Selects historic rows of one analysis and project whose FechaInicial lies in
					// the given year and month; FechaFinal is not tested.
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"idProyecto = {projectId} AND");
					query.AppendLine("IsAHistoric = 1 AND");
					query.AppendLine($"AnalysisID = {analysisId} AND");
					query.AppendLine($"YEAR(FechaInicial) = {year} AND");
					query.AppendLine($"MONTH(FechaInicial) = {month} AND");
					query.AppendLine($"NUM_DOC > 0");
					DataTable dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
					foreach (DataRow row in dt.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Metodo GetUserRequestByParent()
		/// </summary>
		/// <param name="parentId"></param>
		/// <returns></returns>
		public CLS_SolicitudUsuario_Info GetUserRequestByParent(string parentId)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					var query = new StringBuilder();
					// ISNULL lets rows without a parent take part in the comparison instead of
					// dropping out as NULL. There is no ORDER BY, so when several children share a
					// parent, the row mapped is whichever the server returns first.
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"ISNULL(ParentUserRequest, '') = '{EscapeSql(parentId)}' AND");
					query.AppendLine($"NUM_DOC > 0");
					DataTable dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
					return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método GetUserRequestsBySheduledDocument()
		/// </summary>
		/// <param name="userRequest"></param>
		/// <param name="excludeCurrentRequest"></param>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetUserRequestsBySheduledDocument(CLS_SolicitudUsuario_Info userRequest, bool excludeCurrentRequest)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					var query = new StringBuilder();
					// Returns the live requests of the same scheduled document and project. With
					// excludeCurrentRequest, the passed request itself, matched by IdInterno, is
					// left out. IsScheduled is not tested here, unlike in the overload that takes
					// a document id.
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"ScheduledDocumentID = {userRequest.ScheduledDocumentID} AND");
					if (excludeCurrentRequest)
					{
						query.AppendLine($"IdInterno <> '{EscapeSql(userRequest.IdInterno)}' AND");
					}
					query.AppendLine($"idProyecto = {userRequest.IdProject} AND");
					query.AppendLine($"NUM_DOC > 0");
					DataTable dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
					foreach (DataRow row in dt.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception) 
			{ 
				throw;
			}
		}

		/// <summary>
		/// Método GetRescheduledUserRequests
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetRescheduledUserRequests()
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					var query = new StringBuilder();
					// Returns all live Rescheduled rows across every project.
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"EstatusSolicitud = {(int)Estatus_Solicitud.Rescheduled} AND");
					query.AppendLine($"NUM_DOC > 0");
					DataTable dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
					foreach (DataRow row in dt.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Metodo GetUserRequestsBySheduledDocument()
		/// </summary>
		/// <param name="documentId"></param>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetUserRequestsBySheduledDocument(int documentId, int projectId = 0)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					var query = new StringBuilder();
					// Requires IsScheduled = 1. A projectId of 0 or below skips the project
					// condition, so the same document id returns rows from every project.
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"IsScheduled = 1 AND");
					query.AppendLine($"ScheduledDocumentID = {documentId} AND");
					if (projectId > 0)
					{
						query.AppendLine($"idProyecto = {projectId} AND");
					}
					query.AppendLine($"NUM_DOC > 0");
					DataTable dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
					foreach (DataRow row in dt.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método GetUserRequestsByFilter
		/// </summary>
		/// <param name="scheduledDocumentId"></param>
		/// <param name="invoiceType"></param>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <returns></returns>
		public CLS_SolicitudUsuario_Info GetUserRequestsByFilter(int scheduledDocumentId, Tipo_Comprobante invoiceType, DateTime startDate, DateTime endDate)
		{
			try
			{
				lock (LockObject)
				{
					var query = new StringBuilder();
					// Matches CFDI requests of one scheduled document by type and by exact start
					// and end to the second, with no project condition. Only the first match is
					// mapped, or null is returned when there is none.
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"ScheduledDocumentID = {scheduledDocumentId} AND");
					query.AppendLine($"TipoSolicitud = 'CFDI' AND");
					query.AppendLine($"TipoComprobante = {Convert.ToInt32(invoiceType)} AND");
					query.AppendLine($"FechaInicial = '{startDate:yyyy-MM-dd HH:mm:ss}' AND");
					query.AppendLine($"FechaFinal = '{endDate:yyyy-MM-dd HH:mm:ss}' AND");
					query.AppendLine($"NUM_DOC > 0");
					DataTable dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 900);
					return dt.Rows.Count > 0 ? GetEntityObject(dt.Rows[0]) : null;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método GetUserRequestToValidate()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetUserRequestToValidate(int projectId)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro encabezado");
					var query = new StringBuilder();
					// Picks the project's live CFDI requests waiting for review whose metadata is
					// not yet checked, skipping Error, Cancelado, Rescheduled and Aborted. Results
					// are ordered by highest Priority first, then newest NUM_DOC within equal
					// priority.
					query.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE");
					query.AppendLine($"InternalStatus = {(int)InternalStatus.WaitingForReview} AND");
					query.AppendLine($"TipoSolicitud = 'CFDI' AND");
					query.AppendLine($"CheckMetadatos = 0 AND");
					// Append without a line break keeps the NOT IN list on one line; the closing
					// parenthesis and AND come from the AppendLine that follows.
					query.Append($"EstatusSolicitud NOT IN ");
					query.Append($"({Convert.ToInt32(Estatus_Solicitud.Error)}, {Convert.ToInt32(Estatus_Solicitud.Cancelado)}, ");
					query.AppendLine($"{Convert.ToInt32(Estatus_Solicitud.Rescheduled)}, {Convert.ToInt32(Estatus_Solicitud.Aborted)}) AND");
					query.AppendLine($"idProyecto = {projectId} AND");
					query.AppendLine($"NUM_DOC > 0");
					query.AppendLine($"ORDER BY Priority DESC, NUM_DOC DESC");
					DataTable table = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in table.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método GetCfdiUserRequestsInProcess()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetCfdiUserRequestsInProcess(int projectId = 0)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					if (string.IsNullOrWhiteSpace(HeaderTableName))
						throw new Exception("No se encontro encabezado");
					// Today comes from Funciones.GetDateTimeNow, and the window runs from 00:00:00
					// to 23:59:59 of that day. A Fecha with fractions past 23:59:59 is therefore
					// excluded.
					DateTime Hoy = Funciones.GetDateTimeNow();

					var query = new StringBuilder();
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"Fecha BETWEEN '{Hoy:yyyy-MM-dd 00:00:00}' AND '{Hoy:yyyy-MM-dd 23:59:59}' AND");
					query.AppendLine($"TipoSolicitud = 'CFDI' AND");
					query.AppendLine($"EstatusSolicitud = {Convert.ToInt32(Estatus_Solicitud.Pendiente)} AND");
					// projectId 7 yields idProyecto = 7, while 0 yields idProyecto > 0 and covers
					// every project.
					query.AppendLine($"idProyecto {(projectId > 0 ? $"= {projectId}" : "> 0")} AND");
					query.AppendLine($"NUM_DOC > 0");
					query.AppendLine($"ORDER BY Priority DESC, NUM_DOC DESC");

					DataTable dtSolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtSolicitudes.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método GetCurrentUserRequests()
		/// </summary>
		/// <returns></returns>
		public List<CLS_SolicitudUsuario_Info> GetCurrentUserRequests(int projectId, Tipo_Solicitud requestType = Tipo_Solicitud.CFDI)
		{
			try
			{
				lock (LockObject)
				{
					List<CLS_SolicitudUsuario_Info> ListRows = new List<CLS_SolicitudUsuario_Info>();
					if (string.IsNullOrWhiteSpace(HeaderTableName))
						throw new Exception("No se encontro encabezado");
					DateTime Hoy = Funciones.GetDateTimeNow();

					var query = new StringBuilder();
					query.AppendLine($"SELECT * FROM {HeaderTableName} WHERE");
					query.AppendLine($"Fecha BETWEEN '{Hoy:yyyy-MM-dd 00:00:00}' AND '{Hoy:yyyy-MM-dd 23:59:59}' AND");
					query.AppendLine($"TipoSolicitud = '{requestType}' AND");
					// Uses the same day window and project rule as GetCfdiUserRequestsInProcess,
					// but the request type is a parameter and Completado rows are returned along
					// with Pendiente ones.
					query.AppendLine($"EstatusSolicitud IN ({(int)Estatus_Solicitud.Pendiente}, {(int)Estatus_Solicitud.Completado}) AND");
					query.AppendLine($"idProyecto {(projectId > 0 ? $"= {projectId}" : "> 0")} AND");
					query.AppendLine($"NUM_DOC > 0");
					query.AppendLine($"ORDER BY Priority DESC, NUM_DOC DESC");

					DataTable dtSolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtSolicitudes.Rows)
					{
						ListRows.Add(GetEntityObject(row));
					}
					return ListRows;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método GetUserRequestsBySheduledDocumentId()
		/// </summary>
		/// <param name="SheduledDocumentId"></param>
		/// <returns></returns>
		public DataTable GetUserRequestsBySheduledDocumentId(int SheduledDocumentId)
		{

			try
			{
				lock (LockObject)
				{
					// Calls the stored procedure that
					// CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId installs, so
					// that method must have run on this database first. The id travels as a
					// command parameter rather than SQL text. The using blocks release the
					// adapter, command and connection on every path, and the columns are whatever
					// the procedure selects.
					using (SqlConnection cn = new SqlConnection(ConnectionString))
					{
						cn.Open();
						using (SqlCommand command = new SqlCommand("SP_GetUserRequestsBySheduledDocumentId", cn))
						{
							command.CommandType = CommandType.StoredProcedure;
							command.CommandTimeout = TimeOut;
							command.Parameters.AddWithValue("@SheduledDocumentId", SheduledDocumentId);
							using (SqlDataAdapter da = new SqlDataAdapter(command))
							{
								DataTable dtSolicitudes = new DataTable();
								da.Fill(dtSolicitudes);
								cn.Close();
								return dtSolicitudes;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método GetUserRequestsBySheduledDocumentIdAndIdProject()
		/// </summary>
		/// <param name="SheduledDocumentId"></param>
		/// <param name="IdProject"></param>
		/// <returns></returns>
		public DataTable GetUserRequestsBySheduledDocumentIdAndIdProject(int SheduledDocumentId, int IdProject)
		{

			try
			{
				lock (LockObject)
				{
					// Same pattern with a second parameter; its procedure comes from
					// CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject.
					using (SqlConnection cn = new SqlConnection(ConnectionString))
					{
						cn.Open();
						using (SqlCommand command = new SqlCommand("SP_GetUserRequestsBySheduledDocumentIdAndIdProject", cn))
						{
							command.CommandType = CommandType.StoredProcedure;
							command.CommandTimeout = TimeOut;
							command.Parameters.AddWithValue("@SheduledDocumentId", SheduledDocumentId);
							command.Parameters.AddWithValue("@IdProject", IdProject);
							using (SqlDataAdapter da = new SqlDataAdapter(command))
							{
								DataTable dtSolicitudes = new DataTable();
								da.Fill(dtSolicitudes);
								cn.Close();
								return dtSolicitudes;
							}
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId()
		/// </summary>
		public void CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId()
		{
			try
			{
				// The script is embedded in the SATProcessCore resources. If the procedure is
				// missing, the script runs as it is. If the procedure exists, the script runs only
				// when Funciones.StoredProcedureRequiresUpdate says so, after the keyword swap
				// makes it alter the procedure rather than create it again. This runs outside the
				// shared lock.
				var spQuery = SATProcessCore.Properties.Resources.SP_GetUserRequestsBySheduledDocumentId;
				if (SqlHelper.StoreProcedureExists("SP_GetUserRequestsBySheduledDocumentId", ConnectionString))
				{
					if (Funciones.StoredProcedureRequiresUpdate("SP_GetUserRequestsBySheduledDocumentId", spQuery, ConnectionString))
					{
						// string.Replace is case-sensitive and replaces every occurrence, so the
						// script must spell CREATE PROCEDURE exactly like this for the swap to
						// happen.
						spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
						SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, TimeOut);
					}
				}
				else
				{
					SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentId: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Método CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject()
		/// </summary>
		public void CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject()
		{
			try
			{
				// Same create-or-alter sequence as the method above, for the procedure that also
				// filters by project.
				var spQuery = SATProcessCore.Properties.Resources.SP_GetUserRequestsBySheduledDocumentIdAndIdProject;
				if (SqlHelper.StoreProcedureExists("SP_GetUserRequestsBySheduledDocumentIdAndIdProject", ConnectionString))
				{
					if (Funciones.StoredProcedureRequiresUpdate("SP_GetUserRequestsBySheduledDocumentIdAndIdProject", spQuery, ConnectionString))
					{
						spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
						SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, TimeOut);
					}
				}
				else
				{
					SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, TimeOut);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("CreateStoredProcedure_SP_GetUserRequestsBySheduledDocumentIdAndIdProject: " + ex.Message, ex);
			}
		}

		/// <summary>
		/// Método GetHistoricalRequestsToPurge()
		/// </summary>
		/// <param name="projectId"></param>
		/// <param name="minDate"></param>
		/// <returns></returns>
		public List<string> GetHistoricalRequestsToPurge(int projectId, DateTime minDate)
		{
			try
			{
				lock (LockObject)
				{
					List<string> guids = new List<string>();
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro encabezado");
					var query = new StringBuilder();
					// Returns the IdInterno values of one project's requests dated at or before
					// minDate with EstatusSolicitud 1 or 2, but only those belonging to a
					// scheduling document whose company list holds the same id. The scheduling
					// tables are named literally rather than resolved through the book layer.
					// NUM_DOC is not tested, so soft-deleted requests are included.
					query.AppendLine("SELECT UR.IDINTERNO FROM " + HeaderTableName + " UR INNER JOIN");
					query.AppendLine("SCHEDULINGDOCUMENT SD ON UR.SCHEDULEDDOCUMENTID = SD.NUM_DOC");
					query.AppendLine("INNER JOIN SCHEDULINGCOMPANIES SC ON SC.SchedulingDocumentId = SD.NUM_DOC");
					query.AppendLine($"WHERE UR.Fecha <= '{minDate:yyyy-MM-dd HH:mm:ss}' AND");
					query.AppendLine("UR.EstatusSolicitud IN (1, 2) AND");
					query.AppendLine($"UR.idProyecto = {projectId} AND");
					// projectId is compared with both the request's project and the scheduling
					// company. A request whose document lists that company twice is returned
					// twice.
					query.AppendLine($"SC.CompanyId = {projectId}");
					DataTable dtSolicitudes = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, TimeOut);
					foreach (DataRow row in dtSolicitudes.Rows)
					{
						guids.Add(row["IDINTERNO"].ToString());
					}
					return guids;
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método PurgeHistoricalRequests()
		/// </summary>
		public void PurgeHistoricalRequests(List<string> guidsToPurge)
		{
			try
			{
				lock (LockObject)
				{
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro encabezado");
					var query = new StringBuilder();
					// Hard delete of every row whose IDINTERNO is in the list, whether live or
					// soft-deleted. Example: a and b'c give IN ('a', 'b''c'). The usual input is
					// the result of GetHistoricalRequestsToPurge; a null list throws from Select.
					query.AppendLine("DELETE FROM " + HeaderTableName + " WHERE IDINTERNO IN ('" + string.Join("', '", guidsToPurge.Select(guid => EscapeSql(guid))) + "')");
					SqlHelper.ExecuteNonQuery(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Método DeleteUserRequestsByScheduledDocument()
		/// </summary>
		/// <param name="scheduledDocumentId"></param>
		public int DeleteUserRequestsByScheduledDocument(int scheduledDocumentId)
		{
			try
			{
				lock (LockObject)
				{
					if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No se encontro encabezado");
					var query = new StringBuilder();
					// Hard delete of every row tied to the scheduled document in all projects,
					// soft-deleted ones included. It returns the value SqlHelper.ExecuteNonQuery
					// gives.
					query.AppendLine($"DELETE FROM {HeaderTableName} WHERE ScheduledDocumentID = {scheduledDocumentId}");
					return SqlHelper.ExecuteNonQuery(query.ToString(), ConnectionString, TimeOut);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Escapa las comillas simples de un valor que se incluye en una consulta SQL.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string EscapeSql(object value)
		{
			// Doubles each single quote so the value stays one SQL string literal once the caller
			// wraps it in quotes: a'b becomes a''b. Non-string values are converted with
			// Convert.ToString first.
			return Convert.ToString(value)?.Replace("'", "''");
		}

		/// <summary>
		/// Convierte una lista de identificadores separados por comas en una lista de enteros para una cláusula IN.
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		private static string ToIdList(string ids)
		{
			// Splits on commas, drops blank pieces, then trims each remaining piece and parses it
			// as Int32 before joining with ", ". For example, " 3, 7,,12 " becomes 3, 7, 12. A
			// piece that isn't an integer throws FormatException, and one outside the Int32 range
			// throws OverflowException.
			return string.Join(", ", (ids ?? string.Empty).Split(',').Where(id => !string.IsNullOrWhiteSpace(id)).Select(id => Convert.ToInt32(id.Trim())));
		}
		#endregion
	}
}
