using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks
{
    /// <summary>
    /// The OLAP cubes of the eBook database (dbolap_cube).
    /// </summary>
    public class CLS_OLAPCubeDAL
    {
        /// <summary>
        /// Shared by the SELECT and the INSERT, so the VALUES list in Save must keep this order. Id
        /// is left out because it is the identity.
        /// </summary>
        private const string Columns = "Name, Description, ReportSourceId, AllowExportExcel, AllowPrintPreview";

        public string ConnectionString { get; set; }

        public CLS_OLAPCubeDAL()
        {
            // The connection string stays null unless the global configuration has one, or the
            // caller sets it.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Cubes matching the Id and name given (0 and null are not compared), ordered by Id.
        /// </summary>
        public List<CLS_OLAPCubeInfo> FindBy(CLS_OLAPCubeInfo Where)
        {
            // Where must not be null. Id 0 and a null Name match every row, and both together
            // return all cubes. An empty Name is compared as it is.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT Id, " + Columns + " FROM dbolap_cube WHERE (@Id = 0 OR Id = @Id) AND (@Name IS NULL OR Name = @Name) ORDER BY Id",
                ConnectionString, new SqlParameter("@Id", Where.Id), new SqlParameter("@Name", (object)Where.Name ?? DBNull.Value));
            List<CLS_OLAPCubeInfo> list = new List<CLS_OLAPCubeInfo>();
            foreach (DataRow row in table.Rows)
            {
                // A NULL ReportSourceId reads as 0, and NULL Allow flags read as false.
                list.Add(new CLS_OLAPCubeInfo
                {
                    Id = Convert.ToInt32(row["Id"]),
                    Name = Convert.ToString(row["Name"]),
                    Description = Convert.ToString(row["Description"]),
                    ReportSourceId = row["ReportSourceId"] == DBNull.Value ? 0 : Convert.ToInt32(row["ReportSourceId"]),
                    AllowExportExcel = row["AllowExportExcel"] != DBNull.Value && Convert.ToBoolean(row["AllowExportExcel"]),
                    AllowPrintPreview = row["AllowPrintPreview"] != DBNull.Value && Convert.ToBoolean(row["AllowPrintPreview"])
                });
            }
            return list;
        }

        /// <summary>
        /// Adds the cube (Id 0) or updates it; returns its Id.
        /// </summary>
        public int Save(CLS_OLAPCubeInfo Info)
        {
            // Unlike the other tables here, a null Name is stored as NULL. The Id is returned but
            // not written back to Info.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters(Info.Id > 0
                    ? "UPDATE dbolap_cube SET Name = @Name, Description = @Description, ReportSourceId = @ReportSourceId, AllowExportExcel = @AllowExportExcel, AllowPrintPreview = @AllowPrintPreview WHERE Id = @Id; SELECT @Id AS Id;"
                    : "INSERT INTO dbolap_cube (" + Columns + ") VALUES (@Name, @Description, @ReportSourceId, @AllowExportExcel, @AllowPrintPreview); SELECT CAST(SCOPE_IDENTITY() AS INT) AS Id;",
                ConnectionString,
                new SqlParameter("@Id", Info.Id),
                new SqlParameter("@Name", (object)Info.Name ?? DBNull.Value),
                new SqlParameter("@Description", (object)Info.Description ?? DBNull.Value),
                new SqlParameter("@ReportSourceId", Info.ReportSourceId),
                new SqlParameter("@AllowExportExcel", Info.AllowExportExcel),
                new SqlParameter("@AllowPrintPreview", Info.AllowPrintPreview));
            return Convert.ToInt32(table.Rows[0]["Id"]);
        }
    }
}
