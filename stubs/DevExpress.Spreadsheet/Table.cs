// Stands for DevExpress.Spreadsheet.Table: a table of a sheet and its banding.
using ClosedXML.Excel;

namespace DevExpress.Spreadsheet
{
    public class Table
    {
        private readonly IXLTable XLTable;

        internal Table(IXLTable XLTable)
        {
            this.XLTable = XLTable;
        }

        public bool ShowTableStyleRowStripes
        {
            get { return XLTable.ShowRowStripes; }
            set { XLTable.ShowRowStripes = value; }
        }

        public bool ShowTableStyleColumnStripes
        {
            get { return XLTable.ShowColumnStripes; }
            set { XLTable.ShowColumnStripes = value; }
        }
    }
}
