using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The series of CFDI each user may see (book aud_userserie, table Aud_UserSerie: Serie and the
    /// user's initials in AsignadoAUsuario), which CLS_gMaestraDAL filters the master book by.
    /// </summary>
    public class CLS_UserSerieBAL
    {
        public const string BookName = "aud_userserie";
        public const string HeaderTableName = "Aud_UserSerie";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.BuildWithTable(AssemblyName, BookName, HeaderTableName, "Series por usuario", "Serie", "AsignadoAUsuario");
        }
    }
}
