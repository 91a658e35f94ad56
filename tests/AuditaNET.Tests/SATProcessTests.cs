using System;
using System.Data;
using System.Linq;
using DevExpress.XtraEditors;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes;
using LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Forms.SATProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using Xunit;
using SAT = LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes.CLS_SATProcess;

namespace AuditaNET.Tests
{
    /// <summary>
    /// The rules of the search in the SAT portal (CLS_SATProcess) that run without the portal and
    /// without SQL Server, and the sign-in failing cleanly when no portal answers.
    /// </summary>
    public class SATProcessTests
    {
        /// <summary>
        /// Every range test uses this day, Jan 15 2024, as its start.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 1, 15);

        [Theory]
        [InlineData(4, 3)]
        [InlineData(0, 10)]
        [InlineData(31, 1)]
        public void IssuedRangesTakeIntervalDaysEach(int IntervalDays, int Ranks)
        {
            // CLS_SATProcess keeps static state, so each test sets the config it depends on.
            SAT.GeneralConfig = new CLS_GeneralConfig_Info { IntervalDays = IntervalDays };
            // The span is ten days less one second: 4-day intervals give 3 ranges (4+4+2 days), 0
            // gives one range per day, and 31 gives a single range.
            SAT.SetInitialsRanksInvoice(Day, Day.AddDays(10).AddSeconds(-1), SAT.CFDIType.Invoice);
            DataRow[] Rows = SAT.AllRanks.Select("CFDIType = 0", "InitialDate");
            Assert.Equal(Ranks, Rows.Length);
            Assert.Equal(Day, Rows[0]["InitialDate"]);
            Assert.Equal(Day.AddDays(10).AddSeconds(-1), Rows.Last()["FinalDate"]);
            // Ranges run back to back: each one starts one second after the one before it ends.
            Assert.True(Rows.Skip(1).Zip(Rows, (b, a) => (DateTime)b["InitialDate"] == ((DateTime)a["FinalDate"]).AddSeconds(1)).All(x => x));
        }

        [Theory]
        [InlineData(true, 1, 27)]
        [InlineData(false, 0, 56)]
        public void ReceivedGoByWholeMonthsOnlyWithTryMonth(bool TryMonth, int Months, int Days)
        {
            SAT.GeneralConfig = new CLS_GeneralConfig_Info { TryMonth = TryMonth };
            // Jan 15 to Mar 10 2024. With TryMonth only February is a whole month, leaving 17+10 =
            // 27 days. Without it, every day is its own range: 17+29+10 = 56.
            SAT.SetInitialsRanksReceived(Day, new DateTime(2024, 3, 10, 23, 59, 59), SAT.CFDIType.Received);
            Assert.Equal(Months, SAT.MonthsOfReceived.Rows.Count);
            Assert.Equal(Days, SAT.AllRanks.Select("CFDIType = 1").Length);
        }

        [Fact]
        public void TypesRfcsAndUuidsAreTakenInTurnByType()
        {
            SAT.AddCFDIType(SAT.CFDIType.Invoice);
            SAT.AddCFDIType(SAT.CFDIType.Received);
            // Adding a type again clears the expired-search flag, as asserted below.
            SAT.ExpiredNumClickSearch = true;
            SAT.SetAllCFDITypeAsFinished();
            Assert.False(SAT.CanFindCFDIType());
            SAT.AddCFDIType(SAT.CFDIType.Invoice);
            Assert.False(SAT.ExpiredNumClickSearch);
            Assert.Equal(SAT.CFDIType.Invoice, SAT.GetNextType());
            SAT.SetCFDITypeAsFinished(SAT.CFDIType.Invoice);
            Assert.False(SAT.CanFindCFDIType());

            // Calling VerifyRFCsColumns again empties the RFC list, as the assertion at the end
            // shows.
            SAT.VerifyRFCsColumns();
            SAT.AddRFC("aaa010101aaa", SAT.CFDIType.Invoice);
            // RFCs are looked up only under the current type, so an Invoice RFC is not seen under
            // Received.
            SAT.CurrentCFDIType = SAT.CFDIType.Received;
            Assert.False(SAT.HasRFC());
            SAT.CurrentCFDIType = SAT.CFDIType.Invoice;
            Assert.True(SAT.IsFirstRFC());
            SAT.SetRFCAsProcessed(SAT.GetNextRFC());
            Assert.True(SAT.HasRFC() && !SAT.IsFirstRFC() && !SAT.CanGetNextRFC());
            SAT.VerifyRFCsColumns();
            Assert.False(SAT.HasRFC());

            SAT.VerifyUUIDsColumns();
            string UUID = Guid.NewGuid().ToString();
            SAT.AddUUID(UUID, SAT.CFDIType.Invoice);
            // The same UUID is kept once per type, so processing the Invoice one leaves the
            // Received one.
            SAT.AddUUID(UUID, SAT.CFDIType.Received);
            SAT.SetUUIDAsProcessed(SAT.GetNextUUID());
            Assert.False(SAT.CanGetNextUUID());
            SAT.CurrentCFDIType = SAT.CFDIType.Received;
            Assert.Equal(UUID.ToUpper(), SAT.GetNextUUID());
        }

