using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Business layer of the payments complement books, over CLS_ComplementosPagosDAL.
    /// </summary>
    public partial class CLS_ComplementosPagosBAL
    {
        private readonly CLS_ComplementosPagosDAL m_ComplementosPagosDAL = new CLS_ComplementosPagosDAL();

        public string ConnectionString
        {
            get { return m_ComplementosPagosDAL.ConnectionString; }
            set { m_ComplementosPagosDAL.ConnectionString = value; }
        }
    }
}
