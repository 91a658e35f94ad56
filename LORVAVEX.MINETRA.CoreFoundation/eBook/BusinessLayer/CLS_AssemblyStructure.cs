using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    /// <summary>
    /// What a module (satellite) hands the suite to install or update itself: its name, description,
    /// icon and address, and the books it keeps its data in. ExecuteAssemblyBookStructure creates
    /// each book that is missing in the eBook database (dbconf_bloq, dbMaestra and its tables
    /// DBENCn/DBDETn) and adds the template fields its tables lack; a module overrides it to run its
    /// own steps (reports, procedures, menu) after the books.
    /// </summary>
    public abstract class CLS_AssemblyStructure
    {
        public delegate void ProgressPercentEventHandler(int Percent);

        /// <summary>
        /// Raised after each book, with the share of the books done (0 to 100).
        /// </summary>
        public event ProgressPercentEventHandler ProgressPercent;

        /// <summary>
        /// The books verified so far (Libro, Descripcion), which the progress screen shows.
        /// </summary>
        public DataTable ProgressTable { get; } = new DataTable("Progreso") { Columns = { "Libro", "Descripcion" } };

        public abstract string GetAssemblyDescription();
        public abstract Image GetAssemblyIcon();
        public abstract string GetAssemblyName();
        public abstract string GetAssemblyUrl();
        public abstract List<CLS_BookStructure> GetDefaultBookStruct();

        /// <summary>
        /// Creates or completes every book of GetDefaultBookStruct on the project's eBook database;
        /// returns how many books were verified.
        /// </summary>
        public virtual int ExecuteAssemblyBookStructure()
        {
            List<CLS_BookStructure> books = GetDefaultBookStruct() ?? new List<CLS_BookStructure>();
            string connectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            int done = 0;
            foreach (CLS_BookStructure book in books)
            {
                VerifyBook(book, connectionString);
                ProgressTable.Rows.Add(book.BookInfo.Name, book.Description);
                done++;
                ProgressPercent?.Invoke(done * 100 / books.Count);
            }
            return done;
        }

        /// <summary>
        /// Creates the book when it is missing (its next folio FOL_ACT at 1, for the writers that
        /// number documents from it) and adds the columns of its template fields that its tables lack.
        /// </summary>
        public static void VerifyBook(CLS_BookStructure Book, string ConnectionString)
        {
            List<CLS_Template_Fields> fields = Book.Template?.Fields ?? new List<CLS_Template_Fields>();
            bool hasDetail = fields.Any(x => char.ToUpper(x.SectionType) == 'D') || !string.IsNullOrWhiteSpace(Book.BookInfo.DetailTableName);

            // A book names its own tables, or takes DBENCn/DBDETn after its key.
            const string sql =
                "DECLARE @Id INT = (SELECT TOP 1 cve_bloq FROM dbconf_bloq WHERE des_bloq = @BookName AND estatus = 'A'); " +
                "IF @Id IS NULL BEGIN " +
                "  SET @Id = (SELECT ISNULL(MAX(cve_bloq), 0) + 1 FROM dbconf_bloq); " +
                "  INSERT INTO dbconf_bloq (cve_bloq, des_bloq, estatus, CVE_DOC, FOL_ACT) VALUES (@Id, @BookName, 'A', @Id, 1); " +
                "  INSERT INTO dbMaestra (cve_bloq, tab_enc, tab_det) VALUES (@Id, ISNULL(NULLIF(@Header, ''), 'DBENC' + CAST(@Id AS NVARCHAR(10))), " +
                "    CASE WHEN @HasDetail = 1 THEN ISNULL(NULLIF(@Detail, ''), 'DBDET' + CAST(@Id AS NVARCHAR(10))) ELSE '' END); " +
                "END " +
                "ELSE IF @HasDetail = 1 UPDATE dbMaestra SET tab_det = ISNULL(NULLIF(@Detail, ''), 'DBDET' + CAST(@Id AS NVARCHAR(10))) WHERE cve_bloq = @Id AND ISNULL(tab_det, '') = ''; " +
                "SELECT @Id AS cve_bloq, tab_enc, tab_det FROM dbMaestra WHERE cve_bloq = @Id;";
            DataTable maestra = SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString,
                new SqlParameter("@BookName", Book.BookInfo.Name),
                new SqlParameter("@Header", (object)Book.BookInfo.HeaderTableName ?? ""),
                new SqlParameter("@Detail", (object)Book.BookInfo.DetailTableName ?? ""),
                new SqlParameter("@HasDetail", hasDetail));
            if (maestra.Rows.Count == 0)
            {
                throw new Exception(string.Format("VerifyBook: el libro {0} no tiene tablas en dbMaestra", Book.BookInfo.Name));
            }
            string header = Convert.ToString(maestra.Rows[0]["tab_enc"]).Trim();
            string detail = Convert.ToString(maestra.Rows[0]["tab_det"]).Trim();

            CreateTable(header, "CVE_ENC NUMERIC(9,0) IDENTITY(1,1) NOT NULL PRIMARY KEY, CVE_BLOQ INT NULL, NUM_DOC NUMERIC(9,0) NULL, FHA_ALTA DATETIME NULL, FHA_CAMBIO DATETIME NULL, ACTUALIZADO CHAR(1) NULL, USUARIO NVARCHAR(50) NULL, ULTIMOUSR NVARCHAR(50) NULL", ConnectionString);
            if (hasDetail && detail != "")
            {
                CreateTable(detail, "idDet NUMERIC(9,0) IDENTITY(1,1) NOT NULL PRIMARY KEY, CVE_BLOQ INT NULL, CVE_ENC NUMERIC(9,0) NULL, NUM_DOC NUMERIC(9,0) NULL, FHA_ALTA DATETIME NULL, FHA_CAMBIO DATETIME NULL, ACTUALIZADO CHAR(1) NULL, USUARIO NVARCHAR(50) NULL, ULTIMOUSR NVARCHAR(50) NULL, CONT_DET INT NULL", ConnectionString);
            }

            foreach (CLS_Template_Fields field in fields)
            {
                AddColumn(char.ToUpper(field.SectionType) == 'D' ? detail : header, field.FieldName, GetSqlType(field), ConnectionString);
            }
        }

        /// <summary>
        /// The column type of a template field: TEXTO and CLAVE text of the field's length (255 when
        /// it has none), NUMERO decimal (float without a length, as CLS_UtilImport mirrors a number
        /// field, so that a code or status reads back as its whole number), FECHA date and time,
        /// SINO a flag, ARCHIVO unbounded text.
        /// </summary>
        private static string GetSqlType(CLS_Template_Fields Field)
        {
            switch ((Field.FieldType ?? "").Trim().ToUpper())
            {
                case "NUMERO": return Field.Length > 0 ? "NUMERIC(18,4)" : "FLOAT";
                case "FECHA": return "DATETIME";
                case "SINO": return "BIT";
                case "ARCHIVO": return "NVARCHAR(MAX)";
                default: return Field.Length > 0 && Field.Length <= 4000 ? string.Format("NVARCHAR({0})", Field.Length) : Field.Length > 4000 ? "NVARCHAR(MAX)" : "NVARCHAR(255)";
            }
        }

        private static void CreateTable(string TableName, string Columns, string ConnectionString)
        {
            SqlHelper.ExecuteDatatableWithParameters(
                "IF OBJECT_ID(@Table, 'U') IS NULL EXEC('CREATE TABLE ' + @QuotedTable + ' (" + Columns + ")');",
                ConnectionString, new SqlParameter("@Table", TableName), new SqlParameter("@QuotedTable", "[" + TableName.Replace("]", "]]") + "]"));
        }

        private static void AddColumn(string TableName, string ColumnName, string SqlType, string ConnectionString)
        {
            SqlHelper.ExecuteDatatableWithParameters(
                "IF COL_LENGTH(@Table, @Column) IS NULL EXEC('ALTER TABLE ' + @QuotedTable + ' ADD ' + @QuotedColumn + ' " + SqlType + " NULL');",
                ConnectionString,
                new SqlParameter("@Table", TableName),
                new SqlParameter("@Column", ColumnName),
                new SqlParameter("@QuotedTable", "[" + TableName.Replace("]", "]]") + "]"),
                new SqlParameter("@QuotedColumn", "[" + ColumnName.Replace("]", "]]") + "]"));
        }
    }
}
