/*
 * Runs maintenance statements against the menu tables. It widens column sizes, deploys SQL
 * functions by choosing CREATE or ALTER from whether the routine already exists, and deletes or
 * updates menu rows (DBNIVMEN00) and menu option rows (DBDBFILE01). Rows are matched by whichever
 * fields of an entity object are set. The delete and update methods share one pattern: each
 * positive number and non-empty string in the search object becomes an AND filter after a constant
 * ID > 0 term, and text passes through SqlText first. A search object with nothing set returns 0
 * without calling the database. Function deployment uses the instance ConnectionString, while the
 * other methods read GLOBAL.CONFIG.EstuderConnectionString directly, and every method rethrows
 * failures as a plain Exception whose message is prefixed with the class and method name.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Linq;
using System.Reflection;
using System.Text;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_FixesDAL
    {
        /// <summary>
        /// Backing field for ConnectionString, filled from the system connection string at
        /// construction. In this part of the class, only CreateOrAlterSQLFunction reads it.
        /// </summary>
        private string _ConnectionString;
        public string ConnectionString { get => _ConnectionString; set => _ConnectionString = value; }

        public CLS_FixesDAL()
        {
            // When CONFIG is null or has no system connection string, ConnectionString stays null
            // until a caller sets it.
            if (LORVAVEX.PROCNASA.GLOBAL.CONFIG != null && !string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a T-SQL '...' literal; for
        /// example it's becomes it''s. A null value would throw, so every caller checks
        /// string.IsNullOrEmpty first.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Runs a function script after rewriting its leading keyword to ALTER if the function
        /// already exists in the database, or to CREATE if it does not. The same script can
        /// therefore be deployed repeatedly. Returns 0 without touching the database when the query
        /// has no FUNCTION header; otherwise it returns what ExecuteNonQuery reports.
        /// </summary>
        public int CreateOrAlterSQLFunction(string query)
        {
            try
            {
                // Finds a FUNCTION header and the one- or two-part name after it. The optional
                // (\w+\.)? group captures a schema prefix such as dbo.
                string pattern = @"(CREATE|ALTER||\{0\})(\s+|[\n\r]+)FUNCTION(\s+|[\n\r]+)(\w+\.)?\w+";
                var regex = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                if (!regex.IsMatch(query))
                    return 0;

                // Collapses runs of whitespace and line breaks in the first match to single
                // spaces, then splits on spaces so that the last token is the function name. For
                // example, "ALTER  FUNCTION\r\n  dbo.fnTotal" becomes the tokens ALTER, FUNCTION
                // and dbo.fnTotal.
                string[] matches = System.Text.RegularExpressions.Regex.Replace(regex.Matches(query)[0].Value, @"\s+", " ").Split(' ');
                // A dotted name yields its schema part: dbo.fnTotal gives dbo. A bare name such as
                // fnTotal falls back to DBO.
                var schemaName = Conversions.ToString(Interaction.IIf(matches.Last().Split('.').Count() == 2, matches.Last().Split('.').First(), "DBO"));
                // The name part after the dot (fnTotal from dbo.fnTotal), or the whole token when
                // there is no dot.
                var functionName = Conversions.ToString(Interaction.IIf(matches.Last().Split('.').Count() == 2, matches.Last().Split('.').Last(), matches.Last()));

                // A count above zero in INFORMATION_SCHEMA.ROUTINES for that schema, name and
                // ROUTINE_TYPE 'FUNCTION' means the routine exists, so ALTER is chosen; a count of
                // zero gives CREATE. The lookup uses the instance ConnectionString, the same
                // connection the script runs on.
                var createOrAlterText = Conversions.ToString(Interaction.IIf((int.Parse(
                        SqlHelper.ExecuteScalar(string.Format("SELECT COUNT(*) FROM INFORMATION_SCHEMA.ROUTINES WHERE SPECIFIC_SCHEMA = '{0}' AND SPECIFIC_NAME = '{1}' AND ROUTINE_TYPE = 'FUNCTION'", schemaName, functionName),
                        ConnectionString).ToString()) > 0), "ALTER", "CREATE"));

                // Regex.Replace rewrites every CREATE, ALTER or {0} keyword that directly precedes
                // FUNCTION, not only the first one, to the chosen verb followed by a single space.
                query = System.Text.RegularExpressions.Regex.Replace(query, @"(CREATE|ALTER|\{0\})(\s+|[\n\r]+)FUNCTION", string.Format("{0} FUNCTION", createOrAlterText));
                return SqlHelper.ExecuteNonQuery(query, ConnectionString);
            }
            catch (Exception ex)
            {
                // The rethrown Exception carries only the prefixed message, so callers see a plain
                // Exception rather than the original exception type.
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Widens PARAM01 in DBDBFILE01 to NVARCHAR(500) on the Estuder database and returns what
        /// ExecuteNonQuery reports.
        /// </summary>
        public int AlterColumnsDBDBFILE01()
        {
            try
            {
                var SQL = new StringBuilder();
                SQL.AppendLine("ALTER TABLE DBDBFILE01 ALTER COLUMN PARAM01 NVARCHAR (500) ");
            
                return SqlHelper.ExecuteNonQuery(SQL.ToString(), LORVAVEX.PROCNASA.GLOBAL.CONFIG.EstuderConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        public int AlterColumnsDBNIVMEN00()
        {
            try
            {
                var SQL = new StringBuilder();
                // Both ALTER statements go to the server as one batch, each on its own line;
                // OPCION00 is altered before DESCRI00.
                SQL.AppendLine("ALTER TABLE DBNIVMEN00 ALTER COLUMN OPCION00 NVARCHAR (255) ");
                SQL.AppendLine("ALTER TABLE DBNIVMEN00 ALTER COLUMN DESCRI00 NVARCHAR (400) ");

                return SqlHelper.ExecuteNonQuery(SQL.ToString(), LORVAVEX.PROCNASA.GLOBAL.CONFIG.EstuderConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Deletes menu rows matching every set field of MenuInfo, together with their option rows
        /// and ribbon entries. An Id or ParentId of 0 or less, and null or empty strings, add no
        /// filter.
        /// </summary>
        public int RemoveMenuOptionByEntityObject(CLS_MenuInfo MenuInfo)
        {
            try
            {
                string wsql = string.Empty;
                if (MenuInfo.Id > 0)
                    wsql += string.Format("And ID = {0} ", MenuInfo.Id);
                if (MenuInfo.ParentId > 0)
                    wsql += string.Format("And IDPADRE00 = {0} ", MenuInfo.ParentId);
                if (!string.IsNullOrEmpty(MenuInfo.Code))
                    wsql += string.Format("And CLAVES00 = '{0}' ", SqlText(MenuInfo.Code));
                if (!string.IsNullOrEmpty(MenuInfo.OptionName))
                    wsql += string.Format("And OPCION00 = '{0}' ", SqlText(MenuInfo.OptionName));
                if (!string.IsNullOrEmpty(MenuInfo.Description))
                    wsql += string.Format("And DESCRI00 = '{0}' ", SqlText(MenuInfo.Description));
                if (!string.IsNullOrEmpty(MenuInfo.ProgramCode))
                    wsql += string.Format("And PROGRAMCODE00 = '{0}' ", SqlText(MenuInfo.ProgramCode));
                if (!string.IsNullOrEmpty(MenuInfo.UniqueName))
                    wsql += string.Format("And UNIQUENAME00 = '{0}' ", SqlText(MenuInfo.UniqueName));

                // With no filter the statement would match every row above ID 0, so the method
                // returns 0 and runs nothing.
                if (string.IsNullOrEmpty(wsql)) return 0;

                var SQL = new StringBuilder();
                // Collects the matching menu ids into #ITEMS first, so that all three deletes work
                // from the same set. Child option rows (DBDBFILE01.IDPADRE01) and ribbon entries
                // (MENUOPTIONID) are removed before the menu rows themselves.
                SQL.AppendLine(string.Format("SELECT ID INTO #ITEMS FROM DBNIVMEN00 WHERE ID > 0 {0} ", wsql));
                SQL.AppendLine("DELETE FF FROM DBDBFILE01 FF RIGHT JOIN #ITEMS II ON II.ID = FF.IDPADRE01 ");
                SQL.AppendLine("DELETE RB FROM DBRIBBONCONFIGURATION RB RIGHT JOIN #ITEMS II ON II.ID = RB.MENUOPTIONID ");
                SQL.AppendLine("DELETE MEN FROM DBNIVMEN00 MEN RIGHT JOIN #ITEMS II ON II.ID = MEN.ID ");
                // Drops the temporary table so a later batch on the same connection can create
                // #ITEMS again.
                SQL.AppendLine("DROP TABLE #ITEMS ");

                return SqlHelper.ExecuteNonQuery(SQL.ToString(), LORVAVEX.PROCNASA.GLOBAL.CONFIG.EstuderConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Deletes option rows in DBDBFILE01 matching every set field of MenuInfo. It then deletes
        /// the ribbon entries and the DBNIVMEN00 row keyed by each matched option's parent menu id.
        /// ItemType and the ids add a filter only when they are above 0.
        /// </summary>
        public int RemoveMenuOptionByEntityObject(CLS_MenuOptionInfo MenuInfo)
        {
            try
            {
                string wsql = string.Empty;
                if (MenuInfo.Id > 0)
                    wsql += string.Format("AND ID = {0} ", MenuInfo.Id);
                if (MenuInfo.MenuId > 0)
                    wsql += string.Format("AND IDPADRE01 = {0} ", MenuInfo.MenuId);
                if (MenuInfo.ItemType > 0)
                    wsql += string.Format("AND TIPO01 = {0} ", MenuInfo.ItemType);
                if (!string.IsNullOrEmpty(MenuInfo.FileFullPath))
                    wsql += string.Format("AND ARCHIVO01 = '{0}' ", SqlText(MenuInfo.FileFullPath));
                if (!string.IsNullOrEmpty(MenuInfo.ShortDescription))
                    wsql += string.Format("AND DESCCT01 = '{0}' ", SqlText(MenuInfo.ShortDescription));
                if (!string.IsNullOrEmpty(MenuInfo.LongDescription))
                    wsql += string.Format("AND DESCLG01 = '{0}' ", SqlText(MenuInfo.LongDescription));
                if (!string.IsNullOrEmpty(MenuInfo.Parameters))
                    wsql += string.Format("AND PARAM01 = '{0}' ", SqlText(MenuInfo.Parameters));
                if (!string.IsNullOrEmpty(MenuInfo.UrlDocumentation))
                    wsql += string.Format("AND URLDOCUMENTATION = '{0}' ", SqlText(MenuInfo.UrlDocumentation));
                if (!string.IsNullOrEmpty(MenuInfo.ProgramCode))
                    wsql += string.Format("AND PROGRAMCODE = '{0}' ", SqlText(MenuInfo.ProgramCode));
                if (!string.IsNullOrEmpty(MenuInfo.Clave))
                    wsql += string.Format("AND CLAVE01 = '{0}' ", SqlText(MenuInfo.Clave));

                if (string.IsNullOrEmpty(wsql)) return 0;

                var SQL = new StringBuilder();
                // Keeps each matched option's own ID and its parent id (ID_PADRE). The parent id
                // is needed after the option rows are deleted, so it has to be captured in #ITEMS
                // first.
                SQL.AppendLine(string.Format("SELECT ID, IDPADRE01 [ID_PADRE], CLAVE01 [UNIQUE_NAME] INTO #ITEMS FROM DBDBFILE01 WHERE ID > 0 {0} ", wsql));
                SQL.AppendLine("DELETE FF FROM DBDBFILE01 FF RIGHT JOIN #ITEMS II ON II.ID = FF.ID");
                SQL.AppendLine("DELETE RB FROM DBRIBBONCONFIGURATION RB RIGHT JOIN #ITEMS II ON II.ID_PADRE = RB.MENUOPTIONID ");
                SQL.AppendLine("DELETE MEN FROM DBNIVMEN00 MEN RIGHT JOIN #ITEMS II ON II.ID_PADRE = MEN.ID ");
                SQL.AppendLine("DROP TABLE #ITEMS ");

                return SqlHelper.ExecuteNonQuery(SQL.ToString(), LORVAVEX.PROCNASA.GLOBAL.CONFIG.EstuderConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Updates DBNIVMEN00 rows matched by MenuToFindInfo, writing only the fields set in
        /// MenuDataInfo. A column therefore cannot be set to 0 or to an empty string through this
        /// method. Returns 0 without running anything when either object has nothing set.
        /// </summary>
        public int UpdateMenuOptionByEntityObject(CLS_MenuInfo MenuToFindInfo, CLS_MenuInfo MenuDataInfo)
        {
            try
            {
                string wsql = string.Empty;
                if (MenuToFindInfo.Id > 0)
                    wsql += string.Format("AND MEN.ID = '{0}' ", MenuToFindInfo.Id);
                if (MenuToFindInfo.ParentId > 0)
                    wsql += string.Format("AND MEN.IDPADRE00 = '{0}' ", MenuToFindInfo.ParentId);
                if (!string.IsNullOrEmpty(MenuToFindInfo.Code))
                    wsql += string.Format("AND MEN.CLAVES00 = '{0}' ", SqlText(MenuToFindInfo.Code));
                if (!string.IsNullOrEmpty(MenuToFindInfo.OptionName))
                    wsql += string.Format("AND MEN.OPCION00 = '{0}' ", SqlText(MenuToFindInfo.OptionName));
                if (!string.IsNullOrEmpty(MenuToFindInfo.Description))
                    wsql += string.Format("AND MEN.DESCRI00 = '{0}' ", SqlText(MenuToFindInfo.Description));
                if (!string.IsNullOrEmpty(MenuToFindInfo.ProgramCode))
                    wsql += string.Format("AND MEN.PROGRAMCODE00 = '{0}' ", SqlText(MenuToFindInfo.ProgramCode));
                if (!string.IsNullOrEmpty(MenuToFindInfo.UniqueName))
                    wsql += string.Format("AND MEN.UNIQUENAME00 = '{0}' ", SqlText(MenuToFindInfo.UniqueName));

                if (string.IsNullOrEmpty(wsql)) return 0;

                string fields = string.Empty;
                if (MenuDataInfo.Id > 0)
                    fields += string.Format("MEN.ID = '{0}', ", MenuDataInfo.Id);
                if (MenuDataInfo.ParentId > 0)
                    fields += string.Format("MEN.IDPADRE00 = '{0}', ", MenuDataInfo.ParentId);
                if (!string.IsNullOrEmpty(MenuDataInfo.Code))
                    fields += string.Format("MEN.CLAVES00 = '{0}', ", SqlText(MenuDataInfo.Code));
                if (!string.IsNullOrEmpty(MenuDataInfo.OptionName))
                    fields += string.Format("MEN.OPCION00 = '{0}', ", SqlText(MenuDataInfo.OptionName));
                if (!string.IsNullOrEmpty(MenuDataInfo.Description))
                    fields += string.Format("MEN.DESCRI00 = '{0}', ", SqlText(MenuDataInfo.Description));
                if (!string.IsNullOrEmpty(MenuDataInfo.ProgramCode))
                    fields += string.Format("MEN.PROGRAMCODE00 = '{0}', ", SqlText(MenuDataInfo.ProgramCode));
                if (!string.IsNullOrEmpty(MenuDataInfo.UniqueName))
                    fields += string.Format("MEN.UNIQUENAME00 = '{0}', ", SqlText(MenuDataInfo.UniqueName));

                if (string.IsNullOrEmpty(fields)) return 0;
                
                // Drops the trailing ", " of the last assignment and appends FROM, so the
                // statement reads, for example, UPDATE MEN SET MEN.OPCION00 = 'Sales',
                // MEN.DESCRI00 = 'Reports' FROM DBNIVMEN00 MEN WHERE MEN.ID > 0 AND MEN.ID = '12'.
                fields = fields.Substring(0, fields.Length - 2);
                fields += " FROM";

                var SQL = new StringBuilder();
                SQL.AppendLine(string.Format("UPDATE MEN SET {0} DBNIVMEN00 MEN WHERE MEN.ID > 0 {1}", fields, wsql));
                
                return SqlHelper.ExecuteNonQuery(SQL.ToString(), LORVAVEX.PROCNASA.GLOBAL.CONFIG.EstuderConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }

        /// <summary>
        /// Same update pattern for DBDBFILE01 option rows. Numbers are written unquoted here, and
        /// the filter and SET columns are not prefixed with the FF alias.
        /// </summary>
        public int UpdateMenuOptionByEntityObject(CLS_MenuOptionInfo MenuToFindInfo, CLS_MenuOptionInfo MenuDataInfo)
        {
            try
            {
                string wsql = string.Empty;
                if (MenuToFindInfo.Id > 0)
                    wsql += string.Format("AND ID = {0} ", MenuToFindInfo.Id);
                if (MenuToFindInfo.MenuId > 0)
                    wsql += string.Format("AND IDPADRE01 = {0} ", MenuToFindInfo.MenuId);
                if (MenuToFindInfo.ItemType > 0)
                    wsql += string.Format("AND TIPO01 = {0} ", MenuToFindInfo.ItemType);
                if (!string.IsNullOrEmpty(MenuToFindInfo.FileFullPath))
                    wsql += string.Format("AND ARCHIVO01 = '{0}' ", SqlText(MenuToFindInfo.FileFullPath));
                if (!string.IsNullOrEmpty(MenuToFindInfo.ShortDescription))
                    wsql += string.Format("AND DESCCT01 = '{0}' ", SqlText(MenuToFindInfo.ShortDescription));
                if (!string.IsNullOrEmpty(MenuToFindInfo.LongDescription))
                    wsql += string.Format("AND DESCLG01 = '{0}' ", SqlText(MenuToFindInfo.LongDescription));
                if (!string.IsNullOrEmpty(MenuToFindInfo.Parameters))
                    wsql += string.Format("AND PARAM01 = '{0}' ", SqlText(MenuToFindInfo.Parameters));
                if (!string.IsNullOrEmpty(MenuToFindInfo.UrlDocumentation))
                    wsql += string.Format("AND URLDOCUMENTATION = '{0}' ", SqlText(MenuToFindInfo.UrlDocumentation));
                if (!string.IsNullOrEmpty(MenuToFindInfo.ProgramCode))
                    wsql += string.Format("AND PROGRAMCODE = '{0}' ", SqlText(MenuToFindInfo.ProgramCode));
                if (!string.IsNullOrEmpty(MenuToFindInfo.Clave))
                    wsql += string.Format("AND CLAVE01 = '{0}' ", SqlText(MenuToFindInfo.Clave));

                if (string.IsNullOrEmpty(wsql)) return 0;

                string fields = string.Empty;
                if (MenuDataInfo.Id > 0)
                    fields += string.Format("ID = {0}, ", MenuDataInfo.Id);
                if (MenuDataInfo.MenuId > 0)
                    fields += string.Format("IDPADRE01 = {0}, ", MenuDataInfo.MenuId);
                if (MenuDataInfo.ItemType > 0)
                    fields += string.Format("TIPO01 = {0}, ", MenuDataInfo.ItemType);
                if (!string.IsNullOrEmpty(MenuDataInfo.FileFullPath))
                    fields += string.Format("ARCHIVO01 = '{0}', ", SqlText(MenuDataInfo.FileFullPath));
                if (!string.IsNullOrEmpty(MenuDataInfo.ShortDescription))
                    fields += string.Format("DESCCT01 = '{0}', ", SqlText(MenuDataInfo.ShortDescription));
                if (!string.IsNullOrEmpty(MenuDataInfo.LongDescription))
                    fields += string.Format("DESCLG01 = '{0}', ", SqlText(MenuDataInfo.LongDescription));
                if (!string.IsNullOrEmpty(MenuDataInfo.Parameters))
                    fields += string.Format("PARAM01 = '{0}', ", SqlText(MenuDataInfo.Parameters));
                if (!string.IsNullOrEmpty(MenuDataInfo.UrlDocumentation))
                    fields += string.Format("URLDOCUMENTATION = '{0}', ", SqlText(MenuDataInfo.UrlDocumentation));
                if (!string.IsNullOrEmpty(MenuDataInfo.ProgramCode))
                    fields += string.Format("PROGRAMCODE = '{0}', ", SqlText(MenuDataInfo.ProgramCode));
                if (!string.IsNullOrEmpty(MenuDataInfo.Clave))
                    fields += string.Format("CLAVE01 = '{0}', ", SqlText(MenuDataInfo.Clave));

                if (string.IsNullOrEmpty(fields)) return 0;

                // For example, "TIPO01 = 2, PARAM01 = 'x', " becomes "TIPO01 = 2, PARAM01 = 'x'
                // FROM", ready for the table name that follows in the UPDATE.
                fields = fields.Substring(0, fields.Length - 2);
                fields += " FROM";

                var SQL = new StringBuilder();
                SQL.AppendLine(string.Format("UPDATE FF SET {0} DBDBFILE01 FF WHERE FF.ID > 0 {1}", fields, wsql));

                return SqlHelper.ExecuteNonQuery(SQL.ToString(), LORVAVEX.PROCNASA.GLOBAL.CONFIG.EstuderConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }
    }
}
