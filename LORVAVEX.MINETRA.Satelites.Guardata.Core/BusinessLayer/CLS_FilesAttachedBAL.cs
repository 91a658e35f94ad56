using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The book of the files attached to the CFDI of the master book (IdgMaestra). Nothing in the
    /// code reads or writes it yet: its fields are the plainest its name implies.
    /// </summary>
    public class CLS_FilesAttachedBAL
    {
        public const string BookName = "gFilesAttached";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Archivos adjuntos de los comprobantes",
                "IdgMaestra:NUMERO:10", "UUID:TEXTO:36", "FileName:TEXTO:255", "FullFileName:TEXTO:1000");
        }
    }
}
