// Stands for DevExpress.Spreadsheet.CellValue: the value of a cell, text or number.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class CellValue
    {
        internal readonly XLCellValue Value;

        internal CellValue(XLCellValue Value)
        {
            this.Value = Value;
        }

        /// <summary>
        /// The text of a text cell; null for any other kind of value.
        /// </summary>
        public string TextValue
        {
            get { return Value.IsText ? Value.GetText() : null; }
        }

        public static implicit operator CellValue(double value)
        {
            return new CellValue(value);
        }
    }
}
