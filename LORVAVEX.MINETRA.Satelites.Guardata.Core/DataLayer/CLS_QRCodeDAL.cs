using System.Collections.Generic;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    /// <summary>
    /// The QR codes the printed CFDI show (book gQRCode): one image per CFDI (IdgMaestra) under
    /// the report run that asked for it (IdSec), kept while the report prints.
    /// </summary>
    public class CLS_QRCodeDAL : CLS_BaseDataObject
    {
        public const string m_BookName = "gQRCode";
        public const string IdSecField = "IdSec";
        public const string IdgMaestraField = "IdgMaestra";
        public const string QRCodeField = "QRCode";

        /// <summary>
        /// Adds the image of the CFDI's QR code (PNG); returns its NUM_DOC.
        /// </summary>
        public int Insert(int IdSec, int IdgMaestra, byte[] Image)
        {
            int id = Functions.InsertinBook(m_BookName, new List<CLS_FieldValues>
            {
                new CLS_FieldValues(IdSecField, IdSec.ToString(), ModEnums.FieldType.Number),
                new CLS_FieldValues(IdgMaestraField, IdgMaestra.ToString(), ModEnums.FieldType.Number)
            }, null, ConnectionString);
            ExecuteDatatable(string.Format("UPDATE [{0}] SET [{1}] = @Image WHERE NUM_DOC = @Id", GetHeaderTable(), QRCodeField),
                new[] { new SqlParameter("@Image", Image), new SqlParameter("@Id", id) }, null);
            return id;
        }

        /// <summary>
        /// Deletes the QR codes of the report run of the CFDI given (their IDs joined by commas).
        /// </summary>
        public void Delete(int IdSec, string IdgMaestraIds)
        {
            ExecuteDatatable(string.Format("DELETE FROM [{0}] WHERE [{1}] = @IdSec AND ',' + @Ids + ',' LIKE '%,' + CAST([{2}] AS NVARCHAR(20)) + ',%'", GetHeaderTable(), IdSecField, IdgMaestraField),
                new[] { new SqlParameter("@IdSec", IdSec), new SqlParameter("@Ids", (IdgMaestraIds ?? "").Replace(" ", "")) }, null);
        }

        private string GetHeaderTable()
        {
            return new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(m_BookName);
        }

        /// <summary>
        /// Makes the image column binary (VARBINARY(MAX)) when it is not yet: the book creates it
        /// as text, and a text column cannot be converted to binary in place, so it is dropped and
        /// added again (the images it held were not readable as such).
        /// </summary>
        public void AlterFieldQRCode()
        {
            string table = GetHeaderTable();
            if (string.IsNullOrWhiteSpace(table))
                throw new System.Exception(string.Format("No existe el libro {0}.", m_BookName));
            ExecuteDatatable(string.Format("IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @Table AND COLUMN_NAME = @Column AND DATA_TYPE <> 'varbinary') " +
                "BEGIN ALTER TABLE [{0}] DROP COLUMN [{1}]; END; IF COL_LENGTH(@Table, @Column) IS NULL ALTER TABLE [{0}] ADD [{1}] VARBINARY(MAX) NULL; SELECT 1;", table, QRCodeField),
                new[] { new SqlParameter("@Table", table), new SqlParameter("@Column", QRCodeField) }, null);
        }
    }
}
