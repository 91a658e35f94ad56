using System.Collections.Generic;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The utility screens opened from their option codes through CLS_Execute.Options: their Load
    /// asks SQL Server through the program's own methods; without it they show that error.
    /// </summary>
    public class UtilityScreensTests
    {
        /// <summary>
        /// The index utility (ANDR, of the satellite named) builds the master book's index queries
        /// (CLS_gMaestraSAT_BAL's for AuditaNET), which read the book's table first.
        /// </summary>
        [Theory]
        [InlineData("ANDR", "xANU200010|Utilería de Índices||AuditaNET", "xANU200010_Load: ", "1")]
        public void UtilityScreenReachesTheDatabase(string Option, string Screen, string Error, params string[] Parameters)
        {
            List<string> closed = CLS_ExecuteTests.Run(Option, Parameters);
            Assert.Contains(Screen, closed);
            Assert.Contains(closed, text => text.Contains(Error) && text.Contains("ConnectionString"));
        }
    }
}
