namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// A company of a multi-company import (book gComCon): its RFC and the connection string of
    /// its database.
    /// </summary>
    public class CLS_CompConInfo
    {
        public int Id { get; set; }
        public string RFC { get; set; }
        public string Conn { get; set; }
    }
}
