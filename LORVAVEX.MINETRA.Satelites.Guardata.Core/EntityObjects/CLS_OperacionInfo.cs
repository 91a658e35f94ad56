using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// An operation document of a book (BookId, Id) and the CFDI receipt stored for it
    /// (CfdId in the book CfdBookId).
    /// </summary>
    public class CLS_OperacionInfo
    {
        public int Id { get; set; }
        public int BookId { get; set; }
        public DateTime FechaFactura { get; set; }
        public CLS_TipoComprobanteInfo TipoComprobante { get; set; }
        public int CfdId { get; set; }
        public int CfdBookId { get; set; }
    }
}
