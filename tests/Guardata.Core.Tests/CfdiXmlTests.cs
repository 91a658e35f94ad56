using System;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using Cfdv33 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
using Xunit;

namespace Guardata.Core.Tests
{
    /// <summary>
    /// Reading CFDI 3.3 files (CLS_IoXMLBAL, CLS_gMaestraDAL.GetPagosG) from the samples in Data/.
    /// </summary>
    public class CfdiXmlTests
    {
        /// <summary>
        /// Samples are read from Data next to the test assembly.
        /// </summary>
        private static string Sample(string Name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", Name);
        }

        private static CLS_gComprobanteInfo ReadInvoice(string Name)
        {
            string file = Sample(Name);
            // With a null first argument, the record gets no master id.
            return new CLS_IoXMLBAL().CreategComprobanteObject3_3(null, Cfdv33.Comprobante.LoadFromFile(file), file);
        }

        [Fact]
        public void InvoiceRecordFromXmlFile()
        {
            CLS_gComprobanteInfo info = ReadInvoice("cfdi33_factura.xml");

            Assert.Equal("EKU9003173C9", info.EmisorRFC);
            Assert.Equal("Müller Público", info.ReceptorRazonSocial);
            Assert.Equal(new DateTime(2021, 3, 15, 10, 20, 30), info.InvoiceDate);
            Assert.Equal("AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE", info.UUID);
            Assert.Equal(new DateTime(2021, 3, 15, 10, 21, 0), info.FechaTimbrado);
            Assert.Equal("30001000000400002495", info.NoCertificadoSAT);
            Assert.Equal("c2VsbG9TQVQ=", info.SelloSAT);
            Assert.Equal(50, info.Descuento);
            Assert.Equal(152, info.Iva);
            Assert.Equal(1102, info.Total);
            Assert.Equal("04", info.CfdiRelacionadoTipoRelacion);
            Assert.Equal("11111111-2222-3333-4444-555555555555,66666666-7777-8888-9999-000000000000", info.CfdiRelacionadoUUID);
            // A record read from a file with no master id keeps IdgMaestra at 0.
            Assert.Equal(0, info.IdgMaestra);

            Assert.Equal(2, info.Detalle.Count);
            CLS_gComprobanteDetalleInfo first = info.Detalle[0];
            // The boxed types must match, so Cantidad and the amounts are doubles while DescuentoC
            // is a decimal.
            Assert.Equal(new object[] { "P1", 2d, 250d, 500d, 50m, "01010101" }, new object[] { first.NoIdentificacion, first.Cantidad, first.valorUnitario, first.Importe, first.DescuentoC, first.ClaveProdServ });
            Assert.Equal(new object[] { 72m, 0m, 45m, "001" }, new object[] { first.Tras_Iva, first.Tras_IEPS, first.Ret_Importe, first.Ret_Impuesto });
            // Taxes keep their order in the XML: transfer first, then retention.
            Assert.Equal(new[] { "Traslado|002|72", "Retencion|001|45" }, first.Impuesto.Select(i => string.Format("{0}|{1}|{2:0}", i.Tipo, i.Impuesto, i.Importe)));

            // A line with two transfers: IEPS and IVA each have their field, Tras_* keeps the last one.
            CLS_gComprobanteDetalleInfo second = info.Detalle[1];
            Assert.Equal(new object[] { 40m, 80m, "002", 0.16m }, new object[] { second.Tras_IEPS, second.Tras_Iva, second.Tras_Impuesto, second.Tras_TasaoCuota });
            Assert.Equal(2, second.Impuesto.Count);
            // A line with no retention leaves Ret_Impuesto null.
            Assert.Null(second.Ret_Impuesto);
        }

        [Fact]
        public void InvoiceWithoutStampFails()
        {
            // A CFDI without a stamp must fail; the exception type is not fixed.
            Assert.ThrowsAny<Exception>(() => ReadInvoice("cfdi33_sin_timbre.xml"));
        }

