using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATWSProcess;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The metadata screens (import, analysis) and the searches of missing UUIDs (CFDI, payments)
    /// opened from their option codes through CLS_Execute.Options. Their Load asks SQL Server for
    /// the company first; without it, its catch closes the screen at once, with no message.
    /// </summary>
    public class MetadataSearchScreensTests
    {
        /// <summary>
        /// Runs the option while a timer closes what stays open (the messages); returns the title
        /// and text of each form closed so, and the forms the option showed in Shown.
        /// </summary>
        private static List<string> Run(List<Form> Shown, string Option, params string[] Parameters)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            List<string> closed = new List<string>();
            OpenedForms opened = new OpenedForms();
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (top == null) return;
                    closed.Add(top.Text + "|" + Screens.Message(top));
                    top.Close();
                };
                closer.Start();
                try { execute.Options(Option); }
                finally { opened.Dispose(); }
            }
            Shown.AddRange(opened.Forms);
            return closed;
        }

        [Theory]
        [InlineData("ANCS", "xANC390010")]
        [InlineData("ANCT", "xANC400010")]
        [InlineData("ANEC", "xANC560010")]
        [InlineData("ANIB", "xANC560110")]
        public void OptionShowsItsScreenWhichClosesWithoutDatabase(string Option, string Screen)
        {
            CLS_SATProcess.CurrentStep = CLS_SATProcess.SATStep.SearchFinished;
            List<Form> shown = new List<Form>();
            Assert.Empty(Run(shown, Option));
            Assert.Equal(Screen, Assert.Single(shown).GetType().Name);
            Assert.Equal(CLS_SATProcess.SATStep.Quiet, CLS_SATProcess.CurrentStep);
            Assert.Empty(Application.OpenForms);
        }

        /// <summary>
        /// A search started with parameters needs them all (four; the analysis five): with fewer it
        /// only says so.
        /// </summary>
        [Theory]
        [InlineData("ANCT", "2024-01-01", "2024-01-31", "1", "1")]
        [InlineData("ANEC", "2024-01-01", "2024-01-31", "1")]
        [InlineData("ANIB", "2024-01-01")]
        public void TooFewParametersOnlySaySo(string Option, params string[] Parameters)
        {
            List<Form> shown = new List<Form>();
            Assert.Equal("Información|No se recibieron todos los parámetros necesarios", Assert.Single(Run(shown, Option, Parameters)));
            Assert.DoesNotContain(shown, f => f.GetType().Name.StartsWith("xANC"));
        }

        /// <summary>
        /// With its parameters the screen starts on its own (IsAuto) with the dates and types they
        /// give; the analysis may instead take the last N days up to yesterday (fifth), or only the
        /// first of them (sixth "1"). Expected dates "-N" are N days before today.
        /// </summary>
        [Theory]
        [InlineData("ANEC", "2024-01-01", "2024-01-31", true, false, "2024-01-01", "2024-01-31", "1", "0")]
        [InlineData("ANIB", "2024-02-01", "2024-02-29", false, true, "2024-02-01", "2024-02-29", "0", "1")]
        [InlineData("ANCT", "2024-01-01", "2024-01-31", true, true, "2024-01-01", "2024-01-31", "1", "1", "0")]
        [InlineData("ANCT", "-3", "-1", true, false, "2024-01-01", "2024-01-31", "1", "0", "3")]
        [InlineData("ANCT", "-3", "-3", false, true, "2024-01-01", "2024-01-31", "0", "1", "3", "1")]
        public void ParametersSetTheAutomaticSearch(string Option, string Initial, string Final, bool Invoice, bool Received, params string[] Parameters)
        {
            Func<string, DateTime> date = d => d.StartsWith("-") ? DateTime.Today.AddDays(int.Parse(d)) : DateTime.Parse(d);
            CLS_SATProcess.IsAutoImport = false;
            List<Form> shown = new List<Form>();
            Run(shown, Option, Parameters);
            Form screen = Assert.Single(shown);
            Assert.True((bool)screen.GetType().GetProperty("IsAuto").GetValue(screen));
            Assert.True(CLS_SATProcess.IsAutoImport);
            CLS_SATProcess.IsAutoImport = false;
            Assert.Equal(date(Initial), CLS_SATProcess.CurrentSettings.InitialDate);
            Assert.Equal(date(Final), CLS_SATProcess.CurrentSettings.FinalDate);
            Assert.Equal(Invoice, CLS_SATProcess.CurrentSettings.SaveInvoice);
            Assert.Equal(Received, CLS_SATProcess.CurrentSettings.SaveReceived);
        }

        /// <summary>
        /// While the search keeps the portal's list, each range searched moves the bar and the
        /// screen counts what the list holds for the company: issued, received (the import counts
        /// a CFDI to itself on both sides, the others only as issued) and all; the UUID searches
        /// then compare the list by UUID and RFCs alone, and the next search keeps it whole again.
        /// </summary>
        [Theory]
        [InlineData(typeof(xANC390010), 2)]
        [InlineData(typeof(xANC400010), 1)]
        [InlineData(typeof(xANC560010), 1)]
        [InlineData(typeof(xANC560110), 1)]
        public void SearchProgressCountsTheListForTheCompany(Type Screen, int Received)
        {
            using (Form form = (Form)Activator.CreateInstance(Screen))
            {
                CLS_SATProcess.CompanyInfo = new CLS_CompaniaInfo { Rfc = "AAA010101AAA" };
                Action keep = () =>
                {
                    CLS_SATProcess.VerifyMetadataColumns();
                    foreach (string[] rfcs in new[] { new[] { "AAA010101AAA", "XXX" }, new[] { "YYY", "AAA010101AAA" }, new[] { "AAA010101AAA", "AAA010101AAA" } })
                        CLS_SATProcess.dtMetadata.Rows.Add(Guid.NewGuid().ToString(), rfcs[0], "", rfcs[1], "", DateTime.Today, DateTime.Today, 1m, "I", true, DBNull.Value);
                };
                keep();
                CLS_SATProcess.IsMetadata = true;
                CLS_SATProcess.CurrentCFDIType = CLS_SATProcess.CFDIType.Invoice;
                CLS_SATProcess.ProgressMetadata = new ProgressBarControl { Tag = "100|0" };
                CLS_SATProcess.ProgressMetadata.EditValueChanged += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), form, Screen.GetMethod("ProgressMetadata_EditValueChanged", BindingFlags.NonPublic | BindingFlags.Instance));
                typeof(CLS_SATProcess).GetMethod("AddProgressMetadata", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { DateTime.Today, DateTime.Today.AddSeconds(9) });
                CLS_SATProcess.IsMetadata = false;
                Func<string, string> label = name => ((Control)Screen.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text;
                Assert.Equal(10, Convert.ToInt32(CLS_SATProcess.ProgressMetadata.EditValue));
                Assert.StartsWith("Progreso de Búsqueda de Emitidos (", label("BusquedaLabelControl"));
                Assert.Equal(new[] { "Emitidos: 2", "Recibidos: " + Received, "Total: 3" }, new[] { label("InvoicesLabelControl"), label("ReceivedLabelControl"), label("TotalLabelControl") });
                if (Screen.GetMethod("CargarTablaMetadatos", BindingFlags.NonPublic | BindingFlags.Instance) is MethodInfo list)
                {
                    Assert.Equal("UUID,RFCEmisor,RFCReceptor,FechaEmision", string.Join(",", ((DataTable)list.Invoke(form, null)).Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                    keep();
                }
            }
        }
    }
}
