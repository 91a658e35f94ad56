using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks
{
    /// <summary>
    /// The integrator's configurations in dbIntegradorConfig.
    /// </summary>
    public class CLS_IntegradorConfigDAL
    {
        public string ConnectionString { get; set; }

        public CLS_IntegradorConfigDAL()
        {
            // Only a non-empty system connection string is taken; otherwise ConnectionString stays
            // null.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The configuration with that name; null when there is none.
        /// </summary>
        public CLS_IntegradorConfigInfo GetEntityObject(string Name)
        {
            // When several configurations share the name, the lowest Id wins. A null Name is sent
            // as an empty string.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 Id, Name, Description, BookName FROM dbIntegradorConfig WHERE Name = @Name ORDER BY Id",
                ConnectionString, new SqlParameter("@Name", Name ?? ""));
            if (table.Rows.Count == 0)
                return null;
            DataRow row = table.Rows[0];
            return new CLS_IntegradorConfigInfo { Id = Convert.ToInt32(row["Id"]), Name = Convert.ToString(row["Name"]), Description = Convert.ToString(row["Description"]), BookName = Convert.ToString(row["BookName"]) };
        }

        /// <summary>
        /// Adds the configuration and returns its Id.
        /// </summary>
        public int Insert(CLS_IntegradorConfigInfo Info)
        {
            // Name is stored as "" when null, while Description and BookName are stored as NULL.
            // So GetEntityObject(null) finds a configuration inserted with a null name.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("INSERT INTO dbIntegradorConfig (Name, Description, BookName) VALUES (@Name, @Description, @BookName); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString, new SqlParameter("@Name", Info.Name ?? ""), new SqlParameter("@Description", (object)Info.Description ?? DBNull.Value), new SqlParameter("@BookName", (object)Info.BookName ?? DBNull.Value));
            // The new Id is also written back into Info.
            Info.Id = Convert.ToInt32(table.Rows[0]["Id"]);
            return Info.Id;
        }
    }
}
