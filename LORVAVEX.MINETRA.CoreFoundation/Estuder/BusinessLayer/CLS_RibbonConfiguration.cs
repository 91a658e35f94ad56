using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    /// <summary>
    /// The suite's ribbon in the Estuder database (DBRIBBONCONFIGURATION): pages (ItemType 0),
    /// their groups (1) and the buttons of each group (2), each button starting a menu option of a
    /// module. A module's structure check builds its page from the captions of its menu options.
    /// </summary>
    public class CLS_RibbonConfiguration
    {
        public const int PageType = 0;
        public const int GroupType = 1;
        public const int ItemType = 2;

        private const string SelectColumns = "SELECT Id, ParentId, Description, ItemType, [Order], ProgramCode, MenuOptionId FROM DBRIBBONCONFIGURATION";

        public string ConnectionString { get; set; }

        public CLS_RibbonConfiguration()
        {
            if (PROCNASA.GLOBAL.CONFIG != null && !String.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.EstuderConnectionString)) ConnectionString = PROCNASA.GLOBAL.CONFIG.EstuderConnectionString;
        }

        /// <summary>
        /// Every element: Id, ParentId, Description, ItemType, Order, ProgramCode, MenuOptionId.
        /// </summary>
        public DataTable GetSimpleTable()
        {
            return SqlHelper.ExecuteDatatable(SelectColumns, ConnectionString);
        }

        /// <summary>
        /// The menu options (nodes with something to start): Id, Descripcion and Opcion (the
        /// caption) and ProgramCode.
        /// </summary>
        public DataTable GetOptionMenu()
        {
            return SqlHelper.ExecuteDatatable("SELECT MEN.ID AS Id, MEN.OPCION00 AS Descripcion, MEN.OPCION00 AS Opcion, MEN.PROGRAMCODE00 AS ProgramCode FROM DBNIVMEN00 MEN INNER JOIN DBDBFILE01 FF ON FF.IDPADRE01 = MEN.ID", ConnectionString);
        }

        /// <summary>
        /// Inserts a page or a group; returns its Id.
        /// </summary>
        public int InsertParent(CLS_RibbonConfigurationInfo Info)
        {
            return Insert(Info);
        }

        /// <summary>
        /// Inserts a button; returns its Id.
        /// </summary>
        public int InsertChild(CLS_RibbonConfigurationInfo Info)
        {
            return Insert(Info);
        }

        /// <summary>
        /// Deletes the groups without buttons and then the pages without groups.
        /// </summary>
        public void RibbonRemoveEmtyPagesAndGroups()
        {
            SqlHelper.ExecuteDatatableWithParameters(
                "DELETE G FROM DBRIBBONCONFIGURATION G WHERE G.ItemType = @Group AND NOT EXISTS (SELECT 1 FROM DBRIBBONCONFIGURATION I WHERE I.ParentId = G.Id); " +
                "DELETE P FROM DBRIBBONCONFIGURATION P WHERE P.ItemType = @Page AND NOT EXISTS (SELECT 1 FROM DBRIBBONCONFIGURATION G WHERE G.ParentId = P.Id);",
                ConnectionString, new SqlParameter("@Group", GroupType), new SqlParameter("@Page", PageType));
        }

        /// <summary>
        /// The program's page with that caption, inserted when missing; returns its Id.
        /// </summary>
        public int RibbonAddPage(string PageName, string ProgramCode)
        {
            return FindOrInsert(new CLS_RibbonConfigurationInfo { ParentId = 0, Descripcion = PageName, ItemType = PageType, Order = 0, ProgramCode = ProgramCode });
        }

        /// <summary>
        /// Gives the program code to the page's elements that have none, so access to them can be
        /// granted or taken away with the program's.
        /// </summary>
        public int RibbonFixGroupProgramCode(int PageId, string ProgramCode)
        {
            return Convert.ToInt32(SqlHelper.ExecuteDatatableWithParameters(
                "UPDATE DBRIBBONCONFIGURATION SET ProgramCode = @ProgramCode WHERE ISNULL(ProgramCode, '') = '' AND ParentId = @PageId; SELECT @@ROWCOUNT;",
                ConnectionString, new SqlParameter("@ProgramCode", ProgramCode), new SqlParameter("@PageId", PageId)).Rows[0][0]);
        }

        /// <summary>
        /// Deletes the page's group with that caption together with its buttons.
        /// </summary>
        public void RibbonCleanObsoleteGroup(int PageId, string GroupName, string ProgramCode)
        {
            SqlHelper.ExecuteDatatableWithParameters(
                "SELECT Id INTO #GROUPS FROM DBRIBBONCONFIGURATION WHERE ParentId = @PageId AND ItemType = @Group AND Description = @GroupName AND ProgramCode = @ProgramCode; " +
                "DELETE I FROM DBRIBBONCONFIGURATION I INNER JOIN #GROUPS G ON G.Id = I.ParentId; " +
                "DELETE C FROM DBRIBBONCONFIGURATION C INNER JOIN #GROUPS G ON G.Id = C.Id; " +
                "DROP TABLE #GROUPS;",
                ConnectionString, new SqlParameter("@PageId", PageId), new SqlParameter("@Group", GroupType), new SqlParameter("@GroupName", GroupName), new SqlParameter("@ProgramCode", ProgramCode));
        }

        /// <summary>
        /// The page's group with that caption, inserted at that position when missing; returns its
        /// Id.
        /// </summary>
        public int RibbonAddGroup(int PageId, int Order, string GroupName, string ProgramCode)
        {
            return FindOrInsert(new CLS_RibbonConfigurationInfo { ParentId = PageId, Descripcion = GroupName, ItemType = GroupType, Order = Order, ProgramCode = ProgramCode });
        }

        /// <summary>
        /// Adds to the group a button for each of the program's menu options with those captions
        /// that it has not yet; a caption with no option is an error.
        /// </summary>
        public void RibbonAddItems(int GroupId, List<string> MenuOptions, string ProgramCode)
        {
            DataTable options = GetOptionMenu();
            foreach (string caption in MenuOptions)
            {
                DataRow[] found = options.Select(string.Format("Opcion = '{0}' AND ProgramCode = '{1}'", caption.Replace("'", "''"), ProgramCode.Replace("'", "''")));
                if (found.Length == 0)
                {
                    throw new Exception(string.Format("RibbonAddItems: no existe la opción de menú '{0}' de {1}", caption, ProgramCode));
                }
                FindOrInsert(new CLS_RibbonConfigurationInfo { ParentId = GroupId, Descripcion = caption, ItemType = ItemType, Order = 0, ProgramCode = ProgramCode, MenuOptionId = Convert.ToInt32(found[0]["Id"]) });
            }
        }

        /// <summary>
        /// Deletes the group's buttons whose caption is not in the list.
        /// </summary>
        public void RibbonRemoveMissingItems(int GroupId, List<string> MenuOptions)
        {
            foreach (DataRow row in SqlHelper.ExecuteDatatableWithParameters(SelectColumns + " WHERE ParentId = @GroupId AND ItemType = @Item", ConnectionString, new SqlParameter("@GroupId", GroupId), new SqlParameter("@Item", ItemType)).Rows)
            {
                if (!MenuOptions.Contains(Convert.ToString(row["Description"])))
                {
                    SqlHelper.ExecuteDatatableWithParameters("DELETE FROM DBRIBBONCONFIGURATION WHERE Id = @Id", ConnectionString, new SqlParameter("@Id", Convert.ToInt32(row["Id"])));
                }
            }
        }

        /// <summary>
        /// Deletes the page's groups that have no buttons.
        /// </summary>
        public void RibbonRemoveEmptyGroups(int PageId)
        {
            SqlHelper.ExecuteDatatableWithParameters(
                "DELETE G FROM DBRIBBONCONFIGURATION G WHERE G.ParentId = @PageId AND G.ItemType = @Group AND NOT EXISTS (SELECT 1 FROM DBRIBBONCONFIGURATION I WHERE I.ParentId = G.Id);",
                ConnectionString, new SqlParameter("@PageId", PageId), new SqlParameter("@Group", GroupType));
        }

        private int FindOrInsert(CLS_RibbonConfigurationInfo Info)
        {
            DataTable found = SqlHelper.ExecuteDatatableWithParameters(SelectColumns + " WHERE ParentId = @ParentId AND ItemType = @ItemType AND Description = @Description AND ProgramCode = @ProgramCode",
                ConnectionString, new SqlParameter("@ParentId", Info.ParentId), new SqlParameter("@ItemType", Info.ItemType), new SqlParameter("@Description", Info.Descripcion), new SqlParameter("@ProgramCode", Info.ProgramCode));
            return found.Rows.Count > 0 ? Convert.ToInt32(found.Rows[0]["Id"]) : Insert(Info);
        }

        private int Insert(CLS_RibbonConfigurationInfo Info)
        {
            DataTable result = SqlHelper.ExecuteDatatableWithParameters(
                "INSERT INTO DBRIBBONCONFIGURATION (ParentId, Description, ItemType, [Order], ProgramCode, MenuOptionId) VALUES (@ParentId, @Description, @ItemType, @Order, @ProgramCode, @MenuOptionId); SELECT CAST(SCOPE_IDENTITY() AS INT);",
                ConnectionString,
                new SqlParameter("@ParentId", Info.ParentId),
                new SqlParameter("@Description", (object)Info.Descripcion ?? ""),
                new SqlParameter("@ItemType", Info.ItemType),
                new SqlParameter("@Order", Info.Order),
                new SqlParameter("@ProgramCode", (object)Info.ProgramCode ?? ""),
                new SqlParameter("@MenuOptionId", Info.MenuOptionId));
            return Convert.ToInt32(result.Rows[0][0]);
        }
    }
}
