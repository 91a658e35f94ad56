/*
 * Widens three columns of the payments book's header table to NVARCHAR(MAX) when they are not
 * already that type. It resolves the table name from BookName2, builds one T-SQL batch with a
 * guarded ALTER for each column, writes the batch to Trace and runs it against ConnectionString.
 */
using Microsoft.VisualBasic.CompilerServices;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using System;
using System.Data.SqlClient;
using System.Text;
using System.Diagnostics;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public partial class CLS_ComplementosPagosDAL : CLS_BaseDataObject
    {
        public void AlterFieldsPagos()
        {
            try
            {
                var cls_MAESTRA = new LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                string table = cls_MAESTRA.GetHeaderTableName(BookName2.ToString());
                StringBuilder sb = new StringBuilder() ;
                string field = FieldName2.CadPago;
                // INFORMATION_SCHEMA reports MAX types with CHARACTER_MAXIMUM_LENGTH = -1, so a
                // column that is already NVARCHAR(MAX) is skipped and the batch can be run again.
                sb.AppendLine($"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = '{field}' AND CHARACTER_MAXIMUM_LENGTH = -1)");
                sb.AppendLine("BEGIN");
                sb.AppendLine($"    ALTER TABLE {table} ALTER COLUMN {field} NVARCHAR(MAX)");
                sb.AppendLine("END");
                // The same guarded block is repeated with field reassigned.
                field = FieldName2.CertPago;
                sb.AppendLine($"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = '{field}' AND CHARACTER_MAXIMUM_LENGTH = -1)");
                sb.AppendLine("BEGIN");
                sb.AppendLine($"    ALTER TABLE {table} ALTER COLUMN {field} NVARCHAR(MAX)");
                sb.AppendLine("END");
                field = FieldName2.SelloPago;
                sb.AppendLine($"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = '{field}' AND CHARACTER_MAXIMUM_LENGTH = -1)");
                sb.AppendLine("BEGIN");
                sb.AppendLine($"    ALTER TABLE {table} ALTER COLUMN {field} NVARCHAR(MAX)");
                sb.AppendLine("END");
                Trace.WriteLine(sb.ToString());
                // All three checks go to the server as a single batch in one call.
                LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString, 9999);
            }
            catch (Exception ex)
            {
                // SetProjectError records the exception in the Visual Basic Err state, and the
                // bare throw rethrows it with its original stack trace.
                ProjectData.SetProjectError(ex);
                throw;
            }
        }
    }
}
