/*
 * Holds one local-tax equivalence row that pairs ImpuestoLocal with a TextAlias. The class is
 * internal, and its column constants live in DataBaseFieldName, where Id maps to NUM_DOC.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    class CLS_EquivalenciasImpLocal_Info
    {
        public class DataBaseFieldName
        {
            public const string ID = "NUM_DOC";
            public const string ImpuestoLocal = "ImpuestoLocal";
            public const string TextAlias = "TextAlias";
        }

        public int Id { get; set; }
        public string ImpuestoLocal { get; set; }
        public string TextAlias { get; set; }
    }
}
