// Stands in for DevExpress (DevExpress.DataAccess.ConnectionParameters.MsSqlConnectionParameters): a
// SQL Server connection.
namespace DevExpress.DataAccess.ConnectionParameters
{
    public class MsSqlConnectionParameters : SqlServerConnectionParametersBase
    {
    }
}
