using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using Xunit;

// Windows Forms under Mono takes one screen thread at a time: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AuditaNET.Tests
{
    /// <summary>
    /// AuditaNET.exe's option codes run through CLS_Execute as Start hands them the option and its
    /// parameters: the imported CFDI screens (of either satellite), the CFDI search, the MISATIX
    /// screen and the bank statement utility open, and the project named on the command line is
    /// looked up before any screen.
    /// </summary>
    public class CLS_ExecuteTests
    {
        /// <summary>
        /// Runs the option while a timer closes, one a tick, the topmost open form (message boxes
        /// included); returns "Name|Text|message|satellite" of each form it closed.
        /// </summary>
        internal static List<string> Run(string Option, params string[] Parameters)
        {
            CLS_Execute execute = new CLS_Execute { OptionKey = Option, ParameterList = Parameters.ToList() };
            List<string> closed = new List<string>();
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault();
                    if (top == null) return;
                    PropertyInfo satellite = top.GetType().GetProperties().FirstOrDefault(p => p.Name.StartsWith("CurrentSatellite"));
                    closed.Add(string.Join("|", top.Name, top.Text, Screens.Message(top), satellite?.GetValue(top)));
                    top.Close();
                };
                closer.Start();
                execute.Options(Option);
            }
            return closed;
        }

        /// <summary>
        /// Each screen opens from its code, for the satellite the first parameter names: AuditaNET
        /// (whose search says SAT in its title) unless it is "0".
        /// </summary>
        [Theory]
        [InlineData("ANAB", "xANC110012|Comprobantes Importados||AuditaNET")]
        [InlineData("ANAB", "xANC110012|Comprobantes Importados||Guardata", "0")]
        [InlineData("ANRN", "xANC110312|Ver Comprobantes||Guardata", "0")]
        [InlineData("COMP_IMP_MISATIX", "xANC110010_MISATIX|Comprobantes Importados MISATIX||AuditaNET")]
        [InlineData("COMP_IMP_MISATIX", "xANC110010_MISATIX|Comprobantes Importados MISATIX||Guardata", "0")]
        public void OptionOpensItsScreenForTheSatellite(string Option, string Screen, params string[] Parameters)
        {
            Assert.Contains(Screen, Run(Option, Parameters));
        }

        /// <summary>
        /// The bank statement utility needs the exchange rates (TipoDeCambio.xlsx in the current
        /// folder) to open: without them it says so and closes.
        /// </summary>
        [Fact]
        public void BankStatementUtilityClosesWithoutExchangeRates()
        {
            Assert.False(File.Exists(Path.Combine(Environment.CurrentDirectory, "TipoDeCambio.xlsx")));
            List<string> closed = Run("CXLS");
            Assert.Contains(closed, text => text.Contains("No se encuentra el archivo TipoDeCambio.xlsx"));
            Assert.DoesNotContain(closed, text => text.StartsWith("xANP100010|"));
        }

        /// <summary>
        /// A project "[ProjectId=N]" that Projects.sys (here empty) lacks is asked of the licence
        /// service, whose credentials this build does not hold: the option ends in an error and no
        /// screen opens.
        /// </summary>
        [Fact]
        public void ProjectMissingFromProjectsSysIsRefused()
        {
            List<string> closed = new List<string>();
            Exception error = Record.Exception(() => closed = Run("ANAB", "1", "[ProjectId=92]"));
            Assert.StartsWith("Options: ", error.Message);
            Assert.Empty(closed);
        }
    }
}
