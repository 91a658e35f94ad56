using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.Classes;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Oracle.ManagedDataAccess.Client;
using Xunit;
using Cfd32 = CFDlibSerializer.Entities.Cfd32;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;

namespace AuditaNET.Core.Tests
{
    /// <summary>
    /// Import of CFDI into AuditaNET's books (CLS_gMaestraSAT_BAL): the reading and checking of
    /// the file, the rows built for the books, and the report scripts; the database steps themselves
    /// need SQL Server.
    /// </summary>
    public class ImportComprobanteTests
    {
        /// <summary>
        /// This RFC is the issuer of pagos10.xml (origin Clientes) and of nomina12.xml.
        /// </summary>
        private static readonly CLS_CompaniaInfo Empresa = new CLS_CompaniaInfo { Rfc = "AAA010101AAA" };

        public ImportComprobanteTests()
        {
            GLOBAL.gUsuario = new CLS_USUARIO { Login = "TEST", Iniciales = "TST" };
        }

        /// <summary>
        /// Each call writes a new temporary copy named by a Guid, with one optional text
        /// replacement.
        /// </summary>
        private static FileInfo Archivo(string Name, string Find = "", string Replace = "")
        {
            string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".xml");
            string Xml = CLS_LoaderDataSetTests.Xml(Name);
            File.WriteAllText(Path, Find.Length == 0 ? Xml : Xml.Replace(Find, Replace));
            return new FileInfo(Path);
        }

        /// <summary>
        /// NUM_DOC and CVE_BLOQ (int) are added to every table. A plain name is a string, ":int"
        /// gives int, and any other suffix gives decimal.
        /// </summary>
        private static DataTable Tabla(params string[] Columns)
        {
            DataTable Table = new DataTable();
            foreach (string Column in Columns.Concat(new[] { "NUM_DOC:int", "CVE_BLOQ:int" }))
            {
                string[] Parts = Column.Split(':');
                Table.Columns.Add(Parts[0], Parts.Length == 1 ? typeof(string) : Parts[1] == "int" ? typeof(int) : typeof(decimal));
            }
            return Table;
        }

        /// <summary>
        /// A one-column row that the import writes its message into, where DBNull means no message.
        /// </summary>
        private static DataRow Resultado()
        {
            DataTable Table = new DataTable();
            Table.Columns.Add("Resultado", typeof(string));
            return Table.Rows.Add();
        }

        [Fact]
        public void ImportComprobante2_BuildsTheRowsOfTheBooksOfAPaymentCfdi()
        {
            var info = new CLS_gMaestraInfo();
            var bitacora = new CLS_BitacoraInfo();
            DataRow row = Resultado();
            DataTable maestra = Tabla("UUIDSAT", "OrigenSAT", "TipoComprobanteSAT", "MesSAT", "TotalSAT:decimal"), encabezado = Tabla("IdgMaestraSAT:int", "UUIDSAT"),
                detalle = Tabla("CONT_DET:int", "DescripcionSAT"), traslados = Tabla("IdComprobante:int", "impuesto"), retenciones = Tabla("IdComprobante:int"),
                pagos = Tabla("OperacionIdSAT:int", "MontoSAT:decimal"), documentos = Tabla("OperacionIdSAT:int", "ImpPagadoSAT:decimal"),
                impuestos = Tabla("OperacionIdSAT:int", "TotalImpuestosTrasladadosSAT:decimal"), pagoTraslados = Tabla("OperacionIdSAT:int", "ImpuestoPSAT", "ImportePSAT:decimal"),
                pagoRetenciones = Tabla("OperacionIdSAT:int"), recibos = Tabla("ClaveNominaSAT");
            // The import advances these counters by ref from 1. Two payments and two documents
            // leave 3 each, one payment transfer leaves 2, and no payment retention leaves 1.
            int idimptras = 1, idimpret = 1, idpago = 1, idpagodoc = 1, idpagoimp = 1, idpagoimpret = 1, idpagoimptras = 1, idrecibo = 1;

            new CLS_gMaestraSAT_BAL().ImportComprobante2(ref info, ref bitacora, Empresa, Archivo("pagos10.xml"), row, ref maestra, ref encabezado, ref detalle,
                ref traslados, ref retenciones, ref pagos, ref documentos, ref impuestos, ref pagoTraslados, ref pagoRetenciones, ref recibos, 1, 1,
                ref idimptras, ref idimpret, ref idpago, ref idpagodoc, ref idpagoimp, ref idpagoimpret, ref idpagoimptras, ref idrecibo);

            Assert.Equal(DBNull.Value, row["Resultado"]);
            DataRow m = maestra.Rows.Cast<DataRow>().Single();
            // The month is stored as its Spanish name, and CVE_BLOQ starts at 0.
            Assert.Equal(new object[] { 1, 0, "BBBBBBBB-1111-2222-3333-444444444444", "Clientes", "pago", "Marzo" },
                new[] { m["NUM_DOC"], m["CVE_BLOQ"], m["UUIDSAT"], m["OrigenSAT"], m["TipoComprobanteSAT"], m["MesSAT"] });
            Assert.Equal(1, encabezado.Rows[0]["IdgMaestraSAT"]);
            // The payments are numbered 1 and 2, and both belong to operation 1.
            Assert.Equal(new object[] { 1, 2 }, pagos.Rows.Cast<DataRow>().Select(r => r["NUM_DOC"]).ToArray());
            Assert.All(pagos.Rows.Cast<DataRow>(), r => Assert.Equal(1, r["OperacionIdSAT"]));
            Assert.Equal(new object[] { 1, 2 }, documentos.Rows.Cast<DataRow>().Select(r => r["OperacionIdSAT"]).ToArray());
            Assert.Equal(1, impuestos.Rows[0]["OperacionIdSAT"]);
            Assert.Equal(160m, pagoTraslados.Rows[0]["ImportePSAT"]);
            Assert.Equal(new[] { 3, 3, 2, 1 }, new[] { idpago, idpagodoc, idpagoimptras, idpagoimpret });
            Assert.Equal(0, recibos.Rows.Count);
        }

