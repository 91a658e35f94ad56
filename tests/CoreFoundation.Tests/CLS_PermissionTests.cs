using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.ABCP.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.ABCP.EntityObjects;
using Xunit;

public class CLS_PermissionTests
{
    [Fact]
    public void InsertScriptIsGuardedAndEscapesTheDescription()
    {
        // The insert runs only when no row has this system and index. The quote in O'Neil is
        // doubled.
        string script = new CLS_Permission("").GetInsertScript(new CLS_PermissionInfo { SystemId = 7, Index = 3, Description = "O'Neil" });
        // Line ends are normalised so the script compares the same on any platform.
        Assert.Equal("if not exists(select id from dbPERMISOS where CVESIST = 7 and PERMISO = 3)\n"
                   + "insert into dbPERMISOS (PERMISO, DESPERMIT, CVESIST) \n"
                   + "values (3, 'O''Neil', 7); ", script.Replace("\r\n", "\n"));
    }

    [Theory]
    [InlineData(0, 1, "Permiso")]
    [InlineData(1, -1, "Permiso")]
    [InlineData(1, 1, "")]
    [InlineData(1, 1, null)]
    public void CreateSystemPermissionSendsNothingForInvalidArguments(int systemId, int index, string description)
    {
        // A system of 0, a negative index, or an empty or null description each return 0.
        Assert.Equal(0, new CLS_Permission("").CreateSystemPermission(systemId, index, description, true));
    }

    [Fact]
    public void EntityFromRowKeepsDefaultsForNullIndexAndSystem()
    {
        DataTable table = new DataTable();
        table.Columns.Add("ID", typeof(int));
        table.Columns.Add("DESPERMIT", typeof(string));
        table.Columns.Add("PERMISO", typeof(int));
        table.Columns.Add("CVESIST", typeof(int));
        // The null PERMISO keeps Index at 0, and the description is trimmed.
        table.Rows.Add(5, " Consulta ", null, 2);
        CLS_PermissionInfo info = new CLS_Permission("").GetEntityObject(table.Rows[0]);
        Assert.Equal((5, "Consulta", 0, 2), (info.Id, info.Description, info.Index, info.SystemId));
        // A null row gives a null entity.
        Assert.Null(new CLS_Permission("").GetEntityObject((DataRow)null));
    }
}
