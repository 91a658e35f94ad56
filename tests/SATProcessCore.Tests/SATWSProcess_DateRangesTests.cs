using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ImportCFDI.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using ReaderCFDI.Entity;
using ReaderCFDI.Loader;
using ReaderCFDI.Reader;
using SATProcessCore.BusinessLayer.SATWSProcess;
using SATProcessCore.EntityObjects.SATWSProcess;
using SATProcessCore.EntityObjects.Enums;
using Xunit;
using static LORVAVEX.PROCNASA.Funciones;
using static SATProcessCore.DataLayer.SATWSProcess.CLS_SatCfdiDiario_DAL;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// How the SAT requests' date ranges are cut (SplitDate and the 200,000-invoice limit of
    /// CLS_VerificacionCFDIBAL.VerifyDates) and what the CFDI import accepts.
    /// </summary>
    public class SATWSProcess_DateRangesTests
    {
        private static DateTime D(string Value)
        {
            return DateTime.Parse(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each row is written as "start&gt;end" and joined by ";". No rows give "".
        /// </summary>
        private static string Ranges(DataTable Table)
        {
            return string.Join(";", Table.Rows.Cast<DataRow>().Select(r => r["StartDate"] + ">" + r["EndDate"]));
        }

        /// <summary>
        /// 31 days in 2 parts give 15 and 16 days. Two calendar days in 5 parts give only 2 ranges,
        /// which keep the 10:00 start and 12:00 end. By hours, 24 h in 3 parts gives 8 h each, and
        /// AddTime in 2 gives 12 h each. SameMonthSeparation splits at the month change even with 1
        /// part. Whole months start on the 1st (1 November, not the 15th), keep the given end of 10
        /// January and ignore the 100 parts. An end before the start gives no ranges. Each range
        /// ends at :59 and the next starts one second later.
        /// </summary>
        [Theory]
        [InlineData(eSplitDateMode.Days, "2024-01-01 00:00:00", "2024-01-31 23:59:59", 2, "2024-01-01 00:00:00>2024-01-15 23:59:59;2024-01-16 00:00:00>2024-01-31 23:59:59")]
        [InlineData(eSplitDateMode.Days, "2024-01-01 10:00:00", "2024-01-02 12:00:00", 5, "2024-01-01 10:00:00>2024-01-01 23:59:59;2024-01-02 00:00:00>2024-01-02 12:00:00")]
        [InlineData(eSplitDateMode.Hours, "2024-01-01 00:00:00", "2024-01-01 23:59:59", 3, "2024-01-01 00:00:00>2024-01-01 07:59:59;2024-01-01 08:00:00>2024-01-01 15:59:59;2024-01-01 16:00:00>2024-01-01 23:59:59")]
        [InlineData(eSplitDateMode.AddTime, "2024-01-01 00:00:00", "2024-01-01 23:59:59", 2, "2024-01-01 00:00:00>2024-01-01 11:59:59;2024-01-01 12:00:00>2024-01-01 23:59:59")]
        [InlineData(eSplitDateMode.SameMonthSeparation, "2024-01-31 00:00:00", "2024-02-01 23:59:59", 1, "2024-01-31 00:00:00>2024-01-31 23:59:59;2024-02-01 00:00:00>2024-02-01 23:59:59")]
        [InlineData(eSplitDateMode.MesesCompletos_SinFechasFuturas, "2023-11-15 00:00:00", "2024-01-10 00:00:00", 100, "2023-11-01 00:00:00>2023-11-30 23:59:59;2023-12-01 00:00:00>2023-12-31 23:59:59;2024-01-01 00:00:00>2024-01-10 00:00:00")]
        [InlineData(eSplitDateMode.Days, "2024-01-02 00:00:00", "2024-01-01 00:00:00", 2, "")]
        public void SplitDate_CutsTheRangeWithoutGapsOrOverlaps(eSplitDateMode Mode, string Start, string End, int Parts, string Expected)
        {
            Assert.Equal(Expected, Ranges(SplitDate(D(Start), D(End), Parts, Mode)));
        }

        [Fact]
        public void SplitDate_ByMonths_StopsAtToday()
        {
            // From a month ago to a year ahead, only last month and this month come back, and the
            // last ends no later than now.
            DataTable Months = SplitDate(DateTime.Today.AddMonths(-1), DateTime.Today.AddYears(1), 100, eSplitDateMode.MesesCompletos_SinFechasFuturas);

            Assert.Equal(2, Months.Rows.Count);
            Assert.True(Convert.ToDateTime(Months.Rows[1]["EndDate"]) <= DateTime.Now);
        }

        /// <summary>
        /// Ten days of 15,000 (or 50,000) issued invoices, or one day of 450,000: ranges of
        /// 200,000 or more are halved until each half is under the limit; a single day is cut by
        /// hours into total / 200,000 parts.
        /// </summary>
        [Theory]
        [InlineData("2024-01-01 00:00:00", "2024-01-10 23:59:59", 15000, 1)]
        [InlineData("2024-01-01 00:00:00", "2024-01-10 23:59:59", 50000, 4)]
        [InlineData("2024-01-05 00:00:00", "2024-01-05 23:59:59", 450000, 2)]
        public void VerifyDates_SplitsRangesOverTheSatLimit(string Start, string End, int PerDay, int ExpectedRanges)
        {
            // Adds one Diario per calendar day of the range, each with PerDay issued invoices.
            List<Diario> Days = new List<Diario>();
            for (DateTime Day = D(Start).Date; Day <= D(End).Date; Day = Day.AddDays(1))
            {
                Days.Add(new Diario(Day) { CantidadEmitidosSAT = PerDay });
            }

            // 10 × 15,000 = 150,000 stays one range. 10 × 50,000 = 500,000 halves into 5 days of
            // 250,000 each, still 200,000 or more. Each half splits again into 2 or 3 days of at
            // most 150,000, giving 4 ranges. One day of 450,000 is cut by hours into 450,000 /
            // 200,000 = 2 parts.
            List<FechaSolicitudes> Ranges = new CLS_VerificacionCFDIBAL().VerifyDates(
                new List<FechaSolicitudes> { new FechaSolicitudes(D(Start), D(End), "") }, Days, CLS_SolicitudUsuario_Info.Tipo_Comprobante.Emitidos);

            Assert.Equal(ExpectedRanges, Ranges.Count);
            Assert.Equal(D(Start), Ranges.First().FechaInicial);
            Assert.Equal(D(End), Ranges.Last().FechaFinal);
            // The ranges leave no gap: each starts one second after the previous one ends.
            for (int i = 1; i < Ranges.Count; i++) Assert.Equal(Ranges[i - 1].FechaFinal.AddSeconds(1), Ranges[i].FechaInicial);
        }

        /// <summary>
        /// A month of last year is a past month, whatever today's month.
        /// </summary>
        [Fact]
        public void CalcularFechaByMesAnio_TakesThisMonthOfLastYear()
        {
            CLS_VerificacionCFDIBAL Dates = new CLS_VerificacionCFDIBAL();

            Dates.CalcularFechaByMesAnio(DateTime.Now.Year - 1, DateTime.Now.Month, 0);

            // FechaInicial is the 1st of the chosen month.
            Assert.Equal(new DateTime(DateTime.Now.Year - 1, DateTime.Now.Month, 1), Dates.FechaInicial);
        }

        /// <summary>
        /// The issuer RFC and the UUID are in lower case here, unlike the values the test compares
        /// them with.
        /// </summary>
        private const string Cfdi = "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" Version=\"4.0\" Fecha=\"2024-03-10T09:15:00\" SubTotal=\"100.00\" Total=\"116.00\" TipoDeComprobante=\"I\" Moneda=\"MXN\">"
            + "<cfdi:Emisor Rfc=\"aaa010101aaa\" Nombre=\"EMISORA\"/><cfdi:Receptor Rfc=\"BBB010101BBB\" Nombre=\"RECEPTORA\"/>"
            + "<cfdi:Complemento><tfd:TimbreFiscalDigital UUID=\"5f0d8a3e-1c2b-4d5e-9f00-123456789abc\" FechaTimbrado=\"2024-03-10T09:16:00\"/></cfdi:Complemento></cfdi:Comprobante>";

        /// <summary>
        /// The import takes only the company's invoices of the chosen side and period.
        /// </summary>
        [Theory]
        [InlineData("AAA010101AAA", true, null)]
        [InlineData("AAA010101AAA", false, "recibido")]
        [InlineData("BBB010101BBB", false, null)]
        [InlineData("BBB010101BBB", false, "fuera del periodo", "2024-03-11")]
        public void ImportCFDI_AcceptsOnlyTheCompanysInvoicesOfThePeriod(string Rfc, bool Issued, string Error, string From = "2024-03-01")
        {
            CfdiDto Read = new CfdiReader().ReadXml(Cfdi);
            LoaderSettingsDto Settings = new LoaderSettingsDto { RFCCompany = Rfc, Emitidos = Issued, FechaInicial = D(From), FechaFinal = D("2024-03-31") };

            // AAA as issuer matches the XML's lower-case issuer RFC. AAA taken as receiver is
            // refused with "recibido", and BBB as receiver passes. A period from 11 March leaves
            // out the invoice dated 10 March.
            Exception Refused = Record.Exception(() => CLS_ImportCFDI.CheckSettings(Read, Settings));

            // The reader returns the UUID in upper case.
            Assert.Equal("5F0D8A3E-1C2B-4D5E-9F00-123456789ABC", Read.Uuid);
            Assert.Equal(116m, Read.Total);
            if (Error == null) Assert.Null(Refused);
            else Assert.Contains(Error, Refused.Message);
        }

        /// <summary>
        /// 27, 28 and 29 February (2024 is a leap year) plus 1 and 2 March give 5 days whatever the
        /// hours. One full day gives 1 day, and an end before the start gives none.
        /// </summary>
        [Theory]
        [InlineData("2024-02-27 15:30:00", "2024-03-02 08:00:00", 5)]
        [InlineData("2024-01-01 00:00:00", "2024-01-01 23:59:59", 1)]
        [InlineData("2024-01-02 00:00:00", "2024-01-01 00:00:00", 0)]
        public void GetDaysFromRank_GivesEachCalendarDayAtMidnight(string Start, string End, int ExpectedDays)
        {
            List<CLS_SatCfdiDiarioInfo> Days = CLS_SatCfdiDiario_BAL.GetDaysFromRank(D(Start), D(End));

            Assert.Equal(ExpectedDays, Days.Count);
            // Each Fecha is the midnight of consecutive days from the start's date, so the 15:30
            // is dropped.
            for (int i = 0; i < Days.Count; i++) Assert.Equal(D(Start).Date.AddDays(i), Days[i].Fecha);
        }

        /// <summary>
        /// The smart engine's transitions: a step that went through moves the request on, 1001 and
        /// 1002 leave it where it is, 304 stops it, and a verification keeps SAT's status.
        /// </summary>
        [Theory]
        [InlineData(Acciones.Enviar, "5000", SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Nueva, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Aceptada)]
        [InlineData(Acciones.Descargar, "1002", SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.EsperaDescarga, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.EsperaDescarga)]
        [InlineData(Acciones.Enviar, "304", SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Nueva, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Detenido)]
        [InlineData(Acciones.Verificar, "5000", SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Terminada)]
        [InlineData(Acciones.ValidarAvance, "1018", SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Descargando, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.DescargaFallida)]
        [InlineData(Acciones.DeterminarFalla, "1234", SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.Descargando, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status.DescargaFallida)]
        public void InternalRoutes_GiveTheStatusAfterAStep(Acciones Action, string Code, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status Current, SATProcessCore.EntityObjects.Enums.SolicitudSAT.Status Expected)
        {
            // From Descargando, code 1018 under ValidarAvance and 1234 under DeterminarFalla both
            // end in DescargaFallida.
            Assert.Equal(Expected, CLS_InternalRoutes.GetInstance().GetNextRoute(Code, Current, Action).NewStatus);
        }

        /// <summary>
        /// The progress of a user request's metadata requests survives in its file: written,
        /// rewritten per request, put back on the requests and dropped.
        /// </summary>
        [Fact]
        public void MetadataStatus_KeepsTheProgressOfEachRequest()
        {
            string Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "MetadataStatus_" + Guid.NewGuid().ToString("N"));
            try
            {
                // This instance is the store for Folder; the other MetadataStatus objects are only
                // the entries it writes.
                MetadataStatus Status = new MetadataStatus(Folder);
                CLS_SolicitudInfo First = new CLS_SolicitudInfo { IdSolicitud = "req-1", IdSolicitudUsuario = "user-1" };
                CLS_SolicitudInfo Second = new CLS_SolicitudInfo { IdSolicitud = "req-2", IdSolicitudUsuario = "user-1" };

                // Before any write there is no file, and restoring gives an empty list.
                Assert.False(Status.ExistFile("user-1"));
                Assert.Empty(Status.RestoreStatus("user-1"));
                Status.WriteStatus(First, new MetadataStatus { IDRequest = "req-1", Total = 10, Sent = true });
                Status.WriteStatus(Second, new MetadataStatus { IDRequest = "req-2", Total = 5, Sent = true, Verified = true, Processed = true });
                // A second write for req-1 replaces its entry, so two entries remain, not three.
                Status.WriteStatus(First, new MetadataStatus { IDRequest = "req-1", Total = 10, Sent = true, Verified = true, Downloaded = true });

                Assert.True(Status.ExistFile("user-1"));
                List<MetadataStatus> Kept = Status.RestoreStatus("user-1");
                Assert.Equal(2, Kept.Count);
                Assert.Single(Kept, k => k.Processed);

                List<CLS_SolicitudInfo> Requests = new List<CLS_SolicitudInfo> { new CLS_SolicitudInfo { IdSolicitud = "req-1" }, new CLS_SolicitudInfo { IdSolicitud = "req-3" } };
                // req-1 takes its kept flags, with Total as NumeroCFDIs. req-3 has no entry and
                // stays as it was.
                Status.RestoreStatus("user-1", Requests);
                Assert.True(Requests[0].Downloaded);
                Assert.Equal(10, Requests[0].NumeroCFDIs);
                Assert.False(Requests[1].Sent);

                Status.DropFile("user-1");
                Assert.False(Status.ExistFile("user-1"));
            }
            finally
            {
                if (System.IO.Directory.Exists(Folder)) System.IO.Directory.Delete(Folder, true);
            }
        }
    }
}
