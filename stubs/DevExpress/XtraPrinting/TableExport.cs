// Stands in for DevExpress (the printing system's export of a grid or pivot grid): writes a table
// of captions and rows, as a control shows them, to an Excel workbook (ClosedXML) or a PDF document
// (PdfSharpCore).
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace DevExpress.XtraPrinting
{
    internal class TableExport
    {
        private const double Margin = 36;
        private const double LineHeight = 12;
        private const string FontName = "DejaVu Sans";

        public TableExport(string Title, string[] Captions)
        {
            this.Title = Title ?? "";
            this.Captions = Captions;
        }

        public string Title { get; private set; }
        public string[] Captions { get; private set; }

        /// <summary>
        /// The rows: a value per caption (a number, date or bool keeps its type in a workbook).
        /// </summary>
        public List<object[]> Rows { get; } = new List<object[]>();

        /// <summary>
        /// A line under the rows (the summaries), or null.
        /// </summary>
        public string Footer { get; set; }

        /// <summary>
        /// Writes the table to a workbook of one sheet, captions in bold on the first row. An .xls
        /// name gets the same Office Open XML workbook, which Excel and LibreOffice open by content.
        /// </summary>
        public void SaveWorkbook(string FilePath)
        {
            using (XLWorkbook book = new XLWorkbook())
            {
                string name = string.IsNullOrWhiteSpace(Title) ? "Datos" : new string(Title.Where(c => "[]*?/\\:".IndexOf(c) < 0).ToArray());
                IXLWorksheet sheet = book.Worksheets.Add(name.Length > 31 ? name.Substring(0, 31) : name.Length == 0 ? "Datos" : name);
                for (int c = 0; c < Captions.Length; c++)
                {
                    sheet.Cell(1, c + 1).Value = Captions[c];
                    sheet.Cell(1, c + 1).Style.Font.Bold = true;
                }
                for (int r = 0; r < Rows.Count; r++)
                {
                    for (int c = 0; c < Captions.Length && c < Rows[r].Length; c++)
                    {
                        object value = Rows[r][c];
                        sheet.Cell(r + 2, c + 1).Value = XLCellValue.FromObject(value == null || value is DBNull ? "" : value is IConvertible ? value : value.ToString());
                    }
                }
                if (!string.IsNullOrEmpty(Footer))
                {
                    sheet.Cell(Rows.Count + 2, 1).Value = Footer;
                    sheet.Cell(Rows.Count + 2, 1).Style.Font.Bold = true;
                }
                sheet.Columns().AdjustToContents();
                using (System.IO.MemoryStream content = new System.IO.MemoryStream())
                {
                    book.SaveAs(content);
                    System.IO.File.WriteAllBytes(FilePath, content.ToArray());
                }
            }
        }

        /// <summary>
        /// Writes the table as text to a PDF document: the title, the captions, a line per row, the
        /// footer; the columns share the page's width (landscape when there are many).
        /// </summary>
        public void SavePdf(string FilePath)
        {
            using (PdfDocument document = new PdfDocument())
            {
                XFont font = new XFont(FontName, 7);
                XFont bold = new XFont(FontName, 7, XFontStyle.Bold);
                PdfPage page = null;
                XGraphics graphics = null;
                double y = 0;
                double columnWidth = 0;
                Action newPage = () =>
                {
                    graphics?.Dispose();
                    page = document.AddPage();
                    page.Orientation = Captions.Length > 6 ? PdfSharpCore.PageOrientation.Landscape : PdfSharpCore.PageOrientation.Portrait;
                    graphics = XGraphics.FromPdfPage(page);
                    columnWidth = (page.Width.Point - 2 * Margin) / Math.Max(1, Captions.Length);
                    y = Margin;
                    if (document.PageCount == 1 && Title.Length > 0)
                    {
                        graphics.DrawString(Title, new XFont(FontName, 11, XFontStyle.Bold), XBrushes.Black, new XPoint(Margin, y));
                        y += 2 * LineHeight;
                    }
                    DrawLine(graphics, Captions, bold, y, columnWidth);
                    y += LineHeight;
                };
                newPage();
                foreach (object[] row in Rows)
                {
                    if (y > page.Height.Point - Margin)
                    {
                        newPage();
                    }
                    DrawLine(graphics, row.Select(value => value == null || value is DBNull ? "" : value.ToString()).ToArray(), font, y, columnWidth);
                    y += LineHeight;
                }
                if (!string.IsNullOrEmpty(Footer))
                {
                    graphics.DrawString(Footer, bold, XBrushes.Black, new XPoint(Margin, y + LineHeight));
                }
                graphics.Dispose();
                document.Save(FilePath);
            }
        }

        private static void DrawLine(XGraphics Graphics, string[] Texts, XFont Font, double Y, double ColumnWidth)
        {
            for (int c = 0; c < Texts.Length; c++)
            {
                string text = Texts[c] ?? "";
                while (text.Length > 1 && Graphics.MeasureString(text, Font).Width > ColumnWidth - 2)
                {
                    text = text.Substring(0, text.Length - 1);
                }
                Graphics.DrawString(text, Font, XBrushes.Black, new XPoint(Margin + c * ColumnWidth, Y));
            }
        }
    }
}
