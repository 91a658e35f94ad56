using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// A named filter of a book template (dbTemplateFilters) and its conditions (dbTemplateFiltersDetail).
    /// </summary>
    public class CLS_TemplateFilters
    {
        public int FilterId { get; set; }
        public string FilterDescription { get; set; }
        public string FilterSelection { get; set; }
        public int TemplateId { get; set; }
        public List<CLS_TemplateFilters_Detail> FilterCollection { get; set; } = new List<CLS_TemplateFilters_Detail>();

        /// <summary>
        /// Read from CONFIG on every use; null when CONFIG is null.
        /// </summary>
        private static string ConnectionString
        {
            get { return PROCNASA.GLOBAL.CONFIG == null ? null : PROCNASA.GLOBAL.CONFIG.SystemConnectionString; }
        }

        /// <summary>
        /// Id of the filter with that description; 0 when there is none.
        /// </summary>
        public static int GetFilterId(string FilterDescription)
        {
            // When several filters share the description, the lowest FilterId wins. A null
            // description is sent as an empty string.
            DataTable filter = SqlHelper.ExecuteDatatableWithParameters("SELECT TOP 1 FilterId FROM dbTemplateFilters WHERE FilterDescription = @FilterDescription ORDER BY FilterId",
                ConnectionString, new SqlParameter("@FilterDescription", FilterDescription ?? ""));
            return filter.Rows.Count == 0 ? 0 : Convert.ToInt32(filter.Rows[0]["FilterId"]);
        }

        /// <summary>
        /// The condition text of the filter, e.g. "(Nombre = @ftro1 OR Nombre = @ftro2)": each condition is joined to
        /// the next by its Concatena ("Y" AND, "O" OR). WithVariables puts each condition's variable; otherwise its
        /// default value as a quoted literal.
        /// </summary>
        public static string GenerateFilterString(List<CLS_TemplateFilters_Detail> Filters, bool WithVariables)
        {
            StringBuilder selection = new StringBuilder();
            // Filters must not be null, and an empty list gives "".
            for (int i = 0; i < Filters.Count; i++)
            {
                CLS_TemplateFilters_Detail filter = Filters[i];
                if (i > 0)
                {
                    // The joiner comes from the previous condition's Concatena. "O" gives OR and
                    // anything else, null included, gives AND, so the last condition's Concatena
                    // is never read. Conditions A(O), B(Y), C give "(A OR B AND C)", which SQL
                    // reads as A OR (B AND C).
                    selection.Append(Filters[i - 1].Concatena == "O" ? " OR " : " AND ");
                }
                // Quotes in DefValue are doubled so the literal stays one string: O'Neil becomes
                // 'O''Neil'. A null DefValue gives ''. VariableName is written as is.
                string value = WithVariables ? filter.VariableName : "'" + (filter.DefValue ?? "").Replace("'", "''") + "'";
                // FieldName and Operator go into the text unquoted, exactly as stored.
                selection.AppendFormat("{0} {1} {2}", filter.FieldName, filter.Operator, value);
            }
            return selection.Length == 0 ? "" : "(" + selection + ")";
        }

        /// <summary>
        /// Adds the filter (FilterId 0) or updates it, replacing its conditions; returns its FilterId.
        /// </summary>
        public int Save()
        {
            SqlParameter[] header =
            {
                new SqlParameter("@FilterId", FilterId),
                new SqlParameter("@FilterDescription", (object)FilterDescription ?? DBNull.Value),
                new SqlParameter("@FilterSelection", (object)FilterSelection ?? DBNull.Value),
                new SqlParameter("@TemplateId", TemplateId)
            };
            // An update deletes all of the filter's conditions, and the loop below inserts the
            // current FilterCollection, so conditions dropped from the list are gone. Each
            // statement runs on its own, so a failure partway leaves only the conditions inserted
            // so far.
            if (FilterId > 0)
            {
                SqlHelper.ExecuteDatatableWithParameters("UPDATE dbTemplateFilters SET FilterDescription = @FilterDescription, FilterSelection = @FilterSelection, TemplateId = @TemplateId WHERE FilterId = @FilterId; DELETE FROM dbTemplateFiltersDetail WHERE FilterId = @FilterId;",
                    ConnectionString, header);
            }
            else
            {
                // FilterId is set before the conditions are inserted, because each condition row
                // needs it.
                FilterId = Convert.ToInt32(SqlHelper.ExecuteDatatableWithParameters("INSERT INTO dbTemplateFilters (FilterDescription, FilterSelection, TemplateId) VALUES (@FilterDescription, @FilterSelection, @TemplateId); SELECT CAST(SCOPE_IDENTITY() AS INT) AS FilterId;",
                    ConnectionString, header).Rows[0]["FilterId"]);
            }

            foreach (CLS_TemplateFilters_Detail filter in FilterCollection)
            {
                SqlHelper.ExecuteDatatableWithParameters("INSERT INTO dbTemplateFiltersDetail (FilterId, VariableName, Concatena, FieldName, FieldDescription, FieldBookType, SectionType, Operator, DefValue) VALUES (@FilterId, @VariableName, @Concatena, @FieldName, @FieldDescription, @FieldBookType, @SectionType, @Operator, @DefValue);",
                    ConnectionString,
                    new SqlParameter("@FilterId", FilterId),
                    new SqlParameter("@VariableName", (object)filter.VariableName ?? DBNull.Value),
                    new SqlParameter("@Concatena", (object)filter.Concatena ?? DBNull.Value),
                    new SqlParameter("@FieldName", (object)filter.FieldName ?? DBNull.Value),
                    new SqlParameter("@FieldDescription", (object)filter.FieldDescription ?? DBNull.Value),
                    new SqlParameter("@FieldBookType", (object)filter.FieldBookType ?? DBNull.Value),
                    new SqlParameter("@SectionType", (object)filter.SectionType ?? DBNull.Value),
                    new SqlParameter("@Operator", (object)filter.Operator ?? DBNull.Value),
                    new SqlParameter("@DefValue", (object)filter.DefValue ?? DBNull.Value));
            }
            // FilterSelection is saved as given, not rebuilt from the conditions.
            return FilterId;
        }
    }
}
