using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer
{
    /// <summary>
    /// One column of a book document to write: its name, its value as text and how that text is
    /// read (text when no type is given).
    /// </summary>
    public class CLS_FieldValues
    {
        public string FieldName { get; set; }
        public string Value { get; set; }
        public ModEnums.FieldType FieldType { get; set; }

        public CLS_FieldValues(string FieldName, string Value) : this(FieldName, Value, ModEnums.FieldType.Text) { }

        /// <summary>
        /// The parameters keep the names of the columns of the books' field list (C_NOM_COL,
        /// C_VAL, C_TIP_DAT), by which some callers pass them.
        /// </summary>
        public CLS_FieldValues(string C_NOM_COL, string C_VAL, ModEnums.FieldType C_TIP_DAT)
        {
            this.FieldName = C_NOM_COL;
            this.Value = C_VAL;
            this.FieldType = C_TIP_DAT;
        }
    }
}
