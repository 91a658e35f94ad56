using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    /// <summary>
    /// Book helpers over the current project's eBook database (GLOBAL.CONFIG.SystemConnectionString).
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// The header table of the active book of that name, or null when there is no such book.
        /// </summary>
        public static string GetHeaderTableName(string BookName)
        {
            CLS_BookInfo book = new CLS_Conf_Bloq().GetBook(BookName);
            return book == null ? null : book.HeaderTableName;
        }

        /// <summary>
        /// Adds a document to the book: one row in its header table with the next document number
        /// (NUM_DOC, counting the deleted ones, which keep it negated), the book key, the date and
        /// the user, and the given fields. Returns the new NUM_DOC. The books written here keep no
        /// detail rows: DetailFields must be null or empty.
        /// </summary>
        public static int InsertinBook(string BookName, List<CLS_FieldValues> HeaderFields, List<List<CLS_FieldValues>> DetailFields, string ConnectionString)
        {
            return InsertinBook(BookName, HeaderFields, DetailFields, ConnectionString, null);
        }

        /// <summary>
        /// Same, inside the caller's transaction when one is given (its connection stays open), or
        /// else inside a module's structure check's transaction on that database when one is open.
        /// </summary>
        public static int InsertinBook(string BookName, List<CLS_FieldValues> HeaderFields, List<List<CLS_FieldValues>> DetailFields, string ConnectionString, SqlTransaction Transaction)
        {
            Transaction = Transaction ?? PROCNASA.DataAccess.SqlHelper.CHKConnections?.GetTransaction(ConnectionString);
            CLS_BookInfo book = GetBook(BookName, ConnectionString, DetailFields);
            using (SqlConnection connection = Transaction == null ? new SqlConnection(ConnectionString) : null)
            using (SqlCommand command = new SqlCommand { Connection = Transaction == null ? connection : Transaction.Connection, Transaction = Transaction })
            {
                StringBuilder columns = new StringBuilder("CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO");
                StringBuilder values = new StringBuilder("@CVE_BLOQ, @NUM_DOC, GETDATE(), @USUARIO");
                for (int i = 0; i < HeaderFields.Count; i++)
                {
                    columns.AppendFormat(", {0}", QuoteName(HeaderFields[i].FieldName));
                    values.AppendFormat(", @F{0}", i);
                    command.Parameters.AddWithValue("@F" + i, ToSqlValue(HeaderFields[i]));
                }
                command.CommandText = string.Format("SET XACT_ABORT ON; BEGIN TRAN; DECLARE @NUM_DOC INT; SELECT @NUM_DOC = ISNULL(MAX(ABS(NUM_DOC)), 0) + 1 FROM {0} WITH (UPDLOCK, HOLDLOCK); INSERT INTO {0} ({1}) VALUES ({2}); COMMIT; SELECT @NUM_DOC;",
                    QuoteName(book.HeaderTableName), columns, values);
                command.Parameters.AddWithValue("@CVE_BLOQ", book.Id);
                command.Parameters.AddWithValue("@USUARIO", CurrentUser());
                if (Transaction == null) connection.Open();
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Writes the given fields, the change date and the user on document Id (NUM_DOC) of the book.
        /// Returns the rows changed: 0 when there is no such document.
        /// </summary>
        public static int UpdateinBook(string BookName, List<CLS_FieldValues> HeaderFields, List<List<CLS_FieldValues>> DetailFields, long Id, string ConnectionString)
        {
            return UpdateinBook(GetBook(BookName, ConnectionString, DetailFields), HeaderFields, Id, ConnectionString);
        }

        /// <summary>
        /// Same, for the book of that key (dbconf_bloq.cve_bloq).
        /// </summary>
        public static int UpdateinBook(int BookId, List<CLS_FieldValues> HeaderFields, List<List<CLS_FieldValues>> DetailFields, long Id, string ConnectionString)
        {
            CheckNoDetail(DetailFields);
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookId);
            if (book == null) throw new Exception(string.Format("No existe el libro {0}.", BookId));
            return UpdateinBook(book, HeaderFields, Id, ConnectionString);
        }

        private static int UpdateinBook(CLS_BookInfo book, List<CLS_FieldValues> HeaderFields, long Id, string ConnectionString)
        {
            // Inside a module's structure check's transaction on that database when one is open.
            SqlTransaction transaction = PROCNASA.DataAccess.SqlHelper.CHKConnections?.GetTransaction(ConnectionString);
            using (SqlConnection connection = transaction == null ? new SqlConnection(ConnectionString) : null)
            using (SqlCommand command = new SqlCommand { Connection = transaction == null ? connection : transaction.Connection, Transaction = transaction })
            {
                StringBuilder fields = new StringBuilder("FHA_CAMBIO = GETDATE(), ULTIMOUSR = @USUARIO");
                for (int i = 0; i < HeaderFields.Count; i++)
                {
                    fields.AppendFormat(", {0} = @F{1}", QuoteName(HeaderFields[i].FieldName), i);
                    command.Parameters.AddWithValue("@F" + i, ToSqlValue(HeaderFields[i]));
                }
                command.CommandText = string.Format("UPDATE {0} SET {1} WHERE NUM_DOC = @NUM_DOC", QuoteName(book.HeaderTableName), fields);
                command.Parameters.AddWithValue("@USUARIO", CurrentUser());
                command.Parameters.AddWithValue("@NUM_DOC", Id);
                if (transaction == null) connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        private static CLS_BookInfo GetBook(string BookName, string ConnectionString, List<List<CLS_FieldValues>> DetailFields)
        {
            CheckNoDetail(DetailFields);
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            if (book == null || string.IsNullOrEmpty(book.HeaderTableName)) throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return book;
        }

        private static void CheckNoDetail(List<List<CLS_FieldValues>> DetailFields)
        {
            if (DetailFields != null && DetailFields.Count > 0) throw new ArgumentException("Los libros no guardan partidas de detalle.", "DetailFields");
        }

        private static string QuoteName(string Name)
        {
            return "[" + Name.Replace("]", "]]") + "]";
        }

        private static object CurrentUser()
        {
            return PROCNASA.GLOBAL.gUsuario == null ? (object)DBNull.Value : PROCNASA.GLOBAL.gUsuario.Login;
        }

        /// <summary>
        /// The text of a field read by its type (numbers and dates as the current culture writes
        /// them). An empty number or date, and a date before SQL Server's first one (an unset
        /// DateTime), are stored as NULL.
        /// </summary>
        private static object ToSqlValue(CLS_FieldValues Field)
        {
            string value = Field.Value;
            if (value == null) return DBNull.Value;
            switch (Field.FieldType)
            {
                case ModEnums.FieldType.Number:
                    return value.Trim().Length == 0 ? (object)DBNull.Value : decimal.Parse(value, NumberStyles.Any, CultureInfo.CurrentCulture);
                case ModEnums.FieldType.Date:
                    if (value.Trim().Length == 0) return DBNull.Value;
                    DateTime date = DateTime.Parse(value, CultureInfo.CurrentCulture);
                    return date < SqlDateTime.MinValue.Value ? (object)DBNull.Value : date;
                case ModEnums.FieldType.Logic:
                    return value.Trim() == "1" || value.Trim().Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
                case ModEnums.FieldType.ENCRYPTION:
                    return PROCNASA.BusinessLayer.CLS_Encryption.AES256_Encrypt(value);
                default:
                    return value;
            }
        }
    }
}
