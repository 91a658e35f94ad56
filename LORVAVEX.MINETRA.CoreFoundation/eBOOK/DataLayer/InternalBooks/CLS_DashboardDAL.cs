using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks
{
    /// <summary>
    /// The dashboard designs in dbDashboards.
    /// </summary>
    public class CLS_DashboardDAL
    {
        public string ConnectionString { get; set; }

        public CLS_DashboardDAL()
        {
            // Only a non-empty system connection string is taken; otherwise ConnectionString stays
            // null.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Dashboards with the name given (all of them when it is null), ordered by Id.
        /// </summary>
        public List<CLS_DashboardInfo> FindBy(CLS_DashboardInfo Where)
        {
            // A null Where.Name is sent as DBNull, so "@Name IS NULL" matches every row. Where
            // itself must not be null.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT Id, Name, XMLContent FROM dbDashboards WHERE (@Name IS NULL OR Name = @Name) ORDER BY Id",
                ConnectionString, new SqlParameter("@Name", (object)Where.Name ?? DBNull.Value));
            List<CLS_DashboardInfo> list = new List<CLS_DashboardInfo>();
            foreach (DataRow row in table.Rows)
            {
                // Convert.ToString turns a NULL Name or XMLContent into "".
                list.Add(new CLS_DashboardInfo
                {
                    Id = Convert.ToInt32(row["Id"]),
                    Name = Convert.ToString(row["Name"]),
                    XMLContent = Convert.ToString(row["XMLContent"])
                });
            }
            return list;
        }

        /// <summary>
        /// Adds the dashboard and returns its Id.
        /// </summary>
        public int Insert(CLS_DashboardInfo Dashboard)
        {
            // SCOPE_IDENTITY in the same batch gives the Id of this insert. A null name or content
            // is stored as NULL.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("INSERT INTO dbDashboards (Name, XMLContent) VALUES (@Name, @XMLContent); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString, new SqlParameter("@Name", (object)Dashboard.Name ?? DBNull.Value), new SqlParameter("@XMLContent", (object)Dashboard.XMLContent ?? DBNull.Value));
            // The new Id is also written back into the dashboard passed in.
            Dashboard.Id = Convert.ToInt32(table.Rows[0]["Id"]);
            return Dashboard.Id;
        }
    }
}
