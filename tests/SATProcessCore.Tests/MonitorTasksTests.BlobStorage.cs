using System.IO;
using LORVAVEX.PROCNASA;
using SATProcessCore.BusinessLayer.SATProcess;
using Xunit;

namespace SATProcessCore.Tests
{
    public partial class MonitorTasksTests
    {
        /// <summary>
        /// The export of the project's documents to the cloud, started as the monitor's task starts
        /// it while another run (an import of CFDI) holds the project's lock file: it does nothing and
        /// leaves that run's lock in place.
        /// </summary>
        [Fact]
        public void ExportFilesToCloud_LeavesTheLockOfAnotherRun()
        {
            Run(() =>
            {
                var import = new ImportCFDI.BusinessLayer.CLS_ImportCFDI(GLOBAL.CONFIG.SystemConnectionString, "AuditaNET", 1, false);
                import.ImportLock();
                try
                {
                    new CLS_DocumentsToImportInBlobStorage_BAL(GLOBAL.CONFIG.SystemConnectionString, 1).ExportDocuments(false);

                    Assert.True(File.Exists(import.LockFile));
                }
                finally
                {
                    import.ImportUnlock();
                }
            });
        }
    }
}
