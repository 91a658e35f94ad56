using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The user requests of SAT's mass download (AuditaNET.Core SATWSProcess): their checks, the
    /// date ranges a request is split in, and the metadata files read from a downloaded package.
    /// </summary>
    public class SATWSProcessTests : IDisposable
    {
        // The daily counts are filtered by dates written in the current culture.
        private readonly CultureInfo Culture = CultureInfo.CurrentCulture;

        public SATWSProcessTests()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = Culture;
        }

        private static CLS_SolicitudUsuario_Info Request(string Start, string End, string IdInterno = "A1")
        {
            return new CLS_SolicitudUsuario_Info
            {
                IdInterno = IdInterno,
                FechaInicial = Start == null ? DateTime.MinValue : DateTime.Parse(Start),
                FechaFinal = End == null ? DateTime.MinValue : DateTime.Parse(End)
            };
        }

        [Theory]
        [InlineData("2024-03-01", "2024-03-31", "A1", null)]
        [InlineData(null, "2024-03-31", "A1", "La fecha inicial o final no son validos")]
        [InlineData("2024-04-01", "2024-03-31", "A1", "La fecha inicial no puede ser mayor a la fecha final.")]
        [InlineData("2024-03-01", "2024-03-31", " ", "Solicitud sin IdInterno")]
        [InlineData("2016-12-31", "2017-01-31", "A1", "La fecha del repaso no debe ser menor al 2017")]
        public void ObjectIsValid_RejectsBadRequests(string Start, string End, string IdInterno, string Error)
        {
            CLS_EnvioSolicitudUsuario envio = new CLS_EnvioSolicitudUsuario();

            Exception ex = Record.Exception(() => envio.ObjectIsValid(Request(Start, End, IdInterno)));

            Assert.Equal(Error, ex?.Message);
        }

        /// <summary>
        /// Under the limit of CFDIs of one SAT request, the days of the request make one range
        /// that ends on the last second of its last day and counts the CFDIs of every day.
        /// </summary>
        [Fact]
        public void GenerarRangosFechas_KeepsOneRangeUnderTheLimit()
        {
            DataTable daily = new DataTable();
            daily.Columns.Add("Fecha", typeof(DateTime));
            daily.Columns.Add("Cantidad", typeof(int));
            daily.Rows.Add(new DateTime(2024, 3, 1), 120);
            daily.Rows.Add(new DateTime(2024, 3, 3), 30);

            var ranges = new CLS_EnvioSolicitudUsuario().GenerarRangosFechas(Request("2024-03-01", "2024-03-03 23:59:59"), daily);

            var range = Assert.Single(ranges);
            Assert.Equal(new DateTime(2024, 3, 1), range.Inicial);
            Assert.Equal(new DateTime(2024, 3, 3, 23, 59, 59), range.Final);
            Assert.Equal(150, range.TotalComprobantes);
        }

        /// <summary>
        /// A metadata file of a package: one record per line, a name that carries '~' and a line
        /// break, and a cancelled invoice with its cancellation date.
        /// </summary>
        [Fact]
        public void FileToTable2_LoadsTheRecordsOfAMetadataFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(path,
                "Uuid~RfcEmisor~NombreEmisor~RfcReceptor~NombreReceptor~RfcPac~FechaEmision~FechaCertificacionSat~Monto~EfectoComprobante~Estatus~FechaCancelacion\r\n" +
                "AAAAAAAA-0000-0000-0000-000000000001~EKU9003173C9~ESCUELA ~KEMPER\n URGATE~XAXX010101000~PUBLICO~SAT970701NN3~2024-03-01 10:00:00~2024-03-01 10:01:00~116.00~I~1~\r\n" +
                "AAAAAAAA-0000-0000-0000-000000000002~EKU9003173C9~ESCUELA KEMPER URGATE~XAXX010101000~PUBLICO~SAT970701NN3~2024-03-02 11:00:00~2024-03-02 11:01:00~50.5~E~0~2024-03-05 09:00:00\r\n",
                Encoding.UTF8);
            try
            {
                DataTable table = new CLS_AnalisisMetadatos("Server=127.0.0.1;Database=Test").FileToTable2(path);

                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("ESCUELA ~KEMPER  URGATE", table.Rows[0]["NombreEmisor"]);
                Assert.Equal("XAXX010101000", table.Rows[0]["RfcReceptor"]);
                Assert.Equal(116.0, table.Rows[0]["Monto"]);
                Assert.Equal("0", table.Rows[1]["Estatus"]);
                Assert.Equal(new DateTime(2024, 3, 5, 9, 0, 0), table.Rows[1]["FechaCancelacion"]);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
