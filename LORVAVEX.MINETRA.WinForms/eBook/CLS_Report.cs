using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.WinForms.eBook.Forms;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.WinForms.eBook
{
    /// <summary>
    /// Runs a report of the project's catalog (dbreport) with the values of its filters and shows
    /// its rows; LoadRPT loads a report layout (.rpt) with its parameters for exporting.
    /// </summary>
    public class CLS_Report
    {
        /// <summary>
        /// The database the report runs on; the project's eBook database unless set.
        /// </summary>
        public string connectionString;

        /// <summary>
        /// The modes PerformReport runs a report in: SERVER shows its rows on screen.
        /// </summary>
        public static class VIEWING
        {
            public const int SERVER = 0;
        }

        public CLS_Report()
        {
            connectionString = PROCNASA.GLOBAL.CONFIG != null ? PROCNASA.GLOBAL.CONFIG.SystemConnectionString : "";
        }

        public void PerformReport(int ReportId, int Mode)
        {
            PerformReport(ReportId, null, Mode, 0);
        }

        public void PerformReport(int ReportId, ArrayList Parameters)
        {
            PerformReport(ReportId, Parameters, VIEWING.SERVER, 0);
        }

        public void PerformReport(int ReportId, ArrayList Parameters, int Mode)
        {
            PerformReport(ReportId, Parameters, Mode, 0);
        }

        /// <summary>
        /// Runs the report and shows its rows (Mode 0, the callers' one: on screen). Parameters
        /// are the values of the report's filters in their order; the filters they leave without a
        /// value are asked for. FileAttachId names the layout attached for it (0: the report's own).
        /// </summary>
        public void PerformReport(int ReportId, ArrayList Parameters, int Mode, int FileAttachId)
        {
            CLS_ReportBAL reportBAL = new CLS_ReportBAL { ConnectionString = connectionString };
            CLS_ReportInfo report = reportBAL.GetReport(ReportId);
            if (report == null)
            {
                throw new Exception(string.Format("No existe el reporte {0}.", ReportId));
            }
            Hashtable values = GetFilterValues(reportBAL.GetReportVariables(ReportId), Parameters);
            if (values == null)
            {
                return;
            }
            DataTable rows = Run(report, values);
            string title = string.IsNullOrWhiteSpace(report.Description) ? report.Name : report.Description;
            if (FileAttachId > 0)
            {
                CLS_FileAttachInfo layout = new CLS_FileAttach { ConnectionString = connectionString }.GetFileAttach(FileAttachId, false);
                if (layout != null)
                {
                    title = string.Format("{0} ({1})", title, layout.FileName);
                }
            }
            ShowRows(title, rows);
        }

        /// <summary>
        /// The values of the filters, by filter name: the parameters in order, and the dialog for
        /// the filters left; null when the user cancels it.
        /// </summary>
        public static Hashtable GetFilterValues(List<CLS_ReportQuestionInfo> Questions, ArrayList Parameters)
        {
            Hashtable values = new Hashtable();
            List<CLS_ReportQuestionInfo> asked = new List<CLS_ReportQuestionInfo>();
            for (int i = 0; i < Questions.Count; i++)
            {
                if (Parameters != null && i < Parameters.Count)
                {
                    values[Questions[i].FilterName] = Parameters[i];
                }
                else
                {
                    asked.Add(Questions[i]);
                }
            }
            if (asked.Count > 0)
            {
                using (xEBR230013 dialog = new xEBR230013 { ReportQuestions = asked })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return null;
                    }
                    foreach (DictionaryEntry answer in dialog.GetAnswers())
                    {
                        values[answer.Key] = answer.Value;
                    }
                }
            }
            return values;
        }

        private DataTable Run(CLS_ReportInfo Report, Hashtable Values)
        {
            if (Report.ReportType == CLS_ReportInfo.eReportType.eProcedure)
            {
                return SqlHelper.GetTableFromStoredProcedure(Report.StoredProcedure, Values, connectionString);
            }
            List<SqlParameter> parameters = new List<SqlParameter>();
            foreach (DictionaryEntry value in Values)
            {
                parameters.Add(new SqlParameter(Convert.ToString(value.Key), value.Value ?? DBNull.Value));
            }
            return SqlHelper.ExecuteDatatableWithParameters(Report.SQLStatement, connectionString, parameters.ToArray());
        }

        private static void ShowRows(string Title, DataTable Rows)
        {
            using (XtraForm preview = new XtraForm { Text = Title, Width = 900, Height = 600, StartPosition = FormStartPosition.CenterScreen })
            {
                GridControl grid = new GridControl { Dock = DockStyle.Fill };
                GridView view = new GridView(grid);
                grid.MainView = view;
                grid.DataSource = Rows;
                preview.Controls.Add(grid);
                preview.ShowDialog();
            }
        }

        /// <summary>
        /// The layout at Path loaded with the parameters given (name, with or without @, and
        /// value) and logged on to the database of the connection string.
        /// </summary>
        public static ReportDocument LoadRPT(string Path, Hashtable Parameters = null, string ConnectionString = null)
        {
            ReportDocument document = new ReportDocument();
            document.Load(Path);
            if (Parameters != null)
            {
                foreach (DictionaryEntry parameter in Parameters)
                {
                    document.SetParameterValue(Convert.ToString(parameter.Key).TrimStart('@'), parameter.Value);
                }
            }
            if (!string.IsNullOrEmpty(ConnectionString))
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(ConnectionString);
                document.SetDatabaseLogon(builder.UserID, builder.Password, builder.DataSource, builder.InitialCatalog);
            }
            return document;
        }
    }
}
