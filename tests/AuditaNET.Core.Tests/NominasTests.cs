using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// Payroll lists (CLS_Nominas_DAL / CLS_Nominas_BAL): a row of the SAT master book mapped to
    /// the list entry, and the name of an exported XML.
    /// </summary>
    public class NominasTests
    {
        /// <summary>
        /// Builds one row with every master-book column except those named in without, so a test
        /// can drop a column the mapper requires.
        /// </summary>
        private static DataRow PayrollRow(params string[] without)
        {
            var f = new CLS_gMaestraInfo.FieldNames();
            string[] columns = { f.FechaTimbrado, f.Folio, f.ID, f.Origen, f.RazonSocialEmisor, f.RazonSocialReceptor, f.RFCEmisor, f.RFCReceptor, f.Serie,
                f.Subtotal, f.Total, f.uuid, f.IdPDF, f.TipoComprobante, f.AgrupacionId, f.Año, f.Mes, f.Cancelado, f.Moneda, f.TipoDeCambio, f.Informacion,
                f.IsValid, f.ClaveNomina, f.TipoNomina, f.FechaPago, f.PolizaGenerada, f.FechaGeneracionPoliza, f.FechaFacturacion, f.CanceladoContabilizado,
                f.ISHPorcentaje, f.ISHImporte, f.VersionCFDI, f.FormaDePago, f.MetodoDePago, f.MontoPago };
            var table = new DataTable();
            foreach (string column in columns)
            {
                // Columns are typed object so each one takes the value Set gives it as is, for
                // example decimal 10500.5 or the string "10500.50".
                if (Array.IndexOf(without, column) < 0) table.Columns.Add(column, typeof(object));
            }
            DataRow row = table.NewRow();
            // Every column starts as DBNull, so the fields this row never sets, such as Serie,
            // reach the entity as null.
            foreach (DataColumn column in table.Columns) row[column] = DBNull.Value;
            // Set skips a column that was left out, so the same values below work whatever without
            // holds.
            void Set(string column, object value) { if (table.Columns.Contains(column)) row[column] = value; }
            Set(f.ID, 7); Set(f.uuid, "6F0E1B2A-0000-4000-8000-000000000001"); Set(f.Origen, "Recibos de Nómina"); Set(f.Cancelado, "Vigente");
            Set(f.Total, 10500.5m); Set(f.MontoPago, "10500.50"); Set(f.FechaPago, new DateTime(2024, 1, 15)); Set(f.IsValid, true);
            table.Rows.Add(row);
            return row;
        }

        [Fact]
        public void PayrollRow_IsMappedWithItsStatusLabel()
        {
            CLS_gMaestraEspecialNominaInfo nomina = new CLS_Nominas_DAL().GetEntityObjects(PayrollRow(), new CLS_gMaestraInfo.FieldNames());

            Assert.Equal(7, nomina.ID);
            Assert.Equal("Vigente", nomina.Cancelado);
            // Total comes back as 10500.5, a double; MontoPago comes back as 10500.50m, read from
            // the text "10500.50".
            Assert.Equal(10500.5, nomina.Total);
            Assert.Equal(10500.50m, nomina.MontoPago);
            Assert.Equal(new DateTime(2024, 1, 15), nomina.FechaPago);
            Assert.True(nomina.IsValid);
            Assert.Null(nomina.Serie);
            Assert.Null(nomina.Observaciones1);
        }

        [Fact]
        public void PayrollRow_WithoutARequiredColumn_FailsNamingIt()
        {
            // Only TipoNomina is left out, and the thrown message has to name it.
            var error = Assert.Throws<Exception>(() => new CLS_Nominas_DAL().GetEntityObjects(PayrollRow("TipoNomina"), new CLS_gMaestraInfo.FieldNames()));
            Assert.Contains("TipoNomina", error.Message);
        }

        // Without a name template, or without the master book to fill it from, the XML is named after its UUID.
        [Theory]
        [InlineData("")]
        [InlineData("[SERIE]-[FOLIO]")]
        public void ExportedXmlName_FallsBackToTheUuid(string template)
        {
            // Only ID and uuid are set, so a template has nothing to fill its fields from.
            var nomina = new CLS_gMaestraEspecialNominaInfo { ID = 7, uuid = "6F0E1B2A-0000-4000-8000-000000000001" };
            Assert.Equal(nomina.uuid, new CLS_Nominas_BAL().GetMaestraOutputFileName(nomina, template));
        }
    }
}
