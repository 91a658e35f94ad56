using System;
using System.Data;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Funciones;
using Xunit;

namespace AuditaNET.Core.Tests
{
    public class CLS_FuncionesTests
    {
        [Fact]
        public void ExportExcelXlsx_WritesTheTableAsNumbersWhereTheyParse()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Codigo", typeof(string));
            dt.Columns.Add("Nombre", typeof(string));
            dt.Columns.Add("Importe", typeof(decimal));
            // "00123" sits in a string column but comes back as the number 123, losing its zeros,
            // while "X-9" does not parse and stays text.
            dt.Rows.Add("00123", "Cliente A", 10.5m);
            dt.Rows.Add("X-9", "Cliente B", 2m);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            new CLS_Funciones().ExportExcelXlsx(dt, file, "SS-VENTAS");

            using (XLWorkbook book = new XLWorkbook(file))
            {
                IXLWorksheet sheet = book.Worksheet(1);
                Assert.Equal("SS-VENTAS", sheet.Name);
                Assert.Equal("Nombre", sheet.Cell(1, 2).GetString());
                Assert.Equal(123d, sheet.Cell(2, 1).GetDouble());
                Assert.Equal("X-9", sheet.Cell(3, 1).GetString());
                Assert.Equal(10.5d, sheet.Cell(2, 3).GetDouble());
                // The data is written as a single Excel table without row stripes.
                IXLTable table = sheet.Tables.Single();
                Assert.False(table.ShowRowStripes);
                Assert.Equal("Arial", sheet.Cell(3, 2).Style.Font.FontName);
            }
            File.Delete(file);
        }

        [Fact]
        public void ExportExcelXlsx_InvalidSheetName_Throws()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("A");
            dt.Rows.Add("1");

            // "/" is not allowed in a sheet name. The failure comes back as a plain Exception,
            // since Throws needs the exact type, with the method name as a prefix.
            Exception ex = Assert.Throws<Exception>(() => new CLS_Funciones().ExportExcelXlsx(dt, Path.Combine(Path.GetTempPath(), "x.xlsx"), "A/B"));
            Assert.StartsWith("ExportExcelXlsx: ", ex.Message);
        }

        [Fact]
        public void ProjectsSys_PlainFile_GivesAConnectionPerProject()
        {
            // The reader looks for Projects.sys in the base directory, so the test writes it there
            // and deletes it in finally, where other tests cannot meet it.
            string sys = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Projects.sys");
            // The semicolon in the first password checks that the connection string quotes it and
            // the builder reads it back whole.
            File.WriteAllText(sys, "<projects>" +
                "<project><ProjectId>1</ProjectId><ProjectName>EMPRESA A</ProjectName><EbookServer>127.0.0.1</EbookServer><EbookUser>sa</EbookUser><EbookPassword>p;w</EbookPassword><EbookDatabase>EBOOK_A</EbookDatabase></project>" +
                "<project><ProjectId>2</ProjectId><ProjectName>EMPRESA B</ProjectName><EbookServer>127.0.0.1</EbookServer><EbookUser>sa</EbookUser><EbookPassword>pw</EbookPassword><EbookDatabase>EBOOK_B</EbookDatabase></project>" +
                "</projects>");
            try
            {
                Assert.True(CLS_Funciones.EsMultiEmpresaByProjectsSys());
                DataTable projects = CLS_Funciones.GetProjectsEBookInfoByProjectSys();

                // Projects keep file order under an upper-case PROJECTID column.
                Assert.Equal(new[] { "1", "2" }, projects.Rows.Cast<DataRow>().Select(r => r["PROJECTID"].ToString()));
                var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(projects.Rows[0]["ConnectionString"].ToString());
                Assert.Equal("EBOOK_A", builder.InitialCatalog);
                Assert.Equal("p;w", builder.Password);
                // Password* fields are absent from this file: the reader fails on the missing column.
                Assert.ThrowsAny<Exception>(() => CLS_Funciones.GetProjectsPasswordInfoByProjectSys());
            }
            finally
            {
                File.Delete(sys);
            }
        }

        [Fact]
        public void DimStringSAT_IsUndoneWhateverTheDay()
        {
            var funciones = new CLS_Funciones();
            // Three filler characters (a Wednesday): no smaller count leaves a Base64 length, so the undo is unambiguous.
            string dimmed = funciones.GetDimSAT("RFC=AAA010101AAA&año=2024", 2, 3);

            // Text that cannot be undone gives an empty result instead of an exception.
            Assert.Equal("RFC=AAA010101AAA&año=2024", funciones.GetUnDimStringSAT(dimmed));
            Assert.Equal("", funciones.GetUnDimStringSAT("%%%"));
        }
    }
}
