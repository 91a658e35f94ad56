using System;

namespace SATProcessCore.EntityObjects.SATWSProcess
{
    /// <summary>
    /// A check (repaso) of a project's period: which user requests review a week, a month or a
    /// chosen range again, who sent it and how it goes (book ConciliarRepasoWS of the central
    /// database).
    /// </summary>
    public class CLS_Repaso_Info
    {
        /// <summary>
        /// The DAL stores these numbers in TipoCFDI, so members keep their explicit values.
        /// </summary>
        public enum Tipo_Comprobante
        {
            /// <summary>
            /// Emitidos_Recibidos covers both issued and received invoices in one check.
            /// </summary>
            Emitidos = 0,
            Recibidos = 1,
            Emitidos_Recibidos = 2
        }

        /// <summary>
        /// The DAL stores the number in ModoEnvio.
        /// </summary>
        public enum Modo_Envio
        {
            Usuario = 0,
            ServerZero = 1,
            AuditaNetService = 2
        }

        public enum Estatus_Solicitud
        {
            /// <summary>
            /// Procesando is 0, so a newly created Info starts in this state.
            /// </summary>
            Procesando = 0,
            Detenido = 1,
            Completado = 2
        }

        public enum Tipo_Repaso
        {
            /// <summary>
            /// Ninguno is 0, so a newly created Info has no kind until one is set.
            /// </summary>
            Ninguno = 0,
            Mensual = 1,
            Especial = 2,
            Semanal = 3
        }

        public class FieldNames
        {
            public const string ID = "NUM_DOC";
            public const string IdInterno = "IdInterno";
            public const string Fecha = "Fecha";
            public const string FechaInicial = "FechaInicial";
            public const string FechaFinal = "FechaFinal";
            public const string EstatusSolicitud = "EstatusSolicitud";
            public const string ModoEnvio = "ModoEnvio";
            public const string TipoCFDI = "TipoCFDI";
            public const string TipoRepaso = "TipoRepaso";
            public const string IDProyecto = "IDProyecto";
        }

        public int ID { get; set; }
        public string IdInterno { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        public Estatus_Solicitud EstatusSolicitud { get; set; }
        public Modo_Envio ModoEnvio { get; set; }
        public Tipo_Comprobante TipoCFDI { get; set; }
        public Tipo_Repaso TipoRepaso { get; set; }
        public int IDProyecto { get; set; }
    }
}
