using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// Files attached to the documents of a book (PDF of a CFDI, exported layouts...).
    /// </summary>
    public class CLS_FileAttach
    {
        private readonly CLS_FileAttachDAL FileAttachDAL = new CLS_FileAttachDAL();

        public string ConnectionString
        {
            get { return FileAttachDAL.ConnectionString; }
            set { FileAttachDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Saves the file; returns its Id.
        /// </summary>
        public int Save(CLS_FileAttachInfo FileAttachInfo)
        {
            return FileAttachDAL.Save(FileAttachInfo);
        }

        /// <summary>
        /// The file with that Id (its data only when WithData); null when there is none.
        /// </summary>
        public CLS_FileAttachInfo GetFileAttach(int Id, bool WithData)
        {
            return FileAttachDAL.GetFileAttach(Id, WithData);
        }

        /// <summary>
        /// The latest file attached to document IdSec of ProgramSec; null when there is none.
        /// </summary>
        public CLS_FileAttachInfo GetFileAttach(string ProgramSec, int IdSec, bool WithData)
        {
            return FileAttachDAL.GetFileAttach(ProgramSec, IdSec, WithData);
        }
    }
}
