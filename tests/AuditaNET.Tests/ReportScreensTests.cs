using System.Collections.Generic;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The report and summary screens opened from their option codes through CLS_Execute.Options:
    /// each runs the program's own query or report for the values it is handed and, with no SQL
    /// Server here, shows that query's error before it closes.
    /// </summary>
    public class ReportScreensTests
    {
        public ReportScreensTests()
        {
            // The summaries name the user signed in (its initials) to their procedures.
            GLOBAL.gUsuario = new CLS_USUARIO { Login = "TEST", Iniciales = "TST" };
        }

        [Theory]
        [InlineData("ANBS", "xANR140010", "0")]
        [InlineData("ANCG", "xANC280010", "0")]
        [InlineData("VERFACTURA", "xANC500010", "5A3B1C2D-0000-4000-8000-000000000001", "1")]
        [InlineData("ANCH", "xANC290010")]
        [InlineData("ANFD", "xANC680010", "1")]
        [InlineData("ANFD2", "xANC680011", "1")]
        public void ScreenReachesItsQuery(string Option, string Screen, params string[] Parameters)
        {
            List<string> closed = CLS_ExecuteTests.Run(Option, Parameters);
            Assert.Contains(closed, c => c.StartsWith(Screen + "|"));
            Assert.Contains(closed, c => c.StartsWith("|Información|") && c.Contains("ConnectionString"));
        }
    }
}
