/*
 * Reads and writes the SAT_CFDI_Diario book, which keeps tally rows per date and invoice type, and
 * turns those tallies into day-by-day comparison reports. Each GetRelacionCFDI method calls a
 * GetData method and then a generarRecomendaciones method. The GetData method builds one Diario
 * per calendar day, fills the authority counts from the book through CLS_SatCfdiDiario_BAL, and
 * fills the stored counts from grouped queries on gMaestrasat. The generarRecomendaciones method
 * then turns that list into a DataSet holding totals, a status and, in most variants, a suggested
 * action per day. Each instance holds one connection string and the header table name resolved
 * from it at construction, and most reads skip rows whose NUM_DOC is zero or negative. Duplicate
 * tallies are merged in memory, keeping the highest Cantidad, and the single-day reads also retire
 * the extra rows by negating their NUM_DOC.
 */
namespace SATProcessCore.DataLayer.SATWSProcess
{
    using LORVAVEX.PROCNASA.BackgroundTask;
    using LORVAVEX.PROCNASA.DataAccess;
    using SATProcessCore.BusinessLayer.SATWSProcess;
    using SATProcessCore.EntityObjects.SATWSProcess;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using static LORVAVEX.PROCNASA.GLOBAL;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
    using LORVAVEX.MINETRA.CoreFoundation.CHK_NET.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;

    /// <summary>
    /// Each instance is bound to one connection through ConnectionString and the cached header
    /// table name. GetEntityObjectByRankMultiEmpresa and GetEntityObjectByRankandproject instead
    /// take their own connection string and resolve the header table on that database for the one
    /// call. GetMinYear does the same when it is given a non-blank connection string. None of these
    /// calls changes the instance fields.
    /// </summary>
    public class CLS_SatCfdiDiario_DAL
    {
        /// <summary>
        /// The book name is used in two ways. It is looked up in the master catalogue to find the
        /// physical header table, and it is passed by name to the insert and update helpers.
        /// Several error messages spell the book name out literally instead of using this constant,
        /// so renaming the constant does not change those texts.
        /// </summary>
        public const string BookName = "SAT_CFDI_Diario";

        /// <summary>
        /// Master-catalogue accessor bound to the instance connection. The constructor uses it once
        /// to resolve HeaderTableName. The field is public and can be replaced, but replacing it
        /// does not refresh the cached table name.
        /// </summary>
        public LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MaestraDAL;

        public CLS_SQLFunctions SQLFunctions;

        /// <summary>
        /// Physical name of the book's header table, cached from ConnectionString when the instance
        /// is built. Assigning ConnectionString afterwards does not refresh this field. Later
        /// queries would then run on the new connection but still use the table name resolved on
        /// the old one.
        /// </summary>
        private string HeaderTableName;

