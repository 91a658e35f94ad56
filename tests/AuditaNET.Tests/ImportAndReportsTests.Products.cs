using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Xunit;

namespace AuditaNET.Tests
{
    /// <summary>
    /// AuditaNET.exe's product reports over Guardata's books on the same install and imports.
    /// </summary>
    public partial class ImportAndReportsTests
    {
        /// <summary>
        /// The products sold and bought 80-20 (ANAX, ANAY) and the products by month (ANBB) of
        /// 2024: the lines of the invoice GAB imported (Clientes) and of the one GIM imported
        /// (Proveedores), each a product of 500 of March.
        /// </summary>
        [Theory]
        [InlineData("ANAX", "Cantidad", "Acumulado")]
        [InlineData("ANAY", "Cantidad", "Acumulado")]
        [InlineData("ANBB", "Marzo", "Total")]
        public void ProductReportsTotalTheInvoiceLinesOfGuardatasBooks(string Option, string Column1, string Column2)
        {
            using (Prepare())
            {
                DataTable rows = ReportRows(Option);
                Assert.True(rows != null, Option);
                string[] expected = Option == "ANBB" ? new[] { "P1|Producto uno|500|500", "|Servicio|500|500" } : new[] { "P1|Producto uno|2|100", "|Servicio|1|100" };
                Assert.Equal(expected, rows.Rows.Cast<DataRow>().Select(r => string.Join("|", r["NoIdentificacion"], r["Descripcion"],
                    Convert.ToDecimal(r[Column1]).ToString("0.##"), Convert.ToDecimal(r[Column2]).ToString("0.##"))).OrderBy(r => r, StringComparer.Ordinal));
            }
        }

        /// <summary>
        /// The import of the catalogs and taxes from the CFDI stored (CLS_UtilImport) reads a CFDI
        /// 4.0 invoice the company issued: its product (the one not keyed 01010101) and its taxes.
        /// </summary>
        [Fact]
        public void CatalogImportReadsTheProductsAndTaxesOfACfdi40()
        {
            using (Prepare())
            {
                // The books as a signed-in user has them.
                LORVAVEX.PROCNASA.GLOBAL.CONFIG.Read();
                LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
                string cfdi40 = Data("cfdi33_factura.xml").Replace("EKU9003173C9", Rfc).Replace("http://www.sat.gob.mx/cfd/3", "http://www.sat.gob.mx/cfd/4").Replace("Version=\"3.3\"", "Version=\"4.0\"");
                LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes.CLS_UtilImport import = new LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes.CLS_UtilImport { ImportProduct = true, ImportTaxes = true };
                // The tables of the books' columns the import fills (the books here lack the ones it takes out of theirs).
                foreach (KeyValuePair<string, string[]> table in new Dictionary<string, string[]> { { "dtProduct", new[] { "Clave", "Descripcion", "Medida", "ValorUnitario" } },
                    { "dtTaxesTras", new[] { "IdComprobante", "impuesto", "tipoFactor", "tasa", "importe" } }, { "dtTaxesRet", new[] { "IdComprobante", "impuesto", "importe" } } })
                {
                    DataTable book = new DataTable();
                    foreach (string column in table.Value) book.Columns.Add(column);
                    typeof(LORVAVEX.MINETRA.Satelites.AuditaNET.WinForms.Classes.CLS_UtilImport).GetField(table.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(import, book);
                }
                Assert.Equal("", import.ReadXML(cfdi40, 7));
                Assert.Equal(new[] { "Sin clasificar|Servicio" }, Field<DataTable>(import, "dtProduct").Rows.Cast<DataRow>().Select(r => r["Clave"] + "|" + r["Descripcion"]));
                Assert.Equal(new[] { "IVA|152", "IEPS|40" }, Field<DataTable>(import, "dtTaxesTras").Rows.Cast<DataRow>().Select(r => r["impuesto"] + "|" + Convert.ToDecimal(r["importe"]).ToString("0.##")));
                Assert.Equal(new[] { "ISR|45" }, Field<DataTable>(import, "dtTaxesRet").Rows.Cast<DataRow>().Select(r => r["impuesto"] + "|" + Convert.ToDecimal(r["importe"]).ToString("0.##")));
            }
        }
    }
}