        [Fact]
        public void ImportComprobante_ReadsTheCfdiAndReportsTheDatabaseStepThatFails()
        {
            var info = new CLS_gMaestraInfo();
            var bitacora = new CLS_BitacoraInfo();
            DataRow row = Resultado();

            // This returns true even though the database step fails without SQL Server, and that
            // failure's message lands in Resultado.
            Assert.True(new CLS_gMaestraSAT_BAL().ImportComprobante(ref info, ref bitacora, Empresa, Archivo("pagos10.xml"), row));

            Assert.Equal("BBBBBBBB-1111-2222-3333-444444444444", info.uuid);
            Assert.Equal("Clientes", bitacora.Origen);
            Assert.StartsWith("<?xml", info.XML);
            Assert.False(string.IsNullOrEmpty(row["Resultado"] as string));
        }

        /// <summary>
        /// Each replacement breaks one condition: version 4.0, no stamp, an RFC that is not the
        /// company's, and XML that is not well formed.
        /// </summary>
        [Theory]
        [InlineData("", "", true)]
        [InlineData("Version=\"3.3\"", "Version=\"4.0\"", false)]
        [InlineData("<tfd:TimbreFiscalDigital", "<tfd:Otro", false)]
        [InlineData("Rfc=\"AAA010101AAA\"", "Rfc=\"CCC010101CCC\"", false)]
        [InlineData("<cfdi:Conceptos>", "<cfdi:Conceptos", false)]
        public void IsValid_TakesOnlyStampedCfdi32Or33OfTheCompany(string Find, string Replace, bool Expected)
        {
            Assert.Equal(Expected, new CLS_IoXML_BAL { FacturakInfo = Empresa }.IsValid(Archivo("pagos10.xml", Find, Replace).FullName));
        }