        /// <summary>
        /// The instance's connection for book reads, inserts and updates. The gMaestrasat counts in
        /// GetData do not use it; they run on the system connection. The project and branch methods
        /// use the connection string passed to them.
        /// </summary>
        public string ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// An empty or whitespace argument falls back to the system connection string. The header
        /// table name is resolved once, at construction.
        /// </summary>
        public CLS_SatCfdiDiario_DAL(String ConnectionString = "")
        {
            if (string.IsNullOrWhiteSpace(ConnectionString))
            {
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
            else
            {
                this.ConnectionString = ConnectionString;
            }
            // The master catalogue is queried on the same database as the book. Methods that work
            // on another database create their own CLS_MAESTRA instead of using this one.
            this.MaestraDAL = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA
            {
                ConnectionString = this.ConnectionString
            };
            // If this resolves to empty, the query methods throw their "No encontré la tabla"
            // message instead of running SQL.
            this.HeaderTableName = this.MaestraDAL.GetHeaderTableName(BookName);
            this.SQLFunctions = new CLS_SQLFunctions(this.ConnectionString);
        }

        /// <summary>
        /// Inserta un registro en el book
        /// </summary>
        /// <param name="CFDIDiarioInfo"></param>
        /// <returns></returns>
        public int Insert(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues> loFields2;
            int retVal;
            try
            {
                // The null check runs inside the try. A null argument therefore reaches the caller
                // as the prefixed message "Insert: No se recibio parametro para agregar.".
                if (CFDIDiarioInfo == null)
                {
                    throw new System.Exception("No se recibio parametro para agregar.");
                }
                
                // Five fields are written. The enums go in as their integer values, the count as a
                // number, the flag as 1 or 0, and the date as text. Estatus and IdSolicitud are
                // not part of this insert; InsertBySolicitud is the method that writes them.
                var loFields = new List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoComprobante", ((int)CFDIDiarioInfo.TipoComprobante).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Cantidad", CFDIDiarioInfo.Cantidad.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                // The boolean is stored as 1 or 0.
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("MasQuinientos", (CFDIDiarioInfo.MasQuinientos ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                // DateTime.ToString() with no format uses the current culture's general pattern,
                // so the date reaches the helper as culture-formatted text tagged ftDate.
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Fecha", CFDIDiarioInfo.Fecha.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDate));
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("VerificadoCon", ((int)CFDIDiarioInfo.VerificadoCon).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                loFields2 = loFields;
                // The value returned by InsertinBook is passed back to the caller unchanged.
                retVal = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName, loFields2, null, ConnectionString);
            }
            catch (System.Exception ex)
            {
                // The rethrown exception carries only the prefixed message, without an inner
                // exception, so the original stack trace is not available to the caller.
                throw new System.Exception("Insert: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Actualiza un registro del book
        /// </summary>
        /// <param name="CFDIDiarioInfo"></param>
        /// <returns></returns>
        public int Update(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues> loFields2;
            int retVal;
            try
            {
                // The null argument produces the same text as in Insert, here prefixed with
                // "Update: " by the catch below.
                if (CFDIDiarioInfo == null)
                {
                    throw new System.Exception("No se recibio parametro para agregar.");
                }
                
                var loFields = new List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                // The same five fields as Insert, in a different order. Estatus and IdSolicitud
                // keep whatever the row already holds.
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Fecha", CFDIDiarioInfo.Fecha.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDate));
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoComprobante", ((int)CFDIDiarioInfo.TipoComprobante).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Cantidad", CFDIDiarioInfo.Cantidad.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("MasQuinientos", (CFDIDiarioInfo.MasQuinientos ? 1 : 0).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("VerificadoCon", ((int)CFDIDiarioInfo.VerificadoCon).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                loFields2 = loFields;
                // The record to update is identified by its Id (NUM_DOC). All five fields are
                // rewritten.
                retVal = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName, loFields2, null, CFDIDiarioInfo.Id, ConnectionString);
            }
            catch (System.Exception ex)
            {
                // Only the message survives; the original exception is not attached as an inner
                // exception.
                throw new System.Exception("Update: " + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Writes the status and request Id onto an existing row, which is found through
        /// CFDIDiarioInfo.Id. A null argument skips the if block and throws inside the try, so the
        /// caller sees "UpdateBySolicitud: No se recibio parametro para agregar.".
        /// </summary>
        public int UpdateBySolicitud(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            try
            {
                if (CFDIDiarioInfo != null)
                {
                    var loFields2 = new List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                    // The status enum is stored as its integer value, the same encoding that
                    // GetEntityObject parses back with Enum.Parse.
                    loFields2.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Estatus", ((int)CFDIDiarioInfo.Estatus).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                    loFields2.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("IdSolicitud", CFDIDiarioInfo.IdSolicitud.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                    // Only Estatus and IdSolicitud are written; the counts are left untouched.
                    int retVal = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.UpdateinBook(BookName, loFields2, null, CFDIDiarioInfo.Id, ConnectionString);
                    return retVal;
                }
                throw new System.Exception("No se recibio parametro para agregar.");
            }
            catch (System.Exception ex)
            {
                // Only the message text is carried into the new exception.
                throw new System.Exception(string.Format("UpdateBySolicitud: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Creates a row with the date, type, status and request Id, but with no Cantidad,
        /// MasQuinientos or VerificadoCon. If Cantidad stays null in the table, the range reads
        /// that filter on Cantidad IS NOT NULL skip such rows. GetEntityObjectByRankStatus,
        /// GetDaily and GetDailyByDaily still return them.
        /// </summary>
        public int InsertBySolicitud(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues> loFields;
            try
            {
                if (CFDIDiarioInfo != null)
                {
                    loFields = new List<LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues>();
                    loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Fecha", CFDIDiarioInfo.Fecha.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftDate));
                    loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("TipoComprobante", ((int)CFDIDiarioInfo.TipoComprobante).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                    loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("Estatus", ((int)CFDIDiarioInfo.Estatus).ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                    loFields.Add(new LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_FieldValues("IdSolicitud", CFDIDiarioInfo.IdSolicitud.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.ftNumber));
                    // The helper's return value is returned as is. A null argument falls through
                    // to the throw below.
                    int retVal = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions.InsertinBook(BookName, loFields, null, ConnectionString);
                    return retVal;
                }
                throw new System.Exception("No se recibio parametro para agregar.");
            }
            catch (System.Exception ex)
            {
                throw new System.Exception(string.Format("InsertBySolicitud: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Verifica si existe un registro en el SQL o devuelve el documento
        /// </summary>
        /// <param name="DiarioInfo"></param>
        /// <returns></returns>
        public int GetIdCFDIDiario(CLS_SatCfdiDiarioInfo DiarioInfo)
        {
            // The header-table check sits inside the try, so its message reaches the caller
            // prefixed with "GetIdCFDIDiario: ".
            try
            {
                if (string.IsNullOrEmpty(this.HeaderTableName))
                {
                    throw new System.Exception("No encontré la tabla de encabezado del book [SAT_CFDI_Diario].");
                }
                var loSb = new StringBuilder();
                // Only the day part of DiarioInfo.Fecha enters the SQL, formatted as yyyy-MM-dd;
                // any time of day is dropped. A null DiarioInfo fails here with a null-reference
                // error, which the catch wraps.
                loSb.AppendLine(string.Format("SELECT NUM_DOC FROM {0} WHERE {1} = '{2:yyyy-MM-dd}'", this.HeaderTableName, "Fecha", DiarioInfo.Fecha));
                // The type goes into the SQL as its integer value. NUM_DOC > 0 leaves out retired
                // rows. No ORDER BY is given, so when duplicates exist, the returned NUM_DOC is
                // whichever matching row the server yields first.
                loSb.AppendLine(string.Format("AND {0} = {1} AND NUM_DOC > 0", "TipoComprobante", ((int)DiarioInfo.TipoComprobante)));
                // Returns the NUM_DOC of the first matching live row, or 0 when none exists.
                object obj = SqlHelper.ExecuteScalar(loSb.ToString(), ConnectionString, Timeout: 900);
                if (obj == null)
                    return 0;
                // The scalar is converted with Convert.ToInt32, so a NUM_DOC beyond the Int32
                // range would fail the conversion and be wrapped by the catch.
                return Convert.ToInt32(obj);
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("GetIdCFDIDiario: " + ex.Message);
            }
        }

        /// <summary>
        /// The same day-and-type lookup as GetIdCFDIDiario, but it returns the mapped row. GetDaily
        /// does the same work from a date and an integer type instead of an info object.
        /// </summary>
        public CLS_SatCfdiDiarioInfo GetDailyByDaily(CLS_SatCfdiDiarioInfo DiarioInfo)
        {
            try
            {
                if (string.IsNullOrEmpty(this.HeaderTableName))
                {
                    throw new System.Exception("No encontré la tabla de encabezado del book [SAT_CFDI_Diario].");
                }
                var loSb = new StringBuilder();
                // SELECT * is needed because GetEntityObject(DataRow) reads nine named columns,
                // and a column missing from the result makes it throw.
                loSb.AppendLine(string.Format("SELECT * FROM {0} WHERE {1} = '{2:yyyy-MM-dd}'", this.HeaderTableName, "Fecha", DiarioInfo.Fecha));
                loSb.AppendLine(string.Format("AND {0} = {1} AND NUM_DOC > 0", "TipoComprobante", (int)DiarioInfo.TipoComprobante));
                var daily = SqlHelper.ExecuteDatatable(loSb.ToString(), ConnectionString, Timeout: 900);
                // When no row matches, the method returns null and writes nothing. Duplicates are
                // cleaned as a side effect of the read, so this getter can issue UPDATE
                // statements.
                if (daily.Rows.Count == 0) return null;
                // Row 0 is mapped before any duplicate is retired, and MarkRowsAsLogicallyDeleted
                // starts at index 1. The object returned is therefore the one row that stays live.
                // Without an ORDER BY, the server decides which duplicate comes first.
                var retVal = GetEntityObject(daily.Rows[0]);
                if (daily.Rows.Count > 1)
                {
                    //Mark as deleted the duplicated records
                    this.MarkRowsAsLogicallyDeleted(daily);
                }
                return retVal;
            }
            catch (System.Exception ex)
            {
                // The mapping and retirement errors both surface with the "GetDailyByDaily: "
                // prefix; only their messages are kept.
                throw new System.Exception("GetDailyByDaily: " + ex.Message);
            }
        }

        /// <summary>
        /// Gets the CFDI daily by certain date
        /// </summary>
        /// <param name="date">The Date to find in database</param>
        /// <param name="invoiceType">The invoice type to be found</param>
        /// <returns>The daily that is inside CFDI Diario Book. If is not found returns NULL.</returns>
        public CLS_SatCfdiDiarioInfo GetDaily(DateTime date, int invoiceType)
        {
            // invoiceType is the integer value of CLS_SatCfdiDiarioInfo.Tipo and is placed in the
            // SQL as a number, with no check that it names a member.
            try
            {
                if (string.IsNullOrEmpty(this.HeaderTableName))
                {
                    throw new System.Exception("No encontré la tabla de encabezado del book [SAT_CFDI_Diario].");
                }
                var loSb = new StringBuilder();
                // As in the other single-day reads, only the day part of date is used, formatted
                // as yyyy-MM-dd.
                loSb.AppendLine(string.Format("SELECT * FROM {0} WHERE {1} = '{2:yyyy-MM-dd}'", this.HeaderTableName, "Fecha", date));
                loSb.AppendLine(string.Format("AND {0} = {1} AND NUM_DOC > 0", "TipoComprobante", invoiceType));
                var daily = SqlHelper.ExecuteDatatable(loSb.ToString(), ConnectionString, Timeout: 900);
                // Same as GetDailyByDaily: it returns null when no row matches, and it retires the
                // extra duplicates while reading.
                if (daily.Rows.Count == 0) return null;
                // Mapping happens before the duplicate cleanup, so the object returned is the row
                // that survives it.
                var retVal = GetEntityObject(daily.Rows[0]);
                if (daily.Rows.Count > 1)
                {
                    //Mark as deleted the duplicated records
                    this.MarkRowsAsLogicallyDeleted(daily);
                }
                return retVal;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("GetDaily: " + ex.Message);
            }
        }

        /// <summary>
        /// Mark as logically deleted the rows desired
        /// </summary>
        /// <param name="RowsToDelete">The rows to mark to be deleted</param>
        private void MarkRowsAsLogicallyDeleted(DataTable RowsToDelete)
        {//Starts at the index 1 because the first element will be the one used with us.
            // Row 0 is the one returned to the caller, so only rows from index 1 onward are
            // retired.
            for (int i = 1; i < RowsToDelete.Rows.Count; i++)
            {
                // Each duplicate gets its own UPDATE, so n matching rows cause n - 1 separate
                // statements and round trips. These statements run after row 0 has already been
                // mapped for the caller.
                int _NumDoc = Convert.ToInt32(RowsToDelete.Rows[i]["NUM_DOC"]);
                // The row is retired by negating its NUM_DOC (12 becomes -12). Every read in this
                // class filters NUM_DOC > 0, so retired rows drop out of all later queries without
                // being physically deleted.
                SqlHelper.ExecuteNonQuery(
                    string.Format("UPDATE {0} SET NUM_DOC = {1} WHERE NUM_DOC = {2}", this.HeaderTableName, _NumDoc * -1, _NumDoc),
                    ConnectionString, Timeout: 900
                );
            }
        }

        /// <summary>
        /// Gets the CFDIDiario by certain Id
        /// </summary>
        /// <param name="Id">The Id found in database</param>
        /// <returns>Returns the object associated by Id</returns>
        public CLS_SatCfdiDiarioInfo GetEntityObject(long Id)
        {
            // Unlike the other reads, this query does not filter on NUM_DOC > 0. A negative,
            // retired Id can therefore be fetched directly.
            try
            {
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    System.Data.DataTable DT;
                    // No timeout is passed here, so the helper's default applies, while the
                    // single-day reads pass 900.
                    DT = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", this.HeaderTableName, Id), this.ConnectionString);
                    if (DT != null)
                    {
                        if (DT.Rows.Count > 0)
                        {
                            return GetEntityObject(DT.Rows[0]);
                        }
                    }
                    // A null table and a table with no rows both end here. A missing Id therefore
                    // throws "Datatable vacio" instead of returning null as GetDaily does.
                    throw new System.Exception("Datatable vacio");
                }
                throw new System.Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (System.Exception ex)
            {
                // Errors from this overload carry the prefix "GetEntityObjects: ", which differs
                // from the method's name by a trailing s.
                throw new System.Exception(string.Format("GetEntityObjects: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reads the book on the database given by ConeccionSucursales for an inclusive date range.
        /// It skips retired rows and rows without a Cantidad, and reduces the result to one entry
        /// per date and type.
        /// </summary>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankMultiEmpresa(DateTime InitialDate, DateTime FinalDate, String ConeccionSucursales)
        {
            try
            {
                // The local variables shadow the fields, so this method leaves the instance's
                // MaestraDAL and table name untouched.
                var MaestraDAL = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                MaestraDAL.ConnectionString = ConeccionSucursales;
                string HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                List<CLS_SatCfdiDiarioInfo> retVal = new List<CLS_SatCfdiDiarioInfo>();
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    var daily = SqlHelper.ExecuteDatatable(
                        string.Format("SELECT * FROM {0} WHERE {1} between '{2}' AND '{3}' AND NUM_DOC>0 AND {4} is not null", HeaderTableName,
                        "Fecha", InitialDate.ToString("yyyy-MM-dd"), FinalDate.ToString("yyyy-MM-dd"), "Cantidad"), ConeccionSucursales);
                    foreach (DataRow row in daily.Rows)
                    {
                        // Duplicates in the range collapse in memory to the entry with the highest
                        // Cantidad. Unlike GetDaily, this read does not retire the losing rows in
                        // the database.
                        this.ValidateDailyRegisters(retVal, this.GetEntityObject(row));
                    }
                    return retVal;
                }
                throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ex)
            {
                // Only the message of the inner failure is kept, prefixed with the method name.
                throw new Exception(string.Format("GetEntityObjectByRankMultiEmpresa: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Gets objects by a range of days
        /// </summary>
        /// <param name="InitialDate">Start date</param>
        /// <param name="FinalDate">End date</param>
        /// <returns>Returns a list of objects</returns>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRank(DateTime InitialDate, DateTime FinalDate)
        {
            // The same filters as GetEntityObjectByRankMultiEmpresa, but on the instance
            // connection with the cached table name.
            try
            {
                List<CLS_SatCfdiDiarioInfo> retVal = new List<CLS_SatCfdiDiarioInfo>();
                if (string.IsNullOrEmpty(this.HeaderTableName))
                {
                    throw new System.Exception("No encontré la tabla de encabezado del book [SAT_CFDI_Diario].");
                }
                var loSb = new StringBuilder();
                // The >= and <= pair gives the same inclusive range as BETWEEN. Only the day parts
                // of InitialDate and FinalDate are used.
                loSb.AppendLine(string.Format("SELECT * FROM {0} WHERE {1} >= '{2:yyyy-MM-dd}'", this.HeaderTableName, "Fecha", InitialDate));
                loSb.AppendLine(string.Format("AND {0} <= '{1:yyyy-MM-dd}'", "Fecha", FinalDate));
                loSb.AppendLine("AND NUM_DOC > 0 AND Cantidad IS NOT NULL");
                // No timeout argument is passed, so the helper's default applies.
                var dailys = SqlHelper.ExecuteDatatable(loSb.ToString(), ConnectionString);
                foreach (DataRow lodr in dailys.Rows)
                {
                    // Each row is mapped and then merged, so the result has at most one entry per
                    // date and type, each with the highest Cantidad seen.
                    ValidateDailyRegisters(retVal, GetEntityObject(lodr));
                }
                return retVal;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("GetEntityObjectByRank: " + ex.Message);
            }
        }

        /// <summary>
        /// Project variant of GetEntityObjectByRank. The header table is resolved on
        /// builderconnection and the query runs there, while the instance connection and cached
        /// table name stay unused.
        /// </summary>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankandproject(DateTime InitialDate, DateTime FinalDate, String builderconnection)
        {
            try
            {
                var db_maestra = new CLS_MAESTRA() { ConnectionString = builderconnection };
                // The local variable shadows the field, so this method leaves the instance's table
                // name untouched.
                string HeaderTableName = db_maestra.GetHeaderTableName(BookName);
                List<CLS_SatCfdiDiarioInfo> retVal = new List<CLS_SatCfdiDiarioInfo>();
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // This query keeps the same filters as the instance version: an inclusive date
                    // range, live rows only, and a non-null Cantidad.
                    var daily = SqlHelper.ExecuteDatatable(
                        string.Format("SELECT * FROM {0} WHERE {1}>='{2}' AND {1}<='{3}' AND NUM_DOC>0 AND {4} is not null", HeaderTableName,
                        "Fecha", InitialDate.ToString("yyyy-MM-dd"), FinalDate.ToString("yyyy-MM-dd"), "Cantidad"), builderconnection);
                    foreach (DataRow row in daily.Rows)
                    {
                        this.ValidateDailyRegisters(retVal, this.GetEntityObject(row));
                    }
                    return retVal;
                }
                throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", HeaderTableName));
            }
            catch (Exception ex)
            {
                // Errors here carry the prefix "GetEntityObjectByRank: ", the same prefix
                // GetEntityObjectByRank and GetEntityObjectByRankStatus use, so the prefix alone
                // does not identify the failing method.
                throw new Exception(string.Format("GetEntityObjectByRank: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Tipo is the integer value of the invoice type. Unlike the other range reads, this one
        /// does not require Cantidad, so rows created by InsertBySolicitud are included when their
        /// Estatus is above zero.
        /// </summary>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankStatus(DateTime InitialDate, DateTime FinalDate, Int32 Tipo)
        {
            try
            {
                List<CLS_SatCfdiDiarioInfo> retVal = new List<CLS_SatCfdiDiarioInfo>();
                // The filter Estatus > 0 keeps only rows that have been given a status. Rows with
                // a null or zero Estatus are excluded.
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // No local variable of that name is declared in this method, so
                    // HeaderTableName here is the cached instance field, and the query runs on the
                    // instance connection.
                    var daily = SqlHelper.ExecuteDatatable(
                        string.Format("SELECT * FROM {0} WHERE {1}>='{2}' AND {1}<='{3}' AND {4}>0 AND {5}={6} AND NUM_DOC>0", HeaderTableName,
                        "Fecha", InitialDate.ToString("yyyy-MM-dd"), FinalDate.ToString("yyyy-MM-dd"), "Estatus", "TipoComprobante", Tipo), ConnectionString);
                    foreach (DataRow row in daily.Rows)
                    {
                        this.ValidateDailyRegisters(retVal, this.GetEntityObject(row));
                    }
                    return retVal;
                }
                throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByRank: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Gets objects by a range of days
        /// </summary>
        /// <param name="InitialDate">Start date</param>
        /// <param name="FinalDate">End date</param>
        /// <returns>Returns a list of objects</returns>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankType(DateTime InitialDate, DateTime FinalDate, Int32 Tipo)
        {
            // The same range read as GetEntityObjectByRank, restricted to one invoice type given
            // as its integer value.
            try
            {
                List<CLS_SatCfdiDiarioInfo> retVal = new List<CLS_SatCfdiDiarioInfo>();
                if (string.IsNullOrEmpty(this.HeaderTableName))
                {
                    throw new System.Exception("No encontré la tabla de encabezado del book [SAT_CFDI_Diario].");
                }

                var loSb = new StringBuilder();
                loSb.AppendLine(string.Format("SELECT * FROM {0} WHERE {1} >= '{2:yyyy-MM-dd}'", this.HeaderTableName, "Fecha", InitialDate));
                loSb.AppendLine(string.Format("AND {0} <= '{1:yyyy-MM-dd}'", "Fecha", FinalDate));
                // Tipo goes into the SQL as a number, and retired rows are excluded.
                loSb.AppendLine(string.Format("AND {0} = {1} AND NUM_DOC > 0", "TipoComprobante", Tipo));
                // Tally rows without a Cantidad, such as those written only by InsertBySolicitud,
                // are left out.
                loSb.AppendLine("AND Cantidad IS NOT NULL");

                var dailys = SqlHelper.ExecuteDatatable(loSb.ToString(), ConnectionString);
                foreach (DataRow lodr in dailys.Rows)
                {
                    ValidateDailyRegisters(retVal, GetEntityObject(lodr));
                }

                return retVal;
            }
            catch (System.Exception ex)
            {
                throw new System.Exception("GetEntityObjectByRankType: " + ex.Message);
            }
        }

        /// <summary>
        /// Gets All objects
        /// </summary>
        /// <param name="Row">A datatable row containing the query result!</param>
        /// <returns>the entityobject; an exception is thrown if an error is presented</returns>
        public CLS_SatCfdiDiarioInfo GetEntityObject(DataRow Row)
        {
            // Maps one header row. The row must contain the NUM_DOC, Fecha, TipoComprobante,
            // Cantidad, MasQuinientos, Estatus, IdSolicitud, FHA_CAMBIO and VerificadoCon columns,
            // because indexing a column the row lacks throws. This is why every caller selects all
            // columns.
            try
            {
                if (Row == null)
                {
                    throw new System.Exception("No se recibio renglon para iniciar objeto");
                }
                var loCFDIDiario = new CLS_SatCfdiDiarioInfo();//Is new
                // A SQL NULL arrives as DBNull.Value, not null, so these null checks always pass.
                // NUM_DOC, Fecha and TipoComprobante must therefore be non-null: a NULL turns into
                // an empty string, and the parse below throws on it.
                if (Row["NUM_DOC"] != null)
                {
                    loCFDIDiario.Id = int.Parse(Row["NUM_DOC"].ToString());
                }
                if (Row["Fecha"] != null)
                {
                    // The column value is turned into text and parsed back in the current culture.
                    // Any time stored with the date carries into Fecha, and GetData's exact date
                    // matching needs that time to be midnight.
                    loCFDIDiario.Fecha = DateTime.Parse(Row["Fecha"].ToString());
                }
                if (Row["TipoComprobante"] != null)
                {
                    // Enum.Parse accepts numeric text: "1" becomes the Tipo member whose value is
                    // 1. A number with no matching member still parses, into an unnamed enum
                    // value.
                    loCFDIDiario.TipoComprobante = (CLS_SatCfdiDiarioInfo.Tipo)Enum.Parse(typeof(CLS_SatCfdiDiarioInfo.Tipo), Row["TipoComprobante"].ToString());
                }
                // NULL text is empty here, so a missing Cantidad leaves the property at its
                // default value.
                if (!string.IsNullOrEmpty(Row["Cantidad"].ToString()))
                {
                    loCFDIDiario.Cantidad = int.Parse(Row["Cantidad"].ToString());
                }
                if (!string.IsNullOrEmpty(Row["MasQuinientos"].ToString()))
                {
                    // Convert.ToBoolean on text accepts only "True" or "False", in any case. A bit
                    // column read through SqlClient gives those texts, while a numeric column
                    // would give "1" or "0" and throw.
                    loCFDIDiario.MasQuinientos = Convert.ToBoolean(Row["MasQuinientos"].ToString());
                }
                if (Row["Estatus"] != null && !string.IsNullOrEmpty(Row["Estatus"].ToString()))
                {
                    // Estatus is parsed the same way as TipoComprobante, from the integer that
                    // UpdateBySolicitud and InsertBySolicitud store.
                    loCFDIDiario.Estatus = (CLS_SatCfdiDiarioInfo.TEstatus)Enum.Parse(typeof(CLS_SatCfdiDiarioInfo.TEstatus), Row["Estatus"].ToString());
                }
                if (Row["IdSolicitud"] != null && !string.IsNullOrEmpty(Row["IdSolicitud"].ToString()))
                {
                    loCFDIDiario.IdSolicitud = int.Parse(Row["IdSolicitud"].ToString());
                }
                // A row counts as updated whenever a non-blank change date is present.
                if (Row["FHA_CAMBIO"] != null && !string.IsNullOrEmpty(Row["FHA_CAMBIO"].ToString().Trim()))
                {
                    loCFDIDiario.Actualizado = true;
                }
                else
                {
                    loCFDIDiario.Actualizado = false;
                }
                // VerificadoCon is compared with DBNull.Value directly, which is the value a NULL
                // cell holds, so a NULL leaves the property at its default.
                if(Row["VerificadoCon"] !=  DBNull.Value)
                {
                    loCFDIDiario.VerificadoCon = (CLS_SatCfdiDiarioInfo.MetodoVerificacion)Enum.Parse(typeof(CLS_SatCfdiDiarioInfo.MetodoVerificacion), Row["VerificadoCon"].ToString());
                }
                return loCFDIDiario;
            }
            catch (System.Exception ex)
            {
                // Any parse failure is reported with the "GetEntityObject: " prefix and only its
                // message.
                throw new System.Exception("GetEntityObject: " + ex.Message);
            }
        }

        /// <summary>
        /// Merges one candidate into the result list in place. Every range read builds its result
        /// by passing each mapped row through here. The match compares the full DateTime, so two
        /// rows for the same day with different times count as separate days.
        /// </summary>
        private void ValidateDailyRegisters(List<CLS_SatCfdiDiarioInfo> daily, CLS_SatCfdiDiarioInfo dailyToAdd)
        {
            // Keeps one entry per (Fecha, TipoComprobante), namely the one with the highest
            // Cantidad. On a tie the entry already in the list stays. For example, counts 40 then
            // 55 for the same day keep 55, and 55 then 40 also keep 55.
            CLS_SatCfdiDiarioInfo found = daily.Find(x => x.Fecha == dailyToAdd.Fecha && x.TipoComprobante == dailyToAdd.TipoComprobante);
            if (found == null)
            {
                daily.Add(dailyToAdd);
            }
            else
            {
                var CantEquals = found.Cantidad == dailyToAdd.Cantidad;
                var CantGreater = found.Cantidad > dailyToAdd.Cantidad;

                if (CantEquals || CantGreater) return;

                // Remove followed by Add moves the replacement to the end. Once a replacement
                // happens, the list order no longer follows the query order.
                daily.Remove(found);
                daily.Add(dailyToAdd);
            }
        }

        /// <summary>
        /// Gets the minimum year from any day registered
        /// </summary>
        /// <returns>The mínimum year registered. If not have any it will return 0</returns>
        public int GetMinYear(string connectionString = "")
        {
            // Returns the earliest year that has a live tally row, or 0 when there is none.
            try
            {
                // When a connection string is passed, the table name is looked up on that database
                // instead of using the cached one.
                bool externalconnection = !string.IsNullOrWhiteSpace(connectionString);

                string _ConnectionString = string.Empty;
                string _HeaderTableName = string.Empty;

                if (externalconnection)
                {
                    _ConnectionString = connectionString;
                    // A new catalogue accessor is used for the external database, so the
                    // instance's MaestraDAL and cached table name are not touched.
                    _HeaderTableName = new CLS_MAESTRA() { ConnectionString = _ConnectionString }.GetHeaderTableName(BookName);
                }
                else
                {
                    _ConnectionString = this.ConnectionString;
                    _HeaderTableName = this.HeaderTableName;
                }

                // ISNULL makes an empty table yield 0 rather than NULL.
                object objectScalar = SqlHelper.ExecuteScalar(
                    "SELECT ISNULL(MIN(YEAR(Fecha)), 0) AS MINYEAR FROM " + _HeaderTableName + " WHERE NUM_DOC > 0",
                    _ConnectionString
                );

                // ISNULL already turns an empty table into 0. This line also maps a null or DBNull
                // from the helper to 0.
                if (objectScalar == null || objectScalar == DBNull.Value) return 0;

                return Convert.ToInt32(objectScalar);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetMinYear: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Sentencias relacionadas para el análisis de la comparación
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="anio"></param>
        /// <returns></returns>
        public DataSet GetRelacionCFDI(int mes, int anio, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                // GetData raises two progress events through CallBack before the report is built.
                // CallBack must not be null: a null value fails on the first event, and the catch
                // wraps the error.
                List<Diario> datasource = GetData(mes, anio, CallBack);

                // The result holds a summary table and a detail table, both keyed by Fecha and
                // joined by the "Detalles" relation.
                DataSet retVal = this.generarRecomendaciones(datasource);

                return retVal;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetRelacionCFDI: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Project variant. Both the daily tallies and the invoice counts come from
        /// builderconnection, while the RFC comes from a CLS_CompaniaBAL created without a
        /// connection string.
        /// </summary>
        public DataSet GetRelacionCFDIbyproject(int mes, int anio, String builderconnection, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                DataTable tabla = new DataTable();
                CLS_Solicitud_BAL _executeSolicitud = new CLS_Solicitud_BAL("");

                List<Diario> datasource = GetDatabyproject(mes, anio, builderconnection, CallBack);

                // This report variant carries no messages. Its Status is 1 only when the two
                // totals are equal.
                DataSet retVal = this.generarRecomendacioneswithacciones(datasource);

                return retVal;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetRelacionCFDI: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Like GetRelacionCFDIbyproject, but for an arbitrary inclusive range of days instead of a
        /// month or a year.
        /// </summary>
        public DataSet GetRelacionCFDIbyprojectandfechas(DateTime fechainicial, DateTime fechafinal, String builderconnection, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                DataTable tabla = new DataTable();
                CLS_Solicitud_BAL _executeSolicitud = new CLS_Solicitud_BAL("");

                // Both bounds have their time removed inside GetDatabyprojectandfechas before the
                // day list is built.
                List<Diario> datasource = GetDatabyprojectandfechas(fechainicial, fechafinal, builderconnection, CallBack);

                DataSet retVal = this.generarRecomendacioneswithacciones(datasource);

                return retVal;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetRelacionCFDI: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Multi-company variant. The tallies and counts come from the branch database
        /// ConeccionSucursales for the RFC passed in, and each report row is tagged with
        /// NameProject.
        /// </summary>
        public DataSet GetRelacionCFDIMultiEmp(Int32 mesinicial, Int32 mesfinal, Int32 anioinicio, Int32 aniofin,
            CLS_BackgroundCallBack CallBack, String rfc, String ConeccionSucursales, String NameProject, Boolean aux = false)
        {
            try
            {
                List<Diario> datasource = GetDataMultiEmp(mesinicial, mesfinal, anioinicio, aniofin, CallBack, rfc, ConeccionSucursales, aux);
                // Unlike the other report builders, this one returns a single table, with no
                // detail table and no relation.
                DataSet retVal = this.generarRecomendacionesMultiEmpresa(datasource, NameProject);
                return retVal;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetRelacionCFDIMultiEmp: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Sentencias relacionadas para el análisis de la comparación
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="anio"></param>
        /// <returns></returns>
        public DataSet GetRelacionCFDIWS(int mes, int anio, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                List<Diario> datasource = GetData(mes, anio, CallBack);

                // The input data is the same as in GetRelacionCFDI. Only the message rules differ,
                // since they come from generarRecomendacionesWS.
                DataSet retVal = this.generarRecomendacionesWS(datasource);

                return retVal;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetRelacionCFDI: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a SQL string literal. For example, A'B
        /// becomes A''B. A null input stays null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds one Diario per calendar day of the month, or of the whole year when mes is 0. It
        /// then fills counts in three passes: the book tallies, the stored issued counts and the
        /// stored received counts.
        /// </summary>
        public List<Diario> GetData(int mes, int anio, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                List<Diario> retVal = new List<Diario>();
                //Construir la relacion de días
                //Inicio de fecha en base a mes seleccionado
                DateTime _fecha;
                int Dias;

                // When mes is 0 the whole year is covered: 365 days, or 366 in a leap year.
                // Otherwise only that month is covered.
                if (mes != 0)
                {
                    // A mes outside 1 to 12, other than 0, throws in the DateTime constructor, and
                    // the catch wraps the error.
                    _fecha = new DateTime(anio, mes, 1);
                    Dias = DateTime.DaysInMonth(anio, mes);
                }
                else
                {
                    Dias = 0;
                    _fecha = new DateTime(anio, 1, 1);
                    for (int i = 1; i <= 12; i++)
                    {
                        Dias += DateTime.DaysInMonth(anio, i);
                    }
                }
                //Se agrega list
                for (int i = 0; i < Dias; i++)
                {
                    // Each Diario is created at midnight, because _fecha starts from a year, a
                    // month and a day. The exact-date Find calls below rely on this.
                    retVal.Add(new Diario(_fecha));
                    _fecha = _fecha.AddDays(1);
                }
                // This first progress event is sent before the book is read. The second is sent
                // before the stored counts are queried.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI SAT", MssgDet = "Consultando en base al cfdi diario." });
                #region GET DATOS DE CFDI DIARIO
                //Obtiene datos de CFDI diario
                CLS_SatCfdiDiario_BAL bml2 = new CLS_SatCfdiDiario_BAL("");
                List<CLS_SatCfdiDiarioInfo> cfdisdiario;
                if (mes != 0)
                {
                    // The range covers the whole month, including its last day. For example,
                    // February 2024 runs from the 1st to the 29th.
                    cfdisdiario = bml2.GetEntityObjectByRank(new DateTime(anio, mes, 1), new DateTime(anio, mes, DateTime.DaysInMonth(anio, mes)));
                }
                else
                {
                    cfdisdiario = bml2.GetEntityObjectByRank(new DateTime(anio, 1, 1), new DateTime(anio, 12, 31));
                }

                foreach (CLS_SatCfdiDiarioInfo item in cfdisdiario)
                {//Verifica el tipo de comprobante (emitido o recibido)
                    // Any type other than Emitido is handled as received by the else branch.
                    if (item.TipoComprobante == CLS_SatCfdiDiarioInfo.Tipo.Emitido)
                    {
                        // Find matches on exact DateTime equality. Every stored Fecha must
                        // therefore be a midnight date inside the generated range. Otherwise Find
                        // returns null and the assignment throws.
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadEmitidosSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            // Same pairing rule as AnalisisExecutado, but applied only when this
                            // item has MasQuinientos set.
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        if (item.Actualizado)
                        {
                            // Same pairing rule, applied only when the stored row carries a change
                            // date (FHA_CAMBIO).
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        // Whichever type arrives first sets its own side. A later item of the
                        // other type for the same date raises the flag to Ambos. For example, a
                        // received row gives Recibidos, and an issued row afterwards turns it into
                        // Ambos. A second issued row on the same date would reset it to Emitidos,
                        // so each (Fecha, type) pair must appear only once; ValidateDailyRegisters
                        // enforces that.
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                    }
                    else
                    {
                        // A received tally sets only the received SAT count. The flags follow the
                        // mirror image of the issued rule, with Emitidos as the value that turns
                        // into Ambos.
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadRecibidoSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        if (item.Actualizado)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                    }
                }
                #endregion
                #region GET DATOS DEL RFC EMPRESA

                CLS_CompaniaBAL bml = new CLS_CompaniaBAL();
                // The company record supplies the RFC that separates issued from received invoices
                // in both queries below.
                CLS_CompaniaInfo empresa = bml.GetCompaniaInfo();

                if (empresa == null) {
                    throw new Exception("Falta configurar los datos de la empresa");
                } 

                #endregion
                #region CONSULTA EMITIDOS/RECIBIDOS EN METADUTOS DE CFDI
                //Consulta de cfdi emitidos
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI en el sistema.", MssgDet = "Consultando los CFDI ya en el sistema." });
                string consulta;
                string consultarec;

                // A month yields one row per day that has matching invoices. Days without invoices
                // return no row and keep their stored count at zero.
                if (mes != 0)
                {
                    // Only rows whose UUIDSAT is exactly 36 characters long are counted. Dates are
                    // compared after converting to date, so the time of day is ignored.
                    consulta = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-{1}-01' and '{0}-{1}-{2}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCEmisorSAT)) = '{3}' group by (Convert(date,FechaFacturacionSAT)) order by fecha"
                        , anio, mes, DateTime.DaysInMonth(anio, mes), EscapeSqlText(empresa.Rfc.Trim()));
                    // The received count excludes invoices whose issuer is the company itself. A
                    // self-issued invoice is therefore counted only among issued invoices.
                    consultarec = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-{1}-01' and '{0}-{1}-{2}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCReceptorSAT)) = '{3}' and ltrim(rtrim(RFCEmisorSAT)) <> '{3}' group by (Convert(date,FechaFacturacionSAT)) order by fecha"
                        , anio, mes, DateTime.DaysInMonth(anio, mes), EscapeSqlText(empresa.Rfc));
                }
                else
                {
                    consulta = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-01-01' and '{0}-12-31' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCEmisorSAT)) = ltrim(rtrim('{1}')) group by (Convert(date,FechaFacturacionSAT)) order by fecha", anio, EscapeSqlText(empresa.Rfc));
                    consultarec = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-01-01' and '{0}-12-31' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCReceptorSAT)) = '{1}' and ltrim(rtrim(RFCEmisorSAT)) <> '{1}' group by (Convert(date,FechaFacturacionSAT)) order by fecha", anio, EscapeSqlText(empresa.Rfc.Trim()));
                }
                // This reads the system database, while the daily tallies come from this
                // instance's connection through the BAL.
                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consulta, CONFIG.SystemConnectionString).Rows)
                {
                    // Convert(date, ...) in the query returns midnight dates. The WHERE clause
                    // uses the same range as the generated list, so each returned day has a
                    // matching Diario.
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    // Only days that appear in the query result get a stored count, so the
                    // assignment overwrites the zero from the constructor.
                    retVal.Find(x => x.Fecha == _fecha).CantidadEmitidosBD = canti;
                }
                //Consulta de cfdi recibidos
                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consultarec, CONFIG.SystemConnectionString).Rows)
                {
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    // Received counts are filled in a separate pass, after all issued counts have
                    // been set.
                    retVal.Find(x => x.Fecha == _fecha).CantidadRecibidosBD = canti;
                }
                #endregion
                return retVal;
            }
            catch (Exception ex)
            {
                // The wrapped message carries the stack trace rather than the error text, and no
                // inner exception is kept.
                throw new Exception(String.Format("Consultar: {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Same construction as GetData. The book tallies come through
        /// GetEntityObjectByRankandProject on builderconnection, and the gMaestrasat counts are
        /// also read there.
        /// </summary>
        public List<Diario> GetDatabyproject(int mes, int anio, String builderconnection, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                List<Diario> retVal = new List<Diario>();
                //Construir la relacion de días
                //Inicio de fecha en base a mes seleccionado
                DateTime _fecha;
                int Dias;

                if (mes != 0)
                {
                    _fecha = new DateTime(anio, mes, 1);
                    Dias = DateTime.DaysInMonth(anio, mes);
                }
                else
                {
                    Dias = 0;
                    _fecha = new DateTime(anio, 1, 1);
                    for (int i = 1; i <= 12; i++)
                    {
                        Dias += DateTime.DaysInMonth(anio, i);
                    }
                }
                //Se agrega list
                for (int i = 0; i < Dias; i++)
                {
                    retVal.Add(new Diario(_fecha));
                    _fecha = _fecha.AddDays(1);
                }
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI SAT", MssgDet = "Consultando en base al cfdi diario." });
                #region GET DATOS DE CFDI DIARIO
                //Obtiene datos de CFDI diario
                CLS_SatCfdiDiario_BAL bml2 = new CLS_SatCfdiDiario_BAL("");
                List<CLS_SatCfdiDiarioInfo> cfdisdiario;
                if (mes != 0)
                {
                    // builderconnection is passed through the BAL, so the tallies are read from
                    // the project's book rather than the instance connection.
                    cfdisdiario = bml2.GetEntityObjectByRankandProject(new DateTime(anio, mes, 1), new DateTime(anio, mes, DateTime.DaysInMonth(anio, mes)),builderconnection);
                }
                else
                {
                    cfdisdiario = bml2.GetEntityObjectByRankandProject(new DateTime(anio, 1, 1), new DateTime(anio, 12, 31), builderconnection);
                }

                foreach (CLS_SatCfdiDiarioInfo item in cfdisdiario)
                {//Verifica el tipo de comprobante (emitido o recibido)
                    if (item.TipoComprobante == CLS_SatCfdiDiarioInfo.Tipo.Emitido)
                    {
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadEmitidosSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        if (item.Actualizado)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                    }
                    else
                    {
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadRecibidoSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        if (item.Actualizado)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                    }
                }
                #endregion
                #region GET DATOS DEL RFC EMPRESA

                CLS_CompaniaBAL bml = new CLS_CompaniaBAL();
                // The company record is not read on builderconnection, so the RFC used against the
                // project database comes from the default company source.
                CLS_CompaniaInfo empresa = bml.GetCompaniaInfo();

                if (empresa == null)
                {
                    throw new Exception("Falta configurar los datos de la empresa");
                }

                #endregion
                #region CONSULTA EMITIDOS/RECIBIDOS EN METADUTOS DE CFDI
                //Consulta de cfdi emitidos
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI en el sistema.", MssgDet = "Consultando los CFDI ya en el sistema." });
                string consulta;
                string consultarec;

                if (mes != 0)
                {
                    consulta = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-{1}-01' and '{0}-{1}-{2}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCEmisorSAT)) = '{3}' group by (Convert(date,FechaFacturacionSAT)) order by fecha"
                        , anio, mes, DateTime.DaysInMonth(anio, mes), EscapeSqlText(empresa.Rfc.Trim()));
                    consultarec = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-{1}-01' and '{0}-{1}-{2}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCReceptorSAT)) = '{3}' and ltrim(rtrim(RFCEmisorSAT)) <> '{3}' group by (Convert(date,FechaFacturacionSAT)) order by fecha"
                        , anio, mes, DateTime.DaysInMonth(anio, mes), EscapeSqlText(empresa.Rfc));
                }
                else
                {
                    consulta = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-01-01' and '{0}-12-31' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCEmisorSAT)) = ltrim(rtrim('{1}')) group by (Convert(date,FechaFacturacionSAT)) order by fecha", anio, EscapeSqlText(empresa.Rfc));
                    consultarec = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-01-01' and '{0}-12-31' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCReceptorSAT)) = '{1}' and ltrim(rtrim(RFCEmisorSAT)) <> '{1}' group by (Convert(date,FechaFacturacionSAT)) order by fecha", anio, EscapeSqlText(empresa.Rfc.Trim()));
                }
                // Unlike GetData, the invoice counts are read on the project connection instead of
                // the system connection.
                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consulta, builderconnection).Rows)
                {
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    retVal.Find(x => x.Fecha == _fecha).CantidadEmitidosBD = canti;
                }
                //Consulta de cfdi recibidos
                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consultarec, builderconnection).Rows)
                {
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    retVal.Find(x => x.Fecha == _fecha).CantidadRecibidosBD = canti;
                }
                #endregion
                return retVal;
            }
            catch (Exception ex)
            {
                // As in GetData, the error text is the stack trace of the failure.
                throw new Exception(String.Format("Consultar: {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Range variant. The day list spans fechainicial through fechafinal inclusive, and all
        /// data comes from builderconnection.
        /// </summary>
        public List<Diario> GetDatabyprojectandfechas(DateTime fechainicial, DateTime fechafinal, String builderconnection, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                List<Diario> retVal = new List<Diario>();
                //Construir la relacion de días
                //Inicio de fecha en base al rango seleccionado
                int Dias;
                // The time part is dropped so that Fecha matches the midnight dates returned by
                // the queries.
                var fechai = new DateTime(fechainicial.Year, fechainicial.Month, fechainicial.Day);
                var fechaf = new DateTime(fechafinal.Year, fechafinal.Month, fechafinal.Day);
                DateTime _fecha = fechai;
                // If fechafinal falls before fechainicial, Dias is negative and no days are
                // generated.
                TimeSpan diferencia = fechaf - fechai;

                Dias = diferencia.Days;
                // The loop is inclusive, so both ends are covered. For example, the range 1 to 3
                // January gives Dias = 2 and three entries.
                for (int i = 0; i <= Dias; i++)
                {
                    retVal.Add(new Diario(_fecha));
                    _fecha = _fecha.AddDays(1);
                }
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI SAT", MssgDet = "Consultando en base al cfdi diario." });
                #region GET DATOS DE CFDI DIARIO
                //Obtiene datos de CFDI diario
                CLS_SatCfdiDiario_BAL bml2 = new CLS_SatCfdiDiario_BAL("");

                // Both bounds are passed without their time part, matching the generated days.
                List<CLS_SatCfdiDiarioInfo> cfdisdiario = bml2.GetEntityObjectByRankandProject(fechai, fechaf, builderconnection);

                foreach (CLS_SatCfdiDiarioInfo item in cfdisdiario)
                {//Verifica el tipo de comprobante (emitido o recibido)
                    if (item.TipoComprobante == CLS_SatCfdiDiarioInfo.Tipo.Emitido)
                    {
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadEmitidosSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        if (item.Actualizado)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                    }
                    else
                    {
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadRecibidoSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        if (item.Actualizado)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                    }
                }
                #endregion
                #region GET DATOS DEL RFC EMPRESA

                CLS_CompaniaBAL bml = new CLS_CompaniaBAL();
                CLS_CompaniaInfo empresa = bml.GetCompaniaInfo();

                if (empresa == null)
                {
                    throw new Exception("Falta configurar los datos de la empresa");
                }

                #endregion
                #region CONSULTA EMITIDOS/RECIBIDOS EN METADUTOS DE CFDI
                //Consulta de cfdi emitidos
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI en el sistema.", MssgDet = "Consultando los CFDI ya en el sistema." });
                string consulta;
                string consultarec;

                // Both dates are formatted yyyy-MM-dd, so the query covers exactly the days in the
                // generated list.
                consulta = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}' and '{1}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCEmisorSAT)) = ltrim(rtrim('{2}')) group by (Convert(date,FechaFacturacionSAT)) order by fecha"
                    , fechai.ToString("yyyy-MM-dd"), fechaf.ToString("yyyy-MM-dd"), EscapeSqlText(empresa.Rfc));
                    
                consultarec = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}' and '{1}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCReceptorSAT)) = '{2}' and ltrim(rtrim(RFCEmisorSAT)) <> '{2}' group by (Convert(date,FechaFacturacionSAT)) order by fecha"
                     , fechai.ToString("yyyy-MM-dd"), fechaf.ToString("yyyy-MM-dd"), EscapeSqlText(empresa.Rfc.Trim()));

                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consulta, builderconnection).Rows)
                {
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    retVal.Find(x => x.Fecha == _fecha).CantidadEmitidosBD = canti;
                }
                //Consulta de cfdi recibidos
                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consultarec, builderconnection).Rows)
                {
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    retVal.Find(x => x.Fecha == _fecha).CantidadRecibidosBD = canti;
                }
                #endregion
                return retVal;
            }
            catch (Exception ex)
            {
                // As in the other GetData methods, the wrapped message is the stack trace.
                throw new Exception(String.Format("Consultar: {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Builds the day list across one or more years and fills it from the branch database
        /// ConeccionSucursales, using the RFC passed by the caller rather than the company record.
        /// </summary>
        public List<Diario> GetDataMultiEmp(Int32 mesinicial, Int32 mesfinal, Int32 anioinicio, Int32 aniofin, CLS_BackgroundCallBack CallBack,
            String rfc, String ConeccionSucursales, Boolean aux = false)
        {
            try
            {
                List<Diario> retVal = new List<Diario>();//Construir la relacion de días

                int Dias = 0;
                DateTime _fecha;

                // With aux the list starts on 1 October of the previous year, and the days of
                // October through December of that year are added to the day count.
                if (aux)
                {
                    _fecha = new DateTime(anioinicio - 1, 10, 1);
                    Dias += DateTime.DaysInMonth(anioinicio - 1, 10) + DateTime.DaysInMonth(anioinicio - 1, 11) + DateTime.DaysInMonth(anioinicio - 1, 12);
                }
                else
                {
                    _fecha = new DateTime(anioinicio, 1, 1);
                }
                // The count always starts at January of anioinicio; mesinicial is not used here.
                // For example, 2022 through March 2023 gives 365 + 90 = 455 days.
                for (int i = anioinicio; i <= aniofin; i++)
                {
                    // The final year counts months 1 through mesfinal, and every other year counts
                    // all twelve months. For a single year, for example 2023 with mesfinal 6, only
                    // this branch runs, giving 31 + 28 + 31 + 30 + 31 + 30 = 181 days.
                    if (i == aniofin)
                    {
                        for (int j = 1; j <= mesfinal; j++)
                        {
                            Dias += DateTime.DaysInMonth(i, j);
                        }
                    }
                    else if (i == anioinicio)
                    {
                        for (int j = 1; j <= 12; j++)
                        {
                            Dias += DateTime.DaysInMonth(i, j);
                        }
                    }
                    else
                    {
                        for (int j = 1; j <= 12; j++)
                        {
                            Dias += DateTime.DaysInMonth(i, j);
                        }
                    }
                }

                // With aux, the start moves back to 1 October of the previous year and the count
                // grows by the same 92 days. The list therefore still ends on the last day of
                // mesfinal in aniofin.
                for (int i = 0; i < Dias; i++)
                {
                    retVal.Add(new Diario(_fecha));
                    _fecha = _fecha.AddDays(1);
                }
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI SAT - " + rfc, MssgDet = "Consultando en base al cfdi diario. " });
                #region GET DATOS DE CFDI DIARIO
                //Obtiene datos de CFDI diario

                CLS_SatCfdiDiario_BAL bml2 = new CLS_SatCfdiDiario_BAL("");

                String ConeccionSucursales2 = ConeccionSucursales;

                List<CLS_SatCfdiDiarioInfo> cfdisdiario;

                // The book is read from mesinicial of anioinicio onward. When mesinicial is above
                // 1, or aux is set, the leading days in the list receive no tallies and keep zero
                // counts and Ninguno flags.
                cfdisdiario = bml2.GetEntityObjectByRankMultiEmpresa(new DateTime(anioinicio, mesinicial, 1), new DateTime(aniofin, mesfinal, DateTime.DaysInMonth(aniofin, mesfinal)), ConeccionSucursales2);

                foreach (CLS_SatCfdiDiarioInfo item in cfdisdiario)
                {//Verifica el tipo de comprobante (emitido o recibido)
                    if (item.TipoComprobante == CLS_SatCfdiDiarioInfo.Tipo.Emitido)
                    {
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadEmitidosSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        if (item.Actualizado)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Recibidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                    }
                    else
                    {
                        retVal.Find(x => x.Fecha == item.Fecha).CantidadRecibidoSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos = (retVal.Find(x => x.Fecha == item.Fecha).MasQuinientos
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        if (item.Actualizado)
                        {
                            retVal.Find(x => x.Fecha == item.Fecha).Actualizado = (retVal.Find(x => x.Fecha == item.Fecha).Actualizado
                                == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = (retVal.Find(x => x.Fecha == item.Fecha).AnalisisExecutado
                            == Diario.TiposComprobante.Emitidos) ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                    }
                }

                #endregion
                #region GET DATOS DEL RFC EMPRESA
                CLS_CompaniaBAL bml = new CLS_CompaniaBAL();
                CLS_CompaniaInfo empresa = bml.GetCompaniaInfo();

                if (empresa == null)
                {
                    throw new Exception("Falta configurar los datos de la empresa");
                }
                #endregion
                #region CONSULTA EMITIDOS/RECIBIDOS EN METADUTOS DE CFDI
                //Consulta de cfdi emitidos
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI en el sistema - " + rfc, MssgDet = "Consultando los CFDI ya en el sistema. " });
                string consulta;
                string consultarec;
                // The RFC comes from the caller rather than the company record, and the query runs
                // on the branch connection.
                consulta = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-{1}-01' and '{2}-{3}-{4}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCEmisorSAT)) = '{5}' group by (Convert(date,FechaFacturacionSAT)) order by fecha", anioinicio, mesinicial, aniofin, mesfinal, DateTime.DaysInMonth(aniofin, mesfinal), EscapeSqlText(rfc));
                consultarec = String.Format(@"select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad from gMaestrasat where NUM_DOC>0 and (Convert(date,FechaFacturacionSAT)) between '{0}-{1}-01' and '{2}-{3}-{4}' and LEN(UUIDSAT) = 36 AND ltrim(rtrim(RFCReceptorSAT)) = '{5}' AND ltrim(rtrim(RFCEmisorSAT)) <> '{5}'  group by (Convert(date,FechaFacturacionSAT)) order by fecha", anioinicio, mesinicial, aniofin, mesfinal, DateTime.DaysInMonth(aniofin, mesfinal), EscapeSqlText(rfc));
                // Every returned date lies inside the list, because the list starts on 1 January
                // of anioinicio or earlier and ends on the last day of mesfinal.
                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consulta, ConeccionSucursales).Rows)
                {
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    retVal.Find(x => x.Fecha == _fecha).CantidadEmitidosBD = canti;
                }
                //Consulta de cfdi recibidos
                foreach (DataRow dr in SqlHelper.ExecuteDatatable(consultarec, ConeccionSucursales).Rows)
                {
                    _fecha = Convert.ToDateTime(dr["Fecha"]);
                    int canti = Convert.ToInt32(dr["cantidad"]);
                    retVal.Find(x => x.Fecha == _fecha).CantidadRecibidosBD = canti;
                }
                #endregion
                return retVal;
            }
            catch (Exception ex)
            {
                // The error text is the stack trace, prefixed with the method name.
                throw new Exception(String.Format("GetDataMultiEmp: {0}", ex.StackTrace));
            }
        }

        /// <summary>
        /// Builds a single summary table with a Proyecto column holding NameProject. There is no
        /// detail table and no relation.
        /// </summary>
        private DataSet generarRecomendacionesMultiEmpresa(List<Diario> _Datos, String NameProject)
        {
            //Creacion de tabla
            try
            {
                DataTable tabla = new DataTable();
                tabla.Columns.Add("Fecha", typeof(DateTime));
                tabla.Columns.Add("SAT", typeof(int));
                tabla.Columns.Add("BD", typeof(int));
                tabla.Columns.Add("Status", typeof(int));
                tabla.Columns.Add("Mes", typeof(string));
                tabla.Columns.Add("Proyecto", typeof(string));
                tabla.Columns.Add("Msj");
                foreach (Diario item in _Datos)
                {
                    DataRow fila = tabla.NewRow();

                    int CantidadallSAT = item.CantidadEmitidosSAT + item.CantidadRecibidoSAT;
                    int CantidadallBD = item.CantidadEmitidosBD + item.CantidadRecibidosBD;
                    fila["Fecha"] = item.Fecha;
                    fila["SAT"] = CantidadallSAT;
                    fila["BD"] = CantidadallBD;
                    fila["Mes"] = item.Fecha.ToString("MM");
                    fila["Proyecto"] = NameProject;
                    // OK requires equal totals and analysis done for both sides. Equal totals
                    // alone are not enough.
                    if (CantidadallSAT == CantidadallBD && item.AnalisisExecutado == Diario.TiposComprobante.Ambos)
                    {
                        fila["Msj"] = "OK";
                    }
                    else if (item.AnalisisExecutado != Diario.TiposComprobante.Ambos || (CantidadallBD > CantidadallSAT && item.MasQuinientos == Diario.TiposComprobante.Ninguno))
                    {
                        // Ninguno, or fewer invoices at the authority than in the database on both
                        // sides, gives the general message with no side marker.
                        if (item.AnalisisExecutado == Diario.TiposComprobante.Ninguno || (item.CantidadEmitidosSAT < item.CantidadEmitidosBD && item.CantidadRecibidoSAT < item.CantidadRecibidosBD))
                        {
                            fila["Msj"] = "Analizar por Metadatos";
                        }
                        else if ((item.AnalisisExecutado != Diario.TiposComprobante.Emitidos && item.AnalisisExecutado != Diario.TiposComprobante.Ambos)
                            || (item.Actualizado != Diario.TiposComprobante.Emitidos && item.Actualizado != Diario.TiposComprobante.Ambos && item.CantidadEmitidosSAT < item.CantidadEmitidosBD))
                        {
                            // [E] is chosen when the issued analysis is missing, or when the
                            // issued side was not updated and the database holds more issued
                            // invoices than the authority.
                            fila["Msj"] = fila["Msj"] = "Analizar por Metadatos [E]";
                        }
                        else if ((item.AnalisisExecutado != Diario.TiposComprobante.Recibidos) || (item.CantidadRecibidoSAT < item.CantidadRecibidosBD))
                        {
                            // By this point the analysis flag is Emitidos or Ambos, so this
                            // condition always holds and [R] is set whenever neither message above
                            // was.
                            fila["Msj"] = fila["Msj"] = "Analizar por Metadatos [R]";
                        }
                    }
                    else if (CantidadallBD > CantidadallSAT && item.MasQuinientos != Diario.TiposComprobante.Ninguno)
                    {
                        // [E] applies when the issued counts differ and the +500 flag is Emitidos
                        // or Ambos.
                        if (item.CantidadEmitidosSAT != item.CantidadEmitidosBD && item.MasQuinientos != Diario.TiposComprobante.Recibidos)
                        {
                            fila["Msj"] = "Metadatos[WS] [E]";
                        }
                        else if (item.MasQuinientos != Diario.TiposComprobante.Emitidos && item.CantidadRecibidoSAT != item.CantidadRecibidosBD)
                        {
                            // [R] applies when the +500 flag is Recibidos or Ambos and the
                            // received counts differ. If neither condition holds, the message
                            // stays empty.
                            fila["Msj"] = "Metadatos[WS] [R]";
                        }
                    }
                    else if (CantidadallBD < CantidadallSAT)
                    {
                        // When both sides are missing invoices in the database and the authority
                        // total is under 2000, a single combined download message is used.
                        if (item.CantidadEmitidosSAT > item.CantidadEmitidosBD && item.CantidadRecibidoSAT > item.CantidadRecibidosBD
                            && (item.CantidadEmitidosSAT + item.CantidadRecibidoSAT) < 2000)
                        {
                            fila["Msj"] = "Descarga <2000";
                        }
                        else if (item.CantidadEmitidosSAT > item.CantidadEmitidosBD)
                        {
                            // For example, 2500 issued at the authority against 100 stored gives
                            // "Descarga por WS [E]", while 1500 gives "Descarga <2000 [E]".
                            // Exactly 2000 also takes the <2000 label.
                            fila["Msj"] = (item.CantidadEmitidosSAT > 2000) ? "Descarga por WS [E]" : "Descarga <2000 [E]";
                        }
                        else if (item.CantidadRecibidoSAT > item.CantidadRecibidosBD)
                        {
                            fila["Msj"] = (item.CantidadRecibidoSAT > 2000) ? "Descarga por WS [R]" : "Descarga <2000 [R]";
                        }
                        // When both totals are non-zero and the gap is under 2000, this overrides
                        // whatever message was set above. For example, SAT 1200 against BD 900
                        // gives a gap of 300, which is divisible by 3; with no update flag the
                        // message becomes "Analizar por Metadatos".
                        if (CantidadallSAT != 0 && CantidadallBD != 0)
                        {
                            if ((CantidadallSAT - CantidadallBD) < 2000)
                            {
                                fila["Msj"] = ((CantidadallSAT - CantidadallBD) % 3 == 0 && item.Actualizado == Diario.TiposComprobante.Ninguno) ? "Analizar por Metadatos" : "Descarga UUID";
                            }
                        }
                    }
                    // A row left without a message reads as an empty string here, so it gets
                    // Status 0.
                    fila["Status"] = (fila["Msj"].ToString() == "OK") ? 1 : 0;
                    tabla.Rows.Add(fila);
                }
                DataSet retVal = new DataSet();
                retVal.Tables.Add(tabla);
                return retVal;
            }
            catch (Exception exs)
            {
                // Only the message of the failure is kept.
                throw new Exception(String.Format(exs.Message));
            }
        }

        /// <summary>
        /// Genera la tabla de recomendación a los datos proporcionados
        /// </summary>
        /// <param name="_Datos"></param>
        /// <returns></returns>
        private DataSet generarRecomendaciones(List<Diario> _Datos)
        {
            //Creacion de tabla
            try
            {
                DataTable tabla = new DataTable();
                tabla.Columns.Add("Fecha", typeof(DateTime));
                tabla.Columns.Add("SAT", typeof(int));
                tabla.Columns.Add("BD", typeof(int));
                tabla.Columns.Add("Status", typeof(int));
                tabla.Columns.Add("Mes", typeof(string));
                tabla.Columns.Add("Msj");
                tabla.Columns.Add("Accion", typeof(string));

                DataTable tabla2 = new DataTable();//Añadiendo columnas de detalles
                tabla2.Columns.Add("Fecha", typeof(DateTime));
                tabla2.Columns.Add("EmitidoSAT", typeof(int));
                tabla2.Columns.Add("RecibidoSAT", typeof(int));
                tabla2.Columns.Add("EmitidosBD", typeof(int));
                tabla2.Columns.Add("RecibidosBD", typeof(int));
                tabla2.Columns.Add("Msj5");
                tabla2.Columns.Add("+500", typeof(short));

                foreach (Diario item in _Datos)
                {
                    DataRow fila = tabla.NewRow();//Agreando fila detalles
                    DataRow filaD = tabla2.NewRow();
                    filaD["Fecha"] = item.Fecha;
                    filaD["EmitidoSAT"] = item.CantidadEmitidosSAT;
                    filaD["RecibidoSAT"] = item.CantidadRecibidoSAT;
                    filaD["EmitidosBD"] = item.CantidadEmitidosBD;
                    filaD["RecibidosBD"] = item.CantidadRecibidosBD;
                    // Ninguno gives empty text, Emitidos and Recibidos each name their own side,
                    // and Ambos names both sides.
                    filaD["Msj5"] = (item.MasQuinientos == Diario.TiposComprobante.Ninguno) ? "" : (item.MasQuinientos == Diario.TiposComprobante.Emitidos) ?
                            "Análisis de Emitidos supero más de 500 comprobantes en un segundo." : (item.MasQuinientos == Diario.TiposComprobante.Recibidos) ?
                            "Análisis de Recibidos supero más de 500 comprobantes en un segundo." : "Análisis de Emitidos y Recibidos superaron más de 500 comprobantes en un segundo.";
                    // The flag's integer value, from 0 to 3, goes into the Int16 +500 column.
                    filaD["+500"] = (int)item.MasQuinientos;
                    tabla2.Rows.Add(filaD);

                    // Totals add issued and received counts. For example, 10 issued plus 5
                    // received against 10 plus 3 gives SAT 15 and BD 13.
                    int CantidadallSAT = item.CantidadEmitidosSAT + item.CantidadRecibidoSAT;
                    int CantidadallBD = item.CantidadEmitidosBD + item.CantidadRecibidosBD;
                    fila["Fecha"] = item.Fecha;
                    fila["SAT"] = CantidadallSAT;
                    fila["BD"] = CantidadallBD;
                    fila["Mes"] = item.Fecha.ToString("MM");
                    // The message cascade matches generarRecomendacionesMultiEmpresa up to the
                    // download branch, where this variant uses "Descarga +500" labels instead of
                    // "Descarga <2000".
                    if (CantidadallSAT == CantidadallBD && item.AnalisisExecutado == Diario.TiposComprobante.Ambos)
                    {
                        fila["Msj"] = "OK";
                    }
                    else if (item.AnalisisExecutado != Diario.TiposComprobante.Ambos || (CantidadallBD > CantidadallSAT && item.MasQuinientos == Diario.TiposComprobante.Ninguno))
                    {
                        if (item.AnalisisExecutado == Diario.TiposComprobante.Ninguno || (item.CantidadEmitidosSAT < item.CantidadEmitidosBD && item.CantidadRecibidoSAT < item.CantidadRecibidosBD))
                        {
                            fila["Msj"] = "Analizar por Metadatos";
                        }
                        else if ((item.AnalisisExecutado != Diario.TiposComprobante.Emitidos && item.AnalisisExecutado != Diario.TiposComprobante.Ambos)
                            || (item.Actualizado != Diario.TiposComprobante.Emitidos && item.Actualizado != Diario.TiposComprobante.Ambos && item.CantidadEmitidosSAT < item.CantidadEmitidosBD))
                        {
                            fila["Msj"] = fila["Msj"] = "Analizar por Metadatos [E]";
                        }
                        else if ((item.AnalisisExecutado != Diario.TiposComprobante.Recibidos) || (item.CantidadRecibidoSAT < item.CantidadRecibidosBD))
                        {
                            fila["Msj"] = fila["Msj"] = "Analizar por Metadatos [R]";
                        }
                    }
                    else if (CantidadallBD > CantidadallSAT && item.MasQuinientos != Diario.TiposComprobante.Ninguno)
                    {
                        if (item.CantidadEmitidosSAT != item.CantidadEmitidosBD && item.MasQuinientos != Diario.TiposComprobante.Recibidos)
                        {
                            fila["Msj"] = "Metadatos[WS] [E]";
                        }
                        else if (item.MasQuinientos != Diario.TiposComprobante.Emitidos && item.CantidadRecibidoSAT != item.CantidadRecibidosBD)
                        {
                            fila["Msj"] = "Metadatos[WS] [R]";
                        }
                    }
                    else if (CantidadallBD < CantidadallSAT)
                    {
                        /*
                         * aqui entra si es que hay datos faltantes en el SQL
                         */
                        if (item.CantidadEmitidosSAT > item.CantidadEmitidosBD && item.CantidadRecibidoSAT > item.CantidadRecibidosBD
                            && (item.CantidadEmitidosSAT + item.CantidadRecibidoSAT) < 2000)
                        {
                            // Reached when both sides are missing invoices in the database and the
                            // authority total is under 2000. The override below can still replace
                            // this message.
                            fila["Msj"] = "Descarga +500";
                        }
                        else if (item.CantidadEmitidosSAT > item.CantidadEmitidosBD)
                        {
                            // The same 2000 threshold as in the multi-company report, with
                            // different label text.
                            fila["Msj"] = (item.CantidadEmitidosSAT > 2000) ? "Descarga por WS [E]" : "Descarga +500 [E]";
                        }
                        else if (item.CantidadRecibidoSAT > item.CantidadRecibidosBD)
                        {
                            fila["Msj"] = (item.CantidadRecibidoSAT > 2000) ? "Descarga por WS [R]" : "Descarga +500 [R]";
                        }
                        // This overrides the earlier message when both totals are non-zero and the
                        // gap is under 2000. Inside this branch BD is below SAT, so the result is
                        // "Descarga UUID".
                        if (CantidadallSAT != 0 && CantidadallBD != 0)
                        {
                            if ((CantidadallSAT - CantidadallBD) < 2000)
                            {
                                fila["Msj"] = (CantidadallBD > CantidadallSAT) ? "Analizar por Metadatos" : "Descarga UUID";
                            }
                        }
                    }
                    // Only rows whose final message is exactly "OK" get Status 1. Empty and
                    // download messages give 0.
                    fila["Status"] = (fila["Msj"].ToString() == "OK") ? 1 : 0;
                    // Accion starts empty for every row.
                    fila["Accion"] = "";
                    tabla.Rows.Add(fila);
                }
                DataSet retVal = new DataSet();
                retVal.Tables.Add(tabla);
                retVal.Tables.Add(tabla2);

                //Creación de la relación entre ambas tablas
                DataRelation relacion = new DataRelation("Detalles", tabla.Columns["Fecha"], tabla2.Columns["Fecha"], false);
                // The relation is created with createConstraints set to false, so no unique key is
                // imposed on the summary table's Fecha, and Add does not fail if a day repeats.
                retVal.Relations.Add(relacion);

                return retVal;
            }
            catch (Exception exs)
            {
                throw new Exception(String.Format(exs.Message));
            }
        }

        /// <summary>
        /// Genera la tabla de recomendación a los datos proporcionados utilizando WS
        /// </summary>
        /// <param name="_Datos"></param>
        /// <returns></returns>
        private DataSet generarRecomendacionesWS(List<Diario> _Datos)
        {
            //Creacion de tabla
            try
            {
                DataTable tabla = new DataTable();
                tabla.Columns.Add("Fecha", typeof(DateTime));
                tabla.Columns.Add("SAT", typeof(int));
                tabla.Columns.Add("BD", typeof(int));
                tabla.Columns.Add("Status", typeof(int));
                tabla.Columns.Add("Mes", typeof(string));
                tabla.Columns.Add("Msj");

                DataTable tabla2 = new DataTable();//Añadiendo columnas de detalles
                tabla2.Columns.Add("Fecha", typeof(DateTime));
                tabla2.Columns.Add("EmitidoSAT", typeof(int));
                tabla2.Columns.Add("RecibidoSAT", typeof(int));
                tabla2.Columns.Add("EmitidosBD", typeof(int));
                tabla2.Columns.Add("RecibidosBD", typeof(int));
                tabla2.Columns.Add("Msj5");
                tabla2.Columns.Add("+500", typeof(short));

                foreach (Diario item in _Datos)
                {
                    DataRow fila = tabla.NewRow();//Agreando fila detalles
                    DataRow filaD = tabla2.NewRow();
                    filaD["Fecha"] = item.Fecha;
                    filaD["EmitidoSAT"] = item.CantidadEmitidosSAT;
                    filaD["RecibidoSAT"] = item.CantidadRecibidoSAT;
                    filaD["EmitidosBD"] = item.CantidadEmitidosBD;
                    filaD["RecibidosBD"] = item.CantidadRecibidosBD;
                    // Msj5 and +500 are never assigned in this variant, so they stay DBNull in
                    // every detail row.
                    tabla2.Rows.Add(filaD);

                    int CantidadallSAT = item.CantidadEmitidosSAT + item.CantidadRecibidoSAT;
                    int CantidadallBD = item.CantidadEmitidosBD + item.CantidadRecibidosBD;
                    fila["Fecha"] = item.Fecha;
                    fila["SAT"] = CantidadallSAT;
                    fila["BD"] = CantidadallBD;
                    fila["Mes"] = item.Fecha.ToString("MM");
                    if (CantidadallSAT == CantidadallBD && item.AnalisisExecutado == Diario.TiposComprobante.Ambos)
                    {
                        fila["Msj"] = "OK";
                    }
                    else if (item.AnalisisExecutado == Diario.TiposComprobante.Ninguno || item.CantidadEmitidosSAT == 0 || item.CantidadRecibidoSAT == 0 || CantidadallBD > CantidadallSAT)
                    {
                        // This block is entered when analysis is missing, either authority count
                        // is zero, or the database holds more. A zero issued count gives [E]. So
                        // does a non-zero received count when the authority has fewer issued
                        // invoices than the database.
                        if ((item.CantidadEmitidosSAT == 0 && (item.AnalisisExecutado != Diario.TiposComprobante.Emitidos || item.AnalisisExecutado != Diario.TiposComprobante.Ambos))
                            || (item.CantidadRecibidoSAT != 0 && item.CantidadEmitidosSAT < item.CantidadEmitidosBD))
                        {
                            fila["Msj"] = "Metadatos[WS] [E]";
                        }
                        else if (item.CantidadRecibidoSAT == 0 || (item.CantidadEmitidosSAT != 0 && item.CantidadRecibidoSAT < item.CantidadRecibidosBD))
                        {
                            // [R] applies when the received count is zero, or when the authority
                            // has fewer received invoices than the database. Otherwise the message
                            // stays empty.
                            fila["Msj"] = "Metadatos[WS] [R]";
                        }
                    }
                    else if (CantidadallBD < CantidadallSAT)
                    {
                        if (item.CantidadEmitidosSAT > item.CantidadEmitidosBD && item.CantidadRecibidoSAT > item.CantidadRecibidosBD
                            && (item.CantidadRecibidoSAT + item.CantidadEmitidosSAT) < 2000)
                        {
                            // Both sides are short in the database and the authority total is
                            // under 2000. The per-side override below can still replace this.
                            fila["Msj"] = "Descarga +500";
                        }
                        else if (item.CantidadEmitidosSAT > item.CantidadEmitidosBD)
                        {
                            fila["Msj"] = (item.CantidadEmitidosSAT > 2000) ? "Descarga por WS [E]" : "Descarga +500 [E]";
                        }
                        else if (item.CantidadRecibidoSAT > item.CantidadRecibidosBD)
                        {
                            fila["Msj"] = (item.CantidadRecibidoSAT > 2000) ? "Descarga por WS [R]" : "Descarga +500 [R]";
                        }
                        // When both totals are non-zero, a per-side gap under 2000 replaces the
                        // earlier message with a UUID download for that side. Issued is checked
                        // first.
                        if (CantidadallSAT != 0 && CantidadallBD != 0)
                        {
                            if (item.CantidadEmitidosSAT > item.CantidadEmitidosBD && (item.CantidadEmitidosSAT - item.CantidadEmitidosBD) < 2000)
                            {
                                fila["Msj"] = "Descarga UUID [E]";
                            }
                            else if (item.CantidadRecibidoSAT > item.CantidadRecibidosBD && (item.CantidadRecibidoSAT - item.CantidadRecibidosBD) < 2000)
                            {
                                fila["Msj"] = "Descarga UUID [R]";
                            }
                        }
                    }
                    else
                    {
                        // Reached only when both authority counts are non-zero, the totals are
                        // equal, and the analysis flag is Emitidos or Recibidos. For example, 40
                        // issued and 10 received against 40 and 10 stored, with only issued
                        // analyzed, is marked OK here, unlike in the other variants.
                        fila["Msj"] = "OK";
                    }
                    // The status is 1 exactly when the message is "OK", including rows that took
                    // the final else branch.
                    fila["Status"] = (fila["Msj"].ToString() == "OK") ? 1 : 0;
                    tabla.Rows.Add(fila);
                }
                DataSet retVal = new DataSet();
                retVal.Tables.Add(tabla);
                retVal.Tables.Add(tabla2);

                //Creación de la relación entre ambas tablas
                DataRelation relacion = new DataRelation("Detalles", tabla.Columns["Fecha"], tabla2.Columns["Fecha"], false);
                retVal.Relations.Add(relacion);

                return retVal;
            }
            catch (Exception exs)
            {
                throw new Exception(String.Format(exs.Message));
            }
        }

        /// <summary>
        /// Plain comparison with no messages. It produces named tables Encabezado and Detalle,
        /// joined by the same Fecha relation.
        /// </summary>
        private DataSet generarRecomendacioneswithacciones(List<Diario> _Datos)
        {
            //Creacion de tabla
            try
            {
                // The table names let callers select the tables by name instead of by index.
                DataTable tabla = new DataTable("Encabezado");
                tabla.Columns.Add("Fecha", typeof(DateTime));
                tabla.Columns.Add("SAT", typeof(Int32));
                tabla.Columns.Add("BD", typeof(Int32));
                tabla.Columns.Add("Status", typeof(Int32));
                tabla.Columns.Add("Mes", typeof(string));

                DataTable tabla2 = new DataTable("Detalle");//Añadiendo columnas de detalles
                tabla2.Columns.Add("Fecha", typeof(DateTime));
                tabla2.Columns.Add("EmitidoSAT", typeof(Int32));
                tabla2.Columns.Add("RecibidoSAT", typeof(Int32));
                tabla2.Columns.Add("EmitidosBD", typeof(Int32));
                tabla2.Columns.Add("RecibidosBD", typeof(Int32));

                foreach (Diario item in _Datos)
                {
                    DataRow fila = tabla.NewRow();

                    Int32 CantidadallSAT = item.CantidadEmitidosSAT + item.CantidadRecibidoSAT;
                    Int32 CantidadallBD = item.CantidadEmitidosBD + item.CantidadRecibidosBD;
                    fila["Fecha"] = item.Fecha;
                    fila["SAT"] = CantidadallSAT;
                    fila["BD"] = CantidadallBD;
                    fila["Mes"] = item.Fecha.ToString("MM");
                    // Here Status depends only on equal totals; no analysis flags or messages are
                    // produced.
                    fila["Status"] = (CantidadallSAT == CantidadallBD) ? 1 : 0;

                    tabla.Rows.Add(fila);

                    DataRow filaD = tabla2.NewRow();
                    filaD["Fecha"] = item.Fecha;
                    filaD["EmitidoSAT"] = item.CantidadEmitidosSAT;
                    filaD["RecibidoSAT"] = item.CantidadRecibidoSAT;
                    filaD["EmitidosBD"] = item.CantidadEmitidosBD;
                    filaD["RecibidosBD"] = item.CantidadRecibidosBD;

                    // Exactly one detail row is added per day, carrying the same Fecha as its
                    // summary row.
                    tabla2.Rows.Add(filaD);
                }
                DataSet retVal = new DataSet();
                retVal.Tables.Add(tabla);
                retVal.Tables.Add(tabla2);

                //Creación de la relación entre ambas tablas
                DataRelation relacion = new DataRelation("Detalles", tabla.Columns["Fecha"], tabla2.Columns["Fecha"], false);
                // As in the other builders, the relation adds no constraints.
                retVal.Relations.Add(relacion);

                return retVal;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format(ex.Message));
            }
        }

        /// <summary>
        /// Reads the project row from DBPROJECTS on the corporate database, maps it with
        /// GetEntityObjectDecrypt, and builds a SQL connection string for that project's eBook
        /// server, user, password and database.
        /// </summary>
        public string getProject(Int32 projectID)
        {
            try
            {
                // projectID goes into the SQL as a number, and a timeout of 999 is passed to the
                // helper.
                DataTable _dt = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM DBPROJECTS WHERE PROJECTID={0}", projectID), CONFIG_CORP.DbMinetraConnectionString, Timeout: 999);
                // Only the first matching project row is used. If there is no row, the indexer
                // throws and the exception is wrapped below.
                CLS_ProjectInfo _project = new CLS_Project().GetEntityObjectDecrypt(_dt.Rows[0]);
                return SqlHelper.BuildSQLConnectionString(_project.EbookServer, _project.EbookUser, _project.EbookPassword, _project.EbookDatabase);
            }
            catch (Exception exx)
            {
                // The original exception is passed along as the inner exception.
                throw new Exception("Error: {0}", exx);
            }
        }

        /// <summary>
        /// Per-day comparison row. It holds the authority's and the database's issued and received
        /// counts for one date, plus three flags that record which side (issued, received or both)
        /// has been analyzed, updated or has gone past 500.
        /// </summary>
        public class Diario
        {
            /// <summary>
            /// Constructor de la matriz diario
            /// </summary>
            /// <param name="Fecha">La fecha a procesar</param>
            public Diario(DateTime Fecha)
            {
                // Counts start at zero and flags at Ninguno. The GetData pairing rule needs
                // Ninguno as its starting value, so a day with no tallies keeps Ninguno on all
                // three flags.
                this.Fecha = Fecha;
                this.CantidadEmitidosSAT = 0;
                this.CantidadRecibidoSAT = 0;
                this.CantidadEmitidosBD = 0;
                this.CantidadRecibidosBD = 0;
                AnalisisExecutado = TiposComprobante.Ninguno;
                Actualizado = TiposComprobante.Ninguno;
                MasQuinientos = TiposComprobante.Ninguno;
            }
            /// <summary>Fecha</summary>
            public DateTime Fecha { get; set; }
            /// <summary>Total de emitidos en el SAT</summary>
            public Int32 CantidadEmitidosSAT { get; set; }
            /// <summary>Total de recibidos en el SAT</summary>
            public Int32 CantidadRecibidoSAT { get; set; }
            /// <summary>Total de emitidos en la BD</summary>
            public Int32 CantidadEmitidosBD { get; set; }
            /// <summary>Total de recibidos en la BD</summary>
            public Int32 CantidadRecibidosBD { get; set; }
            /// <summary>RFC emisor y receptor de la compañía cuyos conteos guarda el día</summary>
            public string RfcEmisor { get; set; }
            public string RfcReceptor { get; set; }
            /// <summary>Metadatos menos comprobantes en la BD del tipo que se revisa</summary>
            public Int32 Diferencia { get; set; }
            /// <summary>Validacion de emitidos o recibidos ya analizado</summary>
            public TiposComprobante AnalisisExecutado { get; set; }
            /// <summary>Validacion de emitidos o recibidos ya actualizado en cfdi diario</summary>
            public TiposComprobante Actualizado { get; set; }
            /// <summary>
            /// Records which side reported more than 500 invoices in one second. It feeds the
            /// "+500" detail column as its integer value, from 0 to 3.
            /// </summary>
            public TiposComprobante MasQuinientos { get; set; }

            /// <summary>Enumerado para los tipos de comprovantes</summary>
            public enum TiposComprobante : Int32
            {
                /// <summary>
                /// Emitidos and Recibidos become Ambos only through the pairing rule in the GetData
                /// methods, never through bit arithmetic. The detail column stores these integer
                /// values directly.
                /// </summary>
                Ninguno = 0,
                Emitidos = 1,
                Recibidos = 2,
                Ambos = 3
            };
        }
    }
}
