using System;
using SATProcessCore.BusinessLayer;
using Xunit;

namespace SATProcessCore.Tests
{
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// ChkSATProcess's install, run again on the project it installed, reads back the download
        /// center's default schedules it stored (DefaultDocumentTypeSchedules, monthly rules among
        /// them) and installs again, keeping one row a schedule.
        /// </summary>
        [Fact]
        public void SATProcessInstall_RunsAgainOnItsStoredSchedules()
        {
            Run(() =>
            {
                const string schedules = "SELECT COUNT(*) FROM DefaultDocumentTypeSchedules WHERE NUM_DOC > 0 AND DefaultMonthRule > 0";
                int stored = Convert.ToInt32(Query(schedules).Rows[0][0]);
                Assert.True(stored > 0);
                new ChkSATProcess().ExecuteAssemblyBookStructure();
                Assert.Equal(stored, Convert.ToInt32(Query(schedules).Rows[0][0]));
            });
        }
    }
}
