using System.Collections.Generic;
using System.Data;
using System.IO;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.PROCNASA.BusinessLayer;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// What the screens and CLS_Execute of AuditaNET.exe rest on without the database: the lists
    /// of article 69 (the RFC and id lists the screens build, the origin numbers, the mail), the
    /// employee of a payroll CFDI (CLS_UtilImport), the workbook the article 69 screens attach and
    /// the project file the project switch writes.
    /// </summary>
    public class AuditaNETCoreGapsTests
    {
        /// <summary>
        /// Quoted RFC lists lose their quotes and undo doubled quotes, id lists lose spaces and
        /// repeats (7 is kept once), and an empty list gives no values.
        /// </summary>
        [Theory]
        [InlineData("'AAA010101AAA','O''B800101XY1'", new[] { "AAA010101AAA", "O'B800101XY1" })]
        [InlineData("3,7, 12,7", new[] { "3", "7", "12" })]
        [InlineData("", new string[0])]
        public void Articulo69_ListsOfTheScreens_AreSplitIntoTheirValues(string lista, string[] valores)
        {
            Assert.Equal(valores, CLS_Articulo69DAL.SplitList(lista));
        }

        /// <summary>
        /// Origin 0, like any origin other than 1 or 2 here, gives an empty name.
        /// </summary>
        [Theory]
        [InlineData(1, "Proveedores")]
        [InlineData(2, "Clientes")]
        [InlineData(0, "")]
        public void Articulo69_OriginNumbersOfTheScreens(int origen, string nombre)
        {
            Assert.Equal(nombre, CLS_ArticuloListaBAL.OrigenName(origen));
        }

        [Fact]
        public void Articulo69_Mail_ListsEveryRfcWithItsNameEncoded()
        {
            var bal = new CLS_Articulo69B_BAL();
            DataTable lista = bal.CreateDefaultResultTableStructureArticulo69B();
            // Values go in the column order of CreateDefaultResultTableStructureArticulo69B, and
            // the name holds & and angle brackets so the test sees them HTML-encoded.
            lista.Rows.Add(1, false, "AAA010101AAA", "A&B <SA>", "Definitivo");

            string html = bal.GetPlantillaArticulo69B(lista);

            Assert.Contains("RFC encontrados: 1", html);
            Assert.Contains("<td>A&amp;B &lt;SA&gt;</td>", html);
            Assert.Contains("69-B", html);
        }

        [Fact]
        public void PayrollCfdi_GivesTheEmployeeOfItsComplement()
        {
            var cfdi = CFDlibSerializer.Entities.Cfd33.Comprobante.Deserialize(File.ReadAllText(Path.Combine("Data", "nomina12.xml")));

            var nomina = new CLS_ReciboBAL().CreateReceptorNominaObject(cfdi.Complemento.Any);

            Assert.Equal("15", nomina.Receptor.NumEmpleado);
            Assert.Equal("PEPJ800101HNLRRN09", nomina.Receptor.Curp);
            // A complement list with no payroll element gives null rather than throwing.
            Assert.Null(new CLS_ReciboBAL().CreateReceptorNominaObject(new List<System.Xml.XmlElement>()));
        }

        [Fact]
        public void Workbook_KeepsTheNameItIsGivenAndReadsBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "aexeCore_" + System.Guid.NewGuid().ToString("N") + ".xls");
            var table = new DataTable("RFCs") { Columns = { "RFC", "RazonSocial" } };
            table.Rows.Add("AAA010101AAA", "EMPRESA SA");
            try
            {
                CLS_Excel.Save2ExcelFile(table, file);

                Assert.True(File.Exists(file));
                // The saved file keeps its .xls name, and the reader is given a copy whose name
                // ends in .xlsx.
                File.Copy(file, file + "x");
                DataTable read = CLS_Excel.GetExcelDataXLSX(file + "x").Tables["RFCs"];
                Assert.Equal("EMPRESA SA", read.Rows[0]["RazonSocial"]);
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + "x");
            }
        }

        [Fact]
        public void ProjectFile_WrittenBySave_IsReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aexeCore_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The password holds XML markup characters, so the round trip covers their
                // escaping.
                var config = new CLS_Config99("Lorvavex", folder) { Server = "127.0.0.1", Username = "sa", Password = "p<&>", DbSystem = "Book", DbPass = "Pass", DbEstuder = "Estuder", ProjectCode = "7", ProjectName = "Demo" };
                config.LoadXMLSchema();
                config.Save();

                // A fresh instance on the same folder sees only what Save put on disk.
                var read = new CLS_Config99("Lorvavex", folder);
                read.Read();
                Assert.Equal("p<&>", read.Password);
                Assert.Equal("7", read.ProjectCode);
                Assert.Contains("Estuder", read.EstuderConnectionString);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
