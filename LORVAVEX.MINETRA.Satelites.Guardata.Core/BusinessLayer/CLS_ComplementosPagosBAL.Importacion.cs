using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The import of a CFDI's payments complement into its books.
    /// </summary>
    public partial class CLS_ComplementosPagosBAL
    {
        /// <summary>
        /// The payments of the CFDI file, each with the documents it pays and its taxes.
        /// </summary>
        public List<CLS_Pago> GetListPagosFromXML(string FileName, bool WithDocuments)
        {
            // The DAL may return null; callers here treat that as no payments.
            List<CLS_Pago> pagos = new CLS_gMaestraDAL { ConnectionString = ConnectionString }.GetPagosG(FileName);
            // The lists are emptied, not set to null, so SavePagos inserts no documents and
            // callers can still iterate.
            if (!WithDocuments && pagos != null)
                pagos.ForEach(x => x.Documentos = new List<CLS_DoctoRelacionado>());
            return pagos;
        }

        /// <summary>
        /// Adds the payment (under its CFDI, OperacionId); returns its NUM_DOC.
        /// </summary>
        public int Insert2(CLS_Pago Pago, string ConnectionString)
        {
            // OperacionId here is the CFDI's master id, the parent key of the payment row.
            return m_ComplementosPagosDAL.Insert(CLS_ComplementosPagosDAL.m_BookName2, ConnectionString, "OperacionId", Pago.OperacionId.ToString(), "FechaPago", Pago.FechaPago,
                "FormaDePagoP", Pago.FormaDePagoP, "MonedaP", Pago.MonedaP, "Monto", Pago.Monto, "NumOperacion", Pago.NumOperacion, "RfcEmisorCtaOrd", Pago.RfcEmisorCtaOrd,
                "CtaOrdenante", Pago.CtaOrdenante, "RfcEmisorCtaBen", Pago.RfcEmisorCtaBen, "CtaBeneficiario", Pago.CtaBeneficiario);
        }

        /// <summary>
        /// Adds a document the payment pays (under the payment, OperacionId); returns its NUM_DOC.
        /// </summary>
        public int Insert3(CLS_DoctoRelacionado Documento, string ConnectionString)
        {
            // OperacionId here is the NUM_DOC Insert2 returned for the payment.
            return m_ComplementosPagosDAL.Insert(CLS_ComplementosPagosDAL.m_BookName3, ConnectionString, "OperacionId", Documento.OperacionId.ToString(), "IdDocumento", Documento.IdDocumento,
                "Serie", Documento.Serie, "Folio", Documento.Folio, "MonedaDR", Documento.MonedaDR, "TipoCambioDR", Documento.TipoCambioDR, "MetodoDePagoDR", Documento.MetodoDePagoDR,
                "NumParcialidad", Documento.NumParcialidad, "ImpSaldoAnt", Documento.ImpSaldoAnt, "ImpPagado", Documento.ImpPagado, "ImpSaldoInsoluto", Documento.ImpSaldoInsoluto);
        }

        /// <summary>
        /// Adds the payment's taxes (under the payment, OperacionId); returns its NUM_DOC.
        /// </summary>
        public int Insert4(CLS_Impuestos Impuestos, string ConnectionString)
        {
            // OperacionId here is the payment's NUM_DOC; the retentions and transfers hang from
            // the NUM_DOC this returns.
            return m_ComplementosPagosDAL.Insert(CLS_ComplementosPagosDAL.m_BookNameImpuestos, ConnectionString, "OperacionId", Impuestos.OperacionId.ToString(),
                "TotalImpuestosRetenidos", Impuestos.TotalImpuestosRetenidos, "TotalImpuestosTrasladados", Impuestos.TotalImpuestosTrasladados);
        }

        /// <summary>
        /// Adds a retention under the payment's taxes row (OperacionId is Insert4's NUM_DOC);
        /// returns its NUM_DOC.
        /// </summary>
        public int Insert5(CLS_Retencion Retencion, string ConnectionString)
        {
            return m_ComplementosPagosDAL.Insert(CLS_ComplementosPagosDAL.m_BookNameRetencion, ConnectionString, "OperacionId", Retencion.OperacionId.ToString(), "Impuesto", Retencion.Impuesto, "Importe", Retencion.Importe);
        }

        /// <summary>
        /// Adds a transfer under the payment's taxes row (OperacionId is Insert4's NUM_DOC);
        /// returns its NUM_DOC.
        /// </summary>
        public int Insert6(CLS_Traslado Traslado, string ConnectionString)
        {
            return m_ComplementosPagosDAL.Insert(CLS_ComplementosPagosDAL.m_BookNameTraslado, ConnectionString, "OperacionId", Traslado.OperacionId.ToString(), "Impuesto", Traslado.Impuesto,
                "TipoFactor", Traslado.TipoFactor, "TasaOCuota", Traslado.TasaOCuota, "Importe", Traslado.Importe);
        }

        /// <summary>
        /// Adds the payments of the CFDI file, with their documents and taxes, under the CFDI
        /// IdgMaestra; returns how many payments.
        /// </summary>
        public int SavePagos(string FileName, int IdgMaestra, string ConnectionString, bool WithDocuments)
        {
            // A null list counts as no payments, so the result is 0.
            List<CLS_Pago> pagos = GetListPagosFromXML(FileName, WithDocuments) ?? new List<CLS_Pago>();
            foreach (CLS_Pago pago in pagos)
            {
                // Each parent is inserted before its children, because they need the NUM_DOC it
                // returns. The passed objects' OperacionId is overwritten.
                pago.OperacionId = IdgMaestra;
                int idPago = Insert2(pago, ConnectionString);
                // Null child lists count as empty at every level.
                foreach (CLS_DoctoRelacionado documento in pago.Documentos ?? new List<CLS_DoctoRelacionado>())
                {
                    documento.OperacionId = idPago;
                    Insert3(documento, ConnectionString);
                }
                foreach (CLS_Impuestos impuestos in pago.Impuestos ?? new List<CLS_Impuestos>())
                {
                    impuestos.OperacionId = idPago;
                    int idImpuestos = Insert4(impuestos, ConnectionString);
                    foreach (CLS_Retencion retencion in impuestos.Retenciones ?? new List<CLS_Retencion>())
                    {
                        retencion.OperacionId = idImpuestos;
                        Insert5(retencion, ConnectionString);
                    }
                    foreach (CLS_Traslado traslado in impuestos.Traslados ?? new List<CLS_Traslado>())
                    {
                        traslado.OperacionId = idImpuestos;
                        Insert6(traslado, ConnectionString);
                    }
                }
            }
            return pagos.Count;
        }
    }
}
