// Stands in for DevExpress (the printing system's print of a grid): prints a table of captions and
// rows as text, page after page, with its title on the first page and its footer after the rows.
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace DevExpress.XtraPrinting
{
    internal class TablePrintDocument : PrintDocument
    {
        private readonly TableExport Table;
        private int NextRow;

        public TablePrintDocument(TableExport Table)
        {
            this.Table = Table;
            DocumentName = Table.Title;
            DefaultPageSettings.Landscape = Table.Captions.Length > 6;
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            NextRow = 0;
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            using (Font font = new Font(FontFamily.GenericSansSerif, 7))
            using (Font bold = new Font(font, FontStyle.Bold))
            {
                Rectangle area = e.MarginBounds;
                float lineHeight = font.GetHeight(e.Graphics) + 2;
                float columnWidth = area.Width / (float)System.Math.Max(1, Table.Captions.Length);
                float y = area.Top;
                if (NextRow == 0 && Table.Title.Length > 0)
                {
                    e.Graphics.DrawString(Table.Title, new Font(font.FontFamily, 11, FontStyle.Bold), Brushes.Black, area.Left, y);
                    y += 2 * lineHeight;
                }
                DrawLine(e.Graphics, Table.Captions, bold, area.Left, y, columnWidth, lineHeight);
                y += lineHeight;
                while (NextRow < Table.Rows.Count && y + lineHeight <= area.Bottom)
                {
                    DrawLine(e.Graphics, Table.Rows[NextRow].Select(value => value?.ToString() ?? "").ToArray(), font, area.Left, y, columnWidth, lineHeight);
                    y += lineHeight;
                    NextRow++;
                }
                if (NextRow >= Table.Rows.Count && !string.IsNullOrEmpty(Table.Footer))
                {
                    e.Graphics.DrawString(Table.Footer, bold, Brushes.Black, area.Left, y + lineHeight);
                }
                e.HasMorePages = NextRow < Table.Rows.Count;
            }
        }

        private static void DrawLine(Graphics Graphics, string[] Texts, Font Font, float Left, float Y, float ColumnWidth, float LineHeight)
        {
            using (StringFormat format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            {
                for (int c = 0; c < Texts.Length; c++)
                {
                    Graphics.DrawString(Texts[c], Font, Brushes.Black, new RectangleF(Left + c * ColumnWidth, Y, ColumnWidth - 2, LineHeight), format);
                }
            }
        }
    }
}
