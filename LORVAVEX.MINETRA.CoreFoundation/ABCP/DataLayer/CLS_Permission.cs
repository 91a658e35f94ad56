/*
 * Reads and writes permission rows in dbPERMISOS by building T-SQL text and running it through
 * SqlHelper with the instance's connection string. Lookups return a CLS_PermissionInfo built by
 * the DataRow overload of GetEntityObject, or null when no row matches. Insert and
 * CreateSystemPermission reuse the statement text from GetInsertScript, and Update reuses
 * GetUpdateScript. Each of these appends a final select whose single value ExecuteScalar returns.
 * Every public method catches any exception, writes a message prefixed with the class and method
 * name to the console and throws a new Exception carrying only that message, so nested calls stack
 * their prefixes.
 */
using System;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.ABCP.EntityObjects;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using Microsoft.VisualBasic;

namespace LORVAVEX.MINETRA.CoreFoundation.ABCP.DataLayer {

    public class CLS_Permission {
        /// <summary>
        /// Connection used by every query; it stays an empty string when the default constructor
        /// finds no global CONFIG.
        /// </summary>
        private string m_ConnectionString;
        public string ConnectionString {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }
        /// <summary>
        /// Takes PassConnectionString from the global CONFIG when that object exists; otherwise
        /// queries run with an empty connection string.
        /// </summary>
        public CLS_Permission() {
            m_ConnectionString = "";
            if (PROCNASA.GLOBAL.CONFIG != null) {
                m_ConnectionString = PROCNASA.GLOBAL.CONFIG.PassConnectionString;
            }
        }
        public CLS_Permission(string ConnectionString) {
            m_ConnectionString = "";
            m_ConnectionString = ConnectionString;
        }

