using System;

namespace SATProcessCore.EntityObjects.SATWSProcess
{
    /// <summary>
    /// Number of invoices SAT reports for one day and one type (issued or received), row of the
    /// SAT_CFDI_Diario book.
    /// </summary>
    public class CLS_SatCfdiDiarioInfo
    {
        public enum Tipo
        {
            Emitidos = 0,
            Recibidos = 1,
            Emitido = Emitidos,
            Emitida = Emitidos,
            Recibido = Recibidos,
            Recibida = Recibidos
        }

        public enum TEstatus
        {
            NoExistente = 0,
            Existente = 1
        }

        public enum MetodoVerificacion
        {
            WebService = 0,
            WebScraping = 1
        }

        public int Id { get; set; }
        public DateTime Fecha { get; set; }
        public Tipo TipoComprobante { get; set; }
        public int Cantidad { get; set; }
        /// <summary>
        /// True when the day holds more invoices than one SAT request returns.
        /// </summary>
        public bool MasQuinientos { get; set; }
        public TEstatus Estatus { get; set; }
        public int IdSolicitud { get; set; }
        public bool Actualizado { get; set; }
        public MetodoVerificacion VerificadoCon { get; set; }
    }
}
