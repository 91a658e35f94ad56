using ConnectorSATCore.BusinessLayer;
using ConnectorSATCore.EntityObjects;
using ConnectorSATCore.Example;
using ConnectorSATCore.EntityObjects.Enumeradores;
using ConnectorSATCore.EntityObjects.Interfaces;
using ConnectorSATCore.SolicitaDescargaService;

using System;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using Xunit;

namespace ConnectorSATCore.Tests
{
    /// <summary>
    /// Each job of the mass-download client, through CLS_SATWS_Peticiones, against SAT's stand-in.
    /// </summary>
    public class CLS_SATWS_PeticionesTests : IClassFixture<SATFixture>
    {
        private readonly SATFixture fixture;
        private readonly CLS_SATWS_Peticiones peticiones;

        public CLS_SATWS_PeticionesTests(SATFixture fixture)
        {
            this.fixture = fixture;
            // The fixture is shared by the class, but each test builds its own client from its
            // certificate.
            peticiones = new CLS_SATWS_Peticiones(fixture.Certificate);
        }

        /// <summary>
        /// Sends the default request and requires it to be accepted, so the next steps have an
        /// IdSolicitud.
        /// </summary>
        private CLS_Solicitud Enviada()
        {
            CLS_Solicitud solicitud = fixture.Solicitud();
            Assert.Equal(string.Empty, peticiones.SendRequestWSSAT(solicitud));
            return solicitud;
        }

        [Theory]
        [InlineData(SATFixture.Password, true)]
        [InlineData("incorrecta", false)]
        public void CerKey2Pfx_JoinsTheFielIntoAPfx_OrGivesNullForAWrongPassword(string password, bool joined)
        {
            // A wrong password gives null rather than an exception.
            byte[] pfx = peticiones.CerKey2Pfx(fixture.Cer, fixture.Key, password);

            if (!joined) { Assert.Null(pfx); return; }
            var certificate = new X509Certificate2(pfx, password);
            Assert.True(certificate.HasPrivateKey);
            // The joined pfx carries exactly the bytes of the .cer.
            Assert.Equal(fixture.Cer, certificate.RawData);
        }

        [Fact]
        public void GetToken_AuthenticatesWithTheSignedFiel()
        {
            Assert.False(string.IsNullOrWhiteSpace(peticiones.GetToken(fixture.Certificate)));
        }

        [Theory]
        [InlineData(SATFixture.Rfc, Estado_Comprobante.Vigente, "", "5000")]
        [InlineData("XAXX010101000", Estado_Comprobante.Vigente, "Sello no corresponde con RfcSolicitante", "303")]
        [InlineData(SATFixture.Rfc, Estado_Comprobante.Cancelado, "SendRequestWSSAT:Solo se pueden obtener solicitudes de CFDIs vigentes.", null)]
        public void SendRequestWSSAT_ReturnsEmptyWhenAccepted_ElseTheReason(string rfcSolicitante, Estado_Comprobante estado, string expected, string codEstatus)
        {
            CLS_Solicitud solicitud = fixture.Solicitud(rfcSolicitante);

            // Accepted gives "" with 5000 and a GUID id. An RFC mismatch gives the server's text
            // with 303. A Cancelado request is refused under this method's prefix and leaves
            // CodEstatus null.
            Assert.Equal(expected, peticiones.SendRequestWSSAT(solicitud, TipoDescargaMasivaTerceros.CFDI, estado));
            Assert.Equal(codEstatus, solicitud.CodEstatus);
            Assert.Equal(codEstatus == "5000", Guid.TryParse(solicitud.IdSolicitud, out _));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void VerifyRequestWSSAT_ListsThePackagesOfAFinishedRequest(bool handBuilt)
        {
            CLS_Solicitud solicitud = Enviada();

            // Both verify paths must report the same finished request.
            IVerificacion verificacion = handBuilt ? peticiones.VerifyRequestWSSATNew(solicitud) : peticiones.VerifyRequestWSSAT(solicitud);

            Assert.Equal((int)Estado_Solicitud.Finished, solicitud.Status);
            Assert.Equal(2, verificacion.NumeroCFDIs);
            // The only package is named after the request id plus "_01".
            Assert.Equal(solicitud.IdSolicitud + "_01", Assert.Single(verificacion.Paquetes).IdPaquete);
        }

        [Fact]
        public void AnUnfinishedRequest_HasNoPackageReadyToDownload()
        {
            // Processing is set to one hour so the request stays in process. It is reset in
            // finally because the server is shared with the other tests.
            fixture.Server.Processing = TimeSpan.FromHours(1);
            CLS_Solicitud solicitud;
            try { solicitud = Enviada(); }
            finally { fixture.Server.Processing = TimeSpan.Zero; }

            IVerificacion verificacion = peticiones.VerifyRequestWSSATNew(solicitud);
            string error = string.Empty;
            // Downloading from an unfinished request gives null, code 5007 and the server's reason
            // in error.
            IDescarga descarga = peticiones.DownloadFromSWSATOneByOne(solicitud, fixture.Folder, ref error, new CLS_PaqueteInfo { IdPaquete = solicitud.IdSolicitud + "_01" });

            Assert.Equal((int)Estado_Solicitud.InProcess, verificacion.Status);
            Assert.Empty(verificacion.Paquetes);
            Assert.Null(descarga);
            Assert.Equal("5007", solicitud.CodEstatus);
            Assert.Contains("No existe el paquete solicitado", error);
        }

        [Theory]
        [InlineData("DownloadFromSWSAT")]
        [InlineData("DownloadFromSWSATOneByOne")]
        [InlineData("DownloadFromSWSATOneByOneNew")]
        public void Download_SavesThePackageAsAZipOfTheCfdis(string method)
        {
            CLS_Solicitud solicitud = Enviada();
            var verificacion = (CLS_VerificacionInfo)peticiones.VerifyRequestWSSAT(solicitud);
            string error = string.Empty;

            // All three download paths must store the same zip.
            IDescarga descarga = method == "DownloadFromSWSAT" ? Assert.Single(peticiones.DownloadFromSWSAT(solicitud, verificacion, fixture.Folder, ref error))
                : method == "DownloadFromSWSATOneByOne" ? peticiones.DownloadFromSWSATOneByOne(solicitud, fixture.Folder, ref error, verificacion.Paquetes[0])
                : peticiones.DownloadFromSWSATOneByOneNew(solicitud, fixture.Folder, ref error, verificacion.Paquetes[0]);

            Assert.Equal(string.Empty, error);
            Assert.Equal("5000", descarga.CodEstatus);
            using (ZipArchive zip = ZipFile.OpenRead(descarga.RutaZip))
            {
                // Entries are sorted, so SATFixture.Uuids must be listed in the order of their
                // upper-case names.
                Assert.Equal(SATFixture.Uuids.Select(uuid => uuid.ToUpperInvariant() + ".xml"), zip.Entries.Select(entry => entry.FullName).OrderBy(name => name));
            }
        }
    }
}
