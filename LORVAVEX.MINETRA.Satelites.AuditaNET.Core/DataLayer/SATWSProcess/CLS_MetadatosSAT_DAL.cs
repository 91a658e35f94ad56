/*
 * Reads and writes the records of the gMetadatosSAT book's header table and compares them with the
 * gMaestraSAT table in SQL Server, through SqlHelper, SqlCommand and SqlBulkCopy. Each instance
 * resolves the header table name from its connection string in the constructor and again whenever
 * ConnectionString is set, then splices that name into the SQL it builds. Many queries skip rows
 * whose NUM_DOC is not positive, which is how Delete hides a record. A bulk import needs
 * CreateSPToBulkMetadata to write SP_BulkInsertMetadata for a project before ImportMetadata fills
 * that project's session temp table and runs the procedure. The Create methods install stored
 * procedures and indexes from embedded scripts, while the Get, Consultar and Execute methods run
 * batches or those procedures to count rows per day, list cancelled UUIDs and find UUIDs present
 * in one table but not the other.
 */
using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;
using SATProcessCore.Global;
using SATProcessCore.Properties;
using System.Collections.Generic;
using SATProcessCore.EntityObjects.Enums;
using SATProcessCore.EntityObjects.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    // The service's Funciones, which AuditaNET.Core's namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones would hide here.
    using Funciones = SATProcessCore.Global.Funciones;

    public class CLS_MetadatosSAT_DAL
    {
        /// <summary>
        /// Shared CLS_MAESTRA bound to the current connection string. It is replaced whenever
        /// ConnectionString is assigned, and CreateSatMetadataStoredProcedureVsCfids uses it to
        /// find the SAT_CFDI_Diario header table.
        /// </summary>
        private CLS_MAESTRA MaestraDal;
        /// <summary>
        /// Book name given to GetHeaderTableName and to the book insert and update calls. It also
        /// forms the bulk-load temp table name, so BulkInserts and CreateSPToBulkMetadata must both
        /// build that name from this same constant.
        /// </summary>
        public const string BookName = "gMetadatosSAT";
        private string _ConnectionString;
        /// <summary>
        /// Assigning a connection string builds a new CLS_MAESTRA and looks the header table up
        /// again at once. After an assignment, HeaderTableName therefore refers to the new database
        /// until a caller writes the field directly.
        /// </summary>
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set
            {
                _ConnectionString = value;
                MaestraDal = new CLS_MAESTRA { ConnectionString = _ConnectionString };
                HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
            }
        }

        /// <summary>
        /// Resolved name of the book's header table, spliced unquoted into most SQL built here. It
        /// is public and writable, so a value a caller assigns lasts until ConnectionString is set
        /// again. When it is empty, GetEntityObject(int) returns null and Insert and Update return
        /// 0 without touching the database.
        /// </summary>
        public string HeaderTableName = String.Empty;
        /// <summary>
        /// Timeout given to both SqlCommand objects built here and to most SqlHelper calls. For
        /// SqlCommand.CommandTimeout the unit is seconds, so 900 means fifteen minutes.
        /// </summary>
        readonly int CommandTimeOut = 900;
        /// <summary>
        /// A null, empty or whitespace-only argument falls back to CONFIG.SystemConnectionString.
        /// The backing field is set directly, and the two lines below repeat the setter's work, so
        /// a new instance can query as soon as it is built.
        /// </summary>
        public CLS_MetadatosSAT_DAL(string ConnectionString = "")
        {

            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                _ConnectionString = CONFIG.SystemConnectionString;
            }
            else
            {
                _ConnectionString = ConnectionString;
            }

            MaestraDal = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
            HeaderTableName = MaestraDal.GetHeaderTableName(BookName);
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal as one
        /// string: O'Hara becomes O''Hara. A null argument stays null. It is applied to quoted text
        /// values only; table names and numbers that go into the SQL here do not pass through it.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Turns the cancellation date given to the two update methods into a parameter value. Null
        /// and DBNull become DBNull, and a DateTime passes through unchanged. Any other value is
        /// turned into trimmed text. If that text is wrapped in single quotes, the quotes are
        /// removed and doubled quotes are undone, so 'it''s' becomes it's. Empty text, or NULL in
        /// any letter case, then also becomes DBNull. Other text is sent as a string, which SQL
        /// Server converts to the column's type when it assigns the value.
        /// </summary>
        private static object GetCancellationDateValue(object cancellationDate)
        {
            if (cancellationDate == null || cancellationDate == DBNull.Value) return DBNull.Value;
            if (cancellationDate is DateTime) return cancellationDate;
            string text = cancellationDate.ToString().Trim();
            // The length test stops a single quote on its own from counting as a wrapped pair, so
            // that text stays as it is. Two quotes in a row strip to empty text and end as DBNull
            // on the next check.
            if (text.Length >= 2 && text.StartsWith("'") && text.EndsWith("'"))
            {
                text = text.Substring(1, text.Length - 2).Replace("''", "'");
            }
            if (text.Length == 0 || text.Equals("NULL", StringComparison.OrdinalIgnoreCase)) return DBNull.Value;
            return text;
        }

        private int ExecuteCancellationUpdate(string sqlQuery, string uuid, string lastUser, object cancellationDate)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(sqlQuery, connection))
            {
                command.CommandTimeout = CommandTimeOut;
                // AddWithValue infers the SQL type from the value, so a DateTime goes as a date
                // and text from GetCancellationDateValue goes as a string for the server to
                // convert.
                command.Parameters.AddWithValue("@FechaCancelacion", GetCancellationDateValue(cancellationDate));
                command.Parameters.AddWithValue("@UltimoUsr", (object)lastUser ?? DBNull.Value);
                command.Parameters.AddWithValue("@UUID", (object)uuid ?? DBNull.Value);
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads one record by NUM_DOC and maps it with the DataRow overload. It returns null when
        /// the header table name is empty or no row matches. The Id is compared as given, so a
        /// negative Id reaches a row that Delete has hidden.
        /// </summary>
        public CLS_MetadatoSAT_Info GetEntityObject(int Id)
        {
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // Id is an int, so it enters the SQL as a plain number. SELECT * supplies every
                // column that the DataRow overload reads.
                DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC = {1};", HeaderTableName, Id), ConnectionString, CommandTimeOut);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // When several rows share the NUM_DOC, only the first one returned is mapped.
                    return GetEntityObject(dt.Rows[0]);
                }
            }
            return null;
        }

        /// <summary>
        /// Copies each column into a CLS_MetadatoSAT_Info and leaves a property at its default
        /// wherever the column holds DBNull. The row's table must contain every column read here,
        /// because DataRow's string indexer throws ArgumentException for an unknown name. A row
        /// from SELECT * on the header table works, while the three-column results of
        /// GetCanceledEmited do not.
        /// </summary>
        public CLS_MetadatoSAT_Info GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                CLS_MetadatoSAT_Info MetadatoSAT = new CLS_MetadatoSAT_Info();
                if (row["NUM_DOC"] != DBNull.Value)
                {
                    // A negative NUM_DOC left by Delete comes through unchanged as a negative Id.
                    MetadatoSAT.Id = Convert.ToInt32(row["NUM_DOC"]);
                }
                if (row["UUID"] != DBNull.Value)
                {
                    MetadatoSAT.UUID = row["UUID"].ToString();
                }
                if (row["RFCEmisor"] != DBNull.Value)
                {
                    MetadatoSAT.RFCEmisor = row["RFCEmisor"].ToString();
                }
                if (row["NombreEmisor"] != DBNull.Value)
                {
                    MetadatoSAT.NombreEmisor = row["NombreEmisor"].ToString();
                }
                if (row["RfcReceptor"] != DBNull.Value)
                {
                    MetadatoSAT.RfcReceptor = row["RfcReceptor"].ToString();
                }
                if (row["NombreReceptor"] != DBNull.Value)
                {
                    MetadatoSAT.NombreReceptor = row["NombreReceptor"].ToString();
                }
                if (row["RfcPac"] != DBNull.Value)
                {
                    MetadatoSAT.RfcPac = row["RfcPac"].ToString();
                }
                if (row["FechaCertificacionSat"] != DBNull.Value)
                {
                    MetadatoSAT.FechaCertificacion = Convert.ToDateTime(row["FechaCertificacionSat"]);
                }
                if (row["FechaEmision"] != DBNull.Value)
                {
                    MetadatoSAT.FechaEmision = Convert.ToDateTime(row["FechaEmision"]);
                }
                // Monto is kept as the string form of the column value. If the column is numeric,
                // the text follows the current culture, for example a decimal comma under some
                // cultures.
                if (row["Monto"] != DBNull.Value)
                {
                    MetadatoSAT.Monto = row["Monto"].ToString();
                }
                if (row["EfectoComprobante"] != DBNull.Value)
                {
                    MetadatoSAT.EfectoComprobante = row["EfectoComprobante"].ToString();
                }
                if (row["Estatus"] != DBNull.Value)
                {
                    MetadatoSAT.Estatus = row["Estatus"].ToString();
                }
                if (row["FechaCancelacion"] != DBNull.Value)
                {
                    // Unlike the other two dates, this one goes through ToString before
                    // Convert.ToDateTime, so it is formatted and parsed back under the current
                    // culture. The default pattern has no fractions of a second, so 12:00:00.750
                    // comes back as 12:00:00.
                    MetadatoSAT.FechaCancelacion = Convert.ToDateTime(row["FechaCancelacion"].ToString());
                }
                return MetadatoSAT;
            }

            // A null row throws instead of returning null, unlike the int overload.
            throw new ArgumentNullException("El Valor del registro especificado está vacio.");
        }

        /// <summary>
        /// Builds the list of names, values and field types that Functions.InsertinBook writes into
        /// the gMetadatosSAT book, and returns that call's result. Both dates and the cancellation
        /// date are sent as ToString text, so their form follows the current culture. It returns 0
        /// without writing when the entity is null or the header table name is empty. Any exception
        /// is replaced by a new plain Exception that carries only the original message, with no
        /// inner exception.
        /// </summary>
        public int Insert(CLS_MetadatoSAT_Info MetadatoSAT)
        {
            try
            {
                if (MetadatoSAT != null)
                {
                    List<CLS_FieldValues> fieldsMaestra = new List<CLS_FieldValues>
                    {
                        new CLS_FieldValues("UUID", MetadatoSAT.UUID, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("RFCEmisor", MetadatoSAT.RFCEmisor,LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("NombreEmisor", MetadatoSAT.NombreEmisor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("RfcReceptor", MetadatoSAT.RfcReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("NombreReceptor", MetadatoSAT.NombreReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("RfcPac", MetadatoSAT.RfcPac, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("FechaCertificacionSat", MetadatoSAT.FechaCertificacion.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Datetime),
                        new CLS_FieldValues("FechaEmision", MetadatoSAT.FechaEmision.ToString().Trim(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Datetime),
                        new CLS_FieldValues("Monto", MetadatoSAT.Monto, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("EfectoComprobante", MetadatoSAT.EfectoComprobante, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("Estatus", MetadatoSAT.Estatus, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("FechaCancelacion", MetadatoSAT.FechaCancelacion.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                    };
                    // The header table name is only checked here; InsertinBook is given the book
                    // name, not the table name.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.InsertinBook(BookName, fieldsMaestra, null, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Sends the same field list as Insert to Functions.UpdateinBook and identifies the record
        /// by MetadatoSAT.Id, the NUM_DOC that GetEntityObject filled in. It returns that call's
        /// result, or 0 when the entity is null or the header table name is empty. Failures are
        /// rethrown carrying only their message.
        /// </summary>
        public int Update(CLS_MetadatoSAT_Info MetadatoSAT)
        {
            try
            {
                if (MetadatoSAT != null)
                {
                    List<CLS_FieldValues> fieldsMaestra = new List<CLS_FieldValues>
                    {
                        new CLS_FieldValues("UUID", MetadatoSAT.UUID, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("RFCEmisor", MetadatoSAT.RFCEmisor,LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("NombreEmisor", MetadatoSAT.NombreEmisor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("RfcReceptor", MetadatoSAT.RfcReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("NombreReceptor", MetadatoSAT.NombreReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("RfcPac", MetadatoSAT.RfcPac, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("FechaCertificacionSat", MetadatoSAT.FechaCertificacion.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("FechaEmision", MetadatoSAT.FechaEmision.ToString().Trim(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Datetime),
                        new CLS_FieldValues("Monto", MetadatoSAT.Monto, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("EfectoComprobante", MetadatoSAT.EfectoComprobante, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("Estatus", MetadatoSAT.Estatus, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                        new CLS_FieldValues("FechaCancelacion", MetadatoSAT.FechaCancelacion.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String),
                    };
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, fieldsMaestra, null, MetadatoSAT.Id, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Hides a record instead of removing it: NUM_DOC is negated, so Id 42 becomes -42 and
        /// drops out of every query here that requires NUM_DOC &gt; 0, while GetEntityObject(-42)
        /// can still load it. Delete(-42) flips it back to 42, and a second Delete(42) finds
        /// nothing to change. The returned value is whatever SqlHelper.ExecuteNonQuery gives for
        /// the batch, converted to int.
        /// </summary>
        public int Delete(int Id)
        {
            return Convert.ToInt32(SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET NUM_DOC = NUM_DOC * -1 WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id), ConnectionString));
        }

        /// <summary>
        /// Creates the session temp table on the caller's open connection and bulk-copies the
        /// DataTable into it. A # table lives only as long as its session, so the same connection
        /// must stay open until SP_BulkInsertMetadata has read it. ImportMetadata does this, and
        /// because it opens a new connection for each call, every import starts without the table.
        /// Only the twelve mapped columns are copied.
        /// </summary>
        private bool BulkInserts(DataTable data, SqlConnection SqlConnection, int ProjectID)
        {
            try
            {
                // ProjectID 7 gives #TEMP_gMetadatosSAT_7. CreateSPToBulkMetadata writes the same
                // text into the stored procedure.
                string tableName = $"#TEMP_{BookName}_{ProjectID}";

                StringBuilder sbSql = new StringBuilder();
                sbSql.Append("CREATE TABLE[dbo].[" + tableName + "](");
                sbSql.Append("UUID NVARCHAR(50),");
                sbSql.Append("RFCEmisor NVARCHAR(50),");
                sbSql.Append("NombreEmisor NVARCHAR(200),");
                sbSql.Append("RfcReceptor NVARCHAR(50), ");
                sbSql.Append("NombreReceptor NVARCHAR(200),");
                sbSql.Append("RfcPac NVARCHAR(50),");
                sbSql.Append("FechaCertificacionSat DATETIME,");
                sbSql.Append("FechaEmision DATETIME,");
                // Monto is stored as FLOAT, so each copied value must convert to a number; text
                // that does not convert makes WriteToServer fail.
                sbSql.Append("Monto FLOAT,");
                sbSql.Append("EfectoComprobante NVARCHAR(50),");
                sbSql.Append("Estatus NVARCHAR(50), ");
                sbSql.Append("FechaCancelacion DATETIME)");
                // The CREATE TABLE is given the open connection, so the temp table belongs to that
                // connection's session and is visible to the bulk copy and the procedure that
                // follow.
                SqlHelper.ExecuteDatatable(sbSql.ToString(), SqlConnection);
                using (SqlBulkCopy bulkInsert = new SqlBulkCopy(SqlConnection))
                {
                    // Mappings match column names on both sides, so the source names must match
                    // these exactly. Extra source columns are ignored, and a missing one makes
                    // WriteToServer throw.
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("UUID", "UUID"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("RFCEmisor", "RFCEmisor"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("NombreEmisor", "NombreEmisor"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("RfcReceptor", "RfcReceptor"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("NombreReceptor", "NombreReceptor"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("RfcPac", "RfcPac"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("FechaCertificacionSat", "FechaCertificacionSat"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("FechaEmision", "FechaEmision"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("Monto", "Monto"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("EfectoComprobante", "EfectoComprobante"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("Estatus", "Estatus"));
                    bulkInsert.ColumnMappings.Add(new SqlBulkCopyColumnMapping("FechaCancelacion", "FechaCancelacion"));

                    // BulkCopyTimeout is in seconds, so the copy gets 1000 seconds, slightly more
                    // than the 900 used for commands.
                    bulkInsert.BulkCopyTimeout = 1000;
                    bulkInsert.DestinationTableName = tableName;
                    bulkInsert.WriteToServer(data);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are rethrown with a BulkInserts prefix and the message only, so whenever
                // the method returns, it returns true.
                throw new Exception("BulkInserts: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the metadata rows to the session's #TEMP_gMetadatosSAT_{ProjectID} table and runs
        /// SP_BulkInsertMetadata (created by CreateSPToBulkMetadata for that project) on the same
        /// connection. Dates before SQL Server's first one (an empty date) go as NULL.
        /// </summary>
        public void ImportMetadata(DataTable data, int ProjectID)
        {
            // Edits the caller's DataTable in place before the copy. A DateTime in any of the
            // three date columns that falls before SqlDateTime.MinValue, such as
            // DateTime.MinValue, is set to DBNull. Cells that hold strings or DBNull are left
            // alone, and a column the table lacks is skipped.
            foreach (DataRow row in data.Rows)
            {
                foreach (string column in new[] { "FechaEmision", "FechaCertificacionSat", "FechaCancelacion" })
                {
                    if (data.Columns.Contains(column) && row[column] is DateTime date && date < System.Data.SqlTypes.SqlDateTime.MinValue.Value)
                    {
                        // The column must allow DBNull; a DataColumn with AllowDBNull set to false
                        // throws on this assignment.
                        row[column] = DBNull.Value;
                    }
                }
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                // Order matters: the temp table must exist and hold the rows before the procedure
                // runs, and both steps share this one connection.
                BulkInserts(data, connection, ProjectID);
                // The procedure takes no parameters; the header table and temp table it uses are
                // fixed in its text.
                using (SqlCommand command = new SqlCommand("SP_BulkInsertMetadata", connection) { CommandType = CommandType.StoredProcedure, CommandTimeout = CommandTimeOut })
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        ///     Recupera el Total de Folios Encontrados en la fechas para metadatos.
        /// </summary>
        /// <param name="FechaInicial">Fecha inicial del 1er Rango de Busqueda</param>
        /// <param name="FechaFinal">Fecha Final del 2do Rango de Busqueda</param>
        /// <param name="TipoComprobante">Recibidos/Emitidos</param>
        /// <returns></returns>
        public int GetCountImportedMetadata(DateTime FechaInicial, DateTime FechaFinal, int TipoComprobante)
        {
            // Counts metadata rows whose UUID matches a gMaestraSAT row of the requested origin,
            // both with positive NUM_DOC, and whose FechaEmision is inside the inclusive range.
            // Both header names are looked up afresh on this instance's connection.
            // TipoComprobante 0 selects 'Clientes' and 1 selects 'Proveedores'. Any other value
            // throws, and the catch below rethrows that exception with the method-name prefix.
            try
            {
                CLS_MAESTRA MaestraDAL = new CLS_MAESTRA();
                MaestraDAL.ConnectionString = ConnectionString;
                string MetadatosHeaderTable = MaestraDAL.GetHeaderTableName(BookName);
                string GMaestraHeaderTable = MaestraDAL.GetHeaderTableName("gMaestraSAT");
                // COUNT(M.UUID) counts joined rows, so a metadata UUID that matches two master
                // rows is counted twice.
                string sqlQuery = "SELECT COUNT(M.UUID) AS REGISTROS FROM " + MetadatosHeaderTable + " AS M INNER JOIN "
                    + GMaestraHeaderTable + " AS MA ON M.UUID = MA.UUIDSAT AND M.NUM_DOC > 0 AND MA.NUM_DOC > 0 WHERE ";
                switch (TipoComprobante)
                {
                    case 0:
                        sqlQuery += "MA.OrigenSAT = 'Clientes' ";
                        break;
                    case 1:
                        sqlQuery += "MA.OrigenSAT = 'Proveedores' ";
                        break;
                    default:
                        throw new Exception("Tipo de comprobante no valido.");
                }
                // Dates are formatted with the same fixed format used elsewhere in this class.
                sqlQuery += string.Format("AND M.FechaEmision BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", FechaInicial, FechaFinal);

                DataTable dtMetadata = SqlHelper.ExecuteDatatable(sqlQuery, ConnectionString);

                // COUNT without GROUP BY always yields exactly one row, so Rows[0] exists even
                // when nothing matches, and the result is then 0.
                return Convert.ToInt32(dtMetadata.Rows[0]["REGISTROS"]);
            }
            catch (Exception ex)
            {
                throw new Exception("GetCountImportedMetadata: " + ex.Message);
            }
        }
        /// <summary>
        /// Lists UUID, FechaEmision and FechaCancelacion for metadata rows issued by the RFC whose
        /// Estatus is 0, the value UpdateMetadataByUUID writes when it cancels a row. The range is
        /// inclusive at both ends, to the second. There is no NUM_DOC test, so rows hidden by
        /// Delete are included. A null rfc throws at Trim, and the error surfaces wrapped with the
        /// inner exception kept.
        /// </summary>
        public DataTable GetCanceledEmited(DateTime initialDate, DateTime finalDate, string rfc)
        {
            try
            {
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT");
                sqlQuery.AppendLine("UUID");
                sqlQuery.AppendLine(",FechaEmision");
                sqlQuery.AppendLine(",FechaCancelacion");
                sqlQuery.AppendLine("FROM " + this.HeaderTableName);
                sqlQuery.AppendLine("WHERE ");
                sqlQuery.AppendLine("Estatus = 0");
                sqlQuery.AppendLine("AND RFCEmisor = '" + EscapeSql(rfc.Trim()) + "'");
                sqlQuery.AppendLine("AND FechaEmision BETWEEN");
                sqlQuery.AppendLine(string.Format("'{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", initialDate, finalDate));
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), this.ConnectionString, this.CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetCanceledReceived: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Same columns and Estatus = 0 rule as GetCanceledEmited, for rows received by the RFC.
        /// RFCEmisor &lt;&gt; rfc leaves out invoices the RFC issued to itself, so those appear
        /// only on the emitted side. Several received queries below pair the conditions the same
        /// way, but ConteoMetadatosRecibidos, GetTotalComprobantes and GetEntityObjectByRank do
        /// not.
        /// </summary>
        public DataTable GetCanceledReceived(DateTime initialDate, DateTime finalDate, string rfc)
        {
            try
            {
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT");
                sqlQuery.AppendLine("UUID");
                sqlQuery.AppendLine(",FechaEmision");
                sqlQuery.AppendLine(",FechaCancelacion");
                sqlQuery.AppendLine("FROM " + this.HeaderTableName);
                sqlQuery.AppendLine("WHERE ");
                sqlQuery.AppendLine("Estatus = 0");
                sqlQuery.AppendLine("AND RfcReceptor = '" + EscapeSql(rfc.Trim()) + "'");
                sqlQuery.AppendLine("AND RFCEmisor <> '" + EscapeSql(rfc.Trim()) + "'");
                sqlQuery.AppendLine("AND FechaEmision BETWEEN");
                sqlQuery.AppendLine(string.Format("'{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", initialDate, finalDate));
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), this.ConnectionString, this.CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetCanceledReceived: " + ex.Message, ex);
            }
        }

        public DateTime GetFirstInvoice()
        {
            try
            {
                // Returns the earliest FechaFacturacionSAT in gMaestraSAT, read by that literal
                // table name rather than a looked-up header, with no NUM_DOC test. MIN over an
                // empty table gives one row holding NULL, whose ToString is empty, so an empty
                // table yields DateTime.MinValue. The value is turned into text and parsed back
                // under the current culture, which drops fractions of a second.
                DataTable dtComprobantes = SqlHelper.ExecuteDatatable("SELECT TOP 1 MIN(FechaFacturacionSAT) as FechaFacturacionSAT FROM gMaestraSAT;", this.ConnectionString, CommandTimeOut);
                if (dtComprobantes != null && dtComprobantes.Rows.Count > 0)
                {
                    return string.IsNullOrWhiteSpace(dtComprobantes.Rows[0]["FechaFacturacionSAT"].ToString()) ? DateTime.MinValue : Convert.ToDateTime(dtComprobantes.Rows[0]["FechaFacturacionSAT"].ToString());
                }
                return DateTime.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception("GetFirstInvoice: " + ex.Message, ex);
            }
        }

        /// <summary>
        ///     Revisa si existe Un UUID en la Base de Datos.
        /// </summary>
        /// <param name="UUID">Folio Fiscal para Revisar Si Existe.</param>
        /// <returns>Regresa True si existe el Registro sino regresará False.</returns>
        public bool ExistUUID(string UUID)
        {
            try
            {
                // Checks gMaestraSAT by its literal name, matching UUIDSAT exactly and ignoring
                // rows whose num_doc is not positive. The batch always selects a single bit, which
                // the cast turns into true or false.
                string masterComprobantesHeaderTable = "gMaestraSAT";
                return (bool)SqlHelper.ExecuteScalar(string.Format(@"if exists(select num_doc from {0} where UUIDSAT='{1}' and num_doc>0) select cast(1 as bit) as [RESULTADO]; else 	select cast(0 as bit) AS [RESULTADO]; ", masterComprobantesHeaderTable, EscapeSql(UUID)), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("ExistUUID: " + ex.Message, ex);
            }
        }

        public bool ExistUUIDInMetadatos(string UUID)
        {
            try
            {
                // Same test against the UUID column of the metadata header table. Database errors
                // come back wrapped with the inner exception kept.
                return (bool)SqlHelper.ExecuteScalar(string.Format(@"if exists(select num_doc from {0} where UUID='{1}' and num_doc>0) select cast(1 as bit) as [RESULTADO]; else 	select cast(0 as bit) AS [RESULTADO]; ", HeaderTableName, EscapeSql(UUID)), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("ExistUUIDInMetadatos: " + ex.Message, ex);
            }
        }

        /// <summary>
        ///     Agrega los indices en la base de datos para mejorar el desempeño
        ///     de las busquedas
        /// </summary>
        /// <returns>True or False en caso de todo sea agregado en indices a la base de datos</returns>
        public bool CreateIndexgMetadatosSAT()
        {
            // Builds one batch of guarded CREATE INDEX statements over the metadata header table
            // and gMaestraSAT and runs it at once. Each IF NOT EXISTS looks up the index name in
            // sys.indexes with no table filter, so an index with that name anywhere in the
            // database prevents creation. Running the method again adds only the indexes that are
            // missing. It returns true whenever the batch runs without an exception.
            string masterComprobantesHeaderTable = "gMaestraSAT";

            if (!string.IsNullOrWhiteSpace(masterComprobantesHeaderTable))
            {
                StringBuilder sqlQuery = new StringBuilder();
                // Index keys follow the filters of the queries they are named after. This one
                // covers FechaEmision, NUM_DOC and RFCEmisor and includes Monto, matching the
                // emitted metadata queries that filter on those columns and on Monto IS NOT NULL.
                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMetadatosSAT_EmitedMetadata')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMetadatosSAT_EmitedMetadata] ON [dbo].[" + HeaderTableName + "] ([FechaEmision], [NUM_DOC], [RFCEmisor])");
                sqlQuery.AppendLine("INCLUDE ([Monto])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMetadatosSAT_ReceivedMetadata')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMetadatosSAT_ReceivedMetadata] ON [dbo].[" + HeaderTableName + "] ([FechaEmision], [NUM_DOC], [RfcReceptor])");
                sqlQuery.AppendLine("INCLUDE ([Monto], [RFCEmisor])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMetadatosSAT_ConteoMetadatos')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMetadatosSAT_ConteoMetadatos] ON [dbo].[" + HeaderTableName + "] ([FechaEmision], [NUM_DOC], [RFCEmisor], [RfcReceptor])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                // The gMaestraSAT indexes lead with FechaFacturacionSAT because the date-range
                // master queries, such as ConsultarEmitidosBD and GetCanceledEmitedOnDb, filter on
                // it before the RFC columns.
                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMaestraSAT_ConsultarEmitidosBD')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMaestraSAT_ConsultarEmitidosBD] ON [dbo].[" + masterComprobantesHeaderTable + "] ([FechaFacturacionSAT], [RFCEmisorSAT])");
                sqlQuery.AppendLine("INCLUDE ([NUM_DOC], [UUIDSAT])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMaestraSAT_ConsultarRecibidosBD')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMaestraSAT_ConsultarRecibidosBD] ON [dbo].[" + masterComprobantesHeaderTable + "] ([FechaFacturacionSAT], [RFCReceptorSAT], [RFCEmisorSAT])");
                sqlQuery.AppendLine("INCLUDE ([NUM_DOC], [UUIDSAT])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMetadatosSAT_TotalComprobantes')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMetadatosSAT_TotalComprobantes] ON [dbo].[" + HeaderTableName + "] ([FechaEmision], [RfcEmisor], [RfcReceptor])");
                sqlQuery.AppendLine("INCLUDE ([NUM_DOC], [UUID])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMetadatosSAT_GetMissingEmitedUUIDs')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMetadatosSAT_GetMissingEmitedUUIDs] ON [dbo].[" + HeaderTableName + "] ([FechaEmision], [RFCEmisor], [UUID])");
                sqlQuery.AppendLine("INCLUDE ([NUM_DOC])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMaestraSAT_GetMissingEmitedUUIDs')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMaestraSAT_GetMissingEmitedUUIDs] ON [dbo].[" + masterComprobantesHeaderTable + "] ([FechaFacturacionSAT], [RFCEmisorSAT], [UUIDSAT])");
                sqlQuery.AppendLine("INCLUDE ([NUM_DOC])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMetadatosSAT_GetMissingReceivedUUIDs')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMetadatosSAT_GetMissingReceivedUUIDs] ON [dbo].[" + HeaderTableName + "] ([FechaEmision], [RfcReceptor], [UUID])");
                sqlQuery.AppendLine("INCLUDE ([NUM_DOC])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMaestraSAT_GetMissingReceivedUUIDs')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMaestraSAT_GetMissingReceivedUUIDs] ON [dbo].[" + masterComprobantesHeaderTable + "] ([FechaFacturacionSAT], [RFCReceptorSAT], [UUIDSAT])");
                sqlQuery.AppendLine("INCLUDE ([NUM_DOC])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMaestraSAT_GetDBMissingInvoicesByDates')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMaestraSAT_GetDBMissingInvoicesByDates] ON [dbo].[" + masterComprobantesHeaderTable + "] ([FECHAFACTURACIONSAT], [RFCEMISORSAT], [UUIDSAT])");
                sqlQuery.AppendLine("INCLUDE ([MESSAT], [FECHATIMBRADOSAT], [ANIOSAT])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMetadatosSAT_GetDBMissingInvoicesByDates')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMetadatosSAT_GetDBMissingInvoicesByDates] ON [dbo].[" + HeaderTableName + "] ([FECHAEMISION], [RFCEMISOR], [UUID])");
                sqlQuery.AppendLine("INCLUDE ([NOMBREEMISOR], [RFCRECEPTOR], [NOMBRERECEPTOR], [RFCPAC], [EFECTOCOMPROBANTE], [ESTATUS], [FECHACANCELACION], [MONTO], [FECHACERTIFICACIONSAT])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                sqlQuery.AppendLine("IF NOT EXISTS (SELECT name FROM sys.indexes WHERE name = 'IX_gMaestraSAT_GetCanceledEmitedAndReceivedOnDb')");
                sqlQuery.AppendLine("CREATE NONCLUSTERED INDEX [IX_gMaestraSAT_GetCanceledEmitedAndReceivedOnDb] ON [dbo].[" + masterComprobantesHeaderTable + "] ([FECHAFACTURACIONSAT], [RFCEMISORSAT], [CANCELADOSAT])");
                sqlQuery.AppendLine("INCLUDE ([UUIDSAT])");
                sqlQuery.AppendLine("WITH (SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF) ON [PRIMARY];");

                // All statements go to the server as one batch under CommandTimeOut.
                SqlHelper.ExecuteNonQuery(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
                return true;
            }
            else
            {
                throw new Exception(string.Format("No fue posible encontrar la tabla del book [{0}]", masterComprobantesHeaderTable));
            }
        }

        /// <summary>
        ///     Actualiza La Tabla GMaestra.
        /// </summary>
        /// <param name="uuid">UUID para la Tabla GMaestra</param>
        /// <param name="lastUser">Ultimo Usuario que Modifico</param>
        ///<param name="cancellationDate">Fecha de Cancelacion</param>
        /// <returns></returns>
        public int UpdateGMaestraByUUID(string uuid, string lastUser, object cancellationDate)
        {
            try
            {
                // Marks one gMaestraSAT row as cancelled. The change time is read once from
                // Funciones.GetDateTimeNow and written to both FechaCambioEstatusSAT and
                // FHA_CAMBIO, so the two always agree. The cancellation date, the user and the
                // UUID go as parameters through ExecuteCancellationUpdate, which returns how many
                // rows changed.
                DateTime dtChangeDate = Funciones.GetDateTimeNow();
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("UPDATE gMaestraSAT SET ");
                sqlQuery.AppendLine("FechaCancelacionSAT = @FechaCancelacion, ");
                sqlQuery.AppendLine(string.Format("FechaCambioEstatusSAT = '{0:yyyy-MM-dd HH:mm:ss}', ", dtChangeDate));
                sqlQuery.AppendLine("CanceladoSAT = 1, ");
                sqlQuery.AppendLine("InformacionSAT = 'Cancelado', ");
                sqlQuery.AppendLine("EstatusSAT = 'Cancelado', ");
                sqlQuery.AppendLine(string.Format("FHA_CAMBIO = '{0:yyyy-MM-dd HH:mm:ss}', ", dtChangeDate));
                sqlQuery.AppendLine("ULTIMOUSR = @UltimoUsr ");
                // The UUID is matched exactly, so only rows whose UUIDSAT equals the given value
                // change.
                sqlQuery.AppendLine("WHERE UUIDSAT = @UUID");
                // The CanceladoSAT != 1 guard lets the update happen only once: a second call for
                // the same UUID returns 0 and keeps the first cancellation date. A row whose
                // CanceladoSAT is NULL is skipped as well, because NULL != 1 is not true in SQL.
                sqlQuery.AppendLine("AND CanceladoSAT != 1");
                return ExecuteCancellationUpdate(sqlQuery.ToString(), uuid, lastUser, cancellationDate);
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateGMaestraByUUIS: " + ex.Message, ex);
            }
        }

        /// <summary>
        ///     Actualiza La Tabla de Metadata
        /// </summary>
        /// <param name="uuid">UUID para la Tabla GMaestra</param>
        /// <param name="lastUser">Ultimo Usuario que Modifico</param>
        ///<param name="cancellationDate">Fecha de Cancelacion</param>
        /// <returns></returns>
        public int UpdateMetadataByUUID(string uuid, string lastUser, object cancellationDate)
        {
            try
            {
                // Marks a metadata row as cancelled by setting Estatus to 0, the value that
                // GetCanceledEmited, GetCanceledReceived and the OnSAT lists read back. The header
                // table name is spliced into the SQL, so an empty name fails at the server and is
                // rethrown with this method's prefix.
                DateTime dtChangeDate = Funciones.GetDateTimeNow();
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("UPDATE " + HeaderTableName + " SET ");
                sqlQuery.AppendLine("FechaCancelacion = @FechaCancelacion, ");
                sqlQuery.AppendLine("Estatus = 0, ");
                sqlQuery.AppendLine(string.Format("FHA_CAMBIO = '{0:yyyy-MM-dd HH:mm:ss}', ", dtChangeDate));
                sqlQuery.AppendLine("ULTIMOUSR = @UltimoUsr ");
                // Like the master-table update, this one is an exact UUID match.
                sqlQuery.AppendLine("WHERE UUID = @UUID");
                sqlQuery.AppendLine("AND");
                // Estatus != 0 skips rows that are already cancelled, so a repeat call returns 0.
                // A row with NULL Estatus is skipped too.
                sqlQuery.AppendLine("Estatus != 0");
                return ExecuteCancellationUpdate(sqlQuery.ToString(), uuid, lastUser, cancellationDate);
            }
            catch (Exception ex)
            {
                throw new Exception("UpdateMetadataByUUIS: " + ex.Message, ex);
            }
        }

        public DataTable GetUUIDAndStatusMetadataEmited(DateTime initialDate, DateTime finalDate, string rfc, DataTable MetadataCanceledWS)
        {
            try
            {
                // Looks up the current Estatus and FechaCancelacion in the metadata table for the
                // UUIDs listed in MetadataCanceledWS, limited to rows the RFC issued in the
                // inclusive date range. The UUIDs are loaded into a table variable declared in the
                // same batch and joined on UUID. UUIDs that find no row are simply absent, and a
                // UUID listed twice yields its row twice.
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("DECLARE @UUIDs TABLE (UUID NVARCHAR(MAX));");
                // Each UUID is trimmed, its quotes are doubled and it is wrapped as ('...'). The
                // values are then numbered and grouped by index / 1000, because one INSERT ...
                // VALUES in SQL Server accepts at most 1000 row constructors. For example, 2,500
                // UUIDs fall into groups 0-999, 1000-1999 and 2000-2499, which gives three INSERT
                // statements. An empty input gives none, and the query returns no rows.
                // MetadataCanceledWS must have a UUID column.
                var insertVals = MetadataCanceledWS.AsEnumerable()
                    .Select(row => "('" + row["UUID"].ToString().Trim().Replace("'", "''") + "')")
                    .Select((x, i) => new { Index = i, Value = x })
                    .GroupBy(x => x.Index / 1000)
                    .Select(g => g.Select(x => x.Value));

                foreach (var val in insertVals)
                {
                    // string.Join puts commas between one group's row constructors, producing
                    // INSERT INTO @UUIDs (UUID) VALUES ('a'),('b');.
                    sqlQuery.AppendLine("INSERT INTO @UUIDs (UUID) VALUES " + string.Join(",", val) + ";");
                }

                sqlQuery.AppendLine("SELECT");
                sqlQuery.AppendLine("m.UUID, ");
                sqlQuery.AppendLine("m.Estatus, ");
                sqlQuery.AppendLine("m.FechaCancelacion");
                sqlQuery.AppendLine("FROM " + HeaderTableName + " m");
                sqlQuery.AppendLine("INNER JOIN @UUIDs u ON m.UUID = u.UUID");
                sqlQuery.AppendLine("WHERE");
                sqlQuery.AppendLine("m.RFCEmisor = '" + EscapeSql(rfc.Trim()) + "'");
                sqlQuery.AppendLine("AND m.FechaEmision BETWEEN");
                sqlQuery.AppendLine(string.Format("'{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", initialDate, finalDate));
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetUUIDAndEstatusMetadataEmited: " + ex.Message, ex);
            }
        }

        public DataTable GetUUIDAndStatusMetadataReceived(DateTime initialDate, DateTime finalDate, string rfc, DataTable MetadataCanceledWS)
        {
            try
            {
                // Same table-variable batching as the emitted version, limited to rows the RFC
                // received from another issuer in the date range.
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("DECLARE @UUIDs TABLE (UUID NVARCHAR(MAX));");
                var insertVals = MetadataCanceledWS.AsEnumerable()
                    .Select(row => "('" + row["UUID"].ToString().Trim().Replace("'", "''") + "')")
                    .Select((x, i) => new { Index = i, Value = x })
                    .GroupBy(x => x.Index / 1000)
                    .Select(g => g.Select(x => x.Value));

                foreach (var val in insertVals)
                {
                    sqlQuery.AppendLine("INSERT INTO @UUIDs (UUID) VALUES " + string.Join(",", val) + ";");
                }

                sqlQuery.AppendLine("SELECT");
                sqlQuery.AppendLine("m.UUID, ");
                sqlQuery.AppendLine("m.Estatus, ");
                sqlQuery.AppendLine("m.FechaCancelacion");
                sqlQuery.AppendLine("FROM " + HeaderTableName + " m");
                sqlQuery.AppendLine("INNER JOIN @UUIDs u ON m.UUID = u.UUID");
                sqlQuery.AppendLine("WHERE");
                sqlQuery.AppendLine("m.RfcReceptor = '" + EscapeSql(rfc.Trim()) + "'");
                sqlQuery.AppendLine("AND m.RFCEmisor <> '" + EscapeSql(rfc.Trim()) + "'");
                sqlQuery.AppendLine("AND m.FechaEmision BETWEEN");
                sqlQuery.AppendLine(string.Format("'{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", initialDate, finalDate));
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetUUIDAndEstatusMetadataReceived: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Obtiene una tabla con los UUID's y los status de cancelacion 
        /// de la base de datos gMaestraSAT emitidos
        /// </summary>
        /// <param name="rfc">Rfc de la empresa</param>
        /// <param name="MetadataCanceledWS">Tabla con UUID's de metadata.</param>
        /// <returns></returns>
        public DataTable GetUUIDSatAndCanceledSatCFDIEmited(string rfc, DataTable MetadataCanceledWS)
        {
            try
            {
                // Reads CanceladoSAT and FechaCancelacionSAT from gMaestraSAT for the supplied
                // UUIDs issued by the RFC, using the same batches of 1000. Unlike the metadata
                // lookups, there is no date range and no NUM_DOC test, so any master row whose
                // UUIDSAT is listed qualifies.
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("DECLARE @UUIDs TABLE (UUID NVARCHAR(MAX));");
                var insertVals = MetadataCanceledWS.AsEnumerable()
                    .Select(row => "('" + row["UUID"].ToString().Trim().Replace("'", "''") + "')")
                    .Select((x, i) => new { Index = i, Value = x })
                    .GroupBy(x => x.Index / 1000)
                    .Select(g => g.Select(x => x.Value));

                foreach (var val in insertVals)
                {
                    sqlQuery.AppendLine("INSERT INTO @UUIDs (UUID) VALUES " + string.Join(",", val) + ";");
                }

                sqlQuery.AppendLine("SELECT g.UUIDSAT, g.CanceladoSAT, g.FechaCancelacionSAT FROM gMaestraSAT g");
                sqlQuery.AppendLine("INNER JOIN @UUIDs u ON g.UUIDSAT = u.UUID");
                sqlQuery.AppendLine("WHERE");
                sqlQuery.AppendLine("g.RFCEmisorSAT = '" + EscapeSql(rfc.Trim()) + "';");
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetUUIDSatAndCanceladosSatCFDIEmited: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Obtiene una tabla con los UUID's y los status de cancelacion en gMaestra
        /// de la base de datos gMaestraSAT recibidos
        /// </summary>
        /// <param name="rfc">Rfc de la empresa</param>
        /// <param name="MetadataCanceledWS">Tabla con UUID's de metadata.</param>
        /// <returns></returns>
        public DataTable GetUUIDSatAndCanceledSatCfdiReceived(string rfc, DataTable MetadataCanceledWS)
        {
            try
            {
                // Same master-table lookup for UUIDs the RFC received from another issuer.
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("DECLARE @UUIDs TABLE (UUID NVARCHAR(MAX));");
                var insertVals = MetadataCanceledWS.AsEnumerable()
                    .Select(row => "('" + row["UUID"].ToString().Trim().Replace("'", "''") + "')")
                    .Select((x, i) => new { Index = i, Value = x })
                    .GroupBy(x => x.Index / 1000)
                    .Select(g => g.Select(x => x.Value));

                foreach (var val in insertVals)
                {
                    sqlQuery.AppendLine("INSERT INTO @UUIDs (UUID) VALUES " + string.Join(",", val) + ";");
                }

                sqlQuery.AppendLine("SELECT g.UUIDSAT, g.CanceladoSAT, g.FechaCancelacionSAT FROM gMaestraSAT g");
                sqlQuery.AppendLine("INNER JOIN @UUIDs u ON g.UUIDSAT = u.UUID");
                sqlQuery.AppendLine("WHERE");
                sqlQuery.AppendLine("g.RFCReceptorSAT = '" + EscapeSql(rfc.Trim()) + "' AND");
                sqlQuery.AppendLine("g.RFCEmisorSAT <> '" + EscapeSql(rfc.Trim()) + "'");
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetUUIDSatAndCanceladosSatCfdiReceived: " + ex.Message, ex);
            }
        }

        public string getConnectionMinetraCorp(int projectID)
        {
            try
            {
                // Reads the project's DBPROJECTS row from the database named by
                // CONFIG_CORP.DbMinetraConnectionString, not from this instance's connection, with
                // a timeout of 999. projectID is an int, so it enters the SQL as a plain number.
                DataTable dtInfoProject = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM DBPROJECTS WHERE PROJECTID={0}", projectID),
                                                                       CONFIG_CORP.DbMinetraConnectionString, 999);
                // If no project matches, Rows[0] throws and the catch rethrows the message with a
                // prefix. Otherwise the row is mapped by CLS_Project.GetEntityObjectDecrypt, and
                // its Ebook server, user, password and database fields build the returned
                // connection string.
                CLS_ProjectInfo ProjectInfo = new LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_Project().GetEntityObjectDecrypt(dtInfoProject.Rows[0]);
                return SqlHelper.BuildSQLConnectionString(ProjectInfo.EbookServer, ProjectInfo.EbookUser, ProjectInfo.EbookPassword, ProjectInfo.EbookDatabase);
            }
            catch (Exception ex)
            {
                throw new Exception("getConnectionMinetraCorp: " + ex.Message);
            }
        }

        /// <summary>
        ///     Recupera La Colección de Folios Fiscales Importados Relacionados por fecha de emision de la
        ///     tabla Metadatos.
        /// </summary>
        /// <param name="InitialDate">Fecha Inicial de la consulta.</param>
        /// <param name="FinalDate">Fecha Final de la Consulta</param>
        /// <returns></returns>
        public List<CLS_MetadatoSAT_Info> GetEntityObjectByRankandproject(DateTime InitialDate, DateTime FinalDate, string builderconnection)
        {
            try
            {
                // Works entirely on the builderconnection argument: the header name is looked up
                // there and the query runs there. It can therefore read another project's
                // database, such as one reached through getConnectionMinetraCorp, while this
                // instance stays bound to its own.
                List<CLS_MetadatoSAT_Info> GetcolectionMetadatosSAT = new List<CLS_MetadatoSAT_Info>();
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA();
                MaestraDal.ConnectionString = builderconnection;
                string HeaderTablename = MaestraDal.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTablename))
                {
                    // Both dates are cut to yyyy-MM-dd, so the time of InitialDate is ignored and
                    // the upper bound is the midnight after FinalDate, exclusive. InitialDate at
                    // 15:30 on day D and FinalDate on day E return every row from D 00:00 up to,
                    // but not including, E+1 00:00. Rows with a NULL Monto or a NUM_DOC that is
                    // not positive are left out.
                    DataTable dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE {1}>='{2}' AND {1}<'{3}' AND NUM_DOC>0 AND {4} is not null", HeaderTablename, "FechaEmision", InitialDate.ToString("yyyy-MM-dd"), FinalDate.AddDays(1).ToString("yyyy-MM-dd"), "Monto"),
                                      builderconnection);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            GetcolectionMetadatosSAT.Add(GetEntityObject(row));
                        }
                    }
                    return GetcolectionMetadatosSAT;
                }
                // A missing header table throws here, and the catch below wraps that exception
                // again, so the caller sees the GetEntityObjectByRank prefix in front of this
                // message.
                throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByRank: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Recupera La Colección de Folios Fiscales Importados Relacionados por fecha de emision de la tabla Metadatos.
        /// </summary>
        /// <param name="InitialDate">Fecha Inicial de la consulta.</param>
        /// <param name="FinalDate">Fecha Final de la Consulta</param>
        /// <returns></returns>
        public List<CLS_MetadatoSAT_Info> GetEntityObjectByRankFechas(DateTime InitialDate, DateTime FinalDate)
        {
            try
            {
              
                // Same whole-day range, Monto rule and NUM_DOC rule as
                // GetEntityObjectByRankandproject, but on this instance's connection with
                // CommandTimeOut. The query uses the table name looked up just below, while the
                // emptiness check reads the HeaderTableName field set from ConnectionString.
                List<CLS_MetadatoSAT_Info> GetcolectionMetadatosSAT = new List<CLS_MetadatoSAT_Info>();
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA();
                MaestraDal.ConnectionString = this.ConnectionString;
                String HeaderTablename = MaestraDal.GetHeaderTableName(BookName);
                if (!String.IsNullOrEmpty(this.HeaderTableName))
                {
                    DataTable dt = SqlHelper.ExecuteDatatable(String.Format("SELECT * FROM {0} WHERE {1}>='{2}' AND {1}<'{3}' AND NUM_DOC>0 AND {4} is not null", HeaderTablename,"FechaEmision",InitialDate.ToString("yyyy-MM-dd"),FinalDate.AddDays(1).ToString("yyyy-MM-dd"), "Monto"),
                                      ConnectionString, this.CommandTimeOut);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            GetcolectionMetadatosSAT.Add(GetEntityObject(row));
                        }
                    }
                    return GetcolectionMetadatosSAT;
                }

                throw new Exception(String.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetEntityObjectByRank: {0}", ex.Message));
            }
        }

        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRank(DateTime InitialDate, DateTime FinalDate)
        {
            try
            {
                // Produces per-day counts of emitted and received metadata for the company
                // returned by CLS_CompaniaBAL.GetCompaniaInfo. All rows for the whole range with
                // positive NUM_DOC are fetched once and then counted in memory with
                // DataTable.Select, one filter per day and per direction.
                CLS_MAESTRA MaestraDal = new CLS_MAESTRA();
                MaestraDal.ConnectionString = this.ConnectionString;
                string HeaderTablename = MaestraDal.GetHeaderTableName(BookName);
                List<CLS_SatCfdiDiarioInfo> GetcolectionMetadatosSAT = new List<CLS_SatCfdiDiarioInfo>();
                var compania = (new CLS_CompaniaBAL() { ConnectionString = ConnectionString }).GetCompaniaInfo();
                if (!String.IsNullOrEmpty(HeaderTablename))
                {
                    StringBuilder sqlQuery = new StringBuilder();

                    sqlQuery.AppendLine("SELECT * FROM " + HeaderTablename + " WHERE FechaEmision >= '" + InitialDate.ToString("yyyy-MM-dd") + "'");
                    // The upper bound is the day after FinalDate with <, so all of FinalDate is
                    // included.
                    sqlQuery.AppendLine("AND FechaEmision < '" + FinalDate.AddDays(1).ToString("yyyy-MM-dd") + "' AND NUM_DOC > 0");
                    sqlQuery.AppendLine("ORDER BY FechaEmision");



                    DataTable dt = SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString);
                    // If the range holds no rows at all, the method returns an empty list rather
                    // than a zero count for each day.
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        List<string> Fechas = new List<string>();
                        CLS_SatCfdiDiarioInfo xCfdiDiario;
                        //Guarda los dias rango de fecha solicitado
                        for (DateTime Day = InitialDate.Date; Day <= FinalDate.Date; Day = Day.AddDays(1))
                        {
                            // Each day from InitialDate to FinalDate, inclusive, is listed as
                            // yyyy-MM-dd text. A range from D to D+2 gives three days, and the two
                            // passes below then add six entries, the three emitted ones first.
                            string strFecha = Day.ToString("yyyy-MM-dd");
                            if (!Fechas.Contains(strFecha))
                            {
                                Fechas.Add(strFecha);
                            }
                        }
                        //Verificar datos de metadata emitidos
                        for (int i = 0; i < Fechas.Count; i++)
                        {
                            // The day filter ends at 23:59:59, so a row at 23:59:59.5 is inside
                            // the SQL range but is counted on no day.
                            DataRow[] dr = dt.Select("RFCEmisor = '" + compania.Rfc + "' AND FechaEmision >= '" + Fechas[i] + " 00:00:00' AND FechaEmision <= '" + Fechas[i] + " 23:59:59'");
                            xCfdiDiario = new CLS_SatCfdiDiarioInfo();
                            xCfdiDiario.MasQuinientos = false;
                            // Convert.ToDateTime parses the yyyy-MM-dd text back to midnight of
                            // that day. MasQuinientos is always false and IdSolicitud is always 0
                            // here, whereas GetDailyByMetadata computes the flag.
                            xCfdiDiario.Fecha = Convert.ToDateTime(Fechas[i]);
                            xCfdiDiario.Estatus = CLS_SatCfdiDiarioInfo.TEstatus.Existente;
                            xCfdiDiario.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Emitidos;
                            xCfdiDiario.Cantidad = dr.Length;
                            xCfdiDiario.IdSolicitud = 0;

                            GetcolectionMetadatosSAT.Add(xCfdiDiario);
                        }
                        //Verificar datos de metadatos recibidos
                        for (int i = 0; i < Fechas.Count; i++)
                        {
                            // The received pass matches only RfcReceptor and does not rule out the
                            // company as issuer, so a self-issued invoice is counted in both
                            // passes.
                            DataRow[] dr = dt.Select("RfcReceptor = '" + compania.Rfc + "' AND FechaEmision >= '" + Fechas[i] + " 00:00:00' AND FechaEmision <= '" + Fechas[i] + " 23:59:59' ");
                            xCfdiDiario = new CLS_SatCfdiDiarioInfo();
                            xCfdiDiario.MasQuinientos = false;
                            xCfdiDiario.Fecha = Convert.ToDateTime(Fechas[i]);
                            xCfdiDiario.Estatus = CLS_SatCfdiDiarioInfo.TEstatus.Existente;
                            xCfdiDiario.TipoComprobante = CLS_SatCfdiDiarioInfo.Tipo.Recibidos;
                            xCfdiDiario.Cantidad = dr.Length;
                            xCfdiDiario.IdSolicitud = 0;

                            GetcolectionMetadatosSAT.Add(xCfdiDiario);
                        }
                    }
                    return GetcolectionMetadatosSAT;
                }

                throw new Exception("No encontré la tabla de encabezado del book [gMetadatosSAT].");
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetEntityObjectByRank: {0}", ex.Message));
            }
        }
       
        /// <summary>
        ///     Recupera el DataTable de los metadatos emitidos de un rango de fechas.
        /// </summary>
        /// <param name="StartDate">Fecha de inicio de la busqueda.</param>
        /// <param name="EndDate">Fecha de fin de la busqueda.</param>
        public DataTable GetEmitedMetadataByDates(DateTime StartDate, DateTime EndDate, string RFC)
        {

            try
            {
                // Looks the header name up afresh on this instance's connection and throws when it
                // is blank.
                string _tablename = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
                if (string.IsNullOrWhiteSpace(_tablename)) throw new Exception("No se cargo el nombre del encabezado del book");

                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT * FROM " + _tablename + " WHERE NUM_DOC > 0 AND");
                // The "s" format gives yyyy-MM-ddTHH:mm:ss whatever the culture, and it drops
                // milliseconds. The upper bound is EndDate plus one second, exclusive, so an
                // EndDate of 23:59:59 takes in everything up to the next midnight, including
                // fractions of that last second. Only rows with positive NUM_DOC and a non-NULL
                // Monto are returned.
                sqlQuery.AppendLine("FechaEmision >= '" + StartDate.ToString("s") + "' AND");
                sqlQuery.AppendLine("FechaEmision < '" + EndDate.AddSeconds(1).ToString("s") + "' AND");
                sqlQuery.AppendLine("Monto IS NOT NULL AND");
                sqlQuery.AppendLine("RFCEmisor = '" + EscapeSql(RFC) + "'");

                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetMetadatosByFechas: " + ex.Message);
            }

        }

        /// <summary>
        ///     Recupera el DataTable de los metadatos recibidos de un rango de fecha.
        /// </summary>
        /// <param name="StartDate">Fecha de inicio de la busqueda.</param>
        /// <param name="EndDate">Fecha de fin de la busqueda.</param>
        public DataTable GetReceivedMetadataByDates(DateTime StartDate, DateTime EndDate, string RFC)
        {
            try
            {
                // Same window and Monto rule as GetEmitedMetadataByDates, for rows the RFC
                // received from another issuer.
                string _tablename = new CLS_MAESTRA() { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
                if (string.IsNullOrWhiteSpace(_tablename)) throw new Exception("No se cargo el nombre del encabezado del book");

                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT * FROM " + _tablename + " WHERE NUM_DOC > 0 AND");
                sqlQuery.AppendLine("FechaEmision >= '" + StartDate.ToString("s") + "' AND");
                sqlQuery.AppendLine("FechaEmision < '" + EndDate.AddSeconds(1).ToString("s") + "' AND");
                sqlQuery.AppendLine("Monto IS NOT NULL AND");
                sqlQuery.AppendLine("RfcReceptor = '" + EscapeSql(RFC) + "' AND");
                sqlQuery.AppendLine("RFCEmisor <> '" + EscapeSql(RFC) + "'");

                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception Ex)
            {
                throw new Exception("GetMetadatosByFechas: " + Ex.Message);
            }
        }
        /// <summary>
        /// Devuelve el conteo de los metadatos emitidos
        /// </summary>
        /// <param name="Fecha"></param>
        /// <param name="RFCEmisor"></param>
        /// <returns></returns>
        public int ConteoMetadatosEmitidos(string Fecha, string RFCEmisor, string Connection)
        {
            try
            {
                // Counts one day's metadata rows with positive NUM_DOC issued by the RFC. It uses
                // the Connection argument rather than this instance's connection, and it fetches
                // every matching row and takes Rows.Count.
                string metaheader = new CLS_MAESTRA { ConnectionString = Connection }.GetHeaderTableName(BookName);
                // Fecha is parsed under the current culture, and only its day is used. In the
                // yyyy/MM/dd format below, each '/' is replaced by the current culture's date
                // separator, not kept as a literal slash. The bounds run from that day's midnight
                // up to the next midnight, exclusive.
                DateTime Date = Convert.ToDateTime(Fecha);

                //Columnas para realizar conteo de metadatos.
                string sqlQuery = String.Format(" select * FROM {0} where NUM_DOC > 0 AND {1}= '{3}' and {2} >= '{4}' and {2} < '{5}'",
                    metaheader,
                    "RFCEmisor",
                    "FechaEmision",
                    EscapeSql(RFCEmisor),
                    Date.ToString("yyyy/MM/dd"),
                    Date.AddDays(1).ToString("yyyy/MM/dd"));

                return SqlHelper.ExecuteDatatable(sqlQuery,Connection).Rows.Count;
            }
            catch (Exception Ex)
            {
                throw new Exception("ConteoMetadatosEmitidos: " + Ex.Message);
            }
        }
        /// <summary>
        /// Devuelve el conteo de los metadatos recibidos
        /// </summary>
        /// <param name="Fecha"></param>
        /// <param name="RFCReceptor"></param>
        /// <returns></returns>
        public int ConteoMetadatosRecibidos(string Fecha, string RFCReceptor, string Connection)
        {
            try
            {
                // Same one-day count for rows the RFC received. The issuer is not checked, so
                // self-issued rows are counted here as well.
                DateTime Date = Convert.ToDateTime(Fecha);
                string metaheader = new CLS_MAESTRA { ConnectionString = Connection }.GetHeaderTableName(BookName);


                //Columnas para realizar conteo de Metadatos.
                string sqlQuery = String.Format(" select * FROM {0} where NUM_DOC > 0 AND {1}= '{3}' and {2} >= '{4}' and {2} < '{5}'",
                    metaheader,
                    "RfcReceptor",
                    "FechaEmision",
                    EscapeSql(RFCReceptor),
                    Date.ToString("yyyy/MM/dd"),
                    Date.AddDays(1).ToString("yyyy/MM/dd"));

                return SqlHelper.ExecuteDatatable(sqlQuery,Connection).Rows.Count;
            }
            catch (Exception Ex)
            {
                throw new Exception("ConteoMetadatosEmitidos: " + Ex.Message);
            }
        }
        /// <summary>
        /// Obtiene los registros de comporbantes emitidos.
        /// </summary>
        /// <param name="FechaInicial"></param>
        /// <param name="FechaFinal"></param>
        /// <param name="CompanyRFC"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable ConsultarEmitidosBD(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC, string Connection) {
            // Passing false compares whole days, ignoring the time parts of both dates.
            return ConsultarEmitidosBD(FechaInicial, FechaFinal, CompanyRFC, Connection, false);
        }

        public DataTable ConsultarEmitidosBD(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC, string Connection, bool specifyHours)
        {
            try
            {
                // With specifyHours false, both bounds compare CONVERT(DATE, ...) with the day, so
                // times are ignored and the whole last day counts. With true, full timestamps are
                // compared inclusively. A FechaFinal of 10:00 on day E therefore includes all of E
                // in the first mode but stops at E 10:00:00 in the second.
                string dateColumn = specifyHours ? $"FechaFacturacionSAT >= '{FechaInicial:yyyy-MM-dd HH:mm:ss}'" : $"CONVERT(DATE,FechaFacturacionSAT) >= '{FechaInicial:yyyy-MM-dd}'";
                string dateColumn2 = specifyHours ? $"FechaFacturacionSAT <= '{FechaFinal:yyyy-MM-dd HH:mm:ss}'" : $"CONVERT(DATE,FechaFacturacionSAT) <= '{FechaFinal:yyyy-MM-dd}'";
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT");
                // Rows are grouped by day, so a day with no invoices is missing from the result
                // rather than listed with a zero count.
                sqlQuery.AppendLine("    CONVERT(DATE,FechaFacturacionSAT) as Fecha");
                sqlQuery.AppendLine("    ,COUNT(NUM_DOC) AS Cantidad");
                sqlQuery.AppendLine("FROM gMaestraSAT");
                sqlQuery.AppendLine("WHERE NUM_DOC > 0");
                sqlQuery.AppendLine("AND " + dateColumn + " AND " + dateColumn2);
                // LEN(UUIDSAT) = 36 keeps values with the length of a hyphenated UUID. LEN ignores
                // trailing spaces, so a 36-character value padded with spaces still passes.
                sqlQuery.AppendLine("AND LEN(UUIDSAT) = 36");
                // Both the column and the argument are trimmed before the comparison, so padded
                // RFCs on either side still match. The query runs on the Connection argument.
                sqlQuery.AppendLine("AND LTRIM(RTRIM(RFCEmisorSAT)) = '" + EscapeSql(CompanyRFC.Trim()) + "'");
                sqlQuery.AppendLine("GROUP BY CONVERT(DATE,FechaFacturacionSAT)");
                sqlQuery.AppendLine("ORDER BY Fecha");
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), Connection, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("ConsultarEmitidosBD: " + ex.Message);
            }
        }

        /// <summary>
        ///     Obtiene los registros de comprobantes recibidos
        /// </summary>
        /// <param name="FechaInicial"></param>
        /// <param name="FechaFinal"></param>
        /// <param name="CompanyRFC"></param>
        /// <param name="Connection"></param>
        /// <returns></returns>
        public DataTable ConsultarRecibidosBD(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC, string Connection) {
            return ConsultarRecibidosBD(FechaInicial, FechaFinal, CompanyRFC, Connection, false);
        }
        public DataTable ConsultarRecibidosBD(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC, string Connection, bool specifyHours)
        {
            try
            {
                // Same date modes, length test and per-day grouping as ConsultarEmitidosBD, for
                // invoices the RFC received from another issuer, on the Connection argument.
                string dateColumn = specifyHours ? $"FechaFacturacionSAT >= '{FechaInicial:yyyy-MM-dd HH:mm:ss}'" : $"CONVERT(DATE,FechaFacturacionSAT) >= '{FechaInicial:yyyy-MM-dd}'";
                string dateColumn2 = specifyHours ? $"FechaFacturacionSAT <= '{FechaFinal:yyyy-MM-dd HH:mm:ss}'" : $"CONVERT(DATE,FechaFacturacionSAT) <= '{FechaFinal:yyyy-MM-dd}'";
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT");
                sqlQuery.AppendLine("    CONVERT(DATE,FechaFacturacionSAT) AS Fecha");
                sqlQuery.AppendLine("    ,COUNT(NUM_DOC) AS Cantidad");
                sqlQuery.AppendLine("FROM gMaestraSAT");
                sqlQuery.AppendLine("WHERE NUM_DOC > 0");
                sqlQuery.AppendLine("AND " + dateColumn + " AND " + dateColumn2);
                sqlQuery.AppendLine("AND LEN(UUIDSAT) = 36");
                sqlQuery.AppendLine("AND LTRIM(RTRIM(RFCReceptorSAT)) = '" + EscapeSql(CompanyRFC.Trim()) + "'");
                sqlQuery.AppendLine("AND LTRIM(RTRIM(RFCEmisorSAT)) <> '" + EscapeSql(CompanyRFC.Trim()) + "'");
                sqlQuery.AppendLine("GROUP BY CONVERT(DATE,FechaFacturacionSAT)");
                sqlQuery.AppendLine("ORDER BY Fecha");
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), Connection, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("ConsultarRecibidosBD: " + ex.Message);
            }
        }

        /// <summary>
        ///     Recupera el Total de Folios Encontrados en la fechas para Recibidos/Emitidos de la
        ///     tabla Maestra.
        /// </summary>
        /// <param name="FechaInicial">Fecha inicial del 1er Rango de Busqueda</param>
        /// <param name="FechaFinal">Fecha Final del 2do Rango de Busqueda</param>
        /// <param name="RFC">Rfc del Emisor/Receptor.</param>
        /// <param name="TipoComprobante">Recibidos/Emitidos</param>
        /// <returns></returns>
        public int GetTotalComprobantes(DateTime FechaInicial, DateTime FechaFinal, string RFC, CLS_SolicitudUsuario_Info.Tipo_Comprobante TipoComprobante)
        {
            try
            {
                // Counts metadata rows with positive NUM_DOC in the inclusive range. The "s"
                // format keeps whole seconds but drops milliseconds, so a row at FechaFinal plus
                // half a second is outside the range. The header name is looked up again on this
                // instance's connection.
                CLS_MAESTRA MaestraDAL = new CLS_MAESTRA { ConnectionString = ConnectionString };
                string MetadatosHeaderTable = MaestraDAL.GetHeaderTableName(BookName);
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT Count(NUM_DOC) AS Cantidad");
                sqlQuery.AppendLine("FROM " + MetadatosHeaderTable);
                sqlQuery.AppendLine("WHERE NUM_DOC > 0");
                sqlQuery.AppendLine("AND FechaEmision >= '" + FechaInicial.ToString("s") + "'");
                sqlQuery.AppendLine("AND FechaEmision <= '" + FechaFinal.ToString("s") + "'");
                // Emitidos filters on RfcEmisor. Every other value, Recibidos included, filters on
                // RfcReceptor without ruling out self-issued rows. LTRIM(RTRIM()) trims the RFC
                // literal on the server side.
                switch (TipoComprobante)
                {
                    case CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos:
                        sqlQuery.AppendLine("AND Len(UUID) = 36");
                        sqlQuery.AppendLine("AND RfcEmisor = LTRIM(RTRIM('" + EscapeSql(RFC) + "'))");
                        break;
                    default:
                        sqlQuery.AppendLine("AND Len(UUID) = 36");
                        sqlQuery.AppendLine("AND RfcReceptor = LTRIM(RTRIM('" + EscapeSql(RFC) + "'))");
                        break;
                }

                DataTable dtMetadataTotal = SqlHelper.ExecuteDatatable(sqlQuery.ToString(), this.ConnectionString);
                if (dtMetadataTotal != null && dtMetadataTotal.Rows.Count > 0)
                {
                    // COUNT always yields one row, so the fallback of 0 below matters only when no
                    // table comes back.
                    return Convert.ToInt32(dtMetadataTotal.Rows[0]["Cantidad"]);
                }

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception("GetTotalComprobantes: " + ex.Message);
            }
        }

        /// <summary>
        ///     Recupera los regintros de la taabla de encabezado con comprabantes Emitidos.
        /// </summary>
        /// <param name="FechaInicial">Fecha a inicial a consultar</param>
        /// <param name="FechaFinal">Fecha final a consultar</param>
        /// <param name="CompanyRFC">Rfc de la compania</param>

        public DataTable GetTableEmitidos(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC)
        {
            // Passing false compares whole days, ignoring the time parts of both dates.
            return GetTableEmitidos(FechaInicial, FechaFinal, CompanyRFC, false);
        }

        public DataTable GetTableEmitidos(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC, bool specifyHours)
        {
            try
            {
                // With specifyHours false, BETWEEN compares the date part with day strings and so
                // covers both end days completely. With true, it compares the full FechaEmision
                // inclusively to the second. Either way the result is one row per day that has
                // rows, read from this instance's HeaderTableName.
                string dateColumn = specifyHours ? "FechaEmision" : "(Convert(date,FechaEmision))";
                string date1 = specifyHours ? $"{FechaInicial:yyyy-MM-dd HH:mm:ss}" : $"{FechaInicial:yyyy-MM-dd}";
                string date2 = specifyHours ? $"{FechaFinal:yyyy-MM-dd HH:mm:ss}" : $"{FechaFinal:yyyy-MM-dd}";
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT");
                sqlQuery.AppendLine("    CONVERT(date,FechaEmision) as Fecha,");
                sqlQuery.AppendLine("    COUNT(NUM_DOC) as Cantidad");
                sqlQuery.AppendLine("FROM " + this.HeaderTableName);
                sqlQuery.AppendLine("WHERE NUM_DOC > 0");
                sqlQuery.AppendLine("AND LTRIM(RTRIM(RFCEmisor)) = '" + EscapeSql(CompanyRFC.Trim()) + "'");
                sqlQuery.AppendLine("AND " + dateColumn + " BETWEEN '" + date1 + "' AND '" + date2 + "'");
                sqlQuery.AppendLine("AND LEN(UUID) = 36");
                sqlQuery.AppendLine("GROUP BY (Convert(date,FechaEmision))");
                sqlQuery.AppendLine("ORDER BY Fecha");
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("ConsultarEmitidosBD: " + ex.Message);
            }
        }

        /// <summary>
        /// Recupera los regintros de la taabla de encabezado con comprabantes Recibibos.
        /// </summary>
        /// <param name="FechaInicial">Fecha a inicial a consultar</param>
        /// <param name="FechaFinal">Fecha final a consultar</param>
        /// <param name="CompanyRFC">Rfc de la compania</param>

        public DataTable GetTableRecibidos(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC)
        {
            return GetTableRecibidos(FechaInicial, FechaFinal, CompanyRFC, false);
        }

        public DataTable GetTableRecibidos(DateTime FechaInicial, DateTime FechaFinal, string CompanyRFC, bool specifyHours)
        {
            try
            {
                // Same date modes and grouping as GetTableEmitidos, for rows the RFC received from
                // another issuer.
                string dateColumn = specifyHours ? "FechaEmision" : "(Convert(date,FechaEmision))";
                string date1 = specifyHours ? $"{FechaInicial:yyyy-MM-dd HH:mm:ss}" : $"{FechaInicial:yyyy-MM-dd}";
                string date2 = specifyHours ? $"{FechaFinal:yyyy-MM-dd HH:mm:ss}" : $"{FechaFinal:yyyy-MM-dd}";
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT");
                sqlQuery.AppendLine("    CONVERT(date,FechaEmision) as Fecha,");
                sqlQuery.AppendLine("    COUNT(NUM_DOC) as Cantidad");
                sqlQuery.AppendLine("FROM " + this.HeaderTableName);
                sqlQuery.AppendLine("WHERE NUM_DOC > 0");
                sqlQuery.AppendLine("AND LTRIM(RTRIM(RfcReceptor)) = '" + EscapeSql(CompanyRFC.Trim()) + "'");
                sqlQuery.AppendLine("AND LTRIM(RTRIM(RFCEmisor)) <> '" + EscapeSql(CompanyRFC.Trim()) + "'");
                sqlQuery.AppendLine("AND " + dateColumn + " BETWEEN '" + date1 + "' AND '" + date2 + "'");
                sqlQuery.AppendLine("AND LEN(UUID) = 36");
                sqlQuery.AppendLine("GROUP BY (Convert(date,FechaEmision))");
                sqlQuery.AppendLine("ORDER BY Fecha");
                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetTableRecibidosBD: " + ex.Message);
            }
        }

        /// <summary>
        /// Recupera los UUID que se encuentran en la tabla de Metadatos pero NO en la tabla de gMaestraSAT (emitidos)
        /// </summary>
        /// <param name="StartDate">Fecha de Inicio de busqueda</param>
        /// <param name="EndDate">Fecha FInal de busqueda</param>
        /// <returns>Recupera Tabla con UUID's de Metadatos</returns>
        public DataTable GetMissingEmitedUUIDs(DateTime StartDate, DateTime EndDate, string CompanyRFC)
        {
            try
            {
                StringBuilder sqlQuery = new StringBuilder();
                // Finds metadata UUIDs issued by the RFC that have no matching gMaestraSAT row, in
                // one batch that builds session temp tables. The metadata side filters on
                // FechaEmision with no NUM_DOC test. The master side filters on
                // FECHAFACTURACIONSAT, NUM_DOC > 0 and a 36-character UUIDSAT. Because each table
                // uses its own date column, an invoice whose two dates fall on opposite sides of a
                // range bound is reported as missing.
                sqlQuery.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#METADATA')) IS NOT NULL");
                sqlQuery.AppendLine("	DROP TABLE #METADATA");
                sqlQuery.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#GMASTERSAT')) IS NOT NULL");
                sqlQuery.AppendLine("	DROP TABLE #MASTERSAT");
                sqlQuery.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#RESULT')) IS NOT NULL");
                sqlQuery.AppendLine("	DROP TABLE #RESULT");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("SELECT M.UUID INTO #METADATA FROM " + HeaderTableName + " M");
                sqlQuery.AppendLine(string.Format("WHERE M.{0} BETWEEN '{1:yyyy-MM-dd HH:mm:ss}' AND '{2:yyyy-MM-dd HH:mm:ss}'", "FechaEmision", StartDate, EndDate));
                sqlQuery.AppendLine("AND M.RFCEmisor = '" + EscapeSql(CompanyRFC) + "'");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine(string.Format("SELECT G.UUIDSAT INTO #MASTERSAT FROM gMaestraSAT G WHERE G.FECHAFACTURACIONSAT BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", StartDate, EndDate));
                sqlQuery.AppendLine("AND G.NUM_DOC > 0 AND LEN(G.UUIDSAT) = 36 AND G.RFCEMISORSAT = '" + EscapeSql(CompanyRFC) + "'");
                sqlQuery.AppendLine("");
                // The LEFT JOIN with G.UUIDSAT IS NULL keeps only metadata UUIDs that have no
                // master row. A UUID that appears twice in the metadata range is returned twice.
                sqlQuery.AppendLine("SELECT M.UUID INTO #RESULT FROM #METADATA M LEFT JOIN #MASTERSAT G ON M.UUID = G.UUIDSAT WHERE G.UUIDSAT IS NULL");
                sqlQuery.AppendLine("");
                // The SELECT ... INTO statements return no rows, so this final SELECT supplies the
                // returned table.
                sqlQuery.AppendLine("SELECT * FROM #RESULT");
                sqlQuery.AppendLine("");
                // The temp tables are dropped at the end of the batch, so the session does not
                // carry them into the next call.
                sqlQuery.AppendLine("DROP TABLE #METADATA");
                sqlQuery.AppendLine("DROP TABLE #MASTERSAT");
                sqlQuery.AppendLine("DROP TABLE #RESULT");

                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetMissingEmitedUUIDs: " + ex.Message);
            }
        }
        public DataTable ExecuteGetMissingCfdis(DateTime startDate, DateTime endDate, string RFC, string ConnectionString)
        {
            try
            {
                // Calls usp_GetMissingCfdis, which CreateGetMissingCfdis installs, passing the
                // values in a Hashtable keyed by the @ names used in the EXEC text. The
                // ConnectionString parameter hides the property, so the call runs on the
                // connection passed in.
                string sqlQuery = "EXEC usp_GetMissingCfdis @startDate, @endDate, @CompanyRFC";
                Hashtable parameters = new Hashtable
                {
                    { "@startDate", startDate },
                    { "@endDate", endDate },
                    { "@CompanyRFC", RFC }
                };

                return SqlHelper.ExecuteDatatable(sqlQuery, parameters, ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("ExecuteGetMissingCfdis: " + ex.Message);
            }
        }

        public DataTable ExecuteSpSatMetadataVsCfidsGmaestra(DateTime startDate, DateTime endDate, string RFC, string ConnectionString, bool OnlyMissing = false)
        {
            try
            {
                // Calls usp_SatMetadataVsCfidsGmaestra, which
                // CreateSatMetadataStoredProcedureVsCfids installs, with OnlyMissing sent as 1 or
                // 0. As in ExecuteGetMissingCfdis, the ConnectionString argument is used instead
                // of the property.
                string sqlQuery = "EXEC usp_SatMetadataVsCfidsGmaestra @startDate, @endDate, @CompanyRFC, @OnlyMissing";
                Hashtable parameters = new Hashtable
                {
                    { "@startDate", startDate },
                    { "@endDate", endDate },
                    { "@CompanyRFC", RFC },
                    { "@OnlyMissing", OnlyMissing ? 1 : 0 }
                };

                return SqlHelper.ExecuteDatatable(sqlQuery, parameters, ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("ExecuteSpSatMetadataVsCfidsGmaestra: " + ex.Message);
            }
        }

        public void CreateGetMissingCfdis()
        {
            try
            {
                // Installs usp_GetMissingCfdis from the embedded resource script after replacing
                // the $gMetadatosSAT$ placeholder with this database's header table name. If the
                // procedure does not exist, the CREATE text runs as it is. If it exists, the text
                // is changed to ALTER and run only when Funciones.StoredProcedureRequiresUpdate
                // returns true; otherwise nothing runs.
                string spQuery = Resources.usp_GetMissingCfdis;
                spQuery = spQuery.Replace("$gMetadatosSAT$", HeaderTableName);

                if (SqlHelper.StoreProcedureExists("usp_GetMissingCfdis", ConnectionString))
                {
                    // StoredProcedureRequiresUpdate receives the CREATE form of the text, before
                    // the switch to ALTER.
                    if (Funciones.StoredProcedureRequiresUpdate("usp_GetMissingCfdis", spQuery, ConnectionString))
                    {
                        // Replace is case-sensitive, so the switch to ALTER happens only when the
                        // script spells CREATE PROCEDURE exactly in upper case. ALTER keeps the
                        // procedure's existing permissions.
                        spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CreateGetMissingCfdis: " + ex.Message);
            }
        }
        public void CreateUpdateRecordsOfAdditionalBooks()
        {
            try
            {
                // Same create-or-alter routine for SP_BULKUPDATEFORTABLETS, with the resource text
                // used as stored, without placeholders.
                string spQuery = Resources.BulkUpdateForTables;

                if (SqlHelper.StoreProcedureExists("SP_BULKUPDATEFORTABLETS", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_BULKUPDATEFORTABLETS", spQuery, ConnectionString))
                    {
                        spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CreateSatMetadataStoredProcedureVsCfids: " + ex.Message);
            }
        }
        public void CreateSatMetadataStoredProcedureVsCfids()
        {
            try
            {
                // The $DailyCfdiHeader$ placeholder is filled with the SAT_CFDI_Diario book's
                // header table, looked up through the shared MaestraDal. ConnectionString must
                // therefore point at the target database before this runs.
                string DailyCfdiHeader = MaestraDal.GetHeaderTableName("SAT_CFDI_Diario");
                string spQuery = SATProcessCore.Properties.Resources.usp_SatMetadataVsCfidsGmaestra.Replace("$DailyCfdiHeader$", DailyCfdiHeader);

                if (SqlHelper.StoreProcedureExists("usp_SatMetadataVsCfidsGmaestra", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("usp_SatMetadataVsCfidsGmaestra", spQuery, ConnectionString))
                    {
                        spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CreateSatMetadataStoredProcedureVsCfids: " + ex.Message);
            }
        }
        public void CreateUpdateChangeFieldsSize()
        {
            try
            {
                // Same create-or-alter routine for SP_ChangeFieldSize, with the resource text used
                // unchanged.
                string spQuery = SATProcessCore.Properties.Resources.SP_ChangeFieldSize;

                if (SqlHelper.StoreProcedureExists("SP_ChangeFieldSize", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("SP_ChangeFieldSize", spQuery, ConnectionString))
                    {
                        spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CreateUpdateChangeFieldsSize: " + ex.Message);
            }
        }

        /// <summary>
        /// Recupera los UUID que se encuentran en la tabla de Metadatos pero NO en la tabla de gMaestraSAT (recibidos)
        /// </summary>
        /// <param name="StartDate">Fecha de Inicio de busqueda</param>
        /// <param name="EndDate">Fecha FInal de busqueda</param>
        /// <returns>Recupera Tabla con UUID's de Metadatos</returns>
        public DataTable GetMissingReceivedUUIDs(DateTime StartDate, DateTime EndDate, string CompanyRFC)
        {
            try
            {
                StringBuilder sqlQuery = new StringBuilder();
                // Mirror of GetMissingEmitedUUIDs for invoices the RFC received from another
                // issuer. Both temp-table selections require the RFC as receiver and a different
                // issuer, and the same anti-join returns metadata UUIDs that have no master row.
                sqlQuery.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#METADATA')) IS NOT NULL");
                sqlQuery.AppendLine("	DROP TABLE #METADATA");
                sqlQuery.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#GMASTERSAT')) IS NOT NULL");
                sqlQuery.AppendLine("	DROP TABLE #MASTERSAT");
                sqlQuery.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#RESULT')) IS NOT NULL");
                sqlQuery.AppendLine("	DROP TABLE #RESULT");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("SELECT M.UUID INTO #METADATA FROM " + HeaderTableName + " M");
                sqlQuery.AppendLine(string.Format("WHERE M.{0} BETWEEN '{1:yyyy-MM-dd HH:mm:ss}' AND '{2:yyyy-MM-dd HH:mm:ss}'", "FechaEmision", StartDate, EndDate));
                sqlQuery.AppendLine("AND M.RfcReceptor = '" + EscapeSql(CompanyRFC) + "' AND M.RFCEmisor <> '" + EscapeSql(CompanyRFC) + "'");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine(string.Format("SELECT G.UUIDSAT INTO #MASTERSAT FROM gMaestraSAT G WHERE G.FECHAFACTURACIONSAT BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}'", StartDate, EndDate));
                sqlQuery.AppendLine("AND G.NUM_DOC > 0 AND LEN(G.UUIDSAT) = 36 AND G.RFCRECEPTORSAT = '" + EscapeSql(CompanyRFC) + "' AND G.RFCEMISORSAT <> '" + EscapeSql(CompanyRFC) + "'");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("SELECT M.UUID INTO #RESULT FROM #METADATA M LEFT JOIN #MASTERSAT G ON M.UUID = G.UUIDSAT WHERE G.UUIDSAT IS NULL");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("SELECT * FROM #RESULT");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("DROP TABLE #METADATA");
                sqlQuery.AppendLine("DROP TABLE #MASTERSAT");
                sqlQuery.AppendLine("DROP TABLE #RESULT");

                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetMissingReceivedUUIDs: " + ex.Message);
            }
        }

        public void CreateSPToBulkMetadata(int ProjectID)
        {
            try
            {
                // Writes SP_BulkInsertMetadata from the resource script, substituting the header
                // table and the temp table #TEMP_gMetadatosSAT_{ProjectID}. The database holds one
                // procedure of that name, so each call rewrites it for the ProjectID last given,
                // and ImportMetadata must then be called with that same ProjectID.
                string spQuery = Resources.SP_BulkInsertMetadata;
                string metadataHeaderName = new CLS_MAESTRA().GetHeaderTableName(BookName);

                // @HEADERTABLE and @TEMPTABLENAME are text placeholders replaced before the script
                // runs, not SQL parameters.
                spQuery = spQuery.Replace("@HEADERTABLE", metadataHeaderName);
                spQuery = spQuery.Replace("@TEMPTABLENAME", $"#TEMP_{BookName}_{ProjectID}");

                // Unlike the other Create methods, this one has no up-to-date check, so an
                // existing procedure is always altered. SQL Server resolves the temp table name
                // only when the procedure runs, so the procedure can be written before the table
                // exists.
                if (SqlHelper.StoreProcedureExists("SP_BulkInsertMetadata", ConnectionString))
                {
                    spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                }

                SqlHelper.ExecuteNonQuery(spQuery, ConnectionString, CommandTimeOut);
            }
            catch (Exception)
            {
                // throw; rethrows the exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Crea el Stored Procedure de usp_GetDBMissingInvoicesByDates
        /// </summary>
        public void CreateGetDBMissingInvoicesByDatesStoreProcedure()
        {
            try
            {
                // Create-or-alter for usp_GetDBMissingInvoicesByDates with $gMetadatosSATENC$
                // replaced by the header table name. These ExecuteNonQuery calls pass no timeout
                // argument.
                string spQuery = Resources.usp_GetDBMissingInvoicesByDates;
                spQuery = spQuery.Replace("$gMetadatosSATENC$", HeaderTableName);

                if (SqlHelper.StoreProcedureExists("usp_GetDBMissingInvoicesByDates", ConnectionString))
                {
                    if (Funciones.StoredProcedureRequiresUpdate("usp_GetDBMissingInvoicesByDates", spQuery, ConnectionString))
                    {
                        spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                        SqlHelper.ExecuteNonQuery(spQuery, ConnectionString);
                    }
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(spQuery, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("CreateGetDBMissingInvoicesByDatesStoreProcedure: " + ex.Message);
            }
        }

        public DataTable GetDBMissingInvoicesByDates(DateTime startDate, DateTime endDate, string RFC, Search.FindBy by = Search.FindBy.Both)
        {
            try
            {
                // The optional RFC filters are built first and appended after each WHERE. Emited
                // limits both tables to the RFC as issuer, and Received limits them to the RFC as
                // receiver from another issuer. Both adds nothing, so the RFC is ignored and the
                // rows of every company in the range are compared.
                string gMaestraFilter = string.Empty;
                string gMetadataFilter = string.Empty;
                switch (by)
                {
                    case Search.FindBy.Emited:
                        // Each filter starts with AND and ends with CRLF, so it continues the
                        // WHERE clause of the SELECT it follows.
                        gMaestraFilter = "AND GM.RFCEMISORSAT = '" + EscapeSql(RFC) + "'\r\n";
                        gMetadataFilter = "AND M.RFCEMISOR = '" + EscapeSql(RFC) + "'\r\n";
                        break;
                    case Search.FindBy.Received:
                        gMaestraFilter = "AND GM.RFCRECEPTORSAT = '" + EscapeSql(RFC) + "' AND GM.RFCEMISORSAT <> '" + EscapeSql(RFC) + "'\r\n";
                        gMetadataFilter = "AND M.RFCRECEPTOR = '" + EscapeSql(RFC) + "' AND M.RFCEMISOR <> '" + EscapeSql(RFC) + "'\r\n";
                        break;
                    case Search.FindBy.Both:
                        break;
                }

                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("IF (OBJECT_ID('TEMPDB.DBO.#RESULTADOS')) IS NOT NULL");
                sqlQuery.AppendLine("DROP TABLE #RESULTADOS");
                sqlQuery.AppendLine("IF(OBJECT_ID('TEMPDB.DBO.#GMAESTRA')) IS NOT NULL");
                sqlQuery.AppendLine("    DROP TABLE #GMAESTRA");
                sqlQuery.AppendLine("IF(OBJECT_ID('TEMPDB.DBO.#METADATOS')) IS NOT NULL");
                sqlQuery.AppendLine("    DROP TABLE #METADATOS");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("-- SE OBTIENEN LOS REGISTROS DE LAS TABLAS Y SE ASIGNAN A TABLAS TEMPORALES");
                // Master rows need NUM_DOC > 0 and a 36-character UUIDSAT inside the
                // FECHAFACTURACIONSAT range. Metadata rows need NUM_DOC > 0 inside the
                // FECHAEMISION range.
                sqlQuery.AppendLine("SELECT GM.UUIDSAT, GM.MESSAT, GM.FECHATIMBRADOSAT, GM.FECHAFACTURACIONSAT, GM.ANIOSAT");
                sqlQuery.AppendLine("INTO #GMAESTRA FROM gMaestraSAT GM ");
                sqlQuery.AppendLine(string.Format("WHERE GM.FECHAFACTURACIONSAT BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}' AND GM.NUM_DOC > 0 AND LEN(GM.UUIDSAT) = 36", startDate, endDate));
                sqlQuery.AppendLine(gMaestraFilter ?? "");
                sqlQuery.AppendLine("SELECT M.UUID, M.RFCEMISOR, M.NOMBREEMISOR, M.RFCRECEPTOR, M.NOMBRERECEPTOR, M.RFCPAC, M.EFECTOCOMPROBANTE, M.ESTATUS,");
                sqlQuery.AppendLine("M.FECHAEMISION, M.FECHACANCELACION, M.MONTO, M.FECHACERTIFICACIONSAT");
                sqlQuery.AppendLine("INTO #METADATOS FROM " + HeaderTableName + " M");
                sqlQuery.AppendLine(string.Format("WHERE M.FECHAEMISION BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}' AND M.NUM_DOC > 0", startDate, endDate));
                sqlQuery.AppendLine(gMetadataFilter ?? "");

                sqlQuery.AppendLine("-- COMBINA LOS RESULTADOS EN UNA TABLA");
                // The result keeps every metadata column of a row that has no master match,
                // renamed to headings containing spaces. Callers must read the columns by those
                // bracketed names, such as [RFC EMISOR].
                sqlQuery.AppendLine("SELECT META.UUID AS [UUID], META.RFCEMISOR AS [RFC EMISOR], META.NOMBREEMISOR AS [NOMBRE DEL EMISOR], META.RFCRECEPTOR AS [RFC RECEPTOR],");
                sqlQuery.AppendLine("META.NOMBRERECEPTOR AS [NOMBRE DEL RECEPTOR], META.RFCPAC AS [RFC PAC], META.EFECTOCOMPROBANTE AS [EFECTO COMPROBANTE],");
                sqlQuery.AppendLine("META.ESTATUS AS [ESTATUS], META.FECHAEMISION AS [FECHA DE EMISION], META.FECHACANCELACION AS [FECHA DE CANCELACION],");
                sqlQuery.AppendLine("META.FECHACERTIFICACIONSAT AS [FECHA DE CERTIFICACION SAT], META.MONTO AS [MONTO]");
                sqlQuery.AppendLine("INTO #RESULTADOS");
                sqlQuery.AppendLine("FROM #METADATOS META");
                sqlQuery.AppendLine("LEFT JOIN #GMAESTRA GM ON GM.UUIDSAT = META.UUID");
                // The ISNULL test keeps the rows where the LEFT JOIN found no master UUID, since
                // every UUIDSAT in #GMAESTRA is 36 characters long.
                sqlQuery.AppendLine("WHERE ISNULL(GM.UUIDSAT, '') = ''");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("SELECT * FROM #RESULTADOS");
                sqlQuery.AppendLine("");
                sqlQuery.AppendLine("-- SE ELIMINAN LAS TABLAS TEMPORALES");
                sqlQuery.AppendLine("DROP TABLE #GMAESTRA");
                sqlQuery.AppendLine("DROP TABLE #METADATOS");
                sqlQuery.AppendLine("DROP TABLE #RESULTADOS");

                return SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);
            }
            catch (Exception ex)
            {
                throw new Exception("GetDBMissingInvoicesByDates: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Devuelve los uuid's de las facturas canceladas emitidas en la base de datos
        /// </summary>
        /// <param name="startDate">Fecha de inicio</param>
        /// <param name="endDate">Fecha de inicio</param>
        /// <param name="companyRfc">Rfc de la empresa</param>
        /// <returns>Lista de uuid's de facturas canceladas.</returns>
        public List<string> GetCanceledEmitedOnDb(DateTime startDate, DateTime endDate, string companyRfc)
        {
            // The list is created before the try so the catch can return it. Any failure therefore
            // yields the UUIDs gathered so far, often none, instead of an exception, and the
            // caller cannot tell a failed query from an empty result.
            List<string> canceledInvoices = new List<string>();
            try
            {
                StringBuilder sqlQuery = new StringBuilder();
                // Cancelled invoices in the database are gMaestraSAT rows with CANCELADOSAT = 1,
                // the flag UpdateGMaestraByUUID sets. Only rows with positive NUM_DOC and a
                // 36-character UUIDSAT inside the inclusive FECHAFACTURACIONSAT range count.
                sqlQuery.AppendLine("SELECT UUIDSAT FROM gMaestraSAT WHERE CANCELADOSAT = 1 AND");
                sqlQuery.AppendLine("RFCEMISORSAT = '" + EscapeSql(companyRfc.Trim()) + "' AND FECHAFACTURACIONSAT BETWEEN");
                sqlQuery.AppendLine(string.Format("'{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}' AND",startDate,endDate));
                sqlQuery.AppendLine("LEN(UUIDSAT) = 36 AND NUM_DOC > 0");
                DataTable tableResult = SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);

                foreach (DataRow row in tableResult.Rows)
                {
                    canceledInvoices.Add(row["UUIDSAT"].ToString());
                }

                return canceledInvoices;
            }
            catch (Exception)
            {
                return canceledInvoices;
            }
        }

        /// <summary>
        /// Devuelve los uuid's de las facturas canceladas recibidas en la base de datos
        /// </summary>
        /// <param name="startDate">Fecha de inicio</param>
        /// <param name="endDate">Fecha de inicio</param>
        /// <param name="companyRfc">Rfc de la empresa</param>
        /// <returns>Lista de uuid's de facturas canceladas.</returns>
        public List<string> GetCanceledReceivedOnDb(DateTime startDate, DateTime endDate, string companyRfc)
        {
            List<string> canceledInvoices = new List<string>();
            try
            {
                // Same rules and the same error handling as GetCanceledEmitedOnDb, for invoices
                // the RFC received from another issuer.
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT UUIDSAT FROM gMaestraSAT WHERE CANCELADOSAT = 1 AND");
                sqlQuery.AppendLine("RFCRECEPTORSAT = '" + EscapeSql(companyRfc.Trim()) + "' AND RFCEMISORSAT <> '" + EscapeSql(companyRfc.Trim()) + "' AND");
                sqlQuery.AppendLine(string.Format("FECHAFACTURACIONSAT BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}' AND",startDate,endDate));
                sqlQuery.AppendLine("LEN(UUIDSAT) = 36 AND NUM_DOC > 0");
                DataTable tableResult = SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);

                foreach (DataRow row in tableResult.Rows)
                {
                    canceledInvoices.Add(row["UUIDSAT"].ToString());
                }

                return canceledInvoices;
            }
            catch (Exception)
            {
                return canceledInvoices;
            }
        }


        /// <summary>
        /// Devuelve los uuid's de las facturas canceladas emitidas en el SAT
        /// </summary>
        /// <param name="startDate">Fecha de inicio</param>
        /// <param name="endDate">Fecha de inicio</param>
        /// <param name="companyRfc">Rfc de la empresa</param>
        /// <returns>Lista de uuid's de facturas canceladas.</returns>
        public List<string> GetCanceledEmitedOnSAT(DateTime startDate, DateTime endDate, string companyRfc)
        {
            List<string> canceledInvoices = new List<string>();
            try
            {
                // Reads cancellations from the metadata table instead of the master table: ESTATUS
                // = 0 marks a cancelled row, as UpdateMetadataByUUID writes it, and FECHAEMISION
                // sets the range. Errors return the partial list, as in the OnDb versions.
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT UUID FROM " + HeaderTableName + " WHERE ESTATUS = 0 AND");
                sqlQuery.AppendLine("RFCEMISOR = '" + EscapeSql(companyRfc.Trim()) + "' AND FECHAEMISION BETWEEN");
                sqlQuery.AppendLine(string.Format("'{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}' AND",startDate,endDate));
                sqlQuery.AppendLine("NUM_DOC > 0");

                DataTable tableResult = SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);

                foreach (DataRow row in tableResult.Rows)
                {
                    canceledInvoices.Add(row["UUID"].ToString());
                }

                return canceledInvoices;
            }
            catch (Exception)
            {
                return canceledInvoices;
            }
        }

        /// <summary>
        /// Devuelve los uuid's de las facturas canceladas recibidas en el SAT
        /// </summary>
        /// <param name="startDate">Fecha de inicio</param>
        /// <param name="endDate">Fecha de inicio</param>
        /// <param name="companyRfc">Rfc de la empresa</param>
        /// <returns>Lista de uuid's de facturas canceladas.</returns>
        public List<string> GetCanceledReceivedOnSAT(DateTime startDate, DateTime endDate, string companyRfc)
        {
            List<string> canceledInvoices = new List<string>();
            try
            {
                // Same metadata rule and error handling as GetCanceledEmitedOnSAT, for invoices
                // the RFC received from another issuer.
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT UUID FROM " + HeaderTableName + " WHERE ESTATUS = 0 AND");
                sqlQuery.AppendLine("RFCRECEPTOR = '" + EscapeSql(companyRfc.Trim()) + "' AND RFCEMISOR <> '" + EscapeSql(companyRfc.Trim()) + "' AND");
                sqlQuery.AppendLine(string.Format("FECHAEMISION BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}' AND",startDate,endDate));
                sqlQuery.AppendLine("NUM_DOC > 0");

                DataTable tableResult = SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString, CommandTimeOut);

                foreach (DataRow row in tableResult.Rows)
                {
                    canceledInvoices.Add(row["UUID"].ToString());
                }

                return canceledInvoices;
            }
            catch (Exception)
            {
                return canceledInvoices;
            }
        }

        public List<CLS_SatCfdiDiarioInfo> GetDailyByMetadata(DateTime startDate, DateTime endDate, bool isEmited)
        {
            try
            {
                // Builds one CLS_SatCfdiDiarioInfo for each day that already has a daily CFDI
                // record of the matching type, taking the count from the metadata table. The
                // company RFC comes from CLS_CompaniaBAL, and the null-conditional read leaves it
                // null when no company is returned.
                CLS_CompaniaBAL CompaniaDal = new CLS_CompaniaBAL { ConnectionString = ConnectionString };
                string rfcCompany = CompaniaDal.GetCompaniaInfo()?.Rfc;
                List<CLS_SatCfdiDiarioInfo> EntityList = new List<CLS_SatCfdiDiarioInfo>();
                //Validar si la tabla de metadatos existe
                if (string.IsNullOrWhiteSpace(HeaderTableName)) throw new Exception("No encontré la tabla de encabezado del book [gMetadatosSAT].");
                StringBuilder sqlQuery = new StringBuilder();
                sqlQuery.AppendLine("SELECT * FROM " + HeaderTableName + " WHERE FechaEmision");
                sqlQuery.AppendLine(string.Format("BETWEEN '{0:yyyy-MM-dd HH:mm:ss}' AND '{1:yyyy-MM-dd HH:mm:ss}' AND", startDate, endDate));
                // Emitted rows have the company as issuer; received rows have the company as
                // receiver and someone else as issuer.
                if (isEmited)
                {
                    sqlQuery.AppendLine("RFCEmisor = '" + EscapeSql(rfcCompany) + "' AND");
                }
                else
                {
                    sqlQuery.AppendLine("RfcReceptor = '" + EscapeSql(rfcCompany) + "' AND RFCEmisor <> '" + EscapeSql(rfcCompany) + "' AND");
                }
                sqlQuery.AppendLine("NUM_DOC > 0 ORDER BY FechaEmision");

                // This query passes no timeout argument, unlike most queries in the class.
                DataTable metadataTable = SqlHelper.ExecuteDatatable(sqlQuery.ToString(), ConnectionString);
                var sfcdDiarioDal = new SATProcessCore.DataLayer.SATWSProcess.CLS_SatCfdiDiario_DAL(ConnectionString);
                // Convert.ToInt32(!isEmited) turns emitted into 0 and received into 1, the type
                // code passed to CLS_SatCfdiDiario_DAL.GetEntityObjectByRankType.
                var cfdiDiarios = sfcdDiarioDal.GetEntityObjectByRankType(startDate, endDate, Convert.ToInt32(!isEmited));

                // With no daily records for the range, the method returns an empty list before
                // counting anything, even when metadata rows exist.
                if (cfdiDiarios == null || !cfdiDiarios.Any())
                {
                    return EntityList;
                }

                List<DateTime> dates = new List<DateTime>();
                // Days advance in one-day steps from the value Funciones.GetFlatStartDate returns
                // for startDate to the value GetFlatEndDate returns for endDate.
                for (var i = Funciones.GetFlatStartDate(startDate); i <= Funciones.GetFlatEndDate(endDate); i = i.AddDays(1))
                {
                    dates.Add(i);
                }

                foreach (DateTime date in dates)
                {
                    // The daily record is found by exact DateTime equality, time included, so a
                    // day produces an entry only when a record's Fecha equals that loop value.
                    var cfdiDiaro = cfdiDiarios.Find(x => x.Fecha == date);
                    if (cfdiDiaro != null)
                    {
                        bool moreThanFiveHundred = false;
                        // The window runs from the date to the date plus one day minus one second,
                        // inclusive. For a day that starts at midnight it ends at 23:59:59, so a
                        // row at 23:59:59.5 falls outside it.
                        string filter = string.Format("{0} >= '{1:yyyy-MM-dd HH:mm:ss}' AND {2} <= '{3:yyyy-MM-dd HH:mm:ss}'",
                                "FechaEmision", date, "FechaEmision", date.AddDays(1).AddSeconds(-1));
                        // Select filters the rows already fetched, so counting each day needs no
                        // further query.
                        DataRow[] filteredRows = metadataTable.Select(filter);

                        // The flag is examined only when the day has more than 500 rows, and it is
                        // set only when more than 500 of them share one exact FechaEmision value.
                        // For example, 600 rows spread over different seconds give false, while
                        // 501 rows stamped with the same second give true.
                        if (filteredRows.Length > 500)
                        {
                            moreThanFiveHundred = filteredRows.GroupBy(row => row["FechaEmision"])
                                                              .Where(groupedRows => groupedRows.Count() > 500)
                                                              .Any();
                        }

                        // Estatus is NoExistente when no metadata rows matched the day and
                        // Existente otherwise. IdSolicitud is not set and keeps its default.
                        CLS_SatCfdiDiarioInfo xCfdiDiario = new CLS_SatCfdiDiarioInfo
                        {
                            Fecha = date,
                            MasQuinientos = moreThanFiveHundred,
                            Estatus = filteredRows.Length == 0 ? CLS_SatCfdiDiarioInfo.TEstatus.NoExistente : CLS_SatCfdiDiarioInfo.TEstatus.Existente,
                            TipoComprobante = isEmited ? CLS_SatCfdiDiarioInfo.Tipo.Emitidos : CLS_SatCfdiDiarioInfo.Tipo.Recibidos,
                            Cantidad = filteredRows.Length
                        };
                        EntityList.Add(xCfdiDiario);
                    }
                }

                return EntityList;
            }
            catch (Exception ex)
            {
                throw new Exception("GetDailyByMetadata: " + ex.Message);
            }
        }
        public bool CreateInsertCanceledInvoicesStoredProcedure()
        {
            try
            {
                // Installs SP_InsertCanceledInvoicesTogMasterSAT with $gMetadatosSATENC$ replaced
                // by the header table name. It returns false only when the procedure exists and
                // StoredProcedureRequiresUpdate returns false; it returns true after creating or
                // altering the procedure.
                string procedureName = "SP_InsertCanceledInvoicesTogMasterSAT";
                string spQuery = Resources.SP_InsertCanceledInvoicesTogMasterSAT;
                spQuery = spQuery.Replace("$gMetadatosSATENC$", HeaderTableName);
                if (SqlHelper.StoreProcedureExists(procedureName, ConnectionString))
                {
                    if (!Funciones.StoredProcedureRequiresUpdate(procedureName, spQuery, ConnectionString)) return false;
                    spQuery = spQuery.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
                    SqlHelper.ExecuteNonQuery(spQuery, ConnectionString);
                }
                else
                {
                    SqlHelper.ExecuteNonQuery(spQuery, ConnectionString);
                }

                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("CreateInsertCanceledInvoicesStoredProcedure: " + ex.Message);
            }
        }

        public void ExecBulkInsertOfCanceled(DateTime startDate, DateTime endDate, string companyRfc)
        {
            try
            {
                // Runs SP_InsertCanceledInvoicesTogMasterSAT, which
                // CreateInsertCanceledInvoicesStoredProcedure installs, passing both dates as
                // yyyy-MM-dd HH:mm:ss literals and the RFC trimmed with its quotes doubled, under
                // a timeout of 9999. The returned table is discarded, and failures are rethrown
                // with the inner exception kept.
                SqlHelper.ExecuteDatatable(String.Format("EXEC [dbo].[SP_InsertCanceledInvoicesTogMasterSAT] '{0:yyyy-MM-dd HH:mm:ss}', '{1:yyyy-MM-dd HH:mm:ss}', '{2}'", 
                    startDate,endDate,EscapeSql(companyRfc.Trim())), ConnectionString, 9999);
            }
            catch(Exception ex)
            {
                throw new Exception("ExecBulkInsertOfCanceled: " + ex.Message, ex);
            }
        }
    }
}
