namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>
    /// The purchase order number (numOrden) an invoice's addenda carries, with the invoice's UUID.
    /// </summary>
    public class CLS_AddendaNumOrden_Info
    {
        public string numOrden { get; set; }
        public string UUID { get; set; }
    }
}
