using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    /// <summary>
    /// The rows of dbtab_est, where the helps are kept.
    /// </summary>
    public class CLS_TAB_EST
    {
        /// <summary>
        /// Shared by the SELECT and the INSERT, so the VALUES list in Insert must keep this order.
        /// Id is left out because it is the identity.
        /// </summary>
        private const string Columns = "Code, Description, Header1, Field1, Header2, Field2, TableName, FilterId";

        public string ConnectionString { get; set; }

        public CLS_TAB_EST()
        {
            // The connection string stays null unless the global configuration has one, or the
            // caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Helps matching the code and description given (null ones are not compared), ordered by Id.
        /// </summary>
        public List<CLS_TabEstInfo> FindBy(CLS_TabEstInfo Where)
        {
            // Where must not be null. A null Code or Description matches every row, and both null
            // return the whole table. An empty string is compared as it is, not as null.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT Id, " + Columns + " FROM dbtab_est WHERE (@Code IS NULL OR Code = @Code) AND (@Description IS NULL OR Description = @Description) ORDER BY Id",
                ConnectionString, new SqlParameter("@Code", (object)Where.Code ?? DBNull.Value), new SqlParameter("@Description", (object)Where.Description ?? DBNull.Value));
            List<CLS_TabEstInfo> list = new List<CLS_TabEstInfo>();
            foreach (DataRow row in table.Rows)
            {
                // A NULL FilterId reads as 0.
                list.Add(new CLS_TabEstInfo
                {
                    Id = Convert.ToInt32(row["Id"]),
                    Code = Convert.ToString(row["Code"]),
                    Description = Convert.ToString(row["Description"]),
                    Header1 = Convert.ToString(row["Header1"]),
                    Field1 = Convert.ToString(row["Field1"]),
                    Header2 = Convert.ToString(row["Header2"]),
                    Field2 = Convert.ToString(row["Field2"]),
                    TableName = Convert.ToString(row["TableName"]),
                    FilterId = row["FilterId"] == DBNull.Value ? 0 : Convert.ToInt32(row["FilterId"])
                });
            }
            return list;
        }

        /// <summary>
        /// Adds the help and returns its new Id.
        /// </summary>
        public int Insert(CLS_TabEstInfo Info)
        {
            // SCOPE_IDENTITY runs in the same batch, so it returns this insert's Id.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("INSERT INTO dbtab_est (" + Columns + ") VALUES (@Code, @Description, @Header1, @Field1, @Header2, @Field2, @TableName, @FilterId); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString, GetParameters(Info));
            return Convert.ToInt32(table.Rows[0]["Id"]);
        }

        /// <summary>
        /// Returns the Id it was given, whether or not a row had it.
        /// </summary>
        public int Update(CLS_TabEstInfo Info)
        {
            // @Id is added to the shared set, which does not include it.
            List<SqlParameter> parameters = new List<SqlParameter>(GetParameters(Info)) { new SqlParameter("@Id", Info.Id) };
            SqlHelper.ExecuteDatatableWithParameters("UPDATE dbtab_est SET Code = @Code, Description = @Description, Header1 = @Header1, Field1 = @Field1, Header2 = @Header2, Field2 = @Field2, TableName = @TableName, FilterId = @FilterId WHERE Id = @Id",
                ConnectionString, parameters.ToArray());
            return Info.Id;
        }

        private static SqlParameter[] GetParameters(CLS_TabEstInfo Info)
        {
            // Null strings are stored as NULL. FilterId is always sent, 0 included.
            return new[]
            {
                new SqlParameter("@Code", (object)Info.Code ?? DBNull.Value),
                new SqlParameter("@Description", (object)Info.Description ?? DBNull.Value),
                new SqlParameter("@Header1", (object)Info.Header1 ?? DBNull.Value),
                new SqlParameter("@Field1", (object)Info.Field1 ?? DBNull.Value),
                new SqlParameter("@Header2", (object)Info.Header2 ?? DBNull.Value),
                new SqlParameter("@Field2", (object)Info.Field2 ?? DBNull.Value),
                new SqlParameter("@TableName", (object)Info.TableName ?? DBNull.Value),
                new SqlParameter("@FilterId", Info.FilterId)
            };
        }
    }
}
