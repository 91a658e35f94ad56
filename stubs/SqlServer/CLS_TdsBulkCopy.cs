// Part of SQL Server's replacement (stubs/SqlServer): SqlBulkCopy's requests, answered in the protocol
// layer so that the engine never sees them: its metadata batch (@@trancount, the table's columns
// under FMTONLY, sp_tablecollations_100), then "insert bulk <table> (...)", then the BulkLoad
// message (COLMETADATA and ROWs) whose rows go to ICLS_Session.BulkInsert.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServer
{
    internal sealed partial class CLS_TdsConnection
    {
        private static readonly Regex MetadataBatch = new Regex(@"^\s*select\s+@@trancount;\s*SET\s+FMTONLY\s+ON\s+select\s+\*\s+from\s+(.+?)\s+SET\s+FMTONLY\s+OFF;?\s+exec\s+\S*\.\.sp_tablecollations_(?:100|90)\s+N'.*'\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex InsertBulk = new Regex(@"^\s*insert\s+bulk\s+(.+?)\s*\(", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        // the table of the last "insert bulk" and its columns, which the next BulkLoad message fills
        private string m_BulkTable;
        private IList<CLS_Column> m_BulkColumns;

        /// <summary>
        /// Answers SqlBulkCopy's batches; false for any other batch.
        /// </summary>
        private bool BulkCopyBatch(string Sql)
        {
            Match match = MetadataBatch.Match(Sql);
            if (match.Success)
            {
                BulkCopyMetadata(match.Groups[1].Value);
                return true;
            }
            match = InsertBulk.Match(Sql);
            if (match.Success)
            {
                m_BulkColumns = m_Session.GetTableColumns(match.Groups[1].Value);
                m_BulkTable = match.Groups[1].Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The three result sets SqlBulkCopy reads before a load: the open transactions, the
        /// table's columns (no rows) and each column's collation.
        /// </summary>
        private void BulkCopyMetadata(string Table)
        {
            IList<CLS_Column> columns = m_Session.GetTableColumns(Table);
            BeginResult(new List<CLS_Column> { new CLS_Column("", CLS_SqlType.Int) { Nullable = false } });
            Row(new object[] { m_Session.TransactionDescriptor != 0 ? 1 : 0 });
            StatementDone(1);
            BeginResult(columns);
            StatementDone(0);
            BeginResult(new List<CLS_Column>
            {
                new CLS_Column("colid", CLS_SqlType.Int),
                new CLS_Column("name", CLS_SqlType.NVarChar(128)),
                new CLS_Column("tds_collation_100", new CLS_SqlType(SqlDbType.Binary, 5)),
                new CLS_Column("collation_100", CLS_SqlType.NVarChar(128)),
            });
            for (int i = 0; i < columns.Count; i++)
            {
                bool text = columns[i].Type.IsText;
                Row(new object[] { i + 1, columns[i].Name, text ? (object)CLS_TdsType.ServerCollation : DBNull.Value, text ? (object)"SQL_Latin1_General_CP1_CI_AS" : DBNull.Value });
            }
            StatementDone(columns.Count);
        }

        /// <summary>
        /// A BulkLoad message: its COLMETADATA names the columns, its rows go into the table that
        /// "insert bulk" named, each value converted to its column's type.
        /// </summary>
        private void BulkLoad(CLS_TdsReader Reader)
        {
            string table = m_BulkTable;
            m_BulkTable = null;
            if (table == null)
            {
                throw new CLS_SqlError(4804, "While reading current row from host, a premature end-of-message was encountered--an incoming data stream was interrupted when the server expected to see more data.");
            }
            if (Reader.ReadByte() != 0x81)
            {
                throw new CLS_SqlError(4804, "The bulk load doesn't begin with its column metadata.");
            }
            IList<CLS_Column> tableColumns = m_BulkColumns;
            int count = Reader.ReadUInt16();
            List<CLS_TdsType> types = new List<CLS_TdsType>();
            List<CLS_Column> columns = new List<CLS_Column>();
            for (int i = 0; i < count; i++)
            {
                Reader.ReadInt32();
                Reader.ReadUInt16();
                types.Add(CLS_TdsType.Read(Reader, true));
                string name = Reader.ReadBVarChar();
                CLS_Column column = tableColumns.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                if (column == null)
                {
                    throw new CLS_SqlError(207, string.Format("Invalid column name '{0}'.", name));
                }
                columns.Add(column);
            }
            List<object[]> rows = new List<object[]>();
            while (!Reader.AtEnd)
            {
                byte token = Reader.ReadByte();
                if (token == CLS_TdsWriter.TokenDone)
                {
                    break;
                }
                byte[] nulls = token == 0xD2 ? Reader.ReadBytes((count + 7) / 8) : null;
                if (token != 0xD1 && token != 0xD2)
                {
                    throw new CLS_SqlError(4804, string.Format("The bulk load holds the unexpected token 0x{0:X2}.", token));
                }
                object[] row = new object[count];
                for (int i = 0; i < count; i++)
                {
                    bool isNull = nulls != null && (nulls[i / 8] & (1 << (i % 8))) != 0;
                    row[i] = columns[i].Type.FromStorage(isNull ? DBNull.Value : types[i].ReadValue(Reader, true));
                }
                rows.Add(row);
            }
            long added = m_Session.BulkInsert(table, columns, rows);
            TransactionChanged();
            m_Writer.WriteDone(CLS_TdsWriter.TokenDone, CLS_TdsWriter.DoneCount, 0, added);
            m_Answered = true;
        }
    }
}
