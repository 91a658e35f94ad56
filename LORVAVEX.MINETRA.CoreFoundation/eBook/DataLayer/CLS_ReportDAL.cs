using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    /// <summary>
    /// The report catalog: dbreport holds each report, dbreport_question its filters in order. A
    /// procedure report is also kept as the stored procedure usp_RPT_Name, whose parameters are
    /// its filters (all optional, NULL when not given).
    /// </summary>
    public class CLS_ReportDAL
    {
        /// <summary>
        /// Save names the stored procedure as this prefix plus the report name; a report named
        /// Ventas becomes usp_RPT_Ventas.
        /// </summary>
        public const string ProcedurePrefix = "usp_RPT_";

        public string ConnectionString { get; set; }

        public CLS_ReportDAL()
        {
            // The connection string is taken from the global configuration only when one is set
            // and not empty; otherwise it stays null until the caller assigns it.
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// The report with that name; null when there is none.
        /// </summary>
        public CLS_ReportInfo GetReport(string Name)
        {
            return GetReport(SqlHelper.ExecuteDatatableWithParameters("SELECT Id, Name, Description, ReportType, SQLStatement, ActualizarPorChk FROM dbreport WHERE Name = @Name", ConnectionString, new SqlParameter("@Name", Name)));
        }

        /// <summary>
        /// The report with that Id; null when there is none.
        /// </summary>
        public CLS_ReportInfo GetReport(int Id)
        {
            return GetReport(SqlHelper.ExecuteDatatableWithParameters("SELECT Id, Name, Description, ReportType, SQLStatement, ActualizarPorChk FROM dbreport WHERE Id = @Id", ConnectionString, new SqlParameter("@Id", Id)));
        }

        /// <summary>
        /// Runs the report (its stored procedure, or its query) with the answers to its filters,
        /// keyed by parameter name (@Name).
        /// </summary>
        public DataTable GetReportTable(CLS_ReportInfo Report, System.Collections.Hashtable Answers)
        {
            // A procedure report runs Report.StoredProcedure as a stored procedure; any other type
            // runs SQLStatement as text.
            bool procedure = Report.ReportType == CLS_ReportInfo.eReportType.eProcedure;
            List<SqlParameter> parameters = new List<SqlParameter>();
            if (Answers != null)
            {
                foreach (System.Collections.DictionaryEntry answer in Answers)
                {
                    string name = answer.Key.ToString();
                    // A key without @ gets one, so "Desde" and "@Desde" both give @Desde. A null
                    // answer is sent as NULL. For a procedure, a filter with no entry is left out
                    // and takes its default of NULL.
                    parameters.Add(new SqlParameter(name.StartsWith("@") ? name : "@" + name, answer.Value ?? DBNull.Value));
                }
            }
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = new SqlCommand(procedure ? Report.StoredProcedure : Report.SQLStatement, connection) { CommandType = procedure ? CommandType.StoredProcedure : CommandType.Text, CommandTimeout = 0 })
            {
                command.Parameters.AddRange(parameters.ToArray());
                DataTable table = new DataTable(Report.Name);
                // Fill opens and closes the connection itself. The table is named after the
                // report.
                new SqlDataAdapter(command).Fill(table);
                return table;
            }
        }

        private static CLS_ReportInfo GetReport(DataTable report)
        {
            // Only the first row is read.
            if (report.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = report.Rows[0];
            // A NULL ActualizarPorChk reads as true, while a NULL Obligatorio in the filters reads
            // as false.
            return new CLS_ReportInfo
            {
                Id = Convert.ToInt32(row["Id"]),
                Name = Convert.ToString(row["Name"]),
                Description = Convert.ToString(row["Description"]),
                ReportType = (CLS_ReportInfo.eReportType)Convert.ToInt32(row["ReportType"]),
                SQLStatement = Convert.ToString(row["SQLStatement"]),
                ActualizarPorChk = row["ActualizarPorChk"] is DBNull || Convert.ToBoolean(row["ActualizarPorChk"])
            };
        }

        /// <summary>
        /// The filters of the report, in their order.
        /// </summary>
        public List<CLS_ReportQuestionInfo> GetReportQuestions(int ReportId)
        {
            List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();
            // Save writes Orden as 1, 2, 3… in list order, so this returns the filters in the
            // order they were saved.
            DataTable table = SqlHelper.ExecuteDatatableWithParameters("SELECT FilterName, FilterPrompt, FieldType, CompareOperator, Obligatorio, DefaultValue, HelpId FROM dbreport_question WHERE ReportId = @ReportId ORDER BY Orden", ConnectionString, new SqlParameter("@ReportId", ReportId));
            foreach (DataRow row in table.Rows)
            {
                // A NULL HelpId reads as 0.
                questions.Add(new CLS_ReportQuestionInfo
                {
                    FilterName = Convert.ToString(row["FilterName"]),
                    FilterPrompt = Convert.ToString(row["FilterPrompt"]),
                    FieldType = Convert.ToString(row["FieldType"]),
                    CompareOperator = Convert.ToString(row["CompareOperator"]),
                    Obligatorio = !(row["Obligatorio"] is DBNull) && Convert.ToBoolean(row["Obligatorio"]),
                    DefaultValue = Convert.ToString(row["DefaultValue"]),
                    HelpId = row["HelpId"] is DBNull ? 0 : Convert.ToInt32(row["HelpId"])
                });
            }
            return questions;
        }

        /// <summary>
        /// Inserts the report (or updates it when it has an Id), replaces its filters and, for a
        /// procedure, creates its stored procedure again; all in one transaction. Returns the Id.
        /// </summary>
        public int Save(CLS_ReportInfo Report, List<CLS_ReportQuestionInfo> Questions)
        {
            // Inside a module's structure check's transaction on that database when one is open
            // (the reports read the books it creates), which commits it with the rest.
            SqlTransaction check = SqlHelper.CHKConnections?.GetTransaction(ConnectionString);
            // A connection is opened here only when there is no open structure-check transaction.
            // A using over null is allowed and disposes nothing, so the check's connection is left
            // to its owner.
            using (SqlConnection own = check == null ? new SqlConnection(ConnectionString) : null)
            {
                own?.Open();
                SqlConnection connection = check == null ? own : check.Connection;
                // When this method opens its own transaction, disposing it uncommitted after an
                // exception rolls back everything below. Inside a check, nothing is committed
                // here.
                using (SqlTransaction ownTransaction = check == null ? connection.BeginTransaction() : null)
                {
                    SqlTransaction transaction = check ?? ownTransaction;
                    SqlCommand command = new SqlCommand("", connection, transaction);
                    // One command is reused for the report row, the filter delete and the
                    // procedure DDL.
                    command.Parameters.AddWithValue("@Id", Report.Id);
                    command.Parameters.AddWithValue("@Name", Report.Name);
                    command.Parameters.AddWithValue("@Description", (object)Report.Description ?? DBNull.Value);
                    command.Parameters.AddWithValue("@ReportType", (int)Report.ReportType);
                    command.Parameters.AddWithValue("@SQLStatement", (object)Report.SQLStatement ?? DBNull.Value);
                    command.Parameters.AddWithValue("@ActualizarPorChk", Report.ActualizarPorChk);
                    // An Id above 0 updates the row. SELECT @Id returns that Id even when no row
                    // has it. An Id of 0 or less inserts and returns the new identity.
                    command.CommandText = Report.Id > 0
                        ? "UPDATE dbreport SET Name = @Name, Description = @Description, ReportType = @ReportType, SQLStatement = @SQLStatement, ActualizarPorChk = @ActualizarPorChk WHERE Id = @Id; SELECT @Id;"
                        : "INSERT INTO dbreport (Name, Description, ReportType, SQLStatement, ActualizarPorChk) VALUES (@Name, @Description, @ReportType, @SQLStatement, @ActualizarPorChk); SELECT CAST(SCOPE_IDENTITY() AS INT);";
                    // The Id is written back to the report, so a new report leaves with its
                    // identity.
                    Report.Id = Convert.ToInt32(command.ExecuteScalar());

                    command.CommandText = "DELETE FROM dbreport_question WHERE ReportId = @Id";
                    // The delete has to use the Id just returned, which for a new report is the
                    // new identity.
                    command.Parameters["@Id"].Value = Report.Id;
                    command.ExecuteNonQuery();
                    int order = 0;
                    // Filters are replaced, not merged; a null list deletes them all and adds
                    // none.
                    foreach (CLS_ReportQuestionInfo question in Questions ?? new List<CLS_ReportQuestionInfo>())
                    {
                        SqlCommand insert = new SqlCommand("INSERT INTO dbreport_question (ReportId, Orden, FilterName, FilterPrompt, FieldType, CompareOperator, Obligatorio, DefaultValue, HelpId) VALUES (@ReportId, @Orden, @FilterName, @FilterPrompt, @FieldType, @CompareOperator, @Obligatorio, @DefaultValue, @HelpId)", connection, transaction);
                        insert.Parameters.AddWithValue("@ReportId", Report.Id);
                        // Orden starts at 1 and follows the position in the list.
                        insert.Parameters.AddWithValue("@Orden", ++order);
                        insert.Parameters.AddWithValue("@FilterName", question.FilterName);
                        insert.Parameters.AddWithValue("@FilterPrompt", (object)question.FilterPrompt ?? DBNull.Value);
                        insert.Parameters.AddWithValue("@FieldType", (object)question.FieldType ?? DBNull.Value);
                        insert.Parameters.AddWithValue("@CompareOperator", (object)question.CompareOperator ?? DBNull.Value);
                        insert.Parameters.AddWithValue("@Obligatorio", question.Obligatorio);
                        insert.Parameters.AddWithValue("@DefaultValue", (object)question.DefaultValue ?? DBNull.Value);
                        insert.Parameters.AddWithValue("@HelpId", question.HelpId);
                        insert.ExecuteNonQuery();
                    }

                    if (Report.ReportType == CLS_ReportInfo.eReportType.eProcedure)
                    {
                        string procedure = ProcedurePrefix + Report.Name;
                        // Cleared so the DROP and CREATE go as plain batches with no leftover
                        // parameters.
                        command.Parameters.Clear();
                        command.CommandText = String.Format("IF OBJECT_ID(N'dbo.[{0}]', N'P') IS NOT NULL DROP PROCEDURE dbo.[{0}]", procedure);
                        command.ExecuteNonQuery();
                        // CREATE PROCEDURE must be the first statement in its batch, so it runs
                        // apart from the DROP. Both run in the same transaction as the rows.
                        command.CommandText = GetCreateProcedure(procedure, Report.SQLStatement, Questions);
                        command.ExecuteNonQuery();
                    }
                    // Only a transaction opened here is committed; a check's transaction commits
                    // with the rest of its work.
                    ownTransaction?.Commit();
                }
            }
            return Report.Id;
        }

        /// <summary>
        /// CREATE PROCEDURE text: one optional parameter per filter (NUMERO decimal, FECHA datetime,
        /// anything else text) and the report's statement as its body.
        /// </summary>
        public static string GetCreateProcedure(string Procedure, string Body, List<CLS_ReportQuestionInfo> Questions)
        {
            List<string> parameters = new List<string>();
            foreach (CLS_ReportQuestionInfo question in Questions ?? new List<CLS_ReportQuestionInfo>())
            {
                string type;
                // The type is matched trimmed and in upper case, so " fecha " gives DATETIME. A
                // null type is text.
                switch ((question.FieldType ?? "").Trim().ToUpper())
                {
                    case "NUMERO":
                        type = "DECIMAL(28, 6)";
                        break;
                    case "FECHA":
                        type = "DATETIME";
                        break;
                    default:
                        type = "NVARCHAR(MAX)";
                        break;
                }
                // FilterName goes in as written, so it must already start with @. A date filter
                // @Desde gives "@Desde DATETIME = NULL".
                parameters.Add(String.Format("{0} {1} = NULL", question.FilterName, type));
            }
            StringBuilder sql = new StringBuilder();
            sql.AppendLine(String.Format("CREATE PROCEDURE dbo.[{0}]", Procedure));
            // With no filters this line is empty and the procedure takes no parameters.
            sql.AppendLine(String.Join("," + Environment.NewLine, parameters));
            sql.AppendLine("AS");
            sql.AppendLine("BEGIN");
            // NOCOUNT keeps row-count messages out of what the report returns.
            sql.AppendLine("SET NOCOUNT ON;");
            // The report's statement becomes the body and reads the filters as its parameters.
            sql.AppendLine(Body);
            sql.AppendLine("END");
            return sql.ToString();
        }
    }
}