        [Fact]
        public void InvoiceRecordFromXmlTextKeepsMasterIdAndLeavesNoFile()
        {
            // Taken before the call so the test can show reading from text leaves no new .xml file
            // in the working folder.
            string[] before = Directory.GetFiles(Directory.GetCurrentDirectory(), "*.xml");

            CLS_gComprobanteInfo info = CLS_IoXMLBAL.CreategComprobanteObject(42, File.ReadAllText(Sample("cfdi33_factura.xml")));

            Assert.Equal(42, info.IdgMaestra);
            Assert.Equal("AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE", info.UUID);
            Assert.Equal(before, Directory.GetFiles(Directory.GetCurrentDirectory(), "*.xml"));
        }

        [Fact]
        public void InvoiceRecordFromStoredDataAppendsPlaceholderLine()
        {
            CLS_gMaestraInfo maestra = new CLS_gMaestraInfo { RFCEmisor = "EKU9003173C9", uuid = "U-1", Subtotal = 250, Total = 290 };

            // The first call builds the record, and the second appends one more line to it. Each
            // line is 1 × Subtotal (250), while Total stays 290 and Iva 0.
            CLS_gComprobanteInfo info = CLS_IoXMLBAL.CreategComprobanteObject(null, maestra, 7);
            CLS_IoXMLBAL.CreategComprobanteObject(info, maestra, 7);

            Assert.Equal(new object[] { 7, "U-1", 0d, 290d }, new object[] { info.IdgMaestra, info.UUID, info.Iva, info.Total });
            Assert.Equal(2, info.Detalle.Count);
            Assert.All(info.Detalle, d => Assert.Equal(new object[] { 1d, 250d, 250d }, new object[] { d.Cantidad, d.valorUnitario, d.Importe }));
        }

        [Fact]
        public void PaymentsFromXmlFile()
        {
            var pagos = new CLS_gMaestraDAL().GetPagosG(Sample("cfdi33_pagos.xml"));

            Assert.Equal(2, pagos.Count);
            Assert.All(pagos, p => Assert.Equal("EKU9003173C9", p.RFC));

            var first = pagos[0];
            // Payment values are kept as the text in the XML, not as numbers.
            Assert.Equal(new[] { "2021-04-01T12:00:00", "03", "1160.00", "OP-1", "0123456789" }, new[] { first.FechaPago, first.FormaDePagoP, first.Monto, first.NumOperacion, first.CtaOrdenante });
            Assert.Equal(new[] { "AAAAAAAA-BBBB-CCCC-DDDD-EEEEEEEEEEEE", "BBBBBBBB-BBBB-CCCC-DDDD-EEEEEEEEEEEE" }, first.Documentos.Select(d => d.IdDocumento));
            // Empty amounts of a document become "0".
            var second = first.Documentos[1];
            Assert.Equal(new[] { "0", "0", "100.00" }, new[] { second.TipoCambioDR, second.ImpPagado, second.ImpSaldoInsoluto });

            var last = pagos[1];
            // A payment without FormaDePagoP or Monto gets "0" for each.
            Assert.Equal(new[] { "0", "0" }, new[] { last.FormaDePagoP, last.Monto });
            Assert.Equal("CCCCCCCC-BBBB-CCCC-DDDD-EEEEEEEEEEEE", last.Documentos.Single().IdDocumento);
            var impuestos = last.Impuestos.Single();
            Assert.Equal(new[] { "10.00", "80.00" }, new[] { impuestos.TotalImpuestosRetenidos, impuestos.TotalImpuestosTrasladados });
            Assert.Equal("001|10.00", string.Join(";", impuestos.Retenciones.Select(r => r.Impuesto + "|" + r.Importe)));
            // TasaOCuota keeps its six decimals as text.
            Assert.Equal("002|Tasa|0.160000|80.00", string.Join(";", impuestos.Traslados.Select(t => t.Impuesto + "|" + t.TipoFactor + "|" + t.TasaOCuota + "|" + t.Importe)));
        }

        [Fact]
        public void PaymentsFromInvoiceWithoutComplementIsEmpty()
        {
            // An invoice without a payments complement gives an empty list, not an error.
            Assert.Empty(new CLS_gMaestraDAL().GetPagosG(Sample("cfdi33_factura.xml")));
        }

        [Fact]
        public void PaymentsFromMissingFileFails()
        {
            // A missing file surfaces as FileNotFoundException itself, not wrapped.
            Assert.Throws<FileNotFoundException>(() => new CLS_gMaestraDAL().GetPagosG(Sample("no_existe.xml")));
        }
    }
}
