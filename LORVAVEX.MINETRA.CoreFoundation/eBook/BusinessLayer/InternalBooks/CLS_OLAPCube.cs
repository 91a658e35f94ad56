using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The OLAP cubes of the project.
    /// </summary>
    public class CLS_OLAPCube
    {
        /// <summary>
        /// Each instance has one DAL, and ConnectionString reads and writes straight through to it,
        /// so setting it here changes the connection used by FindBy and Save.
        /// </summary>
        private readonly CLS_OLAPCubeDAL OLAPCubeDAL = new CLS_OLAPCubeDAL();

        public string ConnectionString
        {
            get { return OLAPCubeDAL.ConnectionString; }
            set { OLAPCubeDAL.ConnectionString = value; }
        }

        public List<CLS_OLAPCubeInfo> FindBy(CLS_OLAPCubeInfo Where)
        {
            return OLAPCubeDAL.FindBy(Where);
        }

        /// <summary>
        /// Saves the cube; returns its Id.
        /// </summary>
        public int Save(CLS_OLAPCubeInfo OLAPCubeInfo)
        {
            return OLAPCubeDAL.Save(OLAPCubeInfo);
        }
    }
}
