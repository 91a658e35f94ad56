using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Columns of AuditaNET's master book gMaestraSAT, as its template (CLS_gMaestraSAT_BAL) names
    /// them; the document number is the book's NUM_DOC.
    /// </summary>
    public class CLS_gMaestraSATFieldNames : CLS_gMaestraInfo.FieldNames
    {
        /// <summary>
        /// Each assignment replaces a base column name with the name of its column in gMaestraSAT;
        /// any field not assigned here keeps the base name. The names must match the book columns
        /// exactly, including the irregular ones: Año maps to AnioSAT, FechaUltSAT maps to
        /// FechaActualizacionSAT, VersionCFDI maps to VersionSAT, and the Observaciones fields put
        /// the number after SAT.
        /// </summary>
        public CLS_gMaestraSATFieldNames()
        {
            AgrupacionId = "AgrupacionIdSAT";
            TipoComprobante = "TipoComprobanteSAT";
            FechaTimbrado = "FechaTimbradoSAT";
            Folio = "FolioSAT";
            IdPDF = "IdPDFSAT";
            Iva = "IvaSAT";
            Origen = "OrigenSAT";
            RazonSocialEmisor = "RazonSocialEmisorSAT";
            RazonSocialReceptor = "RazonSocialReceptorSAT";
            RFCEmisor = "RFCEmisorSAT";
            RFCReceptor = "RFCReceptorSAT";
            Serie = "SerieSAT";
            Subtotal = "SubtotalSAT";
            Total = "TotalSAT";
            uuid = "UUIDSAT";
            XML = "XmlSAT";
            Año = "AnioSAT";
            Mes = "MesSAT";
            Cancelado = "CanceladoSAT";
            Moneda = "MonedaSAT";
            TipoDeCambio = "TipoCambioSAT";
            Informacion = "InformacionSAT";
            IsValid = "IsValidSAT";
            ClaveNomina = "ClaveNominaSAT";
            TipoNomina = "TipoNominaSAT";
            PeriodicidadPago = "PeriodicidadPagoSAT";
            FechaPago = "FechaPagoSAT";
            PolizaGenerada = "PolizaGeneradaSAT";
            FechaGeneracionPoliza = "FechaGeneracionPolizaSAT";
            FechaFacturacion = "FechaFacturacionSAT";
            CanceladoContabilizado = "CanceladoContabilizadoSAT";
            AcuseCancelado = "AcuseCanceladoSAT";
            Descuento = "DescuentoSAT";
            ISHPorcentaje = "ISHPorcentajeSAT";
            ISHImporte = "ISHImporteSAT";
            VersionCFDI = "VersionSAT";
            FormaDePago = "FormaDePagoSAT";
            MetodoDePago = "MetodoDePagoSAT";
            EstatusSAT = "EstatusSAT";
            FechaIniSAT = "FechaIniSAT";
            FechaUltSAT = "FechaActualizacionSAT";
            MontoPago = "MontoPagoSAT";
            FechaCancelacion = "FechaCancelacionSAT";
            FechaCambioEstatus = "FechaCambioEstatusSAT";
            LugarExpedicion = "LugarExpedicionSAT";
            Observaciones1 = "ObservacionesSAT1";
            Observaciones2 = "ObservacionesSAT2";
            Observaciones3 = "ObservacionesSAT3";
            Observaciones4 = "ObservacionesSAT4";
            Observaciones5 = "ObservacionesSAT5";
        }
    }
}
