using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The names of the groups of CFDI of Guardata's master book; the books screens carry it in
    /// their settings (GeneralSettings.GruposNombresBAL), AuditaNET's screens its SAT book's version.
    /// </summary>
    public class CLS_GruposNombresBAL
    {
        public const string BookName = "gGruposNombre";

        /// <summary>
        /// The named groups of CFDI (gGruposComprobantes), with the month and year they belong to.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Grupos de comprobantes", "Nombre:TEXTO:255", "MesGrupo:NUMERO", "AnioGrupo:NUMERO");
        }
    }
}
