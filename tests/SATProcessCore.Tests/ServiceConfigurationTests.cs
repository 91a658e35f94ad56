using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using ConnectorSATCore.BusinessLayer;
using ConnectorSATCore.EntityObjects.Interfaces;
using ConnectorSATCore.Example;
using ConnectorSATCore.Tests;
using SATProcessCore.BusinessLayer.Configuration.Service;
using SATProcessCore.EntityObjects.Configuration.Service;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// What the service reaches with the files it ships: its configuration file (this test
    /// assembly's) and its settings file.
    /// </summary>
    [Collection("DownloadServiceSettings.xml")]
    public class ServiceConfigurationTests : IClassFixture<SATFixture>
    {
        private readonly SATFixture fixture;

        public ServiceConfigurationTests(SATFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// The service's SAT calls, as its download steps make them, go to SAT's stand-in and
        /// bring back the two CFDI it serves.
        /// </summary>
        [Fact]
        public void SATCalls_ReachSATsStandIn_AndDownloadBothCfdi()
        {
            CLS_SATWS_Peticiones peticiones = new CLS_SATWS_Peticiones(fixture.Certificate);
            CLS_Solicitud solicitud = fixture.Solicitud();
            string error = string.Empty;

            Assert.False(string.IsNullOrWhiteSpace(peticiones.GetToken(fixture.Certificate)));
            Assert.Equal(string.Empty, peticiones.SendRequestWSSAT(solicitud));
            IVerificacion verificacion = peticiones.VerifyRequestWSSATNew(solicitud);
            IDescarga descarga = peticiones.DownloadFromSWSATOneByOne(solicitud, fixture.Folder, ref error, verificacion.Paquetes[0]);

            Assert.Equal(string.Empty, error);
            using (ZipArchive zip = ZipFile.OpenRead(descarga.RutaZip))
            {
                Assert.Equal(SATFixture.Uuids.Select(uuid => uuid.ToUpperInvariant() + ".xml"), zip.Entries.Select(entry => entry.FullName).OrderBy(name => name));
            }
        }

        /// <summary>
        /// The monitor looks its tasks up by key in the settings file: each of the code's six
        /// default tasks is there, with its job, time and day of the month.
        /// </summary>
        [Fact]
        public void Monitor_FindsEachDefaultTaskInTheShippedSettings()
        {
            CLS_Configuration_BAL configuration = new CLS_Configuration_BAL();
            List<CLS_Task_Info> shipped = configuration.LoadFromFile().Tasks;

            foreach (CLS_Task_Info task in configuration.GetDefaultConfiguration().Tasks)
            {
                Assert.Contains(shipped, x => x.Key == task.Key && x.ProcessType == task.ProcessType && x.Time == task.Time
                    && x.DaysOfMonth?.FirstOrDefault() == task.DaysOfMonth?.FirstOrDefault());
            }
        }
    }
}
