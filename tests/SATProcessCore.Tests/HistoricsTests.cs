using System;
using System.Data;
using System.Linq;
using SATProcessCore.BusinessLayer.Historics;
using SATProcessCore.EntityObjects.Configuration.Historics;
using SATProcessCore.EntityObjects.Enums;
using Xunit;

namespace SATProcessCore.Tests
{
    /// <summary>
    /// The rules of the historic review: which months a project reviews and what an invoice SAT
    /// reports and the database lacks becomes as an incident.
    /// </summary>
    public class HistoricsTests
    {
        /// <summary>
        /// From the start month to the end month (or to today with UntilActualDate), never past the
        /// last month SAT has closed.
        /// </summary>
        [Theory]
        [InlineData(2023, 11, true, 0, 0, "2023-11,2023-12,2024-01")]
        [InlineData(2023, 11, false, 2023, 12, "2023-11,2023-12")]
        [InlineData(2024, 1, false, 2024, 5, "2024-01")]
        [InlineData(2024, 3, true, 0, 0, "")]
        public void GetMonths_RunsToTheEndButNotPastTheLastClosedMonth(int startYear, int startMonth, bool untilActualDate, int endYear, int endMonth, string expected)
        {
            var project = new CLS_HistoricProject_Info { StartYear = startYear, StartMonth = startMonth, UntilActualDate = untilActualDate, EndYear = endYear, EndMonth = endMonth };

            var months = CLS_HistoricProcesses_BAL.GetMonths(project, new DateTime(2024, 2, 15, 9, 0, 0));

            Assert.Equal(expected, string.Join(",", months.Select(x => x.ToString("yyyy-MM"))));
        }

        /// <summary>
        /// Issued when the company is the sender, cancelled when SAT's status is 0.
        /// </summary>
        [Theory]
        [InlineData("AAA010101AAA", "BBB010101BBB", "0", SolicitudSAT.InvoiceType.Issued, InvoiceStatus.Canceled)]
        [InlineData("BBB010101BBB", "AAA010101AAA", "1", SolicitudSAT.InvoiceType.Received, InvoiceStatus.Leido)]
        public void ToIncident_TakesTypeFromTheSenderAndStatusFromSAT(string sender, string receiver, string status, SolicitudSAT.InvoiceType type, InvoiceStatus invoiceStatus)
        {
            var table = new DataTable();
            foreach (string column in new[] { "UUID", "RFCEmisor", "RfcReceptor", "Estatus", "Origen" })
                table.Columns.Add(column, typeof(string));
            foreach (string column in new[] { "FechaEmision", "FechaCertificacionSat", "FechaCancelacion" })
                table.Columns.Add(column, typeof(DateTime));
            table.Columns.Add("Monto", typeof(double));
            table.Rows.Add("uuid", sender, receiver, status, "Clientes", new DateTime(2024, 1, 5), new DateTime(2024, 1, 5, 1, 0, 0), DBNull.Value, 116.5);

            var incident = CLS_HistoricProcesses_BAL.ToIncident(table.Rows[0], 9, "aaa010101aaa", new DateTime(2024, 2, 1));

            Assert.Equal(type, incident.InvoiceType);
            Assert.Equal(invoiceStatus, incident.InvoiceStatus);
            Assert.Equal(9, incident.AnalysisDetailID);
            Assert.Equal(DateTime.MinValue, incident.CancellationDate);
            Assert.Equal(116.5, incident.Total);
        }
    }
}
