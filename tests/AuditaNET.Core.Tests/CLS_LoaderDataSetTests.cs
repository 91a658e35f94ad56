using System;
using System.Data;
using System.IO;
using System.Linq;
using CFDLib.Entities.Complementos.Nomina12;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// The payroll 1.2 complement read from a small XML file, and the CFDI types as the loader names them.
    /// </summary>
    public class CLS_LoaderDataSetTests
    {
        /// <summary>
        /// GLOBAL.gUsuario is static and shared by all tests in the process, so each class sets the
        /// user it expects.
        /// </summary>
        public CLS_LoaderDataSetTests()
        {
            GLOBAL.gUsuario = new CLS_USUARIO { Login = "TEST" };
        }

        /// <summary>
        /// Shared with ImportComprobanteTests. The files are read from Data under the output
        /// folder.
        /// </summary>
        internal static string Xml(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));
        }

        [Fact]
        public void Nomina12_IsReadIntoTheEntity()
        {
            string xml = Xml("nomina12.xml");
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(xml));
            var loader = new CLS_LoaderDataSet();

            // The loader takes the same XML twice: once as a DataSet and once as the deserialized
            // Comprobante.
            NominaEntity nomina = loader.CreateNomina12Object3_3(ds, CFDlibSerializer.Entities.Cfd33.Comprobante.Deserialize(xml));

            Assert.Equal(10000m, nomina.TotalPercepciones);
            Assert.Equal(new DateTime(2024, 1, 15), nomina.FechaPago);
            Assert.Equal("ISR", nomina.Deducciones.Deducciones[0].Concepto);
            Assert.Equal("15", nomina.Receptor.NumEmpleado);
            // Seniority is kept as the ISO 8601 duration text given, 202 weeks, without
            // conversion.
            Assert.Equal("P202W", nomina.Receptor.Antigüedad);
            Assert.Equal(2, nomina.Percepciones.Percepciones.Count);
            Assert.Equal(4, nomina.Percepciones.Percepciones[1].HorasExtra[0].HorasExtra);
        }

        [Fact]
        public void Nomina12_EachOtherPaymentKeepsItsOwnSubsidy()
        {
            // DataSet.ReadXml puts both SubsidioAlEmpleo elements into one table, so each must be
            // tied back to its own OtroPago (100 and 200, not one value twice).
            string xml = Xml("nomina12.xml").Replace("</nomina12:Nomina>", "<nomina12:OtrosPagos>"
                + "<nomina12:OtroPago TipoOtroPago=\"002\" Clave=\"002\" Concepto=\"Subsidio\" Importe=\"100.00\"><nomina12:SubsidioAlEmpleo SubsidioCausado=\"100.00\" /></nomina12:OtroPago>"
                + "<nomina12:OtroPago TipoOtroPago=\"002\" Clave=\"002\" Concepto=\"Subsidio\" Importe=\"200.00\"><nomina12:SubsidioAlEmpleo SubsidioCausado=\"200.00\" /></nomina12:OtroPago>"
                + "</nomina12:OtrosPagos></nomina12:Nomina>");
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(xml));

            NominaEntity nomina = new CLS_LoaderDataSet().CreateNomina12Object3_3(ds, CFDlibSerializer.Entities.Cfd33.Comprobante.Deserialize(xml));

            Assert.Equal(new[] { 100m, 200m }, nomina.OtrosPagos.Select(x => x.SubsidioAlEmpleo.SubsidioCausado));
        }

        /// <summary>
        /// The type letter is matched in any case ("p" gives pago), "N" gives egreso, and an
        /// unknown letter comes back in lower case.
        /// </summary>
        [Theory]
        [InlineData("p", "pago")]
        [InlineData("I", "ingreso")]
        [InlineData("N", "egreso")]
        [InlineData("X", "x")]
        public void GetTipoComprobante(string tipo, string expected)
        {
            Assert.Equal(expected, new CLS_LoaderDataSet().GetTipoComprobante(tipo));
        }
    }
}
