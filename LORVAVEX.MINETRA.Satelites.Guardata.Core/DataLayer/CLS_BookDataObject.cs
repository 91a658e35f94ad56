using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// Base of the data objects of one Guardata book: adds and changes its documents and reads the
    /// live ones (NUM_DOC above 0; a deleted document keeps its NUM_DOC negated).
    /// </summary>
    public abstract class CLS_BookDataObject : CLS_BaseDataObject
    {
        public abstract string BookName { get; }

        /// <summary>
        /// Header table of the book; an exception when the book is not installed.
        /// </summary>
        protected string GetHeaderTable()
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            if (string.IsNullOrWhiteSpace(table))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return table;
        }

        /// <summary>
        /// Adds a document with the fields given; returns its NUM_DOC.
        /// </summary>
        protected int Insert(List<CLS_FieldValues> Fields)
        {
            return Functions.InsertinBook(BookName, Fields, null, ConnectionString);
        }

        /// <summary>
        /// Writes the fields given on document Id; returns the rows changed.
        /// </summary>
        protected int Update(List<CLS_FieldValues> Fields, int Id)
        {
            return Functions.UpdateinBook(BookName, Fields, null, Id, ConnectionString);
        }

        /// <summary>
        /// The live documents that meet the condition, in NUM_DOC order.
        /// </summary>
        protected DataTable Select(string Where, params SqlParameter[] Parameters)
        {
            return ExecuteDatatable(string.Format("SELECT * FROM [{0}] WHERE NUM_DOC > 0 AND ({1}) ORDER BY NUM_DOC", GetHeaderTable(), Where), Parameters, null);
        }

        /// <summary>
        /// Deletes the live documents that meet the condition (their NUM_DOC is negated); returns how
        /// many.
        /// </summary>
        protected int Delete(string Where, params SqlParameter[] Parameters)
        {
            DataTable result = ExecuteDatatable(string.Format("UPDATE [{0}] SET NUM_DOC = -NUM_DOC, FHA_CAMBIO = GETDATE() WHERE NUM_DOC > 0 AND ({1}); SELECT @@ROWCOUNT AS Filas;", GetHeaderTable(), Where), Parameters, null);
            return Convert.ToInt32(result.Rows[0]["Filas"]);
        }

        protected static CLS_FieldValues Text(string Field, string Value)
        {
            return new CLS_FieldValues(Field, Value ?? string.Empty, ModEnums.FieldType.String);
        }

        protected static CLS_FieldValues Number(string Field, object Value)
        {
            return new CLS_FieldValues(Field, Convert.ToString(Value, System.Globalization.CultureInfo.CurrentCulture), ModEnums.FieldType.Number);
        }

        protected static CLS_FieldValues Date(string Field, DateTime Value)
        {
            return new CLS_FieldValues(Field, Value.ToString(), ModEnums.FieldType.Date);
        }

        protected static CLS_FieldValues Logic(string Field, bool Value)
        {
            return new CLS_FieldValues(Field, Value ? "1" : "0", ModEnums.FieldType.Number);
        }

        protected static string GetText(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && !(Row[Column] is DBNull) ? Convert.ToString(Row[Column]).Trim() : string.Empty;
        }

        protected static int GetInt(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && !(Row[Column] is DBNull) ? Convert.ToInt32(Row[Column]) : 0;
        }

        protected static double GetDouble(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && !(Row[Column] is DBNull) ? Convert.ToDouble(Row[Column]) : 0d;
        }

        protected static bool GetBool(DataRow Row, string Column)
        {
            string value = GetText(Row, Column);
            return value == "1" || value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        protected static DateTime GetDate(DataRow Row, string Column)
        {
            return Row.Table.Columns.Contains(Column) && !(Row[Column] is DBNull) ? Convert.ToDateTime(Row[Column]) : DateTime.MinValue;
        }

        /// <summary>
        /// Widens the columns given of the book's header table (those it has) to NVARCHAR(MAX).
        /// </summary>
        public void AlterColumnsToMax(params string[] Columns)
        {
            string table = GetHeaderTable();
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            foreach (string column in Columns)
                sql.AppendFormat("IF COL_LENGTH(N'{0}', N'{1}') IS NOT NULL ALTER TABLE [{0}] ALTER COLUMN [{1}] NVARCHAR(MAX) NULL;", table, column).AppendLine();
            LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(sql.ToString(), ConnectionString, 900);
        }

        /// <summary>
        /// Creates the index of that name over the columns given of the book's header table, when
        /// the table has none of that name; returns whether it created it.
        /// </summary>
        public bool CreateIndex(string IndexName, params string[] Columns)
        {
            string table = GetHeaderTable();
            DataTable created = ExecuteDatatable(string.Format("IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = @Index AND object_id = OBJECT_ID(@Table)) " +
                "BEGIN CREATE INDEX [{0}] ON [{1}] ({2}); SELECT 1; END ELSE SELECT 0;", IndexName, table, string.Join(", ", Columns.Select(x => "[" + x + "]"))),
                new[] { new SqlParameter("@Index", IndexName), new SqlParameter("@Table", table) }, null);
            return Convert.ToInt32(created.Rows[0][0]) == 1;
        }
    }
}
