using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The branches whose CFDI each user may see (book aud_usersucursal, table Aud_UserSucursal:
    /// Sucursal and the user's initials in AsignadoAUsuario), which CLS_gMaestraDAL filters the
    /// master book by.
    /// </summary>
    public class CLS_UserSucursalBAL
    {
        public const string BookName = "aud_usersucursal";
        public const string HeaderTableName = "Aud_UserSucursal";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.BuildWithTable(AssemblyName, BookName, HeaderTableName, "Sucursales por usuario", "Sucursal", "AsignadoAUsuario");
        }
    }
}
