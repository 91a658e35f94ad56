using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// Reads the ERP payments configuration: the first live document of its book, in the project
    /// open when it is read.
    /// </summary>
    public class CLS_ConfigERP_DAL
    {
        public const string BookName = "ConfiguracionERP";

        /// <summary>
        /// Null when the book does not exist or holds no document.
        /// </summary>
        public CLS_ConfigERPInfo GetEntityObjectTopOne()
        {
            try
            {
                // The connection is read on each call, so the project open at that moment is the
                // one used.
                string ConnectionString = CONFIG.SystemConnectionString;
                string TableName = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
                // A missing book returns null rather than an error.
                if (string.IsNullOrWhiteSpace(TableName)) return null;
                // The live document with the lowest NUM_DOC is the configuration taken.
                DataTable dt = SqlHelper.ExecuteDatatable("SELECT TOP 1 * FROM [" + TableName + "] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", ConnectionString);
                if (dt.Rows.Count == 0) return null;
                DataRow Row = dt.Rows[0];
                return new CLS_ConfigERPInfo
                {
                    Id = Convert.ToInt32(Row[CLS_ConfigERPInfo.FieldNames.Id]),
                    TxtPath = GetText(Row, CLS_ConfigERPInfo.FieldNames.TxtPath),
                    ExitososPath = GetText(Row, CLS_ConfigERPInfo.FieldNames.ExitososPath),
                    ErroresPath = GetText(Row, CLS_ConfigERPInfo.FieldNames.ErroresPath)
                };
            }
            catch (Exception ex)
            {
                // Errors are rethrown with the method's name, keeping the original as
                // InnerException.
                throw new Exception("GetEntityObjectTopOne: " + ex.Message, ex);
            }
        }

        private static string GetText(DataRow Row, string Column)
        {
            // A missing column or NULL reads as empty text; other values are trimmed.
            return Row.Table.Columns.Contains(Column) && Row[Column] != DBNull.Value ? Row[Column].ToString().Trim() : string.Empty;
        }
    }
}
