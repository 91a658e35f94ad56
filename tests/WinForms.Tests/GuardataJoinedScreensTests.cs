using System.IO;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Classes;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// Guardata.exe's screens that call the code that does their job, opened from their option
    /// codes through CLS_Execute.Options, without a database (GuardataJobsTests has them on one).
    /// </summary>
    public class GuardataJoinedScreensTests
    {
        /// <summary>
        /// The configuration of the servers of XML (GBK) is that of ExternalTable.xml beside the
        /// program, written there when there is none.
        /// </summary>
        [Fact]
        public void ServerConfigurationIsThatOfExternalTableXml()
        {
            File.Delete(CLS_ExternalTable_Info.DefaultPath);
            try
            {
                Assert.Equal(new[] { "Configuración de servidores de xml|" }, GuardataScreensTests.WhileClosingForms(() => new CLS_Execute { OptionKey = "GBK" }.Options("GBK")));
                Assert.True(File.Exists(CLS_ExternalTable_Info.DefaultPath));
            }
            finally
            {
                File.Delete(CLS_ExternalTable_Info.DefaultPath);
            }
        }
    }
}