        [Fact]
        public void CombosGiveThePortalValuesAndMinusOneForWhatTheyDoNotOffer()
        {
            ComboBoxEdit Combo = new ComboBoxEdit();
            SAT.VerifyComplementsTable(Combo);
            // "NO APLICA" maps to "0", and text the combo does not offer maps to "-1".
            Assert.Equal("0", SAT.GetValueFromCombo(Combo, "NO APLICA"));
            Assert.Equal("-1", SAT.GetValueFromCombo(Combo, ""));
            SAT.VerifyCFDIStatusTable(Combo);
            Assert.Equal("0", SAT.GetValueFromComboCFDIStatus(Combo, "Cancelado"));
            Assert.Equal("Vigente", SAT.GetTextFromComboCFDIStatus(Combo, "1"));
            SAT.VerifyCancellationStatusTable(Combo, "1");
            Assert.Equal("En proceso", SAT.GetValueFromComboCancellationStatus(Combo, "En proceso"));
            // "Plazo vencido" is not among the statuses built for "1", so it gives "-1".
            Assert.Equal("-1", SAT.GetValueFromComboCancellationStatus(Combo, "Plazo vencido"));
        }

        [Theory]
        [InlineData("EMP010101AAA", "Ingreso", "Vigente", "Clientes", false)]
        [InlineData("EMP010101AAA", "Nómina", "Vigente", "Recibos de Nómina", false)]
        [InlineData("PRO010101AAA", "Ingreso", "Cancelado", "Proveedores", true)]
        public void ListedCfdiTakesItsOriginFromWhoIssuedIt(string Issuer, string Type, string State, string Origen, bool Cancelled)
        {
            DataTable Table = CLS_SATBot.FormatTable();
            Table.Rows.Add(Guid.NewGuid().ToString(), Issuer, "", "EMP010101AAA", "", Day, Day, "", 10m, Type, "", State);
            // The origin depends on who issued the CFDI. When the company issued it, it is
            // Clientes, or Recibos de Nómina for payroll; otherwise it is Proveedores. The year is
            // taken from Day.
            CLS_gMaestraInfo Info = CLS_SATBot.GetgMaestraInfoFromData(new CLS_gMaestraInfo(), Table.Rows[0], null, new CLS_CompaniaInfo { Rfc = "EMP010101AAA" });
            Assert.Equal(Origen, Info.Origen);
            Assert.Equal(Cancelled, Info.Cancelado);
            Assert.Equal(2024, Info.Año);
        }

        [Fact]
        public void SignInWithoutThePortalEndsWithItsReason()
        {
            // A 2-second load timeout and a single attempt keep the dialog that closes by itself
            // well under 20 seconds.
            using (xANC100013 Login = new xANC100013 { LoadTimeout = 2, AttemptLogin = 1 })
            {
                DateTime Start = DateTime.Now;
                Login.ShowDialog();
                Assert.True((DateTime.Now - Start).TotalSeconds < 20);
                Assert.Null(Login.WebBrowserSAT);
                Assert.StartsWith("No se pudo cargar el portal del SAT", Login.ErrorMessage);
            }
        }
    }
}
