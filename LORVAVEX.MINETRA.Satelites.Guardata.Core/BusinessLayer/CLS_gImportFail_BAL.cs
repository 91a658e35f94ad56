using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The book of the CFDI files whose import failed, with the error that stopped each one (option
    /// GKA, xGDC360010). Nothing in the code writes it yet: its fields are the plainest its name
    /// implies.
    /// </summary>
    public class CLS_gImportFail_BAL
    {
        public const string BookName = "gImportFail";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Comprobantes que no se pudieron importar",
                "FileName:TEXTO:255", "FullFileName:TEXTO:1000", "UUID:TEXTO:36", "Origen",
                "Error:TEXTO:4000", "FechaImportacion:FECHA", "Usuario");
        }
    }
}
