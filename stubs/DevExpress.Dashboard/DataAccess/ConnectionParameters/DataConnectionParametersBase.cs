// Stands in for DevExpress (DevExpress.DataAccess.ConnectionParameters.DataConnectionParametersBase):
// how a data source connects to its database.
namespace DevExpress.DataAccess.ConnectionParameters
{
    public abstract class DataConnectionParametersBase
    {
    }
}
