using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The books of the payments complement: BookName2 is the book of the Pago elements.
    /// </summary>
    public partial class CLS_ComplementosPagosDAL
    {
        public const string m_BookName2 = "ComplementosPagosPago";

        public virtual string BookName2
        {
            get
            {
                return m_BookName2;
            }
        }

        public const string m_BookName3 = "ComplementosPagosDoctoRelacionado";

        /// <summary>
        /// The book of the documents each payment pays.
        /// </summary>
        public virtual string BookName3
        {
            get
            {
                return m_BookName3;
            }
        }

        public virtual CLS_Pago.FieldNames FieldName2
        {
            get
            {
                return new CLS_Pago.FieldNames();
            }
        }
    }
}