        [Theory]
        [InlineData("pagos10.xml", "AAA010101AAA", "Clientes")]
        [InlineData("pagos10.xml", "BBB010101BBB", "Proveedores")]
        [InlineData("nomina12.xml", "AAA010101AAA", "Recibos de Nómina")]
        [InlineData("nomina12.xml", "PEPJ800101AB1", null)]
        [InlineData("pagos10.xml", "ZZZ010101ZZZ", null)]
        public void GetXMLInfo3_3_OriginFollowsTheCompanyRfc(string Name, string Rfc, string Origen)
        {
            FileInfo File = Archivo(Name);
            var io = new CLS_IoXML_BAL { FacturakInfo = new CLS_CompaniaInfo { Rfc = Rfc } };
            // IsValid is called for the state it leaves on io, not for its result.
            io.IsValid(File.FullName);
            Func<CLS_gMaestraInfo> Read = () => io.GetXMLInfo3_3(new CLS_gMaestraInfo(), cfdv3_3.Comprobante.LoadFromFile(File.FullName), new CLS_BitacoraInfo());

            // An RFC on neither side is rejected with "no pertenece", and so is the payroll
            // receiver: payroll is taken only on the issuer side.
            if (Origen == null)
                Assert.Contains("no pertenece", Assert.Throws<Exception>(() => Read()).Message);
            else
                Assert.Equal(Origen, Read().Origen);
        }

        [Fact]
        public void PayrollCfdi_FillsPaymentDataAndOneReceiptRowPerMovement()
        {
            FileInfo File = Archivo("nomina12.xml");
            var io = new CLS_IoXML_BAL { FacturakInfo = Empresa };
            Assert.True(io.IsValid(File.FullName));
            // A null bitacora is accepted by this call.
            CLS_gMaestraInfo info = io.GetXMLInfo3_3(new CLS_gMaestraInfo(), cfdv3_3.Comprobante.LoadFromFile(File.FullName), null);
            Cfd32.Comprobante comprobante = Cfd32.Comprobante.Deserialize(System.IO.File.ReadAllText(File.FullName));

            // Reads the DataSet that IsValid left on io.
            new CLS_ReciboSAT_BAL().FillgMaestraObjectWithRecibo12(ref info, comprobante, io.ActualDataSet);
            List<Dictionary<string, string>> recibos = CLS_ReciboSAT_BAL.GetRecibos(comprobante, comprobante.Complemento.Any.First(x => x.LocalName == "Nomina"));

            Assert.Equal(new DateTime(2024, 1, 15), info.FechaPago);
            Assert.Equal("04", info.PeriodicidadPago);
            // One receipt row per perception or deduction, each repeating the employee data.
            Assert.Equal(new[] { "Percepcion", "Percepcion", "Deduccion" }, recibos.Select(r => r["TipoMovimientoSAT"]));
            Assert.All(recibos, r => Assert.Equal(new[] { "15", "B5510768108", "P202W" }, new[] { r["NumEmpleadoSAT"], r["RegistroPatronalSAT"], r["AntiguedadSAT"] }));
            Assert.Equal("4", recibos[1]["HorasExtraSAT"]);
            Assert.Equal("1500.00", recibos[2]["DeduccionImporteSAT"]);
        }

        [Fact]
        public void Taxes_FederalAndLocalTransfersAreKeptAndTheLodgingTaxIsRead()
        {
            // Adds a federal VAT transfer of 16.00 and a local ISH transfer of 3.00 at 3.00
            // percent.
            FileInfo File = Archivo("pagos10.xml", "  <cfdi:Complemento>\n", "  <cfdi:Impuestos TotalImpuestosTrasladados=\"16.00\"><cfdi:Traslados>" +
                "<cfdi:Traslado Impuesto=\"002\" TipoFactor=\"Tasa\" TasaOCuota=\"0.160000\" Importe=\"16.00\" /></cfdi:Traslados></cfdi:Impuestos>\n  <cfdi:Complemento>\n" +
                "    <implocal:ImpuestosLocales xmlns:implocal=\"http://www.sat.gob.mx/implocal\" version=\"1.0\" TotaldeRetenciones=\"0\" TotaldeTraslados=\"3.00\">" +
                "<implocal:TrasladosLocales ImpLocTrasladado=\"ISH\" TasadeTraslado=\"3.00\" Importe=\"3.00\" /></implocal:ImpuestosLocales>\n");
            var io = new CLS_IoXML_BAL { FacturakInfo = Empresa };
            Assert.True(io.IsValid(File.FullName));
            cfdv3_3.Comprobante comprobante = cfdv3_3.Comprobante.LoadFromFile(File.FullName);

            CLS_gMaestraInfo info = io.GetXMLInfo3_3(new CLS_gMaestraInfo(), comprobante, null);
            io.SetTrasladosLocales33(comprobante);
            io.SetImpuestoISH(ref info, comprobante);

            Assert.Equal(16d, info.Iva);
            // Federal tax 002 is listed as IVA with its rate as given, while the local percentage
            // becomes a fraction: 3.00 gives 0.03.
            Assert.Equal(new[] { "IVA 0.160000 16.00", "ISH 0.03 3.00" }, io.GetImpuestosTrasladados().Select(t => t.Impuesto + " " + t.Tasa + " " + t.Importe));
            // The ISH percentage stays as given (3), next to its amount.
            Assert.Equal(new[] { 3d, 3d }, new[] { info.ISHPorcentaje, info.ISHImporte });
        }

