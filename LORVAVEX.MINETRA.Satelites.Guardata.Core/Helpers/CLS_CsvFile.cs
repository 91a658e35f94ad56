/*
 * Reads a comma-separated UTF-8 file, with quoted fields allowed, into a DataTable of string
 * columns: the trimmed first record names the columns and each later record becomes a row. An
 * empty file gives a table with no columns.
 */
using System.Data;
using System.Text;
using Microsoft.VisualBasic.FileIO;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.Helpers
{
    /// <summary>
    /// Comma-separated files (quoted fields allowed) read into a table: the first line names the
    /// columns, every other line is a row.
    /// </summary>
    public static class CLS_CsvFile
    {
        public static DataTable Read(string FileName)
        {
            DataTable table = new DataTable();
            using (TextFieldParser parser = new TextFieldParser(FileName, Encoding.UTF8) { TextFieldType = FieldType.Delimited, HasFieldsEnclosedInQuotes = true })
            {
                parser.SetDelimiters(",");
                if (parser.EndOfData)
                    return table;
                foreach (string column in parser.ReadFields())
                    table.Columns.Add(column.Trim());
                while (!parser.EndOfData)
                {
                    string[] fields = parser.ReadFields();
                    DataRow row = table.NewRow();
                    // Fields beyond the header's count are dropped and missing ones stay DBNull:
                    // with 3 names, a record of 5 fields keeps its first 3.
                    for (int i = 0; i < table.Columns.Count && i < fields.Length; i++)
                        row[i] = fields[i].Trim();
                    table.Rows.Add(row);
                }
            }
            return table;
        }
    }
}
