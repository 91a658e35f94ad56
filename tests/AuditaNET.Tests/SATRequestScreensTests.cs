using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The SAT request screens (send, download, import, metadata, missing UUID, metadata vs CFDI,
    /// cancelled, automatic requests, e.firma) opened from their option
    /// codes through CLS_Execute.Options: each runs the program's own request classes, which ask
    /// SQL Server (absent here) first, and shows their error.
    /// Each run reads the project's configuration (Lorvavex.sys: a SQL Server on this machine) as
    /// the program does at its start, into a CONFIG of its own, so the other tests keep theirs.
    /// </summary>
    public class SATRequestScreensTests
    {
        private const string Sql = ".*(Snix_Connect|ConnectionString)";

        /// <summary>
        /// Opens the option (clicking Button of its screen once, when given) and expects a message
        /// the run shows to match Message.
        /// </summary>
        [Theory]
        [InlineData("ANDB", null, "ImportarSimpleButton_Click: " + Sql, "0", "1", "0", "7")]
        [InlineData("ANBQWS", null, "VerificarSimpleButton_Click: " + Sql, "1", "1", "2", "1", "AUTOSTART")]
        public void ScreenReachesItsRequestClasses(string Option, string Button, string Message, params string[] Parameters)
        {
            CLS_Config99 Config = GLOBAL.CONFIG;
            GLOBAL.CONFIG = new CLS_Config99();
            GLOBAL.CONFIG.Read();
            using (Timer clicker = new Timer { Interval = 50 })
            {
                clicker.Tick += (sender, e) =>
                {
                    Control button = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find(Button, true)).FirstOrDefault();
                    if (button == null) return;
                    clicker.Stop();
                    ((Button)button).PerformClick();
                };
                if (Button != null) clicker.Start();
                try { Assert.Contains(Articulo69ScreensTests.Run(Option, Parameters), c => Regex.IsMatch(c.Item2, "^\\|" + Message)); }
                finally { GLOBAL.CONFIG = Config; }
            }
        }
    }
}
