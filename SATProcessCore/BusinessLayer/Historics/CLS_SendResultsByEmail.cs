/*
 * Sends a summary of historic analysis results for one execution by email. It filters the
 * recipient list, reads the active historics configuration, and loads each flagged project's
 * analysis for the execution ID through that project's connection string. The analysis fills two
 * tables: one row per company and year for the HTML body, and one row per incident for a
 * spreadsheet attachment. SearchTableHtml finds the placeholder table in the mail template and
 * CreateNewTableHtml builds the replacement markup from the summary table. After a successful send
 * the execution log entry is marked as emailed, and the temporary spreadsheet is deleted in every
 * case.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Data;

using SATProcessCore.BusinessLayer.Permissions;
using SATProcessCore.BusinessLayer.Configuration.Historics;
using SATProcessCore.DataLayer.Permissions;
using SATProcessCore.EntityObjects.Configuration.Historics;
using LORVAVEX.PROCNASA.BusinessLayer;
using HtmlAgilityPack;

namespace SATProcessCore.BusinessLayer.Historics
{
    /// <summary>
    /// Clase utilizada para enviar los resultados de los analisis de históricos por email
    /// </summary>
    public class CLS_SendResultsByEmail
    {
        public CLS_SendResultsByEmail()
        {
        }

        /// <summary>
        /// Envia un correo con los resultados del análisis
        /// </summary>
        public void SendEmail(string emails, int executionId)
        {
            // Declared outside the try so the finally block can delete the spreadsheet even when
            // sending fails.
            var path = string.Empty;
            try
            {
                CLS_EmailSendGrid_BAL.ResultEmail modelEmail = null;

                // Returns at once with nothing logged and the execution log left unchanged.
                if (string.IsNullOrWhiteSpace(emails))
                    return;

                var emailsArray = emails.Split(new string[] { "," , ", ",";","; "}, StringSplitOptions.RemoveEmptyEntries);
                var emailsList = new List<string>();

                foreach (var item in emailsArray)
                {
                    // Trimming clears the space left after a separator before the address is
                    // validated and stored.
                    if (CLS_Email.IsValidEmailAddress(item.Trim()))
                        emailsList.Add(item.Trim());
                }

                // Returns when no entry passes validation, so no mail is sent and the execution is
                // not marked.
                if (!emailsList.Any())
                    return;

                // Used only to resolve each configured project ID into its project record.
                var permissions = CLS_ProjectPermissionFactory_BAL.GetPermissionsInstance();

                var configuration = new CLS_HistoricsConfiguration_BAL();
                var config = configuration.GetConfiguration();

                // A missing, default or inactive configuration stops the process before any
                // analysis is read.
                if (config == null || config.IsDefaultConfiguration || !config.Active)
                    return;

                if (config.HistoricProjects == null || !config.HistoricProjects.Any())
                    return;

                // Summary table with one row per company and year. Its "Empresa" column is the
                // grouping key CreateNewTableHtml uses later.
                var resultsTable = new DataTable("Results");

                if (!resultsTable.Columns.Contains("Empresa"))
                    resultsTable.Columns.Add(new DataColumn() { ColumnName = "Empresa", Caption = "Empresa", DataType = typeof(string) });

                if (!resultsTable.Columns.Contains("Año"))
                    resultsTable.Columns.Add(new DataColumn() { ColumnName = "Año", Caption = "Año", DataType = typeof(int) });

                if (!resultsTable.Columns.Contains("Comprobantes Faltantes"))
                    resultsTable.Columns.Add(new DataColumn() { ColumnName = "Comprobantes Faltantes", Caption = "Comprobantes Faltantes", DataType = typeof(int) });

                if (!resultsTable.Columns.Contains("Monto Total"))
                    resultsTable.Columns.Add(new DataColumn() { ColumnName = "Monto Total", Caption = "Monto Total", DataType = typeof(string) });


                // Detail table with one row per incident. It only feeds the spreadsheet
                // attachment. Column names stay short and the captions carry the readable
                // headings.
                var incidenciasDt = new DataTable("Incidents");

                if (!incidenciasDt.Columns.Contains("Anio"))
                    incidenciasDt.Columns.Add("Anio", typeof(int)).Caption = "Año";

                if (!incidenciasDt.Columns.Contains("RfcEmisor"))
                    incidenciasDt.Columns.Add("RfcEmisor", typeof(string)).Caption = "RFC emisor";

                if (!incidenciasDt.Columns.Contains("RfcReceptor"))
                    incidenciasDt.Columns.Add("RfcReceptor", typeof(string)).Caption = "RFC receptor";

                if (!incidenciasDt.Columns.Contains("UUID"))
                    incidenciasDt.Columns.Add("UUID", typeof(string)).Caption = "UUID";

                if (!incidenciasDt.Columns.Contains("FechaFacturacion"))
                    incidenciasDt.Columns.Add("FechaFacturacion", typeof(DateTime)).Caption = "Fecha de Facturación";

                if (!incidenciasDt.Columns.Contains("FechaTimbrado"))
                    incidenciasDt.Columns.Add("FechaTimbrado", typeof(DateTime)).Caption = "Fecha de Timbrado";

                if (!incidenciasDt.Columns.Contains("Total"))
                    incidenciasDt.Columns.Add("Total", typeof(string)).Caption = "Total";

                // Only projects whose Process flag is set are included.
                var projectsByAnalize = config.HistoricProjects.FindAll(x => x.Process);

                foreach (var project in projectsByAnalize)
                {
                    // Projects the permissions layer cannot resolve are skipped silently.
                    var projectInfo = permissions.GetProjectById(project.ID, "");

                    if (projectInfo != null)
                    {
                        // The analysis is read through the project's own connection string, so
                        // each project's results come from its own store.
                        var analysisProcesses = new CLS_Analysis_BAL(projectInfo.EbookConnectionString);

                        EntityObjects.Historics.CLS_Analysis_Info analysis = analysisProcesses.GetAnalysisByExecutionID(executionId, false);

                        // A result flagged IsNullObject means this project has no analysis for the
                        // execution, and the project adds no rows.
                        if (!analysis.IsNullObject)
                        {
                            // Details are sorted before grouping. GroupBy keeps the order in which
                            // keys first appear, so each project's summary rows come out in
                            // ascending year.
                            var analysisByYear = analysis.Details.Cast<EntityObjects.Historics.CLS_AnalysisDetail_Info>()
                                .OrderBy(detail => detail.Year).GroupBy(detail => detail.Year);

                            foreach (var detailByYear in analysisByYear)
                            {
                                var row = resultsTable.NewRow();
                                row["Empresa"] = analysis.ProjectName;
                                row["Año"] = detailByYear.Key;

                                var invoices = 0;

                                // Counts the incidents across every detail of the year. Example:
                                // two details of the year with 3 and 2 incidents give 5.
                                analysis.Details.FindAll(x => x.Year == detailByYear.Key)
                                    .ForEach(x => invoices += x.Incidents.Count);

                                row["Comprobantes Faltantes"] = invoices;

                                var total = 0.0;
                                // Sums the Total of every incident in the year's details. "c2"
                                // formats with the current culture's currency symbol and two
                                // decimals, so 1500.5 becomes "$1,500.50" under en-US.
                                analysis.Details.FindAll(x => x.Year == detailByYear.Key).ForEach(x =>
                                {
                                    total += x.Incidents.Sum(y => y.Total);
                                });

                                row["Monto Total"] = total.ToString("c2");
                                
                                resultsTable.Rows.Add(row);

                                // Each incident of each detail in the year becomes one spreadsheet
                                // row.
                                foreach (var item in detailByYear)
                                {
                                    foreach (var incident in item.Incidents)
                                    {
                                        // If one incident cannot be written, that incident is left
                                        // out and the remaining rows are still added.
                                        try
                                        {
                                            var rowInci = incidenciasDt.NewRow();
                                            rowInci["Anio"] = detailByYear.Key; 
                                            rowInci["RfcEmisor"] = incident.RFCSender; 
                                            rowInci["RfcReceptor"] = incident.RFCReceiver;
                                            rowInci["UUID"] = incident.UUID; 
                                            rowInci["FechaFacturacion"] = incident.BillingDate; 
                                            rowInci["FechaTimbrado"] = incident.CertificationDate; 
                                            rowInci["Total"] = incident.Total.ToString("c2");
                                            incidenciasDt.Rows.Add(rowInci);
                                        }
                                        catch { }
                                    }
                                }
                            }
                        }
                    }
                }

                var executionLogBAL = new CLS_HistoricalExecutionLog_BAL();
                // The log entry is read before sending and saved only after the mail reports
                // success.
                var execution = executionLogBAL.GetEntityObject(executionId);

                if (incidenciasDt.Rows.Count >= 0)
                {
                    #region Send Email
                    // The template's caption and description placeholders are replaced before
                    // parsing, so the parsed document already contains the final text.
                    string email = Properties.Resources.BASIC_MAIL_TEMPLATE;
                    email = email.Replace("[CAPTION]", "Resumen de Históricos");
                    email = email.Replace("[DESCRIPTION]", "Licencia: " + LORVAVEX.PROCNASA.GLOBAL.CONFIG.LicenseSerial);

                    var mailDocument = new HtmlDocument();
                    mailDocument.LoadHtml(email);

                    // If no placeholder is found this is null, and dereferencing ParentNode below
                    // throws. The outer catch then logs the error, so no mail is sent.
                    HtmlNode tableResult = SearchTableHtml(mailDocument);

                    //Generate temporal Excel for send email
                    var path_IncidenciasArchivos = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetCallingAssembly().Location), "ResultFile", "IncidenciasArchivos");

                    // The attachment folder sits under the calling assembly's directory and is
                    // created on first use.
                    if (!Directory.Exists(path_IncidenciasArchivos))
                        Directory.CreateDirectory(path_IncidenciasArchivos);

                    // The name is "Incidencias" followed by a fourteen-digit yyyyMMddHHmmss
                    // timestamp.
                    string name = string.Format("Incidencias{0:yyyyMMddHHmmss}.xls", DateTime.Now);
                    path = Path.Combine(path_IncidenciasArchivos, name);

                    // The path is passed by ref, so the file removed in finally is whatever path
                    // the spreadsheet writer leaves in the variable.
                    CLS_Excel.saveExcelFile(incidenciasDt, ref path);

                    // The whole template string is passed, not just the placeholder table.
                    // CreateNewTableHtml copies its styling from the first table in that string
                    // and groups the summary rows by company.
                    var newRules = CreateNewTableHtml(resultsTable, email, true, "Empresa");
                    var newTable = HtmlNode.CreateNode(newRules);

                    // The placeholder node is replaced in the parsed template, and the resulting
                    // document's outer HTML becomes the mail body.
                    tableResult.ParentNode.ReplaceChild(newTable, tableResult);
                    var htmlMail = mailDocument.DocumentNode.OuterHtml;

                    // Sends the filled HTML body to every valid recipient with the spreadsheet as
                    // the only attachment. The returned result reports whether the mail was sent.
                    modelEmail = ((CLS_EmailSendGrid_BAL)new LORVAVEX.MINETRA.CoreFoundation.Common.BusinessLayer.CLS_SendGridManager_BAL("notificaciones@notifications.example"))
                        .SendMail("Notificación históricos", emailsList, "Verificación de históricos", htmlMail, false, true, 
                        new List<string>() { path });
                    #endregion

                    // The execution is marked as emailed only when the send succeeded and its log
                    // entry exists.
                    if (modelEmail != null && modelEmail.Sended)
                    {
                        if (execution != null)
                        {
                            execution.SendedEmail = modelEmail.Sended;
                            executionLogBAL.Save(execution);
                        }
                    }
                }
                else
                {
                    if (execution != null)
                    {
                        execution.SendedEmail = true;
                        executionLogBAL.Save(execution);
                    }
                }                
            }
            catch (Exception ex)
            {
                // Any failure above is logged with a method prefix and not rethrown, so callers
                // get no error.
                Global.Funciones.Log("SendEmail: " + ex.Message, "SendEmail");
            }
            finally
            {
                // Early returns happen before path is set, so only a run that created the
                // spreadsheet deletes it. Failures while deleting are ignored.
                if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                {
                    try
                    {
                        File.Delete(path);
                    }
                    catch  {}
                }
            }
        }

        /// <summary>
        /// Busca la tabla [TABLEDETAILS] dentro del documento Html
        /// </summary>
        /// <param name="htmlDocument">Documento Html</param>
        private HtmlNode SearchTableHtml(HtmlDocument htmlDocument)
        {
            try
            {
                // SelectNodes returns null rather than an empty collection when nothing matches,
                // hence the null check.
                var tables = htmlDocument.DocumentNode.SelectNodes("//table");

                if (tables != null && tables.Any())
                {
                    foreach (HtmlNode table in tables)
                    {
                        // Holds the expected number of body rows. It is two by default, for a
                        // marker row plus a sample row, and one when the marker sits alone in the
                        // thead.
                        int columns = 2;

                        HtmlNodeCollection rows = null;

                        var thead = table.SelectSingleNode("thead");

                        if (thead != null)
                        {
                            rows = thead.SelectNodes("tr");

                            // A thead must hold exactly one row. Otherwise the table is skipped
                            // without checking its body.
                            if (rows == null || rows.Count != 1)
                                continue;

                            var columnCells = rows.First().SelectNodes("th|td");

                            if (columnCells != null && columnCells.Count == 1 &&
                                columnCells.First().InnerText.Equals("[TABLEDETAILS]", StringComparison.OrdinalIgnoreCase))
                            {
                                columns = 1;
                            }
                        }

                        var tbody = table.SelectSingleNode("tbody");

                        // Uses the table's direct rows, or the tbody's rows when a tbody exists.
                        rows = table.SelectNodes("tr");

                        if (tbody != null)
                            rows = tbody.SelectNodes("tr");

                        if (rows != null && rows.Count == columns)
                        {
                            // Single-row case: a thead marker plus one body row with exactly one
                            // cell, such as
                            // <thead><tr><th>[TABLEDETAILS]</th></tr></thead><tbody><tr><td>x</td></tr></tbody>.
                            if (columns == 1)
                            {
                                var columnCells = rows.First().SelectNodes("th|td");

                                if (columnCells == null || columnCells.Count != 1)
                                    continue;

                                return table;
                            }
                            else
                            {
                                // Two-row case: a single-cell row must hold the marker exactly,
                                // ignoring case.
                                foreach (var row in rows)
                                {
                                    var columnCells = row.SelectNodes("th|td");

                                    if (columnCells != null && columnCells.Count == 1)
                                    {
                                        foreach (var cell in columnCells)
                                        {
                                            if (cell.InnerText.Equals("[TABLEDETAILS]", StringComparison.OrdinalIgnoreCase))
                                            {
                                                // The second row is checked for a single cell
                                                // whichever row held the marker.
                                                columnCells = rows[1].SelectNodes("th|td");

                                                if (columnCells != null && columnCells.Count == 1)
                                                {
                                                    return table;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Fallback for templates without a matching table: returns the first element whose
                // own text contains the marker. That element, which need not be a table, is what
                // SendEmail replaces.
                var nodes = htmlDocument.DocumentNode.SelectNodes("//*[text()[contains(., '[TABLEDETAILS]')]]");

                if (nodes != null && nodes.Count > 0)
                    return nodes.First();

                return null;
            }
            catch (Exception ex)
            {
                // Rethrown with the method name prefixed and the original kept as inner exception.
                throw new Exception("SearchTableHtml: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Fetch table with full data on it
        /// </summary>
        /// <returns>Table configuration string</returns>
        private string CreateNewTableHtml(DataTable dt, string TableHtml, bool agrupar, string colagrupar)
        {
            // Attribute strings copied from the template: the table's attributes, the header
            // cell's and the data cell's. The TableDetails builder receives the generated markup.
            System.Text.StringBuilder style_table = new System.Text.StringBuilder();
            System.Text.StringBuilder style_tr = new System.Text.StringBuilder();
            System.Text.StringBuilder style_td_col = new System.Text.StringBuilder();
            System.Text.StringBuilder style_td = new System.Text.StringBuilder();
            System.Text.StringBuilder TableDetails = new System.Text.StringBuilder();

            try
            {
                var htmlDocument = new HtmlDocument();
                htmlDocument.LoadHtml(TableHtml);

                // Only the first table of the parsed input supplies the table attributes.
                var table = htmlDocument.DocumentNode.SelectSingleNode("//table");

                if (table != null)
                {
                    // Rows are counted across the whole document. Template styles are copied only
                    // when it contains exactly two rows.
                    var account = htmlDocument.DocumentNode.SelectNodes("//tr");

                    if (account != null && account.Count == 2)
                    {
                        var firstRow = account[0].SelectNodes("th|td");

                        if (firstRow != null && firstRow.Count == 1)
                        {
                            if (table.Attributes.Count > 0)
                            {
                                table.Attributes.ToList().ForEach(n => {
                                    style_table.AppendFormat("{0}=\"{1}\" ", n.Name, n.Value);
                                });
                            }

                            if (account[0].Attributes.Count > 0)
                            {
                                account[0].Attributes.ToList().ForEach(n => {
                                    style_tr.AppendFormat("{0}=\"{1}\" ", n.Name, n.Value);
                                });
                            }

                            // The width attribute is left out, so no width is carried onto each
                            // generated column.
                            if (firstRow[0].Attributes.Count > 0)
                            {
                                firstRow[0].Attributes.ToList().ForEach(n =>
                                {
                                    if (!n.Name.Equals("width", StringComparison.OrdinalIgnoreCase))
                                    {
                                        style_td_col.AppendFormat("{0}=\"{1}\" ", n.Name, n.Value);
                                    }
                                });
                            }
                        }

                        // The second template row's single cell supplies the attributes for every
                        // data cell.
                        var secondRow = account[1].SelectNodes("th|td");

                        if (secondRow != null && secondRow.Count == 1)
                        {
                            if (secondRow[0].Attributes.Count > 0)
                            {
                                secondRow[0].Attributes.ToList().ForEach(n =>
                                {
                                    if (!n.Name.Equals("width", StringComparison.OrdinalIgnoreCase))
                                    {
                                        style_td.AppendFormat("{0}=\"{1}\" ", n.Name, n.Value);
                                    }
                                });
                            }
                        }
                    }
                }
                else
                {
                    // Without any table in the input, default table attributes are used.
                    style_table.Append("id=\"customers\" cellspacing=\"0\" width=\"100%\"");
                }

                bool BlockTHleft = false;

                TableDetails.AppendFormat("<table {0}> <thead> <tr>", style_table.ToString());

                foreach (DataColumn dc in dt.Columns)
                {
                    if (agrupar)
                    {
                        // The grouping column gets an empty header cell with no right border,
                        // because its value appears in the group heading rows instead.
                        if (dc.ColumnName.Equals(colagrupar, StringComparison.OrdinalIgnoreCase))
                        {
                            TableDetails.Append("<th style=\"border-right:none;\"></th>");
                            continue;
                        }
                        else
                        {
                            // When no header style was copied, a border-left-none style is used
                            // and the flag prevents any later insertion into it.
                            if (style_td_col.Length <= 0)
                            {
                                BlockTHleft = true;
                                style_td_col.Append("style=\"border-left:none;\"");
                            }
                            if (!BlockTHleft)
                                style_td_col.Insert(style_td_col.Length - 1, "border-left:none;", 1).ToString();
                        }
                    }
                    TableDetails.AppendFormat("<th {0}>{1}</th>", style_td_col.ToString(), dc.ColumnName);
                }

                TableDetails.Append("</tr> </thead> <tbody>");

                int count = 1;

                if (agrupar)
                {
                    // Rows are grouped by their value in the grouping column. For the summary
                    // table, all company rows fall under one heading.
                    var groupedByColumn = dt.Rows.OfType<DataRow>().GroupBy(groups => groups[colagrupar]);

                    if (groupedByColumn != null && groupedByColumn.Count() > 0)
                    {
                        bool BlockTDleft = false;

                        foreach (var item in groupedByColumn)
                        {
                            // Group heading row spanning every column, four for the summary table.
                            // It shows the group's key, such as the company name.
                            TableDetails.AppendFormat("<tr style=\"background-color: #f2f2f2;text-align:left;font-weight:bold;\"><td colspan=\"{0}\">{1}</td></tr>", dt.Columns.Count, item.Key.ToString());

                            foreach (var detail in item)
                            {
                                TableDetails.Append("<tr>");

                                foreach (DataColumn dc in dt.Columns)
                                {
                                    // Detail rows leave the grouping column empty so the values
                                    // line up under their headers.
                                    if (dc.ColumnName.Equals(colagrupar, StringComparison.OrdinalIgnoreCase))
                                    {
                                        TableDetails.Append("<td style=\"border-right:none;\"></td>");
                                    }
                                    else
                                    {
                                        // Same fallback as the header: border-left none is applied
                                        // when no data cell style was copied.
                                        if (style_td.Length <= 0)
                                        {
                                            BlockTDleft = true;
                                            style_td.Append("style=\"border-left:none;\"");
                                        }
                                        if (!BlockTDleft)
                                            style_td.Insert(style_td.Length - 1, "border-left:none;", 1).ToString();

                                        // Values are written through ToString. Year and count
                                        // appear as plain numbers and the amount as the string
                                        // already formatted with currency.
                                        TableDetails.AppendFormat("<td {0}>{1}</td>", style_td.ToString(), detail[dc.ColumnName].ToString());
                                    }
                                }

                                TableDetails.Append("</tr>");

                                count++;
                            }
                        }
                    }
                }
                else
                {
                    // Ungrouped layout writes every column, each with the same copied data cell
                    // attributes.
                    foreach (DataRow dr in dt.Rows)
                    {
                        TableDetails.Append("<tr>");

                        foreach (DataColumn dc in dt.Columns)
                        {
                            TableDetails.AppendFormat("<td {0}>{1}</td>", style_td.ToString(), dr[dc.ColumnName].ToString());
                        }

                        TableDetails.Append("</tr>");

                        count++;
                    }
                }

                TableDetails.Append("</tbody> </table>");
            }
            catch (Exception ex)
            {
                // Rethrown with the method name prefixed, but without the original as inner
                // exception.
                throw new Exception("CreateNewTableHtml: " + ex.Message);
            }

            return TableDetails.ToString();
        }
    }
}
