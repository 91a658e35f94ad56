using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using ClosedXML.Excel;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CatalogosCFDI;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// The SAT's UsoCFDI catalogue workbook (CLS_CFDIUsoCfdiDAL): downloaded from the catalogue
    /// folder of the settings (127.0.0.1:18722 in app.config), or the copy built into the assembly.
    /// </summary>
    public class CatalogosCFDITests
    {
        /// <summary>
        /// This must match the catalogue folder in app.config, and an HttpListener prefix must end
        /// with "/".
        /// </summary>
        private const string CatalogueFolder = "http://127.0.0.1:18722/catalogosSAT/";

        [Fact]
        public void UsoCfdi_DownloadFails_BuiltInSatCatalogueIsRead()
        {
            // Nothing listens at the catalogue folder in this test, so the download fails and the
            // built-in copy is read: 24 rows, G01 first and CN01 last.
            DataTable table = new CLS_CFDIUsoCfdiDAL().GetSimpleHelpTableFromExcelFile();

            Assert.Equal(24, table.Rows.Count);
            Assert.Equal(new object[] { "G01", "Adquisición de mercancías.", "Sí", "Sí", "601, 603, 606, 612, 620, 621, 622, 623, 624, 625, 626" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "CN01", "Nómina", "Sí", "No", "605" }, table.Rows[23].ItemArray);
        }

        [Fact]
        public void UsoCfdi_DownloadedWorkbookIsRead()
        {
            byte[] workbook;
            using (var book = new XLWorkbook())
            using (var stream = new MemoryStream())
            {
                var sheet = book.Worksheets.Add("c_UsoCFDI");
                sheet.Cell(1, 1).Value = "c_UsoCFDI";
                sheet.Cell(1, 5).Value = "Régimen Fiscal Receptor";
                sheet.Cell(2, 1).Value = "G03";
                sheet.Cell(2, 2).Value = "Gastos en general.";
                sheet.Cell(2, 3).Value = "Sí";
                sheet.Cell(2, 4).Value = "Sí";
                // SetValue keeps "601, 626" as text, so the reader gets the list as written.
                sheet.Cell(2, 5).SetValue("601, 626");
                book.SaveAs(stream);
                workbook = stream.ToArray();
            }
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(CatalogueFolder);
                listener.Start();
                // Serves exactly one request, then the thread ends.
                var serve = new Thread(() =>
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        // Only a path ending in the UsoCFDI4_0.xlsx file name gets 200, and any
                        // other path gets 404.
                        context.Response.StatusCode = context.Request.Url.AbsolutePath.EndsWith("/UsoCFDI4_0.xlsx") ? 200 : 404;
                        context.Response.OutputStream.Write(workbook, 0, workbook.Length);
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        // No request came before the listener closed: the assertion below reports it
                        // (an exception left on this thread would end the whole test run).
                    }
                }) { IsBackground = true };
                serve.Start();

                DataTable table = new CLS_CFDIUsoCfdiDAL().GetSimpleHelpTableFromExcelFile();

                // The join is bounded so a reader that never requests cannot hang the run.
                serve.Join(TimeSpan.FromSeconds(10));
                // The header row is skipped, leaving one data row.
                Assert.Equal(new object[] { "G03", "Gastos en general.", "Sí", "Sí", "601, 626" }, Assert.Single(table.Rows.Cast<DataRow>()).ItemArray);
            }
        }
    }
}
