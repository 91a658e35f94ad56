using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Import of a CFDI into AuditaNET's books: gMaestraSAT, the invoice (gComprobanteSATENC, header
    /// and concepts), its taxes (Aud_ImpuestosTraslados, Aud_ImpuestosRetenciones) and its payments
    /// (ComplementosPagos*SAT). The rows are built in tables of the books' layout with local document
    /// numbers counted from 1 (Save3); GetFolio, BulkIns and Updbloq then place them under the books'
    /// folios. Tipo names the table of a book: "1" header, "2" detail, "3" header written keeping the
    /// values of an identity column.
    /// </summary>
    public partial class CLS_gMaestraSAT_DAL
    {
        public const string BookImpuestosTraslados = "Aud_ImpuestosTraslados";
        public const string BookImpuestosRetenciones = "Aud_ImpuestosRetenciones";
        public const string BookPagosImpuestos = "ComplementosPagosImpuestosSAT";
        public const string BookPagosTraslados = "ComplementosPagosTrasladoSAT";
        public const string BookPagosRetenciones = "ComplementosPagosRetencionSAT";

        /// <summary>
        /// The company works through MISATIX (set by CLS_gMaestraSAT_BAL.SetIsMisatix).
        /// </summary>
        public bool IsMISATIX { get; set; }

        /// <summary>
        /// Saves the CFDI with its invoice, taxes and payments; returns its NUM_DOC in gMaestraSAT.
        /// </summary>
        public int Save(CLS_gMaestraInfo gMaestraInfo, CLS_gComprobanteInfo gComprobanteInfo, List<CLS_ImpuestosTrasladosInfo> ImpuestosTras,
            List<CLS_ImpuestosRetencionesInfo> ImpuestosRet, List<CLS_Pago> Pagos)
        {
            CLS_ComplementosPagosSATDAL PagosDAL = new CLS_ComplementosPagosSATDAL();
            DataTable dtMaestra = GetTableSchema(BookName, "3");
            DataTable dtComprobantesH = GetTableSchema(CLS_gComprobanteSAT_DAL.m_BookName, "1");
            DataTable dtComprobantesD = GetTableSchema(CLS_gComprobanteSAT_DAL.m_BookName, "2");
            DataTable dtTras = GetTableSchema(BookImpuestosTraslados, "1");
            DataTable dtRet = GetTableSchema(BookImpuestosRetenciones, "1");
            DataTable dtPagos = GetTableSchema(PagosDAL.BookName2, "1");
            DataTable dtDocs = GetTableSchema(PagosDAL.BookName3, "1");
            DataTable dtPagosImp = GetTableSchema(BookPagosImpuestos, "1");
            DataTable dtPagosTras = GetTableSchema(BookPagosTraslados, "1");
            DataTable dtPagosRet = GetTableSchema(BookPagosRetenciones, "1");
            // Local numbers start at 1, and Save3 leaves each counter one past the last row it
            // numbered. For example, after two payments idPago is 3.
            int idTras = 1, idRet = 1, idPago = 1, idDoc = 1, idImp = 1, idImpRet = 1, idImpTras = 1;

            Save3(gMaestraInfo, gComprobanteInfo, ImpuestosTras, ImpuestosRet, ref dtMaestra, ref dtComprobantesH, ref dtComprobantesD, ref dtTras, ref dtRet,
                ref dtPagos, ref dtDocs, ref dtPagosImp, ref dtPagosTras, ref dtPagosRet, 1, 1, ref idTras, ref idRet, ref idPago, ref idDoc, ref idImp, ref idImpRet, ref idImpTras, Pagos);

            // Folios are taken before any row is written. Each book's rows then go under its last
            // folio: with last folio 40, local 1 and 2 become 41 and 42. The master and the
            // invoice hold one document each, so 1 is asked for them.
            int FolioMaestra = GetFolio(BookName, 1);
            int FolioComprobante = GetFolio(CLS_gComprobanteSAT_DAL.m_BookName, 1);
            int FolioPago = GetFolio(PagosDAL.BookName2, idPago);
            int FolioImp = GetFolio(BookPagosImpuestos, idImp);
            // CVE_ENC is copied from NUM_DOC only after Offset, so it gets the written number
            // rather than the local one.
            Offset(dtMaestra, FolioMaestra);
            // The master row keeps its identity (BulkIns "3"): CVE_ENC is its NUM_DOC, as the loader numbers both.
            foreach (DataRow Row in dtMaestra.Rows)
                Row["CVE_ENC"] = Row["NUM_DOC"];
            // A parent key in these rows holds the parent's local number, so adding the parent's
            // folio turns it into the parent's written NUM_DOC. For example, IdgMaestraSAT 1 under
            // master folio 40 becomes 41.
            Offset(dtComprobantesH, FolioComprobante, "IdgMaestraSAT", FolioMaestra);
            // Concepts carry the invoice's local number and have no parent column, so the invoice
            // folio alone gives them the invoice's written NUM_DOC.
            Offset(dtComprobantesD, FolioComprobante);
            // The CFDI taxes point at the master row through IdComprobante, not at the invoice.
            Offset(dtTras, GetFolio(BookImpuestosTraslados, idTras), "IdComprobante", FolioMaestra);
            Offset(dtRet, GetFolio(BookImpuestosRetenciones, idRet), "IdComprobante", FolioMaestra);
            Offset(dtPagos, FolioPago, "OperacionIdSAT", FolioMaestra);
            // Related documents and payment taxes point at the payment, and the tax lines point at
            // the payment taxes, so each takes that parent's folio.
            Offset(dtDocs, GetFolio(PagosDAL.BookName3, idDoc), "OperacionIdSAT", FolioPago);
            Offset(dtPagosImp, FolioImp, "OperacionIdSAT", FolioPago);
            Offset(dtPagosTras, GetFolio(BookPagosTraslados, idImpTras), "OperacionIdSAT", FolioImp);
            Offset(dtPagosRet, GetFolio(BookPagosRetenciones, idImpRet), "OperacionIdSAT", FolioImp);

            // Each call opens its own connection. If one book fails, the books written before it
            // keep their rows. Empty tables write nothing.
            BulkIns(BookName, "3", dtMaestra);
            BulkIns(CLS_gComprobanteSAT_DAL.m_BookName, "1", dtComprobantesH);
            BulkIns(CLS_gComprobanteSAT_DAL.m_BookName, "2", dtComprobantesD);
            BulkIns(BookImpuestosTraslados, "1", dtTras);
            BulkIns(BookImpuestosRetenciones, "1", dtRet);
            BulkIns(PagosDAL.BookName2, "1", dtPagos);
            BulkIns(PagosDAL.BookName3, "1", dtDocs);
            BulkIns(BookPagosImpuestos, "1", dtPagosImp);
            BulkIns(BookPagosTraslados, "1", dtPagosTras);
            BulkIns(BookPagosRetenciones, "1", dtPagosRet);
            foreach (string[] Book in new[] { new[] { BookName, "3" }, new[] { CLS_gComprobanteSAT_DAL.m_BookName, "1" }, new[] { CLS_gComprobanteSAT_DAL.m_BookName, "2" },
                new[] { BookImpuestosTraslados, "1" }, new[] { BookImpuestosRetenciones, "1" }, new[] { PagosDAL.BookName2, "1" }, new[] { PagosDAL.BookName3, "1" },
                new[] { BookPagosImpuestos, "1" }, new[] { BookPagosTraslados, "1" }, new[] { BookPagosRetenciones, "1" } })
            {
                // This runs only after every book is written. It gives the book key to every row
                // of the table still at CVE_BLOQ 0, whoever wrote it. The invoice book appears
                // twice, once for its header table and once for its concepts table.
                Updbloq(Book[0], Book[1]);
            }
            // The master row's local number is 1, so its written NUM_DOC is its folio plus 1.
            return FolioMaestra + 1;
        }

        /// <summary>
        /// Adds the folio to the local document numbers of the rows (and to the local key of their
        /// parent, when given).
        /// </summary>
        private static void Offset(DataTable Table, int Folio, string ParentColumn = null, int ParentFolio = 0)
        {
            foreach (DataRow Row in Table.Rows)
            {
                // NUM_DOC and the parent column must still hold local numbers; offsetting a table
                // twice adds the folio twice. A parent column the table lacks is skipped.
                Row["NUM_DOC"] = Folio + Convert.ToInt32(Row["NUM_DOC"]);
                if (ParentColumn != null && Table.Columns.Contains(ParentColumn))
                    Row[ParentColumn] = ParentFolio + Convert.ToInt32(Row[ParentColumn]);
            }
        }

        /// <summary>
        /// Adds the rows of the CFDI to the tables of the books: its master row under NUM_DOC maestra,
        /// its invoice under comprob (with its concepts), and its taxes and payments under the
        /// counters, which are left at the next free number. Columns the tables lack are skipped.
        /// </summary>
        public void Save3(CLS_gMaestraInfo gMaestraInfo, CLS_gComprobanteInfo gComprobanteInfo, List<CLS_ImpuestosTrasladosInfo> ImpuestosTras, List<CLS_ImpuestosRetencionesInfo> ImpuestosRet,
            ref DataTable dtGmaestrasat, ref DataTable dtComprobantesH, ref DataTable dtComprobantesD, ref DataTable dtImpuestosTras, ref DataTable dtImpuestosRet,
            ref DataTable dtPagos, ref DataTable dtPagosDocs, ref DataTable dtPagosImpuestos, ref DataTable dtPagosTraslados, ref DataTable dtPagosRetenciones,
            int maestra, int comprob, ref int idimptras, ref int idimpret, ref int idpago, ref int idpagodoc, ref int idpagoimp, ref int idpagoimpret, ref int idpagoimptras,
            List<CLS_Pago> ListInfoPago)
        {
            // Field names of the SAT master table.
            CLS_gMaestraInfo.FieldNames F = new CLS_gMaestraSATFieldNames();
            // The master row takes the number maestra. Its invoice and taxes refer to it by that
            // same local number.
            DataRow Row = NewBookRow(dtGmaestrasat, maestra);
            Set(Row, F.uuid, gMaestraInfo.uuid);
            Set(Row, F.Origen, gMaestraInfo.Origen);
            Set(Row, F.TipoComprobante, gMaestraInfo.TipoComprobante);
            Set(Row, F.VersionCFDI, gMaestraInfo.VersionCFDI);
            Set(Row, F.Serie, gMaestraInfo.Serie);
            Set(Row, F.Folio, gMaestraInfo.Folio);
            Set(Row, F.FechaFacturacion, gMaestraInfo.FechaFacturacion);
            Set(Row, F.FechaTimbrado, gMaestraInfo.FechaTimbrado);
            Set(Row, F.Año, gMaestraInfo.Año);
            Set(Row, F.Mes, gMaestraInfo.Mes);
            Set(Row, F.RFCEmisor, gMaestraInfo.RFCEmisor);
            Set(Row, F.RazonSocialEmisor, gMaestraInfo.RazonSocialEmisor);
            Set(Row, F.RFCReceptor, gMaestraInfo.RFCReceptor);
            Set(Row, F.RazonSocialReceptor, gMaestraInfo.RazonSocialReceptor);
            Set(Row, F.Moneda, gMaestraInfo.Moneda);
            Set(Row, F.TipoDeCambio, gMaestraInfo.TipoDeCambio);
            Set(Row, F.Subtotal, gMaestraInfo.Subtotal);
            Set(Row, F.Descuento, gMaestraInfo.Descuento);
            Set(Row, F.Iva, gMaestraInfo.Iva);
            Set(Row, F.Total, gMaestraInfo.Total);
            Set(Row, F.ISHPorcentaje, gMaestraInfo.ISHPorcentaje);
            Set(Row, F.ISHImporte, gMaestraInfo.ISHImporte);
            Set(Row, F.FormaDePago, gMaestraInfo.FormaDePago);
            Set(Row, F.MetodoDePago, gMaestraInfo.MetodoDePago);
            Set(Row, F.LugarExpedicion, gMaestraInfo.LugarExpedicion);
            Set(Row, F.XML, gMaestraInfo.XML);
            // Flags are stored as 1 or 0.
            Set(Row, F.IsValid, gMaestraInfo.IsValid ? 1 : 0);
            Set(Row, F.Cancelado, gMaestraInfo.Cancelado ? 1 : 0);
            Set(Row, F.ClaveNomina, gMaestraInfo.ClaveNomina);
            Set(Row, F.TipoNomina, gMaestraInfo.TipoNomina);
            Set(Row, F.PeriodicidadPago, gMaestraInfo.PeriodicidadPago);
            // An unset DateTime (year 1) leaves the column as the new row has it instead of
            // writing a date.
            if (gMaestraInfo.FechaPago.Year > 1900)
                Set(Row, F.FechaPago, gMaestraInfo.FechaPago);
            dtGmaestrasat.Rows.Add(Row);

            if (gComprobanteInfo != null)
            {
                Row = NewBookRow(dtComprobantesH, comprob);
                // This holds the master's local number; Save adds the master folio to it.
                Set(Row, "IdgMaestraSAT", maestra);
                Set(Row, "UUIDSAT", gComprobanteInfo.UUID);
                Set(Row, "SerieSAT", gComprobanteInfo.Serie);
                Set(Row, "FolioSAT", gComprobanteInfo.Folio);
                Set(Row, "FechaSAT", gComprobanteInfo.InvoiceDate);
                Set(Row, "FechaTimbradoSAT", gComprobanteInfo.FechaTimbrado);
                Set(Row, "FormaDePagoSAT", gComprobanteInfo.FormaDePago);
                Set(Row, "CondicionesDePagoSAT", gComprobanteInfo.CondicionesDePago);
                Set(Row, "ConfirmacionSAT", gComprobanteInfo.Confirmacion);
                Set(Row, "NoCertificadoSAT", gComprobanteInfo.NoCertificadoSAT);
                Set(Row, "SelloCFDSAT", gComprobanteInfo.SelloCFD);
                Set(Row, "SelloSAT", gComprobanteInfo.SelloSAT);
                Set(Row, "EmisorRFCSAT", gComprobanteInfo.EmisorRFC);
                Set(Row, "EmisorRazonSocialSAT", gComprobanteInfo.EmisorRazonSocial);
                Set(Row, "ReceptorRFCSAT", gComprobanteInfo.ReceptorRFC);
                Set(Row, "ReceptorRazonSocialSAT", gComprobanteInfo.ReceptorRazonSocial);
                Set(Row, "ReceptorResidenciaFiscalSAT", gComprobanteInfo.ReceptorResidenciafiscal);
                Set(Row, "ReceptorNumRegIdTribSAT", gComprobanteInfo.ReceptorNumregidtrib);
                Set(Row, "ReceptorUsoCFDISAT", gComprobanteInfo.ReceptorUsoCFDI);
                Set(Row, "CfdiRelacionadoTipoRelacionSAT", gComprobanteInfo.CfdiRelacionadoTipoRelacion);
                Set(Row, "CfdiRelacionadoUUIDSAT", gComprobanteInfo.CfdiRelacionadoUUID);
                Set(Row, "SubtotalSAT", gComprobanteInfo.Subtotal);
                Set(Row, "DescuentoSAT", gComprobanteInfo.Descuento);
                Set(Row, "IvaSAT", gComprobanteInfo.Iva);
                Set(Row, "TotalSAT", gComprobanteInfo.Total);
                dtComprobantesH.Rows.Add(Row);

                // Concepts share the invoice's NUM_DOC and are told apart by CONT_DET, counted
                // from 1 for each invoice.
                int Renglon = 1;
                foreach (CLS_gComprobanteDetalleInfo Detalle in gComprobanteInfo.Detalle ?? new List<CLS_gComprobanteDetalleInfo>())
                {
                    Row = NewBookRow(dtComprobantesD, comprob);
                    Set(Row, "CONT_DET", Renglon++);
                    Set(Row, "NoIdentificacionSAT", Detalle.NoIdentificacion);
                    Set(Row, "ClaveProdServSAT", Detalle.ClaveProdServ);
                    Set(Row, "ClaveUnidadSAT", Detalle.ClaveUnidad);
                    Set(Row, "UnidadSAT", Detalle.Unidad);
                    Set(Row, "DescripcionSAT", Detalle.Descripcion);
                    Set(Row, "CantidadSAT", Detalle.Cantidad);
                    Set(Row, "ValorUnitarioSAT", Detalle.valorUnitario);
                    Set(Row, "ImporteSAT", Detalle.Importe);
                    Set(Row, "DescuentoSAT", Detalle.DescuentoC);
                    dtComprobantesD.Rows.Add(Row);
                }
            }

            // A null list is taken as empty. The counters come by reference, so rows of several
            // CFDI built into the same tables keep numbering on from each other.
            foreach (CLS_ImpuestosTrasladosInfo Traslado in ImpuestosTras ?? new List<CLS_ImpuestosTrasladosInfo>())
            {
                Row = NewBookRow(dtImpuestosTras, idimptras++);
                Set(Row, "IdComprobante", maestra);
                Set(Row, "impuesto", Traslado.Impuesto);
                Set(Row, "tipoFactor", Traslado.TipoFactor);
                Set(Row, "tasa", Traslado.Tasa);
                Set(Row, "importe", Traslado.Importe);
                dtImpuestosTras.Rows.Add(Row);
            }
            foreach (CLS_ImpuestosRetencionesInfo Retencion in ImpuestosRet ?? new List<CLS_ImpuestosRetencionesInfo>())
            {
                Row = NewBookRow(dtImpuestosRet, idimpret++);
                Set(Row, "IdComprobante", maestra);
                Set(Row, "impuesto", Retencion.Impuesto);
                Set(Row, "importe", Retencion.Importe);
                dtImpuestosRet.Rows.Add(Row);
            }

            foreach (CLS_Pago Pago in ListInfoPago ?? new List<CLS_Pago>())
            {
                // The payment's number is kept so that its related documents and taxes still refer
                // to it after the counter moves on.
                int IdPago = idpago++;
                Row = NewBookRow(dtPagos, IdPago);
                Set(Row, "OperacionIdSAT", maestra);
                Set(Row, "RFCSAT", Pago.RFC);
                Set(Row, "FechaPagoSAT", Pago.FechaPago);
                Set(Row, "FormaDePagoPSAT", Pago.FormaDePagoP);
                Set(Row, "MonedaPSAT", Pago.MonedaP);
                Set(Row, "MontoSAT", Pago.Monto);
                Set(Row, "NumOperacionSAT", Pago.NumOperacion);
                Set(Row, "RfcEmisorCtaOrdSAT", Pago.RfcEmisorCtaOrd);
                Set(Row, "NomBancoOrdExtSAT", Pago.NomBancoOrdExt);
                Set(Row, "CtaOrdenanteSAT", Pago.CtaOrdenante);
                Set(Row, "RfcEmisorCtaBenSAT", Pago.RfcEmisorCtaBen);
                Set(Row, "CtaBeneficiarioSAT", Pago.CtaBeneficiario);
                Set(Row, "TipoCadPagoSAT", Pago.TipoCadPago);
                Set(Row, "CertPagoSAT", Pago.CertPago);
                Set(Row, "CadPagoSAT", Pago.CadPago);
                Set(Row, "SelloPagoSAT", Pago.SelloPago);
                dtPagos.Rows.Add(Row);

                foreach (CLS_DoctoRelacionado Documento in Pago.Documentos ?? new List<CLS_DoctoRelacionado>())
                {
                    Row = NewBookRow(dtPagosDocs, idpagodoc++);
                    Set(Row, "OperacionIdSAT", IdPago);
                    Set(Row, "IdDocumentoSAT", Documento.IdDocumento);
                    Set(Row, "SerieSAT", Documento.Serie);
                    Set(Row, "FolioSAT", Documento.Folio);
                    Set(Row, "MonedaDRSAT", Documento.MonedaDR);
                    Set(Row, "TipoCambioDRSAT", Documento.TipoCambioDR);
                    Set(Row, "MetodoDePagoDRSAT", Documento.MetodoDePagoDR);
                    Set(Row, "NumParcialidadSAT", Documento.NumParcialidad);
                    Set(Row, "ImpSaldoAntSAT", Documento.ImpSaldoAnt);
                    Set(Row, "ImpPagadoSAT", Documento.ImpPagado);
                    Set(Row, "ImpSaldoInsolutoSAT", Documento.ImpSaldoInsoluto);
                    dtPagosDocs.Rows.Add(Row);
                }

                foreach (CLS_Impuestos Impuestos in Pago.Impuestos ?? new List<CLS_Impuestos>())
                {
                    // The transfers and withholdings below refer to these taxes by IdImpuestos.
                    int IdImpuestos = idpagoimp++;
                    Row = NewBookRow(dtPagosImpuestos, IdImpuestos);
                    Set(Row, "OperacionIdSAT", IdPago);
                    Set(Row, "TotalImpuestosRetenidosSAT", Impuestos.TotalImpuestosRetenidos);
                    Set(Row, "TotalImpuestosTrasladadosSAT", Impuestos.TotalImpuestosTrasladados);
                    dtPagosImpuestos.Rows.Add(Row);
                    foreach (CLS_Traslado Traslado in Impuestos.Traslados ?? new List<CLS_Traslado>())
                    {
                        Row = NewBookRow(dtPagosTraslados, idpagoimptras++);
                        Set(Row, "OperacionIdSAT", IdImpuestos);
                        Set(Row, "ImpuestoPSAT", Traslado.Impuesto);
                        Set(Row, "TipoFactorPSAT", Traslado.TipoFactor);
                        Set(Row, "TasaOCuotaPSAT", Traslado.TasaOCuota);
                        Set(Row, "ImportePSAT", Traslado.Importe);
                        dtPagosTraslados.Rows.Add(Row);
                    }
                    foreach (CLS_Retencion Retencion in Impuestos.Retenciones ?? new List<CLS_Retencion>())
                    {
                        Row = NewBookRow(dtPagosRetenciones, idpagoimpret++);
                        Set(Row, "OperacionIdSAT", IdImpuestos);
                        Set(Row, "ImpuestoPSAT", Retencion.Impuesto);
                        Set(Row, "ImportePSAT", Retencion.Importe);
                        dtPagosRetenciones.Rows.Add(Row);
                    }
                }
            }
        }

        /// <summary>
        /// A new row of a book table with its control columns: the local NUM_DOC, book 0 (set by
        /// Updbloq once written), the date and the user.
        /// </summary>
        private static DataRow NewBookRow(DataTable Table, int NumDoc)
        {
            // CVE_BLOQ 0 marks the rows that Updbloq later gives the book key to.
            DataRow Row = Table.NewRow();
            Set(Row, "NUM_DOC", NumDoc);
            Set(Row, "CVE_BLOQ", 0);
            // This is the local time of the importing machine.
            Set(Row, "FHA_ALTA", DateTime.Now);
            // Without a logged user, the row is written with empty initials.
            Set(Row, "USUARIO", gUsuario == null ? string.Empty : gUsuario.Iniciales);
            Set(Row, "NUMDOCPADRE", 0);
            Set(Row, "BLQPADRE", 0);
            Set(Row, "CONT_ENC", 1);
            return Row;
        }

        /// <summary>
        /// Sets the column when the table has it; text going to a number or date column is read in
        /// the invariant culture, and null or empty text is stored as NULL.
        /// </summary>
        internal static void Set(DataRow Row, string Column, object Value)
        {
            // A column the table lacks is ignored without error, so a misspelled name loses its
            // value silently.
            if (string.IsNullOrEmpty(Column) || !Row.Table.Columns.Contains(Column))
                return;
            Type Type = Row.Table.Columns[Column].DataType;
            // Blank text going to a number or date column is stored as NULL. A string column keeps
            // blank text as it is.
            if (Value == null || (Value is string && Type != typeof(string) && ((string)Value).Trim().Length == 0))
                Row[Column] = DBNull.Value;
            else if (Type == typeof(string) || Type == Value.GetType())
                Row[Column] = Type == typeof(string) ? Convert.ToString(Value, CultureInfo.InvariantCulture) : Value;
            else
                Row[Column] = Convert.ChangeType(Value, Type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Header ("1", "3") or detail ("2") table of the book; an exception when the book is not
        /// installed.
        /// </summary>
        private string GetBookTable(string Book, string Tipo)
        {
            CLS_MAESTRA Maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            // Any Tipo other than "2" reads the header table, so "3" uses the same table as "1".
            string Table = Tipo == "2" ? Maestra.GetDetailTableName(Book) : Maestra.GetHeaderTableName(Book);
            if (string.IsNullOrWhiteSpace(Table))
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            return Table;
        }

        /// <summary>
        /// The empty table (columns only) of the book's header or detail table.
        /// </summary>
        public DataTable GetTableSchema(string Book, string tipo)
        {
            // TOP 0 returns no rows but the full column set, which is the layout Set and BulkIns
            // rely on.
            DataTable Table = SqlHelper.ExecuteDatatable(string.Format("SELECT TOP 0 * FROM [{0}]", GetBookTable(Book, tipo)), ConnectionString);
            // TableName is the book's name, not the SQL table's.
            Table.TableName = Book;
            return Table;
        }

        /// <summary>
        /// Reserves Folios document numbers of the book and returns the last one in use: the rows
        /// numbered from 1 go under it. The book's current folio (dbconf_bloq.FOL_ACT) moves past the
        /// reserved ones; the documents already in the table are never reused.
        /// </summary>
        public int GetFolio(string Book, int Folios)
        {
            // Inside one transaction, UPDLOCK with HOLDLOCK on the table and UPDLOCK on the book
            // row make a second caller wait until COMMIT. ABS counts negative NUM_DOC too, so
            // those numbers are not handed out again. The last number is the larger of the table's
            // highest and FOL_ACT - 1. For example, highest 40, FOL_ACT 38 and Folios 3 return 40,
            // FOL_ACT becomes 44, and the rows go to 41–43. The lock ends at COMMIT, before the
            // rows are written; it is FOL_ACT moved past the range that keeps later callers out of
            // it. Without an active dbconf_bloq row, only the table's highest counts and nothing
            // is reserved.
            string Sql = string.Format("SET XACT_ABORT ON; BEGIN TRAN; DECLARE @Ultimo INT; " +
                "SELECT @Ultimo = ISNULL(MAX(ABS(NUM_DOC)), 0) FROM [{0}] WITH (UPDLOCK, HOLDLOCK); " +
                "SELECT @Ultimo = CASE WHEN ISNULL(FOL_ACT, 1) - 1 > @Ultimo THEN FOL_ACT - 1 ELSE @Ultimo END FROM dbconf_bloq WITH (UPDLOCK) WHERE des_bloq = @Book AND Estatus = 'A'; " +
                "UPDATE dbconf_bloq SET FOL_ACT = @Ultimo + @Folios + 1 WHERE des_bloq = @Book AND Estatus = 'A'; COMMIT; SELECT @Ultimo AS Ultimo;", GetBookTable(Book, "1"));
            // A negative count reserves nothing.
            DataTable Result = SqlHelper.ExecuteDatatableWithParameters(Sql, ConnectionString, new SqlParameter("@Book", Book), new SqlParameter("@Folios", Math.Max(Folios, 0)));
            return Convert.ToInt32(Result.Rows[0]["Ultimo"]);
        }

        /// <summary>
        /// Writes the rows into the book's table in one bulk copy, matching columns by name.
        /// </summary>
        public void BulkIns(string Book, string Tipo, DataTable Rows)
        {
            if (Rows == null || Rows.Rows.Count == 0)
                return;
            // Tipo "3" writes the values given for identity columns instead of letting the server
            // number them.
            SqlBulkCopyOptions Options = Tipo == "3" ? SqlBulkCopyOptions.KeepIdentity : SqlBulkCopyOptions.Default;
            using (SqlBulkCopy BulkCopy = new SqlBulkCopy(ConnectionString, Options))
            {
                BulkCopy.DestinationTableName = "[" + GetBookTable(Book, Tipo) + "]";
                // The timeout is in seconds; a large import can exceed the default of 30.
                BulkCopy.BulkCopyTimeout = 900;
                // Mapping by name lets the DataTable's column order differ from the table's. Every
                // column must exist in the table, as it does for tables from GetTableSchema.
                foreach (DataColumn Column in Rows.Columns)
                    BulkCopy.ColumnMappings.Add(Column.ColumnName, Column.ColumnName);
                BulkCopy.WriteToServer(Rows);
            }
        }

        /// <summary>
        /// Gives the rows written with book 0 (CVE_BLOQ) the key of their book.
        /// </summary>
        public void Updbloq(string Book, string Tipo)
        {
            // A missing book throws before any row is touched.
            CLS_BookInfo BookInfo = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(Book);
            if (BookInfo == null)
                throw new Exception(string.Format("No existe el libro {0}.", Book));
            SqlHelper.ExecuteDatatableWithParameters(string.Format("UPDATE [{0}] SET CVE_BLOQ = @CveBloq WHERE CVE_BLOQ = 0", GetBookTable(Book, Tipo)),
                ConnectionString, new SqlParameter("@CveBloq", BookInfo.Id));
        }

        /// <summary>
        /// Runs an import statement on the project's database.
        /// </summary>
        public void ExecImport(string sql)
        {
            // The statement runs as given, with a 900-second timeout.
            SqlHelper.ExecuteNonQuery(sql, ConnectionString, 900);
        }

        /// <summary>
        /// UUIDs of the live CFDI of gMaestraSAT billed on that day.
        /// </summary>
        public List<string> getuuids(string fecha)
        {
            // fecha is read in the current culture; text it cannot parse throws.
            DateTime Dia = DateTime.Parse(fecha, CultureInfo.CurrentCulture);
            CLS_gMaestraInfo.FieldNames F = FieldName;
            // CAST to DATE compares only the day, so any billing time on that day matches. NUM_DOC
            // > 0 keeps live documents only.
            DataTable Table = SqlHelper.ExecuteDatatableWithParameters(string.Format("SELECT [{0}] AS UUID FROM [{1}] WHERE NUM_DOC > 0 AND CAST([{2}] AS DATE) = @Dia",
                F.uuid, GetHeaderTable(), F.FechaFacturacion), ConnectionString, new SqlParameter("@Dia", Dia.Date));
            // UUIDs are returned upper-case.
            return Table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r["UUID"]).ToUpper()).ToList();
        }
    }
}
