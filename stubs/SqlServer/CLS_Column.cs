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
        /// <summary>
        /// Browse mode (SET NO_BROWSETABLE ON): the table a column reads (its database and name) and
        /// its name there, null for an expression; whether it is in the table's primary key; a key
        /// column the query didn't select, sent for the client's keys only.
        /// </summary>
        public string BaseDatabase { get; set; }
        public string BaseTable { get; set; }
        public string BaseColumn { get; set; }
        public bool IsKey { get; set; }
        public bool Hidden { get; set; }

        public CLS_Column() { }

        public CLS_Column(string Name, CLS_SqlType Type)
        {
            this.Name = Name;
            this.Type = Type;
        }
    }
}
