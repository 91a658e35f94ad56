namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Divisas
{
    /// <summary>
    /// The foreign-currency extension (divisas:Divisas) of a CFDI of gMaestraSAT, as the Divisas
    /// book keeps it. Id is the document (NUM_DOC); 0 for one not saved yet.
    /// </summary>
    public class CLS_Divisas_Info
    {
        public int Id { get; set; }
        public int IdgMaestrasat { get; set; }
        public string UUIDSAT { get; set; }
        public string Version { get; set; }
        public string TipodeOperacion { get; set; }
    }
}
