using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    #region CLS_EstatusInfo
    /// <summary>
    /// Status catalogue entry.
    /// </summary>
    public class CLS_EstatusInfo
    {
        /// <summary>
        /// Values are stored as numbers; insert new members only at the end so existing codes keep
        /// their meaning.
        /// </summary>
        public enum valEstatus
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
            NoRespondida,//Nuevo para reintentar solo la validacion de la solicitud
            Detenido, //Wcf cuando el proceso se ha detenido a nivel aplicación (Consola o servicio)
            NoLogrado,
            PorDividir,
            Desconocido,
            EnColaDescarga,
            PorDescargar,
            Extraido,
            Finalizado,
            PorExtraer,
            PorImportar,
            DetenidoPorEntorno, //Wcf cuando el proceso se ha detenido por el entorno (Contingencia de energia electrica)
            DetenidoPorSAT, //Wcf cuando el proceso se ha detenido por indisponibilidad del SAT
            ExtraccionDetenidaPorEntorno,
            /// <summary>
            /// Set explicitly to 36, which equals its implicit position; members after it continue
            /// from 37.
            /// </summary>
            PaqueteIcompleto = 36,
            ImportacionDetenidaPorEntorno,
            aFinalizar, // Flag para evitar procesar paquetes en estatus Finalizado antes de que se endepgen en NC_Download 
            Reintento,
            NoEncontrada,   //Paquete no encontrado -> Devuelve el SAT en peticion 3, el paquete no se ha terminado de crear
            ErrorInterno    //El paquete al momento de creación por el SAT presento un error por falta de espacio o similares
        }

        public class FieldNames
        {

            public const String Id = "NUM_DOC";

            public const String TEstatus = "TEstatus";

            public const String Estatus = "Estatus";

        }
        public int Id { get; set; }

        public double TEstatus { get; set; }

        public string Estatus { get; set; }

    }
    #endregion
}
