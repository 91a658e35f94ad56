using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Multiempresa
{
    /// <summary>
    /// The book of the companies a multi-company import runs over (its log: gBitacoraMultiempresa):
    /// the RFC and the folder or project of each one. Nothing in the code reads or writes it yet:
    /// its fields are the plainest its name implies.
    /// </summary>
    public class CLS_gConfigMultiempresa_BAL
    {
        public const string BookName = "gConfigMultiempresa";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Configuracion multiempresa",
                "RFC", "RazonSocial:TEXTO:500", "Proyecto", "Carpeta:TEXTO:1000", "Activo:SINO");
        }
    }
}
