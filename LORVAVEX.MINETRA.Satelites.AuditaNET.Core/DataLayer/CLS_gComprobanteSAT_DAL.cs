namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// AuditaNET's book of the CFDI invoices: a header per CFDI (IdgMaestraSAT, its document of
    /// gMaestraSAT) and a detail row per concept.
    /// </summary>
    public class CLS_gComprobanteSAT_DAL
    {
        public const string m_BookName = "gComprobanteSATENC";

        public string BookName
        {
            get { return m_BookName; }
        }
    }
}
