/*
 * Builds one T-SQL batch that walks the matching procedures with a server-side cursor and
 * refreshes each. It runs the batch through ExecuteScalar to read back the count. Any failure is
 * rethrown with the class and method name prefixed.
 */
using System;
using System.Reflection;
using System.Text;
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_FixesDAL
    {
        /// <summary>
        /// Refreshes (sp_refreshsqlmodule) every stored procedure of the database that reads a
        /// book's header table (dbMaestra.tab_enc), so that procedures compiled before the books'
        /// tables were altered take their new columns. Returns the number of procedures refreshed.
        /// </summary>
        public int AlterbookProceduresDb()
        {
            try
            {
                var SQL = new StringBuilder();
                SQL.AppendLine("DECLARE @Procedure NVARCHAR(600), @Count INT = 0 ");
                SQL.AppendLine("DECLARE BookProcedures CURSOR LOCAL FAST_FORWARD FOR ");
                // DISTINCT keeps a procedure that references several header tables from being
                // refreshed and counted more than once. QUOTENAME brackets schema and name so odd
                // characters still parse.
                SQL.AppendLine("SELECT DISTINCT QUOTENAME(SCHEMA_NAME(PR.schema_id)) + '.' + QUOTENAME(PR.name) FROM sys.procedures PR ");
                SQL.AppendLine("INNER JOIN sys.sql_expression_dependencies DEP ON DEP.referencing_id = PR.object_id ");
                // Only the referenced entity name is matched against dbMaestra.tab_enc; its schema
                // is not compared.
                SQL.AppendLine("INNER JOIN dbMaestra MA ON MA.tab_enc = DEP.referenced_entity_name ");
                SQL.AppendLine("OPEN BookProcedures ");
                SQL.AppendLine("FETCH NEXT FROM BookProcedures INTO @Procedure ");
                SQL.AppendLine("WHILE @@FETCH_STATUS = 0 ");
                SQL.AppendLine("BEGIN ");
                SQL.AppendLine("    EXEC sys.sp_refreshsqlmodule @name = @Procedure ");
                SQL.AppendLine("    SET @Count = @Count + 1 ");
                SQL.AppendLine("    FETCH NEXT FROM BookProcedures INTO @Procedure ");
                SQL.AppendLine("END ");
                SQL.AppendLine("CLOSE BookProcedures ");
                SQL.AppendLine("DEALLOCATE BookProcedures ");
                // This final single value is what ExecuteScalar returns; refreshing three
                // procedures yields 3.
                SQL.AppendLine("SELECT @Count ");

                return Conversions.ToInteger(SqlHelper.ExecuteScalar(SQL.ToString(), ConnectionString));
            }
            catch (Exception ex)
            {
                // The message becomes, for example, "CLS_FixesDAL.AlterbookProceduresDb: <original
                // message>" followed by a newline.
                throw new Exception(string.Format("{0}.{1}: {2}{3}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name, ex.Message, Environment.NewLine));
            }
        }
    }
}
