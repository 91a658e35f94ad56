using LORVAVEX.MINETRA.CoreFoundation.ABCP.DataLayer;
using Xunit;

public class CLS_ProjectPermitTests
{
    [Fact]
    public void ProjectPermissionsAreEmptyWithoutTheMinetraConnection()
    {
        // GLOBAL.ConnectionExistsDbMinetra is No and there is no connection string: a query would throw.
        Assert.Empty(new CLS_ProjectPermit().GetProjectPermissions("ABC"));
    }
}
