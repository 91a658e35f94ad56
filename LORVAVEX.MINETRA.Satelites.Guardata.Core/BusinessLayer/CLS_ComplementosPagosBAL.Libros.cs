using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The books of the payments complement, for the module's installer: the taxes of each payment
    /// (1), the payments (2, BookName2), the documents each one pays (3, BookName3), the cancelled
    /// documents (4), the transfers (5) and withholdings (6) of the taxes, and the CFDI the
    /// complement relates (7).
    /// </summary>
    public partial class CLS_ComplementosPagosBAL
    {
        public const string BookNameDoctoRelacionadoCancel = "ComplementosPagosDoctoRelacionadoCancel";
        public const string BookNameCfdiRelacionado = "ComplementosPagosCfdiRelacionado";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ComplementosPagosDAL.m_BookNameImpuestos, "Impuestos de los pagos",
                "OperacionId:NUMERO:10", "TotalImpuestosRetenidos:NUMERO", "TotalImpuestosTrasladados:NUMERO");
        }

        public CLS_BookStructure GetBookStructure2(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ComplementosPagosDAL.m_BookName2, "Pagos del complemento de pagos",
                "OperacionId:NUMERO:10", "Version", "FechaPago:FECHA", "FormaDePagoP", "MonedaP", "TipoCambioP:NUMERO", "Monto:NUMERO", "NumOperacion",
                "RfcEmisorCtaOrd", "NomBancoOrdExt", "CtaOrdenante", "RfcEmisorCtaBen", "CtaBeneficiario", "TipoCadPago",
                "CertPago:TEXTO:4000", "CadPago:TEXTO:4000", "SelloPago:TEXTO:4000");
        }

        public CLS_BookStructure GetBookStructure3(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ComplementosPagosDAL.m_BookName3, "Documentos relacionados de los pagos",
                "OperacionId:NUMERO:10", "IdDocumento:TEXTO:36", "Serie", "Folio", "MonedaDR", "TipoCambioDR:NUMERO", "MetodoDePagoDR",
                "NumParcialidad:NUMERO", "ImpSaldoAnt:NUMERO", "ImpPagado:NUMERO", "ImpSaldoInsoluto:NUMERO");
        }

        /// <summary>
        /// Nothing in the code writes this book yet: its fields are the plainest its name implies.
        /// </summary>
        public CLS_BookStructure GetBookStructure4(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookNameDoctoRelacionadoCancel, "Documentos relacionados cancelados de los pagos",
                "OperacionId:NUMERO:10", "IdDocumento:TEXTO:36", "FechaCancelacion:FECHA");
        }

        public CLS_BookStructure GetBookStructure5(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ComplementosPagosDAL.m_BookNameTraslado, "Traslados de los pagos",
                "OperacionId:NUMERO:10", "Impuesto", "TipoFactor", "TasaOCuota:NUMERO", "Importe:NUMERO");
        }

        public CLS_BookStructure GetBookStructure6(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, CLS_ComplementosPagosDAL.m_BookNameRetencion, "Retenciones de los pagos",
                "OperacionId:NUMERO:10", "Impuesto", "Importe:NUMERO");
        }

        /// <summary>
        /// Nothing in the code writes this book yet: its fields are the plainest its name implies
        /// (the CfdiRelacionados node of CFDI 4.0).
        /// </summary>
        public CLS_BookStructure GetBookStructure7(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookNameCfdiRelacionado, "CFDI relacionados de los complementos de pago 4.0",
                "OperacionId:NUMERO:10", "TipoRelacion", "UUID:TEXTO:36");
        }

        /// <summary>
        /// Adds to the books of the complement the fields their tables lack.
        /// </summary>
        public void VerifyFieldsComplementosPagos()
        {
            foreach (CLS_BookStructure Book in new[] { GetBookStructure(""), GetBookStructure2(""), GetBookStructure3(""), GetBookStructure4(""), GetBookStructure5(""), GetBookStructure6(""), GetBookStructure7("") })
                CLS_AssemblyStructure.VerifyBook(Book, ConnectionString);
        }

        /// <summary>
        /// Widens the certificate, chain and seal of the payments to NVARCHAR(MAX).
        /// </summary>
        public void AlterFieldsPagos()
        {
            m_ComplementosPagosDAL.AlterFieldsPagos();
        }
    }
}
