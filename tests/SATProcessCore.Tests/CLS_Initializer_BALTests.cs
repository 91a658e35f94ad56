using System;
using System.IO;
using SATProcessCore.BusinessLayer.Service;
using SATProcessCore.DataLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using SATProcessCore.Global;
using SATProcessCore.Properties;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The service's start loads the settings file shipped beside it (DownloadServiceSettings.xml).
    /// </summary>
    [Collection("DownloadServiceSettings.xml")]
    public class CLS_Initializer_BALTests
    {
        /// <summary>
        /// This is the file beside the test binaries. One test here rewrites it, so the class joins
        /// a shared collection to keep such tests from running at the same time.
        /// </summary>
        private static readonly string SettingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Settings.Default.ServiceConfigurationFileName);

        [Fact]
        public void LoadSettings_ReadsTheServiceSettingsAndRaisesItsPort()
        {
            // The port starts at 0, so the 3600 check proves the port event was raised.
            int port = 0;
            CLS_Initializer_BAL initializer = new CLS_Initializer_BAL(Resources.ConfigMonitorSatFileName);
            initializer.OnSATProcessPortChange += (sender, e) => port = e;

            initializer.LoadSettings();

            Assert.True(initializer.SettingsLoaded);
            Assert.Equal("ADM", CLS_ServiceSettings.ConfigurationInfo.ConsoftUserInitials);
            Assert.Equal(3600, port);
            // The service port comes from Settings.Default, not from the file's 3600.
            Assert.Equal(Settings.Default.ServerZeroPort, CLS_ServiceSettings.ServicePort);
        }

        /// <summary>
        /// A missing file, or a file that names no user, leaves the settings not loaded.
        /// </summary>
        [Theory]
        [InlineData("NoExiste.xml", false)]
        [InlineData(null, true)]
        public void LoadSettings_FailsWithoutFileOrUser(string FileName, bool WithoutUser)
        {
            // The file is kept whole and written back in finally, because the no-user case
            // overwrites it.
            string original = File.ReadAllText(SettingsFile);
            try
            {
                if (WithoutUser)
                {
                    // This configuration holds only a port and no user initials.
                    new CLS_Configuration_DAL().SaveToFile(new CLS_Configuration_Info { Port = 3600 });
                }
                CLS_Initializer_BAL initializer = new CLS_Initializer_BAL(FileName ?? Resources.ConfigMonitorSatFileName);
                initializer.OnSATProcessPortChange += (sender, e) => { };

                initializer.LoadSettings();

                Assert.False(initializer.SettingsLoaded);
            }
            finally
            {
                File.WriteAllText(SettingsFile, original);
            }
        }
    }
}
