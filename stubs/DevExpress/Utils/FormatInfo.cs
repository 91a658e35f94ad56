// Stands in for DevExpress (DevExpress.Utils.FormatInfo): the display format of a column or an editor.
using System;

namespace DevExpress.Utils
{
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = "";

        /// <summary>
        /// The value as text: a composite format ("{0:c2}") or a plain one ("C", "dd/MM/yyyy").
        /// </summary>
        public string GetDisplayText(object Value)
        {
            if (Value == null || Value == DBNull.Value)
            {
                return "";
            }
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString))
            {
                return Value.ToString();
            }
            if (FormatString.Contains("{0"))
            {
                return string.Format(FormatString, Value);
            }
            IFormattable formattable = Value as IFormattable;
            return formattable != null ? formattable.ToString(FormatString, null) : Value.ToString();
        }
    }
}
