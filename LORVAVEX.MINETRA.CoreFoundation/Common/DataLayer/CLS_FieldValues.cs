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

        public CLS_FieldValues(string FieldName, string Value, ModEnums.FieldType FieldType)
        {
            this.FieldName = FieldName;
            this.Value = Value;
            this.FieldType = FieldType;
        }
    }
}
