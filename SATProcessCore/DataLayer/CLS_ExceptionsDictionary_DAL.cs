using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using SATProcessCore.EntityObjects;

namespace SATProcessCore.DataLayer
{
    /// <summary>
    /// The book ExceptionsDictionary of the central database.
    /// </summary>
    public class CLS_ExceptionsDictionary_DAL
    {
        public const string BookName = "ExceptionsDictionary";

        public string ConnectionString { get; set; }

        public CLS_ExceptionsDictionary_DAL(string connectionString = "")
        {
            // A blank connection string falls back to the system database's.
            ConnectionString = string.IsNullOrWhiteSpace(connectionString) ? LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString : connectionString;
        }

        /// <summary>
        /// The entry of that code; null when there is none.
        /// </summary>
        public CLS_ExceptionsDictionary_Info GetEntityObjectByCode(string code)
        {
            // Only rows with a positive Id are considered. The code is sent as a parameter, and a
            // null code is searched as an empty one.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(
                string.Format("SELECT TOP 1 * FROM {0} WHERE {1} > 0 AND {2} = @Code", BookName, CLS_ExceptionsDictionary_Info.FieldName.Id, CLS_ExceptionsDictionary_Info.FieldName.Code),
                ConnectionString, new SqlParameter("@Code", code ?? ""));
            // No match gives null rather than an empty entity.
            if (table.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = table.Rows[0];
            return new CLS_ExceptionsDictionary_Info
            {
                Id = Convert.ToInt32(row[CLS_ExceptionsDictionary_Info.FieldName.Id]),
                Code = Convert.ToString(row[CLS_ExceptionsDictionary_Info.FieldName.Code]),
                Name = Convert.ToString(row[CLS_ExceptionsDictionary_Info.FieldName.Name]),
                Description = Convert.ToString(row[CLS_ExceptionsDictionary_Info.FieldName.Description])
            };
        }

        public int Insert(CLS_ExceptionsDictionary_Info info)
        {
            return Functions.InsertinBook(BookName, GetFieldValues(info), null, ConnectionString);
        }

        public int Update(CLS_ExceptionsDictionary_Info info)
        {
            // The row is picked by info.Id; only Code, Name and Description are written.
            return Functions.UpdateinBook(BookName, GetFieldValues(info), null, info.Id, ConnectionString);
        }

        /// <summary>
        /// Id is not among the written fields; it only selects the row on update.
        /// </summary>
        private static List<CLS_FieldValues> GetFieldValues(CLS_ExceptionsDictionary_Info info)
        {
            return new List<CLS_FieldValues>
            {
                new CLS_FieldValues(CLS_ExceptionsDictionary_Info.FieldName.Code, info.Code),
                new CLS_FieldValues(CLS_ExceptionsDictionary_Info.FieldName.Name, info.Name),
                new CLS_FieldValues(CLS_ExceptionsDictionary_Info.FieldName.Description, info.Description)
            };
        }
    }
}
