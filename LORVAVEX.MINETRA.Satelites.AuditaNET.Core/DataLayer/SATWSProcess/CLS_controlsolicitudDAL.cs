/*
 * Reads and writes rows of the "controlsolicitud" table, where each row records one state of a
 * request: its two identifiers, an action, the old and new status, the result, the attempt count
 * and a message. Single-row lookups run a query and map the first returned row to a
 * CLS_controlsolicitudInfo through GetEntityObject(DataRow) or GetEntityEstatus(DataRow). Inserts
 * and updates go through the shared book functions keyed by BookName. Other operations build and
 * run their own SQL text. Delete negates NUM_DOC rather than removing the row, and several queries
 * filter on NUM_DOC > 0 so those rows drop out. Most methods hold one static lock, so calls from
 * every instance run one at a time.
 */
using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using static LORVAVEX.PROCNASA.GLOBAL;
using System.Text;
using System.Collections.Generic;
using SATProcessCore.EntityObjects.Enums;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    public class CLS_controlsolicitudDAL
    {
        /// <summary>
        /// Looks up the physical table names of other books: "Estatus" and "Accion" in
        /// GetHistoryControlByIdSolicitud, and this book in GetAllByIdSolicitud.
        /// </summary>
        private LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MaestraDal;
        /// <summary>
        /// Static, so the lock is shared by every instance in the process, not just this object;
        /// two DAL objects on different connection strings still wait on each other.
        /// </summary>
        private static readonly Object LockObject = new Object();
        /// <summary>
        /// Nombre del Book
        /// </summary>
        public const string BookName = "controlsolicitud";
        /// <summary>
        /// Built in the constructor with the connection string in force at that moment.
        /// </summary>
        public SATProcessCore.DataLayer.CLS_SQLFunctions SQLFunctions;

        /// <summary>
        /// Read on every SqlHelper call, so changing it later redirects those queries, but
        /// MaestraDal and SQLFunctions keep the string they were given at construction.
        /// </summary>
        public string ConnectionString
        { get; set; }
        /// <summary>
        /// Public and writable; the constructor sets it to BookName. Most queries splice it in as
        /// the table name, while Insert and Update only check that it is non-empty and write
        /// through BookName.
        /// </summary>
        public string HeaderTableName = string.Empty;

        /// <summary>
        /// Constructor de la Clase
        /// </summary>
        /// <param name="connectionString">Si no se agrega ningún objeto se usará la conexión por defecto</param>
        public CLS_controlsolicitudDAL(string connectionString = "")
        {
            // A null, empty or whitespace-only argument falls back to the system connection from
            // CONFIG.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? CONFIG.SystemConnectionString : connectionString;
            // The string is copied into MaestraDal here, so table-name lookups always use the
            // constructor's connection even if ConnectionString is reassigned afterwards.
            MaestraDal = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA()
            { ConnectionString = ConnectionString };
            SQLFunctions = new SATProcessCore.DataLayer.CLS_SQLFunctions(ConnectionString);
            HeaderTableName = BookName;
        }

        /// <summary>
        /// Escapa las comillas simples de un valor para usarlo dentro de una cadena SQL
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubling each quote keeps the value inside its '...' delimiters, so "a'b" becomes
            // "a''b". A null comes back as null, and both string concatenation and string.Format
            // render it as empty text, so a null id ends up compared with ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Obtiene un documento a partir de su identificador
        /// </summary>
        /// <param name="Id">Identificador único del documento</param>
        /// <returns>Objeto Documento con los datos del registro</returns>
        public CLS_controlsolicitudInfo GetEntityObject(string Id)
        {
            try
            {
                lock (LockObject)
                {
                    // Despite the parameter name, the value is matched against the idsolicitud
                    // column, not NUM_DOC. Only the first returned row is mapped when several
                    // share the same idsolicitud.
                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE {1}= '{2}';"
                                    , this.HeaderTableName
                                    , "idsolicitud"//campo identificador de la tabla
                                    , EscapeSqlValue(Id)), ConnectionString);
                    // No matching row gives null rather than an exception.
                    if (dt != null && dt.Rows.Count > 0)
                        return GetEntityObject(dt.Rows[0]);
                    return null;
                }
            }
            catch (Exception Ex)
            {
                // The failure is rethrown as a new exception whose message carries the method name
                // in front of the original message text.
                throw new Exception("GetEntityObject: " + Ex.Message);
            }
        }

        public CLS_controlsolicitudInfo getEntityEstatus(string idsolicitud,int estatus)
        {
            try
            {
                lock (LockObject)
                {

                   
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("declare @i int");
                    sb.AppendLine("declare @idsolicitud varchar(50)");
                    sb.AppendLine("declare @estatus int");
                    sb.AppendLine("set @i=0");
                    // The status is formatted from an int, so the literal holds only digits and an
                    // optional minus sign, and SQL Server converts it to the int variable.
                    sb.AppendLine(string.Format("set @estatus='{0}'", estatus));
                    sb.AppendLine("set @idsolicitud='"+ EscapeSqlValue(idsolicitud) + "'");
                    // The explicit column list matches exactly the columns GetEntityEstatus reads,
                    // including FHA_ALTA and FHA_CAMBIO, so the row lookups in the mapper find
                    // every column.
                    sb.AppendLine("select NUM_DOC, idsolicitud,idSolicitudUsuario,accion,estatusA,estatusN,resultado,Fecha,intentos,encola,codigo,mensaje,InsertDate,UpdateDate,FHA_ALTA,FHA_CAMBIO  into #control from "+HeaderTableName+" where idsolicitud=@idsolicitud and estatusA=@estatus");
                    // When no row matches, the else branch still selects the empty temp table, so
                    // the caller sees zero rows and returns null.
                    sb.AppendLine("if(select COUNT(idsolicitud) from #control)>0");
                    sb.AppendLine("begin");
                    sb.AppendLine("while @i<(select COUNT(idsolicitud) from #control)");
                    sb.AppendLine("begin");
                    // Each pass looks at the same row, the one with the lowest NUM_DOC, so the
                    // loop's outcome depends on that row alone. A positive intentos makes every
                    // pass increment @i until it reaches the count, and no result set is produced.
                    // A zero or NULL intentos takes the else branch. For example, rows NUM_DOC 5
                    // (intentos 0) and 7 (intentos 2) return both rows, but if row 5 had intentos
                    // 1, @i would go 0, 1, 2 and nothing would be selected.
                    sb.AppendLine("if(select top 1 intentos from #control order by NUM_DOC)>0");
                    sb.AppendLine("begin");
                    sb.AppendLine("set @i=@i+1");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from #control");
                    // Setting @i to the row count ends the loop after the single select, so the
                    // rows are returned only once.
                    sb.AppendLine("set @i=(select COUNT(idsolicitud) from #control)");
                    sb.AppendLine("end");
                    sb.AppendLine("end");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from #control");
                    sb.AppendLine("end");
                    // Dropping the temp table at the end of the batch frees the #control name in
                    // case the same session runs the batch again.
                    sb.AppendLine("drop table #control");
                    DataTable dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                    // The temp-table select has no ORDER BY, and only the first row returned is
                    // mapped.
                    if (dt != null && dt.Rows.Count > 0)
                        return GetEntityEstatus(dt.Rows[0]);
                    return null;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("getEntityEstatus: " + Ex.Message);
            }
        }

        /// <summary>
        /// Same batch as getEntityEstatus, but it filters on the user request id
        /// (idSolicitudUsuario) instead of the tax authority request id.
        /// </summary>
        public CLS_controlsolicitudInfo GetControlSolicitudInfo(string idsolicitud, int estatus)
        {
            try
            {
                lock (LockObject)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("declare @i int");
                    sb.AppendLine("declare @idsolicitud varchar(50)");
                    sb.AppendLine("declare @estatus int");
                    sb.AppendLine("set @i=0");
                    sb.AppendLine(string.Format("set @estatus='{0}'", estatus));
                    sb.AppendLine("set @idsolicitud='" + EscapeSqlValue(idsolicitud) + "'");
                    // The parameter named idsolicitud is compared with the idSolicitudUsuario
                    // column here; the counting, the loop on the lowest-NUM_DOC row's intentos and
                    // the temp-table handling are the same as in getEntityEstatus.
                    sb.AppendLine("select NUM_DOC, idsolicitud,idSolicitudUsuario,accion,estatusA,estatusN,resultado,Fecha,intentos,encola,codigo,mensaje,InsertDate,UpdateDate,FHA_ALTA,FHA_CAMBIO  into #control from " + HeaderTableName + " where idSolicitudUsuario=@idsolicitud and estatusA=@estatus");
                    sb.AppendLine("if(select COUNT(idSolicitudUsuario) from #control)>0");
                    sb.AppendLine("begin");
                    sb.AppendLine("while @i<(select COUNT(idSolicitudUsuario) from #control)");
                    sb.AppendLine("begin");
                    sb.AppendLine("if(select top 1 intentos from #control order by NUM_DOC)>0");
                    sb.AppendLine("begin");
                    sb.AppendLine("set @i=@i+1");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from #control");
                    sb.AppendLine("set @i=(select COUNT(idSolicitudUsuario) from #control)");
                    sb.AppendLine("end");
                    sb.AppendLine("end");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    sb.AppendLine("select * from #control");
                    sb.AppendLine("end");
                    sb.AppendLine("drop table #control");
                    DataTable dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                        return GetEntityEstatus(dt.Rows[0]);
                    return null;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetControlSolicitudInfo: " + Ex.Message);
            }
        }

        /// <summary>
        /// Obtiene un documento a partir de su identificador
        /// </summary>
        /// <param name="idSolicitudUsuario">Identificador único del documento</param>
        /// <returns>Objeto Documento con los datos del registro</returns>
        public CLS_controlsolicitudInfo GetLastControlSolicitud(string idSolicitudUsuario, string idSolicitudSAT)
        {
            try
            {
                lock (LockObject)
                {
                    // The constructor always sets the table name, so this only fires if a caller
                    // has cleared the public field. The throw is caught below and rethrown with
                    // the "getControlSolicitud" prefix.
                    if (string.IsNullOrEmpty(HeaderTableName))
                        throw new Exception("No se encontro el Book Encabezado");

                    // Both identifiers must match, and the highest NUM_DOC wins. There is no
                    // NUM_DOC > 0 filter, so a row negated by Delete is returned only when every
                    // row for the pair is negated.
                    DataTable dt = SqlHelper.ExecuteDatatable("select TOP 1 * FROM " + HeaderTableName + " " +
                                "WHERE " + "idSolicitudUsuario" + "='" + EscapeSqlValue(idSolicitudUsuario) + "' " +
                                "AND idsolicitud='" + EscapeSqlValue(idSolicitudSAT) + "' " +
                                "ORDER BY NUM_DOC DESC", ConnectionString);

                    if (dt != null && dt.Rows.Count > 0)
                        return GetEntityEstatus(dt.Rows[0]);
                    return null;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("getControlSolicitud " + Ex.Message);
            }
        }

        public CLS_controlsolicitudInfo GetLastControlSolicitudwithEstatus(string idSolicitudUsuario, string idSolicitudSAT, SolicitudSAT.Status Estatus)
        {
            try
            {
                lock (LockObject)
                {
                    // Same as GetLastControlSolicitud plus an exact match on estatusA, compared as
                    // the enum's integer value.
                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("select TOP 1 * FROM {0} " +
                                "WHERE {1}='{2}' " +
                                "AND {3}='{4}' " +
                                "and {5}={6} " +
                                "ORDER BY NUM_DOC DESC"
                                , HeaderTableName
                                , "idSolicitudUsuario"
                                , EscapeSqlValue(idSolicitudUsuario)
                                , "idsolicitud"
                                , EscapeSqlValue(idSolicitudSAT)
                                , "estatusA"
                                , (int)Estatus), ConnectionString);

                    if (dt != null && dt.Rows.Count > 0)
                        return GetEntityEstatus(dt.Rows[0]);
                    return null;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("getControlSolicitud " + Ex.Message);
            }
        }

        public int GetCantidadIntentos(string idSolicitudUsuario, string idSolicitud, SolicitudSAT.Status Estatus)
        {
            try
            {
                lock (LockObject)
                {
                    if (string.IsNullOrEmpty(HeaderTableName))
                        throw new Exception("No se encontro el Book Encabezado");

                    // Counts matching rows rather than summing the intentos column, and rows
                    // negated by Delete are counted too.
                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("select * from {0} WHERE {1} = '{2}' and {3} = '{4}' and {5} = {6}",
                                HeaderTableName,
                                "idSolicitudUsuario",
                                EscapeSqlValue(idSolicitudUsuario),
                                "idsolicitud",
                                EscapeSqlValue(idSolicitud),
                                "estatusA",
                                (int)Estatus), ConnectionString);

                    // When nothing matches, the method returns -1, never 0, so callers must read
                    // -1 as "no rows". Three matching rows return 3.
                    if (dt != null && dt.Rows.Count > 0)
                        return dt.Rows.Count;
                    return -1;
                }
            }
            catch (Exception Ex)
            {
                throw new Exception("GetCantidadIntentos " + Ex.Message);
            }
        }

        /// <summary>
        /// Transforma un DataRow en un Objeto del registro
        /// </summary>
        /// <param name="row">DataRow que contiene los datos para el objeto</param>
        /// <returns>Objeto en memoria con los datos de la consulta</returns>
        private CLS_controlsolicitudInfo GetEntityObject(DataRow row)
        {
            // Each column is read by name, so the query that produced the row must return every
            // column listed below or the indexer throws. SELECT * on this table satisfies that.
            if (row != null)
            {
                CLS_controlsolicitudInfo controlsolicitud = new CLS_controlsolicitudInfo();

                if (row["NUM_DOC"] != DBNull.Value)
                    controlsolicitud.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["idsolicitud"] != DBNull.Value)
                    controlsolicitud.Idsolicitud = row["idsolicitud"].ToString();
                if (row["idSolicitudUsuario"] != DBNull.Value)
                    controlsolicitud.IdSolicitudUsuario = row["idSolicitudUsuario"].ToString();
                // Enum.Parse accepts the stored number as text, so a stored 3 becomes the enum
                // value 3 even if no member has that value. A stored member name is accepted as
                // well, and any other text throws.
                if (row["accion"] != DBNull.Value)
                    controlsolicitud.Accion = (Acciones)Enum.Parse(typeof(Acciones), row["accion"].ToString());
                if (row["estatusA"] != DBNull.Value)
                    controlsolicitud.EstatusA = (SolicitudSAT.Status)Enum.Parse(typeof(SolicitudSAT.Status), row["estatusA"].ToString());
                if (row["estatusN"] != DBNull.Value)
                    controlsolicitud.EstatusN = (SolicitudSAT.Status)Enum.Parse(typeof(SolicitudSAT.Status), row["estatusN"].ToString());
                if (row["Fecha"] != DBNull.Value)
                    controlsolicitud.Fecha = Convert.ToDateTime(row["Fecha"]);
                if (row["resultado"] != DBNull.Value)
                    controlsolicitud.Resultado = row["resultado"].ToString();
                // intentos and encola are held as double on the entity, whatever integer type the
                // column uses.
                if (row["intentos"] != DBNull.Value)
                    controlsolicitud.Intentos = Convert.ToDouble(row["intentos"]);
                if (row["encola"] != DBNull.Value)
                    controlsolicitud.EnCola = Convert.ToDouble(row["encola"]);
                if (row["codigo"] != DBNull.Value)
                    controlsolicitud.Codigo = row["codigo"].ToString();
                if (row["mensaje"] != DBNull.Value)
                    controlsolicitud.Mensaje = row["mensaje"].ToString();

                if (row["InsertDate"] != DBNull.Value)
                    controlsolicitud.InsertDate = Convert.ToDateTime(row["InsertDate"]);
                if (row["UpdateDate"] != DBNull.Value)
                    controlsolicitud.UpdateDate = Convert.ToDateTime(row["UpdateDate"]);

                // The FHA_ALTA and FHA_CAMBIO columns serve as fallbacks. They are used only when
                // InsertDate or UpdateDate was NULL and left the property at DateTime.MinValue.
                if ((controlsolicitud.InsertDate == DateTime.MinValue) && (row["FHA_ALTA"] != DBNull.Value))
                    controlsolicitud.InsertDate = Convert.ToDateTime(row["FHA_ALTA"]);
                if ((controlsolicitud.UpdateDate == DateTime.MinValue) && (row["FHA_CAMBIO"] != DBNull.Value))
                    controlsolicitud.UpdateDate = Convert.ToDateTime(row["FHA_CAMBIO"]);

                return controlsolicitud;
            }
            else
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
        }

        /// <summary>
        /// Performs the same column-by-column mapping and date fallback as
        /// GetEntityObject(DataRow). It is used by the status-filtered and "last" lookups.
        /// </summary>
        private CLS_controlsolicitudInfo GetEntityEstatus(DataRow row)
        {
            if (row != null)
            {
                CLS_controlsolicitudInfo controlsolicitud = new CLS_controlsolicitudInfo();

                if (row["NUM_DOC"] != DBNull.Value)
                    controlsolicitud.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["idsolicitud"] != DBNull.Value)
                    controlsolicitud.Idsolicitud = row["idsolicitud"].ToString();
                if (row["idSolicitudUsuario"] != DBNull.Value)
                    controlsolicitud.IdSolicitudUsuario = row["idSolicitudUsuario"].ToString();
                if (row["accion"] != DBNull.Value)
                    controlsolicitud.Accion = (Acciones)Enum.Parse(typeof(Acciones), row["accion"].ToString());
                if (row["estatusA"] != DBNull.Value)
                    controlsolicitud.EstatusA = (SolicitudSAT.Status)Enum.Parse(typeof(SolicitudSAT.Status), row["estatusA"].ToString());
                if (row["estatusN"] != DBNull.Value)
                    controlsolicitud.EstatusN = (SolicitudSAT.Status)Enum.Parse(typeof(SolicitudSAT.Status), row["estatusN"].ToString());
                if (row["Fecha"] != DBNull.Value)
                    controlsolicitud.Fecha = Convert.ToDateTime(row["Fecha"]);
                if (row["resultado"] != DBNull.Value)
                    controlsolicitud.Resultado = row["resultado"].ToString();
                if (row["intentos"] != DBNull.Value)
                    controlsolicitud.Intentos = Convert.ToDouble(row["intentos"]);
                if (row["encola"] != DBNull.Value)
                    controlsolicitud.EnCola = Convert.ToDouble(row["encola"]);
                if (row["codigo"] != DBNull.Value)
                    controlsolicitud.Codigo = row["codigo"].ToString();
                if (row["mensaje"] != DBNull.Value)
                    controlsolicitud.Mensaje = row["mensaje"].ToString();

                if (row["InsertDate"] != DBNull.Value)
                    controlsolicitud.InsertDate = Convert.ToDateTime(row["InsertDate"]);
                if (row["UpdateDate"] != DBNull.Value)
                    controlsolicitud.UpdateDate = Convert.ToDateTime(row["UpdateDate"]);

                if ((controlsolicitud.InsertDate == DateTime.MinValue) && (row["FHA_ALTA"] != DBNull.Value))
                    controlsolicitud.InsertDate = Convert.ToDateTime(row["FHA_ALTA"]);
                if ((controlsolicitud.UpdateDate == DateTime.MinValue) && (row["FHA_CAMBIO"] != DBNull.Value))
                    controlsolicitud.UpdateDate = Convert.ToDateTime(row["FHA_CAMBIO"]);

                return controlsolicitud;
            }
            else
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
        }

        /// <summary>
        /// Inserta el registro de Documento enviado dentro de la Base de Datos
        /// </summary>
        /// <param name="controlsolicitud">Objeto con los datos del Documento</param>
        /// <returns>Identificador del registro insertado</returns>
        public int Insert(CLS_controlsolicitudInfo controlsolicitud)
        {
            try
            {
                lock (LockObject)
                {
                    if (controlsolicitud != null)
                    {
                        // Enum fields are written as their integer values tagged INTxt. Text
                        // fields go in as they are, null included. Fecha, intentos and encola are
                        // turned into text with the current culture's ToString before being passed
                        // on.
                        List<CLS_FieldValues> oFieldValues = new List<CLS_FieldValues>
                        {
                            new CLS_FieldValues("idsolicitud", controlsolicitud.Idsolicitud),
                            new CLS_FieldValues("idSolicitudUsuario", controlsolicitud.IdSolicitudUsuario),
                            new CLS_FieldValues("accion", ((int)controlsolicitud.Accion).ToString(), ModEnums.FieldType.INTxt),
                            new CLS_FieldValues("estatusA", ((int)controlsolicitud.EstatusA).ToString(), ModEnums.FieldType.INTxt),
                            new CLS_FieldValues("estatusN", ((int)controlsolicitud.EstatusN).ToString(), ModEnums.FieldType.INTxt),
                            new CLS_FieldValues("Fecha", controlsolicitud.Fecha.ToString().Trim(), ModEnums.FieldType.DATExt),
                            new CLS_FieldValues("resultado", controlsolicitud.Resultado),
                            new CLS_FieldValues("intentos", controlsolicitud.Intentos.ToString().Trim(), ModEnums.FieldType.INTxt),
                            new CLS_FieldValues("encola", controlsolicitud.EnCola.ToString().Trim(), ModEnums.FieldType.INTxt),
                            new CLS_FieldValues("codigo", controlsolicitud.Codigo),
                            new CLS_FieldValues("mensaje", controlsolicitud.Mensaje)
                        };

                        // An unset date (DateTime.MinValue) leaves the column out of the insert
                        // instead of writing the minimum date.
                        if (controlsolicitud.InsertDate != DateTime.MinValue)
                            oFieldValues.Add(new CLS_FieldValues("InsertDate", controlsolicitud.InsertDate.ToString().Trim(), ModEnums.FieldType.DATExt));

                        if (controlsolicitud.UpdateDate != DateTime.MinValue)
                            oFieldValues.Add(new CLS_FieldValues("UpdateDate", controlsolicitud.UpdateDate.ToString().Trim(), ModEnums.FieldType.DATExt));

                        // The insert targets BookName; HeaderTableName only has to be non-empty
                        // for the write to happen.
                        if (!string.IsNullOrEmpty(HeaderTableName))
                            return Functions.InsertinBook(BookName, oFieldValues, null, ConnectionString);
                    }
                }
            }
            catch (Exception e)
            {
                // Only the message of the original exception is carried into the new one.
                throw new Exception(e.Message);
            }
            // Reached when the entity is null or HeaderTableName is empty, so 0 means nothing was
            // inserted.
            return 0;
        }

        /// <summary>
        /// Actualiza el registro de Documento enviado dentro de la Base de Datos
        /// </summary>
        /// <param name="controlsolicitud">Objeto con los datos del Documento</param>
        /// <returns></returns>
        public int Update(CLS_controlsolicitudInfo controlsolicitud)
        {
            try
            {
                lock (LockObject)
                {
                    if (controlsolicitud != null)
                    {
                        // Every listed column is rewritten from the entity, so fields the caller
                        // left unset overwrite stored values with their defaults. The one
                        // exception is the two audit dates below.
                        List<CLS_FieldValues> oFieldValues = new List<CLS_FieldValues>
                        {
                            new CLS_FieldValues("idsolicitud", controlsolicitud.Idsolicitud),
                            new CLS_FieldValues("idSolicitudUsuario", controlsolicitud.IdSolicitudUsuario),
                            new CLS_FieldValues("accion", ((int)controlsolicitud.Accion).ToString()),
                            new CLS_FieldValues("estatusA", ((int)controlsolicitud.EstatusA).ToString()),
                            new CLS_FieldValues("estatusN", ((int)controlsolicitud.EstatusN).ToString()),
                            new CLS_FieldValues("Fecha", controlsolicitud.Fecha.ToString().Trim(), ModEnums.FieldType.DATExt),
                            new CLS_FieldValues("resultado", controlsolicitud.Resultado),
                            new CLS_FieldValues("intentos", controlsolicitud.Intentos.ToString().Trim(), ModEnums.FieldType.INTxt),
                            new CLS_FieldValues("encola", controlsolicitud.EnCola.ToString().Trim(), ModEnums.FieldType.INTxt),
                            new CLS_FieldValues("codigo", controlsolicitud.Codigo),
                            new CLS_FieldValues("mensaje", controlsolicitud.Mensaje)
                        };

                        if (controlsolicitud.InsertDate != DateTime.MinValue)
                            oFieldValues.Add(new CLS_FieldValues("InsertDate", controlsolicitud.InsertDate.ToString().Trim(), ModEnums.FieldType.DATExt));

                        if (controlsolicitud.UpdateDate != DateTime.MinValue)
                            oFieldValues.Add(new CLS_FieldValues("UpdateDate", controlsolicitud.UpdateDate.ToString().Trim(), ModEnums.FieldType.DATExt));

                        // The row is located by controlsolicitud.Id, which holds the NUM_DOC read
                        // by the mappers.
                        if (!string.IsNullOrEmpty(HeaderTableName))
                            return Functions.UpdateinBook(BookName, oFieldValues, null, controlsolicitud.Id, ConnectionString);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            // 0 signals a null entity or an empty HeaderTableName, in which case no update was
            // attempted.
            return 0;
        }

        /// <summary>
        /// Elimina un registro de la Base de Datos
        /// </summary>
        /// <param name="Id">Identificador Único del registro dentro de la Base de Datos</param>
        /// <returns>Número total de registros eliminados</returns>
        public int Delete(int Id)
        {
            lock (LockObject)
            {
                // This is a soft delete: NUM_DOC 42 becomes -42, which hides the row from queries
                // filtering NUM_DOC > 0 and makes a second Delete(42) match nothing. Lookups
                // without that filter, such as GetEntityObject(string) and GetCantidadIntentos,
                // still see it. The returned count is whatever SqlHelper.ExecuteNonQuery reports.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount "
                                      , this.HeaderTableName
                                      , Id), ConnectionString));
            }
        }

        public int EliminarRegistro(string idSolicitud)
        {
            lock (LockObject)
            {
                // A physical delete of every row for the SAT request id, negated ones included.
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE {1} = '{2}'"
                                      , this.HeaderTableName
                                      , "idsolicitud"
                                      , EscapeSqlValue(idSolicitud)), ConnectionString));
            }
        }

        /// <summary>
        /// Obtiene un conjuntos de registros a partir de su identificador principal de SAT
        /// </summary>
        /// <param name="idSolicitud">Identificador único del documento</param>
        /// <returns>Conjunto de registros</returns>
        public DataTable GetHistoryControlByIdSolicitud(string idSolicitud)
        {
            // The status and action tables are resolved by book name at call time, so their
            // physical names come from the master data rather than from this class.
            string headerTableNameEstatus = MaestraDal.GetHeaderTableName("Estatus");
            string headerTableNameAccion = MaestraDal.GetHeaderTableName("Accion");
            string ColumnEstatus = "estatusA";
            StringBuilder sql = new StringBuilder();
            sql.AppendLine("SELECT ");
            // For status codes 0, 1 and 2, the reported date is the last change date, or the
            // creation date when FHA_CAMBIO is NULL. For any other status it is the row's own
            // Fecha. For example, estatusA 1 with FHA_CAMBIO NULL shows FHA_ALTA, and estatusA 4
            // shows C.Fecha.
            sql.AppendLine("CASE WHEN C." + ColumnEstatus + " = 0 OR C." + ColumnEstatus + " = 1 OR C." + ColumnEstatus + " = 2 THEN");
            sql.AppendLine("     CASE WHEN C.FHA_CAMBIO IS NULL THEN C.FHA_ALTA ELSE C.FHA_CAMBIO END");
            sql.AppendLine("ELSE");
            sql.AppendLine("     C.Fecha");
            sql.AppendLine("END AS Fecha, ");
            sql.AppendLine("C.resultado AS Resultado, ");
            sql.AppendLine("S.Estatus AS Estatus, ");
            sql.AppendLine("A.Accion AS Accion, ");
            sql.AppendLine("C.intentos AS Intentos, ");
            sql.AppendLine("C.mensaje AS Mensaje ");
            sql.AppendLine("FROM " + this.HeaderTableName + " C ");
            // Inner joins drop any control row whose status or action code has no match in the
            // lookup tables.
            sql.AppendLine("INNER JOIN " + headerTableNameEstatus + " S ON C." + ColumnEstatus + " = S.TEstatus ");
            sql.AppendLine("INNER JOIN " + headerTableNameAccion + " A ON C.accion = A.TAccion ");
            sql.AppendLine("WHERE IdSolicitud = '" + EscapeSqlValue(idSolicitud) + "'");
            // There is no NUM_DOC > 0 filter here, so rows negated by Delete are included, and the
            // ascending sort places them before the live rows.
            sql.AppendLine("ORDER BY C.NUM_DOC ");
            DataTable dt = SqlHelper.ExecuteDatatable(sql.ToString(), ConnectionString);
            return dt;
        }

        /// <summary>
        /// Obtiene los registros de control a partir del identificador de la solicitud
        /// </summary>
        /// <param name="idSolicitud">Identificador de la solicitud</param>
        /// <returns>Lista de objetos con los datos de los registros</returns>
        public List<CLS_controlsolicitudInfo> GetAllByIdSolicitud(string idSolicitud)
        {
            try
            {
                var listResponse = new List<CLS_controlsolicitudInfo>();
                // The table name comes from the master lookup for BookName rather than from the
                // HeaderTableName field.
                var headerTable = MaestraDal.GetHeaderTableName(BookName);

                StringBuilder select = new StringBuilder();
                select.AppendLine("SELECT");
                select.AppendLine("*");
                select.AppendLine("FROM " + headerTable);
                // Excludes rows negated by Delete; the ascending NUM_DOC order returns the history
                // oldest first.
                select.AppendLine("WHERE NUM_DOC > 0");
                select.AppendLine("AND idsolicitud = '" + EscapeSqlValue(idSolicitud) + "'");
                select.AppendLine("ORDER BY NUM_DOC");
                select.AppendLine("");

                // No matches give an empty list, not null.
                foreach (DataRow row in SqlHelper.ExecuteDatatable(select.ToString(), ConnectionString).Rows)
                    listResponse.Add(GetEntityObject(row));

                return listResponse;
            }
            catch (Exception ex)
            {
                // Unlike the other lookups, this wrap keeps the original exception as the inner
                // exception.
                throw new Exception("GetAllByIdSolicitud:" + ex.Message, ex);
            }
        }

        public int DeleteRegistersByUserRequestID(string UserRequestID)
        {
            lock (LockObject)
            {
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("DELETE FROM " + this.HeaderTableName);
                sql.AppendLine("WHERE idSolicitudUsuario = '" + EscapeSqlValue(UserRequestID) + "'");
                // ISNULL folds NULL into '', so only rows with no SAT request id, NULL or empty,
                // are deleted. Rows for the same user request that already carry a SAT id stay.
                sql.AppendLine("AND ISNULL(idsolicitud, '') = ''");
                return Convert.ToInt32(SqlHelper.ExecuteNonQuery(sql.ToString(), ConnectionString));
            }
        }

        public void ReassignUserRequestToSATRequest(string satRequestGuid, string newUserRequestGuid)
        {
            lock (LockObject)
            {
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("UPDATE " + HeaderTableName);
                sql.AppendLine("SET idSolicitudUsuario = '" + EscapeSqlValue(newUserRequestGuid) + "'");
                sql.AppendLine("WHERE idsolicitud = '" + EscapeSqlValue(satRequestGuid) + "' AND");
                // Only live rows are relinked; rows negated by Delete keep their old user request
                // id.
                sql.AppendLine("NUM_DOC > 0");
                SqlHelper.ExecuteNonQuery(sql.ToString(), ConnectionString);
            }
        }

        public bool UpdateAttemptNumber(int id, int attempt, DateTime insertDate, DateTime updateDate)
        {
            lock (LockObject)
            {
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("UPDATE " + HeaderTableName + " SET");
                // The attempt count is written as a bare integer. Each optional date below begins
                // with a comma so the SET list stays valid whether zero, one or both dates are
                // added.
                sql.AppendLine(string.Format("{0} = {1}", "intentos", attempt));

                // Dates are written with whole seconds only; a DateTime.MinValue argument leaves
                // that column unchanged.
                if (insertDate != DateTime.MinValue)
                    sql.AppendLine(string.Format(", {0} = '{1:yyyy-MM-dd HH:mm:ss}'", "InsertDate", insertDate));

                if (updateDate != DateTime.MinValue)
                    sql.AppendLine(string.Format(", {0} = '{1:yyyy-MM-dd HH:mm:ss}'", "UpdateDate", updateDate));

                // A negated or unknown id matches no row, so nothing changes.
                sql.AppendLine(string.Format("WHERE {0} = {1} AND NUM_DOC > 0", "NUM_DOC", id));
                SqlHelper.ExecuteNonQuery(sql.ToString(), ConnectionString);
                // The method returns true once the statement runs, even when no row matched; a
                // database failure surfaces as an exception instead.
                return true;
            }
        }
    }
}