        [Fact]
        public void GetCanceladosOracle_FailsWhenFenreVikDoesNotAnswer()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            DataTable cancelados = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CLS_gMaestraSAT_DAL().GetStructureFenreVik();

            // With nothing answering on port 1521 the Oracle client throws. A schema holding a
            // semicolon is rejected earlier with a plain Exception.
            Assert.Throws<OracleException>(() => bal.GetCanceladosOracle("127.0.0.1", "TCP", "1521", "FENREVIK", "ERP", "u", "p", "'A'", cancelados, null, "CANCELADOS"));
            Assert.Throws<Exception>(() => bal.GetCanceladosOracle("127.0.0.1", "TCP", "1521", "FENREVIK", "ERP; DROP", "u", "p", "'A'", cancelados, null, "CANCELADOS"));
        }

        [Theory]
        [InlineData("Auditanet_ComprobanteConPagoLineal")]
        [InlineData("scr_ReporteFacturasResumen")]
        [InlineData("scr_ReporteFacturasDetallado")]
        [InlineData("scr_GetVentasCliente_100")]
        [InlineData("scr_GetVentasProducto_100")]
        [InlineData("scr_GetComprasProveedor_100")]
        [InlineData("scr_GetComprasProducto_100")]
        [InlineData("scr_FacturasDuplicadas")]
        [InlineData("scr_HistorialdeSolicitudesXUsuario")]
        [InlineData("scr_RecibosdeNmina")]
        [InlineData("scr_RecibosdeNominaDetallado")]
        [InlineData("scr_ReporteNomina3")]
        [InlineData("scr_RecibosDuplicados")]
        [InlineData("scr_NominasImportadas")]
        [InlineData("scr_NominasImportadasSAT")]
        [InlineData("scr_ReportePagosDetallado")]
        [InlineData("usp_AuditaNet_ObtenerComprobantesSAT")]
        [InlineData("usp_AuditaNet_ObtenerComplementosPagoSAT")]
        public void ReportScript_FilledAsItsReaderDoes_IsAStoredProcedureBody(string Name)
        {
            // The placeholders are replaced with table names the way the report reader fills them.
            string Sql = new ResourceManager("LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources", typeof(CLS_gMaestraSAT_BAL).Assembly).GetString(Name)
                .Replace("@TABLEDOCTORELACIONADO", "Docto").Replace("@TABLEPAGO", "Pago").Replace("<GMAESTRASAT>", "gMaestraSAT")
                .Replace("<GCOMPROBANTESATENC>", "gComprobanteSATEnc").Replace("<GCOMPROBANTESATDET>", "gComprobanteSATDet")
                .Replace("<GRECIBOSSAT>", "gRecibosSAT").Replace("<SATWSSOLICITUD>", "SATWSSolicitud");
            // usp_ scripts are already whole procedures, and the others are bodies wrapped into
            // CREATE PROCEDURE with these filters, where @FECHA names are dates.
            string Procedure = Name.StartsWith("usp_") ? Sql : CLS_ReportDAL.GetCreateProcedure("usp_RPT_" + Name, Sql, new[] { "@ANIO", "@MES", "@ORIGEN", "@FECHA_I", "@FECHA_F", "@FECHAINICIAL", "@FECHAFINAL" }
                .Select(f => new CLS_ReportQuestionInfo { FilterName = f, FieldType = f.StartsWith("@FECHA") ? "FECHA" : "TEXTO" }).ToList());
            // TSql130Parser with quoted identifiers on, and the parse must give no errors.
            new TSql130Parser(true).Parse(new StringReader(Procedure), out IList<ParseError> Errors);
            Assert.Empty(Errors);
        }
    }
}
