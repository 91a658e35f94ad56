using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using static LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// The ERP's supplier master (vendor master), kept as documents of the book ProveedoresERP of
    /// the project open when each call runs: the supplier's key in the ERP, its RFC and name.
    /// </summary>
    public class CLS_SupplierERP_DAL
    {
        public const string BookName = "ProveedoresERP";

        public static readonly string[] Columns = { "ClaveProveedor", "RFCProveedor", "RazonSocialProveedor" };

        private static string Table(string ConnectionString)
        {
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            if (book == null || string.IsNullOrEmpty(book.HeaderTableName))
                throw new Exception(string.Format("No existe el libro {0}.", BookName));
            return "[" + book.HeaderTableName.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Removes every supplier of the book.
        /// </summary>
        public void Truncate()
        {
            SqlHelper.ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE NUM_DOC > 0", Table(CONFIG.SystemConnectionString)), CONFIG.SystemConnectionString);
        }

        /// <summary>
        /// Adds the suppliers (values in the order of Columns) as the next documents of the book,
        /// all of them or none.
        /// </summary>
        public int Insert(IEnumerable<string[]> Suppliers)
        {
            string ConnectionString = CONFIG.SystemConnectionString;
            CLS_BookInfo book = new CLS_Conf_Bloq { ConnectionString = ConnectionString }.GetBook(BookName);
            string table = Table(ConnectionString);
            int count = 0;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                {
                    foreach (string[] supplier in Suppliers)
                    {
                        using (SqlCommand command = new SqlCommand(string.Format(
                            "DECLARE @NUM_DOC INT; SELECT @NUM_DOC = ISNULL(MAX(ABS(NUM_DOC)), 0) + 1 FROM {0} WITH (UPDLOCK, HOLDLOCK); " +
                            "INSERT INTO {0} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, NUMDOCPADRE, BLQPADRE, CONT_ENC, [{1}]) VALUES (@CVE_BLOQ, @NUM_DOC, GETDATE(), @USUARIO, 0, 0, 1, @p0, @p1, @p2);",
                            table, string.Join("], [", Columns)), connection, transaction))
                        {
                            command.Parameters.AddWithValue("@CVE_BLOQ", book.Id);
                            command.Parameters.AddWithValue("@USUARIO", gUsuario == null ? string.Empty : gUsuario.Iniciales ?? string.Empty);
                            for (int i = 0; i < Columns.Length; i++)
                                command.Parameters.AddWithValue("@p" + i, (object)supplier[i] ?? DBNull.Value);
                            command.ExecuteNonQuery();
                        }
                        count++;
                    }
                    transaction.Commit();
                }
            }
            return count;
        }
    }
}
