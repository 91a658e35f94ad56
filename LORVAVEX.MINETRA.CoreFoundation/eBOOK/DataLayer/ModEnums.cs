namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    /// <summary>
    /// Enumerations of the book layer.
    /// </summary>
    public static class ModEnums
    {
        /// <summary>
        /// How the text value of a book field is read: text, number, date or logical. The callers
        /// name each kind in several ways; the names of one kind share its value.
        /// </summary>
        public enum FieldType
        {
            Text = 0,
            TEXT = Text, Texto = Text, String = Text, Campo = Text, cTEXTO = Text, cNUMERO = Text, ftString = Text, vString = Text, entFld_cString = Text,
            Number = 1,
            INTxt = Number, Int32 = Number, Numero = Number, Numeric = Number, NumberType = Number, TYPE_NUMERIC = Number, NumeroEntero = Number, Int = Number, INTEGER = Number,
            Double = Number, Float = Number, cENTERO = Number, ftNumber = Number, ftNumeric = Number, vInt = Number, entFld_cInt = Number,
            Date = 2,
            DATExt = Date, DATE = Date, Fecha = Date, DateTime = Date, Datetime = Date, TYPE_DATE = Date, cFECHAHORA = Date, ftDate = Date, ftDateTime = Date, vDate = Date,
            Logic = 3,
            Logico = Logic, Bit = Logic, cBOOLEANO = Logic, ftBoolean = Logic, entFld_cBoolean = Logic, NumberB = Logic,
            /// <summary>
            /// Text the save routine stores encrypted (AES-256), read back with CLS_Encryption.AES256_Decrypt.
            /// </summary>
            ENCRYPTION = 4
        }
    }
}
