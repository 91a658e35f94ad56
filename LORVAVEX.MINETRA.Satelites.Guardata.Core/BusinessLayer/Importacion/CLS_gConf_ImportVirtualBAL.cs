using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.Importacion
{
    /// <summary>
    /// The book of the configurations of the virtual import (options GKB and GKC, xGDC340010 and
    /// xGDC350010): the external database and table a configuration reads CFDI from. Nothing in the
    /// code reads or writes it yet: its fields are the plainest its name implies.
    /// </summary>
    public class CLS_gConf_ImportVirtualBAL
    {
        public const string BookName = "gConf_ImportVirtual";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Configuracion de la importacion virtual",
                "Nombre", "Servidor", "BaseDatos", "Usuario", "Password", "Tabla", "Filtro:TEXTO:1000",
                "Activo:SINO");
        }
    }
}
