namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// One of the catalogs the CFDI fill (eClient, eSupplier, eEmployee, eProduct,
    /// eProductSupplier), by its book's name.
    /// </summary>
    public class CLS_CatalogDAL : CLS_BookDataObject
    {
        private readonly string m_BookName;

        public CLS_CatalogDAL(string BookName)
        {
            m_BookName = BookName;
        }

        public override string BookName
        {
            get { return m_BookName; }
        }
    }
}
