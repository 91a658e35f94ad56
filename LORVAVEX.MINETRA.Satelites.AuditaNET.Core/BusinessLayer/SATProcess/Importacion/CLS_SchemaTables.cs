using System;
using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess.Importacion
{
    /// <summary>
    /// The in-memory tables in which the complement loaders collect the rows of their books
    /// before a bulk insert.
    /// </summary>
    public static class CLS_SchemaTables
    {
        /// <summary>
        /// An empty dataset with one table per book, named after it, with the book's control
        /// columns (CVE_ENC ... CONT_ENC) and its own fields: Divisas (IdgMaestrasat, UUIDSAT,
        /// Version, TipodeOperacion), and gMaestra with the complements that CLS_LoaderDataSet reads.
        /// </summary>
        public static DataSet StructureGenericDataset()
        {
            DataSet data = new DataSet();

            // Divisas is built by hand, not through AddFields, so its four fields keep their own
            // types after the eleven control columns.
            DataTable Divisas = AddBookTable(data, "Divisas");
            Divisas.Columns.Add("IdgMaestrasat", typeof(int));
            Divisas.Columns.Add("UUIDSAT", typeof(string));
            Divisas.Columns.Add("Version", typeof(string));
            Divisas.Columns.Add("TipodeOperacion", typeof(string));

            // CFDI and complements of CLS_LoaderDataSet ("Name" text, ":M" amount, ":I" integer, ":D" date, ":F" float, ":B" logical)
            AddFields(AddBookTable(data, "gMaestra"), "UUID", "Version", "TipoComprobante", "Serie", "Folio", "FechaFacturacion:D", "FechaTimbrado:D",
                "RFCEmisor", "RazonSocialEmisor", "RFCReceptor", "RazonSocialReceptor", "SubTotal:M", "Iva:M", "Total:M", "Moneda",
                "MetodoPago", "FormaPago", "Mes", "Año:I", "Cancelado:B", "FechaPago:D", "MontoPago:M", "UUIDRelacionado",
                "ComprobanteId:I", "ClaveNomina", "TipoNomina");
            AddFields(AddBookTable(data, "ComplementosPagosPago"), "OperacionId:I", "Version", "FechaPago:D", "FormaDePagoP", "MonedaP", "TipoCambioP:M",
                "Monto:M", "NumOperacion", "RfcEmisorCtaOrd", "NomBancoOrdExt", "CtaOrdenante", "RfcEmisorCtaBen", "CtaBeneficiario",
                "TipoCadPago", "CertPago", "CadPago", "SelloPago");
            AddFields(AddBookTable(data, "ComplementosPagosDoctoRelacionado"), "OperacionId:I", "IdDocumento", "Serie", "Folio", "MonedaDR", "TipoCambioDR:M",
                "MetodoDePagoDR", "NumParcialidad:I", "ImpSaldoAnt:M", "ImpPagado:M", "ImpSaldoInsoluto:M");
            AddFields(AddBookTable(data, "ComplementosPagosImpuestos"), "OperacionId:I", "TotalImpuestosRetenidos:M", "TotalImpuestosTrasladados:M");
            AddFields(AddBookTable(data, "ComplementosPagosRetencion"), "OperacionId:I", "Impuesto", "Importe:M");
            AddFields(AddBookTable(data, "ComplementosPagosTraslado"), "OperacionId:I", "Impuesto", "TipoFactor", "TasaOCuota:M", "Importe:M");
            AddFields(AddBookTable(data, "ComercioExterior"), "OperacionId:I", "Version", "MotivoTraslado", "TipoOperacion", "ClaveDePedimento",
                "CertificadoOrigen:I", "NumCertificadoOrigen", "NumeroExportadorConfiable", "Incoterm", "Subdivision:I", "Observaciones",
                "TipoCambioUSD:M", "TotalUSD:M",
                "EmisorCurp", "EmisorCalle", "EmisorNumeroExterior", "EmisorNumeroInterior", "EmisorColonia", "EmisorLocalidad",
                "EmisorReferencia", "EmisorMunicipio", "EmisorEstado", "EmisorPais", "EmisorCodigoPostal",
                "PropietarioNumRegIdTrib", "PropietarioResidenciaFiscal",
                "ReceptorCurp", "ReceptorNumRegIdTrib", "ReceptorCalle", "ReceptorNumeroExterior", "ReceptorNumeroInterior",
                "ReceptorColonia", "ReceptorLocalidad", "ReceptorReferencia", "ReceptorMunicipio", "ReceptorEstado", "ReceptorPais",
                "ReceptorCodigoPostal",
                "DestinatarioCurp", "DestinatarioNumRegIdTrib", "DestinatarioRfc", "DestinatarioNombre", "DestinatarioCalle",
                "DestinatarioNumeroExterior", "DestinatarioNumeroInterior", "DestinatarioColonia", "DestinatarioLocalidad",
                "DestinatarioReferencia", "DestinatarioMunicipio", "DestinatarioEstado", "DestinatarioPais", "DestinatarioCodigoPostal");
            AddFields(AddBookTable(data, "ComercioExteriorMercancia"), "OperacionId:I", "NoIdentificacion", "FraccionArancelaria", "CantidadAduana:M",
                "UnidadAduana", "ValorUnitarioAduana:M", "ValorDolares:M");
            AddFields(AddBookTable(data, "MercanciaDescripcionEspecifica"), "OperacionId:I", "Marca", "Modelo", "SubModelo", "NumeroSerie");
            AddFields(AddBookTable(data, "AddendaNumOrden"), "numOrden", "UUID");
            AddFields(AddBookTable(data, "EstadoDeCuentaCombustible"), "TipoOperacion", "NumeroDeCuenta", "SubTotal:F", "Total:F", "UUID");

            // The dataset has no rows. The loaders fill each table by its book name before the
            // bulk insert.
            return data;
        }

        private static void AddFields(DataTable table, params string[] Fields)
        {
            foreach (string field in Fields)
            {
                // The text after the colon picks the column type. A field with no colon, or with
                // an unknown suffix, stays a string. For example, "Año:I" gives an int column
                // named "Año", and "Serie" gives a string column. Only the first suffix counts.
                string[] parts = field.Split(':');
                Type type = typeof(string);
                if (parts.Length > 1)
                {
                    switch (parts[1])
                    {
                        case "M": type = typeof(decimal); break;
                        case "I": type = typeof(int); break;
                        case "D": type = typeof(DateTime); break;
                        case "F": type = typeof(double); break;
                        case "B": type = typeof(bool); break;
                    }
                }
                // A field name that repeats a control column or an earlier field of the same book
                // makes Columns.Add throw DuplicateNameException.
                table.Columns.Add(parts[0], type);
            }
        }

        private static DataTable AddBookTable(DataSet data, string BookName)
        {
            // Tables.Add throws DuplicateNameException when the dataset already has a table of
            // that name, so every book name must be unique.
            DataTable table = data.Tables.Add(BookName);
            // Every book table starts with these eleven control columns, in this order, before its
            // own fields.
            table.Columns.Add("CVE_ENC", typeof(int));
            table.Columns.Add("CVE_BLOQ", typeof(int));
            table.Columns.Add("NUM_DOC", typeof(int));
            table.Columns.Add("FHA_ALTA", typeof(DateTime));
            table.Columns.Add("FHA_CAMBIO", typeof(DateTime));
            table.Columns.Add("USUARIO", typeof(string));
            table.Columns.Add("ULTIMOUSR", typeof(string));
            table.Columns.Add("ACTUALIZADO", typeof(int));
            table.Columns.Add("NUMDOCPADRE", typeof(int));
            table.Columns.Add("BLQPADRE", typeof(int));
            table.Columns.Add("CONT_ENC", typeof(int));
            return table;
        }
    }
}
