using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// Business layer of the payments complement books, over CLS_ComplementosPagosDAL.
    /// </summary>
    public partial class CLS_ComplementosPagosBAL
    {
        protected readonly CLS_ComplementosPagosDAL m_ComplementosPagosDAL;

        public CLS_ComplementosPagosBAL() : this(new CLS_ComplementosPagosDAL())
        {
        }

        /// <summary>
        /// Over the books another DAL names (AuditaNET's SAT books).
        /// </summary>
        protected CLS_ComplementosPagosBAL(CLS_ComplementosPagosDAL ComplementosPagosDAL)
        {
            m_ComplementosPagosDAL = ComplementosPagosDAL;
        }

        /// <summary>
        /// The books of the payments and of the documents they pay.
        /// </summary>
        public string BookName2
        {
            get { return m_ComplementosPagosDAL.BookName2; }
        }

        public string BookName3
        {
            get { return m_ComplementosPagosDAL.BookName3; }
        }

        public string ConnectionString
        {
            get { return m_ComplementosPagosDAL.ConnectionString; }
            set { m_ComplementosPagosDAL.ConnectionString = value; }
        }
    }
}
