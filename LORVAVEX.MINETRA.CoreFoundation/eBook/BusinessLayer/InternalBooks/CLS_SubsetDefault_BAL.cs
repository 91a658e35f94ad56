using System;
using System.Data;
using System.Linq;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    /// <summary>
    /// The default export of a subset: its header rows joined to its detail rows.
    /// </summary>
    public class CLS_SubsetDefault_BAL
    {
        /// <summary>
        /// One row per header and detail row whose RelationShipFieldEnc equals the detail's
        /// RelationShipFieldDet (compared as text), with the header's columns then the detail's (a
        /// detail column named like a header one gets the suffix "_Det"); a header with no detail
        /// keeps one row with its detail columns empty. Without detail rows (null) the header rows
        /// come back as they are.
        /// </summary>
        public DataTable GetMergedTable(DataTable Header, string RelationShipFieldEnc, DataTable Detail, string RelationShipFieldDet)
        {
            if (Header == null)
            {
                throw new ArgumentNullException("Header");
            }
            if (Detail == null)
            {
                return Header.Copy();
            }
            DataTable merged = Header.Clone();
            merged.TableName = Header.TableName;
            foreach (DataColumn column in Detail.Columns)
            {
                merged.Columns.Add(merged.Columns.Contains(column.ColumnName) ? column.ColumnName + "_Det" : column.ColumnName, column.DataType);
            }
            ILookup<string, DataRow> details = Detail.Rows.Cast<DataRow>().ToLookup(row => Convert.ToString(row[RelationShipFieldDet]));
            foreach (DataRow header in Header.Rows)
            {
                DataRow[] rows = details[Convert.ToString(header[RelationShipFieldEnc])].ToArray();
                foreach (DataRow detail in rows.Length > 0 ? rows : new DataRow[] { null })
                {
                    object[] values = header.ItemArray.Concat(detail == null ? new object[Detail.Columns.Count].Select(v => (object)DBNull.Value) : detail.ItemArray).ToArray();
                    merged.Rows.Add(values);
                }
            }
            return merged;
        }
    }
}
