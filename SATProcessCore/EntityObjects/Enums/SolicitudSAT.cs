/*
 * Defines the invoice side and the status values a request can take, with extra names that alias
 * existing values. Status members are implicitly numbered in declaration order, so inserting or
 * reordering one shifts the number of every member after it.
 */
namespace SATProcessCore.EntityObjects.Enums
{
    public class SolicitudSAT
    {
        public enum InvoiceType
        {
            Emited,
            Received,
            /// <summary>
            /// Issued, Emitidas and SentInvoices all equal Emited (0); ReceivedInvoices equals
            /// Received (1).
            /// </summary>
            Issued = Emited,
            Emitidas = Emited,
            SentInvoices = Emited,
            ReceivedInvoices = Received
        }
        public enum Status
        {
            Nueva,
            Aceptada,
            EnProceso,
            Terminada,
            Error,
            Rechazada,
            Vencida,
            Descargando,
            Extrayendo,
            Importando,
            EsperaDescarga,
            Importada,
            DescargaFallida,
            ExtraccionFallida,
            ImportacionFallida,
            Recuperacion,
            Recuperando,
            EsperaRecuperacion,
            RecuperacionFallida,
            Recuperada,
            Descargada,
            NoRespondida,
            Detenido,
            NoLogrado,
            PorDividir,
            Desconocido,
            EnColaDescarga,
            PorDescargar,
            Extraido,
            Finalizado,
            PorExtraer,
            PorImportar,
            DetenidoPorEntorno,
            DetenidoPorSAT,
            ExtraccionDetenidaPorEntorno,
            /// <summary>
            /// The explicit 36 leaves 35 unused: ExtraccionDetenidaPorEntorno just above is 34, and
            /// ImportacionDetenidaPorEntorno below continues at 37, running up to
            /// EnProcesoSinConexion at 47.
            /// </summary>
            PaqueteIcompleto = 36,
            ImportacionDetenidaPorEntorno,
            aFinalizar,
            Reintento,
            NoEncontrada,
            ErrorInterno,
            Dividida,
            Expirada,
            DivisionMaximaAlcanzada,
            Descartada,
            TerminadaSinVerificar,
            EnProcesoSinConexion,
            /// <summary>
            /// Aliases reuse existing values: Solicitada is 0 like Nueva, and both Recuperado and
            /// RecuperacionCompleta are 19 like Recuperada.
            /// </summary>
            Solicitada = Nueva,
            SolicitudAceptada = Aceptada,
            TerminadaEnviada = Terminada,
            ExceptionSolicitud = Error,
            EsperaExtraccion = PorExtraer,
            EsperaImportacion = PorImportar,
            Recuperado = Recuperada,
            RecuperacionCompleta = Recuperada
        }
    }
}
