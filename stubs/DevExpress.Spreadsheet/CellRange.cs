// Stands for DevExpress.Spreadsheet.CellRange: a rectangle of cells; its bounds are counted from 0.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class CellRange
    {
        internal readonly IXLRange Range;

        internal CellRange(IXLRange Range)
        {
            this.Range = Range;
        }

        public int TopRowIndex
        {
            get { return Range.RangeAddress.FirstAddress.RowNumber - 1; }
        }

        public int BottomRowIndex
        {
            get { return Range.RangeAddress.LastAddress.RowNumber - 1; }
        }

        public int LeftColumnIndex
        {
            get { return Range.RangeAddress.FirstAddress.ColumnNumber - 1; }
        }

        public int RightColumnIndex
        {
            get { return Range.RangeAddress.LastAddress.ColumnNumber - 1; }
        }

        /// <summary>
        /// The range's format, to be changed and then applied by EndUpdateFormatting.
        /// </summary>
        public Formatting BeginUpdateFormatting()
        {
            return new Formatting(Range.Style.Font.FontName, Range.Style.Font.FontSize);
        }

        public void EndUpdateFormatting(Formatting formatting)
        {
            Range.Style.Font.FontName = formatting.Font.Name;
            Range.Style.Font.FontSize = formatting.Font.Size;
        }
    }
}
