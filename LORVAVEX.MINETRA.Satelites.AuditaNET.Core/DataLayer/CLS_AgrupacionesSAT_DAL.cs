using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// The classifications of the CFDI of AuditaNET's master book (book gAgrupacionesSAT).
    /// </summary>
    public class CLS_AgrupacionesSAT_DAL : CLS_AgrupacionesDAL
    {
        public new const string m_BookName = "gAgrupacionesSAT";

        public override string BookName
        {
            get { return m_BookName; }
        }
    }
}
