// Stands for Oracle.ManagedDataAccess.Client.OracleDbType of the Oracle managed client: the
// parameter types the suite binds.
namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Decimal,
        RefCursor,
        Varchar2
    }
}
