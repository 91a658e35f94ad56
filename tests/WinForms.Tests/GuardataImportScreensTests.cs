using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.WinForms.Forms;
using Xunit;

namespace WinForms.Tests
{
    /// <summary>
    /// The reading of a CFDI file that Guardata.exe's import screens (GAB, GBL, GKE, GIM, GBD, GJM)
    /// rest on.
    /// </summary>
    public class GuardataImportScreensTests
    {
        private static XmlElement Comprobante(string Xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(Xml);
            return document.DocumentElement;
        }

        private const string Cfdi = "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/3\" Version=\"3.3\">{0}</cfdi:Comprobante>";
        private const string Nomina = "<cfdi:Complemento><nomina12:Nomina xmlns:nomina12=\"http://www.sat.gob.mx/nomina12\" Version=\"1.2\"/></cfdi:Complemento>";

        /// <summary>
        /// A CFDI with a payroll complement is a payroll receipt whoever issues it; otherwise it is
        /// the company's client's when the company issues it and its supplier's when it receives it.
        /// </summary>
        [Theory]
        [InlineData(Nomina, "AAA010101AAA", "BBB010101BBB", "Recibos de Nómina")]
        [InlineData("", "EMP010101AAA", "BBB010101BBB", "Clientes")]
        [InlineData("", "AAA010101AAA", "emp010101aaa", "Proveedores")]
        public void OrigenFollowsTheCompanysPlace(string Complemento, string Emisor, string Receptor, string Origen)
        {
            Assert.Equal(Origen, CLS_IoXMLBAL.GetOrigen(Comprobante(string.Format(Cfdi, Complemento)), Emisor, Receptor, "EMP010101AAA"));
        }

        [Fact]
        public void ACfdiOfAnotherCompanyIsRefused()
        {
            Exception error = Assert.Throws<Exception>(() => CLS_IoXMLBAL.GetOrigen(Comprobante(string.Format(Cfdi, "")), "AAA010101AAA", "BBB010101BBB", "EMP010101AAA"));
            Assert.Contains("EMP010101AAA", error.Message);
        }

        /// <summary>
        /// A file that is no CFDI gets a row that cannot be imported, saying why, and is copied to
        /// the error folder (moved only when asked).
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AFileThatIsNoCfdiGoesToTheErrorFolder(bool Move)
        {
            string folder = Path.Combine(Path.GetTempPath(), "gexe006_" + Guid.NewGuid().ToString("N"));
            string errors = Path.Combine(folder, "Errores");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "factura.xml");
            File.WriteAllText(file, "<Factura/>");
            try
            {
                DataTable table = CLS_IoXMLBAL.CreateValidatedFilesTable();
                CLS_BitacoraInfo bitacora = null;
                DataRow row = new CLS_IoXMLBAL().GetXmlFileInfo("", file, errors, table, ref bitacora, Move);
                Assert.Same(table, row.Table);
                Assert.Equal(0, row["IsValid"]);
                Assert.Equal("El archivo no es un comprobante fiscal.", row["ResultMessage"]);
                Assert.Equal("El archivo no es un comprobante fiscal.", bitacora.Message);
                Assert.True(File.Exists(Path.Combine(errors, "factura.xml")));
                Assert.Equal(!Move, File.Exists(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
