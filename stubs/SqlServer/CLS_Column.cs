// Part of SQL Server's replacement (stubs/SqlServer): a column of a result set or table, named and
// typed as SQL Server declares it.
namespace SqlServer
{
    public sealed class CLS_Column
    {
        public string Name { get; set; }
        public CLS_SqlType Type { get; set; }
        public bool Nullable { get; set; } = true;
        public bool Identity { get; set; }

        public CLS_Column() { }

        public CLS_Column(string Name, CLS_SqlType Type)
        {
            this.Name = Name;
            this.Type = Type;
        }
    }
}
