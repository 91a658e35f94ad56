// Part of SQL Server's replacement (stubs/SqlServer): a parameter of an RPC request (sp_executesql or
// a stored procedure): its name (with @), its declared type, its value (a CLR value of that type, or
// DBNull) and whether the caller reads it back.
namespace SqlServer
{
    public sealed class CLS_Parameter
    {
        public string Name { get; set; }
        public CLS_SqlType Type { get; set; }
        public object Value { get; set; }
        public bool IsOutput { get; set; }
    }
}
