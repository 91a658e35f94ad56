using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion
{
    /// <summary>
    /// The book of the stored procedures an import configuration (gConf_ImportVirtual) runs after
    /// importing. Nothing in the code reads or writes it yet: its fields are the plainest its name
    /// implies.
    /// </summary>
    public class CLS_Conf_Import_SPBAL
    {
        public const string BookName = "Conf_Import_SP";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Procedimientos de la importacion",
                "IdConf:NUMERO:10", "Procedimiento", "Orden:NUMERO", "Activo:SINO");
        }
    }
}
