using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    /// <summary>
    /// The groups the CFDI of Guardata's master book are gathered in; the books screens carry it in
    /// their settings (GeneralSettings.GruposBAL), AuditaNET's screens its SAT book's version.
    /// </summary>
    public class CLS_GruposComprobantesBAL
    {
        public const string BookName = "gGruposComprobantes";

        /// <summary>
        /// The book that puts CFDI into named groups (gGruposNombre, GruposNombreId), with the
        /// month and year of each CFDI, which CLS_Guardata copies to its group.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructureBuilder.Build(AssemblyName, BookName, "Comprobantes de los grupos", "GruposNombreId:NUMERO:10", "IdgMaestra:NUMERO:10", "UUID:TEXTO:36", "Mes", "Año:NUMERO");
        }
    }
}