        /// <summary>
        /// Doubles each single quote so text can sit inside a '...' literal, e.g. it's becomes
        /// it''s; null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string Value) {
            return (Value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// A DBNull DESPERMIT gives an empty Description, while a DBNull ID makes Convert.ToInt32
        /// throw. PERMISO and CVESIST are skipped when DBNull, so Index and SystemId keep their
        /// defaults. A null row returns null rather than an error.
        /// </summary>
        public CLS_PermissionInfo GetEntityObject(DataRow Row) {
            CLS_PermissionInfo modelReturn = null;
            try {
                if (Row != null) {
                    modelReturn = new CLS_PermissionInfo {
                        Description = Row["DESPERMIT"].ToString().Trim(),
                        Id = Convert.ToInt32(Row["ID"])
                    };
                    if (!Information.IsDBNull(Row["PERMISO"])) {
                        modelReturn.Index = Convert.ToInt32(Row["PERMISO"]);
                    }
                    if (!Information.IsDBNull(Row["CVESIST"])) {
                        modelReturn.SystemId = Convert.ToInt32(Row["CVESIST"]);
                    }
                }
            }
            catch (Exception ex) {
                // The original exception is not attached as an inner exception; only its message
                // survives, behind the method-name prefix.
                string msg = string.Format("CLS_Permission.GetEntityObject: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
            return modelReturn;
        }

        public CLS_PermissionInfo GetEntityObject(int Id) {
            CLS_PermissionInfo modelReturn = null;
            try {
                // Id is an int, so it is formatted into the SQL as a plain number; Id 42 gives
                // select * from dbpermisos where ID = 42.
                string strSql = string.Format("select * from dbpermisos where {0} = {1}", "ID", Id);
                DataTable tblResult = SqlHelper.ExecuteDatatable(strSql, m_ConnectionString);
                // If several rows match, only the first is mapped; no match returns null.
                if (tblResult != null && tblResult.Rows.Count > 0) {
                    modelReturn = GetEntityObject(tblResult.Rows[0]);
                }
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.GetEntityObject: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
            return modelReturn;
        }

        public CLS_PermissionInfo GetEntityObject(int SystemId, int Index) {
            CLS_PermissionInfo modelReturn = null;
            try {
                // Looks up by the (CVESIST, PERMISO) pair, the same pair that GetInsertScript and
                // CreateSystemPermission test for existence; SystemId 3 and Index 5 give where
                // CVESIST = 3 and PERMISO = 5.
                string strSql = string.Format("select * from dbPERMISOS where {0} = {1} and {2} = {3}", new object[] { "CVESIST", SystemId, "PERMISO", Index });
                DataTable tblResult = SqlHelper.ExecuteDatatable(strSql, m_ConnectionString);
                if (tblResult != null && tblResult.Rows.Count > 0) {
                    modelReturn = GetEntityObject(tblResult.Rows[0]);
                }
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.GetEntityObject: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
            return modelReturn;
        }

        public string GetInsertScript(CLS_PermissionInfo PermissionInfo) {
            try {
                if (PermissionInfo != null) {

                    StringBuilder strSql = new StringBuilder();
                    // The if not exists guards only the single insert statement that follows, so
                    // nothing is inserted when the SystemId and Index pair already exists. For
                    // example, SystemId 3, Index 5 and Description Read insert (5, 'Read', 3) into
                    // the PERMISO, DESPERMIT, CVESIST columns.
                    strSql.AppendLine(string.Format("if not exists(select id from dbPERMISOS where {0} = {1} and {2} = {3})",
                                      "CVESIST", PermissionInfo.SystemId, "PERMISO", PermissionInfo.Index));
                    strSql.AppendLine(string.Format("insert into dbPERMISOS ({0}, {1}, {2}) ", "PERMISO", "DESPERMIT", "CVESIST"));
                    // The script ends in a semicolon with no newline, so callers can append
                    // another statement directly, as Insert does.
                    strSql.Append(string.Format("values ({0}, '{1}', {2}); ", PermissionInfo.Index, EscapeSql(PermissionInfo.Description), PermissionInfo.SystemId) );

                    return strSql.ToString();
                } else {
                    // A null argument is reported through the catch below, so the caller sees
                    // CLS_Permission.GetInsertScript: followed by this text.
                    throw new Exception("No recibí los parámetros necesarios para ejecutar esta función."); 
                }
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.GetInsertScript: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        public string GetUpdateScript(CLS_PermissionInfo PermissionInfo) {
            try {
                if (PermissionInfo != null) {

                    StringBuilder strSql = new StringBuilder();
                    // Rewrites all three data columns of the row whose ID equals
                    // PermissionInfo.Id; the ID itself is never changed.
                    strSql.Append(string.Format("update dbPERMISOS set {0} = {1}, ", "PERMISO", PermissionInfo.Index));
                    strSql.Append(string.Format("{0} = '{1}', ", "DESPERMIT", EscapeSql(PermissionInfo.Description)));
                    strSql.Append(string.Format("{0} = {1} ", "CVESIST", PermissionInfo.SystemId));
                    strSql.Append(string.Format("where {0} = {1}; ", "ID", PermissionInfo.Id));
                    return strSql.ToString();

                } else {
                    throw new Exception("No recibí los parámetros necesarios para ejecutar esta función.");
                }
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.GetUpdateScript: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        public int Insert(CLS_PermissionInfo PermissionInfo) {
            try {
                if (PermissionInfo != null) {

                    // When the guarded insert is skipped because the pair already exists,
                    // scope_identity() is null, and isnull turns that case into a returned 0
                    // instead of a new ID.
                    string strSql = string.Format("{0} {1}", GetInsertScript(PermissionInfo), "select isnull(scope_identity(), 0);");
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, ConnectionString));

                } else {
                    throw new Exception("No recibí los parámetros necesarios para ejecutar esta función.");
                }
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.Insert: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        public int Update(CLS_PermissionInfo PermissionInfo) {
            try {
                // @@rowcount reports the rows touched by the update, so 0 means no row had that
                // ID. A null argument makes GetUpdateScript throw, and its message arrives here as
                // CLS_Permission.Update: CLS_Permission.GetUpdateScript: followed by the original
                // text.
                string strSql = string.Format("{0} {1}", GetUpdateScript(PermissionInfo), "select @@rowcount;");
                return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, ConnectionString));
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.Update: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
        }

        /// <summary>
        /// Returns the new permission's ID. It returns 0 when validation fails (SystemId at most 0,
        /// a negative Index or an empty Description) or when the (SystemId, Index) pair already
        /// exists.
        /// </summary>
        public int CreateSystemPermission(int SystemId, int Index, string Description, bool UserDefault) {
            int intPermissionId = 0;
            try {
                if (SystemId > 0 && Index >= 0 && !string.IsNullOrEmpty(Description)) {

                    StringBuilder strSql;
                    CLS_PermissionInfo modelSystemPermission = new CLS_PermissionInfo {
                        SystemId = SystemId,
                        Index = Index,
                        Description = Description
                    };
                    strSql = new StringBuilder();

                    strSql.AppendLine("declare @PermissionId int;");
                    // This outer existence test wraps the whole begin...end block, so the default
                    // grants below run only when the insert does; the inner test from
                    // GetInsertScript then repeats the same check.
                    strSql.AppendLine(string.Format("if not exists(select {0} from dbPERMISOS where {1} = {2} and {3} = {4})", "ID", "CVESIST", SystemId, "PERMISO", Index));
                    strSql.AppendLine("begin");
                    strSql.AppendLine(GetInsertScript(modelSystemPermission));
                    // The identity is captured right after the permission insert and before the
                    // grant insert below.
                    strSql.AppendLine("set @PermissionId = @@Identity;");
                    if ((UserDefault == true)) {
                        // Copies the new permission into dbtabpermit once for every row of
                        // dbtabpass; SystemId 3 and Index 5 add (id, 3, 5) for each of those rows.
                        strSql.AppendLine("Insert into dbtabpermit(cveuser, cvesist, permiso)");
                        strSql.AppendLine(string.Format("select id, {0}, {1} from dbtabpass", SystemId, Index));
                    }
                    strSql.AppendLine("end");
                    // When the block is skipped, @PermissionId stays null and isnull turns it into
                    // the returned 0.
                    strSql.AppendLine("select isnull(@PermissionId, 0);");

                    intPermissionId = Convert.ToInt32(SqlHelper.ExecuteScalar(strSql.ToString(), ConnectionString));
                }
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.CreateSystemPermission: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
            return intPermissionId;
        }

        /// <summary>
        /// Replaces the description of an existing (SystemId, Index) permission. It returns true
        /// only when that pair was found, which is judged by the ID the batch selects back being
        /// above 0. Invalid arguments return false without querying.
        /// </summary>
        public bool UpdateSystemPermission(int SystemId, int Index, string Description, bool UserDefault) {
            try {
                if (SystemId > 0 && Index >= 0 && !string.IsNullOrEmpty(Description)) {

                    StringBuilder sbSql = new StringBuilder();

                    sbSql.AppendLine("declare @PermissionId int;");
                    sbSql.AppendLine(string.Format("if exists(select 1 from dbPERMISOS where {0} = {1} and {2} = {3})", "CVESIST", SystemId, "PERMISO", Index));
                    sbSql.AppendLine("begin");
                    sbSql.AppendLine("update dbPERMISOS");
                    sbSql.AppendLine(string.Format("set {0} = '{1}'", "DESPERMIT", EscapeSql(Description)));
                    sbSql.AppendLine(string.Format("where {0} = {1} and {2} = {3};", "CVESIST", SystemId, "PERMISO", Index));
                    sbSql.AppendLine(string.Format("set @PermissionId = (select {0} from dbPERMISOS where {1} = {2} and {3} = {4});", "ID", "CVESIST", SystemId, "PERMISO", Index));
                    sbSql.AppendLine("end");
                    sbSql.AppendLine("select isnull(@PermissionId, 0);");
                    object rowAffected = SqlHelper.ExecuteScalar(sbSql.ToString(), ConnectionString, 30);
                    // The scalar is the matched permission's ID; a missing pair yields 0 and so
                    // false.
                    return Convert.ToInt32(rowAffected) > 0;
                }
            } catch (Exception ex) {
                string msg = string.Format("CLS_Permission.UpdateSystemPermission: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(msg);
            }
            return false;
        }
    }
}
