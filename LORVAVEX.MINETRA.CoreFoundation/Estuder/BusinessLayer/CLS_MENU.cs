using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    /// <summary>
    /// The menu of the Estuder database that a module installs: nodes in DBNIVMEN00 and, for each
    /// option, its own node plus the row in DBDBFILE01 with what it starts (an EXE or DLL with its
    /// parameters, a subset, a dashboard...). Creating is idempotent: an entry found by its unique
    /// name (or, without one, by parent and caption) is updated and its Id handed back.
    /// </summary>
    public class CLS_MENU
    {
        /// <summary>
        /// TIPO01: what an option starts.
        /// </summary>
        public enum eOptionType
        {
            EXE = 1,
            DLL = 2,
            SUBSET = 3,
            DASHBOARD = 4,
            INTEGRADOR = 5,
            REPORT = 6
        }

        public string ConnectionString { get; set; }

        public CLS_MENU()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.EstuderConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.EstuderConnectionString;
        }

        /// <summary>
        /// The nodes under the given parent (0: a program's top nodes) that match every other
        /// criterion given (Id above 0, non-empty texts).
        /// </summary>
        public List<CLS_MenuInfo> FindBy(CLS_MenuInfo Filter)
        {
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@ParentId", Filter.ParentId) };
            StringBuilder sql = new StringBuilder("SELECT ID, IDPADRE00, CLAVES00, OPCION00, DESCRI00, PROGRAMCODE00, UNIQUENAME00 FROM DBNIVMEN00 WHERE IDPADRE00 = @ParentId");
            if (Filter.Id > 0) { sql.Append(" AND ID = @Id"); parameters.Add(new SqlParameter("@Id", Filter.Id)); }
            if (!string.IsNullOrEmpty(Filter.Code)) { sql.Append(" AND CLAVES00 = @Code"); parameters.Add(new SqlParameter("@Code", Filter.Code)); }
            if (!string.IsNullOrEmpty(Filter.OptionName)) { sql.Append(" AND OPCION00 = @OptionName"); parameters.Add(new SqlParameter("@OptionName", Filter.OptionName)); }
            if (!string.IsNullOrEmpty(Filter.Description)) { sql.Append(" AND DESCRI00 = @Description"); parameters.Add(new SqlParameter("@Description", Filter.Description)); }
            if (!string.IsNullOrEmpty(Filter.ProgramCode)) { sql.Append(" AND PROGRAMCODE00 = @ProgramCode"); parameters.Add(new SqlParameter("@ProgramCode", Filter.ProgramCode)); }
            if (!string.IsNullOrEmpty(Filter.UniqueName)) { sql.Append(" AND UNIQUENAME00 = @UniqueName"); parameters.Add(new SqlParameter("@UniqueName", Filter.UniqueName)); }

            List<CLS_MenuInfo> menus = new List<CLS_MenuInfo>();
            foreach (DataRow row in SqlHelper.ExecuteDatatableWithParameters(sql.ToString(), ConnectionString, parameters.ToArray()).Rows)
            {
                menus.Add(new CLS_MenuInfo
                {
                    Id = Convert.ToInt32(row["ID"]),
                    ParentId = Convert.ToInt32(row["IDPADRE00"]),
                    Code = Convert.ToString(row["CLAVES00"]),
                    OptionName = Convert.ToString(row["OPCION00"]),
                    Description = Convert.ToString(row["DESCRI00"]),
                    ProgramCode = Convert.ToString(row["PROGRAMCODE00"]),
                    UniqueName = Convert.ToString(row["UNIQUENAME00"])
                });
            }
            return menus;
        }

        /// <summary>
        /// A node identified by its unique name within the program.
        /// </summary>
        public int CreateMenuItem(string UniqueName, int ParentId, string OptionName, string Description, string ProgramCode)
        {
            return SaveNode(UniqueName, ParentId, OptionName, Description, ProgramCode);
        }

        /// <summary>
        /// A node identified by its parent and caption within the program.
        /// </summary>
        public int CreateMenuItem(int ParentId, string OptionName, string Description, string ProgramCode)
        {
            return SaveNode("", ParentId, OptionName, Description, ProgramCode);
        }

        /// <summary>
        /// The node described by Menu with the option described by Option.
        /// </summary>
        public int CreateMenuItem(CLS_MenuInfo Menu, CLS_MenuOptionInfo Option)
        {
            return CreateMenuOption(Menu.UniqueName, Menu.ParentId, Menu.OptionName, Menu.Description, ((eOptionType)Option.ItemType).ToString(), Option.FileFullPath, Option.Parameters, null, Option.UrlDocumentation, Menu.ProgramCode);
        }

        /// <summary>
        /// An option that starts a program or library (EXE, DLL, INTEGRADOR...) with its parameters.
        /// Returns the Id of the option's node.
        /// </summary>
        public int CreateMenuOption(string UniqueName, int ParentId, string ShortDescription, string LongDescription, string OptionType, string FileFullPath, string Parameters, byte[] Image, string UrlDocumentation, string ProgramCode)
        {
            int nodeId = SaveNode(UniqueName, ParentId, ShortDescription, LongDescription, ProgramCode);

            const string sql = "IF EXISTS (SELECT ID FROM DBDBFILE01 WHERE IDPADRE01 = @MenuId) " +
                "UPDATE DBDBFILE01 SET TIPO01 = @Type, ARCHIVO01 = @File, DESCCT01 = @Short, DESCLG01 = @Long, PARAM01 = @Parameters, IMAGEN01 = @Image, URLDOCUMENTATION = @Url, PROGRAMCODE = @ProgramCode, CLAVE01 = @Clave WHERE IDPADRE01 = @MenuId " +
                "ELSE INSERT INTO DBDBFILE01 (IDPADRE01, TIPO01, ARCHIVO01, DESCCT01, DESCLG01, PARAM01, IMAGEN01, URLDOCUMENTATION, PROGRAMCODE, CLAVE01) " +
                "VALUES (@MenuId, @Type, @File, @Short, @Long, @Parameters, @Image, @Url, @ProgramCode, @Clave);";
            SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString,
                new SqlParameter("@MenuId", nodeId),
                new SqlParameter("@Type", (int)(eOptionType)Enum.Parse(typeof(eOptionType), OptionType, true)),
                new SqlParameter("@File", (object)FileFullPath ?? ""),
                new SqlParameter("@Short", (object)ShortDescription ?? ""),
                new SqlParameter("@Long", (object)LongDescription ?? ""),
                new SqlParameter("@Parameters", (object)Parameters ?? ""),
                new SqlParameter("@Image", SqlDbType.VarBinary, -1) { Value = (object)Image ?? DBNull.Value },
                new SqlParameter("@Url", (object)UrlDocumentation ?? ""),
                new SqlParameter("@ProgramCode", (object)ProgramCode ?? ""),
                new SqlParameter("@Clave", (object)UniqueName ?? ""));
            return nodeId;
        }

        /// <summary>
        /// An option that opens an object of the database by its Id (SUBSET, DASHBOARD, REPORT).
        /// </summary>
        public int CreateMenuOption(string UniqueName, int ParentId, string ShortDescription, string LongDescription, string OptionType, int OptionId, byte[] Image, string UrlDocumentation, string ProgramCode)
        {
            return CreateMenuOption(UniqueName, ParentId, ShortDescription, LongDescription, OptionType, OptionId.ToString(), "", Image, UrlDocumentation, ProgramCode);
        }

        public int CreateMenuOption(int ParentId, string ShortDescription, string LongDescription, string OptionType, string FileFullPath, string Parameters, byte[] Image, string UrlDocumentation, string ProgramCode, string UniqueName)
        {
            return CreateMenuOption(UniqueName, ParentId, ShortDescription, LongDescription, OptionType, FileFullPath, Parameters, Image, UrlDocumentation, ProgramCode);
        }

        public int CreateMenuOption(int ParentId, string ShortDescription, string LongDescription, string OptionType, int OptionId, byte[] Image, string UrlDocumentation, string ProgramCode, string UniqueName)
        {
            return CreateMenuOption(UniqueName, ParentId, ShortDescription, LongDescription, OptionType, OptionId, Image, UrlDocumentation, ProgramCode);
        }

        /// <summary>
        /// Deletes the node with its option and its ribbon buttons.
        /// </summary>
        public int Delete(int Id)
        {
            const string sql = "DELETE FROM DBRIBBONCONFIGURATION WHERE MENUOPTIONID = @Id; " +
                "DELETE FROM DBDBFILE01 WHERE IDPADRE01 = @Id; " +
                "DELETE FROM DBNIVMEN00 WHERE ID = @Id; SELECT @@ROWCOUNT;";
            return Convert.ToInt32(SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString, new SqlParameter("@Id", Id)).Rows[0][0]);
        }

        /// <summary>
        /// Updates the node found by unique name (or by parent and caption when there is none) or
        /// inserts it; returns its Id.
        /// </summary>
        private int SaveNode(string UniqueName, int ParentId, string OptionName, string Description, string ProgramCode)
        {
            const string sql = "DECLARE @Id INT = (SELECT TOP 1 ID FROM DBNIVMEN00 WHERE PROGRAMCODE00 = @ProgramCode AND " +
                "((@UniqueName <> '' AND UNIQUENAME00 = @UniqueName) OR (@UniqueName = '' AND IDPADRE00 = @ParentId AND OPCION00 = @OptionName)) ORDER BY ID); " +
                "IF @Id IS NULL BEGIN " +
                "INSERT INTO DBNIVMEN00 (IDPADRE00, CLAVES00, OPCION00, DESCRI00, PROGRAMCODE00, UNIQUENAME00) VALUES (@ParentId, @UniqueName, @OptionName, @Description, @ProgramCode, @UniqueName); " +
                "SET @Id = SCOPE_IDENTITY(); END " +
                "ELSE UPDATE DBNIVMEN00 SET IDPADRE00 = @ParentId, OPCION00 = @OptionName, DESCRI00 = @Description WHERE ID = @Id; " +
                "SELECT @Id;";
            DataTable result = SqlHelper.ExecuteDatatableWithParameters(sql, ConnectionString,
                new SqlParameter("@UniqueName", (object)UniqueName ?? ""),
                new SqlParameter("@ParentId", ParentId),
                new SqlParameter("@OptionName", (object)OptionName ?? ""),
                new SqlParameter("@Description", (object)Description ?? ""),
                new SqlParameter("@ProgramCode", (object)ProgramCode ?? ""));
            return Convert.ToInt32(result.Rows[0][0]);
        }
    }
}
