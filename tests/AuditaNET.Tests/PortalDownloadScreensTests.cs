using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The screens that search and download CFDIs from the SAT portal, and the summaries of their
    /// downloads, opened from their option codes through CLS_Execute.Options, with the program's
    /// handler of the errors a screen does not catch. Their Load asks SQL Server first; without it
    /// they close at once (or show that error and stay until closed).
    /// </summary>
    public class PortalDownloadScreensTests
    {
        /// <summary>
        /// Runs the option while a timer closes the topmost form; returns "title|message" of each
        /// form it closed, and in Shown the class of each form the option showed.
        /// </summary>
        private static List<string> Run(List<string> Shown, string Option, params string[] Parameters)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            List<string> closed = new List<string>();
            OpenedForms opened = new OpenedForms();
            Application.ThreadException += Program.ShowError;
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    // The sign-in to the portal closes by itself (in PortalCFDITimeout seconds).
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (top == null || top is xANC100013) return;
                    closed.Add(top.Text + "|" + Screens.Message(top));
                    // Closed from the message loop (the timer does not tick while its handler waits
                    // on a message); a screen that keeps refusing to close fails, does not hang.
                    if (closed.Count > 10) CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.Quiet;
                    top.BeginInvoke(new Action(top.Close));
                };
                closer.Start();
                try { execute.Options(Option); }
                finally
                {
                    Application.ThreadException -= Program.ShowError;
                    opened.Dispose();
                    Shown.AddRange(opened.Forms.Select(f => f.GetType().Name));
                }
            }
            return closed;
        }

        /// <summary>
        /// Each screen opens from its code and closes: the download (ANBL, today's ANRJ), by RFC
        /// (ANCB), of the self-stamped and of cancelled UUIDs (ANEE, ANED) and the cancelled search
        /// (ANBQ; ANBQI for those in process, ANBQ2 for one download, with the parameters the
        /// book hands them). The screens without their own catch show the database's error.
        /// </summary>
        [Theory]
        [InlineData("ANBL", "xANC210015", null)]
        [InlineData("ANRJ", "xANC210015", null)]
        [InlineData("ANCB", "xANC210016", "ConnectionString")]
        [InlineData("ANEE", "xANC590010", "ConnectionString")]
        [InlineData("ANED", "xANC590010", "ConnectionString")]
        [InlineData("ANBQ", "xANC240010", null)]
        [InlineData("ANBQI", "xANC240010", null, "2024-01-01", "2024-01-31", "1", "1", "-1")]
        [InlineData("ANBQ2", "xANC240010", null, "01-01-2024", "31-01-2024", "1", "1", "-1", "7")]
        public void DownloadScreenOpensAndCloses(string Option, string Screen, string Error, params string[] Parameters)
        {
            List<string> shown = new List<string>();
            List<string> closed = Run(shown, Option, Parameters);
            Assert.Contains(Screen, shown);
            Assert.DoesNotContain(closed, c => c.Contains("[En ejecución]"));
            if (Error != null) Assert.Contains(closed, c => c.StartsWith("AuditaNET|") && c.Contains(Error));
            Assert.Empty(Application.OpenForms);
        }

        /// <summary>
        /// A run started with parameters needs them all (six for the download, five for the
        /// cancelled search, six for one download's, the result for a retry): with fewer it only
        /// says so.
        /// </summary>
        [Theory]
        [InlineData("ANBL", "2024-01-01", "2024-01-31", "1", "1", "0")]
        [InlineData("ANRJ", "2024-01-01", "2024-01-31", "1", "1", "0")]
        [InlineData("ANBQ", "2024-01-01", "2024-01-31", "1", "1")]
        [InlineData("ANBQ2", "01-01-2024", "31-01-2024", "1", "1", "-1")]
        [InlineData("ANCF")]
        public void RunWithTooFewParametersOnlySaysSo(string Option, params string[] Parameters)
        {
            List<string> shown = new List<string>();
            Assert.Equal(new[] { "Información|No se recibieron todos los parámetros necesarios" }, Run(shown, Option, Parameters));
            Assert.Equal(new[] { "MessageBoxForm" }, shown);
        }

        /// <summary>
        /// The summaries of a download (ANBZ by folio, ANBP of the cancelled search, ANCF's retry)
        /// read SQL Server before they show: without it the option ends with that error and shows
        /// nothing. ANBO shows the summary only when the configuration says so: without it, none.
        /// </summary>
        [Theory]
        [InlineData("ANBZ", "ConnectionString", "7")]
        [InlineData("ANBP", "ConnectionString", "2024-01-01*2024-01-31*2024-02-01_10:00:00*2024-02-01_10:05:00*3*2*1")]
        [InlineData("ANCF", "ConnectionString", "7")]
        [InlineData("ANBO", null, "7", "0")]
        public void SummaryNeedsTheDatabase(string Option, string Error, params string[] Parameters)
        {
            List<string> shown = new List<string>();
            Exception error = Record.Exception(() => Run(shown, Option, Parameters));
            if (Error == null) Assert.Null(error);
            else Assert.Matches("^Options: .*" + Error, error?.Message ?? "");
            Assert.Empty(shown);
        }

        /// <summary>
        /// The automatic search of cancelled UUIDs (ANED with the project and the UUIDs) signs in
        /// first: with no portal answering, it tries three times and ends with its own error,
        /// without opening its screen.
        /// </summary>
        [Fact]
        public void AutomaticSearchWithoutPortalEndsAfterThreeSignIns()
        {
            List<string> shown = new List<string>();
            Exception error = Record.Exception(() => Run(shown, "ANED", "1", "0C1F2E3D-0000-4000-8000-000000000001"));
            Assert.Equal("Options: No se pudo iniciar sesión en SAT", error?.Message);
            Assert.Equal(new[] { "xANC100013", "xANC100013", "xANC100013" }, shown);
        }
    }
}
