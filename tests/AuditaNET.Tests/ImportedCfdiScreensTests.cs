using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The imported-CFDI screens (with their payments, the generic ones, with their taxes, the BCI
    /// one) opened from their option codes through CLS_Execute.Options and closed once they show,
    /// with any message before or after them; the payroll screen, whose constructor reads the
    /// database, and the payments screen without its satellite, say why they open nothing.
    /// </summary>
    public class ImportedCfdiScreensTests
    {
        /// <summary>
        /// Runs the option, closing each form it shows (the newest first) once its loading thread
        /// is done, or after 20 s; the close is posted so that a message the form shows while
        /// closing is closed in turn. Returns Describe (by default Name|Text|message|satellite) of
        /// each form closed.
        /// </summary>
        private static List<string> Run(string Option, string[] Parameters, Func<Form, string> Describe = null)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            List<string> closed = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            Stopwatch clock = Stopwatch.StartNew();
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is DevExpress.XtraWaitForm.WaitForm));
                    if (top == null || (Screens.Loading(top) && clock.Elapsed.TotalSeconds < 20)) return;
                    if (seen.Add(top)) closed.Add((Describe ?? Name)(top));
                    top.BeginInvoke(new Action(top.Close));
                };
                closer.Start();
                execute.Options(Option);
            }
            return closed;
        }

        private static string Name(Form Form)
        {
            object message = Screens.Message(Form);
            object satellite = Form.GetType().GetProperty("CurrentSatellite")?.GetValue(Form);
            return string.Join("|", Form.Name, Form.Text, message, satellite);
        }

        private static T Field<T>(Form Form, string Name)
        {
            return (T)Form.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        /// <summary>
        /// Each screen opens from its code, for the satellite its first parameter names ("0"
        /// Guardata, "1" or none AuditaNET); without a database the payments screen says so on
        /// loading and ANSG on reading its configuration.
        /// </summary>
        [Theory]
        [InlineData("ANBR", "xANC260011|Comprobantes Importados||Guardata", "0")]
        [InlineData("ANAB2", "xANC110011|Comprobantes Importados||")]
        [InlineData("ANAB3", "xANC110013|Comprobantes Importados (Impuestos)||AuditaNET")]
        [InlineData("ANAB3", "xANC110013|Comprobantes Importados (Impuestos)||Guardata", "0")]
        [InlineData("ANSG", "xANC110112|Comprobantes Importados||AuditaNET")]
        [InlineData("ANSG", "xANC110112|Comprobantes Importados||Guardata", "0")]
        public void ImportedCfdiOptionOpensItsScreen(string Option, string Screen, params string[] Parameters)
        {
            List<string> closed = Run(Option, Parameters);
            Assert.Contains(Screen, closed);
            if (Option == "ANBR" || Option == "ANSG")
                Assert.Contains(closed, c => c.StartsWith("|Información|The ConnectionString property has not been initialized."));
        }

        /// <summary>
        /// The payments screens without their satellite say they lack parameters and open no screen.
        /// </summary>
        [Theory]
        [InlineData("ANBR", "No se recibieron todos los parámetros necesarios")]
        [InlineData("ANBRSIBSA", "No se recibieron todos los parámetros necesarios")]
        public void OptionSaysWhyItOpensNoScreen(string Option, string Message, params string[] Parameters)
        {
            List<string> closed = new List<string>();
            Exception error = Record.Exception(() => closed = Run(Option, Parameters));
            Assert.Contains(Message, closed.Select(c => c.Split('|')[2]).Concat(new[] { error?.Message }));
            Assert.DoesNotContain(closed, c => c.StartsWith("xANC"));
        }

        /// <summary>
        /// ANBR's second parameter "1" searches a range of dates, from the first of January to
        /// today, in place of the year and month (by default today's).
        /// </summary>
        [Theory]
        [InlineData(true, "1", "1")]
        [InlineData(false, "1")]
        public void PaymentsScreenSearchesByDatesOnlyWhenAsked(bool ByDates, params string[] Parameters)
        {
            List<string> closed = Run("ANBR", Parameters, f => f.Name != "xANC260011" ? f.Name : string.Join("|",
                Field<DateEdit>(f, "FechaInicialDateEdit").Visible, Field<SpinEdit>(f, "AnioSpinEdit").Visible,
                ByDates ? Field<DateEdit>(f, "FechaInicialDateEdit").DateTime : new DateTime(Convert.ToInt32(Field<SpinEdit>(f, "AnioSpinEdit").EditValue), Field<ComboBoxEdit>(f, "MonthComboBoxEdit").SelectedIndex + 1, 1),
                Field<DateEdit>(f, "FechaFinalDateEdit").DateTime));
            DateTime today = DateTime.Today;
            Assert.Contains(string.Join("|", ByDates, !ByDates, ByDates ? new DateTime(today.Year, 1, 1) : new DateTime(today.Year, today.Month, 1), ByDates ? today : DateTime.MinValue), closed);
        }
    }
}
