using System;
using System.Data;
using System.IO;
using CFDLib.Entities.Complementos.Nomina12;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// CFDI complements (payroll 1.2, payments 1.0, foreign trade 1.1, addenda) loaded from small XML files into the dataset.
    /// </summary>
    public class CLS_LoaderDataSetTests
    {
        public CLS_LoaderDataSetTests()
        {
            GLOBAL.gUsuario = new CLS_USUARIO { Login = "TEST" };
        }

        internal static string Xml(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));
        }

        [Fact]
        public void Nomina12_IsReadIntoTheEntityAndKeysTheMasterRow()
        {
            string xml = Xml("nomina12.xml");
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(xml));
            var loader = new CLS_LoaderDataSet();

            NominaEntity nomina = loader.CreateNomina12Object3_3(ds, CFDlibSerializer.Entities.Cfd33.Comprobante.Deserialize(xml));

            Assert.Equal(10000m, nomina.TotalPercepciones);
            Assert.Equal(new DateTime(2024, 1, 15), nomina.FechaPago);
            Assert.Equal("ISR", nomina.Deducciones.Deducciones[0].Concepto);
            Assert.Equal("15", nomina.Receptor.NumEmpleado);
            Assert.Equal("P202W", nomina.Receptor.Antigüedad);
            Assert.Equal(2, nomina.Percepciones.Percepciones.Count);
            Assert.Equal(4, nomina.Percepciones.Percepciones[1].HorasExtra[0].HorasExtra);

            loader.LoadComprobante(xml);
            DataRow maestra = loader.Data.Tables["gMaestra"].Rows[0];
            Assert.Equal("egreso", maestra["TipoComprobante"]);
            Assert.Equal("PEPJ800101AB1152024010120240115AAAAAAAA111122223333444444444444O", maestra["ClaveNomina"]);
            Assert.Equal("Enero", maestra["Mes"]);
        }

        [Fact]
        public void Nomina12_DeduccionesWithoutDeduccion_Throws()
        {
            string xml = Xml("nomina12.xml").Replace("<nomina12:Deduccion TipoDeduccion=\"002\" Clave=\"002\" Concepto=\"ISR\" Importe=\"1500.00\" />", "");

            Exception ex = Assert.Throws<Exception>(() => new CLS_LoaderDataSet().LoadComprobante(xml));
            Assert.StartsWith("Este archivo no tiene nodo deduccion.", ex.Message);
        }

        [Fact]
        public void Pagos10_SecondPaymentBecomesItsOwnDocument()
        {
            var loader = new CLS_LoaderDataSet();
            loader.LoadComprobante(Xml("pagos10.xml"));
            DataTable maestra = loader.Data.Tables["gMaestra"];
            DataTable pagos = loader.Data.Tables["ComplementosPagosPago"];
            DataTable doctos = loader.Data.Tables["ComplementosPagosDoctoRelacionado"];
            DataTable traslados = loader.Data.Tables["ComplementosPagosTraslado"];

            Assert.Equal(2, maestra.Rows.Count);
            Assert.Equal(new DateTime(2024, 2, 9, 12, 0, 0), maestra.Rows[0]["FechaPago"]);
            Assert.Equal(1160m, maestra.Rows[0]["MontoPago"]);
            Assert.Equal("BBBBBBBB-1111-2222-3333-444444444444-1", maestra.Rows[1]["UUID"]);
            Assert.Equal("Marzo", maestra.Rows[1]["Mes"]);
            Assert.Equal(new object[] { 1, 2 }, new object[] { pagos.Rows[0]["OperacionId"], pagos.Rows[1]["OperacionId"] });
            Assert.Equal(2, doctos.Rows.Count);
            Assert.Equal("cccccccc-1111-2222-3333-444444444444", doctos.Rows[0]["IdDocumento"]);
            Assert.Equal(1, traslados.Rows.Count);
            Assert.Equal("IVA", traslados.Rows[0]["Impuesto"]);
            Assert.Equal(160m, traslados.Rows[0]["Importe"]);
        }

        [Fact]
        public void ComercioExterior11_AndAddendaNumOrden()
        {
            var loader = new CLS_LoaderDataSet();
            loader.LoadComprobante(Xml("cce11.xml"));
            DataRow cce = loader.Data.Tables["ComercioExterior"].Rows[0];
            DataRow mercancia = loader.Data.Tables["ComercioExteriorMercancia"].Rows[0];
            DataRow addenda = loader.Data.Tables["AddendaNumOrden"].Rows[0];

            Assert.Equal("FOB", cce["Incoterm"]);
            Assert.Equal(1000m, cce["TotalUSD"]);
            Assert.Equal("MAIN ST", cce["ReceptorCalle"]);
            Assert.Equal("123456789", cce["ReceptorNumRegIdTrib"]);
            Assert.Equal(500m, mercancia["ValorUnitarioAduana"]);
            Assert.Equal("ACME", loader.Data.Tables["MercanciaDescripcionEspecifica"].Rows[0]["Marca"]);
            Assert.Equal("OC-4471", addenda["numOrden"]);
            Assert.Equal("DDDDDDDD-1111-2222-3333-444444444444", addenda["UUID"]);
        }

        [Theory]
        [InlineData("p", "pago")]
        [InlineData("I", "ingreso")]
        [InlineData("N", "egreso")]
        [InlineData("X", "x")]
        public void GetTipoComprobante(string tipo, string expected)
        {
            Assert.Equal(expected, new CLS_LoaderDataSet().GetTipoComprobante(tipo));
        }

        [Theory]
        [InlineData("<tfd:TimbreFiscalDigital", "<tfd:Otro", "timbre fiscal")]
        [InlineData("Version=\"3.3\" Serie", "Version=\"4.0\" Serie", "no soportada")]
        public void LoadComprobante_Rejects(string find, string replace, string message)
        {
            string xml = Xml("cce11.xml").Replace(find, replace);

            Exception ex = Assert.Throws<Exception>(() => new CLS_LoaderDataSet().LoadComprobante(xml));
            Assert.Contains(message, ex.Message);
        }
    }
}
