using System;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.InternalBooks
{
    /// <summary>
    /// The e-mail templates in EmailTemplate_Sist.
    /// </summary>
    public class CLS_EmailTemplateDAL
    {
        public string ConnectionString { get; set; }

        public CLS_EmailTemplateDAL()
        {
            // Only a non-empty system connection string is taken; otherwise ConnectionString stays
            // null.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The template with that name; null when there is none.
        /// </summary>
        public CLS_EmailTemplateInfo GetEntityObject(string Name)
        {
            // When several templates share the name, the lowest Id wins. A null Name is sent as an
            // empty string.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 Id, Name, Subject, Body FROM EmailTemplate_Sist WHERE Name = @Name ORDER BY Id",
                ConnectionString, new SqlParameter("@Name", Name ?? ""));
            if (table.Rows.Count == 0)
                return null;
            DataRow row = table.Rows[0];
            // A NULL Subject or Body comes back as "".
            return new CLS_EmailTemplateInfo { Id = Convert.ToInt32(row["Id"]), Name = Convert.ToString(row["Name"]), Subject = Convert.ToString(row["Subject"]), Body = Convert.ToString(row["Body"]) };
        }
    }
}
