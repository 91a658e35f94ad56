using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer
{
    /// <summary>
    /// The fields of a book template, in the order they were added.
    /// </summary>
    public class CLS_Template_Field_Collection : List<CLS_Template_Fields>
    {
        /// <summary>
        /// True when the template has a field of that name (case-insensitive) in any section.
        /// </summary>
        public bool Contains(string FieldName)
        {
            return Exists(x => string.Equals(x.FieldName, FieldName, System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The field of that name (case-insensitive) in that section ('E' header, 'D' detail);
        /// null when the template has none.
        /// </summary>
        public CLS_Template_Fields GetField(string FieldName, char SectionType)
        {
            return Find(x => x.SectionType == SectionType && string.Equals(x.FieldName, FieldName, System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
