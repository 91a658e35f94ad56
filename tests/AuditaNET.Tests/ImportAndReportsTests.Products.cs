using System;
using System.Data;
using System.Linq;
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
    }
}
